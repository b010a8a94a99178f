namespace Caltevia.Gui.Measurement
{
    partial class MeasurementGui
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
            this.taskpaneNavigation = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane();
            this.expandoMenu = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando();
            this.splitterMain = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
            this.dataPathProviderBiChannel = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
            this.dataPathProviderVcChannel = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
            this.identificationAreaOnline = new Caltevia.Gui.Online.IdentificationAreaOnline();
            this.panelBiChannel = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelBiChannelLayout = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.sectionBiChGeneral = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.templateBiChOut = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged();
            this.pictureboxBiChProcessDataSimulateFEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.pictureboxBiChProcessDataSimulateDEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.labelBiChProcessDataOutFStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelBiChOutFValue = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelBiChProcessDataOutCStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelBiChOutCValue = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelBiChProcessDataOutDStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelBiChOutDValue = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelBiChActualMode = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.pictureboxBiChGeneralDiagnosis = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.panelVcChannel = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelVcChannelLayout = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.sectionVcChCheckBack = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.statuslistVcChCheckBack = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.sectionVcChReadBack = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.pictureboxVcChReadbackSimulationEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.templateVcChReadbackSensor2 = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged();
            this.pictureboxVcChReadbackSensor2LB = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.pictureboxVcChReadbackSensor2SC = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.pictureboxVcChReadbackSensor2State = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.templateVcChReadbackSensor1 = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged();
            this.pictureboxVcChReadbackSensor1LB = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.pictureboxVcChReadbackSensor1SC = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.pictureboxVcChReadbackSensor1State = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
            this.labelVcChReadbackPosition = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.sectionVcChGeneral = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.templateVcChOutD = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged();
            this.labelVcChGeneralOutDStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelVcChGeneralOutDValue = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelVcChGeneralActualMode = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.pictureboxVcChGeneralDiagnosis = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.labelVcChReadbackStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).BeginInit();
            this.taskpaneNavigation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderBiChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderVcChannel)).BeginInit();
            this.panelBiChannel.SuspendLayout();
            this.panelBiChannelLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChGeneral)).BeginInit();
            this.sectionBiChGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateBiChOut)).BeginInit();
            this.templateBiChOut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxBiChProcessDataSimulateFEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxBiChProcessDataSimulateDEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChProcessDataOutFStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutFValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChProcessDataOutCStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutCValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChProcessDataOutDStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutDValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChActualMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxBiChGeneralDiagnosis)).BeginInit();
            this.panelVcChannel.SuspendLayout();
            this.panelVcChannelLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChCheckBack)).BeginInit();
            this.sectionVcChCheckBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistVcChCheckBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChReadBack)).BeginInit();
            this.sectionVcChReadBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSimulationEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChReadbackSensor2)).BeginInit();
            this.templateVcChReadbackSensor2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor2LB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor2SC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor2State)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChReadbackSensor1)).BeginInit();
            this.templateVcChReadbackSensor1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor1LB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor1SC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor1State)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChReadbackPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChGeneral)).BeginInit();
            this.sectionVcChGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChOutD)).BeginInit();
            this.templateVcChOutD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChGeneralOutDStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChGeneralOutDValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChGeneralActualMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChGeneralDiagnosis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChReadbackStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // guiManager
            // 
            this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
            // 
            // interactionManager
            // 
            this.interactionManager.CancelControl = this.actionArea;
            this.interactionManager.DefaultControl = this.actionArea;
            // 
            // messageArea
            // 
            this.messageArea.BlendControl = this.identificationAreaOnline;
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSize = true;
            this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline);
            this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
            // 
            // panelUserToolbar
            // 
            this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
            // 
            // panelContent
            // 
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelContent.Controls.Add(this.panelVcChannel);
            this.panelContent.Controls.Add(this.panelBiChannel);
            this.panelContent.Controls.Add(this.splitterMain);
            this.panelContent.Controls.Add(this.taskpaneNavigation);
            this.panelContent.Location = new System.Drawing.Point(0, 93);
            this.panelContent.Size = new System.Drawing.Size(1024, 607);
            // 
            // panelActionArea
            // 
            this.panelActionArea.AutoSize = true;
            this.panelActionArea.Controls.Add(this.actionArea);
            this.panelActionArea.Location = new System.Drawing.Point(0, 700);
            this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
            // 
            // actionArea
            // 
            this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancel;
            this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
            this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.None;
            this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionArea.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            this.actionArea.Size = new System.Drawing.Size(1024, 45);
            this.actionArea.TabIndex = 0;
            // 
            // taskpaneNavigation
            // 
            this.taskpaneNavigation.AutoScroll = true;
            this.taskpaneNavigation.AutoScrollMargin = new System.Drawing.Size(12, 12);
            this.taskpaneNavigation.Dock = System.Windows.Forms.DockStyle.Left;
            this.taskpaneNavigation.Expandos.AddRange(new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando[] {
            this.expandoMenu});
            this.taskpaneNavigation.Location = new System.Drawing.Point(0, 0);
            this.taskpaneNavigation.Name = "taskpaneNavigation";
            this.taskpaneNavigation.Size = new System.Drawing.Size(191, 605);
            this.taskpaneNavigation.TabIndex = 0;
            // 
            // expandoMenu
            // 
            this.expandoMenu.AutoLayout = true;
            this.expandoMenu.CanCollapse = false;
            this.expandoMenu.Location = new System.Drawing.Point(12, 12);
            this.expandoMenu.Name = "expandoMenu";
            this.expandoMenu.Size = new System.Drawing.Size(167, 44);
            this.expandoMenu.SizeMode = PrireLin.Components.GUI.NativeControls.XPExplorerBar.ExpandoSizeMode.Fixed;
            this.expandoMenu.SpecialGroup = true;
            this.expandoMenu.TabIndex = 0;
            // 
            // splitterMain
            // 
            this.splitterMain.BackgroundStyle = PrireLin.Components.GUI.NativeControls.CollapsibleSplitterBackground.None;
            this.splitterMain.Location = new System.Drawing.Point(191, 0);
            this.splitterMain.Name = "splitterMain";
            this.splitterMain.ShowArrows = true;
            this.splitterMain.Size = new System.Drawing.Size(5, 605);
            this.splitterMain.TabIndex = 1;
            this.splitterMain.TabStop = false;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline, true);
            // 
            // identificationAreaOnline
            // 
            this.identificationAreaOnline.AutoSize = true;
            this.identificationAreaOnline.Dock = System.Windows.Forms.DockStyle.Top;
            this.identificationAreaOnline.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline, true);
            this.identificationAreaOnline.Name = "identificationAreaOnline";
            this.identificationAreaOnline.Size = new System.Drawing.Size(1024, 58);
            this.identificationAreaOnline.TabIndex = 0;
            // 
            // panelBiChannel
            // 
            this.panelBiChannel.AutoScroll = true;
            this.panelBiChannel.Controls.Add(this.panelBiChannelLayout);
            this.panelBiChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBiChannel.Location = new System.Drawing.Point(196, 0);
            this.panelBiChannel.Name = "panelBiChannel";
            this.panelBiChannel.Size = new System.Drawing.Size(826, 605);
            this.panelBiChannel.TabIndex = 2;
            this.panelBiChannel.Visible = false;
            // 
            // panelBiChannelLayout
            // 
            this.panelBiChannelLayout.AutoSize = true;
            this.panelBiChannelLayout.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelBiChannelLayout.Controls.Add(this.sectionBiChGeneral);
            this.panelBiChannelLayout.Location = new System.Drawing.Point(8, 8);
            this.panelBiChannelLayout.Name = "panelBiChannelLayout";
            this.panelBiChannelLayout.Size = new System.Drawing.Size(600, 216);
            this.panelBiChannelLayout.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBiChGeneral, true);
            // 
            // sectionBiChGeneral
            // 
            this.sectionBiChGeneral.AutoSize = true;
            this.sectionBiChGeneral.Controls.Add(this.templateBiChOut);
            this.sectionBiChGeneral.Controls.Add(this.labelBiChActualMode);
            this.sectionBiChGeneral.Controls.Add(this.pictureboxBiChGeneralDiagnosis);
            this.sectionBiChGeneral.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DIFB[i]");
            this.sectionBiChGeneral.DataPathValid = true;
            this.sectionBiChGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionBiChGeneral.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionBiChGeneral.Location = new System.Drawing.Point(0, 0);
            this.sectionBiChGeneral.Name = "sectionBiChGeneral";
            this.sectionBiChGeneral.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionBiChGeneral.RootPathProvider = this.dataPathProviderBiChannel;
            this.sectionBiChGeneral.Size = new System.Drawing.Size(600, 216);
            this.sectionBiChGeneral.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateBiChOut, true);
            // 
            // templateBiChOut
            // 
            this.templateBiChOut.AutoSize = true;
            this.templateBiChOut.Controls.Add(this.pictureboxBiChProcessDataSimulateFEnabled);
            this.templateBiChOut.Controls.Add(this.pictureboxBiChProcessDataSimulateDEnabled);
            this.templateBiChOut.Controls.Add(this.labelBiChProcessDataOutFStatus);
            this.templateBiChOut.Controls.Add(this.labelBiChOutFValue);
            this.templateBiChOut.Controls.Add(this.labelBiChProcessDataOutCStatus);
            this.templateBiChOut.Controls.Add(this.labelBiChOutCValue);
            this.templateBiChOut.Controls.Add(this.labelBiChProcessDataOutDStatus);
            this.templateBiChOut.Controls.Add(this.labelBiChOutDValue);
            this.templateBiChOut.DataPathValid = true;
            this.templateBiChOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateBiChOut.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Label");
            this.templateBiChOut.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.templateBiChOut.Location = new System.Drawing.Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.templateBiChOut, true);
            this.templateBiChOut.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.templateBiChOut.Name = "templateBiChOut";
            this.templateBiChOut.ObserveSubControlsDataState = true;
            this.templateBiChOut.RootPathProvider = this.sectionBiChGeneral;
            this.templateBiChOut.Size = new System.Drawing.Size(568, 126);
            this.templateBiChOut.TabIndex = 3;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxBiChProcessDataSimulateFEnabled, true);
            // 
            // pictureboxBiChProcessDataSimulateFEnabled
            // 
            this.pictureboxBiChProcessDataSimulateFEnabled.AutoSize = true;
            this.pictureboxBiChProcessDataSimulateFEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_F.IsActive");
            this.pictureboxBiChProcessDataSimulateFEnabled.DataPathValid = true;
            this.pictureboxBiChProcessDataSimulateFEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxBiChProcessDataSimulateFEnabled.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxBiChProcessDataSimulateFEnabled.LabelOptions.Visible = true;
            this.pictureboxBiChProcessDataSimulateFEnabled.LabelSettings.Visible = false;
            this.pictureboxBiChProcessDataSimulateFEnabled.Location = new System.Drawing.Point(182, 114);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxBiChProcessDataSimulateFEnabled, true);
            this.pictureboxBiChProcessDataSimulateFEnabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pictureboxBiChProcessDataSimulateFEnabled.Name = "pictureboxBiChProcessDataSimulateFEnabled";
            this.pictureboxBiChProcessDataSimulateFEnabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxBiChProcessDataSimulateFEnabled.PictureboxOptions.Size = new System.Drawing.Size(16, 8);
            this.pictureboxBiChProcessDataSimulateFEnabled.RootPathProvider = this.sectionBiChGeneral;
            this.pictureboxBiChProcessDataSimulateFEnabled.Size = new System.Drawing.Size(386, 8);
            this.pictureboxBiChProcessDataSimulateFEnabled.TabIndex = 7;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxBiChProcessDataSimulateDEnabled, true);
            // 
            // pictureboxBiChProcessDataSimulateDEnabled
            // 
            this.pictureboxBiChProcessDataSimulateDEnabled.AutoSize = true;
            this.pictureboxBiChProcessDataSimulateDEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_D.IsActive");
            this.pictureboxBiChProcessDataSimulateDEnabled.DataPathValid = true;
            this.pictureboxBiChProcessDataSimulateDEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxBiChProcessDataSimulateDEnabled.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxBiChProcessDataSimulateDEnabled.LabelOptions.Visible = true;
            this.pictureboxBiChProcessDataSimulateDEnabled.LabelSettings.Visible = false;
            this.pictureboxBiChProcessDataSimulateDEnabled.Location = new System.Drawing.Point(182, 102);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxBiChProcessDataSimulateDEnabled, true);
            this.pictureboxBiChProcessDataSimulateDEnabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pictureboxBiChProcessDataSimulateDEnabled.Name = "pictureboxBiChProcessDataSimulateDEnabled";
            this.pictureboxBiChProcessDataSimulateDEnabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxBiChProcessDataSimulateDEnabled.PictureboxOptions.Size = new System.Drawing.Size(16, 8);
            this.pictureboxBiChProcessDataSimulateDEnabled.RootPathProvider = this.sectionBiChGeneral;
            this.pictureboxBiChProcessDataSimulateDEnabled.Size = new System.Drawing.Size(386, 8);
            this.pictureboxBiChProcessDataSimulateDEnabled.TabIndex = 6;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChProcessDataOutFStatus, true);
            // 
            // labelBiChProcessDataOutFStatus
            // 
            this.labelBiChProcessDataOutFStatus.AutoSize = true;
            this.labelBiChProcessDataOutFStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Status");
            this.labelBiChProcessDataOutFStatus.DataPathValid = true;
            this.labelBiChProcessDataOutFStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChProcessDataOutFStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChProcessDataOutFStatus.LabelSettings.Visible = false;
            this.labelBiChProcessDataOutFStatus.Location = new System.Drawing.Point(182, 85);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChProcessDataOutFStatus, true);
            this.labelBiChProcessDataOutFStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChProcessDataOutFStatus.Name = "labelBiChProcessDataOutFStatus";
            this.labelBiChProcessDataOutFStatus.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBiChProcessDataOutFStatus.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChProcessDataOutFStatus.Size = new System.Drawing.Size(386, 13);
            this.labelBiChProcessDataOutFStatus.TabIndex = 5;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChOutFValue, true);
            // 
            // labelBiChOutFValue
            // 
            this.labelBiChOutFValue.AutoSize = true;
            this.labelBiChOutFValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Value");
            this.labelBiChOutFValue.DataPathValid = true;
            this.labelBiChOutFValue.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Float;
            this.labelBiChOutFValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChOutFValue.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutFValue.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.labelBiChOutFValue.LabelSettings.Visible = false;
            this.labelBiChOutFValue.Location = new System.Drawing.Point(182, 68);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChOutFValue, true);
            this.labelBiChOutFValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChOutFValue.Name = "labelBiChOutFValue";
            this.labelBiChOutFValue.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBiChOutFValue.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChOutFValue.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutFValue.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChProcessDataOutCStatus, true);
            // 
            // labelBiChProcessDataOutCStatus
            // 
            this.labelBiChProcessDataOutCStatus.AutoSize = true;
            this.labelBiChProcessDataOutCStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_C.Status");
            this.labelBiChProcessDataOutCStatus.DataPathValid = true;
            this.labelBiChProcessDataOutCStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChProcessDataOutCStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChProcessDataOutCStatus.LabelSettings.Visible = false;
            this.labelBiChProcessDataOutCStatus.Location = new System.Drawing.Point(182, 51);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChProcessDataOutCStatus, true);
            this.labelBiChProcessDataOutCStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChProcessDataOutCStatus.Name = "labelBiChProcessDataOutCStatus";
            this.labelBiChProcessDataOutCStatus.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBiChProcessDataOutCStatus.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChProcessDataOutCStatus.Size = new System.Drawing.Size(386, 13);
            this.labelBiChProcessDataOutCStatus.TabIndex = 4;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChOutCValue, true);
            // 
            // labelBiChOutCValue
            // 
            this.labelBiChOutCValue.AutoSize = true;
            this.labelBiChOutCValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_C.Value");
            this.labelBiChOutCValue.DataPathValid = true;
            this.labelBiChOutCValue.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.labelBiChOutCValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChOutCValue.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutCValue.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.labelBiChOutCValue.LabelSettings.Visible = false;
            this.labelBiChOutCValue.Location = new System.Drawing.Point(182, 34);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChOutCValue, true);
            this.labelBiChOutCValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChOutCValue.Name = "labelBiChOutCValue";
            this.labelBiChOutCValue.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBiChOutCValue.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChOutCValue.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutCValue.TabIndex = 1;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChProcessDataOutDStatus, true);
            // 
            // labelBiChProcessDataOutDStatus
            // 
            this.labelBiChProcessDataOutDStatus.AutoSize = true;
            this.labelBiChProcessDataOutDStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Status");
            this.labelBiChProcessDataOutDStatus.DataPathValid = true;
            this.labelBiChProcessDataOutDStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChProcessDataOutDStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChProcessDataOutDStatus.LabelSettings.Visible = false;
            this.labelBiChProcessDataOutDStatus.Location = new System.Drawing.Point(182, 17);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChProcessDataOutDStatus, true);
            this.labelBiChProcessDataOutDStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChProcessDataOutDStatus.Name = "labelBiChProcessDataOutDStatus";
            this.labelBiChProcessDataOutDStatus.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBiChProcessDataOutDStatus.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChProcessDataOutDStatus.Size = new System.Drawing.Size(386, 13);
            this.labelBiChProcessDataOutDStatus.TabIndex = 3;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChOutDValue, true);
            // 
            // labelBiChOutDValue
            // 
            this.labelBiChOutDValue.AutoSize = true;
            this.labelBiChOutDValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Value");
            this.labelBiChOutDValue.DataPathValid = true;
            this.labelBiChOutDValue.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.labelBiChOutDValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChOutDValue.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutDValue.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.labelBiChOutDValue.LabelSettings.Visible = false;
            this.labelBiChOutDValue.Location = new System.Drawing.Point(182, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChOutDValue, true);
            this.labelBiChOutDValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChOutDValue.Name = "labelBiChOutDValue";
            this.labelBiChOutDValue.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBiChOutDValue.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChOutDValue.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutDValue.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChActualMode, true);
            // 
            // labelBiChActualMode
            // 
            this.labelBiChActualMode.AutoSize = true;
            this.labelBiChActualMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.MODE_BLK.Actual");
            this.labelBiChActualMode.DataPathValid = true;
            this.labelBiChActualMode.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
            this.labelBiChActualMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChActualMode.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChActualMode.Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChActualMode, true);
            this.labelBiChActualMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.labelBiChActualMode.Name = "labelBiChActualMode";
            this.labelBiChActualMode.RootPathProvider = this.sectionBiChGeneral;
            this.labelBiChActualMode.Size = new System.Drawing.Size(568, 16);
            this.labelBiChActualMode.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxBiChGeneralDiagnosis, true);
            // 
            // pictureboxBiChGeneralDiagnosis
            // 
            this.pictureboxBiChGeneralDiagnosis.AutoSize = true;
            this.pictureboxBiChGeneralDiagnosis.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[c].PhysicalBlock.NE107_STATUS_ARRAY.BiChannels[c].OverallStatus");
            this.pictureboxBiChGeneralDiagnosis.DataPathValid = true;
            this.pictureboxBiChGeneralDiagnosis.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxBiChGeneralDiagnosis.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxBiChGeneralDiagnosis, true);
            this.pictureboxBiChGeneralDiagnosis.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.pictureboxBiChGeneralDiagnosis.Name = "pictureboxBiChGeneralDiagnosis";
            this.pictureboxBiChGeneralDiagnosis.RootPathProvider = this.dataPathProviderBiChannel;
            this.pictureboxBiChGeneralDiagnosis.Size = new System.Drawing.Size(568, 16);
            this.pictureboxBiChGeneralDiagnosis.TabIndex = 1;
            // 
            // panelVcChannel
            // 
            this.panelVcChannel.AutoScroll = true;
            this.panelVcChannel.Controls.Add(this.panelVcChannelLayout);
            this.panelVcChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelVcChannel.Location = new System.Drawing.Point(196, 0);
            this.panelVcChannel.Name = "panelVcChannel";
            this.panelVcChannel.Size = new System.Drawing.Size(826, 605);
            this.panelVcChannel.TabIndex = 3;
            this.panelVcChannel.Visible = false;
            // 
            // panelVcChannelLayout
            // 
            this.panelVcChannelLayout.AutoSize = true;
            this.panelVcChannelLayout.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelVcChannelLayout.Controls.Add(this.sectionVcChCheckBack);
            this.panelVcChannelLayout.Controls.Add(this.sectionVcChReadBack);
            this.panelVcChannelLayout.Controls.Add(this.sectionVcChGeneral);
            this.panelVcChannelLayout.Location = new System.Drawing.Point(8, 8);
            this.panelVcChannelLayout.Name = "panelVcChannelLayout";
            this.panelVcChannelLayout.Size = new System.Drawing.Size(600, 408);
            this.panelVcChannelLayout.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChCheckBack, true);
            // 
            // sectionVcChCheckBack
            // 
            this.sectionVcChCheckBack.AutoSize = true;
            this.sectionVcChCheckBack.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.sectionVcChCheckBack.Controls.Add(this.statuslistVcChCheckBack);
            this.sectionVcChCheckBack.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
            this.sectionVcChCheckBack.DataPathValid = true;
            this.sectionVcChCheckBack.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChCheckBack.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChCheckBack.Location = new System.Drawing.Point(0, 358);
            this.sectionVcChCheckBack.Name = "sectionVcChCheckBack";
            this.sectionVcChCheckBack.PaddingInner = new System.Windows.Forms.Padding(0, 8, 16, 16);
            this.sectionVcChCheckBack.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChCheckBack.Size = new System.Drawing.Size(600, 50);
            this.sectionVcChCheckBack.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.statuslistVcChCheckBack, true);
            // 
            // statuslistVcChCheckBack
            // 
            this.statuslistVcChCheckBack.AutoSize = true;
            this.statuslistVcChCheckBack.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("CHECK_BACK");
            this.statuslistVcChCheckBack.DataPathValid = true;
            this.statuslistVcChCheckBack.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistVcChCheckBack.LabelSettings.Visible = false;
            this.statuslistVcChCheckBack.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistVcChCheckBack.Location = new System.Drawing.Point(0, 10);
            this.guiManager.SetManagedByGuiFramework(this.statuslistVcChCheckBack, true);
            this.statuslistVcChCheckBack.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.statuslistVcChCheckBack.Name = "statuslistVcChCheckBack";
            this.statuslistVcChCheckBack.RootPathProvider = this.sectionVcChCheckBack;
            this.statuslistVcChCheckBack.Size = new System.Drawing.Size(584, 16);
            this.statuslistVcChCheckBack.StatusListOptions.Size = new System.Drawing.Size(560, 0);
            this.statuslistVcChCheckBack.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChReadBack, true);
            // 
            // sectionVcChReadBack
            // 
            this.sectionVcChReadBack.AutoSize = true;
            this.sectionVcChReadBack.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.sectionVcChReadBack.Controls.Add(this.pictureboxVcChReadbackSimulationEnabled);
            this.sectionVcChReadBack.Controls.Add(this.labelVcChReadbackStatus);
            this.sectionVcChReadBack.Controls.Add(this.templateVcChReadbackSensor2);
            this.sectionVcChReadBack.Controls.Add(this.templateVcChReadbackSensor1);
            this.sectionVcChReadBack.Controls.Add(this.labelVcChReadbackPosition);
            this.sectionVcChReadBack.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
            this.sectionVcChReadBack.DataPathValid = true;
            this.sectionVcChReadBack.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChReadBack.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChReadBack.Location = new System.Drawing.Point(0, 112);
            this.sectionVcChReadBack.Name = "sectionVcChReadBack";
            this.sectionVcChReadBack.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
            this.sectionVcChReadBack.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChReadBack.Size = new System.Drawing.Size(600, 246);
            this.sectionVcChReadBack.TabIndex = 1;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSimulationEnabled, true);
            // 
            // pictureboxVcChReadbackSimulationEnabled
            // 
            this.pictureboxVcChReadbackSimulationEnabled.AutoSize = true;
            this.pictureboxVcChReadbackSimulationEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.IsActive");
            this.pictureboxVcChReadbackSimulationEnabled.DataPathValid = true;
            this.pictureboxVcChReadbackSimulationEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSimulationEnabled.Location = new System.Drawing.Point(24, 210);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSimulationEnabled, true);
            this.pictureboxVcChReadbackSimulationEnabled.Name = "pictureboxVcChReadbackSimulationEnabled";
            this.pictureboxVcChReadbackSimulationEnabled.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSimulationEnabled.Size = new System.Drawing.Size(560, 16);
            this.pictureboxVcChReadbackSimulationEnabled.TabIndex = 5;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateVcChReadbackSensor2, true);
            // 
            // templateVcChReadbackSensor2
            // 
            this.templateVcChReadbackSensor2.AutoSize = true;
            this.templateVcChReadbackSensor2.Controls.Add(this.pictureboxVcChReadbackSensor2LB);
            this.templateVcChReadbackSensor2.Controls.Add(this.pictureboxVcChReadbackSensor2SC);
            this.templateVcChReadbackSensor2.Controls.Add(this.pictureboxVcChReadbackSensor2State);
            this.templateVcChReadbackSensor2.DataPathValid = true;
            this.templateVcChReadbackSensor2.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateVcChReadbackSensor2.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor2Label");
            this.templateVcChReadbackSensor2.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.templateVcChReadbackSensor2.Location = new System.Drawing.Point(24, 106);
            this.guiManager.SetManagedByGuiFramework(this.templateVcChReadbackSensor2, true);
            this.templateVcChReadbackSensor2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.templateVcChReadbackSensor2.Name = "templateVcChReadbackSensor2";
            this.templateVcChReadbackSensor2.ObserveSubControlsDataState = true;
            this.templateVcChReadbackSensor2.RootPathProvider = this.sectionVcChReadBack;
            this.templateVcChReadbackSensor2.Size = new System.Drawing.Size(560, 56);
            this.templateVcChReadbackSensor2.TabIndex = 3;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSensor2LB, true);
            // 
            // pictureboxVcChReadbackSensor2LB
            // 
            this.pictureboxVcChReadbackSensor2LB.AutoSize = true;
            this.pictureboxVcChReadbackSensor2LB.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor2LeadBreak");
            this.pictureboxVcChReadbackSensor2LB.DataPathValid = true;
            this.pictureboxVcChReadbackSensor2LB.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSensor2LB.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxVcChReadbackSensor2LB.LabelOptions.Visible = true;
            this.pictureboxVcChReadbackSensor2LB.LabelSettings.Visible = false;
            this.pictureboxVcChReadbackSensor2LB.Location = new System.Drawing.Point(182, 40);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSensor2LB, true);
            this.pictureboxVcChReadbackSensor2LB.Name = "pictureboxVcChReadbackSensor2LB";
            this.pictureboxVcChReadbackSensor2LB.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxVcChReadbackSensor2LB.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSensor2LB.Size = new System.Drawing.Size(378, 16);
            this.pictureboxVcChReadbackSensor2LB.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSensor2SC, true);
            // 
            // pictureboxVcChReadbackSensor2SC
            // 
            this.pictureboxVcChReadbackSensor2SC.AutoSize = true;
            this.pictureboxVcChReadbackSensor2SC.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor2ShortCircuit");
            this.pictureboxVcChReadbackSensor2SC.DataPathValid = true;
            this.pictureboxVcChReadbackSensor2SC.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSensor2SC.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxVcChReadbackSensor2SC.LabelOptions.Visible = true;
            this.pictureboxVcChReadbackSensor2SC.LabelSettings.Visible = false;
            this.pictureboxVcChReadbackSensor2SC.Location = new System.Drawing.Point(182, 20);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSensor2SC, true);
            this.pictureboxVcChReadbackSensor2SC.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pictureboxVcChReadbackSensor2SC.Name = "pictureboxVcChReadbackSensor2SC";
            this.pictureboxVcChReadbackSensor2SC.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxVcChReadbackSensor2SC.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSensor2SC.Size = new System.Drawing.Size(378, 16);
            this.pictureboxVcChReadbackSensor2SC.TabIndex = 1;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSensor2State, true);
            // 
            // pictureboxVcChReadbackSensor2State
            // 
            this.pictureboxVcChReadbackSensor2State.AutoSize = true;
            this.pictureboxVcChReadbackSensor2State.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor2State");
            this.pictureboxVcChReadbackSensor2State.DataPathValid = true;
            this.pictureboxVcChReadbackSensor2State.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSensor2State.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxVcChReadbackSensor2State.LabelOptions.Visible = true;
            this.pictureboxVcChReadbackSensor2State.LabelSettings.Visible = false;
            this.pictureboxVcChReadbackSensor2State.Location = new System.Drawing.Point(182, 0);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSensor2State, true);
            this.pictureboxVcChReadbackSensor2State.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pictureboxVcChReadbackSensor2State.Name = "pictureboxVcChReadbackSensor2State";
            this.pictureboxVcChReadbackSensor2State.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxVcChReadbackSensor2State.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSensor2State.Size = new System.Drawing.Size(378, 16);
            this.pictureboxVcChReadbackSensor2State.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateVcChReadbackSensor1, true);
            // 
            // templateVcChReadbackSensor1
            // 
            this.templateVcChReadbackSensor1.AutoSize = true;
            this.templateVcChReadbackSensor1.Controls.Add(this.pictureboxVcChReadbackSensor1LB);
            this.templateVcChReadbackSensor1.Controls.Add(this.pictureboxVcChReadbackSensor1SC);
            this.templateVcChReadbackSensor1.Controls.Add(this.pictureboxVcChReadbackSensor1State);
            this.templateVcChReadbackSensor1.DataPathValid = true;
            this.templateVcChReadbackSensor1.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateVcChReadbackSensor1.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor1Label");
            this.templateVcChReadbackSensor1.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.templateVcChReadbackSensor1.Location = new System.Drawing.Point(24, 42);
            this.guiManager.SetManagedByGuiFramework(this.templateVcChReadbackSensor1, true);
            this.templateVcChReadbackSensor1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.templateVcChReadbackSensor1.Name = "templateVcChReadbackSensor1";
            this.templateVcChReadbackSensor1.ObserveSubControlsDataState = true;
            this.templateVcChReadbackSensor1.RootPathProvider = this.sectionVcChReadBack;
            this.templateVcChReadbackSensor1.Size = new System.Drawing.Size(560, 56);
            this.templateVcChReadbackSensor1.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSensor1LB, true);
            // 
            // pictureboxVcChReadbackSensor1LB
            // 
            this.pictureboxVcChReadbackSensor1LB.AutoSize = true;
            this.pictureboxVcChReadbackSensor1LB.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor1LeadBreak");
            this.pictureboxVcChReadbackSensor1LB.DataPathValid = true;
            this.pictureboxVcChReadbackSensor1LB.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSensor1LB.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxVcChReadbackSensor1LB.LabelOptions.Visible = true;
            this.pictureboxVcChReadbackSensor1LB.LabelSettings.Visible = false;
            this.pictureboxVcChReadbackSensor1LB.Location = new System.Drawing.Point(182, 40);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSensor1LB, true);
            this.pictureboxVcChReadbackSensor1LB.Name = "pictureboxVcChReadbackSensor1LB";
            this.pictureboxVcChReadbackSensor1LB.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxVcChReadbackSensor1LB.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSensor1LB.Size = new System.Drawing.Size(378, 16);
            this.pictureboxVcChReadbackSensor1LB.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSensor1SC, true);
            // 
            // pictureboxVcChReadbackSensor1SC
            // 
            this.pictureboxVcChReadbackSensor1SC.AutoSize = true;
            this.pictureboxVcChReadbackSensor1SC.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor1ShortCircuit");
            this.pictureboxVcChReadbackSensor1SC.DataPathValid = true;
            this.pictureboxVcChReadbackSensor1SC.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSensor1SC.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxVcChReadbackSensor1SC.LabelOptions.Visible = true;
            this.pictureboxVcChReadbackSensor1SC.LabelSettings.Visible = false;
            this.pictureboxVcChReadbackSensor1SC.Location = new System.Drawing.Point(182, 20);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSensor1SC, true);
            this.pictureboxVcChReadbackSensor1SC.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pictureboxVcChReadbackSensor1SC.Name = "pictureboxVcChReadbackSensor1SC";
            this.pictureboxVcChReadbackSensor1SC.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxVcChReadbackSensor1SC.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSensor1SC.Size = new System.Drawing.Size(378, 16);
            this.pictureboxVcChReadbackSensor1SC.TabIndex = 1;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChReadbackSensor1State, true);
            // 
            // pictureboxVcChReadbackSensor1State
            // 
            this.pictureboxVcChReadbackSensor1State.AutoSize = true;
            this.pictureboxVcChReadbackSensor1State.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Sensor1State");
            this.pictureboxVcChReadbackSensor1State.DataPathValid = true;
            this.pictureboxVcChReadbackSensor1State.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChReadbackSensor1State.LabelOptions.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxVcChReadbackSensor1State.LabelOptions.Visible = true;
            this.pictureboxVcChReadbackSensor1State.LabelSettings.Visible = false;
            this.pictureboxVcChReadbackSensor1State.Location = new System.Drawing.Point(182, 0);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChReadbackSensor1State, true);
            this.pictureboxVcChReadbackSensor1State.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pictureboxVcChReadbackSensor1State.Name = "pictureboxVcChReadbackSensor1State";
            this.pictureboxVcChReadbackSensor1State.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.pictureboxVcChReadbackSensor1State.RootPathProvider = this.sectionVcChReadBack;
            this.pictureboxVcChReadbackSensor1State.Size = new System.Drawing.Size(378, 16);
            this.pictureboxVcChReadbackSensor1State.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChReadbackPosition, true);
            // 
            // labelVcChReadbackPosition
            // 
            this.labelVcChReadbackPosition.AutoSize = true;
            this.labelVcChReadbackPosition.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Position");
            this.labelVcChReadbackPosition.DataPathValid = true;
            this.labelVcChReadbackPosition.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
            this.labelVcChReadbackPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChReadbackPosition.LabelOptions.Size = new System.Drawing.Size(378, 13);
            this.labelVcChReadbackPosition.Location = new System.Drawing.Point(24, 10);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChReadbackPosition, true);
            this.labelVcChReadbackPosition.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.labelVcChReadbackPosition.Name = "labelVcChReadbackPosition";
            this.labelVcChReadbackPosition.RootPathProvider = this.sectionVcChReadBack;
            this.labelVcChReadbackPosition.Size = new System.Drawing.Size(560, 16);
            this.labelVcChReadbackPosition.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChGeneral, true);
            // 
            // sectionVcChGeneral
            // 
            this.sectionVcChGeneral.AutoSize = true;
            this.sectionVcChGeneral.Controls.Add(this.templateVcChOutD);
            this.sectionVcChGeneral.Controls.Add(this.labelVcChGeneralActualMode);
            this.sectionVcChGeneral.Controls.Add(this.pictureboxVcChGeneralDiagnosis);
            this.sectionVcChGeneral.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
            this.sectionVcChGeneral.DataPathValid = true;
            this.sectionVcChGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChGeneral.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChGeneral.Location = new System.Drawing.Point(0, 0);
            this.sectionVcChGeneral.Name = "sectionVcChGeneral";
            this.sectionVcChGeneral.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
            this.sectionVcChGeneral.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChGeneral.Size = new System.Drawing.Size(600, 112);
            this.sectionVcChGeneral.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateVcChOutD, true);
            // 
            // templateVcChOutD
            // 
            this.templateVcChOutD.AutoSize = true;
            this.templateVcChOutD.Controls.Add(this.labelVcChGeneralOutDStatus);
            this.templateVcChOutD.Controls.Add(this.labelVcChGeneralOutDValue);
            this.templateVcChOutD.DataPathValid = true;
            this.templateVcChOutD.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateVcChOutD.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Label");
            this.templateVcChOutD.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.templateVcChOutD.Location = new System.Drawing.Point(24, 66);
            this.guiManager.SetManagedByGuiFramework(this.templateVcChOutD, true);
            this.templateVcChOutD.Name = "templateVcChOutD";
            this.templateVcChOutD.ObserveSubControlsDataState = true;
            this.templateVcChOutD.RootPathProvider = this.sectionVcChGeneral;
            this.templateVcChOutD.Size = new System.Drawing.Size(560, 30);
            this.templateVcChOutD.TabIndex = 3;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChGeneralOutDStatus, true);
            // 
            // labelVcChGeneralOutDStatus
            // 
            this.labelVcChGeneralOutDStatus.AutoSize = true;
            this.labelVcChGeneralOutDStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Status");
            this.labelVcChGeneralOutDStatus.DataPathValid = true;
            this.labelVcChGeneralOutDStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChGeneralOutDStatus.LabelOptions.Size = new System.Drawing.Size(378, 13);
            this.labelVcChGeneralOutDStatus.LabelSettings.Visible = false;
            this.labelVcChGeneralOutDStatus.Location = new System.Drawing.Point(182, 17);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChGeneralOutDStatus, true);
            this.labelVcChGeneralOutDStatus.Name = "labelVcChGeneralOutDStatus";
            this.labelVcChGeneralOutDStatus.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelVcChGeneralOutDStatus.RootPathProvider = this.sectionVcChGeneral;
            this.labelVcChGeneralOutDStatus.Size = new System.Drawing.Size(378, 13);
            this.labelVcChGeneralOutDStatus.TabIndex = 1;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChGeneralOutDValue, true);
            // 
            // labelVcChGeneralOutDValue
            // 
            this.labelVcChGeneralOutDValue.AutoSize = true;
            this.labelVcChGeneralOutDValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Value");
            this.labelVcChGeneralOutDValue.DataPathValid = true;
            this.labelVcChGeneralOutDValue.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.labelVcChGeneralOutDValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChGeneralOutDValue.LabelOptions.Size = new System.Drawing.Size(378, 13);
            this.labelVcChGeneralOutDValue.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.labelVcChGeneralOutDValue.LabelSettings.Visible = false;
            this.labelVcChGeneralOutDValue.Location = new System.Drawing.Point(182, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChGeneralOutDValue, true);
            this.labelVcChGeneralOutDValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelVcChGeneralOutDValue.Name = "labelVcChGeneralOutDValue";
            this.labelVcChGeneralOutDValue.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelVcChGeneralOutDValue.RootPathProvider = this.sectionVcChGeneral;
            this.labelVcChGeneralOutDValue.Size = new System.Drawing.Size(378, 13);
            this.labelVcChGeneralOutDValue.TabIndex = 0;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChGeneralActualMode, true);
            // 
            // labelVcChGeneralActualMode
            // 
            this.labelVcChGeneralActualMode.AutoSize = true;
            this.labelVcChGeneralActualMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.MODE_BLK.Actual");
            this.labelVcChGeneralActualMode.DataPathValid = true;
            this.labelVcChGeneralActualMode.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
            this.labelVcChGeneralActualMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChGeneralActualMode.LabelOptions.Size = new System.Drawing.Size(378, 13);
            this.labelVcChGeneralActualMode.Location = new System.Drawing.Point(24, 38);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChGeneralActualMode, true);
            this.labelVcChGeneralActualMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.labelVcChGeneralActualMode.Name = "labelVcChGeneralActualMode";
            this.labelVcChGeneralActualMode.RootPathProvider = this.sectionVcChGeneral;
            this.labelVcChGeneralActualMode.Size = new System.Drawing.Size(560, 16);
            this.labelVcChGeneralActualMode.TabIndex = 2;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.pictureboxVcChGeneralDiagnosis, true);
            // 
            // pictureboxVcChGeneralDiagnosis
            // 
            this.pictureboxVcChGeneralDiagnosis.AutoSize = true;
            this.pictureboxVcChGeneralDiagnosis.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[c].PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[c].OverallStatus");
            this.pictureboxVcChGeneralDiagnosis.DataPathValid = true;
            this.pictureboxVcChGeneralDiagnosis.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxVcChGeneralDiagnosis.Location = new System.Drawing.Point(24, 10);
            this.guiManager.SetManagedByGuiFramework(this.pictureboxVcChGeneralDiagnosis, true);
            this.pictureboxVcChGeneralDiagnosis.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.pictureboxVcChGeneralDiagnosis.Name = "pictureboxVcChGeneralDiagnosis";
            this.pictureboxVcChGeneralDiagnosis.RootPathProvider = this.dataPathProviderVcChannel;
            this.pictureboxVcChGeneralDiagnosis.Size = new System.Drawing.Size(560, 16);
            this.pictureboxVcChGeneralDiagnosis.TabIndex = 1;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChReadbackStatus, true);
            // 
            // labelVcChReadbackStatus
            // 
            this.labelVcChReadbackStatus.AutoSize = true;
            this.labelVcChReadbackStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("READBACK_D.Status");
            this.labelVcChReadbackStatus.DataPathValid = true;
            this.labelVcChReadbackStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChReadbackStatus.LabelOptions.Size = new System.Drawing.Size(378, 13);
            this.labelVcChReadbackStatus.Location = new System.Drawing.Point(24, 178);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChReadbackStatus, true);
            this.labelVcChReadbackStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.labelVcChReadbackStatus.Name = "labelVcChReadbackStatus";
            this.labelVcChReadbackStatus.RootPathProvider = this.sectionVcChReadBack;
            this.labelVcChReadbackStatus.Size = new System.Drawing.Size(560, 16);
            this.labelVcChReadbackStatus.TabIndex = 4;
            // 
            // MeasurementGui
            // 
            this.Name = "MeasurementGui";
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelActionArea.ResumeLayout(false);
            this.panelActionArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).EndInit();
            this.taskpaneNavigation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderBiChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderVcChannel)).EndInit();
            this.panelBiChannel.ResumeLayout(false);
            this.panelBiChannel.PerformLayout();
            this.panelBiChannelLayout.ResumeLayout(false);
            this.panelBiChannelLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChGeneral)).EndInit();
            this.sectionBiChGeneral.ResumeLayout(false);
            this.sectionBiChGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateBiChOut)).EndInit();
            this.templateBiChOut.ResumeLayout(false);
            this.templateBiChOut.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxBiChProcessDataSimulateFEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxBiChProcessDataSimulateDEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChProcessDataOutFStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutFValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChProcessDataOutCStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutCValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChProcessDataOutDStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutDValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChActualMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxBiChGeneralDiagnosis)).EndInit();
            this.panelVcChannel.ResumeLayout(false);
            this.panelVcChannel.PerformLayout();
            this.panelVcChannelLayout.ResumeLayout(false);
            this.panelVcChannelLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChCheckBack)).EndInit();
            this.sectionVcChCheckBack.ResumeLayout(false);
            this.sectionVcChCheckBack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistVcChCheckBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChReadBack)).EndInit();
            this.sectionVcChReadBack.ResumeLayout(false);
            this.sectionVcChReadBack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSimulationEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChReadbackSensor2)).EndInit();
            this.templateVcChReadbackSensor2.ResumeLayout(false);
            this.templateVcChReadbackSensor2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor2LB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor2SC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor2State)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChReadbackSensor1)).EndInit();
            this.templateVcChReadbackSensor1.ResumeLayout(false);
            this.templateVcChReadbackSensor1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor1LB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor1SC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChReadbackSensor1State)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChReadbackPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChGeneral)).EndInit();
            this.sectionVcChGeneral.ResumeLayout(false);
            this.sectionVcChGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChOutD)).EndInit();
            this.templateVcChOutD.ResumeLayout(false);
            this.templateVcChOutD.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChGeneralOutDStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChGeneralOutDValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChGeneralActualMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChGeneralDiagnosis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChReadbackStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;

        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane taskpaneNavigation;

        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando expandoMenu;

        private PrireLin.Components.GUI.NativeControls.CollapsibleSplitter splitterMain;

        private Caltevia.Gui.Online.IdentificationAreaOnline identificationAreaOnline;

        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderBiChannel;

        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderVcChannel;

        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChannel;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBiChannel;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBiChannelLayout;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBiChGeneral;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChActualMode;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChannelLayout;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChGeneral;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelVcChGeneralActualMode;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChCheckBack;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistVcChCheckBack;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChReadBack;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSimulationEnabled;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged templateVcChReadbackSensor2;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSensor2LB;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSensor2SC;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSensor2State;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged templateVcChReadbackSensor1;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSensor1LB;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSensor1SC;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxVcChReadbackSensor1State;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelVcChReadbackPosition;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox pictureboxVcChGeneralDiagnosis;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged templateVcChOutD;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelVcChGeneralOutDStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelVcChGeneralOutDValue;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged templateBiChOut;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxBiChProcessDataSimulateFEnabled;
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox pictureboxBiChProcessDataSimulateDEnabled;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChProcessDataOutFStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChProcessDataOutCStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChProcessDataOutDStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChOutFValue;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChOutCValue;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChOutDValue;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox pictureboxBiChGeneralDiagnosis;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelVcChReadbackStatus;
    }
}
