namespace PnpbDtm.Gui.Online {
    partial class SlaveDiagnosisContainer {
        private System.ComponentModel.IContainer components;

        public SlaveDiagnosisContainer() {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::PnpbDtm.Gui.Online.SlaveDiagnosisContainer));
            this.sectionDeviceData = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.universalLabel3 = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.universalLabel2 = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.universalLabel1 = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelIdentNumber = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelSlaveAddress = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.sectionDeviceDiag = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.statuslistPAProfileDiagnosisDiag = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.statuslistStationStatus1Diag = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.statuslistCustomPnDiag_Diag = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.statuslistStationStatus3 = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.statuslistStationStatus2 = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.sectionDeviceStatus = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.statuslistPAProfileDiagnosisStatus = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.statuslistStationStatus1Status = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.statuslistCustomPnDiag_Status = new PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList();
            this.sectionSetSlaveAddress = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.buttonSetSlaveAddress = new PrireLin.Frameworks.GUIBase.StandardControls.CommandButton();
            this.templateLockNewAddress = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate();
            this.checkboxLockNewAddress = new PrireLin.Components.GUI.NativeControls.AdvancedCheckBox();
            this.templateNewSlaveAddress = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate();
            this.textboxNewSlaveAddress = new PrireLin.Components.GUI.NativeControls.AdvancedTextBox();
            this.sectionSlaveDiagData = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.labelSlaveDiagData = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceData)).BeginInit();
            this.sectionDeviceData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelIdentNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSlaveAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiag)).BeginInit();
            this.sectionDeviceDiag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistPAProfileDiagnosisDiag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus1Diag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistCustomPnDiag_Diag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceStatus)).BeginInit();
            this.sectionDeviceStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistPAProfileDiagnosisStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus1Status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistCustomPnDiag_Status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionSetSlaveAddress)).BeginInit();
            this.sectionSetSlaveAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSetSlaveAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateLockNewAddress)).BeginInit();
            this.templateLockNewAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateNewSlaveAddress)).BeginInit();
            this.templateNewSlaveAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionSlaveDiagData)).BeginInit();
            this.sectionSlaveDiagData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelSlaveDiagData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // sectionDeviceData
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.sectionDeviceData, true);
            this.sectionDeviceData.AutoSize = true;
            this.sectionDeviceData.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionDeviceData.Controls.Add(this.universalLabel3);
            this.sectionDeviceData.Controls.Add(this.universalLabel2);
            this.sectionDeviceData.Controls.Add(this.universalLabel1);
            this.sectionDeviceData.Controls.Add(this.labelIdentNumber);
            this.sectionDeviceData.Controls.Add(this.labelSlaveAddress);
            this.sectionDeviceData.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionDeviceData.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionDeviceData.Location = new System.Drawing.Point(0, 0);
            this.sectionDeviceData.Name = "sectionDeviceData";
            this.sectionDeviceData.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
            this.sectionDeviceData.Size = new System.Drawing.Size(445, 122);
            this.sectionDeviceData.TabIndex = 0;
            // 
            // universalLabel3
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.universalLabel3, true);
            this.universalLabel3.AutoSize = true;
            this.universalLabel3.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceIdOrderId");
            this.universalLabel3.DataPathValid = true;
            this.universalLabel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabel3.LabelOptions.Size = new System.Drawing.Size(273, 13);
            this.universalLabel3.LabelSettings.Width = 100;
            this.universalLabel3.Location = new System.Drawing.Point(24, 90);
            this.universalLabel3.Name = "universalLabel3";
            this.universalLabel3.RootPathProvider = this;
            this.universalLabel3.Size = new System.Drawing.Size(405, 16);
            this.universalLabel3.TabIndex = 8;
            // 
            // universalLabel2
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.universalLabel2, true);
            this.universalLabel2.AutoSize = true;
            this.universalLabel2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Manufacturer");
            this.universalLabel2.DataPathValid = true;
            this.universalLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabel2.LabelOptions.Size = new System.Drawing.Size(273, 13);
            this.universalLabel2.LabelSettings.Width = 100;
            this.universalLabel2.Location = new System.Drawing.Point(24, 70);
            this.universalLabel2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.universalLabel2.Name = "universalLabel2";
            this.universalLabel2.RootPathProvider = this;
            this.universalLabel2.Size = new System.Drawing.Size(405, 16);
            this.universalLabel2.TabIndex = 7;
            // 
            // universalLabel1
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.universalLabel1, true);
            this.universalLabel1.AutoSize = true;
            this.universalLabel1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Tag");
            this.universalLabel1.DataPathValid = true;
            this.universalLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabel1.LabelOptions.Size = new System.Drawing.Size(273, 13);
            this.universalLabel1.LabelSettings.Width = 100;
            this.universalLabel1.Location = new System.Drawing.Point(24, 50);
            this.universalLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.universalLabel1.Name = "universalLabel1";
            this.universalLabel1.RootPathProvider = this;
            this.universalLabel1.Size = new System.Drawing.Size(405, 16);
            this.universalLabel1.TabIndex = 6;
            // 
            // labelIdentNumber
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelIdentNumber, true);
            this.labelIdentNumber.AutoSize = true;
            this.labelIdentNumber.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("IdentNumberHexString");
            this.labelIdentNumber.DataPathValid = true;
            this.labelIdentNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelIdentNumber.LabelOptions.Size = new System.Drawing.Size(273, 13);
            this.labelIdentNumber.LabelSettings.Width = 100;
            this.labelIdentNumber.Location = new System.Drawing.Point(24, 30);
            this.labelIdentNumber.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelIdentNumber.Name = "labelIdentNumber";
            this.labelIdentNumber.RootPathProvider = this;
            this.labelIdentNumber.Size = new System.Drawing.Size(405, 16);
            this.labelIdentNumber.TabIndex = 3;
            // 
            // labelSlaveAddress
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelSlaveAddress, true);
            this.labelSlaveAddress.AutoSize = true;
            this.labelSlaveAddress.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Address");
            this.labelSlaveAddress.DataPathValid = true;
            this.labelSlaveAddress.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.String;
            this.labelSlaveAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSlaveAddress.LabelOptions.Size = new System.Drawing.Size(273, 13);
            this.labelSlaveAddress.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.labelSlaveAddress.LabelSettings.Width = 100;
            this.labelSlaveAddress.Location = new System.Drawing.Point(24, 10);
            this.labelSlaveAddress.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelSlaveAddress.Name = "labelSlaveAddress";
            this.labelSlaveAddress.RootPathProvider = this;
            this.labelSlaveAddress.Size = new System.Drawing.Size(405, 16);
            this.labelSlaveAddress.TabIndex = 5;
            // 
            // sectionDeviceDiag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.sectionDeviceDiag, true);
            this.sectionDeviceDiag.AutoSize = true;
            this.sectionDeviceDiag.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionDeviceDiag.Controls.Add(this.statuslistPAProfileDiagnosisDiag);
            this.sectionDeviceDiag.Controls.Add(this.statuslistStationStatus1Diag);
            this.sectionDeviceDiag.Controls.Add(this.statuslistCustomPnDiag_Diag);
            this.sectionDeviceDiag.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionDeviceDiag.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionDeviceDiag.Location = new System.Drawing.Point(0, 122);
            this.sectionDeviceDiag.Name = "sectionDeviceDiag";
            this.sectionDeviceDiag.PaddingInner = new System.Windows.Forms.Padding(0, 8, 16, 16);
            this.sectionDeviceDiag.Size = new System.Drawing.Size(445, 90);
            this.sectionDeviceDiag.TabIndex = 1;
            // 
            // statuslistPAProfileDiagnosisDiag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistPAProfileDiagnosisDiag, true);
            this.statuslistPAProfileDiagnosisDiag.AutoSize = true;
            this.statuslistPAProfileDiagnosisDiag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.PAProfileDiagnosis_Diag");
            this.statuslistPAProfileDiagnosisDiag.DataPathValid = true;
            this.statuslistPAProfileDiagnosisDiag.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistPAProfileDiagnosisDiag.EnumImageVisibility = PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.Unchecked;
            this.statuslistPAProfileDiagnosisDiag.KeepSizeWhenNotSubscribed = true;
            this.statuslistPAProfileDiagnosisDiag.LabelSettings.Visible = false;
            this.statuslistPAProfileDiagnosisDiag.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistPAProfileDiagnosisDiag.Location = new System.Drawing.Point(0, 58);
            this.statuslistPAProfileDiagnosisDiag.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.statuslistPAProfileDiagnosisDiag.Name = "statuslistPAProfileDiagnosisDiag";
            this.statuslistPAProfileDiagnosisDiag.RootPathProvider = this;
            this.statuslistPAProfileDiagnosisDiag.ShowInvisibleCheckedItems = false;
            this.statuslistPAProfileDiagnosisDiag.Size = new System.Drawing.Size(429, 16);
            this.statuslistPAProfileDiagnosisDiag.StatusListOptions.ItemSpacing = 2;
            this.statuslistPAProfileDiagnosisDiag.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistPAProfileDiagnosisDiag.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistPAProfileDiagnosisDiag.TabIndex = 7;
            // 
            // statuslistStationStatus1Diag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistStationStatus1Diag, true);
            this.statuslistStationStatus1Diag.AutoSize = true;
            this.statuslistStationStatus1Diag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.StationStatus1_Diag");
            this.statuslistStationStatus1Diag.DataPathValid = true;
            this.statuslistStationStatus1Diag.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistStationStatus1Diag.EnumImageVisibility = PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.Unchecked;
            this.statuslistStationStatus1Diag.KeepSizeWhenNotSubscribed = true;
            this.statuslistStationStatus1Diag.LabelSettings.Visible = false;
            this.statuslistStationStatus1Diag.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistStationStatus1Diag.Location = new System.Drawing.Point(0, 34);
            this.statuslistStationStatus1Diag.Name = "statuslistStationStatus1Diag";
            this.statuslistStationStatus1Diag.RootPathProvider = this;
            this.statuslistStationStatus1Diag.ShowInvisibleCheckedItems = false;
            this.statuslistStationStatus1Diag.Size = new System.Drawing.Size(429, 16);
            this.statuslistStationStatus1Diag.StatusListOptions.ItemSpacing = 2;
            this.statuslistStationStatus1Diag.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistStationStatus1Diag.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistStationStatus1Diag.TabIndex = 3;
            // 
            // statuslistCustomPnDiag_Diag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistCustomPnDiag_Diag, true);
            this.statuslistCustomPnDiag_Diag.AutoSize = true;
            this.statuslistCustomPnDiag_Diag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("CustomPnDiagnosis_Diag");
            this.statuslistCustomPnDiag_Diag.DataPathValid = true;
            this.statuslistCustomPnDiag_Diag.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistCustomPnDiag_Diag.EnumImageVisibility = PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.Unchecked;
            this.statuslistCustomPnDiag_Diag.KeepSizeWhenNotSubscribed = true;
            this.statuslistCustomPnDiag_Diag.LabelSettings.Visible = false;
            this.statuslistCustomPnDiag_Diag.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistCustomPnDiag_Diag.Location = new System.Drawing.Point(0, 10);
            this.statuslistCustomPnDiag_Diag.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.statuslistCustomPnDiag_Diag.Name = "statuslistCustomPnDiag_Diag";
            this.statuslistCustomPnDiag_Diag.RootPathProvider = this;
            this.statuslistCustomPnDiag_Diag.ShowInvisibleCheckedItems = false;
            this.statuslistCustomPnDiag_Diag.Size = new System.Drawing.Size(429, 16);
            this.statuslistCustomPnDiag_Diag.StatusListOptions.ItemSpacing = 2;
            this.statuslistCustomPnDiag_Diag.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistCustomPnDiag_Diag.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistCustomPnDiag_Diag.TabIndex = 8;
            // 
            // statuslistStationStatus3
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistStationStatus3, true);
            this.statuslistStationStatus3.AutoSize = true;
            this.statuslistStationStatus3.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.StationStatus3");
            this.statuslistStationStatus3.DataPathValid = true;
            this.statuslistStationStatus3.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistStationStatus3.KeepSizeWhenNotSubscribed = true;
            this.statuslistStationStatus3.LabelSettings.Visible = false;
            this.statuslistStationStatus3.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistStationStatus3.Location = new System.Drawing.Point(0, 66);
            this.statuslistStationStatus3.Name = "statuslistStationStatus3";
            this.statuslistStationStatus3.RootPathProvider = this;
            this.statuslistStationStatus3.ShowInvisibleCheckedItems = false;
            this.statuslistStationStatus3.Size = new System.Drawing.Size(429, 16);
            this.statuslistStationStatus3.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistStationStatus3.StatusListOptions.CheckedImage")));
            this.statuslistStationStatus3.StatusListOptions.ItemSpacing = 2;
            this.statuslistStationStatus3.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistStationStatus3.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistStationStatus3.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistStationStatus3.StatusListOptions.UncheckedImage")));
            this.statuslistStationStatus3.TabIndex = 5;
            // 
            // statuslistStationStatus2
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistStationStatus2, true);
            this.statuslistStationStatus2.AutoSize = true;
            this.statuslistStationStatus2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.StationStatus2");
            this.statuslistStationStatus2.DataPathValid = true;
            this.statuslistStationStatus2.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistStationStatus2.KeepSizeWhenNotSubscribed = true;
            this.statuslistStationStatus2.LabelSettings.Visible = false;
            this.statuslistStationStatus2.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistStationStatus2.Location = new System.Drawing.Point(0, 50);
            this.statuslistStationStatus2.Name = "statuslistStationStatus2";
            this.statuslistStationStatus2.RootPathProvider = this;
            this.statuslistStationStatus2.ShowInvisibleCheckedItems = false;
            this.statuslistStationStatus2.Size = new System.Drawing.Size(429, 16);
            this.statuslistStationStatus2.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistStationStatus2.StatusListOptions.CheckedImage")));
            this.statuslistStationStatus2.StatusListOptions.ItemSpacing = 2;
            this.statuslistStationStatus2.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistStationStatus2.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistStationStatus2.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistStationStatus2.StatusListOptions.UncheckedImage")));
            this.statuslistStationStatus2.TabIndex = 4;
            // 
            // sectionDeviceStatus
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.sectionDeviceStatus, true);
            this.sectionDeviceStatus.AutoSize = true;
            this.sectionDeviceStatus.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionDeviceStatus.Controls.Add(this.statuslistPAProfileDiagnosisStatus);
            this.sectionDeviceStatus.Controls.Add(this.statuslistStationStatus3);
            this.sectionDeviceStatus.Controls.Add(this.statuslistStationStatus2);
            this.sectionDeviceStatus.Controls.Add(this.statuslistStationStatus1Status);
            this.sectionDeviceStatus.Controls.Add(this.statuslistCustomPnDiag_Status);
            this.sectionDeviceStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionDeviceStatus.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionDeviceStatus.Location = new System.Drawing.Point(0, 212);
            this.sectionDeviceStatus.Name = "sectionDeviceStatus";
            this.sectionDeviceStatus.PaddingInner = new System.Windows.Forms.Padding(0, 8, 16, 16);
            this.sectionDeviceStatus.Size = new System.Drawing.Size(445, 122);
            this.sectionDeviceStatus.TabIndex = 2;
            // 
            // statuslistPAProfileDiagnosisStatus
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistPAProfileDiagnosisStatus, true);
            this.statuslistPAProfileDiagnosisStatus.AutoSize = true;
            this.statuslistPAProfileDiagnosisStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.PAProfileDiagnosis_Status");
            this.statuslistPAProfileDiagnosisStatus.DataPathValid = true;
            this.statuslistPAProfileDiagnosisStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistPAProfileDiagnosisStatus.KeepSizeWhenNotSubscribed = true;
            this.statuslistPAProfileDiagnosisStatus.LabelSettings.Visible = false;
            this.statuslistPAProfileDiagnosisStatus.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistPAProfileDiagnosisStatus.Location = new System.Drawing.Point(0, 90);
            this.statuslistPAProfileDiagnosisStatus.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.statuslistPAProfileDiagnosisStatus.Name = "statuslistPAProfileDiagnosisStatus";
            this.statuslistPAProfileDiagnosisStatus.RootPathProvider = this;
            this.statuslistPAProfileDiagnosisStatus.ShowInvisibleCheckedItems = false;
            this.statuslistPAProfileDiagnosisStatus.Size = new System.Drawing.Size(429, 16);
            this.statuslistPAProfileDiagnosisStatus.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistPAProfileDiagnosisStatus.StatusListOptions.CheckedImage")));
            this.statuslistPAProfileDiagnosisStatus.StatusListOptions.ItemSpacing = 2;
            this.statuslistPAProfileDiagnosisStatus.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistPAProfileDiagnosisStatus.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistPAProfileDiagnosisStatus.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistPAProfileDiagnosisStatus.StatusListOptions.UncheckedImage")));
            this.statuslistPAProfileDiagnosisStatus.TabIndex = 6;
            // 
            // statuslistStationStatus1Status
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistStationStatus1Status, true);
            this.statuslistStationStatus1Status.AutoSize = true;
            this.statuslistStationStatus1Status.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.StationStatus1_Status");
            this.statuslistStationStatus1Status.DataPathValid = true;
            this.statuslistStationStatus1Status.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistStationStatus1Status.KeepSizeWhenNotSubscribed = true;
            this.statuslistStationStatus1Status.LabelSettings.Visible = false;
            this.statuslistStationStatus1Status.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistStationStatus1Status.Location = new System.Drawing.Point(0, 34);
            this.statuslistStationStatus1Status.Name = "statuslistStationStatus1Status";
            this.statuslistStationStatus1Status.RootPathProvider = this;
            this.statuslistStationStatus1Status.ShowInvisibleCheckedItems = false;
            this.statuslistStationStatus1Status.Size = new System.Drawing.Size(429, 16);
            this.statuslistStationStatus1Status.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistStationStatus1Status.StatusListOptions.CheckedImage")));
            this.statuslistStationStatus1Status.StatusListOptions.ItemSpacing = 2;
            this.statuslistStationStatus1Status.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistStationStatus1Status.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistStationStatus1Status.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistStationStatus1Status.StatusListOptions.UncheckedImage")));
            this.statuslistStationStatus1Status.TabIndex = 7;
            // 
            // statuslistCustomPnDiag_Status
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statuslistCustomPnDiag_Status, true);
            this.statuslistCustomPnDiag_Status.AutoSize = true;
            this.statuslistCustomPnDiag_Status.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("CustomPnDiagnosis_Status");
            this.statuslistCustomPnDiag_Status.DataPathValid = true;
            this.statuslistCustomPnDiag_Status.Dock = System.Windows.Forms.DockStyle.Top;
            this.statuslistCustomPnDiag_Status.KeepSizeWhenNotSubscribed = true;
            this.statuslistCustomPnDiag_Status.LabelSettings.Visible = false;
            this.statuslistCustomPnDiag_Status.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.statuslistCustomPnDiag_Status.Location = new System.Drawing.Point(0, 10);
            this.statuslistCustomPnDiag_Status.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.statuslistCustomPnDiag_Status.Name = "statuslistCustomPnDiag_Status";
            this.statuslistCustomPnDiag_Status.RootPathProvider = this;
            this.statuslistCustomPnDiag_Status.ShowInvisibleCheckedItems = false;
            this.statuslistCustomPnDiag_Status.Size = new System.Drawing.Size(429, 16);
            this.statuslistCustomPnDiag_Status.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistCustomPnDiag_Status.StatusListOptions.CheckedImage")));
            this.statuslistCustomPnDiag_Status.StatusListOptions.ItemSpacing = 2;
            this.statuslistCustomPnDiag_Status.StatusListOptions.ShowUncheckedItems = false;
            this.statuslistCustomPnDiag_Status.StatusListOptions.Size = new System.Drawing.Size(405, 0);
            this.statuslistCustomPnDiag_Status.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("statuslistCustomPnDiag_Status.StatusListOptions.UncheckedImage")));
            this.statuslistCustomPnDiag_Status.TabIndex = 8;
            // 
            // sectionSetSlaveAddress
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.sectionSetSlaveAddress, true);
            this.sectionSetSlaveAddress.AutoSize = true;
            this.sectionSetSlaveAddress.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionSetSlaveAddress.Collapsed = true;
            this.sectionSetSlaveAddress.CollapseType = PrireLin.Components.GUI.NativeControls.GroupingSectionCollapseType.CollapseToTop;
            this.sectionSetSlaveAddress.Controls.Add(this.buttonSetSlaveAddress);
            this.sectionSetSlaveAddress.Controls.Add(this.templateLockNewAddress);
            this.sectionSetSlaveAddress.Controls.Add(this.templateNewSlaveAddress);
            this.sectionSetSlaveAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionSetSlaveAddress.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionSetSlaveAddress.Location = new System.Drawing.Point(0, 388);
            this.sectionSetSlaveAddress.Name = "sectionSetSlaveAddress";
            this.sectionSetSlaveAddress.PaddingInner = new System.Windows.Forms.Padding(0, 8, 16, 16);
            this.sectionSetSlaveAddress.Size = new System.Drawing.Size(445, 105);
            this.sectionSetSlaveAddress.TabIndex = 3;
            // 
            // buttonSetSlaveAddress
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.buttonSetSlaveAddress, true);
            this.buttonSetSlaveAddress.AutoSize = true;
            this.buttonSetSlaveAddress.ButtonOptions.Size = new System.Drawing.Size(405, 23);
            this.buttonSetSlaveAddress.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SetSlaveAddress");
            this.buttonSetSlaveAddress.DataPathValid = true;
            this.buttonSetSlaveAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonSetSlaveAddress.EnabledPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.FalsePreset;
            this.buttonSetSlaveAddress.LabelSettings.Visible = false;
            this.buttonSetSlaveAddress.Location = new System.Drawing.Point(0, 66);
            this.buttonSetSlaveAddress.Name = "buttonSetSlaveAddress";
            this.buttonSetSlaveAddress.RootPathProvider = this;
            this.buttonSetSlaveAddress.Size = new System.Drawing.Size(429, 23);
            this.buttonSetSlaveAddress.TabIndex = 4;
            this.buttonSetSlaveAddress.CommandExecutionFinished += new PrireLin.Frameworks.GUIBase.DataTypeAdapters.CommandExecutionFinishedEventHandler(this.buttonSetSlaveAddress_CommandExecutionFinished);
            this.buttonSetSlaveAddress.QueryCommandArgs += new PrireLin.Frameworks.GUIBase.StandardControls.QueryCommandArgsEventHandler(this.buttonSetSlaveAddress_QueryCommandArgs);
            this.buttonSetSlaveAddress.FullDataPathChanged += new PrireLin.Frameworks.GUIBase.DataPathChangedEventHandler(this.buttonSetSlaveAddress_FullDataPathChanged);
            this.buttonSetSlaveAddress.DataStateChanged += new PrireLin.Frameworks.GUIBase.DataStateChangedEventHandler(this.buttonSetSlaveAddress_DataStateChanged);
            // 
            // templateLockNewAddress
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.templateLockNewAddress, true);
            this.templateLockNewAddress.AutoSize = true;
            this.templateLockNewAddress.Controls.Add(this.checkboxLockNewAddress);
            this.templateLockNewAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateLockNewAddress.Location = new System.Drawing.Point(24, 46);
            this.templateLockNewAddress.Margin = new System.Windows.Forms.Padding(24, 0, 0, 4);
            this.templateLockNewAddress.Name = "templateLockNewAddress";
            this.templateLockNewAddress.Size = new System.Drawing.Size(405, 16);
            this.templateLockNewAddress.TabIndex = 6;
            this.templateLockNewAddress.Visible = false;
            // 
            // checkboxLockNewAddress
            // 
            this.tooltipProxy.SetAdvancedTooltipClientDetected(this.checkboxLockNewAddress, true);
            this.checkboxLockNewAddress.AutoSize = true;
            this.checkboxLockNewAddress.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.checkboxLockNewAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxLockNewAddress.Location = new System.Drawing.Point(182, 0);
            this.checkboxLockNewAddress.Name = "checkboxLockNewAddress";
            this.checkboxLockNewAddress.Size = new System.Drawing.Size(223, 14);
            this.checkboxLockNewAddress.TabIndex = 0;
            this.checkboxLockNewAddress.UseVisualStyleBackColor = true;
            // 
            // templateNewSlaveAddress
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.templateNewSlaveAddress, true);
            this.templateNewSlaveAddress.AutoSize = true;
            this.templateNewSlaveAddress.Controls.Add(this.textboxNewSlaveAddress);
            this.templateNewSlaveAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateNewSlaveAddress.Location = new System.Drawing.Point(24, 22);
            this.templateNewSlaveAddress.Margin = new System.Windows.Forms.Padding(24, 0, 0, 4);
            this.templateNewSlaveAddress.Name = "templateNewSlaveAddress";
            this.templateNewSlaveAddress.ResourceManagerProvider = this;
            this.templateNewSlaveAddress.Size = new System.Drawing.Size(405, 20);
            this.templateNewSlaveAddress.TabIndex = 5;
            // 
            // textboxNewSlaveAddress
            // 
            this.textboxNewSlaveAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxNewSlaveAddress.Location = new System.Drawing.Point(182, 0);
            this.textboxNewSlaveAddress.Name = "textboxNewSlaveAddress";
            this.textboxNewSlaveAddress.Size = new System.Drawing.Size(223, 20);
            this.textboxNewSlaveAddress.TabIndex = 0;
            this.textboxNewSlaveAddress.TextChanged += new System.EventHandler(this.textboxNewSlaveAddress_TextChanged);
            // 
            // sectionSlaveDiagData
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.sectionSlaveDiagData, true);
            this.sectionSlaveDiagData.AutoSize = true;
            this.sectionSlaveDiagData.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionSlaveDiagData.Collapsed = true;
            this.sectionSlaveDiagData.CollapseType = PrireLin.Components.GUI.NativeControls.GroupingSectionCollapseType.CollapseToTop;
            this.sectionSlaveDiagData.Controls.Add(this.labelSlaveDiagData);
            this.sectionSlaveDiagData.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionSlaveDiagData.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionSlaveDiagData.Location = new System.Drawing.Point(0, 334);
            this.sectionSlaveDiagData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.sectionSlaveDiagData.Name = "sectionSlaveDiagData";
            this.sectionSlaveDiagData.PaddingInner = new System.Windows.Forms.Padding(0, 8, 16, 0);
            this.sectionSlaveDiagData.Size = new System.Drawing.Size(445, 38);
            this.sectionSlaveDiagData.TabIndex = 4;
            // 
            // labelSlaveDiagData
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelSlaveDiagData, true);
            this.labelSlaveDiagData.AutoSize = true;
            this.labelSlaveDiagData.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveDiag.DiagnosisBytes");
            this.labelSlaveDiagData.DataPathValid = true;
            this.labelSlaveDiagData.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.ByteArray;
            this.labelSlaveDiagData.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSlaveDiagData.LabelOptions.MultiLine = true;
            this.labelSlaveDiagData.LabelOptions.Size = new System.Drawing.Size(405, 13);
            this.labelSlaveDiagData.LabelSettings.Visible = false;
            this.labelSlaveDiagData.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.labelSlaveDiagData.Location = new System.Drawing.Point(0, 22);
            this.labelSlaveDiagData.Name = "labelSlaveDiagData";
            this.labelSlaveDiagData.RootPathProvider = this;
            this.labelSlaveDiagData.Size = new System.Drawing.Size(429, 16);
            this.labelSlaveDiagData.TabIndex = 3;
            // 
            // SlaveDiagnosisContainer
            // 
            this.Controls.Add(this.sectionSetSlaveAddress);
            this.Controls.Add(this.sectionSlaveDiagData);
            this.Controls.Add(this.sectionDeviceStatus);
            this.Controls.Add(this.sectionDeviceDiag);
            this.Controls.Add(this.sectionDeviceData);
            this.Name = "SlaveDiagnosisContainer";
            this.Size = new System.Drawing.Size(445, 579);
            ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceData)).EndInit();
            this.sectionDeviceData.ResumeLayout(false);
            this.sectionDeviceData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelIdentNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSlaveAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiag)).EndInit();
            this.sectionDeviceDiag.ResumeLayout(false);
            this.sectionDeviceDiag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistPAProfileDiagnosisDiag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus1Diag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistCustomPnDiag_Diag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceStatus)).EndInit();
            this.sectionDeviceStatus.ResumeLayout(false);
            this.sectionDeviceStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistPAProfileDiagnosisStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistStationStatus1Status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslistCustomPnDiag_Status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionSetSlaveAddress)).EndInit();
            this.sectionSetSlaveAddress.ResumeLayout(false);
            this.sectionSetSlaveAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSetSlaveAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateLockNewAddress)).EndInit();
            this.templateLockNewAddress.ResumeLayout(false);
            this.templateLockNewAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateNewSlaveAddress)).EndInit();
            this.templateNewSlaveAddress.ResumeLayout(false);
            this.templateNewSlaveAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionSlaveDiagData)).EndInit();
            this.sectionSlaveDiagData.ResumeLayout(false);
            this.sectionSlaveDiagData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelSlaveDiagData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceData;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelIdentNumber;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceDiag;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistStationStatus3;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistStationStatus2;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistStationStatus1Diag;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistPAProfileDiagnosisStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelSlaveAddress;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionSetSlaveAddress;
        private PrireLin.Frameworks.GUIBase.StandardControls.CommandButton buttonSetSlaveAddress;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate templateNewSlaveAddress;
        private PrireLin.Components.GUI.NativeControls.AdvancedTextBox textboxNewSlaveAddress;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate templateLockNewAddress;
        private PrireLin.Components.GUI.NativeControls.AdvancedCheckBox checkboxLockNewAddress;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel3;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel2;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabel1;
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionSlaveDiagData;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelSlaveDiagData;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistPAProfileDiagnosisDiag;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistStationStatus1Status;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistCustomPnDiag_Diag;
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusList statuslistCustomPnDiag_Status;
    }
}
