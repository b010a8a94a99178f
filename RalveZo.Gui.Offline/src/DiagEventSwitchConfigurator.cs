/*
 * Shows one diagnostic status icon above two enumeration drop-downs and a hint label, each bound
 * to a data path built from this control's properties. ConfigDataPath is the shared root: setting
 * it points the drop-downs, the hint label and a read-only string adapter at fixed subpaths
 * beneath it. After initialization the adapter is registered with the control manager, and each
 * value it delivers is looked up as a resource key and shown as the icon's label text.
 * CurrentDiagDataPath binds the icon on its own.
 */
namespace RalveZo.Gui.Offline {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.AggregationClasses;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

    [ToolboxItem(true)]
    public partial class DiagEventSwitchConfigurator : ManagedControlContainerBase {
        private LocalizedStringAdapter labelAdapter = new LocalizedStringAdapter();
        /// <summary>
        /// Never null: the ConfigDataPath setter turns null into an empty string, and empty means
        /// every config-bound child is marked invalid.
        /// </summary>
        private string configDataPath = "";

        public DiagEventSwitchConfigurator() {
            this.InitializeComponent();

            labelAdapter.RootPathProvider = this;
            labelAdapter.DataStatePreset = DataStatePreset.Automatic;
            labelAdapter.DataSourcePreset = DataSourcePreset.Automatic;
            labelAdapter.ControlType = ParameterControlType.ReadOnly;
            labelAdapter.ValueChanged += new EventHandler(this.labelAdapter_ValueChanged);
        }

        /// <summary>
        /// Width of the labels in pixels.
        /// </summary>
        [System.ComponentModel.DefaultValue(180)]
        public int LabelWidth {
            get {
                return this.pictureboxDiagStatus.LabelSettings.Width;
            }
            set {
                // The three lower labels get 20 pixels less than the icon label, so smaller values
                // are rejected; 20 itself is accepted and leaves them at width 0. Example: 180
                // gives the icon 180 and the others 160, matching the designer layout.
                if (value < 20) {
                    throw new ArgumentOutOfRangeException("LabelWidth", "Needs to be greter than 20");
                }
                // Only the icon width is compared, so an equal value leaves all four widths as
                // they are.
                if (value != this.pictureboxDiagStatus.LabelSettings.Width) {
                    this.pictureboxDiagStatus.LabelSettings.Width = value;
                    this.comboboxConfDiagnosis.LabelSettings.Width = value - 20;
                    this.comboboxConfStatus.LabelSettings.Width = value - 20;
                    this.labelSettingsHiddenHint.LabelSettings.Width = value - 20;
                }
            }
        }

        /// <summary>
        /// Path to the configuration data that shall be configurated by this control.
        /// </summary>
        [DefaultValue("")]
        public string ConfigDataPath {
            get {
                return this.configDataPath;
            }
            set {
                if (value != this.configDataPath) {
                    this.configDataPath = value == null ? "" : value;

                    // An empty root only lowers the valid flags; the previous child paths stay
                    // assigned until a non-empty root replaces them.
                    if (this.configDataPath.Length == 0) {
                        this.comboboxConfDiagnosis.DataPathValid = false;
                        this.comboboxConfStatus.DataPathValid = false;
                        this.labelSettingsHiddenHint.DataPathValid = false;
                        this.labelAdapter.DataPathValid = false;
                    }
                    else {
                        // Example: root "Cfg" gives "Cfg.Diagnosis", "Cfg.Status",
                        // "Cfg.SettingsDisabledHint" and "Cfg.ContainerLabel". All four paths are
                        // assigned before any valid flag is raised.
                        this.comboboxConfDiagnosis.DataPath = new DataPath(this.configDataPath + ".Diagnosis");
                        this.comboboxConfStatus.DataPath = new DataPath(this.configDataPath + ".Status");
                        this.labelSettingsHiddenHint.DataPath = new DataPath(this.configDataPath + ".SettingsDisabledHint");
                        this.labelAdapter.DataPath = new DataPath(this.configDataPath + ".ContainerLabel");

                        this.comboboxConfDiagnosis.DataPathValid = true;
                        this.comboboxConfStatus.DataPathValid = true;
                        this.labelSettingsHiddenHint.DataPathValid = true;
                        this.labelAdapter.DataPathValid = true;
                    }
                }
            }
        }

        /// <summary>
        /// Binds only the status icon, independently of ConfigDataPath; any new string, empty
        /// included, marks the icon path valid.
        /// </summary>
        [DefaultValue("")]
        public string CurrentDiagDataPath {
            get {
                return this.pictureboxDiagStatus.DataPath.ToString();
            }
            set {
                if (value != this.pictureboxDiagStatus.DataPath.ToString()) {
                    this.pictureboxDiagStatus.DataPath = new DataPath(value);
                    this.pictureboxDiagStatus.DataPathValid = true;
                }
            }
        }

        /// <summary>
        /// Writes the icon label text directly; a later value from the container label adapter
        /// overwrites it, and setting this afterwards overwrites the adapter's text.
        /// </summary>
        [DefaultValue("")]
        public string FixedLabel {
            get {
                return this.pictureboxDiagStatus.LabelSettings.FixedText;
            }
            set {
                this.pictureboxDiagStatus.LabelSettings.FixedText = value;
            }
        }

        #region Overrides
        protected override void OnInitialize() {
            base.OnInitialize();

            // The adapter is not in the Controls collection, so it is registered with the control
            // manager by hand, after base initialization has run.
            this.ControlManager.RegisterManageableControl(this.labelAdapter);
        }
        #endregion

        #region Event handler
        private void labelAdapter_ValueChanged(object sender, EventArgs e) {
            // The adapter value is a resource key, not display text: it is passed to
            // ResourceManager.GetString and the result becomes the icon's fixed label.
            this.pictureboxDiagStatus.LabelSettings.FixedText = this.ResourceManager.GetString(this.labelAdapter.Value);
        }
        #endregion
    }
}
