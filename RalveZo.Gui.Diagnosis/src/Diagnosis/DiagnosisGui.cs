/*
 * A diagnosis form for an online application that stacks one device panel and eight channel
 * panels. The panels sit in a vertically auto-sizing content panel, above an OK-only action area
 * and below an online identification area. Each panel is a ChannelDiagnosis that the GUI framework
 * manages, and its Channel number picks what it subscribes to.
 */
namespace RalveZo.Gui.Diagnosis
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using PrireLin.Frameworks.GUIBase.BaseControls;
	using PrireLin.Frameworks.GUIBase.StandardControls;



	using RalveZo.Gui.Online;



	/// <summary>
	/// The diagnosis module's base GUI form.
	/// </summary>
	public class DiagnosisGui : BaseForm
	{
		#region Component designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// init.
		/// </summary>
		public DiagnosisGui()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The components container stays null unless a designer component is added to it.
			if (disposing && components != null)
			{
				components.Dispose() ;
			}
			// The base call runs whether or not components exists, so the form's own framework
			// panels are still disposed.
			base.Dispose(disposing) ;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Holds only an OK button. It is docked at the top of panelActionArea, which sits at y =
		/// 700, just below the 607-pixel content panel placed at y = 93.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
		/// <summary>
		/// Its 8-pixel padding on both sides gives each docked panel a width of 600 − 2 × 8 = 584,
		/// and it grows only vertically as the panels grow.
		/// </summary>
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelDiagnosisContent;
		/// <summary>
		/// Each channel panel takes a zero-based Channel number, so diagnosisChannel1 shows channel
		/// 0 and diagnosisChannel8 shows channel 7.
		/// </summary>
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel8;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel7;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel6;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel5;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel4;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel3;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel2;
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisChannel1;
		/// <summary>
		/// The device panel uses Channel -1. The panels are added to the content panel in reverse
		/// order, eight down to device. Top docking stacks the last added control highest, which
		/// puts the device panel first, at y = 8, with each 42-pixel channel panel below it (8 + 42
		/// × n).
		/// </summary>
		private RalveZo.Gui.Online.ChannelDiagnosis diagnosisDevice;

		/// <summary>
		/// GUI event initialization and definition.
		/// </summary>
		private void InitializeComponent() {
			this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
			this.identificationAreaOnline = new RalveZo.Gui.Online.IdentificationAreaOnline();
			this.panelDiagnosisContent = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.diagnosisChannel8 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel7 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel6 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel5 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel4 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel3 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel2 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisChannel1 = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.diagnosisDevice = new RalveZo.Gui.Online.ChannelDiagnosis();
			this.panelIdentificationArea.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelActionArea.SuspendLayout();
			this.panelDiagnosisContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisDevice)).BeginInit();
			this.SuspendLayout();
			// 
			// guiManager
			// 
			this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
			// 
			// actionArea
			// 
			this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkOnly;
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1024, 45);
			this.actionArea.TabIndex = 0;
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
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline, true);
			// 
			// identificationAreaOnline
			// 
			this.identificationAreaOnline.AutoSize = true;
			this.identificationAreaOnline.BackColor = System.Drawing.Color.White;
			this.identificationAreaOnline.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationAreaOnline.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline, true);
			this.identificationAreaOnline.Name = "identificationAreaOnline";
			this.identificationAreaOnline.Size = new System.Drawing.Size(1024, 58);
			this.identificationAreaOnline.TabIndex = 0;
			// 
			// panelUserToolbar
			// 
			this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Controls.Add(this.panelDiagnosisContent);
			this.panelContent.Location = new System.Drawing.Point(0, 93);
			this.panelContent.Size = new System.Drawing.Size(1024, 607);
			// 
			// panelDiagnosisContent
			// 
			this.panelDiagnosisContent.AutoSize = true;
			this.panelDiagnosisContent.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel8);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel7);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel6);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel5);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel4);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel3);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel2);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisChannel1);
			this.panelDiagnosisContent.Controls.Add(this.diagnosisDevice);
			this.panelDiagnosisContent.Location = new System.Drawing.Point(0, 0);
			this.panelDiagnosisContent.Name = "panelDiagnosisContent";
			this.panelDiagnosisContent.Padding = new System.Windows.Forms.Padding(8);
			this.panelDiagnosisContent.Size = new System.Drawing.Size(600, 394);
			this.panelDiagnosisContent.TabIndex = 0;
			// 
			// panelActionArea
			// 
			this.panelActionArea.AutoSize = true;
			this.panelActionArea.Controls.Add(this.actionArea);
			this.panelActionArea.Location = new System.Drawing.Point(0, 700);
			this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel8, true);
			// 
			// diagnosisChannel8
			// 
			this.diagnosisChannel8.AutoSize = true;
			this.diagnosisChannel8.Channel = 7;
			this.diagnosisChannel8.DataPathValid = true;
			this.diagnosisChannel8.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel8.Location = new System.Drawing.Point(8, 344);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel8, true);
			this.diagnosisChannel8.Name = "diagnosisChannel8";
			this.diagnosisChannel8.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel8.TabIndex = 8;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel7, true);
			// 
			// diagnosisChannel7
			// 
			this.diagnosisChannel7.AutoSize = true;
			this.diagnosisChannel7.Channel = 6;
			this.diagnosisChannel7.DataPathValid = true;
			this.diagnosisChannel7.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel7.Location = new System.Drawing.Point(8, 302);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel7, true);
			this.diagnosisChannel7.Name = "diagnosisChannel7";
			this.diagnosisChannel7.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel7.TabIndex = 7;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel6, true);
			// 
			// diagnosisChannel6
			// 
			this.diagnosisChannel6.AutoSize = true;
			this.diagnosisChannel6.Channel = 5;
			this.diagnosisChannel6.DataPathValid = true;
			this.diagnosisChannel6.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel6.Location = new System.Drawing.Point(8, 260);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel6, true);
			this.diagnosisChannel6.Name = "diagnosisChannel6";
			this.diagnosisChannel6.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel6.TabIndex = 6;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel5, true);
			// 
			// diagnosisChannel5
			// 
			this.diagnosisChannel5.AutoSize = true;
			this.diagnosisChannel5.Channel = 4;
			this.diagnosisChannel5.DataPathValid = true;
			this.diagnosisChannel5.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel5.Location = new System.Drawing.Point(8, 218);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel5, true);
			this.diagnosisChannel5.Name = "diagnosisChannel5";
			this.diagnosisChannel5.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel5.TabIndex = 5;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel4, true);
			// 
			// diagnosisChannel4
			// 
			this.diagnosisChannel4.AutoSize = true;
			this.diagnosisChannel4.Channel = 3;
			this.diagnosisChannel4.DataPathValid = true;
			this.diagnosisChannel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel4.Location = new System.Drawing.Point(8, 176);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel4, true);
			this.diagnosisChannel4.Name = "diagnosisChannel4";
			this.diagnosisChannel4.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel4.TabIndex = 4;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel3, true);
			// 
			// diagnosisChannel3
			// 
			this.diagnosisChannel3.AutoSize = true;
			this.diagnosisChannel3.Channel = 2;
			this.diagnosisChannel3.DataPathValid = true;
			this.diagnosisChannel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel3.Location = new System.Drawing.Point(8, 134);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel3, true);
			this.diagnosisChannel3.Name = "diagnosisChannel3";
			this.diagnosisChannel3.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel3.TabIndex = 3;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel2, true);
			// 
			// diagnosisChannel2
			// 
			this.diagnosisChannel2.AutoSize = true;
			this.diagnosisChannel2.Channel = 1;
			this.diagnosisChannel2.DataPathValid = true;
			this.diagnosisChannel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel2.Location = new System.Drawing.Point(8, 92);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel2, true);
			this.diagnosisChannel2.Name = "diagnosisChannel2";
			this.diagnosisChannel2.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel2.TabIndex = 2;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel1, true);
			// 
			// diagnosisChannel1
			// 
			this.diagnosisChannel1.AutoSize = true;
			this.diagnosisChannel1.Channel = 0;
			this.diagnosisChannel1.DataPathValid = true;
			this.diagnosisChannel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisChannel1.Location = new System.Drawing.Point(8, 50);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel1, true);
			this.diagnosisChannel1.Name = "diagnosisChannel1";
			this.diagnosisChannel1.Size = new System.Drawing.Size(584, 42);
			this.diagnosisChannel1.TabIndex = 1;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisDevice, true);
			// 
			// diagnosisDevice
			// 
			this.diagnosisDevice.AutoSize = true;
			this.diagnosisDevice.Channel = -1;
			this.diagnosisDevice.DataPathValid = true;
			this.diagnosisDevice.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosisDevice.Location = new System.Drawing.Point(8, 8);
			this.guiManager.SetManagedByGuiFramework(this.diagnosisDevice, true);
			this.diagnosisDevice.Name = "diagnosisDevice";
			this.diagnosisDevice.Size = new System.Drawing.Size(584, 42);
			this.diagnosisDevice.TabIndex = 0;
			// 
			// DiagnosisGui
			// 
			this.Name = "DiagnosisGui";
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.panelActionArea.ResumeLayout(false);
			this.panelActionArea.PerformLayout();
			this.panelDiagnosisContent.ResumeLayout(false);
			this.panelDiagnosisContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagnosisDevice)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion

		/// <summary>
		/// Created in InitializeComponent, and also used as the message area's BlendControl.
		/// </summary>
		private IdentificationAreaOnline identificationAreaOnline;
  }
}
