/*
 * Builds the online form's controls, then links fields to the data paths and parent sections they
 * read from as their RootPathProvider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Components;

namespace Zenlavex.Components.OnlineGui
{
	/// <summary>
	/// Zusammenfassung für OnlineGui.
	/// </summary>
	public partial class OnlineGui : BaseForm
	{

		#region Code fom designer
		/// <summary>
		/// Creates all controls before setting any properties, and suspends layout while they are
		/// configured; the rest of the setup continues in InitializeComponentPart2 through Part5,
		/// called last.
		/// </summary>
		private void InitializeComponent() 
			{

		#endregion




			components = new System.ComponentModel.Container();
			actionArea = new ActionArea();
			identificationAreaOnline1 = new Zenlavex.Components.CommonGuiElements.IdentificationAreaOnline();
			tagTextbox = new StringTextbox();
			deviceParametersSection = new ParameterSection();
			panelSystemOverview = new DataPathPanel();
			dataPathPanelLayoutSystem = new DataPathPanel();
			parameterSectionAdmSettings = new ParameterSection();
			admAlarmObserverEnabled = new BooleanCheckbox();
			parameterSectionTags = new ParameterSection();
			segmentTag4 = new StringTextbox();
			segmentTag3 = new StringTextbox();
			segmentTag2 = new StringTextbox();
			segmentTag1 = new StringTextbox();
			parameterSectionMasterSettings = new ParameterSection();
			watchdogTime = new FloatTextbox();
			watchdogMode = new EnumCombobox();
			retryLimit = new EnumCombobox();
			enumComboboxNumMbpSegments = new EnumCombobox();
			parameterSectionSeg1 = new ParameterSection();
			advancedPanel1 = new AdvancedPanel();
			universalLabelMaxRetries1 = new UniversalLabel();
			universalLabelCycleTime1 = new UniversalLabel();
			flagsStatusList1 = new FlagsStatusList();
			universalLabelNumDevs1 = new UniversalLabel();
			universalLabelTag1 = new UniversalLabel();
			enumPictureboxSummaryStatus1 = new EnumPicturebox();
			panelSegmentDiag = new DataPathPanel();
			dataPathPanelLayoutSegDiag12 = new DataPathPanel();
			parameterSectionSeg4 = new ParameterSection();
			advancedPanel4 = new AdvancedPanel();
			universalLabel7 = new UniversalLabel();
			flagsStatusList4 = new FlagsStatusList();
			universalLabel8 = new UniversalLabel();
			universalLabel9 = new UniversalLabel();
			universalLabelTag4 = new UniversalLabel();
			enumPicturebox3 = new EnumPicturebox();
			parameterSectionSeg3 = new ParameterSection();
			advancedPanel3 = new AdvancedPanel();
			universalLabel4 = new UniversalLabel();
			flagsStatusList3 = new FlagsStatusList();
			universalLabel5 = new UniversalLabel();
			universalLabel6 = new UniversalLabel();
			universalLabelTag3 = new UniversalLabel();
			enumPicturebox2 = new EnumPicturebox();
			parameterSectionSeg2 = new ParameterSection();
			advancedPanel2 = new AdvancedPanel();
			universalLabel1 = new UniversalLabel();
			universalLabel2 = new UniversalLabel();
			flagsStatusList2 = new FlagsStatusList();
			universalLabel3 = new UniversalLabel();
			universalLabelTag2 = new UniversalLabel();
			enumPicturebox1 = new EnumPicturebox();
			taskPane = new TaskPane();
			taskPanelExpando = new Expando();
			taskItemSysOverview = new TaskItem();
			taskItemIaM = new TaskItem();
			panelIaM = new DataPathPanel();
			dataPathPanelLayoutIuM = new DataPathPanel();
			parameterSectionDevMetrics = new ParameterSection();
			universalLabelSerial = new UniversalLabel();
			universalLabelORDERID = new UniversalLabel();
			universalLabelSW_REV = new UniversalLabel();
			universalLabelST_REV = new UniversalLabel();
			universalLabelInformation = new UniversalLabel();
			parameterSectionInstallParams = new ParameterSection();
			stringTextboxLocation = new StringTextbox();
			stringTextboxInstallDate = new StringTextbox();
			stringTextboxSignature = new StringTextbox();
			stringTextboxDescriptor = new StringTextbox();
			stringTextboxTag = new StringTextbox();
			taskItemSysDiag = new TaskItem();
			panelSystemDiagnosis = new DataPathPanel();
			dataPathPanelLayoutSysDiag = new DataPathPanel();
			parameterSectionDetailSysDiag = new ParameterSection();
			flagsStatusList5 = new FlagsStatusList();
			enumPictureboxSummarySystemDiag = new EnumPicturebox();
			taskItemSegDiag = new TaskItem();
			taskItemRedPartner = new TaskItem();
			panelRedDiag = new DataPathPanel();
			dataPathPanelLayoutRedDiag = new DataPathPanel();
			parameterSectionR_DevInfo = new ParameterSection();
			universalLabelR_SWREV = new UniversalLabel();
			universalLabelR_Serial = new UniversalLabel();
			universalLabelR_InstallDate = new UniversalLabel();
			universalLabelR_Information = new UniversalLabel();
			parameterSectionRedDiag = new ParameterSection();
			flagsCheckboxGroupRedDiag = new FlagsStatusList();
			enumPicturebox6 = new EnumPicturebox();
			taskItemExpertSettings = new TaskItem();
			panelExpertSettings = new DataPathPanel();
			dataPathPanelLayoutExpert = new DataPathPanel();
			parameterSectionAdmExpert = new ParameterSection();
			integerTextboxAdmRetries = new IntegerTextbox();
			parameterSectionCycleParameters = new ParameterSection();
			integerTextboxMinSlaveInt = new IntegerTextbox();
			integerTextboxMaxGapScan = new IntegerTextbox();
			integerTextboxMaxC2 = new IntegerTextbox();
			integerTextboxMaxGc = new IntegerTextbox();
			integerTextboxMaxHpGap = new IntegerTextbox();
			integerTextboxMaxSetAdr = new IntegerTextbox();
			parameterSectionMasterParameters = new ParameterSection();
			integerTextboxResponderMinTsdr = new IntegerTextbox();
			integerTextboxMasterAdr = new IntegerTextbox();
			integerTextboxTSlot = new IntegerTextbox();
			integerTextboxMinTsdr = new IntegerTextbox();
			integerTextboxMaxTsdr = new IntegerTextbox();
			integerTextboxTSet = new IntegerTextbox();
			integerTextboxTQui = new IntegerTextbox();
			integerTextboxPreambleLength = new IntegerTextbox();
			taskItemInternalParameters = new TaskItem();
			panelInternalParameters = new DataPathPanel();
			dataPathPanelLayoutInternal = new DataPathPanel();
			parameterSectionHwIdent = new ParameterSection();
			universalLabelHWREV = new UniversalLabel();
			universalLabelCompiletime = new UniversalLabel();
			universalLabelSVNREV = new UniversalLabel();
			universalLabelManufacturerId = new UniversalLabel();
			universalLabelFwid = new UniversalLabel();
			parameterSectionProdData = new ParameterSection();
			universalLabelProdData2 = new UniversalLabel();
			universalLabelProdData1 = new UniversalLabel();
			parameterSectionPools = new ParameterSection();
			universalLabelSisC2Pool = new UniversalLabel();
			universalLabelEventPool = new UniversalLabel();
			universalLabelBisC2Pool = new UniversalLabel();
			parameterSectionRedParams = new ParameterSection();
			integerTextboxNumKilledMbpSlaves = new IntegerTextbox();
			integerTextboxDxAllowed = new IntegerTextbox();
			booleanCheckboxForceBisInDx = new BooleanCheckbox();
			taskItemLogbook = new TaskItem();
			panelLogbook = new DataPathPanel();
			dataPathPanelLayoutNvLogbook = new DataPathPanel();
			stringTextboxNvLogbook = new StringTextbox();
			commandButtonReadNvLogbook = new CommandButton();
			dataPathPanelLayoutLogbook = new DataPathPanel();
			stringTextboxLogbook = new StringTextbox();
			commandButtonReadLogbook = new CommandButton();
			relatedFunctionsExpando = new Expando();
			taskItemDiagnosis = new TaskItem();
			taskItemFwdl = new TaskItem();
			splitter1 = new CollapsibleSplitter();
			dtmFunctionController = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DtmFunctionController(components);
			panelIdentificationArea.SuspendLayout();
			panelContent.SuspendLayout();
			panelActionArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(tagTextbox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(deviceParametersSection)).BeginInit();
			deviceParametersSection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(panelSystemOverview)).BeginInit();
			panelSystemOverview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutSystem)).BeginInit();
			dataPathPanelLayoutSystem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionAdmSettings)).BeginInit();
			parameterSectionAdmSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(admAlarmObserverEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionTags)).BeginInit();
			parameterSectionTags.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(segmentTag4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(segmentTag3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(segmentTag2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(segmentTag1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionMasterSettings)).BeginInit();
			parameterSectionMasterSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(watchdogTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(watchdogMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(retryLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumComboboxNumMbpSegments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionSeg1)).BeginInit();
			parameterSectionSeg1.SuspendLayout();
			advancedPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabelMaxRetries1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelCycleTime1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(flagsStatusList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelNumDevs1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelTag1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumPictureboxSummaryStatus1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(panelSegmentDiag)).BeginInit();
			panelSegmentDiag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutSegDiag12)).BeginInit();
			dataPathPanelLayoutSegDiag12.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionSeg4)).BeginInit();
			parameterSectionSeg4.SuspendLayout();
			advancedPanel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabel7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(flagsStatusList4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabel8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabel9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelTag4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumPicturebox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionSeg3)).BeginInit();
			parameterSectionSeg3.SuspendLayout();
			advancedPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabel4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(flagsStatusList3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabel5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabel6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelTag3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumPicturebox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionSeg2)).BeginInit();
			parameterSectionSeg2.SuspendLayout();
			advancedPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(flagsStatusList2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabel3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelTag2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumPicturebox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(taskPane)).BeginInit();
			taskPane.SuspendLayout();
			taskPanelExpando.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(panelIaM)).BeginInit();
			panelIaM.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutIuM)).BeginInit();
			dataPathPanelLayoutIuM.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionDevMetrics)).BeginInit();
			parameterSectionDevMetrics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabelSerial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelORDERID)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelSW_REV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelST_REV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelInformation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionInstallParams)).BeginInit();
			parameterSectionInstallParams.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(stringTextboxLocation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stringTextboxInstallDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stringTextboxSignature)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stringTextboxDescriptor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stringTextboxTag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(panelSystemDiagnosis)).BeginInit();
			panelSystemDiagnosis.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutSysDiag)).BeginInit();
			dataPathPanelLayoutSysDiag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionDetailSysDiag)).BeginInit();
			parameterSectionDetailSysDiag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(flagsStatusList5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumPictureboxSummarySystemDiag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(panelRedDiag)).BeginInit();
			panelRedDiag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutRedDiag)).BeginInit();
			dataPathPanelLayoutRedDiag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionR_DevInfo)).BeginInit();
			parameterSectionR_DevInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabelR_SWREV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelR_Serial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelR_InstallDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelR_Information)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionRedDiag)).BeginInit();
			parameterSectionRedDiag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(flagsCheckboxGroupRedDiag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(enumPicturebox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(panelExpertSettings)).BeginInit();
			panelExpertSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutExpert)).BeginInit();
			dataPathPanelLayoutExpert.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionAdmExpert)).BeginInit();
			parameterSectionAdmExpert.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(integerTextboxAdmRetries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionCycleParameters)).BeginInit();
			parameterSectionCycleParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMinSlaveInt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMaxGapScan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMaxC2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMaxGc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMaxHpGap)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMaxSetAdr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionMasterParameters)).BeginInit();
			parameterSectionMasterParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(integerTextboxResponderMinTsdr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMasterAdr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxTSlot)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMinTsdr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxMaxTsdr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxTSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxTQui)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxPreambleLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(panelInternalParameters)).BeginInit();
			panelInternalParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutInternal)).BeginInit();
			dataPathPanelLayoutInternal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(parameterSectionHwIdent)).BeginInit();
			parameterSectionHwIdent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabelHWREV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelCompiletime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelSVNREV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelManufacturerId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelFwid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionProdData)).BeginInit();
			parameterSectionProdData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabelProdData2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelProdData1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionPools)).BeginInit();
			parameterSectionPools.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(universalLabelSisC2Pool)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelEventPool)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(universalLabelBisC2Pool)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(parameterSectionRedParams)).BeginInit();
			parameterSectionRedParams.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(integerTextboxNumKilledMbpSlaves)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(integerTextboxDxAllowed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(booleanCheckboxForceBisInDx)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(panelLogbook)).BeginInit();
			panelLogbook.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutNvLogbook)).BeginInit();
			dataPathPanelLayoutNvLogbook.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(stringTextboxNvLogbook)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(commandButtonReadNvLogbook)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(dataPathPanelLayoutLogbook)).BeginInit();
			dataPathPanelLayoutLogbook.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(stringTextboxLogbook)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(commandButtonReadLogbook)).BeginInit();
			relatedFunctionsExpando.SuspendLayout();
			SuspendLayout();
			// 
			// guiManager
			// 
			guiManager.ApplicationType_ = ApplicationType.OnlineApplication;
			// 
			// interactionManager
			// 
			interactionManager.DefaultControl = this.actionArea;
			// 
			// codiaTooltip
			// 
			codiaTooltip.InitialDelay = 2000;
			// 
			// messageArea
			// 
			messageArea.Size = new System.Drawing.Size(1048, 9);
			// 
			// panelIdentificationArea
			// 
			panelIdentificationArea.AutoSize = true;
			panelIdentificationArea.Controls.Add(this.identificationAreaOnline1);
			panelIdentificationArea.Size = new System.Drawing.Size(1048, 58);
			// 
			// panelUserToolbar
			// 
			panelUserToolbar.Size = new System.Drawing.Size(959, 25);
			// 
			// panelContent
			// 
			panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			// 
			// panelContent.ContentPanel
			// 
			panelContent.Controls.Add(this.panelExpertSettings);
			panelContent.Controls.Add(this.panelInternalParameters);
			panelContent.Controls.Add(this.panelSystemDiagnosis);
			panelContent.Controls.Add(this.panelSegmentDiag);
			panelContent.Controls.Add(this.panelSystemOverview);
			panelContent.Controls.Add(this.panelLogbook);
			panelContent.Controls.Add(this.panelRedDiag);
			panelContent.Controls.Add(this.panelIaM);
			panelContent.Controls.Add(this.splitter1);
			panelContent.Controls.Add(this.taskPane);
			panelContent.Location = new System.Drawing.Point(0, 93);
			panelContent.Size = new System.Drawing.Size(1048, 519);
			// 
			// panelActionArea
			// 
			panelActionArea.AutoSize = true;
			panelActionArea.Controls.Add(this.actionArea);
			panelActionArea.Location = new System.Drawing.Point(0, 612);
			panelActionArea.Size = new System.Drawing.Size(1048, 45);
			// 
			// actionArea
			// 
			actionArea.ButtonSet = ButtonSet.ApplyRevertClose;
			actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			actionArea.CancelButton = SessionAction.Cancel;
			actionArea.DefaultButton = SessionAction.Apply;
			actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			actionArea.Location = new System.Drawing.Point(0, 0);
			guiManager.SetManagedByGuiFramework(actionArea, true);
			actionArea.Name = "actionArea";
			actionArea.Size = new System.Drawing.Size(1048, 45);
			actionArea.TabIndex = 0;
			// 
			// identificationAreaOnline1
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(identificationAreaOnline1, true);
			identificationAreaOnline1.AutoSize = true;
			identificationAreaOnline1.Dock = System.Windows.Forms.DockStyle.Top;
			identificationAreaOnline1.Location = new System.Drawing.Point(0, 0);
			guiManager.SetManagedByGuiFramework(identificationAreaOnline1, true);
			identificationAreaOnline1.Name = "identificationAreaOnline1";
			identificationAreaOnline1.Size = new System.Drawing.Size(1048, 58);
			identificationAreaOnline1.TabIndex = 0;
			// 
			// tagTextbox
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(tagTextbox, true);
			tagTextbox.AutoSize = true;
			tagTextbox.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Sk3DeviceInformation.TAG");
			tagTextbox.DataPathValid = true;
			tagTextbox.Dock = System.Windows.Forms.DockStyle.Top;
			tagTextbox.Location = new System.Drawing.Point(16, 21);
			guiManager.SetManagedByGuiFramework(tagTextbox, true);
			tagTextbox.Name = "tagTextbox";
			tagTextbox.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			tagTextbox.RootPathProvider = deviceParametersSection;
			tagTextbox.Size = new System.Drawing.Size(400, 28);
			tagTextbox.TabIndex = 1;
			tagTextbox.TextboxOptions.Size = new System.Drawing.Size(218, 20);
			// 
			// deviceParametersSection
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(deviceParametersSection, true);
			deviceParametersSection.AutoSize = true;
			deviceParametersSection.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Both;
			deviceParametersSection.Controls.Add(this.tagTextbox);
			deviceParametersSection.DataPathValid = true;
			deviceParametersSection.Dock = System.Windows.Forms.DockStyle.Top;
			deviceParametersSection.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			deviceParametersSection.HeaderCaption.Text = "Device Parameters";
			deviceParametersSection.Location = new System.Drawing.Point(8, 8);
			deviceParametersSection.Name = "deviceParametersSection";
			deviceParametersSection.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			deviceParametersSection.RootPathProvider = panelSystemOverview;
			deviceParametersSection.Size = new System.Drawing.Size(432, 65);
			deviceParametersSection.TabIndex = 0;
			// 
			// panelSystemOverview
			// 
			panelSystemOverview.AutoScroll = true;
			panelSystemOverview.Controls.Add(this.dataPathPanelLayoutSystem);
			panelSystemOverview.DataPathValid = true;
			panelSystemOverview.Dock = System.Windows.Forms.DockStyle.Fill;
			panelSystemOverview.Location = new System.Drawing.Point(205, 0);
			panelSystemOverview.Name = "panelSystemOverview";
			panelSystemOverview.Size = new System.Drawing.Size(841, 517);
			panelSystemOverview.TabIndex = 0;
			panelSystemOverview.VisibleChanged += new EventHandler(PanelVisibleChanged);
			// 
			// dataPathPanelLayoutSystem
			// 
			dataPathPanelLayoutSystem.AutoSize = true;
			dataPathPanelLayoutSystem.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Both;
			dataPathPanelLayoutSystem.Controls.Add(this.parameterSectionAdmSettings);
			dataPathPanelLayoutSystem.Controls.Add(this.parameterSectionTags);
			dataPathPanelLayoutSystem.Controls.Add(this.parameterSectionMasterSettings);
			dataPathPanelLayoutSystem.Controls.Add(this.deviceParametersSection);
			dataPathPanelLayoutSystem.Location = new System.Drawing.Point(0, 0);
			dataPathPanelLayoutSystem.Name = "dataPathPanelLayoutSystem";
			dataPathPanelLayoutSystem.Padding = new System.Windows.Forms.Padding(8);
			dataPathPanelLayoutSystem.Size = new System.Drawing.Size(448, 443);
			dataPathPanelLayoutSystem.TabIndex = 0;
			// 
			// parameterSectionAdmSettings
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(parameterSectionAdmSettings, true);
			parameterSectionAdmSettings.AutoHide = true;
			parameterSectionAdmSettings.AutoSize = true;
			parameterSectionAdmSettings.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Both;
			parameterSectionAdmSettings.Controls.Add(this.admAlarmObserverEnabled);
			parameterSectionAdmSettings.DataPathValid = true;
			parameterSectionAdmSettings.Dock = System.Windows.Forms.DockStyle.Top;
			parameterSectionAdmSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			parameterSectionAdmSettings.HeaderCaption.Text = "ADM Settings";
			parameterSectionAdmSettings.Location = new System.Drawing.Point(8, 374);
			parameterSectionAdmSettings.Name = "parameterSectionAdmSettings";
			parameterSectionAdmSettings.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			parameterSectionAdmSettings.RootPathProvider = panelSystemOverview;
			parameterSectionAdmSettings.Size = new System.Drawing.Size(432, 61);
			parameterSectionAdmSettings.TabIndex = 3;
			// 
			// admAlarmObserverEnabled
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(admAlarmObserverEnabled, true);
			admAlarmObserverEnabled.AutoSize = true;
			admAlarmObserverEnabled.CheckboxOptions.Size = new System.Drawing.Size(218, 14);
			admAlarmObserverEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("AdmParameters.DMA_OBSERVER_ENABLE");
			admAlarmObserverEnabled.DataPathValid = true;
			admAlarmObserverEnabled.Dock = System.Windows.Forms.DockStyle.Top;
			admAlarmObserverEnabled.Location = new System.Drawing.Point(16, 21);
			guiManager.SetManagedByGuiFramework(admAlarmObserverEnabled, true);
			admAlarmObserverEnabled.Name = "admAlarmObserverEnabled";
			admAlarmObserverEnabled.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			admAlarmObserverEnabled.RootPathProvider = parameterSectionAdmSettings;
			admAlarmObserverEnabled.Size = new System.Drawing.Size(400, 24);
			admAlarmObserverEnabled.TabIndex = 1;
			// 
			// parameterSectionTags
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(parameterSectionTags, true);
			parameterSectionTags.AutoSize = true;
			parameterSectionTags.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Both;
			parameterSectionTags.Controls.Add(this.segmentTag4);
			parameterSectionTags.Controls.Add(this.segmentTag3);
			parameterSectionTags.Controls.Add(this.segmentTag2);
			parameterSectionTags.Controls.Add(this.segmentTag1);
			parameterSectionTags.DataPathValid = true;
			parameterSectionTags.Dock = System.Windows.Forms.DockStyle.Top;
			parameterSectionTags.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			parameterSectionTags.HeaderCaption.Text = "PA Segment Tags";
			parameterSectionTags.Location = new System.Drawing.Point(8, 225);
			parameterSectionTags.Name = "parameterSectionTags";
			parameterSectionTags.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			parameterSectionTags.RootPathProvider = panelSystemOverview;
			parameterSectionTags.Size = new System.Drawing.Size(432, 149);
			parameterSectionTags.TabIndex = 2;
			// 
			// segmentTag4
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(segmentTag4, true);
			segmentTag4.AutoSize = true;
			segmentTag4.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[3].TAG");
			segmentTag4.DataPathValid = true;
			segmentTag4.Dock = System.Windows.Forms.DockStyle.Top;
			segmentTag4.LabelSettings.FixedText = "Tag (Segment 4)";
			segmentTag4.LabelSettings.Text = PrireLin.Frameworks.GUIBase.LabelText.FixedText;
			segmentTag4.Location = new System.Drawing.Point(16, 105);
			guiManager.SetManagedByGuiFramework(segmentTag4, true);
			segmentTag4.Name = "segmentTag4";
			segmentTag4.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			segmentTag4.RootPathProvider = parameterSectionTags;
			segmentTag4.Size = new System.Drawing.Size(400, 28);
			segmentTag4.TabIndex = 4;
			segmentTag4.TextboxOptions.Size = new System.Drawing.Size(218, 20);
			// 
			// segmentTag3
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(segmentTag3, true);
			segmentTag3.AutoSize = true;
			segmentTag3.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[2].TAG");
			segmentTag3.DataPathValid = true;
			segmentTag3.Dock = System.Windows.Forms.DockStyle.Top;
			segmentTag3.LabelSettings.FixedText = "Tag (Segment 3)";
			segmentTag3.LabelSettings.Text = PrireLin.Frameworks.GUIBase.LabelText.FixedText;
			segmentTag3.Location = new System.Drawing.Point(16, 77);
			guiManager.SetManagedByGuiFramework(segmentTag3, true);
			segmentTag3.Name = "segmentTag3";
			segmentTag3.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			segmentTag3.RootPathProvider = parameterSectionTags;
			segmentTag3.Size = new System.Drawing.Size(400, 28);
			segmentTag3.TabIndex = 3;
			segmentTag3.TextboxOptions.Size = new System.Drawing.Size(218, 20);
			// 
			// segmentTag2
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(segmentTag2, true);
			segmentTag2.AutoSize = true;
			segmentTag2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[1].TAG");
			segmentTag2.DataPathValid = true;
			segmentTag2.Dock = System.Windows.Forms.DockStyle.Top;
			segmentTag2.LabelSettings.FixedText = "Tag (Segment 2)";
			segmentTag2.LabelSettings.Text = PrireLin.Frameworks.GUIBase.LabelText.FixedText;
			segmentTag2.Location = new System.Drawing.Point(16, 49);
			guiManager.SetManagedByGuiFramework(segmentTag2, true);
			segmentTag2.Name = "segmentTag2";
			segmentTag2.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			segmentTag2.RootPathProvider = parameterSectionTags;
			segmentTag2.Size = new System.Drawing.Size(400, 28);
			segmentTag2.TabIndex = 2;
			segmentTag2.TextboxOptions.Size = new System.Drawing.Size(218, 20);
			// 
			// segmentTag1
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(segmentTag1, true);
			segmentTag1.AutoSize = true;
			segmentTag1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[0].TAG");
			segmentTag1.DataPathValid = true;
			segmentTag1.Dock = System.Windows.Forms.DockStyle.Top;
			segmentTag1.LabelSettings.FixedText = "Tag (Segment 1)";
			segmentTag1.LabelSettings.Text = PrireLin.Frameworks.GUIBase.LabelText.FixedText;
			segmentTag1.Location = new System.Drawing.Point(16, 21);
			guiManager.SetManagedByGuiFramework(segmentTag1, true);
			segmentTag1.Name = "segmentTag1";
			segmentTag1.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			segmentTag1.RootPathProvider = parameterSectionTags;
			segmentTag1.Size = new System.Drawing.Size(400, 28);
			segmentTag1.TabIndex = 1;
			segmentTag1.TextboxOptions.Size = new System.Drawing.Size(218, 20);
			// 
			// parameterSectionMasterSettings
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(parameterSectionMasterSettings, true);
			parameterSectionMasterSettings.AutoSize = true;
			parameterSectionMasterSettings.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Both;
			parameterSectionMasterSettings.Controls.Add(this.watchdogTime);
			parameterSectionMasterSettings.Controls.Add(this.watchdogMode);
			parameterSectionMasterSettings.Controls.Add(this.retryLimit);
			parameterSectionMasterSettings.Controls.Add(this.enumComboboxNumMbpSegments);
			parameterSectionMasterSettings.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MbpMasterSettings");
			parameterSectionMasterSettings.DataPathValid = true;
			parameterSectionMasterSettings.Dock = System.Windows.Forms.DockStyle.Top;
			parameterSectionMasterSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			parameterSectionMasterSettings.HeaderCaption.Text = "PA Master Settings";
			parameterSectionMasterSettings.Location = new System.Drawing.Point(8, 73);
			parameterSectionMasterSettings.Name = "parameterSectionMasterSettings";
			parameterSectionMasterSettings.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			parameterSectionMasterSettings.RootPathProvider = panelSystemOverview;
			parameterSectionMasterSettings.Size = new System.Drawing.Size(432, 152);
			parameterSectionMasterSettings.TabIndex = 1;
			// 
			// watchdogTime
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(watchdogTime, true);
			watchdogTime.AutoSize = true;
			watchdogTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("WATCHDOG.Time");
			watchdogTime.DataPathValid = true;
			watchdogTime.Dock = System.Windows.Forms.DockStyle.Top;
			watchdogTime.Location = new System.Drawing.Point(16, 108);
			guiManager.SetManagedByGuiFramework(watchdogTime, true);
			watchdogTime.Name = "watchdogTime";
			watchdogTime.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			watchdogTime.RootPathProvider = parameterSectionMasterSettings;
			watchdogTime.Size = new System.Drawing.Size(400, 28);
			watchdogTime.TabIndex = 4;
			watchdogTime.TextboxOptions.Size = new System.Drawing.Size(190, 20);
			watchdogTime.UnitSettings.Visible = true;
			watchdogTime.UnitSettings.Width = 20;
			// 
			// watchdogMode
			// 
			codiaTooltip.SetAdvancedTooltipProxyDetected(watchdogMode, true);
			watchdogMode.AutoSize = true;
			watchdogMode.ComboboxOptions.Size = new System.Drawing.Size(218, 21);
			watchdogMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("WATCHDOG.Mode");
			watchdogMode.DataPathValid = true;
			watchdogMode.Dock = System.Windows.Forms.DockStyle.Top;
			watchdogMode.Location = new System.Drawing.Point(16, 79);
			guiManager.SetManagedByGuiFramework(watchdogMode, true);
			watchdogMode.Name = "watchdogMode";
			watchdogMode.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			watchdogMode.RootPathProvider = parameterSectionMasterSettings;
			watchdogMode.Size = new System.Drawing.Size(400, 29);
			InitializeComponentPart2();
			InitializeComponentPart3();
			InitializeComponentPart4();
			InitializeComponentPart5();
		}
	}
}
