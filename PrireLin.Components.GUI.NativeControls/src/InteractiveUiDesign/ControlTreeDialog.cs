/*
 * Top-most diagnostic dialog that shows a caller-built tree of controls and, for the selected
 * node, lists its layout and state properties and outlines it on screen. Each node's Tag holds a
 * Control or a VirtualControl, and the icon ids passed to Initialize fix the image indices by
 * their order. Initialize must run before the dialog closes, because Closing disposes the
 * IndicatorWindow it creates. Selecting a node fills the property list and shows that window over
 * the node's screen rectangle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


using PrireLin.Components.GUI.NativeControls.VirtualControls;

namespace PrireLin.Components.GUI.NativeControls.InteractiveUiDesign
{
    class ControlTreeDialog : Form
    {
        Seperator seperatorActionArea;
        Button buttonClose;
        TreeView treeviewControls;
        private ImageList imagelistTreeIcons;
        private System.ComponentModel.IContainer components;
        AdvancedPanel panelContent;
        AdvancedPanel panelControlProperties;
        CollapsibleSplitter splitter;
        ListView listviewProperties;
        ColumnHeader columnPropertyName;
        ColumnHeader columnPropertyValue;
        /// <summary>
        /// Created in Initialize, drawn through by the AfterSelect handler and disposed in the
        /// Closing handler.
        /// </summary>
        IndicatorWindow indicatorForm;

        /// <summary>
        /// components owns the ImageList, so it is released here with the dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tree fills the left side and the property list docks right behind a collapsible
        /// splitter. A bottom strip holds Close, which is also the CancelButton, so Escape closes
        /// the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.seperatorActionArea = new PrireLin.Components.GUI.NativeControls.Seperator();
            this.buttonClose = new System.Windows.Forms.Button();
            this.treeviewControls = new System.Windows.Forms.TreeView();
            this.imagelistTreeIcons = new System.Windows.Forms.ImageList(this.components);
            this.panelContent = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelControlProperties = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.listviewProperties = new System.Windows.Forms.ListView();
            this.columnPropertyName = new System.Windows.Forms.ColumnHeader();
            this.columnPropertyValue = new System.Windows.Forms.ColumnHeader();
            this.splitter = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
            this.seperatorActionArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelControlProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // seperatorActionArea
            // 
            this.seperatorActionArea.Controls.Add(this.buttonClose);
            this.seperatorActionArea.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.seperatorActionArea.Location = new System.Drawing.Point(0, 608);
            this.seperatorActionArea.Name = "seperatorActionArea";
            this.seperatorActionArea.Size = new System.Drawing.Size(740, 40);
            this.seperatorActionArea.TabIndex = 0;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new System.Drawing.Point(612, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(120, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // treeviewControls
            // 
            this.treeviewControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeviewControls.HideSelection = false;
            this.treeviewControls.ImageIndex = 0;
            this.treeviewControls.ImageList = this.imagelistTreeIcons;
            this.treeviewControls.Location = new System.Drawing.Point(3, 3);
            this.treeviewControls.Name = "treeviewControls";
            this.treeviewControls.SelectedImageIndex = 0;
            this.treeviewControls.Size = new System.Drawing.Size(379, 602);
            this.treeviewControls.TabIndex = 1;
            // 
            // imagelistTreeIcons
            // 
            this.imagelistTreeIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imagelistTreeIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imagelistTreeIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.treeviewControls);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(385, 608);
            this.panelContent.TabIndex = 2;
            // 
            // panelControlProperties
            // 
            this.panelControlProperties.Controls.Add(this.listviewProperties);
            this.panelControlProperties.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControlProperties.Location = new System.Drawing.Point(390, 0);
            this.panelControlProperties.Name = "panelControlProperties";
            this.panelControlProperties.Size = new System.Drawing.Size(350, 608);
            this.panelControlProperties.TabIndex = 3;
            // 
            // listviewProperties
            // 
            this.listviewProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnPropertyName,
            this.columnPropertyValue});
            this.listviewProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listviewProperties.FullRowSelect = true;
            this.listviewProperties.GridLines = true;
            this.listviewProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listviewProperties.Location = new System.Drawing.Point(3, 3);
            this.listviewProperties.MultiSelect = false;
            this.listviewProperties.Name = "listviewProperties";
            this.listviewProperties.Size = new System.Drawing.Size(344, 602);
            this.listviewProperties.TabIndex = 0;
            this.listviewProperties.UseCompatibleStateImageBehavior = false;
            this.listviewProperties.View = System.Windows.Forms.View.Details;
            // 
            // columnPropertyName
            // 
            this.columnPropertyName.Text = "Property";
            this.columnPropertyName.Width = 120;
            // 
            // columnPropertyValue
            // 
            this.columnPropertyValue.Text = "Value";
            this.columnPropertyValue.Width = 190;
            // 
            // splitter
            // 
            this.splitter.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter.Location = new System.Drawing.Point(385, 0);
            this.splitter.Name = "splitter";
            this.splitter.ShowArrows = true;
            this.splitter.Size = new System.Drawing.Size(5, 608);
            this.splitter.TabIndex = 4;
            this.splitter.TabStop = false;
            // 
            // ControlTreeDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(740, 648);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.panelControlProperties);
            this.Controls.Add(this.seperatorActionArea);
            this.Name = "ControlTreeDialog";
            this.ShowIcon = false;
            this.Text = "Control Hierarchy";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControlTreeDialog_Closing);
            this.seperatorActionArea.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelControlProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public ControlTreeDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the first embedded resource whose name ends with "ControlIcons.resources" and
        /// strips the ".resources" extension, because ResourceManager expects the base name; if
        /// none is found it throws.
        /// </summary>
        public void Initialize(TreeNode rootNode, System.Collections.Specialized.StringCollection iconIds)
        {
            System.Reflection.Assembly asm = this.GetType().Assembly;

            System.Resources.ResourceManager resx = null;

            string[] resNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resNames.GetLength(0); i++)
            {
                if (resNames[i].EndsWith("ControlIcons.resources"))
                {
                    resx = new System.Resources.ResourceManager(System.IO.Path.GetFileNameWithoutExtension(resNames[i]), asm);
                    break;
                }
            }

            if (resx == null)
            {
                throw new Exception("Did not found embedded file type icons!");
            }

            // Images are added in iconIds order, so a node's ImageIndex is the position of its
            // icon id in that collection.
            foreach (string iconId in iconIds)
            {
                imagelistTreeIcons.Images.Add((Image)resx.GetObject(iconId));
            }

            // AfterSelect is attached only after the root is selected, so the root starts with an
            // empty property list and no outline. The indicator is created before any user
            // selection can reach the handler.
            treeviewControls.Nodes.Add(rootNode);
            treeviewControls.SelectedNode = rootNode;
            treeviewControls.AfterSelect += new TreeViewEventHandler(treeviewControls_AfterSelect);
            rootNode.Expand();

            indicatorForm = new IndicatorWindow();
        }

        void treeviewControls_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only a Control or VirtualControl Tag is understood; any other Tag leaves the list
            // empty and draws nothing.
            listviewProperties.Items.Clear();

            if (treeviewControls.SelectedNode != null)
            {
                Rectangle? rect = null;
                Color color = Color.Yellow;

                Control c = treeviewControls.SelectedNode.Tag as Control;
                if (c != null)
                {
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Name", c.Name }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Text", c.Text }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Handle", c.IsHandleCreated ? c.Handle.ToString() : "-" }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Bounds", c.Bounds.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Visible <summarized>", c.Visible.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Visible", System.DotNetEnvironment.IsControlVisible(c).ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Enabled <summarized>", c.Enabled.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Enabled", System.DotNetEnvironment.IsControlEnabled(c).ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "TabIndex", c.TabIndex.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Padding", c.Padding.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Margin", c.Margin.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Dock", c.Dock.ToString() }));
                    listviewProperties.Items.Add(new ListViewItem(new string[] { "Anchors", c.Anchor.ToString() }));

                    // A control with a handle is outlined at its window rectangle, which
                    // GetWindowRect gives in screen coordinates; a hidden one is drawn in silver.
                    if (c.IsHandleCreated)
                    {
                        System.Win32API.RECT rect2;
                        System.Win32API.GetWindowRect(c.Handle, out rect2);

                        rect = rect2.ToRectangle();

                        if (!c.Visible)
                        {
                            color = Color.Silver;
                        }
                    }
                    else
                    {
                        // Without a handle, the local rectangle is shifted by each control's
                        // position while climbing to the first ancestor that has one, then
                        // converted to screen. For example, a 10x10 control at (5,5) in a handled
                        // panel becomes (5,5,10,10) in the panel's client area. If no ancestor has
                        // a handle, rect stays null and nothing is drawn.
                        color = Color.Silver;

                        Rectangle tmp = new Rectangle(0, 0, c.Width, c.Height);
                        while (c.Parent != null)
                        {
                            tmp.Offset(c.Left, c.Top);
                            c = c.Parent;

                            if (c.IsHandleCreated)
                            {
                                rect = c.RectangleToScreen(tmp);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    VirtualControl v = treeviewControls.SelectedNode.Tag as VirtualControl;
                    if (v != null)
                    {
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Name", v.Name }));
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Bounds", v.Bounds.ToString() }));
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Bounds <absolute>", v.AbsoluteBounds.ToString() }));
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Visible <summarized>", v.Visible.ToString() }));
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Visible", v.IsVisible().ToString() }));
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Enabled <summarized>", v.Enabled.ToString() }));
                        listviewProperties.Items.Add(new ListViewItem(new string[] { "Enabled", v.IsEnabled().ToString() }));

                        // AbsoluteBounds is treated as coordinates in HostControl's client area
                        // and raised through ancestors without handles in the same way; reaching a
                        // root without a handle leaves rect null. Virtual controls keep the yellow
                        // colour.
                        Rectangle absBounds = v.AbsoluteBounds;

                        c = v.HostControl;

                        while (!c.IsHandleCreated)
                        {
                            if (c.Parent == null)
                            {
                                break;
                            }
                            absBounds.Offset(c.Left, c.Top);
                            c = c.Parent;
                        }

                        if (c.IsHandleCreated)
                        {
                            rect = c.RectangleToScreen(absBounds);
                        }
                    }
                }

                if (rect != null)
                {
                    indicatorForm.Show(rect.Value, 255, color, 0, true);
                }
            }
        }

        /// <summary>
        /// Runs on every close, including Escape through CancelButton, so the indicator window does
        /// not outlive the dialog.
        /// </summary>
        private void ControlTreeDialog_Closing(object sender, CancelEventArgs e)
        {
            indicatorForm.Hide();
            indicatorForm.Dispose();
            indicatorForm = null;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
