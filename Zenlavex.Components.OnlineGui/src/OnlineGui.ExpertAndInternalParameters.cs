/*
 * Lays out the expert-settings, internal-parameter and redundancy-diagnosis controls and binds
 * each to a data path.
 */
using System ;
using System.ComponentModel ;
using System.Drawing;
using System.Windows.Forms ;


namespace Zenlavex.Components.OnlineGui
{
	public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
	{

        #region InitializeComponentPart4 auto generated Code
        /// <summary>
        /// Checkbox bitmaps are loaded from the form's own resources.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineGui));
            // 
            // universalLabelR_Information
            // 
            this.universalLabelR_Information.Name = "universalLabelR_Information";
            this.universalLabelR_Information.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.universalLabelR_Information.RootPathProvider = this.panelRedDiag;
            this.universalLabelR_Information.Size = new System.Drawing.Size(512, 24);
            this.universalLabelR_Information.TabIndex = 1;
            // 
            // parameterSectionRedDiag
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionRedDiag, true);
            this.parameterSectionRedDiag.AutoSize = true;
            this.parameterSectionRedDiag.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.parameterSectionRedDiag.Controls.Add(this.flagsCheckboxGroupRedDiag);
            this.parameterSectionRedDiag.Controls.Add(this.enumPicturebox6);
            this.parameterSectionRedDiag.Dock = System.Windows.Forms.DockStyle.Top;
            this.parameterSectionRedDiag.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.parameterSectionRedDiag.HeaderCaption.Text = "Redundancy Partner Diagnosis";
            this.parameterSectionRedDiag.Location = new System.Drawing.Point(8, 8);
            this.parameterSectionRedDiag.Name = "parameterSectionRedDiag";
            this.parameterSectionRedDiag.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.parameterSectionRedDiag.Size = new System.Drawing.Size(544, 85);
            this.parameterSectionRedDiag.TabIndex = 0;
            // 
            // flagsCheckboxGroupRedDiag
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.flagsCheckboxGroupRedDiag, true);
            this.flagsCheckboxGroupRedDiag.AutoSize = true;
            this.flagsCheckboxGroupRedDiag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("R_DIAGNOSIS");
            this.flagsCheckboxGroupRedDiag.DataPathValid = true;
            this.flagsCheckboxGroupRedDiag.Dock = System.Windows.Forms.DockStyle.Top;
            this.flagsCheckboxGroupRedDiag.EnumImageVisibility = PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.Checked;
            this.flagsCheckboxGroupRedDiag.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Middle;
            this.flagsCheckboxGroupRedDiag.Location = new System.Drawing.Point(16, 45);
            this.guiManager.SetManagedByGuiFramework(flagsCheckboxGroupRedDiag, true);
            this.flagsCheckboxGroupRedDiag.Name = "flagsCheckboxGroupRedDiag";
            this.flagsCheckboxGroupRedDiag.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.flagsCheckboxGroupRedDiag.RootPathProvider = this.panelRedDiag;
            this.flagsCheckboxGroupRedDiag.Size = new System.Drawing.Size(512, 24);
            this.flagsCheckboxGroupRedDiag.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("flagsCheckboxGroupRedDiag.StatusListOptions.CheckedImage")));
            this.flagsCheckboxGroupRedDiag.StatusListOptions.ItemSpacing = 1;
            this.flagsCheckboxGroupRedDiag.StatusListOptions.Size = new System.Drawing.Size(330, 0);
            this.flagsCheckboxGroupRedDiag.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("flagsCheckboxGroupRedDiag.StatusListOptions.UncheckedImage")));
            this.flagsCheckboxGroupRedDiag.TabIndex = 2;
            // 
            // enumPicturebox6
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumPicturebox6, true);
            this.enumPicturebox6.AutoSize = true;
            this.enumPicturebox6.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SummaryStatus");
            this.enumPicturebox6.DataPathValid = true;
            this.enumPicturebox6.Dock = System.Windows.Forms.DockStyle.Top;
            this.enumPicturebox6.Location = new System.Drawing.Point(16, 21);
            this.guiManager.SetManagedByGuiFramework(enumPicturebox6, true);
            this.enumPicturebox6.Name = "enumPicturebox6";
            this.enumPicturebox6.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.enumPicturebox6.RootPathProvider = this.panelRedDiag;
            this.enumPicturebox6.Size = new System.Drawing.Size(512, 24);
            this.enumPicturebox6.TabIndex = 1;
            // 
            // taskItemExpertSettings
            // 
            this.taskItemExpertSettings.AssignedControl = this.panelExpertSettings;
            this.taskItemExpertSettings.CanBeSelected = true;
            this.taskItemExpertSettings.Location = new System.Drawing.Point(13, 153);
            this.taskItemExpertSettings.Name = "taskItemExpertSettings";
            this.taskItemExpertSettings.Size = new System.Drawing.Size(150, 16);
            this.taskItemExpertSettings.TabIndex = 5;
            this.taskItemExpertSettings.Text = "Expert Settings";
            this.taskItemExpertSettings.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.taskItemExpertSettings.Visible = false;
            // 
            // panelExpertSettings
            // 
            this.panelExpertSettings.AutoScroll = true;
            this.panelExpertSettings.Controls.Add(this.dataPathPanelLayoutExpert);
            this.panelExpertSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelExpertSettings.Location = new System.Drawing.Point(205, 0);
            this.panelExpertSettings.Name = "panelExpertSettings";
            this.panelExpertSettings.Size = new System.Drawing.Size(841, 517);
            this.panelExpertSettings.TabIndex = 3;
            this.panelExpertSettings.VisibleChanged += new System.EventHandler(this.PanelVisibleChanged);
            // 
            // dataPathPanelLayoutExpert
            // 
            this.dataPathPanelLayoutExpert.AutoSize = true;
            this.dataPathPanelLayoutExpert.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.dataPathPanelLayoutExpert.Controls.Add(this.parameterSectionAdmExpert);
            this.dataPathPanelLayoutExpert.Controls.Add(this.parameterSectionCycleParameters);
            this.dataPathPanelLayoutExpert.Controls.Add(this.parameterSectionMasterParameters);
            this.dataPathPanelLayoutExpert.Location = new System.Drawing.Point(0, 0);
            this.dataPathPanelLayoutExpert.Name = "dataPathPanelLayoutExpert";
            this.dataPathPanelLayoutExpert.Padding = new System.Windows.Forms.Padding(8);
            this.dataPathPanelLayoutExpert.Size = new System.Drawing.Size(448, 547);
            this.dataPathPanelLayoutExpert.TabIndex = 0;
            // 
            // parameterSectionAdmExpert
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionAdmExpert, true);
            this.parameterSectionAdmExpert.AutoSize = true;
            this.parameterSectionAdmExpert.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.parameterSectionAdmExpert.Controls.Add(this.integerTextboxAdmRetries);
            this.parameterSectionAdmExpert.DataPathValid = true;
            this.parameterSectionAdmExpert.Dock = System.Windows.Forms.DockStyle.Top;
            this.parameterSectionAdmExpert.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.parameterSectionAdmExpert.HeaderCaption.Text = "ADM Settings";
            this.parameterSectionAdmExpert.Location = new System.Drawing.Point(8, 474);
            this.parameterSectionAdmExpert.Name = "parameterSectionAdmExpert";
            this.parameterSectionAdmExpert.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.parameterSectionAdmExpert.RootPathProvider = this.panelExpertSettings;
            this.parameterSectionAdmExpert.Size = new System.Drawing.Size(432, 65);
            this.parameterSectionAdmExpert.TabIndex = 2;
            // 
            // integerTextboxAdmRetries
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxAdmRetries, true);
            this.integerTextboxAdmRetries.AutoSize = true;
            this.integerTextboxAdmRetries.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("AdmParameters.DIAGBRIDGE_RETRIES");
            this.integerTextboxAdmRetries.DataPathValid = true;
            this.integerTextboxAdmRetries.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxAdmRetries.Location = new System.Drawing.Point(16, 21);
            this.guiManager.SetManagedByGuiFramework(integerTextboxAdmRetries, true);
            this.integerTextboxAdmRetries.Name = "integerTextboxAdmRetries";
            this.integerTextboxAdmRetries.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxAdmRetries.RootPathProvider = this.parameterSectionAdmExpert;
            this.integerTextboxAdmRetries.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxAdmRetries.TabIndex = 1;
            this.integerTextboxAdmRetries.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // parameterSectionCycleParameters
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionCycleParameters, true);
            this.parameterSectionCycleParameters.AutoSize = true;
            this.parameterSectionCycleParameters.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.parameterSectionCycleParameters.Controls.Add(this.integerTextboxMinSlaveInt);
            this.parameterSectionCycleParameters.Controls.Add(this.integerTextboxMaxGapScan);
            this.parameterSectionCycleParameters.Controls.Add(this.integerTextboxMaxC2);
            this.parameterSectionCycleParameters.Controls.Add(this.integerTextboxMaxGc);
            this.parameterSectionCycleParameters.Controls.Add(this.integerTextboxMaxHpGap);
            this.parameterSectionCycleParameters.Controls.Add(this.integerTextboxMaxSetAdr);
            this.parameterSectionCycleParameters.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MbpMasterSettings.CYCLE_PARAMETER");
            this.parameterSectionCycleParameters.DataPathValid = true;
            this.parameterSectionCycleParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.parameterSectionCycleParameters.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.parameterSectionCycleParameters.HeaderCaption.Text = "Cycle Parameters";
            this.parameterSectionCycleParameters.Location = new System.Drawing.Point(8, 269);
            this.parameterSectionCycleParameters.Name = "parameterSectionCycleParameters";
            this.parameterSectionCycleParameters.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.parameterSectionCycleParameters.RootPathProvider = this.panelExpertSettings;
            this.parameterSectionCycleParameters.Size = new System.Drawing.Size(432, 205);
            this.parameterSectionCycleParameters.TabIndex = 1;
            // 
            // integerTextboxMinSlaveInt
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMinSlaveInt, true);
            this.integerTextboxMinSlaveInt.AutoSize = true;
            this.integerTextboxMinSlaveInt.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MinSlaveInterval");
            this.integerTextboxMinSlaveInt.DataPathValid = true;
            this.integerTextboxMinSlaveInt.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMinSlaveInt.Location = new System.Drawing.Point(16, 161);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMinSlaveInt, true);
            this.integerTextboxMinSlaveInt.Name = "integerTextboxMinSlaveInt";
            this.integerTextboxMinSlaveInt.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMinSlaveInt.RootPathProvider = this.parameterSectionCycleParameters;
            this.integerTextboxMinSlaveInt.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMinSlaveInt.TabIndex = 6;
            this.integerTextboxMinSlaveInt.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMaxGapScan
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMaxGapScan, true);
            this.integerTextboxMaxGapScan.AutoSize = true;
            this.integerTextboxMaxGapScan.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MaxGapScan");
            this.integerTextboxMaxGapScan.DataPathValid = true;
            this.integerTextboxMaxGapScan.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMaxGapScan.Location = new System.Drawing.Point(16, 133);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMaxGapScan, true);
            this.integerTextboxMaxGapScan.Name = "integerTextboxMaxGapScan";
            this.integerTextboxMaxGapScan.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMaxGapScan.RootPathProvider = this.parameterSectionCycleParameters;
            this.integerTextboxMaxGapScan.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMaxGapScan.TabIndex = 5;
            this.integerTextboxMaxGapScan.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMaxC2
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMaxC2, true);
            this.integerTextboxMaxC2.AutoSize = true;
            this.integerTextboxMaxC2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MaxC2");
            this.integerTextboxMaxC2.DataPathValid = true;
            this.integerTextboxMaxC2.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMaxC2.Location = new System.Drawing.Point(16, 105);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMaxC2, true);
            this.integerTextboxMaxC2.Name = "integerTextboxMaxC2";
            this.integerTextboxMaxC2.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMaxC2.RootPathProvider = this.parameterSectionCycleParameters;
            this.integerTextboxMaxC2.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMaxC2.TabIndex = 4;
            this.integerTextboxMaxC2.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMaxGc
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMaxGc, true);
            this.integerTextboxMaxGc.AutoSize = true;
            this.integerTextboxMaxGc.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MaxGC");
            this.integerTextboxMaxGc.DataPathValid = true;
            this.integerTextboxMaxGc.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMaxGc.Location = new System.Drawing.Point(16, 77);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMaxGc, true);
            this.integerTextboxMaxGc.Name = "integerTextboxMaxGc";
            this.integerTextboxMaxGc.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMaxGc.RootPathProvider = this.parameterSectionCycleParameters;
            this.integerTextboxMaxGc.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMaxGc.TabIndex = 3;
            this.integerTextboxMaxGc.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMaxHpGap
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMaxHpGap, true);
            this.integerTextboxMaxHpGap.AutoSize = true;
            this.integerTextboxMaxHpGap.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MaxHpGap");
            this.integerTextboxMaxHpGap.DataPathValid = true;
            this.integerTextboxMaxHpGap.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMaxHpGap.Location = new System.Drawing.Point(16, 49);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMaxHpGap, true);
            this.integerTextboxMaxHpGap.Name = "integerTextboxMaxHpGap";
            this.integerTextboxMaxHpGap.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMaxHpGap.RootPathProvider = this.parameterSectionCycleParameters;
            this.integerTextboxMaxHpGap.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMaxHpGap.TabIndex = 2;
            this.integerTextboxMaxHpGap.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMaxSetAdr
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMaxSetAdr, true);
            this.integerTextboxMaxSetAdr.AutoSize = true;
            this.integerTextboxMaxSetAdr.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MaxSetAddress");
            this.integerTextboxMaxSetAdr.DataPathValid = true;
            this.integerTextboxMaxSetAdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMaxSetAdr.Location = new System.Drawing.Point(16, 21);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMaxSetAdr, true);
            this.integerTextboxMaxSetAdr.Name = "integerTextboxMaxSetAdr";
            this.integerTextboxMaxSetAdr.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMaxSetAdr.RootPathProvider = this.parameterSectionCycleParameters;
            this.integerTextboxMaxSetAdr.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMaxSetAdr.TabIndex = 1;
            this.integerTextboxMaxSetAdr.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // parameterSectionMasterParameters
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionMasterParameters, true);
            this.parameterSectionMasterParameters.AutoSize = true;
            this.parameterSectionMasterParameters.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxResponderMinTsdr);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxMasterAdr);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxTSlot);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxMinTsdr);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxMaxTsdr);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxTSet);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxTQui);
            this.parameterSectionMasterParameters.Controls.Add(this.integerTextboxPreambleLength);
            this.parameterSectionMasterParameters.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MbpMasterSettings.MASTER_PARAMETER");
            this.parameterSectionMasterParameters.DataPathValid = true;
            this.parameterSectionMasterParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.parameterSectionMasterParameters.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.parameterSectionMasterParameters.HeaderCaption.Text = "Master Parameters";
            this.parameterSectionMasterParameters.Location = new System.Drawing.Point(8, 8);
            this.parameterSectionMasterParameters.Name = "parameterSectionMasterParameters";
            this.parameterSectionMasterParameters.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.parameterSectionMasterParameters.RootPathProvider = this.panelExpertSettings;
            this.parameterSectionMasterParameters.Size = new System.Drawing.Size(432, 261);
            this.parameterSectionMasterParameters.TabIndex = 0;
            // 
            // integerTextboxResponderMinTsdr
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxResponderMinTsdr, true);
            this.integerTextboxResponderMinTsdr.AutoSize = true;
            this.integerTextboxResponderMinTsdr.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MbpMasterSettings.RESPONDER_PARAMETER");
            this.integerTextboxResponderMinTsdr.DataPathValid = true;
            this.integerTextboxResponderMinTsdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxResponderMinTsdr.Location = new System.Drawing.Point(16, 217);
            this.guiManager.SetManagedByGuiFramework(integerTextboxResponderMinTsdr, true);
            this.integerTextboxResponderMinTsdr.Name = "integerTextboxResponderMinTsdr";
            this.integerTextboxResponderMinTsdr.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxResponderMinTsdr.RootPathProvider = this.panelExpertSettings;
            this.integerTextboxResponderMinTsdr.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxResponderMinTsdr.TabIndex = 8;
            this.integerTextboxResponderMinTsdr.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMasterAdr
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMasterAdr, true);
            this.integerTextboxMasterAdr.AutoSize = true;
            this.integerTextboxMasterAdr.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MbpMasterSettings.MASTER_ADDRESS");
            this.integerTextboxMasterAdr.DataPathValid = true;
            this.integerTextboxMasterAdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMasterAdr.Location = new System.Drawing.Point(16, 189);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMasterAdr, true);
            this.integerTextboxMasterAdr.Name = "integerTextboxMasterAdr";
            this.integerTextboxMasterAdr.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMasterAdr.RootPathProvider = this.panelExpertSettings;
            this.integerTextboxMasterAdr.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMasterAdr.TabIndex = 7;
            this.integerTextboxMasterAdr.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxTSlot
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxTSlot, true);
            this.integerTextboxTSlot.AutoSize = true;
            this.integerTextboxTSlot.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TSlot");
            this.integerTextboxTSlot.DataPathValid = true;
            this.integerTextboxTSlot.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxTSlot.Location = new System.Drawing.Point(16, 161);
            this.guiManager.SetManagedByGuiFramework(integerTextboxTSlot, true);
            this.integerTextboxTSlot.Name = "integerTextboxTSlot";
            this.integerTextboxTSlot.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxTSlot.RootPathProvider = this.parameterSectionMasterParameters;
            this.integerTextboxTSlot.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxTSlot.TabIndex = 6;
            this.integerTextboxTSlot.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMinTsdr
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMinTsdr, true);
            this.integerTextboxMinTsdr.AutoSize = true;
            this.integerTextboxMinTsdr.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MinTsdr");
            this.integerTextboxMinTsdr.DataPathValid = true;
            this.integerTextboxMinTsdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMinTsdr.Location = new System.Drawing.Point(16, 133);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMinTsdr, true);
            this.integerTextboxMinTsdr.Name = "integerTextboxMinTsdr";
            this.integerTextboxMinTsdr.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMinTsdr.RootPathProvider = this.parameterSectionMasterParameters;
            this.integerTextboxMinTsdr.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMinTsdr.TabIndex = 5;
            this.integerTextboxMinTsdr.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxMaxTsdr
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxMaxTsdr, true);
            this.integerTextboxMaxTsdr.AutoSize = true;
            this.integerTextboxMaxTsdr.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MaxTsdr");
            this.integerTextboxMaxTsdr.DataPathValid = true;
            this.integerTextboxMaxTsdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxMaxTsdr.Location = new System.Drawing.Point(16, 105);
            this.guiManager.SetManagedByGuiFramework(integerTextboxMaxTsdr, true);
            this.integerTextboxMaxTsdr.Name = "integerTextboxMaxTsdr";
            this.integerTextboxMaxTsdr.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxMaxTsdr.RootPathProvider = this.parameterSectionMasterParameters;
            this.integerTextboxMaxTsdr.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxMaxTsdr.TabIndex = 4;
            this.integerTextboxMaxTsdr.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxTSet
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxTSet, true);
            this.integerTextboxTSet.AutoSize = true;
            this.integerTextboxTSet.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TSet");
            this.integerTextboxTSet.DataPathValid = true;
            this.integerTextboxTSet.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxTSet.Location = new System.Drawing.Point(16, 77);
            this.guiManager.SetManagedByGuiFramework(integerTextboxTSet, true);
            this.integerTextboxTSet.Name = "integerTextboxTSet";
            this.integerTextboxTSet.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxTSet.RootPathProvider = this.parameterSectionMasterParameters;
            this.integerTextboxTSet.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxTSet.TabIndex = 3;
            this.integerTextboxTSet.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxTQui
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxTQui, true);
            this.integerTextboxTQui.AutoSize = true;
            this.integerTextboxTQui.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TQui");
            this.integerTextboxTQui.DataPathValid = true;
            this.integerTextboxTQui.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxTQui.Location = new System.Drawing.Point(16, 49);
            this.guiManager.SetManagedByGuiFramework(integerTextboxTQui, true);
            this.integerTextboxTQui.Name = "integerTextboxTQui";
            this.integerTextboxTQui.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxTQui.RootPathProvider = this.parameterSectionMasterParameters;
            this.integerTextboxTQui.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxTQui.TabIndex = 2;
            this.integerTextboxTQui.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // integerTextboxPreambleLength
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.integerTextboxPreambleLength, true);
            this.integerTextboxPreambleLength.AutoSize = true;
            this.integerTextboxPreambleLength.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PreambleLength");
            this.integerTextboxPreambleLength.DataPathValid = true;
            this.integerTextboxPreambleLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.integerTextboxPreambleLength.Location = new System.Drawing.Point(16, 21);
            this.guiManager.SetManagedByGuiFramework(integerTextboxPreambleLength, true);
            this.integerTextboxPreambleLength.Name = "integerTextboxPreambleLength";
            this.integerTextboxPreambleLength.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.integerTextboxPreambleLength.RootPathProvider = this.parameterSectionMasterParameters;
            this.integerTextboxPreambleLength.Size = new System.Drawing.Size(400, 28);
            this.integerTextboxPreambleLength.TabIndex = 1;
            this.integerTextboxPreambleLength.TextboxOptions.Size = new System.Drawing.Size(218, 20);
            // 
            // taskItemInternalParameters
            // 
            this.taskItemInternalParameters.AssignedControl = this.panelInternalParameters;
            this.taskItemInternalParameters.CanBeSelected = true;
            this.taskItemInternalParameters.Location = new System.Drawing.Point(13, 173);
            this.taskItemInternalParameters.Name = "taskItemInternalParameters";
            this.taskItemInternalParameters.Size = new System.Drawing.Size(150, 16);
            this.taskItemInternalParameters.TabIndex = 6;
            this.taskItemInternalParameters.Text = "Internal Parameters";
            this.taskItemInternalParameters.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.taskItemInternalParameters.Visible = false;
            // 
            // panelInternalParameters
            // 
            this.panelInternalParameters.AutoScroll = true;
            this.panelInternalParameters.Controls.Add(this.dataPathPanelLayoutInternal);
            this.panelInternalParameters.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("InternalParameters");
            this.panelInternalParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelInternalParameters.Location = new System.Drawing.Point(205, 0);
            this.panelInternalParameters.Name = "panelInternalParameters";
            this.panelInternalParameters.Size = new System.Drawing.Size(841, 517);
            this.panelInternalParameters.TabIndex = 5;
            this.panelInternalParameters.VisibleChanged += new System.EventHandler(this.PanelVisibleChanged);
            // 
            // dataPathPanelLayoutInternal
            // 
            this.dataPathPanelLayoutInternal.AutoSize = true;
            this.dataPathPanelLayoutInternal.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.dataPathPanelLayoutInternal.Controls.Add(this.parameterSectionHwIdent);
            this.dataPathPanelLayoutInternal.Controls.Add(this.parameterSectionProdData);
            this.dataPathPanelLayoutInternal.Controls.Add(this.parameterSectionPools);
            this.dataPathPanelLayoutInternal.Controls.Add(this.parameterSectionRedParams);
            this.dataPathPanelLayoutInternal.Location = new System.Drawing.Point(0, 0);
            this.dataPathPanelLayoutInternal.Name = "dataPathPanelLayoutInternal";
            this.dataPathPanelLayoutInternal.Padding = new System.Windows.Forms.Padding(8);
            this.dataPathPanelLayoutInternal.Size = new System.Drawing.Size(448, 484);
            this.dataPathPanelLayoutInternal.TabIndex = 0;
            // 
            // parameterSectionHwIdent
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionHwIdent, true);
            this.parameterSectionHwIdent.AutoSize = true;
            this.parameterSectionHwIdent.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.parameterSectionHwIdent.Controls.Add(this.universalLabelHWREV);
            this.parameterSectionHwIdent.Controls.Add(this.universalLabelCompiletime);
            this.parameterSectionHwIdent.Controls.Add(this.universalLabelSVNREV);
            this.parameterSectionHwIdent.Controls.Add(this.universalLabelManufacturerId);
            this.parameterSectionHwIdent.Controls.Add(this.universalLabelFwid);
            this.parameterSectionHwIdent.DataPathValid = true;
            this.parameterSectionHwIdent.Dock = System.Windows.Forms.DockStyle.Top;
            this.parameterSectionHwIdent.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.parameterSectionHwIdent.HeaderCaption.Text = "Hardware and Software Identification";
            this.parameterSectionHwIdent.Location = new System.Drawing.Point(8, 319);
            this.parameterSectionHwIdent.Name = "parameterSectionHwIdent";
            this.parameterSectionHwIdent.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.parameterSectionHwIdent.RootPathProvider = this.panelInternalParameters;
            this.parameterSectionHwIdent.Size = new System.Drawing.Size(432, 157);
            this.parameterSectionHwIdent.TabIndex = 3;
            // 
            // universalLabelHWREV
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelHWREV, true);
            this.universalLabelHWREV.AutoSize = true;
            this.universalLabelHWREV.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("HARDWARE_REVISION");
            this.universalLabelHWREV.DataPathValid = true;
            this.universalLabelHWREV.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.universalLabelHWREV.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabelHWREV.LabelOptions.Size = new System.Drawing.Size(218, 13);
            this.universalLabelHWREV.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.universalLabelHWREV.Location = new System.Drawing.Point(16, 117);
            this.guiManager.SetManagedByGuiFramework(universalLabelHWREV, true);
            this.universalLabelHWREV.Name = "universalLabelHWREV";
            this.universalLabelHWREV.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.universalLabelHWREV.RootPathProvider = this.parameterSectionHwIdent;
            this.universalLabelHWREV.Size = new System.Drawing.Size(400, 24);
            this.universalLabelHWREV.TabIndex = 5;
            // 
            // universalLabelCompiletime
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelCompiletime, true);
            this.universalLabelCompiletime.AutoSize = true;
            this.universalLabelCompiletime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("COMPILETIME");
            this.universalLabelCompiletime.DataPathValid = true;
            this.universalLabelCompiletime.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabelCompiletime.LabelOptions.Size = new System.Drawing.Size(218, 13);
            this.universalLabelCompiletime.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.universalLabelCompiletime.Location = new System.Drawing.Point(16, 93);
            this.guiManager.SetManagedByGuiFramework(universalLabelCompiletime, true);
            this.universalLabelCompiletime.Name = "universalLabelCompiletime";
            this.universalLabelCompiletime.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.universalLabelCompiletime.RootPathProvider = this.parameterSectionHwIdent;
            this.universalLabelCompiletime.Size = new System.Drawing.Size(400, 24);
            this.universalLabelCompiletime.TabIndex = 4;
            // 
            // universalLabelSVNREV
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelSVNREV, true);
            this.universalLabelSVNREV.AutoSize = true;
            this.universalLabelSVNREV.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SVNREVISION");
            this.universalLabelSVNREV.DataPathValid = true;
            this.universalLabelSVNREV.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.universalLabelSVNREV.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabelSVNREV.LabelOptions.Size = new System.Drawing.Size(218, 13);
            this.universalLabelSVNREV.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.universalLabelSVNREV.Location = new System.Drawing.Point(16, 69);
            this.guiManager.SetManagedByGuiFramework(universalLabelSVNREV, true);
            this.universalLabelSVNREV.Name = "universalLabelSVNREV";
            this.universalLabelSVNREV.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.universalLabelSVNREV.RootPathProvider = this.parameterSectionHwIdent;
            this.universalLabelSVNREV.Size = new System.Drawing.Size(400, 24);
            this.universalLabelSVNREV.TabIndex = 3;
            // 
            // universalLabelManufacturerId
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelManufacturerId, true);
            this.universalLabelManufacturerId.AutoSize = true;
            this.universalLabelManufacturerId.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("MANUFACTURER_ID");
            this.universalLabelManufacturerId.DataPathValid = true;
            this.universalLabelManufacturerId.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.universalLabelManufacturerId.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabelManufacturerId.LabelOptions.Size = new System.Drawing.Size(218, 13);
            this.universalLabelManufacturerId.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.universalLabelManufacturerId.Location = new System.Drawing.Point(16, 45);
            this.guiManager.SetManagedByGuiFramework(universalLabelManufacturerId, true);
            this.universalLabelManufacturerId.Name = "universalLabelManufacturerId";
            this.universalLabelManufacturerId.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.universalLabelManufacturerId.RootPathProvider = this.parameterSectionHwIdent;
            this.universalLabelManufacturerId.Size = new System.Drawing.Size(400, 24);
            this.universalLabelManufacturerId.TabIndex = 2;
            // 
            // universalLabelFwid
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelFwid, true);
            this.universalLabelFwid.AutoSize = true;
            this.universalLabelFwid.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FWID");
            this.universalLabelFwid.DataPathValid = true;
            this.universalLabelFwid.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            this.universalLabelFwid.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabelFwid.LabelOptions.Size = new System.Drawing.Size(218, 13);
            this.universalLabelFwid.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            this.universalLabelFwid.Location = new System.Drawing.Point(16, 21);
            this.guiManager.SetManagedByGuiFramework(universalLabelFwid, true);
            this.universalLabelFwid.Name = "universalLabelFwid";
            this.universalLabelFwid.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.universalLabelFwid.RootPathProvider = this.parameterSectionHwIdent;
            this.universalLabelFwid.Size = new System.Drawing.Size(400, 24);
            this.universalLabelFwid.TabIndex = 1;
            // 
            // parameterSectionProdData
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionProdData, true);
            this.parameterSectionProdData.AutoSize = true;
            this.parameterSectionProdData.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Down;
            this.parameterSectionProdData.Controls.Add(this.universalLabelProdData2);
        }
        #endregion
	}
}
