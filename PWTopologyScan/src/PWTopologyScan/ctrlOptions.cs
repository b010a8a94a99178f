/*
 * Edits two add-in settings with two radio-button groups and a Save button. OnControlInitialise
 * copies the add-in's current values into the buttons, and only when SourceObject is a clsPWAddin.
 * Save maps the buttons back to the enum values and assigns them to the same add-in.
 */
using System;
using System.Windows.Forms;
using PWBaseAddin.BaseControls;
using PWBaseAddin.TopologyScan.Interfaces;

namespace PWTopologyScan
{
	/// <summary>
	/// The scan options in the WinForms user interface (TopologyScanOptionsUserinterface without WPF): whether
	/// generic DTMs are used and which devices are the master configuration; Save writes them to the add-in
	/// (and so to the registry), as the WPF options (clsVMOptions) do.
	/// </summary>
	public class ctrlOptions : ctrlPWBaseAddinControl
	{
		private GroupBox frameGenericDtm;
		private RadioButton rdGenericDontUse;
		private RadioButton rdGenericUseIfAvailable;
		private RadioButton rdGenericUse;
		private GroupBox frameMasterConfiguration;
		private RadioButton rdMasterPlugged;
		private RadioButton rdMasterConfigured;
		private RadioButton rdMasterIgnore;
		private Button btSave;

		public ctrlOptions()
		{
			InitializeComponent();
			SetQuaneVelDescriptor("{0C3AA4F0-62A6-4D33-8B0E-7D0F5B1E6C21}", "");
			Caption = "Options";
		}

		/// <summary>
		/// Returns false when SourceObject is not a clsPWAddin, and then no radio button is set.
		/// </summary>
		protected override bool OnControlInitialise()
		{
			clsPWAddin addin = SourceObject as clsPWAddin;
			if (addin == null)
			{
				return false;
			}
			// Radio buttons in the same group box exclude each other, so one Checked per group
			// decides the choice. An enum value outside the three leaves every button in that
			// group unchecked.
			rdGenericDontUse.Checked = addin.UseGenericDTM == enumUseGenericDtm.DontUse;
			rdGenericUseIfAvailable.Checked = addin.UseGenericDTM == enumUseGenericDtm.UseIfAvailable;
			rdGenericUse.Checked = addin.UseGenericDTM == enumUseGenericDtm.Use;
			rdMasterPlugged.Checked = addin.MasterConfiguration == enumMasterConfiguration.UsePlugged;
			rdMasterConfigured.Checked = addin.MasterConfiguration == enumMasterConfiguration.UseConfigured;
			rdMasterIgnore.Checked = addin.MasterConfiguration == enumMasterConfiguration.Ignore;
			return true;
		}

		private void btSave_Click(object sender, EventArgs e)
		{
			clsPWAddin addin = SourceObject as clsPWAddin;
			if (addin == null)
			{
				return;
			}
			// DontUse wins, then Use. Anything else, including no button checked, saves
			// UseIfAvailable.
			addin.UseGenericDTM = rdGenericDontUse.Checked ? enumUseGenericDtm.DontUse : (rdGenericUse.Checked ? enumUseGenericDtm.Use : enumUseGenericDtm.UseIfAvailable);
			// The fallback here is UsePlugged, so an unchecked group saves UsePlugged.
			addin.MasterConfiguration = rdMasterConfigured.Checked ? enumMasterConfiguration.UseConfigured : (rdMasterIgnore.Checked ? enumMasterConfiguration.Ignore : enumMasterConfiguration.UsePlugged);
		}

		/// <summary>
		/// Places a radio button at a fixed left and width; the callers use tops of 20, 44 and 68,
		/// one row every 24 pixels.
		/// </summary>
		private static RadioButton Radio(string name, string text, int top)
		{
			return new RadioButton { Name = name, Text = text, Left = 12, Top = top, Width = 260 };
		}

		/// <summary>
		/// Docking handles the controls added last first, so adding Master configuration before
		/// Generic DTM puts the Generic DTM group at the very top.
		/// </summary>
		private void InitializeComponent()
		{
			frameGenericDtm = new GroupBox { Name = "frameGenericDtm", Text = "Generic DTM", Dock = DockStyle.Top, Height = 100 };
			rdGenericDontUse = Radio("rdGenericDontUse", "Don't use", 20);
			rdGenericUseIfAvailable = Radio("rdGenericUseIfAvailable", "Use if no dedicated DTM is available", 44);
			rdGenericUse = Radio("rdGenericUse", "Use", 68);
			frameGenericDtm.Controls.AddRange(new Control[] { rdGenericDontUse, rdGenericUseIfAvailable, rdGenericUse });
			frameMasterConfiguration = new GroupBox { Name = "frameMasterConfiguration", Text = "Master configuration", Dock = DockStyle.Top, Height = 100 };
			rdMasterPlugged = Radio("rdMasterPlugged", "Plugged devices", 20);
			rdMasterConfigured = Radio("rdMasterConfigured", "Configured devices", 44);
			rdMasterIgnore = Radio("rdMasterIgnore", "Ignore", 68);
			frameMasterConfiguration.Controls.AddRange(new Control[] { rdMasterPlugged, rdMasterConfigured, rdMasterIgnore });
			btSave = new Button { Name = "btSave", Text = "&Save", Dock = DockStyle.Bottom, Height = 24 };
			btSave.Click += btSave_Click;
			Controls.Add(frameMasterConfiguration);
			Controls.Add(frameGenericDtm);
			Controls.Add(btSave);
			((Control)this).Name = "ctrlOptions";
			Size = new System.Drawing.Size(300, 240);
		}
	}
}
