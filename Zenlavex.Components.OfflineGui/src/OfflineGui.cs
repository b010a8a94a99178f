/*
 * Builds the offline parameter form: five parameter sections stacked in a scrolling panel, with
 * each control bound to a data path relative to its section. InitializeComponent creates the
 * sections through CreateSection and fills them through AddParameter. Sections are added in
 * reverse display order because each docks to the top. Every parameter control is registered with
 * the GUI manager, and the action area offers OK, Cancel and Apply.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace Zenlavex.Components.OfflineGui
{
	/// <summary>
	/// The offline screen of the interface unit (the function manager's "OfflineGui"): the
	/// parameters of the offline device model that are edited without a connection and written
	/// by the download, with OK, Cancel and Apply.
	/// </summary>
	public class OfflineGui : BaseForm
	{
		private System.ComponentModel.IContainer components;
		protected ActionArea actionArea;
		protected DataPathPanel panelOffline;
		protected ParameterSection parameterSectionDevice;
		protected StringTextbox tagTextbox;
		protected ParameterSection parameterSectionChannelAssignment;
		protected EnumCombobox moduleConfiguration;
		protected ParameterSection parameterSectionMasterSettings;
		protected EnumCombobox numMbpSegments;
		protected EnumCombobox retryLimit;
		protected EnumCombobox watchdogMode;
		protected FloatTextbox watchdogTime;
		protected ParameterSection parameterSectionAdmSettings;
		protected BooleanCheckbox admAlarmObserverEnabled;
		protected StringTextbox admTag;
		protected ParameterSection parameterSectionTags;
		/// <summary>
		/// Indexed 0 to 3 for segments 1 to 4; index i binds to Segment[i].TAG.
		/// </summary>
		protected StringTextbox[] segmentTags;

		public OfflineGui()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			actionArea = new ActionArea();
			panelOffline = new DataPathPanel();

			panelActionArea.SuspendLayout();
			panelContent.SuspendLayout();
			panelOffline.SuspendLayout();

			// the sections are docked to the top: the last one added stands first
			parameterSectionTags = CreateSection("parameterSectionTags", "PA Segment Tags", null);
			segmentTags = new StringTextbox[4];
			for (int i = 3; i >= 0; i--)
			{
				segmentTags[i] = new StringTextbox();
				segmentTags[i].LabelSettings.FixedText = "Tag (Segment " + (i + 1) + ")";
				segmentTags[i].LabelSettings.Text = LabelText.FixedText;
				AddParameter(parameterSectionTags, segmentTags[i], "segmentTag" + (i + 1), "Segment[" + i + "].TAG");
			}

			parameterSectionAdmSettings = CreateSection("parameterSectionAdmSettings", "ADM Settings", "AdmParameters");
			admTag = new StringTextbox();
			AddParameter(parameterSectionAdmSettings, admTag, "admTag", "TAG");
			admAlarmObserverEnabled = new BooleanCheckbox();
			AddParameter(parameterSectionAdmSettings, admAlarmObserverEnabled, "admAlarmObserverEnabled", "DMA_OBSERVER_ENABLE");

			parameterSectionMasterSettings = CreateSection("parameterSectionMasterSettings", "PA Master Settings", "MbpMasterSettings");
			watchdogTime = new FloatTextbox();
			AddParameter(parameterSectionMasterSettings, watchdogTime, "watchdogTime", "WATCHDOG.Time");
			watchdogMode = new EnumCombobox();
			AddParameter(parameterSectionMasterSettings, watchdogMode, "watchdogMode", "WATCHDOG.Mode");
			retryLimit = new EnumCombobox();
			AddParameter(parameterSectionMasterSettings, retryLimit, "retryLimit", "RETRY_LIMIT");
			numMbpSegments = new EnumCombobox();
			AddParameter(parameterSectionMasterSettings, numMbpSegments, "numMbpSegments", "NUM_MBP_SEGMENTS");

			parameterSectionChannelAssignment = CreateSection("parameterSectionChannelAssignment", "Channel Assignment", "ChannelAssignment");
			moduleConfiguration = new EnumCombobox();
			AddParameter(parameterSectionChannelAssignment, moduleConfiguration, "moduleConfiguration", "ModuleConfiguration");

			parameterSectionDevice = CreateSection("parameterSectionDevice", "Device Parameters", null);
			tagTextbox = new StringTextbox();
			AddParameter(parameterSectionDevice, tagTextbox, "tagTextbox", "Sk3DeviceInformation.TAG");

			//
			// panelOffline
			//
			panelOffline.AutoScroll = true;
			panelOffline.DataPathValid = true;
			panelOffline.Dock = DockStyle.Fill;
			panelOffline.Name = "panelOffline";
			panelOffline.Padding = new Padding(8);
			panelOffline.Controls.Add(parameterSectionTags);
			panelOffline.Controls.Add(parameterSectionAdmSettings);
			panelOffline.Controls.Add(parameterSectionMasterSettings);
			panelOffline.Controls.Add(parameterSectionChannelAssignment);
			panelOffline.Controls.Add(parameterSectionDevice);
			//
			// actionArea
			//
			actionArea.ButtonSet = ButtonSet.OkCancelApply;
			actionArea.ButtonSize = new Size(100, 23);
			actionArea.CancelButton = SessionAction.Cancel;
			actionArea.DefaultButton = SessionAction.Ok;
			actionArea.Dock = DockStyle.Top;
			actionArea.Name = "actionArea";
			actionArea.Size = new Size(800, 45);
			panelActionArea.Controls.Add(actionArea);
			panelContent.Controls.Add(panelOffline);

			guiManager.ApplicationType_ = ApplicationType.OfflineApplication;
			base.Name = "OfflineGui";
			Size = new Size(800, 600);

			panelOffline.ResumeLayout(false);
			panelOffline.PerformLayout();
			panelContent.ResumeLayout(false);
			panelActionArea.ResumeLayout(false);
			panelActionArea.PerformLayout();
		}

		/// <summary>
		/// Roots the section at panelOffline, so panelOffline must already exist; with a null
		/// dataPath the section gets no DataPath of its own.
		/// </summary>
		private ParameterSection CreateSection(string name, string caption, string dataPath)
		{
			ParameterSection section = new ParameterSection();
			section.AutoSize = true;
			section.AutoSizeDirection = AutoSizeDirection.Vertical;
			section.Dock = DockStyle.Top;
			section.HeaderCaption.FontStyle = FontStyle.Bold;
			section.HeaderCaption.Text = caption;
			section.Name = name;
			section.PaddingInner = new Padding(16, 8, 16, 16);
			section.RootPathProvider = panelOffline;
			if (dataPath != null)
				section.DataPath = new DataPath(dataPath);
			section.DataPathValid = true;
			return section;
		}

		/// <summary>
		/// Top docking puts the last added control first, so the loop from 3 down to 0 leaves
		/// segment 1 on top.
		/// </summary>
		private void AddParameter(ParameterSection section, ParameterControlBase control, string name, string dataPath)
		{
			control.AutoSize = true;
			control.DataPath = new DataPath(dataPath);
			control.DataPathValid = true;
			control.Dock = DockStyle.Top;
			control.Name = name;
			control.Padding = new Boundary(0, 0, 0, 8);
			control.RootPathProvider = section;
			guiManager.SetManagedByGuiFramework(control, true);
			section.Controls.Add(control);
		}
	}
}
