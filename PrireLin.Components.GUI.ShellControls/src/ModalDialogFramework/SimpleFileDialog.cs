/*
 * Provides a sizeable modal dialog, built on ImitatedCommonDialog, that stands in for a standard
 * FileDialog. The user browses folders in a shell file view, picks or types a filename and chooses
 * a filter, and the dialog writes the resulting path and filter index back into the assigned
 * FileDialog. Assigning the FileDialog property copies the title, start folder and filters, and
 * takes the first PIDL copy, which switches on the back history. After that, each folder change
 * pushes the previous PIDL onto folderStack, Back pops one, and OnClosed frees whatever is left.
 * OK runs PerformFileCheckup, which reports problems through labelError. For an existing file in a
 * SaveFileDialog with OverwritePrompt, it shows Yes/No buttons through SetDialogState instead.
 */
namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	using LogicNP.FileViewControl;
	using PrireLin.Components.GUI.NativeControls;
	using PrireLin.Components.GUI.ShellControls;



	/// <summary>
	/// Kept out of the designer toolbox; the dialog is created in code.
	/// </summary>
	[ToolboxItem(false)]
	internal class SimpleFileDialog : ImitatedCommonDialog {

		/// <summary>
		/// Builds the controls, then points the view and the combo box at paths formed by appending
		/// fixed suffixes to DialogStartFolder.NetworkFileServer. Both are replaced when the
		/// FileDialog property is assigned. Because currentPIDL is still null here, these folder
		/// changes never enter the back history.
		/// </summary>
		public SimpleFileDialog() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			string networkFileServer = DialogStartFolder.NetworkFileServer;
			string concatenatedString = networkFileServer +
				"R@?>AD/ecmPmbh@FZV3-c1LlZVunUFTtcFTvbBrDdVLlcx@EbVHFKl/lZV3-c1LlZVv>ZFSrcFTtcFTvbB/jdVLlcx3gb1.>1pgNQ3DAEPV(zXdrMIIcAAg2K2qal2EKzhThZXt^iH_M/JqEN@JqlXPkT*@.0dKC";

			// The view and the combo box receive different suffixes, so they start on different
			// paths.
			shellFileView.CurrentFolder = concatenatedString;

			concatenatedString = networkFileServer +
				"R@?>AD/ecmPmbh@FZV3-c1LlZVunUFTtcFTvbBrDdVLlcx@EbVHFKl/lZV3-c1LlZVv>ZFSrcFTtcFTvbB/jdVLlcx3gb1.>fSimpp_^9pAuLtAII`u5l4/TdYJ.ciXcLJn200c>PKWDScH08MU>9j/_04adVdwu";
			shellComboBox.SetPath(concatenatedString);

		}



		#region Clean Up Any Resources Being Used
		/// <summary>
		/// Frees the designer-created components before the base class cleans up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Designer Generated Code
		private Label labelError;
		private PictureBox imageWarning;
		private Button buttonYes;
		private Button buttonNo;
		private Label labelFileType;
		private ComboBox comboFilter;
		private Button buttonCancel;
		private Button buttonOk;
		private LogicNP.ShComboBoxControl.ShComboBox shellComboBox;
		private AdvancedFileView shellFileView;
		private Label label1;
		private ImageOfficeXpButton buttonNavigateBack;
		private ImageOfficeXpButton buttonNavigateUp;
		private ImageOfficeXpButton buttonCreateFolder;
		private ImageOfficeXpDropDownButton buttonFileViewStyle;
		private ContextMenu contextmenuFileViewStyle;
		private MenuItem menuitemShowSmallIcons;
		private MenuItem menuitemShowList;
		private MenuItem menuitemShowDetails;
		private MenuItem menuitemShowThumbnails;
		private MenuItem menuitemShowLargeIcons;
		private TextBox textboxFilename;
		private Seperator seperatorActionArea;
		private IContainer components;

		private void InitializeComponent() {
			components = new Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SimpleFileDialog));
			labelError = new Label();
			imageWarning = new PictureBox();
			buttonYes = new Button();
			buttonNo = new Button();
			comboFilter = new ComboBox();
			labelFileType = new Label();
			buttonCancel = new Button();
			buttonOk = new Button();
			shellComboBox = new LogicNP.ShComboBoxControl.ShComboBox();
			shellFileView = new AdvancedFileView(components);
			textboxFilename = new TextBox();
			buttonNavigateBack = new ImageOfficeXpButton();
			buttonNavigateUp = new ImageOfficeXpButton();
			buttonCreateFolder = new ImageOfficeXpButton();
			buttonFileViewStyle = new ImageOfficeXpDropDownButton();
			contextmenuFileViewStyle = new ContextMenu();
			menuitemShowLargeIcons = new MenuItem();
			menuitemShowSmallIcons = new MenuItem();
			menuitemShowList = new MenuItem();
			menuitemShowDetails = new MenuItem();
			menuitemShowThumbnails = new MenuItem();
			label1 = new Label();
			seperatorActionArea = new Seperator();
			seperatorActionArea.SuspendLayout();
			SuspendLayout();
			// 
			// labelError
			// 
			labelError.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelError.Location = new Point(32, 2);
			labelError.Name = "labelError";
			labelError.Size = new Size(272, 46);
			labelError.TabIndex = 4;
			labelError.TextAlign = ContentAlignment.MiddleLeft;
			labelError.TextChanged += new EventHandler(labelError_TextChanged);
			// 
			// imageWarning
			// 
			imageWarning.Image = (Image)resources.GetObject("imageWarning.Image");
			imageWarning.Location = new Point(4, 12);
			imageWarning.Name = "imageWarning";
			imageWarning.Size = new Size(24, 24);
			imageWarning.SizeMode = PictureBoxSizeMode.AutoSize;
			imageWarning.TabIndex = 6;
			imageWarning.TabStop = false;
			imageWarning.Visible = false;
			// 
			// buttonYes
			// 
			buttonYes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonYes.Location = new Point(312, 12);
			buttonYes.Name = "buttonYes";
			buttonYes.Size = new Size(96, 24);
			buttonYes.TabIndex = 2;
			buttonYes.Text = "Yes";
			buttonYes.Visible = false;
			buttonYes.Click += new EventHandler(buttonYes_Click);
			// 
			// buttonNo
			// 
			buttonNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonNo.Location = new Point(416, 12);
			buttonNo.Name = "buttonNo";
			buttonNo.Size = new Size(96, 24);
			buttonNo.TabIndex = 3;
			buttonNo.Text = "No";
			buttonNo.Visible = false;
			buttonNo.Click += new EventHandler(buttonNo_Click);
			// 
			// comboFilter
			// 
			comboFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			comboFilter.Location = new Point(96, 288);
			comboFilter.Name = "comboFilter";
			comboFilter.Size = new Size(416, 21);
			comboFilter.TabIndex = 9;
			comboFilter.SelectedIndexChanged += new EventHandler(comboFilter_SelectedIndexChanged);
			// 
			// labelFileType
			// 
			labelFileType.Location = new Point(8, 288);
			labelFileType.Name = "labelFileType";
			labelFileType.Size = new Size(72, 20);
			labelFileType.TabIndex = 8;
			labelFileType.Text = "Filetype:";
			labelFileType.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(416, 12);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(96, 24);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			// 
			// buttonOk
			// 
			buttonOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonOk.Location = new Point(312, 12);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(96, 24);
			buttonOk.TabIndex = 0;
			buttonOk.Text = "OK";
			buttonOk.Click += new EventHandler(buttonOk_Click);
			// 
			// shellComboBox
			// 
			shellComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			shellComboBox.FileView = shellFileView;
			shellComboBox.Location = new Point(8, 8);
			shellComboBox.Name = "shellComboBox";
			shellComboBox.Size = new Size(384, 22);
			shellComboBox.TabIndex = 0;
			// 
			// shellFileView
			// 
			shellFileView.AllowFileExecution = false;
			shellFileView.AllowMultipleSelection = false;
			shellFileView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			shellFileView.Location = new Point(8, 40);
			shellFileView.Name = "shellFileView";
			shellFileView.ShowUIDialogs = false;
			shellFileView.Size = new Size(504, 208);
			shellFileView.TabIndex = 5;
			shellFileView.ViewStyle = ViewStyles.LIST;
			shellFileView.CurrentFolderChanged += new CurrentFolderChangedEventHandler(shellFileView_CurrentFolderChanged);
			shellFileView.AfterSelectionChange += new AfterSelectionChangeEventHandler(shellFileView_AfterSelectionChange);
			shellFileView.ItemDblClick += new ItemDblClickEventHandler(shellFileView_ItemDblClick);
			// 
			// textboxFilename
			// 
			textboxFilename.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textboxFilename.Location = new Point(96, 264);
			textboxFilename.Name = "textboxFilename";
			textboxFilename.Size = new Size(416, 20);
			textboxFilename.TabIndex = 7;
			textboxFilename.Text = "";
			// 
			// buttonNavigateBack
			// 
			buttonNavigateBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonNavigateBack.DrawFocusRectangle = true;
			buttonNavigateBack.Enabled = false;
			buttonNavigateBack.Image = (Image)resources.GetObject("buttonNavigateBack.Image");
			buttonNavigateBack.Location = new Point(400, 8);
			buttonNavigateBack.Name = "buttonNavigateBack";
			buttonNavigateBack.Size = new Size(22, 22);
			buttonNavigateBack.TabIndex = 1;
			tooltipProxy.SetTooltipText(buttonNavigateBack, "Navigate to previous folder");
			buttonNavigateBack.Click += new EventHandler(buttonNavigateBack_Click);
			// 
			// buttonNavigateUp
			// 
			buttonNavigateUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonNavigateUp.DrawFocusRectangle = true;
			buttonNavigateUp.Image = (Image)resources.GetObject("buttonNavigateUp.Image");
			buttonNavigateUp.Location = new Point(424, 8);
			buttonNavigateUp.Name = "buttonNavigateUp";
			buttonNavigateUp.Size = new Size(22, 22);
			buttonNavigateUp.TabIndex = 2;
			tooltipProxy.SetTooltipText(buttonNavigateUp, "Navigate up");
			buttonNavigateUp.Click += new EventHandler(buttonNavigateUp_Click);
			// 
			// buttonCreateFolder
			// 
			buttonCreateFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCreateFolder.DrawFocusRectangle = true;
			buttonCreateFolder.Image = (Image)resources.GetObject("buttonCreateFolder.Image");
			buttonCreateFolder.Location = new Point(464, 8);
			buttonCreateFolder.Name = "buttonCreateFolder";
			buttonCreateFolder.Size = new Size(22, 22);
			buttonCreateFolder.TabIndex = 3;
			tooltipProxy.SetTooltipText(buttonCreateFolder, "Create new folder");
			buttonCreateFolder.Click += new EventHandler(buttonCreateFolder_Click);
			// 
			// buttonFileViewStyle
			// 
			buttonFileViewStyle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonFileViewStyle.DrawFocusRectangle = true;
			buttonFileViewStyle.DropDownMenu = contextmenuFileViewStyle;
			buttonFileViewStyle.Image = (Image)resources.GetObject("buttonFileViewStyle.Image");
			buttonFileViewStyle.Location = new Point(488, 8);
			buttonFileViewStyle.Name = "buttonFileViewStyle";
			buttonFileViewStyle.Size = new Size(22, 22);
			buttonFileViewStyle.TabIndex = 4;
			tooltipProxy.SetTooltipText(buttonFileViewStyle, "Change view style");
			// 
			// contextmenuFileViewStyle
			// 
			contextmenuFileViewStyle.MenuItems.AddRange(new MenuItem[] {
				menuitemShowLargeIcons,
				menuitemShowSmallIcons,
				menuitemShowList,
				menuitemShowDetails,
				menuitemShowThumbnails});
			// 
			// menuitemShowLargeIcons
			// 
			menuitemShowLargeIcons.Index = 0;
			menuitemShowLargeIcons.RadioCheck = true;
			menuitemShowLargeIcons.Text = "Large Icons";
			menuitemShowLargeIcons.Click += new EventHandler(menuitemShowLargeIcons_Click);
			// 
			// menuitemShowSmallIcons
			// 
			menuitemShowSmallIcons.Index = 1;
			menuitemShowSmallIcons.RadioCheck = true;
			menuitemShowSmallIcons.Text = "Small Icons";
			menuitemShowSmallIcons.Click += new EventHandler(menuitemShowSmallIcons_Click);
			// 
			// menuitemShowList
			// 
			menuitemShowList.Checked = true;
			menuitemShowList.Index = 2;
			menuitemShowList.RadioCheck = true;
			menuitemShowList.Text = "List";
			menuitemShowList.Click += new EventHandler(menuitemShowList_Click);
			// 
			// menuitemShowDetails
			// 
			menuitemShowDetails.Index = 3;
			menuitemShowDetails.RadioCheck = true;
			menuitemShowDetails.Text = "Details";
			menuitemShowDetails.Click += new EventHandler(menuitemShowDetails_Click);
			// 
			// menuitemShowThumbnails
			// 
			menuitemShowThumbnails.Index = 4;
			menuitemShowThumbnails.RadioCheck = true;
			menuitemShowThumbnails.Text = "Thumbnails";
			menuitemShowThumbnails.Click += new EventHandler(menuitemShowThumbnails_Click);
			// 
			// label1
			// 
			label1.Location = new Point(8, 264);
			label1.Name = "label1";
			label1.Size = new Size(54, 20);
			label1.TabIndex = 6;
			label1.Text = "Filename:";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// seperatorActionArea
			// 
			seperatorActionArea.Controls.Add(buttonNo);
			seperatorActionArea.Controls.Add(buttonYes);
			seperatorActionArea.Controls.Add(buttonCancel);
			seperatorActionArea.Controls.Add(buttonOk);
			seperatorActionArea.Controls.Add(imageWarning);
			seperatorActionArea.Controls.Add(labelError);
			seperatorActionArea.Dock = DockStyle.Bottom;
			seperatorActionArea.Location = new Point(0, 328);
			seperatorActionArea.Name = "seperatorActionArea";
			seperatorActionArea.Size = new Size(520, 48);
			seperatorActionArea.TabIndex = 10;
			// 
			// SimpleFileDialog
			// 
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			Controls.Add(seperatorActionArea);
			Controls.Add(label1);
			Controls.Add(buttonFileViewStyle);
			Controls.Add(buttonCreateFolder);
			Controls.Add(buttonNavigateUp);
			Controls.Add(buttonNavigateBack);
			Controls.Add(textboxFilename);
			Controls.Add(shellFileView);
			Controls.Add(shellComboBox);
			Controls.Add(labelFileType);
			Controls.Add(comboFilter);
			Name = "SimpleFileDialog";
			Size = new Size(520, 376);
			seperatorActionArea.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion Designer Generated Code


		#region Custom Member Variables
		/// <summary>
		/// Maps each label shown in comboFilter to its pattern, so the selected text can be used as
		/// the key.
		/// </summary>
		Hashtable filterValues = new Hashtable();
		/// <summary>
		/// 1-based, matching FileDialog.FilterIndex; starts at the first filter.
		/// </summary>
		int filterIndex = 1;
		/// <summary>
		/// Holds PIDL copies owned by the dialog, newest on top; 20 is only the initial capacity.
		/// </summary>
		Stack folderStack = new Stack(20);
		#endregion Custom Member Variables
		#region Custom Properties
		/// <summary>
		/// Lets the host resize the dialog, and the anchored controls stretch with it.
		/// </summary>
		protected internal override bool IsSizeable { get { return true; } }

		public FileDialog FileDialog {
			get { return assignedCommonDialog as FileDialog; }
			set {
				assignedCommonDialog = value;

				Title = value.Title;

				// An empty or null InitialDirectory falls back to the user's Personal special
				// folder.
				if (value.InitialDirectory != null && value.InitialDirectory.Length > 0) {
					shellFileView.CurrentFolder = value.InitialDirectory;
					shellComboBox.SetPath(value.InitialDirectory);
				} else {
					shellFileView.CurrentPIDL =
						shellFileView.Utilities.GetSpecialFolderPIDL(SpecialFolders.Personal);
					// The combo box takes its own PIDL type, built from the view's raw item list.
					shellComboBox.SetPidl(new LogicNP.ShComboBoxControl.PIDL(shellFileView.CurrentPIDL.LPI));
				}

				// This copy is owned by the dialog. Later it is either pushed onto folderStack or
				// freed, and whatever is left is freed in OnClosed.
				currentPIDL = shellFileView.Utilities.PIDLCopy(shellFileView.CurrentPIDL);

				comboFilter.Items.Clear();

				// Filter is read as "label|pattern" pairs. "Text|*.txt|All|*.*" gives two entries,
				// and an odd trailing part is ignored. A repeated label makes Hashtable.Add throw.
				string[] allFilters = value.Filter.Split('|');
				if (allFilters.Length >= 2) {
					for (int i = 0; i < allFilters.Length / 2; i++) {
						filterValues.Add(allFilters[i * 2], allFilters[i * 2 + 1]);
						comboFilter.Items.Add(allFilters[i * 2]);
					}
				}

				// With no usable pairs, one catch-all entry is used so the combo box is never
				// empty.
				if (filterValues.Count == 0) {
					filterValues.Add("All Files (*.*)", "*.*");
					comboFilter.Items.Add("All Files (*.*)");
				}

				//no we try to use the file dialogs FilterIndex
				if(value.FilterIndex >=1 && value.FilterIndex <= filterValues.Count)
				{
					// An out-of-range index keeps the previous value. For example, FilterIndex 3
					// with two pairs leaves 1, so the first entry is selected.
					filterIndex = value.FilterIndex;
				}
				// This fires comboFilter_SelectedIndexChanged, which applies the pattern to the
				// view.
				comboFilter.SelectedIndex = filterIndex-1;
			}
		}
		#endregion Custom Properties
		#region Custom Member Functions
		/// <summary>
		/// Shrinks the designed size to fit the limit but never enlarges it. For example, 520x376
		/// with a maximum of 400x600 gives 400x376.
		/// </summary>
		override protected internal void PerformInitialLayout(Size maximumSize) {
			// An empty size means no limit.
			if (maximumSize.IsEmpty) {
				maximumSize = new Size(int.MaxValue, int.MaxValue);
			}
			Size = new Size(Math.Min(Size.Width, maximumSize.Width), Math.Min(Size.Height, maximumSize.Height));
		}

		/// <summary>
		/// Last path built by PerformFileCheckup, including any added extension.
		/// </summary>
		string file;
		/// <summary>
		/// The result is reported through labelError.Text. Empty means success, so callers must
		/// clear it first. The file field keeps the final path for buttonYes_Click.
		/// </summary>
		void PerformFileCheckup() {
			var fileDialog = FileDialog;
			file = null;

			try {
				if (textboxFilename.Text.Length == 0) {
					labelError.Text = "Error: No filename entered! Please enter a valid filename!";
				} else {
					if (Path.IsPathRooted(textboxFilename.Text)) {
						file = textboxFilename.Text;
					} else {
						// A relative name is joined to the view's folder. For example, folder
						// C:\Docs and "a.txt" give C:\Docs\a.txt.
						file = Path.Combine(shellFileView.CurrentFolder, textboxFilename.Text);
					}


					string dir = Path.GetDirectoryName(file);
					string fileName = Path.GetFileName(file);

					// A bare root such as "C:\" gives a null directory.
					if (dir == null || dir.Length == 0) {
						labelError.Text = "Error: No directory entered! Please enter a valid directory!";
					} else if (fileName == null || fileName.Length == 0 || Directory.Exists(file)) {
						labelError.Text = "Error: No filename entered! Please enter a valid filename!";
					} else if (fileDialog.CheckFileExists && !fileDialog.AddExtension && !File.Exists(file)) {
						labelError.Text = "Error: Specified filename does not exist! Please enter a valid Filename!";
					} else if (fileDialog.CheckPathExists && !Directory.Exists(dir)) {
						labelError.Text = "Error: Specified directory does not exist! Please enter a valid directory!";
					}
				}
			} catch {
				// Any exception raised by the path calls above becomes this generic message.
				labelError.Text = "Error: Invalid value entered!";
			}

			// For example, the name "report" with filter "*.txt" becomes "report.txt". A filter
			// with no extension, or "*.*", falls back to DefaultExt, with the dot added here.
			if (labelError.Text.Length == 0 && fileDialog.AddExtension) {
				string ext = Path.GetExtension(file);
				if (ext == null || ext.Length == 0) {
					// The selected label is looked up to get its pattern. For example, the pattern
					// "*.txt" yields ".txt".
					string extFilter = Path.GetExtension((string)filterValues[(string)comboFilter.SelectedItem]);
					if (extFilter == null || extFilter.Length == 0 || extFilter == ".*") {
						if (fileDialog.DefaultExt != null && fileDialog.DefaultExt.Length > 0) {
							file = file + "." + fileDialog.DefaultExt;
						}
					} else {
						file += extFilter;
					}
				}
			}

			if (labelError.Text.Length == 0 && fileDialog.CheckFileExists && !File.Exists(file)) {
				labelError.Text = "Error: Specified filename does not exist! Please enter a valid Filename!";
			}

			// The existence check runs after the extension is added, so it tests the name that
			// would actually be written.
			if (labelError.Text.Length == 0 && fileDialog is SaveFileDialog &&
				(fileDialog as SaveFileDialog).OverwritePrompt && File.Exists(file)) {
				labelError.Text = "'" + Path.GetFileName(file) + "' already exists! Would you like to replace the existing file?";
				// The question is shown in labelError, so the non-empty text keeps buttonOk_Click
				// from closing the dialog.
				SetDialogState(true);
			}

			// FileName is set only on success. When the overwrite question is showing,
			// buttonYes_Click sets it instead.
			if (labelError.Text.Length == 0) {
				fileDialog.FileName = file;
			}
		}

		/// <summary>
		/// Yes and No sit on top of OK and Cancel at the same positions. Everything else is locked
		/// so the path cannot change while the question is open.
		/// </summary>
		void SetDialogState(bool questionActive) {
			// When the question is open, Yes and No are shown and cover OK and Cancel.
			buttonYes.Visible = questionActive;
			buttonNo.Visible = questionActive;

			shellComboBox.Enabled = !questionActive;
			shellFileView.Enabled = !questionActive;
			buttonNavigateBack.Enabled = !questionActive;
			buttonNavigateUp.Enabled = !questionActive;
			buttonCreateFolder.Enabled = !questionActive;
			buttonFileViewStyle.Enabled = !questionActive;
			textboxFilename.Enabled = !questionActive;
			comboFilter.Enabled = !questionActive;
		}

		PIDL currentPIDL;
		/// <summary>
		/// Frees the dialog's current PIDL copy and every copy still held in the back history.
		/// </summary>
		protected internal override void OnClosed(EventArgs e) {
			if (currentPIDL != null) {
				shellFileView.Utilities.PIDLFree(currentPIDL);
			}
			while (folderStack.Count > 0) {
				PIDL pidl = (PIDL)folderStack.Pop();
				shellFileView.Utilities.PIDLFree(pidl);
			}
		}

		/// <summary>
		/// Read by shellFileView_CurrentFolderChanged, which runs while CurrentPIDL is being
		/// assigned below.
		/// </summary>
		bool performingBackOperation;
		/// <summary>
		/// Assigning CurrentPIDL raises CurrentFolderChanged. Because of the flag, that handler
		/// frees the old currentPIDL instead of pushing it, then copies the new folder. The finally
		/// clears the flag even if the assignment throws.
		/// </summary>
		private void buttonNavigateBack_Click(object sender, System.EventArgs e) {
			if (folderStack.Count > 0) {
				performingBackOperation = true;
				try {
					// The popped PIDL belongs to this method and is freed once it has been
					// assigned to the view.
					PIDL pidl = (PIDL)folderStack.Pop();
					shellFileView.CurrentPIDL = pidl;
					shellFileView.Utilities.PIDLFree(pidl);
					// Back is disabled once the history is empty.
					buttonNavigateBack.Enabled = (folderStack.Count > 0);
				} finally {
					performingBackOperation = false;
				}
			}
		}

		private void buttonNavigateUp_Click(object sender, System.EventArgs e) {
			// The resulting folder change is recorded by shellFileView_CurrentFolderChanged, so
			// Back can return here.
			shellFileView.GoUp();
		}

		private void buttonCreateFolder_Click(object sender, System.EventArgs e) {
			shellFileView.CreateNewFolder(true);
		}

		private void menuitemShowLargeIcons_Click(object sender, System.EventArgs e) {
			SelectContextMenuItem(menuitemShowLargeIcons, ViewStyles.ICON);
		}

		private void menuitemShowSmallIcons_Click(object sender, System.EventArgs e) {
			SelectContextMenuItem(menuitemShowSmallIcons, ViewStyles.SMALL_ICON);
		}

		private void menuitemShowList_Click(object sender, System.EventArgs e) {
			SelectContextMenuItem(menuitemShowList, ViewStyles.LIST);
		}

		private void menuitemShowDetails_Click(object sender, System.EventArgs e) {
			SelectContextMenuItem(menuitemShowDetails, ViewStyles.REPORT);
		}

		private void menuitemShowThumbnails_Click(object sender, System.EventArgs e) {
			SelectContextMenuItem(menuitemShowThumbnails, ViewStyles.THUMBNAIL);
		}

		/// <summary>
		/// Unchecks all view-style items so that only the chosen one stays checked, then applies
		/// its style to the view.
		/// </summary>
		private void SelectContextMenuItem(MenuItem selectedItem, ViewStyles shellFileViewStyle) {
			foreach (MenuItem menuitem in contextmenuFileViewStyle.MenuItems) {
				menuitem.Checked = false;
			}

			selectedItem.Checked = true;
			shellFileView.ViewStyle = shellFileViewStyle;
		}

		private void shellFileView_AfterSelectionChange(object sender, FileViewEventArgs e) {
			// Only one item can be selected. Picking a folder clears the name box.
			foreach (ListItem selectedItem in shellFileView.SelectedItems) {
				if (!selectedItem.IsFolder()) {
					// Only the file name is copied; the folder stays whatever the view shows.
					textboxFilename.Text = Path.GetFileName(selectedItem.Path);
				} else {
					textboxFilename.Text = "";
				}
			}
		}

		private void shellFileView_CurrentFolderChanged(object sender, System.EventArgs e) {
			// Nothing is recorded until the FileDialog setter has set currentPIDL, so folder
			// changes before that point never reach the back history.
			if (currentPIDL != null) {
				// During a back step the old folder must not be pushed again, or Back would bounce
				// between two folders. It is freed instead.
				if (!performingBackOperation) {
					// The stack takes ownership of the old copy. A fresh copy of the new folder is
					// taken below.
					folderStack.Push(currentPIDL);
					buttonNavigateBack.Enabled = true;
				} else {
					shellFileView.Utilities.PIDLFree(currentPIDL);
				}

				currentPIDL = shellFileView.Utilities.PIDLCopy(shellFileView.CurrentPIDL);
			}
		}

		private void shellFileView_ItemDblClick(object sender, FileViewCancelEventArgs e) {
			if (!e.Item.IsFolder()) {
				// Cancel stops the view's default action for files. Folders still open normally.
				e.Cancel = true;
				// Double-clicking a file behaves like pressing OK, including validation and the
				// overwrite question.
				buttonOk.PerformClick();
			}
		}

		/// <summary>
		/// Accepts the overwrite. The file field already holds the checked path with its extension.
		/// Clearing labelError hides the warning icon through labelError_TextChanged.
		/// </summary>
		private void buttonYes_Click(object sender, System.EventArgs e) {
			labelError.Text = "";
			SetDialogState(false);
			FileDialog.FileName = file;
			FileDialog.FilterIndex = filterIndex;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Declines the overwrite and returns to editing. FileName is left unchanged.
		/// </summary>
		private void buttonNo_Click(object sender, System.EventArgs e) {
			labelError.Text = "";
			SetDialogState(false);
			textboxFilename.Focus();
		}

		/// <summary>
		/// labelError is cleared first, because PerformFileCheckup signals success only by leaving
		/// it empty.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e) {
			labelError.Text = String.Empty;
			PerformFileCheckup();
			if (labelError.Text.Length == 0) {
				DialogResult = DialogResult.OK;
				FileDialog.FilterIndex = filterIndex;
			}
		}

		private void comboFilter_SelectedIndexChanged(object sender, System.EventArgs e) {
			// The selected label is the key into filterValues, so each label must have been added
			// by the FileDialog setter.
			shellFileView.FilePattern = (string)filterValues[(string)comboFilter.SelectedItem];
			// Converted back to the 1-based FileDialog.FilterIndex.
			filterIndex = comboFilter.SelectedIndex + 1;

			// Focus moves to the list so the filtered files can be browsed at once.
			shellFileView.Focus();
		}

		private void labelError_TextChanged(object sender, System.EventArgs e) {
			// The icon is shown for both error messages and the overwrite question.
			if (labelError.Text.Length > 0) {
				imageWarning.Visible = true;
			} else {
				imageWarning.Visible = false;
			}
		}
		#endregion Custom Member Functions
	}
}
