using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuaneVel.Interfaces;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;
using PWID.Intern.Interfaces;

namespace QuaneVel
{
    /// <summary>
    /// The main window (WinForms representation) and the frame connector of the UI kernel: the
    /// project's node tree and the plant tree with each node's menu, the project commands, the
    /// device catalogue and the add-ins' menus; it shows the windows, dialogs, message boxes and
    /// progress that the UI kernel asks for.
    /// </summary>
    public class frmMain : Form, IQuaneVelFrameConnector
    {
        private readonly MenuStrip mnuMain = new MenuStrip();
        private readonly TabControl tabViews = new TabControl { Dock = DockStyle.Fill };
        private readonly TreeView tvProject = new TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = GlobalConsts.CCLASSID_WND_PROJECT };
        private readonly TreeView tvPlant = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly StatusStrip stsMain = new StatusStrip();
        private readonly ToolStripStatusLabel lblStatus = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar prgStatus = new ToolStripProgressBar { Visible = false };
        private readonly ToolStripMenuItem mnuAddins = new ToolStripMenuItem("Add-ins");
        private readonly List<ToolStripItem> m_SaveItems = new List<ToolStripItem>();
        private string m_ProjectFile = "";

        public frmMain()
        {
            Name = GlobalConsts.CCLASSID_WND_MAIN;
            Text = PWVersion.CPRODUCT;
            ClientSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;

            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New project", null, (s, e) => NewProject());
            file.DropDownItems.Add("Open project...", null, (s, e) => OpenProject(false));
            m_SaveItems.Add(file.DropDownItems.Add("Save project", null, (s, e) => SaveProject(m_ProjectFile)));
            m_SaveItems.Add(file.DropDownItems.Add("Save project as...", null, (s, e) => SaveProject("")));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("Open template...", null, (s, e) => OpenProject(true));
            m_SaveItems.Add(file.DropDownItems.Add("Save as template...", null, (s, e) => SaveTemplate()));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("Print project", null, (s, e) => modUseCase.PrintProject());
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            ToolStripMenuItem device = new ToolStripMenuItem("Device");
            device.DropDownItems.Add("Add device...", null, (s, e) => AddDevice(SelectedProjectNode));
            device.DropDownOpening += (s, e) => FillNodeMenu(device.DropDownItems, SelectedProjectNode);
            ToolStripMenuItem help = new ToolStripMenuItem("Help");
            help.DropDownItems.Add("Help", null, (s, e) => clsHelp.ShowHelp());
            help.DropDownItems.Add("About", null, (s, e) => ShowAbout());
            ToolStripMenuItem extras = new ToolStripMenuItem("Extras");
            extras.DropDownItems.Add("Options", null, (s, e) => ShowOptions());
            mnuAddins.DropDownOpening += (s, e) => FillAddinMenu();
            mnuMain.Items.AddRange(new ToolStripItem[] { file, device, extras, mnuAddins, help });

            tabViews.TabPages.Add(new TabPage("Project") { Name = GlobalConsts.CCLASSID_WND_PROJECT });
            tabViews.TabPages.Add(new TabPage("Plant"));
            tabViews.TabPages[0].Controls.Add(tvProject);
            tabViews.TabPages[1].Controls.Add(tvPlant);
            tvProject.NodeMouseClick += Tree_NodeMouseClick;
            tvPlant.NodeMouseClick += Tree_NodeMouseClick;
            tvPlant.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right && tvPlant.GetNodeAt(e.Location) == null)
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    FillPlantMenu(menu.Items, null);
                    menu.Show(tvPlant, e.Location);
                }
            };
            tvPlant.BeforeLabelEdit += (s, e) => e.CancelEdit = !CanChange;
            tvPlant.AfterLabelEdit += (s, e) => { if (e.Label != null && e.Node.Tag is IQuaneVelPlantNode n) { n.BeginSetCaption(clsGuid.GetGuid(), e.Label, null, null); } };
            tvProject.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right && tvProject.GetNodeAt(e.Location) == null)
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    FillProjectMenu(menu.Items);
                    menu.Show(tvProject, e.Location);
                }
            };
            tvProject.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is IQuaneVelProjectNode n) { modUseCase.ShowDeviceEditWindow(n); } };
            stsMain.Items.Add(lblStatus);
            stsMain.Items.Add(prgStatus);

            Controls.Add(tabViews);
            Controls.Add(mnuMain);
            Controls.Add(stsMain);
            MainMenuStrip = mnuMain;
        }

        /// <summary>
        /// Joins the kernel's project and plant events once the start has loaded it; each change
        /// refills the trees.
        /// </summary>
        internal void AttachKernel()
        {
            IQuaneVelKernel kernel = modGlobalVariables.SOLRIREL;
            kernel.Project.AddProjectNodeEvent += (s, e) => RefreshViews();
            kernel.Project.RemoveProjectNodeEvent += (s, e) => RefreshViews();
            kernel.Action.NewProjectEvent += (s, e) => RefreshViews();
            kernel.Action.OpenProjectEvent += (s, e) => RefreshViews();
            kernel.Plant.AddPlantNodeEvent += (s, e) => RefreshViews();
            kernel.Plant.RemovePlantNodeEvent += (s, e) => RefreshViews();
            kernel.Plant.ChangedEvent += (s, e) => RefreshViews();
            // A device's error (one of a project node in the kernel's error list) shows in a message
            // box while the program parameter ShowDTMErrorMessages is on (the topology scan turns it
            // off for its scan).
            modGlobalVariables.SOLRIRELError.AddEvent += (s, e) =>
            {
                if (e.Error.Source is IQuaneVelProjectNode node && (bool)modGlobalVariables.ProgramParameterShowDTMErrorMessages.Value)
                {
                    modGlobalVariables.PWPO.BeginShowMessageBox(clsGuid.GetGuid(), node, node.Tagname + ": " + e.Error.Description, PWVersion.CPRODUCT, QuaneVelEnumMessageTypes.eErrorMessage, null, null);
                }
            };
            m_SaveItems.ForEach(i => i.Enabled = CanChange);
            tvPlant.LabelEdit = CanChange;
            RefreshViews();
        }

        /// <summary>
        /// The kernel keeps no change of a role below Service (it neither saves nor asks on
        /// unload), so the entries that save or change the project need Service.
        /// </summary>
        private static bool CanChange => clsQuaneVelApplication.CurrentQuaneVelApplication?.UserRoleFlag(QuaneVelEnumUserRole.Service) ?? false;

        /// <summary>
        /// The project file named on the command line (or by a later save/open), shown in the title.
        /// </summary>
        internal string ProjectFile
        {
            get { return m_ProjectFile; }
            set { m_ProjectFile = value ?? ""; Text = PWVersion.CPRODUCT + (m_ProjectFile == "" ? "" : " - " + m_ProjectFile); }
        }

        internal TreeView ProjectTree => tvProject;

        internal TreeView PlantTree => tvPlant;

        private IQuaneVelProjectNode SelectedProjectNode => tvProject.SelectedNode?.Tag as IQuaneVelProjectNode;

        internal void RefreshViews()
        {
            // Kernel events come from its worker threads, possibly before this window has a
            // handle: the UI kernel's invoker (the GUI thread's instance window) hands them over.
            if (modGlobalVariables.PWPO != null && modGlobalVariables.PWPO.InvokeRequired)
            {
                modGlobalVariables.PWPO.BeginInvoke(new Action(RefreshViews));
                return;
            }
            IQuaneVelKernel kernel = modGlobalVariables.SOLRIREL;
            if (kernel == null)
            {
                return;
            }
            // Mono's tree keeps its selected node after Clear(): the selection goes to the new tree
            // node of the same project node while that node is still in the project, else none.
            string selectedId = tvProject.SelectedNode?.Name;
            tvProject.BeginUpdate();
            tvProject.Nodes.Clear();
            foreach (IQuaneVelProjectNode node in kernel.Project.Collection)
            {
                if (node.Parents == null || node.Parents.Count == 0)
                {
                    tvProject.Nodes.Add(CreateProjectTreeNode(node));
                }
            }
            tvProject.ExpandAll();
            tvProject.SelectedNode = selectedId == null ? null : tvProject.Nodes.Find(selectedId, true).FirstOrDefault();
            tvProject.EndUpdate();
            tvPlant.BeginUpdate();
            tvPlant.Nodes.Clear();
            foreach (IQuaneVelPlantNode node in kernel.Plant.Collection)
            {
                if (node.Parent == null)
                {
                    tvPlant.Nodes.Add(CreatePlantTreeNode(node));
                }
            }
            tvPlant.ExpandAll();
            tvPlant.EndUpdate();
        }

        private TreeNode CreateProjectTreeNode(IQuaneVelProjectNode node)
        {
            TreeNode tn = new TreeNode(node.Tagname) { Tag = node, Name = node.Id };
            node.TagnameEvent -= ProjectNode_TagnameEvent;
            node.TagnameEvent += ProjectNode_TagnameEvent;
            foreach (IQuaneVelProjectNode child in node.Children)
            {
                tn.Nodes.Add(CreateProjectTreeNode(child));
            }
            return tn;
        }

        /// <summary>
        /// The node's own name change (a tag read by an upload, the topology scan's apply) renames
        /// its tree node.
        /// </summary>
        private void ProjectNode_TagnameEvent(object sender, QuaneVelEventBaseArgs e)
        {
            IQuaneVelProjectNode node = (IQuaneVelProjectNode)sender;
            modGlobalVariables.PWPO.BeginInvoke(new Action(() => Array.ForEach(tvProject.Nodes.Find(node.Id, true), tn => tn.Text = node.Tagname)));
        }

        private TreeNode CreatePlantTreeNode(IQuaneVelPlantNode node)
        {
            TreeNode tn = new TreeNode(node.Caption) { Tag = node, Name = node.Id };
            foreach (IQuaneVelPlantNode child in node.Children)
            {
                tn.Nodes.Add(CreatePlantTreeNode(child));
            }
            return tn;
        }

        private void Tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ((TreeView)sender).SelectedNode = e.Node;
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                if (e.Node.Tag is IQuaneVelProjectNode prj)
                {
                    FillNodeMenu(menu.Items, prj);
                    AddAddinMenus(menu.Items, QuaneVelEnumMenuTyp.Project, prj);
                }
                else if (e.Node.Tag is IQuaneVelPlantNode plant)
                {
                    FillPlantMenu(menu.Items, plant);
                }
                menu.Show((Control)sender, e.Location);
            }
        }

        /// <summary>
        /// A project node's menu: the device commands of the UI kernel, then the entries the node
        /// offers itself (modUseCase.GetMenu) for the device menu and, under Additional functions,
        /// its functions (a DTM's), each opening its user interface ("-" is a separator). Without
        /// a node only a device at the project's top.
        /// </summary>
        internal void FillNodeMenu(ToolStripItemCollection items, IQuaneVelProjectNode node)
        {
            items.Clear();
            items.Add("Add device...", null, (s, e) => AddDevice(node));
            if (node == null)
            {
                return;
            }
            items.Add("Connect", null, (s, e) => modUseCase.ConnectDevice(modGlobalVariables.PWPO, node));
            items.Add("Disconnect", null, (s, e) => modUseCase.DisconnectDevice(modGlobalVariables.PWPO, node));
            items.Add("Upload", null, (s, e) => modUseCase.UploadDevice(node));
            items.Add("Download", null, (s, e) => modUseCase.DownloadDevice(node, true));
            items.Add("Delete", null, (s, e) => modUseCase.DeleteDevice(node, true));
            items.Add("Print", null, (s, e) => modUseCase.DevicePrint(node, QuaneVelEnumUserinterfaceType.GenericPrint, ""));
            items.Add("Properties", null, (s, e) => modUseCase.ShowDevicePropertiesWindow(node));
            AddMenuItems(items, modUseCase.GetMenu(node, QuaneVelEnumMenuTyp.ID_MENU_DEVICE), node, null);
            ToolStripMenuItem functions = new ToolStripMenuItem("Additional functions");
            AddMenuItems(functions.DropDownItems, modUseCase.GetMenu(node, QuaneVelEnumMenuTyp.PWID_MENU_ADVANCED), node, null);
            if (functions.DropDownItems.Count > 0)
            {
                items.Add(functions);
            }
        }

        private void AddMenuItems(ToolStripItemCollection items, ReadOnlyCollection<QuaneVelMenuItem> menu, IQuaneVelProjectNode node, IQuaneVelAddinKernel addin)
        {
            if (menu == null || menu.Count == 0)
            {
                return;
            }
            if (items.Count > 0)
            {
                items.Add(new ToolStripSeparator());
            }
            foreach (QuaneVelMenuItem item in menu)
            {
                QuaneVelMenuItem menuitem = item;
                if (menuitem.Caption == "-")
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }
                ToolStripMenuItem mi = new ToolStripMenuItem(menuitem.Caption) { Enabled = menuitem.Enabled, Checked = menuitem.Checked };
                if (menuitem.HasUi)
                {
                    if (addin != null)
                    {
                        mi.Click += (s, e) => addin.BeginStartApplication(menuitem.UiTyp, menuitem.UiTypInfo, null, null);
                    }
                    else
                    {
                        mi.Click += (s, e) => ((IQuaneVelUIKernelAction)modGlobalVariables.PWPO).DoProjectNodeAction(clsGuid.GetGuid(), node, menuitem.UiTyp, menuitem.UiTypInfo);
                    }
                }
                items.Add(mi);
            }
        }

        /// <summary>
        /// A plant node's menu; without a node (the tree's empty area) only a new top node.
        /// </summary>
        internal void FillPlantMenu(ToolStripItemCollection items, IQuaneVelPlantNode node)
        {
            items.Add("Add plant node", null, (s, e) => modUseCase.AddPlantNode(node)).Enabled = CanChange;
            if (node == null)
            {
                return;
            }
            items.Add("Rename", null, (s, e) => tvPlant.Nodes.Find(node.Id, true).FirstOrDefault()?.BeginEdit()).Enabled = CanChange;
            items.Add("Delete", null, (s, e) => modUseCase.DeletePlantNode(node, true)).Enabled = CanChange;
            items.Add("Add icon...", null, (s, e) => modUseCase.AddPlantIcon(node)).Enabled = CanChange;
            items.Add("Delete icon", null, (s, e) => modUseCase.DeletePlantIcon(node, true)).Enabled = CanChange;
            items.Add("Connect devices", null, (s, e) => modUseCase.ConnectPlantDevices(node));
            items.Add("Disconnect devices", null, (s, e) => modUseCase.DisconnectPlantDevices(node));
            items.Add("Upload devices", null, (s, e) => modUseCase.UploadPlantDevices(node));
            items.Add("Download devices", null, (s, e) => modUseCase.DownloadPlantDevices(node));
        }

        /// <summary>
        /// The Add-ins menu: each add-in that has entries for the Extras menu, with them.
        /// </summary>
        internal void FillAddinMenu()
        {
            mnuAddins.DropDownItems.Clear();
            foreach (IQuaneVelAddinKernel addin in modGlobalVariables.PWPO.AddinCollection)
            {
                ToolStripMenuItem sub = new ToolStripMenuItem((addin as IQuaneVelInfomation)?.Name ?? addin.Id);
                AddMenuItems(sub.DropDownItems, modUseCase.GetAddinMenu(addin, QuaneVelEnumMenuTyp.ID_MENU_EXTRAS, SelectedProjectNode), SelectedProjectNode, addin);
                if (sub.DropDownItems.Count > 0)
                {
                    mnuAddins.DropDownItems.Add(sub);
                }
            }
        }

        /// <summary>
        /// Every add-in's entries of a menu type (each opening its user interface) after items.
        /// </summary>
        internal void AddAddinMenus(ToolStripItemCollection items, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
            foreach (IQuaneVelAddinKernel addin in modGlobalVariables.PWPO.AddinCollection)
            {
                AddMenuItems(items, modUseCase.GetAddinMenu(addin, typ, node), node, addin);
            }
        }

        /// <summary>
        /// The project tree's menu outside its nodes: a device at the project's top, the add-ins'
        /// entries for the whole project, its start and the base tree view.
        /// </summary>
        internal void FillProjectMenu(ToolStripItemCollection items)
        {
            FillNodeMenu(items, null);
            AddAddinMenus(items, QuaneVelEnumMenuTyp.Project, null);
            AddAddinMenus(items, QuaneVelEnumMenuTyp.StartProject, null);
            AddAddinMenus(items, QuaneVelEnumMenuTyp.BaseTreeView, null);
        }

        internal void AddDevice(IQuaneVelProjectNode parent)
        {
            IQuaneVelCatalogueNode catnode = ShowSelectCatalogueNodeDialog(parent);
            if (catnode != null)
            {
                ((IQuaneVelUIKernelAction)modGlobalVariables.PWPO).ProjectAddCatalogueNode(clsGuid.GetGuid(), parent, catnode);
                RefreshViews();
            }
        }

        internal bool NewProject()
        {
            bool ok = ((IQuaneVelUIKernelAction)modGlobalVariables.PWPO).NewProject(clsGuid.GetGuid(), "", QuaneVelEnumSaveMode.AskUser);
            if (ok)
            {
                ProjectFile = "";
            }
            RefreshViews();
            return ok;
        }

        private void OpenProject(bool template)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = template ? "Templates (*.TP6)|*.TP6;*.tp6" : "Projects (*.PW6)|*.PW6;*.pw6" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    OpenProject(dlg.FileName, template);
                }
            }
        }

        /// <summary>
        /// Opens a project or template through the kernel inside the progress dialog.
        /// </summary>
        internal bool OpenProject(string name, bool template)
        {
            object res = ShowProgressDialog(null,
                (args, callback, state) => template
                    ? modGlobalVariables.SOLRIRELAction.BeginOpenTemplate(clsGuid.GetGuid(), name, QuaneVelEnumSaveMode.AskUser, callback, state)
                    : modGlobalVariables.SOLRIRELAction.BeginOpenProject(clsGuid.GetGuid(), name, QuaneVelEnumSaveMode.AskUser, callback, state),
                ar => template ? modGlobalVariables.SOLRIRELAction.EndOpenTemplate(ar) : modGlobalVariables.SOLRIRELAction.EndOpenProject(ar),
                null, false);
            bool ok = res is bool && (bool)res;
            if (ok && !template)
            {
                ProjectFile = name;
                modGlobalVariables.LastProject = name;
            }
            RefreshViews();
            return ok;
        }

        /// <summary>
        /// Saves the project under name; an empty name asks for one first.
        /// </summary>
        internal bool SaveProject(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Projects (*.PW6)|*.PW6", DefaultExt = "PW6" })
                {
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return false;
                    }
                    name = dlg.FileName;
                }
            }
            object res = ShowProgressDialog(null,
                (args, callback, state) => modGlobalVariables.SOLRIRELAction.BeginSaveProject(clsGuid.GetGuid(), name, false, callback, state),
                ar => modGlobalVariables.SOLRIRELAction.EndSaveProject(ar), null, false);
            bool ok = res is bool && (bool)res;
            if (ok)
            {
                ProjectFile = name;
                modGlobalVariables.LastProject = name;
            }
            return ok;
        }

        private void SaveTemplate()
        {
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Templates (*.TP6)|*.TP6", DefaultExt = "TP6" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string name = dlg.FileName;
                    ShowProgressDialog(null,
                        (args, callback, state) => modGlobalVariables.SOLRIRELAction.BeginSaveTemplate(clsGuid.GetGuid(), name, callback, state),
                        ar => modGlobalVariables.SOLRIRELAction.EndSaveTemplate(ar), null, false);
                }
            }
        }

        private void ShowAbout()
        {
            System.Windows.Forms.MessageBox.Show(this, PWVersion.CPRODUCT + " " + PWVersion.CVERSION + "\r\n" + PWVersion.CCOPYRIGHT, "About");
        }

        /// <summary>
        /// Extras > Options: the Options page of each loaded component (the kernel, its project
        /// database and user authentication) and add-in that answers that user-interface type, each
        /// in a frame window (ShowWindow); the pages' own buttons keep or drop a change. A component
        /// whose answer fails (017's names a WPF type, which Mono lacks) offers no page.
        /// </summary>
        private void ShowOptions()
        {
            foreach (IQuaneVelDescriptor component in new IQuaneVelDescriptor[] { modGlobalVariables.SOLRIREL, modGlobalVariables.PWDB, modGlobalVariables.PWUA }.Concat(modGlobalVariables.PWPO.AddinCollection))
            {
                try
                {
                    if (component != null && modUseCase.GetUserInterfaceProgId(component, QuaneVelEnumUserinterfaceType.Options, "") != "")
                    {
                        modGlobalVariables.PWPOUiKernel.BeginShowWindow(clsGuid.GetGuid(), component, QuaneVelEnumUserinterfaceType.Options, "", null, null);
                    }
                }
                catch (Exception ex)
                {
                    PWDebug.ShowData(1, "Options of " + component.Id + ": " + ex.Message);
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The UI kernel's PrepareUIKernelUnload listeners (add-ins, open windows) may veto the close; then the
            // kernel unloads the project as New project does, asking to save a change (Cancel keeps the frame open).
            if (!e.Cancel && modGlobalVariables.PWPO != null && (!((IQuaneVelUIKernelInt)modGlobalVariables.PWPO).PrepareUnload() || !NewProject()))
            {
                e.Cancel = true;
            }
        }

        #region IQuaneVelFrameConnector

        public string SingleMutexId => "{FB2174FA-FDAF-45E6-93F9-28415343E698}";

        public QuaneVelEnumWindowState MainWindowState
        {
            get
            {
                switch (WindowState)
                {
                    case FormWindowState.Minimized: return QuaneVelEnumWindowState.Minimized;
                    case FormWindowState.Maximized: return QuaneVelEnumWindowState.Maximized;
                    default: return QuaneVelEnumWindowState.Normal;
                }
            }
            set
            {
                switch (value)
                {
                    case QuaneVelEnumWindowState.Minimized: WindowState = FormWindowState.Minimized; break;
                    case QuaneVelEnumWindowState.Maximized: WindowState = FormWindowState.Maximized; break;
                    default: WindowState = FormWindowState.Normal; break;
                }
            }
        }

        public void Shutdown()
        {
            Close();
        }

        public IQuaneVelWindow GetProgressWindow(string id, string invokeid, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, string title, IQuaneVelDescriptor src)
        {
            return new frmProgressWindow(id, invokeid, src, title, windowloadedcallback);
        }

        public IQuaneVelWindow GetWindowControl(IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType uityp, string uitypinfo, IQuaneVelControl pwctrl)
        {
            return new frmUiWindow(clsGuid.GetGuid(), "", false, source, uityp, uitypinfo, null, pwctrl, true, null);
        }

        public IQuaneVelWindow GetWindow(IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType uityp, string uitypinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, IQuaneVelControl pwctrl)
        {
            return new frmUiWindow(clsGuid.GetGuid(), "", false, source, uityp, uitypinfo, windowloadedcallback, pwctrl, true, null);
        }

        /// <summary>
        /// A window of a non-modal display type (Window, NotModalVisible) opens beside the main
        /// window, any other modally over it (disposed when closed); the result completes with the
        /// window's id once its handle exists.
        /// </summary>
        public IQuaneVelWindow ShowWindow(AsyncResult<string> result, string invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo, IQuaneVelControl ctrl)
        {
            QuaneVelEnumWindowDisplayTyp display = QuaneVelEnumWindowDisplayTyp.Standard;
            bool supported = false;
            modUseCase.GetUserInterfaceProgId(src, typ, typinfo, ref display, ref supported);
            bool modal = display != QuaneVelEnumWindowDisplayTyp.Window && display != QuaneVelEnumWindowDisplayTyp.NotModalVisible;
            frmUiWindow wnd = new frmUiWindow(clsGuid.GetGuid(), invokeid, false, src, typ, typinfo, null, ctrl, modal, result);
            // A closed modal window is disposed, which takes it out of the UI kernel's windows (a DTM's next
            // screen for the same function would otherwise be given the closed one).
            modGlobalVariables.PWPO.BeginInvoke(new Action(() => { wnd.ShowDialog(this); if (modal) { wnd.Dispose(); } }));
            return wnd;
        }

        public bool ShowDialog(IQuaneVelWindow pwwnd)
        {
            if (pwwnd is frmUiWindow ui)
            {
                return ui.ShowDialog(this);
            }
            return pwwnd is Form frm && frm.ShowDialog(this) == DialogResult.OK;
        }

        public enumMsgBoxResult MessageBox(string text, enumMsgBoxButtons buttons)
        {
            // Shown on the GUI thread (a kernel worker asks while the GUI thread shows progress).
            if (modGlobalVariables.PWPO != null && modGlobalVariables.PWPO.InvokeRequired)
            {
                return (enumMsgBoxResult)modGlobalVariables.PWPO.Invoke(new Func<string, enumMsgBoxButtons, enumMsgBoxResult>(MessageBox), text, buttons);
            }
            MessageBoxButtons style;
            switch (buttons)
            {
                case enumMsgBoxButtons.OkCancel: style = MessageBoxButtons.OKCancel; break;
                case enumMsgBoxButtons.YesNo: style = MessageBoxButtons.YesNo; break;
                case enumMsgBoxButtons.YesNoCancel: style = MessageBoxButtons.YesNoCancel; break;
                default: style = MessageBoxButtons.OK; break;
            }
            switch (System.Windows.Forms.MessageBox.Show(Visible ? this : null, text, PWVersion.CPRODUCT, style))
            {
                case DialogResult.OK: return enumMsgBoxResult.Ok;
                case DialogResult.Yes: return enumMsgBoxResult.Yes;
                case DialogResult.No: return enumMsgBoxResult.No;
                default: return enumMsgBoxResult.Cancel;
            }
        }

        public void SetNonModalProgress(IQuaneVelDescriptor src, float progressvalue, string progressstatetext)
        {
            if (modGlobalVariables.PWPO != null && modGlobalVariables.PWPO.InvokeRequired)
            {
                modGlobalVariables.PWPO.BeginInvoke(new Action(() => SetNonModalProgress(src, progressvalue, progressstatetext)));
                return;
            }
            // A value outside 0..100 ends the progress display.
            prgStatus.Visible = progressvalue >= 0 && progressvalue <= 100;
            prgStatus.Value = Math.Max(0, Math.Min(100, (int)progressvalue));
            lblStatus.Text = prgStatus.Visible ? progressstatetext : "";
        }

        public QuaneVelEnumMessageReturn ShowParameterChangedDialog()
        {
            if (modGlobalVariables.PWPO != null && modGlobalVariables.PWPO.InvokeRequired)
            {
                return (QuaneVelEnumMessageReturn)modGlobalVariables.PWPO.Invoke(new Func<QuaneVelEnumMessageReturn>(ShowParameterChangedDialog));
            }
            switch (System.Windows.Forms.MessageBox.Show(this, "The project has been changed. Save the changes?", PWVersion.CPRODUCT, MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Yes: return QuaneVelEnumMessageReturn.Yes;
                case DialogResult.No: return QuaneVelEnumMessageReturn.No;
                default: return QuaneVelEnumMessageReturn.Cancel;
            }
        }

        /// <summary>
        /// Runs the Begin/End pair while a small modal dialog shows the resources' texts; the
        /// dialog's Cancel (only where a cancel action is given) calls it and gives defresult. A
        /// Begin that returns null, or an End that fails (its message is shown), also gives
        /// defresult.
        /// </summary>
        public object ShowProgressDialog(clsProgressWindowResources resources, Func<object[], AsyncCallback, object, IAsyncResult> beginaction, Func<IAsyncResult, object> endaction, Func<bool> cancelaction, object defresult, params object[] args)
        {
            IAsyncResult ar = beginaction(args, null, null);
            if (ar == null)
            {
                return defresult;
            }
            if (!ar.IsCompleted)
            {
                using (frmProgressDialog dlg = new frmProgressDialog(resources, ar, cancelaction))
                {
                    if (dlg.ShowDialog(Visible ? this : null) == DialogResult.Cancel && !ar.IsCompleted)
                    {
                        return defresult;
                    }
                }
            }
            try
            {
                return endaction(ar);
            }
            catch (Exception ex)
            {
                // The action's failure (a project file that does not exist, ...) is shown, and
                // the caller gets defresult.
                MessageBox(ex.Message, enumMsgBoxButtons.OK);
                return defresult;
            }
        }

        /// <summary>
        /// Runs the actions one after another, each inside the progress dialog; false as soon as
        /// one fails or is cancelled.
        /// </summary>
        public bool ShowAsyncActionDialog(string title, ReadOnlyCollection<IQuaneVelAsyncActionProvider> actionlist)
        {
            foreach (IQuaneVelAsyncActionProvider action in actionlist)
            {
                IQuaneVelAsyncActionProvider provider = action;
                IAsyncResult current = null;
                object res = ShowProgressDialog(new clsProgressWindowResources(title) { State1 = provider.Caption },
                    (a, callback, state) => current = provider.BeginStartAction(callback, state),
                    ar => provider.EndStartAction(ar),
                    () => { provider.CancelAction(current); return true; }, false);
                if (!(res is bool) || !(bool)res)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Lists the kernel's device catalogue; the chosen node, or null when cancelled.
        /// </summary>
        public IQuaneVelCatalogueNode ShowSelectCatalogueNodeDialog(IQuaneVelProjectNode parentcataloguenode)
        {
            using (Form dlg = new Form { Text = "Device catalogue", Name = GlobalConsts.CCLASSID_WND_DEVICECATALOGUE, ClientSize = new Size(500, 400), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
                list.Columns.Add("Device", 200);
                list.Columns.Add("Vendor", 150);
                list.Columns.Add("Version", 100);
                foreach (IQuaneVelCatalogueNode node in modGlobalVariables.SOLRIREL.Catalogue.Collection)
                {
                    if (node.Visible)
                    {
                        list.Items.Add(new ListViewItem(new[] { node.Name, node.Vendor, node.DeviceTypeVersion }) { Tag = node });
                    }
                }
                ToolStripMenuItem admin = new ToolStripMenuItem("Catalogue");
                AddAddinMenus(admin.DropDownItems, QuaneVelEnumMenuTyp.AdminDevicesCatalog, null);
                if (admin.DropDownItems.Count > 0)
                {
                    MenuStrip strip = new MenuStrip();
                    strip.Items.Add(admin);
                    dlg.Controls.Add(strip);
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                list.DoubleClick += (s, e) => dlg.DialogResult = DialogResult.OK;
                dlg.Controls.Add(list);
                // Docked last: the list fills what the menu strip and the buttons leave.
                list.BringToFront();
                dlg.Controls.Add(ok);
                dlg.Controls.Add(cancel);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                if (dlg.ShowDialog(Visible ? this : null) == DialogResult.OK && list.SelectedItems.Count > 0)
                {
                    return (IQuaneVelCatalogueNode)list.SelectedItems[0].Tag;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// The modal progress dialog of ShowProgressDialog: closes itself once the action completes.
        /// </summary>
        private class frmProgressDialog : Form
        {
            private readonly IAsyncResult m_Result;
            private readonly Timer m_Timer = new Timer { Interval = 50 };

            public frmProgressDialog(clsProgressWindowResources resources, IAsyncResult result, Func<bool> cancelaction)
            {
                m_Result = result;
                resources = resources ?? new clsProgressWindowResources();
                Button cancel = null;
                if (cancelaction != null)
                {
                    cancel = new Button { Text = string.IsNullOrEmpty(resources?.CancelButtonText) ? "Cancel" : resources.CancelButtonText };
                    cancel.Click += (s, e) => { if (cancelaction()) { DialogResult = DialogResult.Cancel; } };
                }
                frmProgressWindow.Arrange(this, resources?.Title, new Label { Text = ((resources?.State1 ?? "") + " " + (resources?.State2 ?? "")).Trim() }, new ProgressBar { Style = ProgressBarStyle.Marquee }, cancel);
                m_Timer.Tick += (s, e) => { if (m_Result.IsCompleted) { m_Timer.Stop(); DialogResult = DialogResult.OK; } };
            }

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                m_Timer.Start();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    m_Timer.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
