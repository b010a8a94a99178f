/*
 * Sets up the online diagnosis form, whose layout holds one device row and twelve hidden channel
 * rows, then gives the data access manager a device-model path resolver.
 */
using System.Windows.Forms;

using PrireLin.Frameworks.GUIBase;



namespace Caltevia.Gui.Diagnosis
{
    /// <summary>
    /// Main startup gui for online diagnosis
    /// </summary>
    public partial class DiagnosisGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
    {
        #region Statics

        public DiagnosisGui()
        {
            PrireLin.Frameworks.GUIBaseModule.GuiBaseControlPort.ForceRealReference();        

            this.InitializeComponent();
            // Assigned only after InitializeComponent has created the device row and all twelve
            // channel rows.
            dataAccessManager.DataPathResolver =
                new Caltevia.Gui.Online.DeviceModelIndirection();
        }

        #endregion Statics
    }
}
