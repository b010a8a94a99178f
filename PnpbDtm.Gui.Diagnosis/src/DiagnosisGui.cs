/*
 * Diagnosis screen built on OnlineGui; its constructor forces the control port's real reference,
 * resets the locate checkbox's read-only preset, then locks the interface.
 */
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;

using PrireLin.Components.GUI.NativeControls;

using PnpbDtm.Gui.Online;
using PrireLin.Frameworks.GUIBaseModule;
namespace PnpbDtm.Gui.Diagnosis
{
    public class DiagnosisGui : OnlineGui
    {
        public DiagnosisGui()
        {
            GuiBaseControlPort.ForceRealReference();
            // Uses the BooleanSetting type's default value rather than a chosen setting.
            checkboxLocate.ReadOnlyPreset = default(BooleanSetting);
            guiManager.LockUserInterface();
        }
    }
}
