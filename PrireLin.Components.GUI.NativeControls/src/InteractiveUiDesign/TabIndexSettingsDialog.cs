/*
 * Form that shows a tree of controls and lets the user reorder sibling nodes with four move
 * buttons. Selecting a node flashes an indicator window over the control stored in that node's
 * Tag. Initialize must be called after construction, since it fills the icon list, inserts the
 * tree and creates the indicator that the close handler disposes. Nodes whose ForeColor is
 * GrayText stay fixed at their index and cannot be moved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Resources;
using System.Reflection;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.InteractiveUiDesign {
	internal class TabIndexSettingsDialog : System.Windows.Forms.Form {
		private Seperator seperatorActionArea;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonMoveTop;
		private System.Windows.Forms.TreeView treeviewControls;
		private System.Windows.Forms.Button buttonMoveUp;
		private System.Windows.Forms.Button buttonMoveDown;
		private System.Windows.Forms.Button buttonMoveBottom;
		private System.Windows.Forms.ImageList imagelistTreeIcons;
		private System.Windows.Forms.Button buttonOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in Initialize and disposed and cleared in the Closing handler.
        /// </summary>
        private IndicatorWindow indicatorForm;

		protected override void Dispose( bool disposing ) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabIndexSettingsDialog));
            this.seperatorActionArea = new PrireLin.Components.GUI.NativeControls.Seperator();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.treeviewControls = new System.Windows.Forms.TreeView();
            this.imagelistTreeIcons = new System.Windows.Forms.ImageList(this.components);
            this.buttonMoveTop = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonMoveBottom = new System.Windows.Forms.Button();
            this.seperatorActionArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // seperatorActionArea
            // 
            this.seperatorActionArea.Controls.Add(this.buttonOk);
            this.seperatorActionArea.Controls.Add(this.buttonCancel);
            this.seperatorActionArea.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.seperatorActionArea.Location = new System.Drawing.Point(0, 608);
            this.seperatorActionArea.Name = "seperatorActionArea";
            this.seperatorActionArea.Size = new System.Drawing.Size(504, 40);
            this.seperatorActionArea.TabIndex = 0;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Image = ((System.Drawing.Image)(resources.GetObject("buttonOk.Image")));
            this.buttonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOk.Location = new System.Drawing.Point(248, 8);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(120, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Set Indeces...";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCancel.Location = new System.Drawing.Point(376, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(120, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // treeviewControls
            // 
            this.treeviewControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeviewControls.HideSelection = false;
            this.treeviewControls.ImageIndex = 0;
            this.treeviewControls.ImageList = this.imagelistTreeIcons;
            this.treeviewControls.Location = new System.Drawing.Point(8, 8);
            this.treeviewControls.Name = "treeviewControls";
            this.treeviewControls.SelectedImageIndex = 0;
            this.treeviewControls.Size = new System.Drawing.Size(424, 592);
            this.treeviewControls.TabIndex = 1;
            // 
            // imagelistTreeIcons
            // 
            this.imagelistTreeIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imagelistTreeIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imagelistTreeIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonMoveTop
            // 
            this.buttonMoveTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveTop.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveTop.Image")));
            this.buttonMoveTop.Location = new System.Drawing.Point(440, 8);
            this.buttonMoveTop.Name = "buttonMoveTop";
            this.buttonMoveTop.Size = new System.Drawing.Size(56, 48);
            this.buttonMoveTop.TabIndex = 2;
            this.buttonMoveTop.Click += new System.EventHandler(this.buttonMoveTop_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveUp.Image")));
            this.buttonMoveUp.Location = new System.Drawing.Point(440, 64);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(56, 48);
            this.buttonMoveUp.TabIndex = 3;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveDown.Image")));
            this.buttonMoveDown.Location = new System.Drawing.Point(440, 496);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(56, 48);
            this.buttonMoveDown.TabIndex = 4;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveBottom
            // 
            this.buttonMoveBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveBottom.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveBottom.Image")));
            this.buttonMoveBottom.Location = new System.Drawing.Point(440, 552);
            this.buttonMoveBottom.Name = "buttonMoveBottom";
            this.buttonMoveBottom.Size = new System.Drawing.Size(56, 48);
            this.buttonMoveBottom.TabIndex = 5;
            this.buttonMoveBottom.Click += new System.EventHandler(this.buttonMoveBottom_Click);
            // 
            // TabIndexSettingsDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(504, 648);
            this.Controls.Add(this.buttonMoveBottom);
            this.Controls.Add(this.buttonMoveDown);
            this.Controls.Add(this.buttonMoveUp);
            this.Controls.Add(this.buttonMoveTop);
            this.Controls.Add(this.treeviewControls);
            this.Controls.Add(this.seperatorActionArea);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TabIndexSettingsDialog";
            this.Text = "Edit Tab Order";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TabIndexSettingsDialog_Closing);
            this.seperatorActionArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		public TabIndexSettingsDialog() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The icon at position n in iconIds becomes image index n, so node ImageIndex values refer
		/// to that order.
		/// </summary>
		public void Initialize(TreeNode rootNode, StringCollection iconIds) {
            Assembly thisAssembly = this.GetType().Assembly;
            ResourceManager iconResources = null;

            String[] resNames = thisAssembly.GetManifestResourceNames();
            for (int i = 0; i < resNames.GetLength(0); ++i) {
                if (resNames[i].EndsWith("ControlIcons.resources")) {
                    // Trimming the extension turns the manifest name ending in ".resources" into
                    // the base name that ResourceManager expects.
                    iconResources = new ResourceManager(System.IO.Path.GetFileNameWithoutExtension(resNames[i]), thisAssembly);
                    break;
                }
            }
            if (iconResources == null) {
                throw new Exception("Did not found embedded file type icons!");
            }

            foreach (string id in iconIds) {
                imagelistTreeIcons.Images.Add((Image)iconResources.GetObject(id));
            }
            treeviewControls.Nodes.Add(rootNode);
            treeviewControls.SelectedNode = rootNode;
            // The handler is attached after the initial selection is set, so that assignment does
            // not trigger a highlight.
            treeviewControls.AfterSelect += new TreeViewEventHandler(treeviewControls_AfterSelect);
            rootNode.Expand();

            indicatorForm = new IndicatorWindow();
		}

		private void buttonMoveTop_Click(object sender, System.EventArgs e) {
			// int.MinValue and int.MaxValue act as markers for "first" and "last" in MoveNode
			// rather than as step sizes.
			MoveNode(int.MinValue);
		}

		private void buttonMoveUp_Click(object sender, System.EventArgs e) {
			MoveNode(-1);
		}

		private void buttonMoveDown_Click(object sender, System.EventArgs e) {
			MoveNode(1);
		}

		private void buttonMoveBottom_Click(object sender, System.EventArgs e) {
			MoveNode(int.MaxValue);
		}

		/// <summary>
		/// Only the selected node's siblings are reordered, and the root, having no parent, is
		/// never moved. Grayed siblings are left out of the index math and put back at their
		/// original positions.
		/// </summary>
		private void MoveNode(int step) {
			TreeNode nodeToMove = treeviewControls.SelectedNode;
			if((nodeToMove != null) && (nodeToMove.Parent != null)) {
				TreeNode parentNode = nodeToMove.Parent;
				List<TreeNode> children = new List<TreeNode>();
				int oldIndex = 0;
				foreach(TreeNode tn in parentNode.Nodes) {
					if(tn.ForeColor != SystemColors.GrayText) {
						if(tn == nodeToMove) {
							oldIndex = children.Count;
						}
						children.Add(tn);
					}
				}
				int newIndex;
				if(step == int.MaxValue) {
					newIndex = children.Count - 1;
				} else if(step == int.MinValue) {
					newIndex = 0;
				} else {
					newIndex = oldIndex + step;
				}
				// Steps past either end, or to the same place, do nothing. For example, Up on the
				// first movable node gives newIndex -1.
				if((newIndex != oldIndex) && (newIndex >= 0) && (newIndex < children.Count)) {
					children.RemoveAt(oldIndex);
					children.Insert(newIndex, nodeToMove);
					// Reinserting in ascending index order restores each grayed node to its slot.
					// Example: for siblings A, g, B, C with C moved up, the list goes from [A,C,B]
					// to [A,g,C,B].
					for(int i = 0; i < parentNode.Nodes.Count; ++i) {
						if(parentNode.Nodes[i].ForeColor == SystemColors.GrayText)
							children.Insert(i, parentNode.Nodes[i]);
					}
					// Detached so that clearing, refilling and reselecting the nodes do not flash
					// the indicator.
					treeviewControls.AfterSelect -= new TreeViewEventHandler(treeviewControls_AfterSelect);
					treeviewControls.BeginUpdate();
					parentNode.Nodes.Clear();
					parentNode.Nodes.AddRange(children.ToArray());
					treeviewControls.SelectedNode = nodeToMove;
					treeviewControls.EndUpdate();
					treeviewControls.AfterSelect += new TreeViewEventHandler(treeviewControls_AfterSelect);
				}
			}
		}

		/// <summary>
		/// Each node's Tag must hold a Control. Yellow marks a visible control with a handle and
		/// BlueViolet a hidden one. Violet marks a control without a handle, whose bounds come from
		/// its nearest ancestor that has one.
		/// </summary>
		private void treeviewControls_AfterSelect(object sender, TreeViewEventArgs e) {
			if(treeviewControls.SelectedNode != null) {
				buttonMoveBottom.Enabled = treeviewControls.SelectedNode.ForeColor != SystemColors.GrayText;
				buttonMoveDown.Enabled = buttonMoveBottom.Enabled;
				buttonMoveUp.Enabled = buttonMoveBottom.Enabled;
				buttonMoveTop.Enabled = buttonMoveBottom.Enabled;

				Control c = treeviewControls.SelectedNode.Tag as Control;
				Rectangle rect = Rectangle.Empty;
				Color color;
				if(c.IsHandleCreated) {
                    Win32API.RECT rc;
                    Win32API.GetWindowRect(c.Handle, out rc);
                    rect = rc.ToRectangle();
					if(c.Visible) {
						color = Color.Yellow;
					} else {
						color = Color.BlueViolet;
					}
				} else {
					color = Color.Violet;
					Rectangle rc = new Rectangle(0, 0, c.Width, c.Height);
					// Offsets add up while walking up the parents. A control at (10,5) inside a
					// panel at (20,30) gives (30,35) relative to the first ancestor with a handle.
					// If no ancestor has a handle, rect stays empty and nothing is shown.
					while(c.Parent != null) {
						rc.Offset(c.Left, c.Top);
						c = c.Parent;
						if(c.IsHandleCreated) {
							rect = c.RectangleToScreen(rc);
							break;
						}
					}
				}
				if(!rect.IsEmpty) {
					// Zero-sized controls are widened to 1 pixel so the indicator still appears.
					rect.Width = Math.Max(rect.Width, 1);
					rect.Height = Math.Max(rect.Height, 1);
                    indicatorForm.Show(rect, 255, color, 1000, true);
				}
			}
		}

        private void TabIndexSettingsDialog_Closing(object sender, CancelEventArgs e) {
            indicatorForm.Hide();
            indicatorForm.Dispose();
            indicatorForm = null;
        }

		/// <summary>
		/// Both buttons just close the form. The outcome comes from the DialogResult set on each
		/// button.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e) {
			Close();
		}

		private void buttonOk_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
