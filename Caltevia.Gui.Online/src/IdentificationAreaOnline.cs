using System.ComponentModel;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace Caltevia.Gui.Online
{
    /// <summary>
    /// Represents the visual element for identification area at the top of the online device views
    /// (online parameterization, diagnosis, measurement, simulation): the device ID as read from the device.
    /// </summary>
    [ToolboxItem(true)]
    public partial class IdentificationAreaOnline : IdentificationAreaBase
    {
        /// <summary>
        /// Creates a new instance of the <see cref="IdentificationAreaOnline"/> class.
        /// </summary>
        public IdentificationAreaOnline()
        {
            // Creates the three data-bound labels. Their data paths point into the online PhysicalBlock.
            InitializeComponent();
        }

        /// <summary>
        /// Called by Initialize() to make derived class specific initialization.
        /// </summary>
        protected override void OnInitialize()
        {
            // The base initialization runs first, so the images set here are applied after it and
            // the base cannot overwrite them.
            base.OnInitialize();

            // get common images
            DeviceImage = resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
            // Both images come from the shared image resources instead of this assembly, so they
            // look the same as in other views.
            CompanyImage = resourceManager.GetImage("PrireLin.CommonImages", "PepperlAndFuchs.IdentificationAreaImage");
        }
    }
}
