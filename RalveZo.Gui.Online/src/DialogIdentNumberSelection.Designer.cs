namespace RalveZo.Gui.Online
{
	partial class DialogIdentNumberSelection
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Initializes the component.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.comboboxIdentNumber = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.messageareaRebootHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
            this.seperator = new PrireLin.Components.GUI.NativeControls.Seperator();
            this.sessionControlButtonCancel = new PrireLin.Frameworks.GUIBase.StandardControls.SessionControlButton();
            this.sessionControlButtonOk = new PrireLin.Frameworks.GUIBase.StandardControls.SessionControlButton();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxIdentNumber)).BeginInit();
            this.seperator.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboboxIdentNumber
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.comboboxIdentNumber, true);
            this.comboboxIdentNumber.AutoSize = true;
            this.comboboxIdentNumber.ComboboxOptions.Size = new System.Drawing.Size(291, 21);
            this.comboboxIdentNumber.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.IDENT_NUMBER_SELECTOR");
            this.comboboxIdentNumber.DataPathValid = true;
            this.comboboxIdentNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxIdentNumber.Location = new System.Drawing.Point(8, 8);
            this.comboboxIdentNumber.Name = "comboboxIdentNumber";
            this.comboboxIdentNumber.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 16);
            this.comboboxIdentNumber.Size = new System.Drawing.Size(473, 37);
            this.comboboxIdentNumber.TabIndex = 0;
            // 
            // messageareaRebootHint
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.messageareaRebootHint, true);
            this.messageareaRebootHint.AutoSize = true;
            this.messageareaRebootHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
            this.messageareaRebootHint.DefaultMessageLayout = PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.Horizontal;
            this.messageareaRebootHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaRebootHint.Location = new System.Drawing.Point(8, 45);
            this.messageareaRebootHint.Name = "messageareaRebootHint";
            this.messageareaRebootHint.Padding = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.messageareaRebootHint.Size = new System.Drawing.Size(473, 16);
            this.messageareaRebootHint.TabIndex = 1;
            // 
            // seperator
            // 
            this.seperator.AutoSize = true;
            this.seperator.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
            this.seperator.Controls.Add(this.sessionControlButtonCancel);
            this.seperator.Controls.Add(this.sessionControlButtonOk);
            this.seperator.Dock = System.Windows.Forms.DockStyle.Top;
            this.seperator.Location = new System.Drawing.Point(8, 61);
            this.seperator.Name = "seperator";
            this.seperator.Size = new System.Drawing.Size(473, 31);
            this.seperator.TabIndex = 2;
            // 
            // sessionControlButtonCancel
            // 
            this.sessionControlButtonCancel.AutoSize = true;
            this.sessionControlButtonCancel.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
            this.sessionControlButtonCancel.Enabled = false;
            this.sessionControlButtonCancel.Location = new System.Drawing.Point(373, 8);
            this.sessionControlButtonCancel.Name = "sessionControlButtonCancel";
            this.sessionControlButtonCancel.SessionControlType = PrireLin.Frameworks.GUIBase.SessionAction.Cancel;
            this.sessionControlButtonCancel.Size = new System.Drawing.Size(100, 23);
            this.sessionControlButtonCancel.TabIndex = 1;
            this.sessionControlButtonCancel.Text = "Cancel";
            this.sessionControlButtonCancel.UseVisualStyleBackColor = true;
            this.sessionControlButtonCancel.Click += new System.EventHandler(this.sessionControlButtonCancel_Click);
            // 
            // sessionControlButtonOk
            // 
            this.sessionControlButtonOk.AutoSize = true;
            this.sessionControlButtonOk.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
            this.sessionControlButtonOk.Enabled = false;
            this.sessionControlButtonOk.Location = new System.Drawing.Point(267, 8);
            this.sessionControlButtonOk.Name = "sessionControlButtonOk";
            this.sessionControlButtonOk.SessionControlType = PrireLin.Frameworks.GUIBase.SessionAction.Ok;
            this.sessionControlButtonOk.Size = new System.Drawing.Size(100, 23);
            this.sessionControlButtonOk.TabIndex = 0;
            this.sessionControlButtonOk.Text = "OK";
            this.sessionControlButtonOk.UseVisualStyleBackColor = true;
            this.sessionControlButtonOk.Click += new System.EventHandler(this.sessionControlButtonOk_Click);
            // 
            // DialogIdentNumberSelection
            // 
            this.AutoSize = true;
            this.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
            this.Controls.Add(this.seperator);
            this.Controls.Add(this.messageareaRebootHint);
            this.Controls.Add(this.comboboxIdentNumber);
            this.Name = "DialogIdentNumberSelection";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(489, 157);
            ((System.ComponentModel.ISupportInitialize)(this.comboboxIdentNumber)).EndInit();
            this.seperator.ResumeLayout(false);
            this.seperator.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxIdentNumber;
		private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaRebootHint;
		private PrireLin.Components.GUI.NativeControls.Seperator seperator;
		private PrireLin.Frameworks.GUIBase.StandardControls.SessionControlButton sessionControlButtonCancel;
		private PrireLin.Frameworks.GUIBase.StandardControls.SessionControlButton sessionControlButtonOk;
	}
}
