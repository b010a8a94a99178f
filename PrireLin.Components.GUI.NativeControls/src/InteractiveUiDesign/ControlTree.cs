/*
 * Builds a tree of a container's controls, including virtual controls hosted inside them and real
 * controls boxed inside those, and shows it in a dialog with an icon for each control type. The
 * tree is built once in the constructor, so later changes to the controls do not appear when Show
 * is called. Show passes the tree and the icon ids to a ControlTreeDialog and reports the dialog's
 * result to the stored callback when it closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;

using PrireLin.Components.GUI.NativeControls.VirtualControls;

namespace PrireLin.Components.GUI.NativeControls.InteractiveUiDesign
{
	public class ControlTree
	{
		private ContainerControl		controlContainer;
		private TreeNode				controlTreeRoot;
		private DialogClosedEventHandler		closedEventHandler;

		/// <summary>
		/// A node's ImageIndex is the position of its id in this list. So the order here decides
		/// which image each control type gets, and inserting or reordering shifts every later icon.
		/// </summary>
		private StringCollection				iconIds	= new StringCollection();

		#region Constructor
		public ControlTree(ContainerControl controlContainer)
		{
			this.controlContainer = controlContainer;

			// Initializing IconIDs for Icons added by image list in resource file
			this.iconIds.AddRange(new string[]{	"button", "checkbox", "combobox", "groupbox", "label" , "treeview", "menu", "panel", 
												  "progressbar", "radiobutton", "scrollbar", "separator", "separator-label", "splitter", 
												  "statusbar", "tab", "tab-control", "textbox", "toolbar", "usercontrol", "picturebox", "unkown"});

			// Create Control Tree
			this.controlTreeRoot	= this.CreateControlTree(this.controlContainer);
		}
		#endregion
		#region Show Dialog
		public void Show(DialogClosedEventHandler closedEventHandler)
		{
			// Only the latest handler is kept; calling Show again replaces it for every dialog
			// still open.
			this.closedEventHandler = closedEventHandler;

			ControlTreeDialog controlTreeDialog	= new ControlTreeDialog();
			controlTreeDialog.Initialize(this.controlTreeRoot, this.iconIds);
			
			// Hook up dialog
			controlTreeDialog.Closed			+= new EventHandler(this.controlTreeDialog_Closed);
			
			// Show dialog
			controlTreeDialog.Show();
		}

		/// <summary>
		/// Reports the closing dialog's DialogResult, read from the sender, with this ControlTree
		/// as the event's sender; nothing happens if no handler was given.
		/// </summary>
		private void controlTreeDialog_Closed(object sender, EventArgs e)
		{
			if(this.closedEventHandler != null)
				this.closedEventHandler(this, new DialogClosedEventArgs((sender as Form).DialogResult));
		}
		#endregion
		#region Control tree create functions
		/// <summary>
		/// Builds the tree depth-first: a node's text is "Name [Text]" and its Tag holds the
		/// control. Real children come first, in Controls order. A virtual-control host gets one
		/// extra, last child holding its adapter's virtual tree.
		/// </summary>
		private TreeNode CreateControlTree(Control currentControl)
		{
			TreeNode node					= new TreeNode(currentControl.Name + " [" + currentControl.Text + "]");
			node.Tag						= currentControl;
			
			// Set Control image according to Control type
			this.SetControlImage(node, currentControl);

			// Create child trees recursively
			foreach(Control c in currentControl.Controls)
			{
				node.Nodes.Add(this.CreateControlTree(c));
			}

			// Add virtual control tree
			if(currentControl is IVirtualControlHost)
				node.Nodes.Add(this.CreateVirtualControlTree((currentControl as IVirtualControlHost).VirtualControlAdapter));

			return node;
		}

		/// <summary>
		/// Mirrors CreateControlTree for virtual controls and marks their nodes with "
		/// &lt;virtual&gt;". The two methods call each other, because a boxed virtual control wraps
		/// a real control whose subtree CreateControlTree builds again.
		/// </summary>
		private TreeNode CreateVirtualControlTree(VirtualControl currentControl)
		{
			TreeNode node					= new TreeNode(currentControl.Name + " <virtual>");
			node.Tag						= currentControl;
			
			// Set Control image according to Control type
			this.SetVirtualControlImage(node, currentControl);
			
			// add nodes for VirtualControlContainer
			if(currentControl is VirtualControlContainer)
			{
				VirtualControlContainer container = currentControl as VirtualControlContainer;

				// Create child trees recursively
				foreach(VirtualControl c in container.Controls)
				{
					node.Nodes.Add(this.CreateVirtualControlTree(c));
				}
			}
			// Add VirtualBoxedControl
			if(currentControl is VirtualBoxedControl)
				node.Nodes.Add(this.CreateControlTree((currentControl as VirtualBoxedControl).BoxedControl));

			return node;
		}

		/// <summary>
		/// The first matching type test wins, so order matters for derived types. TabPage is tested
		/// before Panel, from which it derives. Any ContainerControl, including a Form at the root,
		/// gets "usercontrol" before the later tests are reached. Every id used exists in iconIds,
		/// so IndexOf never returns −1 here. SelectedImageIndex is set to the same value, so the
		/// icon does not change when a node is selected.
		/// </summary>
		private void SetControlImage(TreeNode ctrlNode, Control assignedControl)
		{
			if(assignedControl is Button)				ctrlNode.ImageIndex = iconIds.IndexOf("button");
			else if(assignedControl is CheckBox)		ctrlNode.ImageIndex = iconIds.IndexOf("checkbox");
			else if(assignedControl is ComboBox)		ctrlNode.ImageIndex = iconIds.IndexOf("combobox");
			else if(assignedControl is GroupBox)		ctrlNode.ImageIndex = iconIds.IndexOf("groupbox");

			else if(assignedControl is Label)			ctrlNode.ImageIndex = iconIds.IndexOf("label");
			else if(assignedControl is AdvancedLabel)	ctrlNode.ImageIndex = iconIds.IndexOf("label");

			else if(assignedControl is TreeView)		ctrlNode.ImageIndex = iconIds.IndexOf("treeview");

			else if(assignedControl is ProgressBar)			ctrlNode.ImageIndex = iconIds.IndexOf("progressbar");
			else if(assignedControl is AdvancedProgressBar)	ctrlNode.ImageIndex = iconIds.IndexOf("progressbar");

			else if(assignedControl is RadioButton)		ctrlNode.ImageIndex = iconIds.IndexOf("radiobutton");
			else if(assignedControl is ScrollBar)		ctrlNode.ImageIndex = iconIds.IndexOf("scrollbar");
			else if(assignedControl is Seperator)		ctrlNode.ImageIndex	= iconIds.IndexOf("separator");
			else if(assignedControl is GroupingSection)	ctrlNode.ImageIndex	= iconIds.IndexOf("separator-label");
			else if(assignedControl is Splitter)		ctrlNode.ImageIndex	= iconIds.IndexOf("splitter");
			else if(assignedControl is StatusBar)		ctrlNode.ImageIndex	= iconIds.IndexOf("statusbar");

			else if(assignedControl is TabPage)						ctrlNode.ImageIndex	= iconIds.IndexOf("tab");
			else if(assignedControl is AdvancedTabControl.AdvancedTabPageBase)		ctrlNode.ImageIndex	= iconIds.IndexOf("tab");
			else if(assignedControl is TabControl)					ctrlNode.ImageIndex	= iconIds.IndexOf("tab-control");
			else if(assignedControl is AdvancedTabControl.AdvancedTabControlBase)	ctrlNode.ImageIndex	= iconIds.IndexOf("tab-control");

			else if(assignedControl is TextBox)			ctrlNode.ImageIndex	= iconIds.IndexOf("textbox");
			else if(assignedControl is ToolBar)			ctrlNode.ImageIndex	= iconIds.IndexOf("toolbar");
			else if(assignedControl is ContainerControl)ctrlNode.ImageIndex	= iconIds.IndexOf("usercontrol");
			else if(assignedControl is PictureBox)		ctrlNode.ImageIndex	= iconIds.IndexOf("picturebox");

			else if(assignedControl is Panel)			ctrlNode.ImageIndex	= iconIds.IndexOf("panel");
			else if(assignedControl is APNGPictureBox)	ctrlNode.ImageIndex	= iconIds.IndexOf("picturebox");

			else										ctrlNode.ImageIndex	= iconIds.IndexOf("unkown");

			// no selected image
			ctrlNode.SelectedImageIndex				= ctrlNode.ImageIndex;
		}

		/// <summary>
		/// Only VirtualLabel and VirtualPictureBox get specific icons; every other virtual control,
		/// containers included, falls back to "unkown".
		/// </summary>
		private void SetVirtualControlImage(TreeNode ctrlNode, VirtualControl assignedControl)
		{
			if(assignedControl is VirtualLabel)			ctrlNode.ImageIndex = iconIds.IndexOf("label");
			else if(assignedControl is VirtualPictureBox)ctrlNode.ImageIndex = iconIds.IndexOf("picturebox");
			else										ctrlNode.ImageIndex	= iconIds.IndexOf("unkown");

			// no selected image
			ctrlNode.SelectedImageIndex				 = ctrlNode.ImageIndex;
		}
		#endregion
	}
}
