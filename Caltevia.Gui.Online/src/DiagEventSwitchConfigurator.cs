/*
 * Groups the controls of one diagnostic event switch and binds each one to a sub-path of
 * ConfigDataPath. The combo boxes and the hint label are bound directly. A hidden
 * LocalizedStringAdapter reads ".ContainerLabel", and on each change that value is looked up in
 * ResourceManager and shown as the status picture box's fixed label. Because the adapter is not a
 * child control, OnInitialize registers it with ControlManager so that it receives data.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;

namespace Caltevia.Gui.Online
{
	/// <summary>
	/// Container for the configuration controls of one DiagnosticEventSwitch.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	public partial class DiagEventSwitchConfigurator : ManagedControlContainerBase
	{
		/// <summary>
		/// Has no visible part; it exists only to feed the picture box's label.
		/// </summary>
		LocalizedStringAdapter labelAdapter = new LocalizedStringAdapter();
		string configDataPath = "";

		/// <summary>
		/// Constructor.
		/// </summary>
		public DiagEventSwitchConfigurator()
		{
			InitializeComponent();
			labelAdapter.RootPathProvider = this;
			labelAdapter.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.NotModified;
			labelAdapter.DataSourcePreset = PrireLin.Frameworks.GUIBase.DataSourcePreset.Automatic;
			labelAdapter.ControlType = PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType.ReadOnly;
			labelAdapter.ValueChanged += new EventHandler(labelAdapter_ValueChanged);
		}

		#region Properties

		/// <summary>
		/// Width of all controls' labels.
		/// </summary>
		[DefaultValue(180)]
		public int LabelWidth
		{
			get { return pictureboxDiagStatus.LabelSettings.Width; }
			set
			{
				// Children get a width of value - 20, which matches their left padding of 20, so
				// all labels end at the same x. The default 180 gives children 160.
				if (value < 20)
				{
					throw new ArgumentOutOfRangeException("LabelWidth", "Needs to be greter than 20");
				}
				if (value != pictureboxDiagStatus.LabelSettings.Width)
				{
					pictureboxDiagStatus.LabelSettings.Width = value;
					comboboxConfDiagnosis.LabelSettings.Width = value - 20;
					comboboxConfStatus.LabelSettings.Width = value - 20;
					labelSettingsHiddenHint.LabelSettings.Width = value - 20;
				}
			}
		}

		/// <summary>
		/// DataPath to a EventSwitchItem (e.g. "PhysicalBlock.DIAG_EVENT_SWITCH.Channels[0]").
		/// </summary>
		[DefaultValue("")]
		public string ConfigDataPath
		{
			get { return configDataPath; }
			set
			{
				if (value != configDataPath)
				{
					// Null is treated as empty. Emptying the path marks the child paths invalid
					// but leaves their old paths in place.
					configDataPath = value ?? "";
					if (configDataPath.Length == 0)
					{
						comboboxConfDiagnosis.DataPathValid = false;
						comboboxConfStatus.DataPathValid = false;
						labelSettingsHiddenHint.DataPathValid = false;
						labelAdapter.DataPathValid = false;
					}
					else
					{
						// For example, "PhysicalBlock.DIAG_EVENT_SWITCH.Channels[0]" binds
						// "PhysicalBlock.DIAG_EVENT_SWITCH.Channels[0].Diagnosis".
						comboboxConfDiagnosis.DataPath = new DataPath(configDataPath + ".Diagnosis");
						comboboxConfStatus.DataPath = new DataPath(configDataPath + ".Status");
						labelSettingsHiddenHint.DataPath = new DataPath(configDataPath + ".SettingsDisabledHint");
						labelAdapter.DataPath = new DataPath(configDataPath + ".ContainerLabel");
						comboboxConfDiagnosis.DataPathValid = true;
						comboboxConfStatus.DataPathValid = true;
						labelSettingsHiddenHint.DataPathValid = true;
						labelAdapter.DataPathValid = true;
					}
				}
			}
		}

		/// <summary>
		/// DataPath to the current diagnosis. Will be delegated to the <see cref="EnumPicturebox"/>'s DataPath-property.
		/// </summary>
		[DefaultValue("")]
		public string CurrentDiagDataPath
		{
			get { return pictureboxDiagStatus.DataPath.ToString(); }
			set
			{
				// Paths are compared by their string form, so re-setting the same text leaves the
				// picture box untouched.
				if (value != pictureboxDiagStatus.DataPath.ToString())
				{
					pictureboxDiagStatus.DataPath = new DataPath(value);
					pictureboxDiagStatus.DataPathValid = true;
				}
			}
		}

		/// <summary>
		/// Set a fixed label. Will be delegated to the <see cref="EnumPicturebox"/>'s LabelSettings.FixedText-property.
		/// </summary>
		[DefaultValue("")]
		public string FixedLabel
		{
			get { return pictureboxDiagStatus.LabelSettings.FixedText; }
			// This value is overwritten whenever labelAdapter reports a new value.
			set { pictureboxDiagStatus.LabelSettings.FixedText = value; }
		}
		#endregion

		protected override void OnInitialize()
		{
			base.OnInitialize();
			// Until this registration runs, the adapter receives no values and raises no
			// ValueChanged.
			ControlManager.RegisterManageableControl(labelAdapter);
		}

		private void labelAdapter_ValueChanged(object sender, EventArgs e)
		{
			// The adapter's value is used as a resource key, not shown directly.
			pictureboxDiagStatus.LabelSettings.FixedText = ResourceManager.GetString(labelAdapter.Value);
		}
	}
}
