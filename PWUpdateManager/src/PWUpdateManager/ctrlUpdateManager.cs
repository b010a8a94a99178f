using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using PWBaseAddin.BaseControls;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWUpdateManager.Classes;
using IxmeLix5;

namespace PWUpdateManager
{
    /// <summary>
    /// Main user control of the AddIn
    /// </summary>
    public partial class ctrlUpdateManager : ctrlPWBaseAddinControl
    {
        #region Constructor
        /// <summary>
        /// CTOR
        /// </summary>
        public ctrlUpdateManager()
        {
            this.InitializeComponent();

            this.Caption = "QuaneVel UpdateManager";
            this.SetStandardSize(this.Size);

            this.SetQuaneVelDescriptor(
                "{98D77B4F-634A-4EE1-92EF-0B0860073353}",
                "");



            // Event to refresh data
            this.gridDataView.CustomUnboundColumnData += this.gridDataView_CustomUnboundColumnData;

            // Event to prepare the button on action column
            this.gridDataView.CustomRowCellEdit += this.gridDataView_CustomRowCellEdit;

            // Event to execute the action on any line of the grid.
            this.gridDataView.RowCellClick += this.gridDataView_RowCellClick;

            // Set custom color in the rows.
            this.gridDataView.RowCellStyle += this.gridDataView_RowCellStyle;

            // Create custom buttons with meaning.
            /*   Paused        XX
             * (RESUME)        ||
             * Downloading    X||
             * (PAUSE)        X||
             * Not Downloaded XXX
             *  (RESTART)     XXX
             * Available      XX
             * (INSTALL)      XX
             * Prepare Action -
             * (DISABLED)     -
             */
            m_BtList =
                new Dictionary<string, RepositoryItemButtonEdit>();
            // Keys are a download state plus "_1" when the package has a version link, or "_0"
            // when it has none. They match the key built in gridDataView_CustomRowCellEdit. For
            // example, a paused package with a link looks up ID_PAUSED + "_1". A state without
            // both variants here gets no button editor in its action cell.
            this.m_BtList.Add(
                enumDownloadState.ID_PAUSED + "_1", this.CreateButton(true, false, false, true, true));
            this.m_BtList.Add(
                enumDownloadState.ID_PAUSED + "_0", this.CreateButton(true, false, false, true, false));
            this.m_BtList.Add(
                enumDownloadState.ID_AVAILABLE + "_1", this.CreateButton(false, false, true, true, true));
            this.m_BtList.Add(
                enumDownloadState.ID_AVAILABLE + "_0", this.CreateButton(false, false, true, true, false));
            this.m_BtList.Add(
                enumDownloadState.ID_NOT_DOWNLOADED + "_1", this.CreateButton(true, false, false, false, true));
            this.m_BtList.Add(
                enumDownloadState.ID_NOT_DOWNLOADED + "_0", this.CreateButton(true, false, false, false, false));
            this.m_BtList.Add(
                enumDownloadState.ID_DOWNLOADING + "_1", this.CreateButton(false, true, false, true, true));
            this.m_BtList.Add(
                enumDownloadState.ID_DOWNLOADING + "_0", this.CreateButton(false, true, false, true, false));
            // Both prepare-action variants are the same: only pause is enabled, and info stays off
            // whether or not a link exists.
            this.m_BtList.Add(
                enumDownloadState.ID_PREPARE_ACTION + "_1", this.CreateButton(false, true, false, false, false));
            this.m_BtList.Add(
                enumDownloadState.ID_PREPARE_ACTION + "_0", this.CreateButton(false, true, false, false, false));
        }
        #endregion

        #region Creator
        /// <summary>
        /// Create a button to identify the visible actions.
        /// </summary>
        /// <param name="resume"></param>
        /// <param name="pause"></param>
        /// <param name="install"></param>
        /// <param name="restart"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private RepositoryItemButtonEdit CreateButton(
            bool resume, bool pause, bool install, bool restart, bool info)
        {
            // Each call builds a separate editor so every state/link combination keeps its own
            // enabled flags. The constructor calls this ten times, once per cache entry.
            RepositoryItemButtonEdit buttonAction =
                new RepositoryItemButtonEdit();

            buttonAction.AutoHeight = false;
            buttonAction.TextEditStyle =
                DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                        
            // Create the button list - working copy of the global list
            buttonAction.Buttons.Clear();
            // The designer editor repositoryItemButtonAction is the template. Its buttons supply
            // image, tooltip and tag, so a new action has to be added there and given a case
            // below.
            foreach (DevExpress.XtraEditors.Controls.EditorButton work
                in this.repositoryItemButtonAction.Buttons)
            {
                DevExpress.XtraEditors.Controls.EditorButton clone =
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
                
                clone.Visible = true;
                clone.Enabled = true;
                // A width of -1 lets the editor size the glyph button itself.
                clone.Width = -1;
                clone.Image = work.Image;
                clone.ToolTip = work.ToolTip;
                // The tag drives both the switch below and the dispatch in gridData_ButtonClick,
                // so it must be one of the five action strings. A tag with no case leaves its
                // button enabled, and a null tag throws on ToString.
                clone.Tag = work.Tag;

                // Enable the option if user can use this.
                switch (clone.Tag.ToString())
                {
                    case "RESUME":
                        clone.Enabled = resume;
                        break;
                    case "PAUSE":
                        clone.Enabled = pause;
                        break;
                    case "INSTALL":
                        clone.Enabled = install;
                        break;
                    case "RESTART":
                        clone.Enabled = restart;
                        break;
                    case "INFO":
                        clone.Enabled = info;
                        break;
                }

                buttonAction.Buttons.Add(clone);
            }

            // Register the function to call at the click on action button
            this.gridData.RepositoryItems.Add(buttonAction);
            buttonAction.ButtonClick += this.gridData_ButtonClick;
            return buttonAction;
        }

        /// <summary>
        /// Checks that the link is an absolute http or https address.
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        private static bool IsWebLink(string link)
        {
            Uri uri;
            // Only absolute http and https addresses pass. Null, empty, relative or other-scheme
            // links return false. Surrounding white space is trimmed before parsing.
            return !string.IsNullOrEmpty(link)
                && Uri.TryCreate(link.Trim(), UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
        #endregion

        #region Events
        /// <summary>
        /// Event receiver for the on click some load of the action button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridData_ButtonClick(
            object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                PWDebug.TraceIn();

                // With tag is the action button.
                if (e.Button.Tag != null)
                {
                    // Load the data object in this line.
                    clsUpdateItem work =
                        this.gridDataView.GetRow(
                        this.gridDataView.FocusedRowHandle) as clsUpdateItem;

                    if (work != null)
                    {
                        // Set the data to active.
                        work.StartActionActive = true;
                        this.RefreshRow(work);

                        try
                        {
                            // The manager is read from the kernel on every click rather than from
                            // m_UpdateManager.
                            IQuaneVelUpdateManager2 updateManager =
                                (IQuaneVelUpdateManager2)
                                base.SourceObject.UIKernel.QuaneVelKernel.UpdateManager;

                            switch (e.Button.Tag.ToString())
                            {
                                case "INSTALL":
                                    // Install BEGIN
                                    updateManager.BeginInstall (work.UpdatePackage, null, null);
                                    break;

                                case "RESTART":
                                    // Restart BEGIN - first the stop, after that start again.
                                    IAsyncResult stopAR = updateManager.BeginDiscardPackageDownload (work.UpdatePackage, null, null);
                                    if (stopAR != null && updateManager.EndDiscardPackageDownload (stopAR))
                                    {
                                        // Start
                                        stopAR = updateManager.BeginStartResumeDownload (work.UpdatePackage, null, null);
                                    }

                                    break;

                                case "RESUME":
                                    // Resume BEGIN
                                    updateManager.BeginStartResumeDownload (work.UpdatePackage, null, null);;
                                    break;

                                case "PAUSE":
                                    // Pause BEGIN
                                    updateManager.BeginPauseDownload (work.UpdatePackage, null, null);
                                    break;

                                case "INFO":
                                    // Show a info about one link.
                                    if (IsWebLink(work.UpdatePackage.VersionLink))
                                    {
                                        SOLRIREL.UpdateManager.Classes.General.clsProcessTools.RunShellExecute(work.UpdatePackage.VersionLink);
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }

                        finally
                        {
                            // Set the data to inactive.
                            work.StartActionActive = false;
                            this.RefreshRow(work);
                        }
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Errors from any action end here and are shown to the user instead of leaving the
                // grid event.
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Event for renew the action button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDataView_CustomRowCellEdit(
            object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // Only for buttons.
            if (e.Column.AbsoluteIndex == 0)
            {
                // Get the data for this line.
                clsUpdateItem work =
                    this.gridDataView.GetRow(e.RowHandle) as clsUpdateItem;

                if (work != null)
                {
                    RepositoryItemButtonEdit buttonAction = null;

                    // Find the correct buttons for this status
                    string cacheKey =
                        work.DownloadState + "_" +
                        (string.IsNullOrEmpty(work.UpdatePackage.VersionLink) ? "0" : "1");
                    // When no cached entry matches the state, the cell gets a null repository
                    // item.
                    if (this.m_BtList.ContainsKey(cacheKey))
                    {
                        buttonAction = this.m_BtList[cacheKey];
                    }

                    // Register the edit control for this row and column.
                    e.RepositoryItem = buttonAction;
                }
            }
        }

        /// <summary>
        /// Function to fill the textbox for this line.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDataView_CustomUnboundColumnData(
            object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            // Get the data for this line.
            clsUpdateItem work = e.Row as clsUpdateItem;

            if (work != null)
            {
                // The indices follow the designer column order: Action, Type, Vendor, Product,
                // Description, Version, Installed version, State, Progress. Reordering that
                // collection shifts the values into other columns.
                switch (e.Column.AbsoluteIndex)
                {
                    case 0:
                        // Action button - direct
                        break;

                    case 1:
                        // Component type del local
                        e.Value = work.InfoTypeStr;
                        break;

                    case 2:
                        // Vendor
                        e.Value = work.UpdatePackage.Vendor;
                        break;

                    case 3:
                        // Product
                        e.Value = work.UpdatePackage.Name;
                        break;

                    case 4:
                        // Description
                        e.Value = work.UpdatePackage.VersionDescription;
                        break;

                    case 5:
                        // Version on Server from local
                        e.Value = work.InfoVersionStr;
                        break;

                    case 6:
                        // Version on local machine
                        e.Value = work.UpdatePackage.LocalVersion;
                        break;

                    case 7:
                        // State
                        e.Value = work.DownloadStateStr;
                        break;

                    case 8:
                        // Progress
                        e.Value = work.UpdatePackage.DownloadProgress;
                        break;
                }
            }
        }

        /// <summary>
        /// Set the bk color for the content of every cell.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDataView_RowCellStyle(
            object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Get the data for this line.
            clsUpdateItem work =
                this.gridDataView.GetRow(e.RowHandle) as clsUpdateItem;

            if (work != null)
            {
                // Change the backcolor depending on the state.
                switch (work.UpdatePackage.InstallState)
                {
                    case QuaneVelEnumUpdateInfoInstallState.ID_ERROR:
                        e.Appearance.BackColor = System.Drawing.Color.LightGreen;
                        break;
                    case QuaneVelEnumUpdateInfoInstallState.ID_INSTALLED:
                        e.Appearance.BackColor = System.Drawing.Color.LightBlue;
                        break;
                    case QuaneVelEnumUpdateInfoInstallState.ID_NEW_VERSION_AVAILABLE:
                        e.Appearance.BackColor = System.Drawing.Color.LightYellow;
                        break;
                    case QuaneVelEnumUpdateInfoInstallState.ID_NOT_INSTALLED:
                        e.Appearance.BackColor = System.Drawing.Color.LightPink;
                        break;
                    case QuaneVelEnumUpdateInfoInstallState.ID_UNKNOWN:
                        e.Appearance.BackColor = System.Drawing.Color.LightGray;
                        break;
                }
            }
        }

        /// <summary>
        /// Reload package list from server.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btReloadList_Click(object sender, EventArgs e)
        {
            // This is null when no UI kernel or update manager was found in OnLoad, and the click
            // is then ignored.
            if (m_UpdateManager != null)
            {
                AsyncCallback action = (ar) =>
                {
                    // The callback may run off the UI thread, so the grid refresh is marshalled
                    // with BeginInvoke. The reload button stays disabled until RefreshDataGrid
                    // enables it again.
                    this.BeginInvoke(new Action(this.RefreshDataGrid));
                };

                this.btReloadList.Enabled = false;
                m_UpdateManager.BeginRefresh(true, action, null);
            }
        }

        /// <summary>
        /// On the load of the user control initialisation
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Initialize the list of data.
            this.m_DataList = new List<clsUpdateItem>();
            // The button stays disabled until the first RefreshDataGrid completes.
            this.btReloadList.Enabled = false;

            IQuaneVelUIKernel2 uiKernel = base.SourceObject.UIKernel;
            if (uiKernel != null)
            {
                this.m_UpdateManager = (IQuaneVelUpdateManager2)
                    uiKernel.QuaneVelKernel.UpdateManager;

                if (this.m_UpdateManager != null)
                {
                    // Initial load of the columns.
                    this.RefreshDataGrid();
                    // The subscription is made after the first fill, so the handler always finds
                    // m_DataList built. OnControlUnload removes it again.
                    this.m_UpdateManager.StateProgressChanged += this.UpdateManager_StateProgressChanged;
                }
            }
        }

        /// <summary>
        /// On Unload of the user control
        /// </summary>
        protected override bool OnControlUnload()
        {
            if (m_UpdateManager != null)
            {
                this.m_UpdateManager.StateProgressChanged -= this.UpdateManager_StateProgressChanged;
            }

            return base.OnControlUnload();
        }

        /// <summary>
        /// On event for refresh the ui ondownload of the package.
        /// </summary>
        private void UpdateManager_StateProgressChanged(
            object sender, QuaneVelEventBaseArgs e)
        {
            // Refresh the StateText - label
            if (this.InvokeRequired)
            {
                // This re-enters the same handler on the UI thread with the original arguments.
                base.BeginInvoke(
                    new Action<object, QuaneVelEventBaseArgs>(
                        this.UpdateManager_StateProgressChanged),
                        new object[] { sender, e });
            }

            else
            {
                for (int i = 0; i < this.m_DataList.Count; i++)
                {
                    // The package is compared with the sender by reference, and only the first
                    // matching row is refreshed. The list index doubles as the data-source index
                    // passed to GetRowHandle.
                    if (this.m_DataList[i].UpdatePackage == sender)
                    {
                        this.gridDataView.RefreshRow(this.gridDataView.GetRowHandle(i));
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
