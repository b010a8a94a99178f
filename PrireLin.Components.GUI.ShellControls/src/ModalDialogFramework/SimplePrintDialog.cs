/*
 * A simplified print dialog that is hosted as an imitated common dialog and edits the settings of
 * a WinForms PrintDialog. Assigning the PrintDialog property fills the printer list and copies the
 * page range, copy count and orientation into the controls. Selecting a printer writes its name
 * into the printer settings and rebuilds the paper-size list. The OK handler writes every choice
 * back and sets the dialog result. The handlers read PrintDialog, so it must be assigned before
 * the dialog is used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework {
	/// <summary>
	/// It is kept out of the designer toolbox, and the constructor is internal, so instances come
	/// only from code in this assembly.
	/// </summary>
	[ToolboxItem(false)]
	public class SimplePrintDialog: ImitatedCommonDialog {
	    #region Embedded types
	    /// <summary>
	    /// Wraps a PaperSize so that the combo box shows its PaperName while the OK handler can
	    /// still take the whole PaperSize object back from the selected item.
	    /// </summary>
	    private class PaperSizeComboboxItem {
	        private PaperSize assignedPaperSize;
	        
	        public PaperSize AssignedPaperSize {
	            get {
	                return assignedPaperSize;
	            }
	        }
	        
	        public PaperSizeComboboxItem(PaperSize paperSize) {
	            assignedPaperSize = paperSize;
	        }
	        
	        public override string ToString() {
	            return assignedPaperSize.PaperName;
	        }
	    }
	    #endregion
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ComboBox comboPrinter;
		private PrireLin.Components.GUI.NativeControls.Seperator seperatorActionArea;
		/// <summary>
		/// When a document is attached, its default page settings win; otherwise the printer's
		/// defaults are used. The OK handler writes orientation and paper size into whichever
		/// object this returns.
		/// </summary>
		private PageSettings CurrentPageSettings {
		    get {
		        if (PrintDialog.Document != null)
		            return PrintDialog.Document.DefaultPageSettings;
		        else
		            return PrintDialog.PrinterSettings.DefaultPageSettings;
		    }
		}
		public PrintDialog PrintDialog {
		    get {
		        return assignedCommonDialog as PrintDialog;
		    }
		    set {
		        assignedCommonDialog = value;
		        comboPrinter.Items.Clear();
		        // With no printers installed, only a placeholder entry is added, nothing is
		        // selected, and every group plus OK is disabled, so the paper list is never
		        // filled.
		        if (PrinterSettings.InstalledPrinters.Count == 0) {
    		        comboPrinter.Items.Add("No printers found...");
		            groupPrinter.Enabled = false;
		            groupOrientation.Enabled = false;
		            groupPaperSize.Enabled = false;
		            groupCopyCount.Enabled = false;
		            groupPages.Enabled = false;
		            buttonOk.Enabled = false;
		        } else {
		            groupPrinter.Enabled = true;
		            groupOrientation.Enabled = true;
		            groupPaperSize.Enabled = true;
		            groupCopyCount.Enabled = true;
		            groupPages.Enabled = true;
		            buttonOk.Enabled = true;
		            int selectedPrinterIndex = -1;
    		        for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++) {
    		            if (PrinterSettings.InstalledPrinters[i] == value.PrinterSettings.PrinterName) {
    		                // Items.Add returns the new index, and selecting that entry below
    		                // fires comboPrinter_SelectedIndexChanged, which fills the paper list.
    		                // If the configured printer is not installed, nothing is selected.
    		                selectedPrinterIndex = comboPrinter.Items.Add(PrinterSettings.InstalledPrinters[i].ToString());
    		            } else {
    			            comboPrinter.Items.Add(PrinterSettings.InstalledPrinters[i].ToString());
    			        }
    		        }
    		        if (selectedPrinterIndex >= 0) {
    			        comboPrinter.SelectedIndex = selectedPrinterIndex;
    		        }
		            // The validate handlers are unhooked before Minimum, Maximum and Value are
		            // assigned, because those assignments would otherwise check the Range button
		            // and clamp the values. They are hooked again only when some pages are
		            // allowed.
		            textboxPageFrom.LostFocus -= new EventHandler(textboxPageFrom_Validate);
		            textboxPageFrom.ValueChanged -= new EventHandler(textboxPageFrom_Validate);
		            textboxPageTo.LostFocus -= new EventHandler(textboxPageTo_Validate);
		            textboxPageTo.ValueChanged -= new EventHandler(textboxPageTo_Validate);
		            if (value.AllowSomePages) {
    		            textboxPageFrom.Minimum = value.PrinterSettings.MinimumPage;
    		            textboxPageFrom.Maximum = value.PrinterSettings.MaximumPage;
    		            textboxPageTo.Minimum = value.PrinterSettings.MinimumPage;
    		            textboxPageTo.Maximum = value.PrinterSettings.MaximumPage;
    		            textboxPageFrom.Value = value.PrinterSettings.FromPage;
    		            textboxPageTo.Value = value.PrinterSettings.ToPage;
		                textboxPageFrom.LostFocus += new EventHandler(textboxPageFrom_Validate);
		                textboxPageFrom.ValueChanged += new EventHandler(textboxPageFrom_Validate);
		                textboxPageTo.LostFocus += new EventHandler(textboxPageTo_Validate);
		                textboxPageTo.ValueChanged += new EventHandler(textboxPageTo_Validate);
    		            // All is checked either when the range is AllPages or when it spans every
    		            // page. For example, MinimumPage 1, MaximumPage 10, FromPage 1 and ToPage
    		            // 10 give All even when the range is SomePages.
    		            radiobuttonPagesAll.Checked = (value.PrinterSettings.PrintRange == PrintRange.AllPages) ||
    		                ((value.PrinterSettings.FromPage == value.PrinterSettings.MinimumPage) && (value.PrinterSettings.ToPage == value.PrinterSettings.MaximumPage));
    		            radiobuttonPagesSpecific.Checked = !radiobuttonPagesAll.Checked;
		            } else {
    		            radiobuttonPagesAll.Checked = true;
		            }
		            radiobuttonPagesSpecific.Enabled = value.AllowSomePages;
		            labelFromPage.Enabled = value.AllowSomePages;
		            labelPageTo.Enabled = value.AllowSomePages;
		            textboxPageFrom.Enabled = value.AllowSomePages;
		            textboxPageTo.Enabled = value.AllowSomePages;
		            // Clamps the copy count into the box's range. With the designer Minimum of 1
		            // and the default Maximum of 100, a count of 0 shows as 1 and a count of 250
		            // shows as 100.
		            textboxCopies.Value = Math.Max(textboxCopies.Minimum, Math.Min(textboxCopies.Maximum, value.PrinterSettings.Copies));
		            radiobuttonOrientationLandscape.Checked = CurrentPageSettings.Landscape;
		            radiobuttonOrientationPortrait.Checked = !radiobuttonOrientationLandscape.Checked;
		        }
		    }
		}

		private System.Windows.Forms.GroupBox groupOrientation;
		private System.Windows.Forms.GroupBox groupPrinter;
		private System.Windows.Forms.RadioButton radiobuttonOrientationPortrait;
		private System.Windows.Forms.RadioButton radiobuttonOrientationLandscape;
		private System.Windows.Forms.GroupBox groupPaperSize;
		private System.Windows.Forms.GroupBox groupCopyCount;
		private System.Windows.Forms.ComboBox comboboxPaperSize;
		private System.Windows.Forms.NumericUpDown textboxCopies;
		private System.Windows.Forms.GroupBox groupPages;
		private System.Windows.Forms.RadioButton radiobuttonPagesAll;
		private System.Windows.Forms.RadioButton radiobuttonPagesSpecific;
		private System.Windows.Forms.Label labelFromPage;
		private System.Windows.Forms.Label labelPageTo;
		private System.Windows.Forms.NumericUpDown textboxPageTo;
		private System.Windows.Forms.NumericUpDown textboxPageFrom;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.comboPrinter = new System.Windows.Forms.ComboBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.seperatorActionArea = new PrireLin.Components.GUI.NativeControls.Seperator();
			this.groupOrientation = new System.Windows.Forms.GroupBox();
			this.radiobuttonOrientationLandscape = new System.Windows.Forms.RadioButton();
			this.radiobuttonOrientationPortrait = new System.Windows.Forms.RadioButton();
			this.groupPrinter = new System.Windows.Forms.GroupBox();
			this.groupPaperSize = new System.Windows.Forms.GroupBox();
			this.comboboxPaperSize = new System.Windows.Forms.ComboBox();
			this.groupCopyCount = new System.Windows.Forms.GroupBox();
			this.textboxCopies = new System.Windows.Forms.NumericUpDown();
			this.groupPages = new System.Windows.Forms.GroupBox();
			this.textboxPageFrom = new System.Windows.Forms.NumericUpDown();
			this.textboxPageTo = new System.Windows.Forms.NumericUpDown();
			this.labelPageTo = new System.Windows.Forms.Label();
			this.labelFromPage = new System.Windows.Forms.Label();
			this.radiobuttonPagesSpecific = new System.Windows.Forms.RadioButton();
			this.radiobuttonPagesAll = new System.Windows.Forms.RadioButton();
			this.seperatorActionArea.SuspendLayout();
			this.groupOrientation.SuspendLayout();
			this.groupPrinter.SuspendLayout();
			this.groupPaperSize.SuspendLayout();
			this.groupCopyCount.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxCopies)).BeginInit();
			this.groupPages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxPageFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxPageTo)).BeginInit();
			this.SuspendLayout();
			// 
			// comboPrinter
			// 
			this.comboPrinter.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.comboPrinter.Location = new System.Drawing.Point(16, 24);
			this.comboPrinter.Name = "comboPrinter";
			this.comboPrinter.Size = new System.Drawing.Size(384, 21);
			this.comboPrinter.TabIndex = 0;
			this.comboPrinter.SelectedIndexChanged += new System.EventHandler(this.comboPrinter_SelectedIndexChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(320, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(96, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOk.Location = new System.Drawing.Point(216, 8);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(96, 24);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// seperatorActionArea
			// 
			this.seperatorActionArea.Controls.Add(this.buttonCancel);
			this.seperatorActionArea.Controls.Add(this.buttonOk);
			this.seperatorActionArea.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.seperatorActionArea.Location = new System.Drawing.Point(0, 264);
			this.seperatorActionArea.Name = "seperatorActionArea";
			this.seperatorActionArea.Size = new System.Drawing.Size(424, 40);
			this.seperatorActionArea.TabIndex = 4;
			// 
			// groupOrientation
			// 
			this.groupOrientation.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.radiobuttonOrientationLandscape,
																						   this.radiobuttonOrientationPortrait});
			this.groupOrientation.Location = new System.Drawing.Point(8, 168);
			this.groupOrientation.Name = "groupOrientation";
			this.groupOrientation.Size = new System.Drawing.Size(160, 80);
			this.groupOrientation.TabIndex = 1;
			this.groupOrientation.TabStop = false;
			this.groupOrientation.Text = "Orientation";
			// 
			// radiobuttonOrientationLandscape
			// 
			this.radiobuttonOrientationLandscape.Location = new System.Drawing.Point(16, 48);
			this.radiobuttonOrientationLandscape.Name = "radiobuttonOrientationLandscape";
			this.radiobuttonOrientationLandscape.TabIndex = 1;
			this.radiobuttonOrientationLandscape.Text = "Landscape";
			// 
			// radiobuttonOrientationPortrait
			// 
			this.radiobuttonOrientationPortrait.Location = new System.Drawing.Point(16, 24);
			this.radiobuttonOrientationPortrait.Name = "radiobuttonOrientationPortrait";
			this.radiobuttonOrientationPortrait.TabIndex = 0;
			this.radiobuttonOrientationPortrait.Text = "Portrait";
			// 
			// groupPrinter
			// 
			this.groupPrinter.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupPrinter.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.comboPrinter});
			this.groupPrinter.Location = new System.Drawing.Point(8, 8);
			this.groupPrinter.Name = "groupPrinter";
			this.groupPrinter.Size = new System.Drawing.Size(408, 64);
			this.groupPrinter.TabIndex = 0;
			this.groupPrinter.TabStop = false;
			this.groupPrinter.Text = "Printer";
			// 
			// groupPaperSize
			// 
			this.groupPaperSize.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.comboboxPaperSize});
			this.groupPaperSize.Location = new System.Drawing.Point(8, 88);
			this.groupPaperSize.Name = "groupPaperSize";
			this.groupPaperSize.Size = new System.Drawing.Size(160, 72);
			this.groupPaperSize.TabIndex = 2;
			this.groupPaperSize.TabStop = false;
			this.groupPaperSize.Text = "Paper Size";
			// 
			// comboboxPaperSize
			// 
			this.comboboxPaperSize.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.comboboxPaperSize.Location = new System.Drawing.Point(16, 32);
			this.comboboxPaperSize.Name = "comboboxPaperSize";
			this.comboboxPaperSize.Size = new System.Drawing.Size(128, 21);
			this.comboboxPaperSize.TabIndex = 0;
			// 
			// groupCopyCount
			// 
			this.groupCopyCount.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupCopyCount.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.textboxCopies});
			this.groupCopyCount.Location = new System.Drawing.Point(184, 192);
			this.groupCopyCount.Name = "groupCopyCount";
			this.groupCopyCount.Size = new System.Drawing.Size(232, 56);
			this.groupCopyCount.TabIndex = 3;
			this.groupCopyCount.TabStop = false;
			this.groupCopyCount.Text = "Copies";
			// 
			// textboxCopies
			// 
			this.textboxCopies.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textboxCopies.Location = new System.Drawing.Point(16, 24);
			this.textboxCopies.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.textboxCopies.Name = "textboxCopies";
			this.textboxCopies.Size = new System.Drawing.Size(200, 20);
			this.textboxCopies.TabIndex = 0;
			this.textboxCopies.Value = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			// 
			// groupPages
			// 
			this.groupPages.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupPages.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.textboxPageFrom,
																					 this.textboxPageTo,
																					 this.labelPageTo,
																					 this.labelFromPage,
																					 this.radiobuttonPagesSpecific,
																					 this.radiobuttonPagesAll});
			this.groupPages.Location = new System.Drawing.Point(184, 88);
			this.groupPages.Name = "groupPages";
			this.groupPages.Size = new System.Drawing.Size(232, 96);
			this.groupPages.TabIndex = 5;
			this.groupPages.TabStop = false;
			this.groupPages.Text = "Pages";
			// 
			// textboxPageFrom
			// 
			this.textboxPageFrom.Location = new System.Drawing.Point(80, 64);
			this.textboxPageFrom.Name = "textboxPageFrom";
			this.textboxPageFrom.Size = new System.Drawing.Size(48, 20);
			this.textboxPageFrom.TabIndex = 7;
			// 
			// textboxPageTo
			// 
			this.textboxPageTo.Location = new System.Drawing.Point(168, 64);
			this.textboxPageTo.Name = "textboxPageTo";
			this.textboxPageTo.Size = new System.Drawing.Size(48, 20);
			this.textboxPageTo.TabIndex = 6;
			// 
			// labelPageTo
			// 
			this.labelPageTo.AutoSize = true;
			this.labelPageTo.Location = new System.Drawing.Point(136, 64);
			this.labelPageTo.Name = "labelPageTo";
			this.labelPageTo.Size = new System.Drawing.Size(14, 16);
			this.labelPageTo.TabIndex = 4;
			this.labelPageTo.Text = "to";
			// 
			// labelFromPage
			// 
			this.labelFromPage.AutoSize = true;
			this.labelFromPage.Location = new System.Drawing.Point(40, 64);
			this.labelFromPage.Name = "labelFromPage";
			this.labelFromPage.Size = new System.Drawing.Size(27, 16);
			this.labelFromPage.TabIndex = 2;
			this.labelFromPage.Text = "from";
			// 
			// radiobuttonPagesSpecific
			// 
			this.radiobuttonPagesSpecific.Location = new System.Drawing.Point(16, 40);
			this.radiobuttonPagesSpecific.Name = "radiobuttonPagesSpecific";
			this.radiobuttonPagesSpecific.TabIndex = 1;
			this.radiobuttonPagesSpecific.Text = "Range:";
			// 
			// radiobuttonPagesAll
			// 
			this.radiobuttonPagesAll.Location = new System.Drawing.Point(16, 16);
			this.radiobuttonPagesAll.Name = "radiobuttonPagesAll";
			this.radiobuttonPagesAll.TabIndex = 0;
			this.radiobuttonPagesAll.Text = "All";
			// 
			// SimplePrintDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupPages,
																		  this.groupCopyCount,
																		  this.groupPaperSize,
																		  this.groupPrinter,
																		  this.groupOrientation,
																		  this.seperatorActionArea});
			this.Name = "SimplePrintDialog";
			this.Size = new System.Drawing.Size(424, 304);
			this.seperatorActionArea.ResumeLayout(false);
			this.groupOrientation.ResumeLayout(false);
			this.groupPrinter.ResumeLayout(false);
			this.groupPaperSize.ResumeLayout(false);
			this.groupCopyCount.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textboxCopies)).EndInit();
			this.groupPages.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textboxPageFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxPageTo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Constructors

		internal SimplePrintDialog() {
			InitializeComponent();
			// Sets the title
			this.Title = "Print";
		}
		
		/// <summary>
		/// An empty size means there is no limit. Otherwise each side shrinks to fit: a 424x304
		/// dialog with a maximum of 400x600 becomes 400x304.
		/// </summary>
		protected internal override void PerformInitialLayout(Size maximumSize) {
		    if (maximumSize.IsEmpty)
		        maximumSize = new Size(Int32.MaxValue, Int32.MaxValue);
		    this.Size = new Size(Math.Min(this.Size.Width, maximumSize.Width), Math.Min(this.Size.Height, maximumSize.Height));
		}
		
		#endregion
		#region Event handling
		/// <summary>
		/// The paper kind is captured before the list is rebuilt, taken from the selected item or
		/// else from the page settings. The printer name is set before PaperSizes is read, so the
		/// list reflects the new printer.
		/// </summary>
		private void comboPrinter_SelectedIndexChanged(object sender, System.EventArgs e) {
		    PaperKind currentPaperKind;
		    int selectedPaperIndex = -1;
		    if (comboboxPaperSize.SelectedIndex >= 0)
		        currentPaperKind = ((PaperSizeComboboxItem)comboboxPaperSize.SelectedItem).AssignedPaperSize.Kind;
		    else
		        currentPaperKind = CurrentPageSettings.PaperSize.Kind;
			PrintDialog.PrinterSettings.PrinterName = (string)comboPrinter.SelectedItem;
			if (groupPaperSize.Enabled) {
    			comboboxPaperSize.Items.Clear();
    			foreach (PaperSize paperSize in PrintDialog.PrinterSettings.PaperSizes) {
    			    int newIndex = comboboxPaperSize.Items.Add(new PaperSizeComboboxItem(paperSize));
    			    // If several sizes share that kind, the last one wins.
    			    if (paperSize.Kind == currentPaperKind)
    			        selectedPaperIndex = newIndex;
    			}
    			if (selectedPaperIndex >= 0)
    			    comboboxPaperSize.SelectedIndex = selectedPaperIndex;
    		}
		    // Falls back to the first paper size when the old kind is missing, and also when the
		    // group is disabled and the list was not rebuilt.
		    if ((selectedPaperIndex < 0) && (comboboxPaperSize.Items.Count > 0))
		        comboboxPaperSize.SelectedIndex = 0;
		}

		/// <summary>
		/// Editing either box selects Range. From is pulled down to To, so From 7 with To 5 becomes
		/// From 5.
		/// </summary>
		private void textboxPageFrom_Validate(object sender, System.EventArgs e) {
		    radiobuttonPagesSpecific.Checked = true;
		    if (textboxPageFrom.Value > textboxPageTo.Value)
		        textboxPageFrom.Value = textboxPageTo.Value;
		}

		/// <summary>
		/// This mirrors the From handler: To is raised to From, so To 3 with From 6 becomes To 6.
		/// </summary>
		private void textboxPageTo_Validate(object sender, System.EventArgs e) {
		    radiobuttonPagesSpecific.Checked = true;
		    if (textboxPageTo.Value < textboxPageFrom.Value)
		        textboxPageTo.Value = textboxPageFrom.Value;
		}
		
		private void buttonOk_Click(object sender, System.EventArgs e) {
		    // Convert.ToInt16 cannot overflow here, because the value is bounded by the box's
		    // Maximum.
		    PrintDialog.PrinterSettings.Copies = Convert.ToInt16(textboxCopies.Value);
		    if (radiobuttonPagesAll.Checked) {
    		    PrintDialog.PrinterSettings.PrintRange = PrintRange.AllPages;
    		    // All pages still sets From and To to the full range, so readers of FromPage and
    		    // ToPage see a consistent span.
    		    PrintDialog.PrinterSettings.FromPage = PrintDialog.PrinterSettings.MinimumPage;
    		    PrintDialog.PrinterSettings.ToPage = PrintDialog.PrinterSettings.MaximumPage;
    		} else {
    		    PrintDialog.PrinterSettings.PrintRange = PrintRange.SomePages;
    		    PrintDialog.PrinterSettings.FromPage = Convert.ToInt32(textboxPageFrom.Value);
    		    PrintDialog.PrinterSettings.ToPage = Convert.ToInt32(textboxPageTo.Value);
    		}
    		// With no document attached, the page settings are also copied into the printer's
    		// DEVMODE below, so that the printer settings carry the orientation and paper size.
    		PageSettings pageSettings = CurrentPageSettings;
    		pageSettings.Landscape = radiobuttonOrientationLandscape.Checked;
    		if (comboboxPaperSize.SelectedItem != null)
    		    pageSettings.PaperSize = ((PaperSizeComboboxItem)comboboxPaperSize.SelectedItem).AssignedPaperSize;
    		// Mono keeps one DefaultPageSettings per PrinterSettings and has no DEVMODE to copy it to.
    		if (PrintDialog.Document == null && Type.GetType("Mono.Runtime") == null) {
    		    // GetHdevmode allocates a new global handle. It is freed in the finally block, so
    		    // it is released even if the copy or SetHdevmode throws.
    		    IntPtr hdevmode = PrintDialog.PrinterSettings.GetHdevmode();
    		    try {
    		        pageSettings.CopyToHdevmode(hdevmode);
    		        PrintDialog.PrinterSettings.SetHdevmode(hdevmode);
    		    } finally {
    		        Marshal.FreeHGlobal(hdevmode);
    		    }
    		}
			// The result is set last, after every setting has been written.
			DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
