/*
 * Configures the channel-assignment controls, binding the comboboxes to Slot[0] through Slot[7]
 * under the panel's data path, then calls EndInit and resumes layout on the form's containers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.ShellControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace RalveZo.Gui.Offline
{
	///<summary>
	///<para>This is an automatically generated class. Do not modify the content.</para>
	///<para>The file contains the project dependent initialization part of the GUI.</para>
	///</summary>
	public partial class OfflineGui : BaseForm
	{
		/// <summary>
		/// The EndInit and ResumeLayout calls come last so that controls apply their settings once,
		/// after all properties are assigned.
		/// </summary>
		private void InitializeComponentPart4()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RalveZo.Gui.Offline.OfflineGui));
			// 
			// diagEventSwitchConfiguratorChannelSensorConnError
			// 
			this.diagEventSwitchConfiguratorChannelSensorConnError.Location = new System.Drawing.Point(16, 84);
			
			this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorChannelSensorConnError, true);
			this.diagEventSwitchConfiguratorChannelSensorConnError.Name = "diagEventSwitchConfiguratorChannelSensorConnError";
			this.diagEventSwitchConfiguratorChannelSensorConnError.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diagEventSwitchConfiguratorChannelSensorConnError.RootPathProvider = this.dataPathProviderTB;
			this.diagEventSwitchConfiguratorChannelSensorConnError.Size = new System.Drawing.Size(552, 74);
			this.diagEventSwitchConfiguratorChannelSensorConnError.TabIndex = 2;
			// 
			// diagEventSwitchConfiguratorChannelDisabled
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorChannelDisabled, true);
			this.diagEventSwitchConfiguratorChannelDisabled.AutoSize = true;
			this.diagEventSwitchConfiguratorChannelDisabled.ConfigDataPath = "^[x].PhysicalBlock.DIAG_EVENT_SWITCH.Channels[x].DIA_EXT_Cx_DISABLED";
			this.diagEventSwitchConfiguratorChannelDisabled.DataPathValid = true;
			this.diagEventSwitchConfiguratorChannelDisabled.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagEventSwitchConfiguratorChannelDisabled.Location = new System.Drawing.Point(16, 10);
			
			this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorChannelDisabled, true);
			this.diagEventSwitchConfiguratorChannelDisabled.Name = "diagEventSwitchConfiguratorChannelDisabled";
			this.diagEventSwitchConfiguratorChannelDisabled.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diagEventSwitchConfiguratorChannelDisabled.RootPathProvider = this.dataPathProviderTB;
			this.diagEventSwitchConfiguratorChannelDisabled.Size = new System.Drawing.Size(552, 74);
			this.diagEventSwitchConfiguratorChannelDisabled.TabIndex = 1;
			// 
			// panelChannelAssignment
			// 
			this.panelChannelAssignment.AutoScroll = true;
			this.panelChannelAssignment.Controls.Add(this.panelChannelAssignmentContent);
			this.panelChannelAssignment.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ChannelAssignment");
			this.panelChannelAssignment.DataPathValid = true;
			this.panelChannelAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelChannelAssignment.Location = new System.Drawing.Point(188, 0);
			this.panelChannelAssignment.Name = "panelChannelAssignment";
			this.panelChannelAssignment.Size = new System.Drawing.Size(834, 605);
			this.panelChannelAssignment.TabIndex = 3;
			// 
			// panelChannelAssignmentContent
			// 
			this.panelChannelAssignmentContent.AutoSize = true;
			this.panelChannelAssignmentContent.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.VERTICAL;
			this.panelChannelAssignmentContent.Controls.Add(this.sectionChannelAssignmentBinaryRepresentation);
			this.panelChannelAssignmentContent.Controls.Add(this.sectionChannelAssignmentModules);
			this.panelChannelAssignmentContent.Controls.Add(this.sectionChannelAssignmentGeneral);
			this.panelChannelAssignmentContent.Location = new System.Drawing.Point(0, 0);
			this.panelChannelAssignmentContent.Name = "panelChannelAssignmentContent";
			this.panelChannelAssignmentContent.Padding = new System.Windows.Forms.Padding(8);
			this.panelChannelAssignmentContent.Size = new System.Drawing.Size(600, 376);
			this.panelChannelAssignmentContent.TabIndex = 0;
			// 
			// sectionChannelAssignmentBinaryRepresentation
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelAssignmentBinaryRepresentation, true);
			this.sectionChannelAssignmentBinaryRepresentation.AutoSize = true;
			this.sectionChannelAssignmentBinaryRepresentation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.VERTICAL;
			this.sectionChannelAssignmentBinaryRepresentation.Controls.Add(this.labelChannelAssigmentSlaveBusParameterSet);
			this.sectionChannelAssignmentBinaryRepresentation.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionChannelAssignmentBinaryRepresentation.HeaderCaption.FontStyle = ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)));
			this.sectionChannelAssignmentBinaryRepresentation.Location = new System.Drawing.Point(8, 321);
			this.sectionChannelAssignmentBinaryRepresentation.Name = "sectionChannelAssignmentBinaryRepresentation";
			this.sectionChannelAssignmentBinaryRepresentation.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionChannelAssignmentBinaryRepresentation.Size = new System.Drawing.Size(584, 47);
			this.sectionChannelAssignmentBinaryRepresentation.TabIndex = 2;
			// 
			// labelChannelAssigmentSlaveBusParameterSet
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelChannelAssigmentSlaveBusParameterSet, true);
			this.labelChannelAssigmentSlaveBusParameterSet.AutoSize = true;
			this.labelChannelAssigmentSlaveBusParameterSet.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SlaveBusParameterSet");
			this.labelChannelAssigmentSlaveBusParameterSet.DataPathValid = true;
			this.labelChannelAssigmentSlaveBusParameterSet.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
			this.labelChannelAssigmentSlaveBusParameterSet.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.String;
			this.labelChannelAssigmentSlaveBusParameterSet.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.labelChannelAssigmentSlaveBusParameterSet.LabelOptions.MultiLine = true;
			this.labelChannelAssigmentSlaveBusParameterSet.LabelOptions.Size = new System.Drawing.Size(552, 13);
			this.labelChannelAssigmentSlaveBusParameterSet.LabelSettings.Visible = false;
			this.labelChannelAssigmentSlaveBusParameterSet.LabelSettings.Width = 180;
			this.labelChannelAssigmentSlaveBusParameterSet.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.CENTERED;
			this.labelChannelAssigmentSlaveBusParameterSet.Location = new System.Drawing.Point(16, 10);
			
			this.guiManager.SetManagedByGuiFramework(this.labelChannelAssigmentSlaveBusParameterSet, true);
			this.labelChannelAssigmentSlaveBusParameterSet.Name = "labelChannelAssigmentSlaveBusParameterSet";
			this.labelChannelAssigmentSlaveBusParameterSet.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.labelChannelAssigmentSlaveBusParameterSet.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
			this.labelChannelAssigmentSlaveBusParameterSet.RootPathProvider = this.panelChannelAssignment;
			this.labelChannelAssigmentSlaveBusParameterSet.Size = new System.Drawing.Size(552, 21);
			this.labelChannelAssigmentSlaveBusParameterSet.TabIndex = 1;
			// 
			// sectionChannelAssignmentModules
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelAssignmentModules, true);
			this.sectionChannelAssignmentModules.AutoSize = true;
			this.sectionChannelAssignmentModules.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.VERTICAL;
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel8);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel7);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel6);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel5);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel4);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel3);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel2);
			this.sectionChannelAssignmentModules.Controls.Add(this.comboboxChannelAssignmentChannel1);
			this.sectionChannelAssignmentModules.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionChannelAssignmentModules.HeaderCaption.FontStyle = ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)));
			this.sectionChannelAssignmentModules.Location = new System.Drawing.Point(8, 63);
			this.sectionChannelAssignmentModules.Name = "sectionChannelAssignmentModules";
			this.sectionChannelAssignmentModules.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionChannelAssignmentModules.Size = new System.Drawing.Size(584, 258);
			this.sectionChannelAssignmentModules.TabIndex = 1;
			// 
			// comboboxChannelAssignmentChannel8
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel8, true);
			this.comboboxChannelAssignmentChannel8.AutoSize = true;
			this.comboboxChannelAssignmentChannel8.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel8.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[7].Module");
			this.comboboxChannelAssignmentChannel8.DataPathValid = true;
			this.comboboxChannelAssignmentChannel8.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel8.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel8.Location = new System.Drawing.Point(16, 213);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel8, true);
			this.comboboxChannelAssignmentChannel8.Name = "comboboxChannelAssignmentChannel8";
			this.comboboxChannelAssignmentChannel8.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel8.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel8.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel8.TabIndex = 8;
			// 
			// comboboxChannelAssignmentChannel7
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel7, true);
			this.comboboxChannelAssignmentChannel7.AutoSize = true;
			this.comboboxChannelAssignmentChannel7.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel7.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[6].Module");
			this.comboboxChannelAssignmentChannel7.DataPathValid = true;
			this.comboboxChannelAssignmentChannel7.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel7.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel7.Location = new System.Drawing.Point(16, 184);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel7, true);
			this.comboboxChannelAssignmentChannel7.Name = "comboboxChannelAssignmentChannel7";
			this.comboboxChannelAssignmentChannel7.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel7.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel7.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel7.TabIndex = 7;
			// 
			// comboboxChannelAssignmentChannel6
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel6, true);
			this.comboboxChannelAssignmentChannel6.AutoSize = true;
			this.comboboxChannelAssignmentChannel6.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel6.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[5].Module");
			this.comboboxChannelAssignmentChannel6.DataPathValid = true;
			this.comboboxChannelAssignmentChannel6.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel6.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel6.Location = new System.Drawing.Point(16, 155);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel6, true);
			this.comboboxChannelAssignmentChannel6.Name = "comboboxChannelAssignmentChannel6";
			this.comboboxChannelAssignmentChannel6.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel6.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel6.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel6.TabIndex = 6;
			// 
			// comboboxChannelAssignmentChannel5
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel5, true);
			this.comboboxChannelAssignmentChannel5.AutoSize = true;
			this.comboboxChannelAssignmentChannel5.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel5.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[4].Module");
			this.comboboxChannelAssignmentChannel5.DataPathValid = true;
			this.comboboxChannelAssignmentChannel5.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel5.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel5.Location = new System.Drawing.Point(16, 126);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel5, true);
			this.comboboxChannelAssignmentChannel5.Name = "comboboxChannelAssignmentChannel5";
			this.comboboxChannelAssignmentChannel5.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel5.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel5.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel5.TabIndex = 5;
			// 
			// comboboxChannelAssignmentChannel4
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel4, true);
			this.comboboxChannelAssignmentChannel4.AutoSize = true;
			this.comboboxChannelAssignmentChannel4.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel4.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[3].Module");
			this.comboboxChannelAssignmentChannel4.DataPathValid = true;
			this.comboboxChannelAssignmentChannel4.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel4.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel4.Location = new System.Drawing.Point(16, 97);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel4, true);
			this.comboboxChannelAssignmentChannel4.Name = "comboboxChannelAssignmentChannel4";
			this.comboboxChannelAssignmentChannel4.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel4.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel4.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel4.TabIndex = 4;
			// 
			// comboboxChannelAssignmentChannel3
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel3, true);
			this.comboboxChannelAssignmentChannel3.AutoSize = true;
			this.comboboxChannelAssignmentChannel3.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel3.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[2].Module");
			this.comboboxChannelAssignmentChannel3.DataPathValid = true;
			this.comboboxChannelAssignmentChannel3.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel3.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel3.Location = new System.Drawing.Point(16, 68);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel3, true);
			this.comboboxChannelAssignmentChannel3.Name = "comboboxChannelAssignmentChannel3";
			this.comboboxChannelAssignmentChannel3.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel3.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel3.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel3.TabIndex = 3;
			// 
			// comboboxChannelAssignmentChannel2
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel2, true);
			this.comboboxChannelAssignmentChannel2.AutoSize = true;
			this.comboboxChannelAssignmentChannel2.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[1].Module");
			this.comboboxChannelAssignmentChannel2.DataPathValid = true;
			this.comboboxChannelAssignmentChannel2.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel2.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel2.Location = new System.Drawing.Point(16, 39);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel2, true);
			this.comboboxChannelAssignmentChannel2.Name = "comboboxChannelAssignmentChannel2";
			this.comboboxChannelAssignmentChannel2.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel2.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel2.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel2.TabIndex = 2;
			// 
			// comboboxChannelAssignmentChannel1
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentChannel1, true);
			this.comboboxChannelAssignmentChannel1.AutoSize = true;
			this.comboboxChannelAssignmentChannel1.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentChannel1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Slot[0].Module");
			this.comboboxChannelAssignmentChannel1.DataPathValid = true;
			this.comboboxChannelAssignmentChannel1.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentChannel1.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentChannel1.Location = new System.Drawing.Point(16, 10);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentChannel1, true);
			this.comboboxChannelAssignmentChannel1.Name = "comboboxChannelAssignmentChannel1";
			this.comboboxChannelAssignmentChannel1.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentChannel1.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentChannel1.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentChannel1.TabIndex = 1;
			// 
			// sectionChannelAssignmentGeneral
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelAssignmentGeneral, true);
			this.sectionChannelAssignmentGeneral.AutoSize = true;
			this.sectionChannelAssignmentGeneral.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.VERTICAL;
			this.sectionChannelAssignmentGeneral.Controls.Add(this.comboboxChannelAssignmentCondensedStatus);
			this.sectionChannelAssignmentGeneral.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionChannelAssignmentGeneral.HeaderCaption.FontStyle = ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)));
			this.sectionChannelAssignmentGeneral.Location = new System.Drawing.Point(8, 8);
			this.sectionChannelAssignmentGeneral.Name = "sectionChannelAssignmentGeneral";
			this.sectionChannelAssignmentGeneral.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionChannelAssignmentGeneral.Size = new System.Drawing.Size(584, 55);
			this.sectionChannelAssignmentGeneral.TabIndex = 0;
			// 
			// comboboxChannelAssignmentCondensedStatus
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelAssignmentCondensedStatus, true);
			this.comboboxChannelAssignmentCondensedStatus.AutoSize = true;
			this.comboboxChannelAssignmentCondensedStatus.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
			this.comboboxChannelAssignmentCondensedStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DiagnosisMode");
			this.comboboxChannelAssignmentCondensedStatus.DataPathValid = true;
			this.comboboxChannelAssignmentCondensedStatus.Dock = System.Windows.Forms.DockStyle.Top;
			
			this.comboboxChannelAssignmentCondensedStatus.LabelSettings.Width = 180;
			this.comboboxChannelAssignmentCondensedStatus.Location = new System.Drawing.Point(16, 10);
			
			this.guiManager.SetManagedByGuiFramework(this.comboboxChannelAssignmentCondensedStatus, true);
			this.comboboxChannelAssignmentCondensedStatus.Name = "comboboxChannelAssignmentCondensedStatus";
			this.comboboxChannelAssignmentCondensedStatus.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxChannelAssignmentCondensedStatus.RootPathProvider = this.panelChannelAssignment;
			this.comboboxChannelAssignmentCondensedStatus.Size = new System.Drawing.Size(552, 29);
			this.comboboxChannelAssignmentCondensedStatus.TabIndex = 1;
			// 
			// toolbarApplication
			// 
			this.toolbarApplication.CanOverflow = false;
			this.toolbarApplication.Dock = System.Windows.Forms.DockStyle.None;
			this.toolbarApplication.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbuttonSynchronizeChannels});
			this.toolbarApplication.Location = new System.Drawing.Point(0, 0);
			this.toolbarApplication.Name = "toolbarApplication";
			this.toolbarApplication.Size = new System.Drawing.Size(35, 25);
			this.toolbarApplication.TabIndex = 0;
			this.toolbarApplication.Text = "toolbarApplication";
			// 
			// toolbuttonSynchronizeChannels
			// 
			this.toolbuttonSynchronizeChannels.Image = ((System.Drawing.Image)(resources.GetObject("toolbuttonSynchronizeChannels.Image")));
			this.toolbuttonSynchronizeChannels.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbuttonSynchronizeChannels.Name = "toolbuttonSynchronizeChannels";
			this.toolbuttonSynchronizeChannels.Size = new System.Drawing.Size(23, 22);
			this.toolbuttonSynchronizeChannels.Click += new System.EventHandler(this.toolbuttonSynchronizeChannels_Click);
			// 
			// OfflineGui
			// 
			this.Name = "OfflineGui";
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
			this.panelUserToolbar.ResumeLayout(false);
			this.panelUserToolbar.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelActionArea.ResumeLayout(false);
			this.panelActionArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceTag)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderDevice)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolDevice)).EndInit();
			this.tabcontrolDevice.ResumeLayout(false);
			this.tabpageDeviceInformation.ResumeLayout(false);
			this.tabpageDeviceInformation.PerformLayout();
			this.panelDeviceInformation.ResumeLayout(false);
			this.panelDeviceInformation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceConfiguration)).EndInit();
			this.sectionDeviceConfiguration.ResumeLayout(false);
			this.sectionDeviceConfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceIdentNumberSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceBodyTemp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceAsicRejection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceIdentInformation)).EndInit();
			this.sectionDeviceIdentInformation.ResumeLayout(false);
			this.sectionDeviceIdentInformation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInstalldate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceDescriptor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceAlertKey)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceStrategy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceGeneral)).EndInit();
			this.sectionDeviceGeneral.ResumeLayout(false);
			this.sectionDeviceGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceManufacturer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceId)).EndInit();
			this.tabpageDeviceDiagnostics.ResumeLayout(false);
			this.tabpageDeviceDiagnostics.PerformLayout();
			this.panelDeviceDiagnostics.ResumeLayout(false);
			this.panelDeviceDiagnostics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiagSettings)).EndInit();
			this.sectionDeviceDiagSettings.ResumeLayout(false);
			this.sectionDeviceDiagSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceMemError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceHwError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceDiagnosticMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).EndInit();
			this.taskpaneNavigation.ResumeLayout(false);
			this.expandoNavigation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderTB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderAIFB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolChannel)).EndInit();
			this.tabcontrolChannel.ResumeLayout(false);
			this.tabpageChannelInformation.ResumeLayout(false);
			this.tabpageChannelInformation.PerformLayout();
			this.panelChannelGeneral.ResumeLayout(false);
			this.panelChannelGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelBatch)).EndInit();
			this.sectionChannelBatch.ResumeLayout(false);
			this.sectionChannelBatch.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchPhase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchOperation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchRup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelInformation)).EndInit();
			this.sectionChannelInformation.ResumeLayout(false);
			this.sectionChannelInformation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlertKey)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelStrategy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelTag)).EndInit();
			this.tabpageChannelConfiguration.ResumeLayout(false);
			this.tabpageChannelConfiguration.PerformLayout();
			this.panelChannelConfiguration.ResumeLayout(false);
			this.panelChannelConfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelOut)).EndInit();
			this.sectionChannelOut.ResumeLayout(false);
			this.sectionChannelOut.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutUnitText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutDecPlaces)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale100)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelProcessVariable)).EndInit();
			this.sectionChannelProcessVariable.ResumeLayout(false);
			this.sectionChannelProcessVariable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvFTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale100)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelTargetMode)).EndInit();
			this.sectionChannelTargetMode.ResumeLayout(false);
			this.sectionChannelTargetMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelTargetMode)).EndInit();
			this.tabpageChannelAlarmFailsafe.ResumeLayout(false);
			this.tabpageChannelAlarmFailsafe.PerformLayout();
			this.panelChannelAlarmFailsafe.ResumeLayout(false);
			this.panelChannelAlarmFailsafe.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelAlarms)).EndInit();
			this.sectionChannelAlarms.ResumeLayout(false);
			this.sectionChannelAlarms.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHysteresis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLoLo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHi)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHiHi)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelFailsafe)).EndInit();
			this.sectionChannelFailsafe.ResumeLayout(false);
			this.sectionChannelFailsafe.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelFailsafeValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelFailsafeType)).EndInit();
			this.tabpageChannelMeasurement.ResumeLayout(false);
			this.tabpageChannelMeasurement.PerformLayout();
			this.panelChannelMeasurement.ResumeLayout(false);
			this.panelChannelMeasurement.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelColdJunctionComp)).EndInit();
			this.sectionChannelColdJunctionComp.ResumeLayout(false);
			this.sectionChannelColdJunctionComp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelExtRjValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelRjType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensorConnection)).EndInit();
			this.sectionChannelSensorConnection.ResumeLayout(false);
			this.sectionChannelSensorConnection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelWireCheck1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelCompWire1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelSensorConn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensor)).EndInit();
			this.sectionChannelSensor.ResumeLayout(false);
			this.sectionChannelSensor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBias1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelPriValueUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelLinType)).EndInit();
			this.tabpageChannelDiagnostics.ResumeLayout(false);
			this.tabpageChannelDiagnostics.PerformLayout();
			this.panelChannelDiagnostics.ResumeLayout(false);
			this.panelChannelDiagnostics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelDiagnostics)).EndInit();
			this.sectionChannelDiagnostics.ResumeLayout(false);
			this.sectionChannelDiagnostics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelRangeError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelSensorConnError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelDisabled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelChannelAssignment)).EndInit();
			this.panelChannelAssignment.ResumeLayout(false);
			this.panelChannelAssignment.PerformLayout();
			this.panelChannelAssignmentContent.ResumeLayout(false);
			this.panelChannelAssignmentContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelAssignmentBinaryRepresentation)).EndInit();
			this.sectionChannelAssignmentBinaryRepresentation.ResumeLayout(false);
			this.sectionChannelAssignmentBinaryRepresentation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelAssigmentSlaveBusParameterSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelAssignmentModules)).EndInit();
			this.sectionChannelAssignmentModules.ResumeLayout(false);
			this.sectionChannelAssignmentModules.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelAssignmentGeneral)).EndInit();
			this.sectionChannelAssignmentGeneral.ResumeLayout(false);
			this.sectionChannelAssignmentGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentCondensedStatus)).EndInit();
			this.toolbarApplication.ResumeLayout(false);
			this.toolbarApplication.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
