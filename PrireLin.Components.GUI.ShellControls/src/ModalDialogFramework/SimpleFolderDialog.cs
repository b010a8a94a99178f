/*
 * Hosts a folder picker built on a shell folder view and driven by a FolderBrowserDialog assigned
 * through FolderDialog, which supplies the title, root folder, new-folder button visibility and
 * preset path, and receives the chosen path. Each selection in the view runs
 * shellFolderView_AfterSelect, which fills the text box and keeps currentPIDL plus a stack of
 * earlier PIDL copies. Back pops that stack and reselects, with performingBackOperation telling
 * the handler not to push. OK validates the text box through PerformFolderCheckup and sets
 * DialogResult only when no error text was set. OnClosed frees the PIDL copies that remain.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using LogicNP.FolderViewControl;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// Imitates the folder browser inside the modal dialog framework; it keeps PIDL copies of past
	/// selections so that Back can return to them.
	/// </summary>
	[ToolboxItem(false)]
	internal class SimpleFolderDialog : ImitatedCommonDialog
	{
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.PictureBox imageWarning;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label label1;
		private ImageOfficeXpButton buttonNavigateBack;
		private ImageOfficeXpButton buttonNavigateUp;
		private ImageOfficeXpButton buttonCreateFolder;
		private Seperator seperatorActionArea;
		private System.Windows.Forms.TextBox textboxFolder;
		private AdvancedFolderView shellFolderView;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Holds PIDL copies owned by this dialog; each is freed when popped by Back or when the
		/// dialog closes.
		/// </summary>
		Stack	folderStack = new Stack(20);
		/// <summary>
		/// Copy of the selected node's PIDL; it stays null until the first AfterSelect, which is
		/// how the handler tells the first selection apart from later ones.
		/// </summary>
		PIDL	currentPIDL = null;
		/// <summary>
		/// True while Back reselects a folder, so that AfterSelect frees the folder being left
		/// instead of pushing it back onto the history.
		/// </summary>
		bool	performingBackOperation = false;

		/// <summary>
		/// InitializeComponent attaches the AfterSelect handler before the starting node is
		/// selected, so a selection raised here already goes through that handler.
		/// </summary>
		public SimpleFolderDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize
			//
			shellFolderView.SelectNode(DialogStartFolder.NetworkFileServer + @"R@?>AD/ecmPmbh@FZV3-c1LlZVunUFTtcFTvbBrDdVLlcx@EbVHFKl/lZV3-c1LlZVv>ZFSrcFTtcFTvbB/jdVLlcx3gb1.>g13pPLbBNyBQPG/vNwmlS*/`C@Tv52x3G5o0XUb/i5ERKWrOqjQLYhREWxGqZNDR", false, false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SimpleFolderDialog));
			this.labelError = new System.Windows.Forms.Label();
			this.imageWarning = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.textboxFolder = new System.Windows.Forms.TextBox();
			this.buttonNavigateBack = new ImageOfficeXpButton();
			this.buttonNavigateUp = new ImageOfficeXpButton();
			this.buttonCreateFolder = new ImageOfficeXpButton();
			this.label1 = new System.Windows.Forms.Label();
			this.seperatorActionArea = new Seperator();
			this.shellFolderView = new PrireLin.Components.GUI.ShellControls.AdvancedFolderView();
			this.seperatorActionArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelError
			// 
			this.labelError.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.labelError.Location = new System.Drawing.Point(32, 2);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(272, 46);
			this.labelError.TabIndex = 2;
			this.labelError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelError.TextChanged += new System.EventHandler(this.labelError_TextChanged);
			// 
			// imageWarning
			// 
			this.imageWarning.Image = ((System.Drawing.Image)(resources.GetObject("imageWarning.Image")));
			this.imageWarning.Location = new System.Drawing.Point(4, 12);
			this.imageWarning.Name = "imageWarning";
			this.imageWarning.Size = new System.Drawing.Size(24, 24);
			this.imageWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.imageWarning.TabIndex = 6;
			this.imageWarning.TabStop = false;
			this.imageWarning.Visible = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(416, 12);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(96, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOk.Location = new System.Drawing.Point(312, 12);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(96, 24);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// textboxFolder
			// 
			this.textboxFolder.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.textboxFolder.Location = new System.Drawing.Point(96, 288);
			this.textboxFolder.Name = "textboxFolder";
			this.textboxFolder.Size = new System.Drawing.Size(416, 20);
			this.textboxFolder.TabIndex = 5;
			this.textboxFolder.Text = "";
			// 
			// buttonNavigateBack
			// 
			this.buttonNavigateBack.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonNavigateBack.DrawFocusRectangle = true;
			this.buttonNavigateBack.Enabled = false;
			this.buttonNavigateBack.Image = ((System.Drawing.Image)(resources.GetObject("buttonNavigateBack.Image")));
			this.buttonNavigateBack.Location = new System.Drawing.Point(424, 1);
			this.buttonNavigateBack.Name = "buttonNavigateBack";
			this.buttonNavigateBack.Size = new System.Drawing.Size(22, 22);
			this.buttonNavigateBack.TabIndex = 1;
			this.tooltipProxy.SetTooltipText(this.buttonNavigateBack, "Navigate to previous folder");
			this.buttonNavigateBack.Click += new System.EventHandler(this.buttonNavigateBack_Click);
			// 
			// buttonNavigateUp
			// 
			this.buttonNavigateUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonNavigateUp.DrawFocusRectangle = true;
			this.buttonNavigateUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonNavigateUp.Image")));
			this.buttonNavigateUp.Location = new System.Drawing.Point(448, 1);
			this.buttonNavigateUp.Name = "buttonNavigateUp";
			this.buttonNavigateUp.Size = new System.Drawing.Size(22, 22);
			this.buttonNavigateUp.TabIndex = 2;
			this.tooltipProxy.SetTooltipText(this.buttonNavigateUp, "Navigate up");
			this.buttonNavigateUp.Click += new System.EventHandler(this.buttonNavigateUp_Click);
			// 
			// buttonCreateFolder
			// 
			this.buttonCreateFolder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCreateFolder.DrawFocusRectangle = true;
			this.buttonCreateFolder.Image = ((System.Drawing.Image)(resources.GetObject("buttonCreateFolder.Image")));
			this.buttonCreateFolder.Location = new System.Drawing.Point(488, 1);
			this.buttonCreateFolder.Name = "buttonCreateFolder";
			this.buttonCreateFolder.Size = new System.Drawing.Size(22, 22);
			this.buttonCreateFolder.TabIndex = 3;
			this.tooltipProxy.SetTooltipText(this.buttonCreateFolder, "Create new folder");
			this.buttonCreateFolder.Click += new System.EventHandler(this.buttonCreateFolder_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 288);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "Folder:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// seperatorActionArea
			// 
			this.seperatorActionArea.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.buttonCancel,
																							  this.buttonOk,
																							  this.imageWarning,
																							  this.labelError});
			this.seperatorActionArea.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.seperatorActionArea.Location = new System.Drawing.Point(0, 328);
			this.seperatorActionArea.Name = "seperatorActionArea";
			this.seperatorActionArea.Size = new System.Drawing.Size(520, 48);
			this.seperatorActionArea.TabIndex = 6;
			//
			// shellFolderView
			//
			this.shellFolderView.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			this.shellFolderView.Location = new System.Drawing.Point(8, 24);
			this.shellFolderView.Name = "shellFolderView";
			this.shellFolderView.ShowUIDialogs = false;
			this.shellFolderView.Size = new System.Drawing.Size(504, 248);
			this.shellFolderView.TabIndex = 0;
			this.shellFolderView.AfterSelect += new LogicNP.FolderViewControl.AfterSelectHandler(shellFolderView_AfterSelect);
			// 
			// SimpleFolderDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.shellFolderView);
			this.Controls.Add(this.seperatorActionArea);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCreateFolder);
			this.Controls.Add(this.buttonNavigateUp);
			this.Controls.Add(this.buttonNavigateBack);
			this.Controls.Add(this.textboxFolder);
			this.Name = "SimpleFolderDialog";
			this.Size = new System.Drawing.Size(520, 376);
			this.seperatorActionArea.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The getter casts the stored common dialog and yields null for any other type; the
		/// selection handler and the folder check read or write SelectedPath through it, so a
		/// FolderBrowserDialog should be assigned before use.
		/// </summary>
		public FolderBrowserDialog FolderDialog
		{
			get 
			{ 
				return assignedCommonDialog as FolderBrowserDialog;
			}
			set 
			{
				assignedCommonDialog = value;

				// The value must not be null; its Description becomes the dialog title.
				Title = value.Description;

				// The layout changes only when the button is to be hidden; assigning a dialog that
				// shows the button leaves the designed positions.
				if (value.ShowNewFolderButton == false)
				{
					buttonCreateFolder.Visible	= value.ShowNewFolderButton;

					// This closes the gap left by the hidden button, e.g. 488 - 448 = 40 moves Up
					// to 488 and Back from 424 to 464.
					int	offset = buttonCreateFolder.Left - buttonNavigateUp.Left;
					buttonNavigateUp.Left		+= offset;
					buttonNavigateBack.Left	+= offset;
				}

				// Each Environment.SpecialFolder handled below is mapped case by case to a
				// folder-view value.
				LogicNP.FolderViewControl.SpecialFolders	specialFolder;

				switch(value.RootFolder)
				{
					case Environment.SpecialFolder.ApplicationData:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.ApplicationData;
						break;
					}
					case Environment.SpecialFolder.CommonApplicationData:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.CommonApplicationData;
						break;
					}
					case Environment.SpecialFolder.CommonProgramFiles:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.CommonPrograms;
						break;
					}
					case Environment.SpecialFolder.Cookies:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Cookies;
						break;
					}
					case Environment.SpecialFolder.DesktopDirectory:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.DesktopDirectory;
						break;
					}
					case Environment.SpecialFolder.Favorites:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Favorites;
						break;
					}
					case Environment.SpecialFolder.History:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.History;
						break;
					}
					case Environment.SpecialFolder.InternetCache:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.InternetCache;
						break;
					}
					case Environment.SpecialFolder.LocalApplicationData:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.LocalApplicationData;
						break;
					}
					case Environment.SpecialFolder.MyMusic:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.MyMusic;
						break;
					}
					case Environment.SpecialFolder.MyPictures:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.MyPictures;
						break;
					}
					case Environment.SpecialFolder.Personal:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Personal;
						break;
					}
					case Environment.SpecialFolder.ProgramFiles:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.ProgramFiles;
						break;
					}
					case Environment.SpecialFolder.Programs:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Programs;
						break;
					}
					case Environment.SpecialFolder.Recent:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Recent;
						break;
					}
					case Environment.SpecialFolder.SendTo:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.SendTo;
						break;
					}
					case Environment.SpecialFolder.StartMenu:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.StartMenu;
						break;
					}
					case Environment.SpecialFolder.Startup:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Startup;
						break;
					}
					case Environment.SpecialFolder.System:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.System;
						break;
					}
					case Environment.SpecialFolder.Templates:
					{
						specialFolder	= LogicNP.FolderViewControl.SpecialFolders.Templates;
						break;
					}
					default:
					{
						// Any root folder without a mapping here falls back to value 0.
						specialFolder	= 0;
						break;
					}
				}
				shellFolderView.SetSpecialFolderAsRoot(specialFolder);
			}
		}
		#endregion

		protected internal override void PerformInitialLayout(Size maximumSize)
		{
			// An empty maximum means no limit; the size is only ever shrunk, e.g. 520x376 with
			// maximum 400x500 gives 400x376.
			if (maximumSize.IsEmpty == true)
				maximumSize	= new Size(int.MaxValue, int.MaxValue);

			// Each dimension is clamped on its own, so only the oversized one changes.
			Size	= new Size(Math.Min(Size.Width, maximumSize.Width), Math.Min(Size.Height, maximumSize.Height));
		}

		/// <summary>
		/// The caller must clear labelError first. A relative entry is resolved against the
		/// selected node, e.g. "sub" under "C:\data" gives "C:\data\sub". Any exception becomes one
		/// generic error.
		/// </summary>
		void PerformFolderCheckup()
		{
			// Stays null on the empty-text path, but that path always sets an error, so the null
			// is never written to SelectedPath.
			string	specifiedPath = null;

			try
			{
				if (textboxFolder.Text.Length == 0)
					labelError.Text	= "Error: No folder entered! Please enter a valid folder!";
				else
				{
					// Rooted input is used as typed, so SelectedNode is read only for relative
					// entries.
					if (System.IO.Path.IsPathRooted(textboxFolder.Text) == true)
						specifiedPath	= textboxFolder.Text;
					else
						specifiedPath	= System.IO.Path.Combine(shellFolderView.SelectedNode.Path, textboxFolder.Text);

					// Only existence is checked; a path naming a file fails here, because
					// Directory.Exists is false for files.
					if (System.IO.Directory.Exists(specifiedPath) == false)
						labelError.Text	= "Error: Specified folder does not exist! Please enter a valid folder!";
				}
			}
			catch
			{
				// Covers failures from the path calls, for example invalid characters, as well as
				// from reading SelectedNode.
				labelError.Text	= "Error: Invalid value entered!";
			}

			// SelectedPath is written only when no error was set.
			if (labelError.Text.Length == 0)
				FolderDialog.SelectedPath	= specifiedPath;
		}

		private void buttonNavigateBack_Click(object sender, System.EventArgs e)
		{
			// Back is enabled only while the history holds entries.
			if (folderStack.Count == 0)
			{
				// Debug.Fail reports only in debug builds; in release builds the click just
				// returns.
				System.Diagnostics.Debug.Fail("Back-button should not have been enabled!");
				return;
			}

			performingBackOperation	= true;

			try
			{
				PIDL	poppedPIDL = (PIDL)folderStack.Pop();
				// This selection runs the AfterSelect handler with the flag set, so the folder
				// being left is freed rather than pushed.
				shellFolderView.SelectNode(poppedPIDL, true);
				// The handler has stored its own copy of the new selection, so the popped PIDL is
				// no longer needed.
				shellFolderView.Utilities.PIDLFree(poppedPIDL);

				// Back turns off once the last entry has been popped; the next ordinary selection
				// turns it on again.
				buttonNavigateBack.Enabled	= (folderStack.Count > 0);
			}
			finally
			{
				// Reset even on failure, so later user selections are still recorded in the
				// history.
				performingBackOperation		= false;
			}
		}

		private void buttonNavigateUp_Click(object sender, System.EventArgs e)
		{
			// If this changes the selection, the handler pushes the folder being left, so Back can
			// return to it.
			shellFolderView.GoUp();
		}

		private void buttonCreateFolder_Click(object sender, System.EventArgs e)
		{
			// A selection change caused by the new folder is recorded in the history like any
			// other.
			shellFolderView.CreateNewFolder(true);
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Clearing also hides the warning icon and makes the check below see only this
			// attempt's errors.
			labelError.Text		= string.Empty;
			// Validation reports only through labelError, so its text is the success test below.
			PerformFolderCheckup();
			if (labelError.Text.Length != 0)
				return;

			// Cancel needs no handler, because its DialogResult is preset in InitializeComponent.
			DialogResult		= DialogResult.OK;
		}

		private void labelError_TextChanged(object sender, System.EventArgs e)
		{
			// Any non-empty message shows the icon, and clearing the text hides it again.
			imageWarning.Visible	= (labelError.Text.Length > 0);
		}

		private void shellFolderView_AfterSelect(object sender, FolderViewEventArgs e)
		{
			// Nodes outside the file system have no path to show, so the text box is cleared.
			if ((shellFolderView.SelectedNode.GetAttributes(LogicNP.FolderViewControl.NodeAttributes.SFGAO_FILESYSTEM) & LogicNP.FolderViewControl.NodeAttributes.SFGAO_FILESYSTEM) != 0)
				textboxFolder.Text	= shellFolderView.SelectedNode.Path;
			else
				textboxFolder.Text	= string.Empty;

			// The first selection starts the history without a push. The preset path is applied
			// once, with the handler detached so that this nested selection doesn't re-enter.
			if (currentPIDL == null)
			{
				// SelectedPath acts as a start folder only here, before any history exists.
				if ((FolderDialog.SelectedPath != null) && (FolderDialog.SelectedPath.Length > 0))
				{
					shellFolderView.AfterSelect -= new AfterSelectHandler(shellFolderView_AfterSelect);
					shellFolderView.SelectNode(FolderDialog.SelectedPath, true, true);
					shellFolderView.AfterSelect += new AfterSelectHandler(shellFolderView_AfterSelect);
				}
				// Copied after the preset selection, so when a preset path was given the first
				// history entry is that folder.
				currentPIDL	= shellFolderView.Utilities.PIDLCopy(shellFolderView.SelectedNode.Pidl);
				return;
			}

			// Example: selecting A, then B, then C leaves the stack as A, B with C current; Back
			// then pops B, frees C and makes B current.
			if (performingBackOperation == false)
			{
				// The stack takes ownership of the previous PIDL.
				folderStack.Push(currentPIDL);
				buttonNavigateBack.Enabled	= true;
			}
			else
				shellFolderView.Utilities.PIDLFree(currentPIDL);
			
			// Every call ends with currentPIDL holding a fresh copy of the new selection, which
			// the next selection pushes or frees and OnClosed frees.
			currentPIDL						= shellFolderView.Utilities.PIDLCopy(shellFolderView.SelectedNode.Pidl);
		}

		protected internal override void OnClosed(EventArgs e)
		{
 			base.OnClosed (e);

			// Frees every PIDL copy still owned by the dialog.
			if (currentPIDL != null)
				shellFolderView.Utilities.PIDLFree(currentPIDL);

			// Pops until the stack is empty, so each remaining entry is freed once and the stack
			// ends empty.
			while(folderStack.Count > 0)
			{
				PIDL	poppedPIDL = (PIDL)folderStack.Pop();
				shellFolderView.Utilities.PIDLFree(poppedPIDL);
			}
		}
	}
}
