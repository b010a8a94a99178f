#pragma warning disable 1591

using System.Windows.Forms;
using System.ComponentModel;

using PrireLin;
using PrireLin.Frameworks.GUIBase;

namespace Zenlavex.Components.CommonGuiElements
{
    /// <summary>
    /// A class implementing the identification area of an online device view.
    /// It shows device name, description and tag as well as the system and segment status.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    [System.ComponentModel.Category("ZENLAVEX")]
    public partial class IdentificationAreaOnline : PrireLin.Frameworks.GUIBase.BaseControls.IdentificationAreaBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public IdentificationAreaOnline() 
            : base()
        {
            // Builds the child controls; panelContent and tooltipProxy come from the base class,
            // so they must exist before this call.
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Method OnInitialize().
        /// </summary>
        protected override void OnInitialize()
        {
            // Base initialization runs first so the resource manager is ready before images and
            // labels are fetched from it.
            base.OnInitialize();
            // identification area, in clients using standard instance of this control
            // always will be a icon of field connex device and a company
            // icon. In some cases the status display may be not used and hidden (with help of
            // HideSegmentAndSystemStatus() function)
            // here images are initialized with help of resource manager
            this.DeviceImage = this.resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
            // These images and labels are set here rather than in the constructor because the
            // resource manager is only used after base.OnInitialize(); the designer texts "Segment
            // Status" and "System Status" stay as the fallback when no localized string is found.
            this.CompanyImage = this.resourceManager.GetImage("PrireLin.CommonImages", "IxdeVio.IdentificationAreaImage");
            // here labels are initialized with help of resource manager
            this.templateSegmentStatus.LabelSettings.FixedText = this.resourceManager.GetString("Sk3CommonGuiElements.Strings", "LabelSegmentStatus", "be3e1aa6-561c-4c5a-879b-4d936c7b9366", "Segment Status", "Identification area label");
            this.templateSystemStatus.LabelSettings.FixedText = this.resourceManager.GetString("Sk3CommonGuiElements.Strings", "LabelSystemStatus", "0ef544fc-4d5d-4c8f-8d8d-a989a347839d", "System Status", "Identification area label");
        }

        #endregion Protected Methods
    }
}

#pragma warning restore 1591
