/*
 * Declares the controls of the online screen and the handlers they share. A task pane on the left
 * picks which page panel fills the content area, and a function controller starts DTM functions
 * from link items. The constructor builds every control through InitializeComponent before it
 * registers the two function links, because the registrations need the created items. A page
 * panel's data paths stay valid only while that panel is visible, so only the shown page stays
 * bound. Controls resolve their data paths against a root path provider, usually their section,
 * and the section in turn roots at its page panel.
 */
using System;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;

namespace Zenlavex.Components.OnlineGui
{
	/// <summary>
	/// The online screen of the interface unit: its controls (created in InitializeComponent and
	/// its four parts), its constructor and the handlers that the designer parts wire.
	/// </summary>
	public partial class OnlineGui
	{
		#region Controls
		/// <summary>
		/// Component container that Dispose releases when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
        protected Zenlavex.Components.CommonGuiElements.IdentificationAreaOnline identificationAreaOnline1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox tagTextbox;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection deviceParametersSection;
        /// <summary>
        /// Page assigned to taskItemSysOverview, the item the task pane preselects, so this is the
        /// page shown first.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelSystemOverview;
        /// <summary>
        /// Each dataPathPanelLayout panel is an auto-sizing, vertically growing container with 8
        /// pixels of padding that holds the sections of one page; the scrolling is done by the page
        /// panel around it.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutSystem;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionAdmSettings;
        protected PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox admAlarmObserverEnabled;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionTags;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox segmentTag4;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox segmentTag3;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox segmentTag2;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox segmentTag1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionMasterSettings;
        protected PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox watchdogTime;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox watchdogMode;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox retryLimit;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumComboboxNumMbpSegments;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionSeg1;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel advancedPanel1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelMaxRetries1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelCycleTime1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList flagsStatusList1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelNumDevs1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelTag1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSummaryStatus1;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelSegmentDiag;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutSegDiag12;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionSeg4;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel advancedPanel4;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel7;
        protected PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList flagsStatusList4;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel8;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel9;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelTag4;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPicturebox3;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionSeg3;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel advancedPanel3;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel4;
        protected PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList flagsStatusList3;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel5;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel6;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelTag3;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPicturebox2;
        /// <summary>
        /// Root path provider of universalLabel2, universalLabel3, universalLabelTag2,
        /// flagsStatusList2 and enumPicturebox1, so their short paths TAG, NUMBER_OF_DEVICES,
        /// DIAGNOSIS and SummaryStatus resolve under this section; enumPicturebox1 belongs here, to
        /// segment 2, not to segment 1.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionSeg2;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel advancedPanel2;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel2;
        /// <summary>
        /// Segment 2's DIAGNOSIS flags, shown with images for both set and cleared flags and placed
        /// at x 320, beside the 256-pixel-wide labels.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList flagsStatusList2;
        /// <summary>
        /// Device count of segment 2 (NUMBER_OF_DEVICES), read as an integer.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel3;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelTag2;
        /// <summary>
        /// Summary status picture of segment 2, at the top of its section (y 0), above the tag at y
        /// 24 and the device count at y 48.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPicturebox1;
        /// <summary>
        /// Left-docked, 200-pixel-wide navigation pane holding taskPanelExpando and
        /// relatedFunctionsExpando; its BeforeAssignedControlSwitch event goes to
        /// taskPane_BeforeAssignedControlSwitch.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane taskPane;
        /// <summary>
        /// Navigation group that cannot collapse, listing the page links in this order: overview,
        /// I&amp;M, system diagnosis, segment diagnosis, redundancy partner, expert settings,
        /// internal parameters, logbook.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando taskPanelExpando;
        /// <summary>
        /// Each page link selects the panel set as its AssignedControl; the page panels all dock to
        /// fill the area right of the pane, at x 205.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemSysOverview;
        /// <summary>
        /// Taller than the single-line links (26 pixels instead of 16), so the next link starts at
        /// y 83 = 53 + 26 + 4.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemIaM;
        /// <summary>
        /// I&amp;M page. Its two sections bind to IdentificationMaintenance, but the tag textbox
        /// and the information label root at this panel itself and use Sk3DeviceInformation paths.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelIaM;
        /// <summary>
        /// Holds the two I&amp;M sections stacked at the top and grows vertically with them from
        /// its 448 by 350 pixel layout size.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutIuM;
        /// <summary>
        /// Device Metrics section: the labels for SERIAL_NUMBER, ORDER_ID, SOFTWARE_REVISION and
        /// ST_REV resolve under IdentificationMaintenance through it, and ST_REV is read as an
        /// integer.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionDevMetrics;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelSerial;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelORDERID;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelSW_REV;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelST_REV;
        /// <summary>
        /// Skips its section and roots at panelIaM with the path Sk3DeviceInformation.INFORMATION,
        /// read as an enumeration.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelInformation;
        /// <summary>
        /// Installation Parameters section, placed above Device Metrics (y 8 versus 185); the
        /// LOCATION, INSTALL_DATE, SIGNATURE and DESCRIPTOR textboxes resolve under it.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionInstallParams;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxLocation;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxInstallDate;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxSignature;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxDescriptor;
        /// <summary>
        /// Although it sits in the Installation Parameters section, it roots at panelIaM with
        /// Sk3DeviceInformation.TAG, so giving it a different root would change what it binds to.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxTag;
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemSysDiag;
        /// <summary>
        /// System diagnosis page; its VisibleChanged event, like those of panelIaM and
        /// panelRedDiag, is wired to PanelVisibleChanged.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelSystemDiagnosis;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutSysDiag;
        /// <summary>
        /// Sets no data path of its own, so flagsStatusList5 inside it names the full path
        /// SystemDiagnosis.DIAGNOSIS and roots at panelSystemDiagnosis.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionDetailSysDiag;
        protected PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList flagsStatusList5;
        /// <summary>
        /// Bound to SystemDiagnosis.SummaryStatus. Its 48-pixel height, which includes 32 pixels of
        /// bottom padding, puts the flag list at y 69 = 21 + 48.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSummarySystemDiag;
        /// <summary>
        /// Page link for panelSegmentDiag, fourth in the navigation group.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemSegDiag;
        /// <summary>
        /// Starts hidden, so the redundancy page cannot be chosen from the pane until this link is
        /// made visible.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemRedPartner;
        /// <summary>
        /// Redundancy page. Unlike the other pages it has its own data path, RedundancyPartner, and
        /// the R_ labels rooted at it resolve under that path.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelRedDiag;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutRedDiag;
        /// <summary>
        /// Sets neither a data path nor a root; its R_ labels root directly at panelRedDiag, so,
        /// for example, R_INFORMATION is read as an enumeration under RedundancyPartner.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionR_DevInfo;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelR_SWREV;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelR_Serial;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelR_InstallDate;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelR_Information;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionRedDiag;
        protected PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList flagsCheckboxGroupRedDiag;
        protected PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPicturebox6;
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemExpertSettings;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelExpertSettings;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutExpert;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionAdmExpert;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxAdmRetries;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionCycleParameters;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMinSlaveInt;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMaxGapScan;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMaxC2;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMaxGc;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMaxHpGap;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMaxSetAdr;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionMasterParameters;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxResponderMinTsdr;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMasterAdr;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxTSlot;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMinTsdr;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxMaxTsdr;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxTSet;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxTQui;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxPreambleLength;
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemInternalParameters;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelInternalParameters;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutInternal;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionHwIdent;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelHWREV;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelCompiletime;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelSVNREV;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelManufacturerId;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelFwid;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionProdData;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelProdData2;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelProdData1;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionPools;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelSisC2Pool;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelEventPool;
        protected PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelBisC2Pool;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection parameterSectionRedParams;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxNumKilledMbpSlaves;
        protected PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox integerTextboxDxAllowed;
        protected PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox booleanCheckboxForceBisInDx;
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemLogbook;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel panelLogbook;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutNvLogbook;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxNvLogbook;
        protected PrireLin.Frameworks.GUIBase.StandardControls.CommandButton commandButtonReadNvLogbook;
        protected PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelLayoutLogbook;
        protected PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxLogbook;
        protected PrireLin.Frameworks.GUIBase.StandardControls.CommandButton commandButtonReadLogbook;
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando relatedFunctionsExpando;
        /// <summary>
        /// Registered in the constructor to start the DTM function Diagnosis, just as taskItemFwdl
        /// is registered to start FirmwareDownload.
        /// </summary>
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemDiagnosis;
        protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemFwdl;
        protected PrireLin.Components.GUI.NativeControls.CollapsibleSplitter splitter1;
        /// <summary>
        /// Maps link controls to DTM function names; taskItem_Click hands it the clicked control so
        /// that it runs the function registered for that control.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.StandardControls.Components.DtmFunctionController dtmFunctionController;
		/// <summary>
		/// Link to the online screen; the diagnosis screen, which derives from this screen, creates
		/// and registers it.
		/// </summary>
		protected PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskItemOnlineGui;
		#endregion

		public OnlineGui()
		{
			// Must come first: it creates dtmFunctionController and the task items that the
			// registrations below use, and those fields are null until it runs.
			InitializeComponent();

			// The related-function links start the DTM functions of the same name.
			dtmFunctionController.AddFunctionControl(taskItemDiagnosis, "Diagnosis");
			dtmFunctionController.AddFunctionControl(taskItemFwdl, "FirmwareDownload");
		}

		protected override void Dispose(bool disposing)
		{
			// The null check allows for a screen without a container, and base.Dispose runs in
			// every case so that the base form is released too.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// A related-function link starts the DTM function registered for it.
		/// </summary>
		protected void taskItem_Click(object sender, EventArgs e)
		{
			// The sender is cast to Control, so this handler fits only events raised by controls;
			// the controller runs the function registered for that control.
			dtmFunctionController.ExecuteFunction((Control)sender);
		}

		/// <summary>
		/// Only the page shown in the content area keeps its data paths valid, so that only its
		/// parameters are read from the device.
		/// </summary>
		private void PanelVisibleChanged(object sender, EventArgs e)
		{
			// Senders that are not DataPathPanels fail the null check, so the handler ignores
			// them.
			DataPathPanel panel = sender as DataPathPanel;
			// Example: when the pane hides panelSystemDiagnosis and shows panelIaM, the first gets
			// DataPathValid false and the second gets true.
			if (panel != null)
				panel.DataPathValid = panel.Visible;
		}

		/// <summary>
		/// Every page of the task pane may be shown at any time; the switch is never cancelled.
		/// </summary>
		private void taskPane_BeforeAssignedControlSwitch(object sender, TaskItemSwitchEventArgs e)
		{
			// Writing false overrides whatever value e.Cancel arrived with.
			e.Cancel = false;
		}
	}
}
