using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Diagnostics;
using System.Resources;
using System.ComponentModel;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// TreeView with checkboxes
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.TreeView))]
    public class TreeViewCB : AdvancedTreeView
    {
        #region Constants

        /// <summary>
        /// Maximum time in seconds between to clicks on the chechbox of the same tree node that lead to resetting the tree node's state to unchecked. (Only applies to TreeViewCheckBoxBehavior.AllNodesSelectable.)
        /// </summary>
        const int SUBNODE_INHERIT_STATE_TIMEOUT = 2;

        /// <summary>
        /// Checkbox states. Indices correspond to Win32 TV_ constants.
        /// </summary>
        const int STATE_IMG_CHECKBOX_NONE = 0;
        /// <summary>
        /// Empty is a reserved blank image; None draws no state image at all.
        /// </summary>
        const int STATE_IMG_CHECKBOX_EMPTY = 1;
        const int STATE_IMG__REGULAR_OFFSET = 2;
        const int STATE_IMG_CHECKBOX_UNCHECKED = 2;
        const int STATE_IMG_CHECKBOX_CHECKED = 3;
        const int STATE_IMG_CHECKBOX_INDETERMINATE = 4;

        /// <summary>
        /// Disabled checkboxes can be calculated by adding the offset to the index of the regular checkbox.
        /// </summary>
        const int STATE_IMG__DISABLED_OFFSET = 5;
        const int STATE_IMG_CHECKBOX_UNCHECKED_DISABLED = 5;
        const int STATE_IMG_CHECKBOX_CHECKED_DISABLED = 6;
        const int STATE_IMG_CHECKBOX_INDETERMINATE_DISABLED = 7;

        /// <summary>
        /// Maps a disabled image index back to its regular one, e.g. 6 (checked disabled) minus 3
        /// gives 3 (checked).
        /// </summary>
        const int STATE_IMG__REGULAR_TO_DISABLED_OFFSET = STATE_IMG__DISABLED_OFFSET - STATE_IMG__REGULAR_OFFSET;

        /// <summary>
        /// Tree view message sent when an item is deleted.
        /// </summary>
        const int TVM_DELETEITEM = 0x1101;
        #endregion
        #region Inner classes

        private delegate void UpdateTreeNodeStateDelegate(TreeNode treeNode);

        #endregion

        #region Fields

        System.ComponentModel.Container components;

        /// <summary>
        /// Shared by all instances and loaded once; slots are checked, unchecked, mixed and empty.
        /// </summary>
        static Bitmap[] DefaultCheckboxImages = null;
        ImageList imageListCheckboxes;

        Bitmap checkboxCheckedImage;
        Bitmap checkboxUncheckedImage;
        Bitmap checkboxMixedImage;

        bool useSystemCheckboxImages = false;
        TreeViewCheckBoxBehavior checkBoxBehavior = TreeViewCheckBoxBehavior.OnlyEndNodesSelectable; // Initial behavior: only end nodes can be selected by click.
        private DateTime lastToggleTime = DateTime.MinValue;
        TreeNode lastToggleNode;
        /// <summary>
        /// Holds states set before the window handle exists; they are applied and cleared in
        /// OnHandleCreated.
        /// </summary>
        Dictionary<TreeNode, TreeViewCheckBoxState> cachedCheckboxStates = new Dictionary<TreeNode, TreeViewCheckBoxState>();
        #endregion

        #region Constructors

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public TreeViewCB()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Instantiate image list for checkbox state images.
            this.imageListCheckboxes = new ImageList(components);
            this.imageListCheckboxes.ColorDepth = ColorDepth.Depth32Bit;
            // The system-drawn glyphs are centred in a bitmap of this size.
            this.imageListCheckboxes.ImageSize = new System.Drawing.Size(16, 16);

            // Load default checkbox images and assign checkbox images.
            if (DefaultCheckboxImages == null)
            {
                LoadDefaultCheckboxImages();
            }

            // Instances start with the shared defaults; the ShouldSerialize methods compare by
            // reference against them.
            checkboxCheckedImage = DefaultCheckboxImages[0];
            checkboxUncheckedImage = DefaultCheckboxImages[1];
            checkboxMixedImage = DefaultCheckboxImages[2];

            // Load images into image list with enabled and disabled versions.
            this.SetCustomCheckboxImages();
        } // TreeViewCheckBox

        #endregion

        #region Properties

        /// <summary>
        /// Selectabilty of tree nodes by clicking on their checkbox.
        /// </summary>
        [DefaultValue(TreeViewCheckBoxBehavior.OnlyEndNodesSelectable)]
        [Category("Behavior")]
        public TreeViewCheckBoxBehavior CheckBoxBehavior { get { return checkBoxBehavior; } set { checkBoxBehavior = value; } }

        /// <summary>
        /// Set this to use windows themed checkbox images.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool UseSystemCheckboxImages
        {
            get { return useSystemCheckboxImages; }
            set
            {
                if (value != useSystemCheckboxImages)
                {
                    useSystemCheckboxImages = value;
                    if (useSystemCheckboxImages)
                    {
                        SetSystemCheckboxImages();
                    }
                    else
                    {
                        SetCustomCheckboxImages();
                    }
                }
            }
        }

        /// <summary>
        /// Check box image when the box is checked.
        /// </summary>
        [Category("Appearance")]
        public Bitmap CheckboxCheckedImage
        {
            get { return checkboxCheckedImage; }
            set
            {
                if ((object)value != (object)checkboxCheckedImage)
                {
                    checkboxCheckedImage = value;
                    if (!useSystemCheckboxImages)
                    {
                        SetCustomCheckboxImages();
                    }
                }
            }
        }

        private bool ShouldSerializeCheckboxCheckedImage()
        {
            // Only a bitmap other than the shared default instance is written by the designer.
            return !(checkboxCheckedImage == DefaultCheckboxImages[0]);
        }

        private void ResetCheckboxCheckedImage()
        {
            CheckboxCheckedImage = DefaultCheckboxImages[0];
        }

        /// <summary>
        /// Check box image when the box is unchecked.
        /// </summary>
        [Category("Appearance")]
        public Bitmap CheckboxUncheckedImage
        {
            get { return checkboxUncheckedImage; }
            set
            {
                if ((object)value != (object)checkboxUncheckedImage)
                {
                    checkboxUncheckedImage = value;
                    if (!this.useSystemCheckboxImages)
                    {
                        SetCustomCheckboxImages();
                    }
                }
            }
        }

        private bool ShouldSerializeCheckboxUncheckedImage()
        {
            return !(checkboxUncheckedImage == DefaultCheckboxImages[1]);
        }

        private void ResetCheckboxUncheckedImage()
        {
            CheckboxUncheckedImage = DefaultCheckboxImages[1];
        }

        /// <summary>
        /// Check box image when the box is in mixed state.
        /// </summary>
        [Category("Appearance")]
        public Bitmap CheckboxMixedImage
        {
            get { return checkboxMixedImage; }
            set
            {
                if ((object)value != (object)checkboxMixedImage)
                {
                    checkboxMixedImage = value;
                    if (!useSystemCheckboxImages)
                    {
                        SetCustomCheckboxImages();
                    }
                }
            }
        }

        private bool ShouldSerializeCheckboxMixedImage()
        {
            return !(checkboxMixedImage == DefaultCheckboxImages[2]);
        }

        private void ResetCheckboxMixedImage()
        {
            CheckboxMixedImage = DefaultCheckboxImages[2];
        }

        /// <summary>
        /// Hides the &quot;CheckBoxes&quot; property from the designer and property editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CheckBoxes
        {
            get { return base.CheckBoxes; }
            set { base.CheckBoxes = value; }
        }

        #endregion

        #region Methods

        #region Checkbox Image Handling

        /// <summary>
        /// Loads default check box images from resource file
        /// </summary>
        void LoadDefaultCheckboxImages()
        {
            ResourceManager resources = new ResourceManager(typeof(TreeViewCB));
            // The fourth slot is the blank image used for the reserved indices 0 and 1.
            DefaultCheckboxImages = new Bitmap[4];

            DefaultCheckboxImages[0] = (Bitmap)resources.GetObject("TreeViewCB.CheckboxChecked");
            DefaultCheckboxImages[1] = (Bitmap)resources.GetObject("TreeViewCB.CheckboxUnchecked");
            DefaultCheckboxImages[2] = (Bitmap)resources.GetObject("TreeViewCB.CheckboxMixed");
            DefaultCheckboxImages[3] = (Bitmap)resources.GetObject("TreeViewCB.Empty");
        } // LoadDefaultCheckboxImages

        /// <summary>
        /// Sets the checkboxes to images stored in fields
        /// together with their disabled versions.
        /// </summary>
        void SetCustomCheckboxImages()
        {
            imageListCheckboxes.Images.Clear();

            // Indizes must correspond to Win32 TV_ constants!

            // No checkbox or empty (reserved)
            imageListCheckboxes.Images.Add(DefaultCheckboxImages[3]);
            // Index 1 is added as well so that unchecked lands at index 2, as the state constants
            // expect.
            imageListCheckboxes.Images.Add(DefaultCheckboxImages[3]);

            imageListCheckboxes.Images.Add(this.checkboxUncheckedImage);
            imageListCheckboxes.Images.Add(this.checkboxCheckedImage);
            imageListCheckboxes.Images.Add(this.checkboxMixedImage);

            // The disabled versions follow at indices 5 to 7 in the same order as the regular
            // ones.
            imageListCheckboxes.Images.Add(ImageProcessing.ConvertToDisabledR(this.checkboxUncheckedImage));
            imageListCheckboxes.Images.Add(ImageProcessing.ConvertToDisabledR(this.checkboxCheckedImage));
            imageListCheckboxes.Images.Add(ImageProcessing.ConvertToDisabledR(this.checkboxMixedImage));

            if (this.IsHandleCreated)
            {
                this.Invalidate(); // Needed to update the images.
            }
        } // SetCustomCheckboxImages

        /// <summary>
        /// Sets the checkboxes to images rendered by Windows as control appearance.
        /// </summary>
        void SetSystemCheckboxImages()
        {
            imageListCheckboxes.Images.Clear();

            // Indizes must correspond to Win32 TV_ constants!

            // No checkbox or empty (reserved)
            imageListCheckboxes.Images.Add(DefaultCheckboxImages[3]);
            imageListCheckboxes.Images.Add(DefaultCheckboxImages[3]);

            // Six images are added: unchecked, checked and mixed, each normal then disabled, at
            // indices 2 to 7.
            for (int i = 0; i < (STATE_IMG_CHECKBOX_INDETERMINATE_DISABLED - STATE_IMG__REGULAR_OFFSET + 1); i++)
            {
                Bitmap image = new Bitmap(this.imageListCheckboxes.ImageSize.Width, this.imageListCheckboxes.ImageSize.Height);

                CheckBoxState checkBoxState;
                switch (i)
                {
                    // Each case subtracts the regular offset because the loop index starts at 0
                    // where the image index starts at 2.
                    case STATE_IMG_CHECKBOX_UNCHECKED - STATE_IMG__REGULAR_OFFSET: checkBoxState = CheckBoxState.UncheckedNormal; break;
                    case STATE_IMG_CHECKBOX_CHECKED - STATE_IMG__REGULAR_OFFSET: checkBoxState = CheckBoxState.CheckedNormal; break;
                    case STATE_IMG_CHECKBOX_INDETERMINATE - STATE_IMG__REGULAR_OFFSET: checkBoxState = CheckBoxState.MixedNormal; break;
                    case STATE_IMG_CHECKBOX_UNCHECKED_DISABLED - STATE_IMG__REGULAR_OFFSET: checkBoxState = CheckBoxState.UncheckedDisabled; break;
                    case STATE_IMG_CHECKBOX_CHECKED_DISABLED - STATE_IMG__REGULAR_OFFSET: checkBoxState = CheckBoxState.CheckedDisabled; break;
                    case STATE_IMG_CHECKBOX_INDETERMINATE_DISABLED - STATE_IMG__REGULAR_OFFSET: checkBoxState = CheckBoxState.MixedDisabled; break;
                    default: throw new Exception("Unknown index");
                } // switch

                Graphics graphics = Graphics.FromImage(image);
                try
                {
                    Size checkBoxSize = CheckBoxRenderer.GetGlyphSize(graphics, checkBoxState);
                    // Centres the glyph, whose themed size may be smaller than the 16x16 image.
                    Point checkBoxPoint = new Point((image.Width - checkBoxSize.Width) / 2, (image.Height - checkBoxSize.Height) / 2);
                    CheckBoxRenderer.DrawCheckBox(graphics, checkBoxPoint, checkBoxState);
                }
                finally
                {
                    if (graphics != null)
                        graphics.Dispose();
                }

                imageListCheckboxes.Images.Add(image);
            }

            if (this.IsHandleCreated)
            {
                this.Invalidate(); // Needed to update the images.
            }
        }

        #endregion
        #region OnHandleCreated

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // The state image list can only be attached once a handle exists, so it is attached
            // here and not in the constructor.
            Win32API.SendMessage(
                this.Handle,
                Win32API.TVM_SETIMAGELIST,
                (int)Win32API.TVSIL.STATE,
                this.imageListCheckboxes.Handle);

            foreach (var item in cachedCheckboxStates)
            {
                // Nodes that were removed from this tree while cached are skipped.
                if (item.Key.TreeView == this)
                {
                    SetTreeNodeStateInternal(item.Key, item.Value);
                }
            }

            cachedCheckboxStates.Clear();
        } // OnHandleCreated

        #endregion

        #region OnEnabledChanged

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // for gray backround
            if (this.Enabled)
            {
                // An empty colour returns the control to its default background.
                this.BackColor = System.Drawing.Color.Empty;
            }
            else
            {
                this.BackColor = System.Drawing.SystemColors.Control;
            }

            // Images are chosen by enabled state, so every node is rewritten with its current
            // state to switch between regular and disabled images.
            if (this.IsHandleCreated && this.Nodes.Count > 0)
            {
                TreeNode treeNode = this.Nodes[0];
                // Walks the tree depth-first without recursion: descend to the first child,
                // otherwise climb until a node has a next sibling.
                while (treeNode != null)
                {
                    SetTreeNodeStateInternal(treeNode, this.GetTreeNodeState(treeNode));

                    if (treeNode.Nodes.Count > 0)
                    {
                        treeNode = treeNode.Nodes[0];
                        continue;
                    }

                    while ((treeNode != null) && (treeNode.NextNode == null))
                    {
                        treeNode = treeNode.Parent;
                    }

                    if (treeNode != null)
                    {
                        treeNode = treeNode.NextNode;
                    }
                }
            }
        } // OnEnabledChanged

        #endregion

        #region OnMouseUp

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // A click only toggles when it lands on a state image, not on the label.
            TreeNode treeNode = GetTreeNodeHitAtCheckBoxByClientPosition(e.X, e.Y);
            if (treeNode != null)
            {
                ToggleTreeNodeState(treeNode);
            }
        } // OnMouseUp

        #endregion

        #region OnKeyUp

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.KeyCode == Keys.Space && this.SelectedNode != null)
            {
                ToggleTreeNodeState(this.SelectedNode);
            }
        } // OnKeyUp

        #endregion

        #region OnBeforeExpand

        protected override void OnBeforeExpand(System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // The event carries no click position, so the current mouse position decides whether a
            // checkbox was hit.
            TreeNode treeNode = GetTreeNodeHitAtCheckBoxByScreenPosition(Control.MousePosition.X, Control.MousePosition.Y);
            if (treeNode != null)
            {
                // Cancel expand when user clicked on checkbox.
                e.Cancel = true;
            }
        }

        #endregion

        #region OnBeforeCollapse

        protected override void OnBeforeCollapse(System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            TreeNode treeNode = GetTreeNodeHitAtCheckBoxByScreenPosition(Control.MousePosition.X, Control.MousePosition.Y);
            if (treeNode != null)
            {
                // Cancel collapse when user clicked on checkbox.
                e.Cancel = true;
            }
        }
        #endregion

        #region WndProc

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case TVM_DELETEITEM:
                    {
                        // The node is still attached here because the message is handled before
                        // the base control deletes it.
                        TreeNode treeNode = TreeNode.FromHandle(this, m.LParam);
                        if (treeNode != null && treeNode.Parent != null)
                        {
                            // Update the parent's state once the node has been removed.
                            this.BeginInvoke(
                                new UpdateTreeNodeStateDelegate(UpdateTreeNodeState),
                                new Object[] { treeNode.Parent });
                        }
                    }
                    break;
            }

            base.WndProc(ref m);
        }

        #endregion
        #region GetTreeNodeState

        /// <summary>
        /// Gets the state of the check box of the specified tree node.
        /// </summary>
        /// <param name="treeNode">The tree node to query.</param>
        public TreeViewCheckBoxState GetTreeNodeState(TreeNode treeNode)
        {
            TreeViewCheckBoxState checkBoxState = TreeViewCheckBoxState.None;

            // Before the handle exists, the state comes from the cache, or None if the node was
            // never set.
            if (this.IsHandleCreated)
            {
                Win32API.TVITEM treeViewItem = new Win32API.TVITEM();
                treeViewItem.mask = Win32API.TVIF_HANDLE | Win32API.TVIF_STATE;
                treeViewItem.hItem = treeNode.Handle;
                treeViewItem.stateMask = Win32API.TVIS_STATEIMAGEMASK;
                treeViewItem.state = 0;

                int result = Win32API.SendMessage(Handle, Win32API.TVM_GETITEM, 0, ref treeViewItem);
                if (result != 0)
                {
                    uint stateImageIndex = Win32API.TV_IndexToStateImageMask_Reverse(treeViewItem.state);

                    // Disabled images map back to their regular state, so callers never see
                    // whether the tree is enabled.
                    if (stateImageIndex >= STATE_IMG__DISABLED_OFFSET)
                    {
                        stateImageIndex -= STATE_IMG__REGULAR_TO_DISABLED_OFFSET;
                    }

                    switch (stateImageIndex)
                    {
                        case STATE_IMG_CHECKBOX_EMPTY: checkBoxState = TreeViewCheckBoxState.Empty; break;
                        case STATE_IMG_CHECKBOX_UNCHECKED: checkBoxState = TreeViewCheckBoxState.Unchecked; break;
                        case STATE_IMG_CHECKBOX_CHECKED: checkBoxState = TreeViewCheckBoxState.Checked; break;
                        case STATE_IMG_CHECKBOX_INDETERMINATE: checkBoxState = TreeViewCheckBoxState.Indeterminate; break;
                        default: checkBoxState = TreeViewCheckBoxState.None; break;
                    }
                }
                else
                {
                    Trace.WriteLine("Getting tree node state failed! (GetLastError=" + Win32API.GetLastError() + ")");
                }
            }
            else if (cachedCheckboxStates.TryGetValue(treeNode, out var x))
            {
                checkBoxState = x;
            }

            return checkBoxState;
        }

        #endregion

        #region SetTreeNodeState

        /// <summary>
        /// Sets the check box state of the specified tree node.
        /// Updates parent and child nodes whichever applicableusing current checkbox behavior
        /// </summary>
        /// <param name="treeNode">The tree node to set.</param>
        /// <param name="checkBoxState">The state to set.</param>
        public void SetTreeNodeState(TreeNode treeNode, TreeViewCheckBoxState checkBoxState, bool recursive = false)
        {
            if (treeNode != null)
            {
                // A recursive set pushes the state down to all descendants; in the inheritance
                // mode unchecking always clears the subtree.
                if (recursive ||
                    ((this.checkBoxBehavior == TreeViewCheckBoxBehavior.OnlyEndNodesSelectable) && (checkBoxState != TreeViewCheckBoxState.None) && (checkBoxState != TreeViewCheckBoxState.Empty)) ||
                    ((this.checkBoxBehavior == TreeViewCheckBoxBehavior.AllNodesSelectableWithInheritance) && (checkBoxState == TreeViewCheckBoxState.Unchecked)))
                {
                    // update nodes recursively
                    SetTreeNodeStateRecursive(treeNode, checkBoxState, true);
                }
                else
                {
                    // update actual node checkbox
                    SetTreeNodeStateInternal(treeNode, checkBoxState, false);
                }

                // After any change the ancestors are recalculated from their children.
                if (treeNode.Parent != null)
                {
                    UpdateTreeNodeState(treeNode.Parent);
                }
            }
        }

        #endregion
        #region ToggleTreeNodeState

        /// <summary>
        /// Toggle the check box state of the specified tree node
        /// </summary>
        /// <param name="treeNode">The tree node to set.</param>
        public void ToggleTreeNodeState(TreeNode treeNode)
        {
            var oldState = GetTreeNodeState(treeNode);
            var oldLastToggleNode = this.lastToggleNode;

            // Cleared here so that only a toggle that records it again can start a new
            // double-click window.
            this.lastToggleNode = null;

            // Suppresses redraws while many nodes may change; every path reaches the EndUpdate
            // below.
            BeginUpdate();

            switch (oldState)
            {
                case TreeViewCheckBoxState.Indeterminate:
                    // one (but not all) or more child nodes are checked
                    // toggle state -> change to checked
                    SetTreeNodeState(treeNode, TreeViewCheckBoxState.Checked, true);
                    break;
                case TreeViewCheckBoxState.Unchecked:
                    {
                        if (this.checkBoxBehavior == TreeViewCheckBoxBehavior.OnlyEndNodesSelectable)
                        {
                            // Check unchecked node.
                            SetTreeNodeState(treeNode, TreeViewCheckBoxState.Checked, true);
                        }
                        else
                        {
                            // A second click on the same parent node within the timeout unchecks
                            // the whole subtree instead of checking only the node.
                            if ((this.checkBoxBehavior == TreeViewCheckBoxBehavior.AllNodesSelectable) &&
                                (object)treeNode == (object)oldLastToggleNode &&
                                (DateTime.Now - this.lastToggleTime) < TimeSpan.FromSeconds(SUBNODE_INHERIT_STATE_TIMEOUT))
                            {
                                // Switch back to inherited checkbox state by double-clicking within SUBNODE_INHERIT_STATE_TIMEOUT.
                                SetTreeNodeState(treeNode, TreeViewCheckBoxState.Unchecked, true);
                            }
                            else
                            {
                                // Only the node itself is checked; its children keep their own
                                // states.
                                SetTreeNodeState(treeNode, TreeViewCheckBoxState.Checked, false);

                                // Update timing variables to save last double-click.
                                if (treeNode.Nodes.Count > 0)
                                {
                                    this.lastToggleTime = DateTime.Now;
                                    this.lastToggleNode = treeNode;
                                }
                            }
                        }
                    }
                    break;
                case TreeViewCheckBoxState.Checked:
                    {
                        if (this.checkBoxBehavior == TreeViewCheckBoxBehavior.OnlyEndNodesSelectable)
                        {
                            // Uncheck checked node.
                            SetTreeNodeState(treeNode, TreeViewCheckBoxState.Unchecked, true);
                        }
                        else
                        {
                            // A second click within the timeout checks the whole subtree.
                            if ((object)treeNode == (object)oldLastToggleNode &&
                                (DateTime.Now - this.lastToggleTime) < TimeSpan.FromSeconds(SUBNODE_INHERIT_STATE_TIMEOUT))
                            {
                                // Switch back to regular checkbox state by double-clicking within SUBNODE_INHERIT_STATE_TIMEOUT.
                                SetTreeNodeState(treeNode, TreeViewCheckBoxState.Checked, true);
                            }
                            else
                            {
                                if (this.checkBoxBehavior == TreeViewCheckBoxBehavior.AllNodesSelectableWithInheritance)
                                {
                                    SetTreeNodeState(treeNode, TreeViewCheckBoxState.Unchecked, true);
                                }
                                else
                                {
                                    SetTreeNodeState(treeNode, TreeViewCheckBoxState.Unchecked, false);

                                    // Update timing variables to save last double-click.
                                    if (treeNode.Nodes.Count > 0)
                                    {
                                        this.lastToggleTime = DateTime.Now;
                                        this.lastToggleNode = treeNode;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            EndUpdate();
        }

        #endregion
        #region AddTreeNode

        public TreeNode AddTreeNode(TreeNode parentNode, string nodeText, int imageIndex, TreeViewCheckBoxState checkBoxState)
        {
            TreeNode childNode = new TreeNode(nodeText);
            childNode.ImageIndex = imageIndex;
            childNode.SelectedImageIndex = imageIndex;
            if (parentNode == null)
            {
                this.Nodes.Add(childNode);
            }
            else
            {
                parentNode.Nodes.Add(childNode);
            }

            // The new node is set directly; the parent is then recalculated to take in the new
            // child.
            SetTreeNodeStateInternal(childNode, checkBoxState);

            if (childNode.Parent != null)
            {
                UpdateTreeNodeState(childNode.Parent);
            }

            return childNode;
        }

        #endregion
        #region SetTreeNodeStateRecursive

        /// <summary>
        /// Recursively set the check box state of the specified tree node and all child nodes.
        /// </summary>
        /// <param name="treeNode">The tree node to set.</param>
        void SetTreeNodeStateRecursive(TreeNode treeNode, TreeViewCheckBoxState checkBoxState, bool force)
        {
            var state = GetTreeNodeState(treeNode);
            // Descendants without a checkbox (None or Empty) keep that state; force applies only
            // to the node the call started with.
            if (force || ((state != TreeViewCheckBoxState.None) && (state != TreeViewCheckBoxState.Empty)))
            {
                // Update current node.
                SetTreeNodeStateInternal(treeNode, checkBoxState);
            }

            // Update child tree nodes.
            foreach (TreeNode childTreeNode in treeNode.Nodes)
            {
                // Children are never forced, so nodes without checkboxes deeper down stay as they
                // are.
                SetTreeNodeStateRecursive(childTreeNode, checkBoxState, false);
            }
        }
        #endregion
        #region SetTreeNodeStateInternal

        /// <summary>
        /// Sets the check box state of the specified tree node without checking
        /// if "CheckBoxes" property is set and without updating parent or child nodes.
        /// </summary>
        /// <param name="treeNode">The tree node to set.</param>
        void SetTreeNodeStateInternal(
            TreeNode treeNode,
            TreeViewCheckBoxState checkBoxState,
            bool raiseEvent = false)
        {
            if (IsHandleCreated)
            {
                Win32API.TVITEM treeViewItem = new Win32API.TVITEM();
                treeViewItem.mask = Win32API.TVIF_HANDLE | Win32API.TVIF_STATE;
                treeViewItem.hItem = treeNode.Handle;
                treeViewItem.stateMask = Win32API.TVIS_STATEIMAGEMASK;

                switch (checkBoxState)
                {
                    case TreeViewCheckBoxState.None:
                        // The managed Checked flag is kept in line so that only the checked state
                        // reads true.
                        treeNode.Checked = false;
                        treeViewItem.state = STATE_IMG_CHECKBOX_NONE;
                        break;
                    case TreeViewCheckBoxState.Empty:
                        treeNode.Checked = false;
                        treeViewItem.state = STATE_IMG_CHECKBOX_EMPTY;
                        break;
                    case TreeViewCheckBoxState.Unchecked:
                        treeNode.Checked = false;
                        treeViewItem.state = STATE_IMG_CHECKBOX_UNCHECKED;
                        break;
                    case TreeViewCheckBoxState.Checked:
                        treeNode.Checked = true;
                        treeViewItem.state = STATE_IMG_CHECKBOX_CHECKED;
                        break;
                    case TreeViewCheckBoxState.Indeterminate:
                        treeNode.Checked = false;
                        treeViewItem.state = STATE_IMG_CHECKBOX_INDETERMINATE;
                        break;
                }

                // Disabled images follow the regular ones: 2 becomes 5, 3 becomes 6 and 4 becomes
                // 7.
                if (!this.Enabled && treeViewItem.state >= STATE_IMG_CHECKBOX_UNCHECKED)
                {
                    treeViewItem.state = treeViewItem.state + STATE_IMG__REGULAR_OFFSET + 1;
                }

                // The index is shifted into the state image bits of the item state.
                treeViewItem.state = Win32API.TV_IndexToStateImageMask(treeViewItem.state);

                int result = Win32API.SendMessage(Handle, Win32API.TVM_SETITEM, 0, ref treeViewItem);
                if (result == 0)
                {
                    Trace.WriteLine("Setting tree node state failed! (GetLastError=" + Win32API.GetLastError() + ")");
                }
            }
            else
            {
                // Without a handle the state is only cached; it is applied once the handle is
                // created.
                cachedCheckboxStates[treeNode] = checkBoxState;
            }

            if (raiseEvent)
            {
                this.OnAfterCheck(new TreeViewEventArgs(treeNode, TreeViewAction.Unknown));
            }
        }

        #endregion
        #region UpdateTreeNodeState

        /// <summary>
        /// Update state of the specified node (indeterminate, checked or unchecked) depending on its child nodes.
        /// </summary>
        /// <param name="treeNode"></param>
        void UpdateTreeNodeState(TreeNode treeNode)
        {
            // With AllNodesSelectable a parent's state never follows its children.
            if (this.checkBoxBehavior != TreeViewCheckBoxBehavior.AllNodesSelectable)
            {
                TreeViewCheckBoxState oldState = this.GetTreeNodeState(treeNode);
                // A node without a checkbox is passed over, and the ancestor above it is
                // recalculated instead.
                if ((oldState == TreeViewCheckBoxState.None) || (oldState == TreeViewCheckBoxState.Empty))
                {
                    // Update parent instead of Indeterminate.
                    if (treeNode.Parent != null)
                    {
                        UpdateTreeNodeState(treeNode.Parent);
                    }
                }
                else
                {
                    TreeViewCheckBoxState newState = CalculateTreeNodeStateRecursive(treeNode);
                    // None means no child has a checkbox, so the node keeps its state.
                    if (newState != TreeViewCheckBoxState.None)
                    {
                        if (this.checkBoxBehavior == TreeViewCheckBoxBehavior.AllNodesSelectableWithInheritance)
                        {
                            // Replace "Indeterminate" with "Checked"
                            if (newState == TreeViewCheckBoxState.Indeterminate)
                            {
                                // With inheritance a parent with some checked children shows as
                                // checked, not mixed.
                                newState = TreeViewCheckBoxState.Checked;
                            }
                            else if (newState != TreeViewCheckBoxState.Checked)
                            {
                                // Only checked is taken from the children in this mode; an
                                // all-unchecked result does not clear the parent.
                                newState = oldState;
                            }
                        }

                        // Stops climbing once a level is unchanged, because the levels above
                        // cannot change either.
                        if (newState != oldState)
                        {
                            // If state has changed, update node state and go recursively one level
                            // up recursively updating all parents.

                            SetTreeNodeStateInternal(treeNode, newState);

                            if (treeNode.Parent != null)
                            {
                                UpdateTreeNodeState(treeNode.Parent);
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region CalculateTreeNodeStateRecursive

        /// <summary>
        /// Recursively calculates the new state of a tree node according to its children.
        /// </summary>
        /// <param name="treeNode"></param>
        TreeViewCheckBoxState CalculateTreeNodeStateRecursive(TreeNode treeNode)
        {
            TreeViewCheckBoxState state = TreeViewCheckBoxState.None;

            foreach (TreeNode childTreeNode in treeNode.Nodes)
            {
                TreeViewCheckBoxState checkBoxState = this.GetTreeNodeState(childTreeNode);
                // A child without a checkbox is counted by the states of its own descendants.
                if ((checkBoxState == TreeViewCheckBoxState.None) || (checkBoxState == TreeViewCheckBoxState.Empty))
                {
                    // Recursively go down one level to calculate checkbox state of this child tree node.
                    // Calculated state will overwrite the checkbox state obtained from the tree view.
                    checkBoxState = CalculateTreeNodeStateRecursive(childTreeNode);
                }

                if ((checkBoxState != TreeViewCheckBoxState.None) && (checkBoxState != TreeViewCheckBoxState.Empty))
                {
                    if (state == TreeViewCheckBoxState.None)
                    {
                        // Initialize.
                        state = checkBoxState;
                    }
                    else
                    {
                        // E.g. one checked and one unchecked child give Indeterminate; the
                        // remaining children cannot change that.
                        if (checkBoxState != state)
                        {
                            // Non-Uniform child nodes --> switch to indeterminate, stop checking.
                            state = TreeViewCheckBoxState.Indeterminate;
                            break;
                        }
                    }
                }
            }

            // None when there are no children, or none of them has a checkbox.
            return state;
        }

        #endregion
        #region GetTreeNodeHitAtCheckBoxByScreenPosition

        /// <summary>
        /// Gets the tree node at the checkbox at the specified position on the screen.
        /// </summary>
        /// <param name="x">x-Coordinate of the position in the check box.</param>
        /// <param name="y">y-Coordinate of the position in the check box.</param>
        TreeNode GetTreeNodeHitAtCheckBoxByScreenPosition(int x, int y)
        {
            Point point = this.PointToClient(new Point(x, y));
            return GetTreeNodeHitAtCheckBoxByClientPosition(point.X, point.Y);
        }

        #endregion
        #region GetTreeNodeHitAtCheckBoxByClientPosition

        /// <summary>
        /// Gets the tree node at the checkbox at the specified position inside the client area of the tree view.
        /// </summary>
        /// <param name="x">x-Coordinate of the position in the check box.</param>
        /// <param name="y">y-Coordinate of the position in the check box.</param>
        TreeNode GetTreeNodeHitAtCheckBoxByClientPosition(int x, int y)
        {
            TreeNode treeNode = null;

            Win32API.TVHITTESTINFO hitTestInfo = new Win32API.TVHITTESTINFO();
            hitTestInfo.pt.x = x;
            hitTestInfo.pt.y = y;
            IntPtr result = new IntPtr(Win32API.SendMessage(Handle, Win32API.TVM_HITTEST, 0, ref hitTestInfo));

            // Only the state icon area counts as a checkbox hit.
            if (result != IntPtr.Zero && (hitTestInfo.flags & Win32API.TVHT_ONITEMSTATEICON) != 0)
            {
                treeNode = TreeNode.FromHandle(this, result);
            }

            return treeNode;
        }

        #endregion

        #endregion
    }
}
