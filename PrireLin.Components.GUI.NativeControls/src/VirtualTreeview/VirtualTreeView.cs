using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml;
using PrireLin.Components.GUI.NativeControls.VirtualTreeview.Design;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {
	/// <summary>
	/// Class that contains all functionality to control and contol a VirtualTreeView object.
	/// </summary>
	[TypeConverter(typeof(VirtualTreeViewDesigner))]
	public class VirtualTreeView: System.ComponentModel.Component {
		private const string XmlRootTag       = "VirtualTreeview";
		private const string XmlTemplatesTag  = "NodeTemplates";

		private IVirtualTreeView             treeViewImpl;
		private VirtualTreeNodeTemplateDictionary nodeTemplates;
		private VirtualTreeNodeDictionary         specialNodes;
		private VirtualTreeNodeCollection         breadCrumbNodes;
		private VirtualTreeNode              rootNode;
		private VirtualTreeNode              virtualRootNode;
		private VirtualTreeNode              selectedNode;
		private ViewStyle              viewStyle;
		private int                    updateCount;
		                              
		#region Events

		/// <summary>
		/// Event that is raised before the selection within the VirtualTreeView is changed. The event can be canceled by
		/// seting the Cancel property of the event argument to true.
		/// </summary>
		public event VirtualTreeNodeChangingEventHandler SelectedNodeChanging;

		/// <summary>
		/// Event that is raised after the selection within the VirtualTreeView has changed.
		/// </summary>
		public event VirtualTreeNodeChangedEventHandler SelectedNodeChanged;

		/// <summary>
		/// Event that is raised after a new node has been added to the VirtualTreeView.
		/// </summary>
		public event VirtualTreeNodeEventHandler NodeAdded;

		/// <summary>
		/// Event that is raised after a node has been removed from the VirtualTreeView.
		/// </summary>
		public event VirtualTreeNodeEventHandler NodeRemoved;

		/// <summary>
		/// Event that is raised when a node is created by the LoadTemplate. The event can be cancled
		/// by setting the NewNode parameter of the event arguments to a node instance.
		/// </summary>
		public event VirtualTreeNodeCreationEventHandler NodeCreating;

		/// <summary>
		/// Event that is raised after a node has been sucessfully been created by the LoadTemplate.
		/// </summary>
		public event VirtualTreeNodeEventHandler NodeCreated;

		/// <summary>
		/// Event that is raised after a property within a VirtualTreeNode has been changed.
		/// </summary>
		public event VirtualTreeNodePropertyChangedEventHandler NodePropertyChanged;
		#endregion

        private bool inheritNodeDisabledState = true;

		/// <summary>
		/// Constructor that takes the IVirtualTreeView object with the native implementation of a Virtual TreeView. The
		/// constructor is mostly used internaly.
		/// </summary>
		/// <param name="treeViewImplementation">Reference to the native IVirtualTreeView implementation.</param>
		public VirtualTreeView(IVirtualTreeView treeViewImplementation) {
			treeViewImpl    = treeViewImplementation;
			nodeTemplates   = new VirtualTreeNodeTemplateDictionary();
			specialNodes    = new VirtualTreeNodeDictionary();
			breadCrumbNodes = new VirtualTreeNodeCollection(null);
			rootNode        = new VirtualTreeNode(this);
			virtualRootNode = rootNode;
		}

		/// <summary>
		/// Property that returns a reference to the node templates assigned to this virtual treeview.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VirtualTreeNodeTemplateDictionary NodeTemplates {
			get { return nodeTemplates; }
		}

		/// <summary>
		/// Property that returns a reference to the special nodes assigned to this virtual treeview.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VirtualTreeNodeDictionary SpecialNodes {
			get { return specialNodes; }
		}

		/// <summary>
		/// Property that returns a reference to the bread crumb nodes on the path to the virtual root node.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VirtualTreeNodeCollection BreadCrumbNodes {
			get { return breadCrumbNodes; }
		}

		/// <summary>
		/// Property that controls the view style of the virtual treeview. When it is set to ViewStyle.Complete, the complete tree structure is 
		/// displayed within the treeview. In ViewStyle.VirtualRootLevel only one branch is displayed from the VirtualRootNode down to the 
		/// SelectedNode. Parent nodes, that have ther CanBeRooted property set to true are displayed, all other nodes of this level are hidden.
		/// For other subtrees, only the parent nodes are visible.
		/// </summary>
		[DefaultValue(ViewStyle.Complete)]
		public ViewStyle ViewStyle {
			get { return viewStyle; }
			set { 
				// Changing the style rebuilds the visible branch: Complete always shows from the
				// real root, VirtualRootLevel starts at the next root above the selection, or at
				// the real root when nothing is selected.
				if (value != viewStyle) {
					viewStyle = value;
					switch (viewStyle) {
						case ViewStyle.Complete:
							ChangeVirtualRootNode(rootNode);
							break;
						case ViewStyle.VirtualRootLevel:
							if (selectedNode != null) {
								ChangeVirtualRootNode(selectedNode.GetNextRoot());
							} else {
								ChangeVirtualRootNode(null);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// After setting the Enabled property of a node to false, it is no longer selectable, but all subnode are still
		/// enabled, after setting the InheritEnabledState to true, the subnodes are also disabled.
		/// <br/><br/>
		/// <b>Note:</b> It is possible, that the underlaying virtual treeview does not support this feature, when the Feature
		/// is notsupported, the property will raise an exception when it is set to false.
		/// </summary>
		/// <exception cref="ArgumentException"><c>ArgumentException</c> - When the new behaviour is not supported by the underlaying
		/// virtual treeview control.</exception>
		public bool InheritNodeDisabledState {
			get { return inheritNodeDisabledState; }
			set {
				if (value != inheritNodeDisabledState) {
					// Turning inheritance off is only allowed when the native control reports
					// support for it; turning it on is always accepted.
					if (!value && !treeViewImpl.IVTFeatNodeEnabledNotInherited) {
						throw new ArgumentException("Property can not be set to false, because the underlaying control does not support it!", "InheritNodeDisabledState");
					}

					inheritNodeDisabledState = value;
					// Every node is refreshed with an "Enabled" change inside one update bracket,
					// because the effective enabled state of each subnode may change with the
					// flag.
					treeViewImpl.IVTBeginUpdate();
                    this.TriggerNodeUpdateRecursive(this.rootNode, new System.ComponentModel.PropertyChangedEventArgs("Enabled"));
					treeViewImpl.IVTEndUpdate();
				}
			}
		}

		/// <summary>
		/// Specifies the root node, that is invisible and the parent for all nodes at the first level (which are direct child
		/// notes of this root node).
		/// </summary>
		[Browsable(false)]
		public VirtualTreeNode RootNode {
			get { return rootNode; }
		}

		/// <summary>
		/// Property to control the root node of the tree structure within the VirtualTreeView, when the root node is set to a node,
		/// is displayed at top of the tree view, and all child nodes are displayed as root nodes. It's also posibile to set the root
		/// node to null, this will reset the root node to the RootNode of this treeview structure. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VirtualTreeNode VirtualRootNode {
			get { return virtualRootNode; }
			set {
				// Outside VirtualRootLevel any value is replaced by the real root, so the virtual
				// root can only differ from RootNode in that style.
				if (viewStyle != ViewStyle.VirtualRootLevel) {
					value = rootNode;
				}
				if (value != virtualRootNode) {
					ChangeVirtualRootNode(value);
				}
			}
		}

		/// <summary>
		/// Property to get and set the selected node within the tree structure.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VirtualTreeNode SelectedNode {
			get { return selectedNode; }
			set {
				// Disabled nodes can still be selected when they are jump nodes, so the user can
				// always move along the breadcrumb path in VirtualRootLevel.
				if (value != null && !this.IsNodeSelectable(value) && !this.IsJumpNode(value)) {
					throw new InvalidOperationException("A disabled node can not be selected!");
				}

				// Check if the node is not the same
				if (value != selectedNode) {
					// Selecting the invisible root means selecting its first enabled child; with
					// no enabled child, or no child at all, the selection becomes null.
					if (value == rootNode) {
						for (int i = 0;i < rootNode.Nodes.Count;i++) {
							if (IsNodeSelectable(rootNode.Nodes[i])) {
								value = rootNode.Nodes[i];
								break;
							}
						}
						if (value == rootNode) {
							value = null;
						}
						rootNode.Selected = false;
					}

					// Trigger the event
					VirtualTreeNodeChangingEventArgs eventArgs = new VirtualTreeNodeChangingEventArgs(selectedNode, value);
					this.OnSelectedNodeChanging(eventArgs);
					// On cancel the native control is told the old node is selected again, because
					// it has already moved its own highlight before asking.
					if (eventArgs.Cancel) {
						treeViewImpl.IVTSelectionChanged(selectedNode, selectedNode);
						return;
					}

					VirtualTreeNode oldSelectedNode = selectedNode;
					// The field is set before the old node's Selected flag is cleared, so handlers
					// reacting to that flag see the new selection.
					selectedNode = value;
					if (oldSelectedNode != null) {
						oldSelectedNode.Selected = false;
					}

					// In VirtualRootLevel the selection drives the branch shown: a visible rooted
					// node becomes the virtual root, a hidden node pulls in its next root, and a
					// null selection returns to the real root.
					if (viewStyle == ViewStyle.VirtualRootLevel) {
						if (selectedNode == null) {
							if (virtualRootNode.Owner != this) {
								this.VirtualRootNode = this.rootNode;
							}
						} else if (selectedNode.Visible && selectedNode.CanBeRooted) {
							this.VirtualRootNode = selectedNode;
						} else if (!selectedNode.Visible && !selectedNode.IsVirtualRoot) {
							this.VirtualRootNode = selectedNode.GetNextRoot();
						}
					}

					// The native control is updated before the new node's Selected flag is set and
					// before SelectedNodeChanged is raised, so handlers see a control that already
					// shows the new selection.
					treeViewImpl.IVTSelectionChanged(oldSelectedNode, selectedNode);
					if (selectedNode != null) {
						selectedNode.Selected = true;
					}
					this.OnSelectedNodeChanged(new VirtualTreeNodeChangedEventArgs(oldSelectedNode, selectedNode));
				}
			}
		}

		/// <summary>
		/// Removes all child nodes from the root node and thereby all nodes in this tree structure.
		/// </summary>
		public void Clear() {
			this.BeginUpdate();
			rootNode.Nodes.Clear();
			this.EndUpdate();
		}

		/// <summary>
		/// Removes all child nodes from the root node, removes all node templates, and removes all special nodes.
		/// </summary>
		public void ClearAll() {
			this.Clear();
			specialNodes.Clear();
			nodeTemplates.Clear();
		}

		/// <summary>
		/// Returns a reference to the node instance with given name that is within the treeview structure of this
		/// virtual treeview component. Note: When multiple nodes are present with the same name, only one of these
		/// nodes is returned. Use GetNodesByName(), to get all nodes with the specified name.
		/// </summary>
		/// <param name="name">The unique name of the node to get the reference for.</param>
		/// <returns>The reference to the node with the given name, if a node with the name was found, null otherwise.</returns>
		public VirtualTreeNode GetNodeByName(string name) {
			return GetNodeByNameInternal(rootNode, name, true);
		}

		/// <summary>
		/// Returns all VirtualTreeNodes with the given name within the virtual treeview component.
		/// </summary>
		/// <param name="name">The name of the nodes to search for.</param>
		/// <returns>A collection of nodes all with the given name.</returns>
		public VirtualTreeNodeCollection GetNodesByName(string name) {
			VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);
			GetNodesByNameInternal(rootNode, name, true, result);
			return result;
		}

		/// <summary>
		/// Returns a reference to the node instance with assigned userdefined tag within the tree
		/// structure of this virtual treeview component. Note: When multiple nodes are present 
		/// with the same tag, only one of these nodes is returned.
		/// </summary>
		/// <param name="tag">The tag to get the reference to the nodes with this assigned tag.</param>
		/// <returns>The reference to the node with the given tag, if a node with the tag was found, null otherwise.</returns>
		public VirtualTreeNode GetNodeByTag(object tag) {
			return GetNodeByTagInternal(rootNode, tag, true);
		}

		/// <summary>
		/// Returns all VirtualTreeNodes with the given tag within the virtual treeview component.
		/// </summary>
		/// <param name="tag">The tag of the nodes to search for.</param>
		/// <returns>A collection of nodes all with the given tag.</returns>
		public VirtualTreeNodeCollection GetNodesByTag(object tag) {
			VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);
			GetNodesByTagInternal(rootNode, tag, true, result);
			return result;
		}

		/// <summary>
		/// Returns all VirtualTreeNodes within the virtual treeview component.
		/// </summary>
		/// <returns>A collection of all nodes within the virtual treeview.</returns>
		public VirtualTreeNodeCollection GetAllNodes() {
			VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);
			GetAllSubNodesInternal(rootNode, result);
			return result;
		}


		/// <summary>
		/// If more than one change shall be made on the Virtual Treeview, the use of BeginUpdate() and EndUpdate()
		/// can speed up the performance of the control, because the update call can be buffered by the native OS
		/// widget.
		///	<br/><br/>
		/// Each call to BeginUpdate() has to be followed by a call to EndUpdate() to achieve the original
		/// state.
		/// </summary>
		public void BeginUpdate() {
			// Calls nest: only the first BeginUpdate and the matching last EndUpdate reach the
			// native control, so 3 begins and 3 ends give one native begin and one native end.
			if (updateCount == 0) {
				treeViewImpl.IVTBeginUpdate();
			}
			updateCount++;
		}

		/// <summary>
		/// Call to EndUpdate() should end each call of BeginUpdate to restore back to normal.
		/// </summary>
		/// <seealso cref="BeginUpdate"/>
		public void EndUpdate() {
			// An unmatched EndUpdate drives the counter below zero, and later pairs then never
			// reach zero again.
			updateCount--;
			if (updateCount == 0) {
				treeViewImpl.IVTEndUpdate();
			}
		}


		/// <summary>
		/// Internal call to supervise the adding of nodes to the treeview.
		/// </summary>
		/// <param name="newNode">The node that has been added to the tree structure.</param>
		/// <param name="parentNode">The node, that the new node has been added to.</param>
		internal void NodeAddedInternal(VirtualTreeNode newNode, VirtualTreeNode parentNode) {
			if (viewStyle == ViewStyle.VirtualRootLevel) {
				// The first node added under the root can change the virtual root, because a
				// single rooted top-level node becomes the branch shown; the full rebuild replaces
				// the native add.
				if (parentNode == rootNode && rootNode.Nodes.Count == 1) {
					ChangeVirtualRootNode(rootNode);
				} else if (parentNode.Visible || parentNode.IsVirtualRoot) {
					newNode.SetVisible(true, false);
					SetVisibleTillNextRoot(newNode.Nodes);
					treeViewImpl.IVTNodeAdded(newNode, parentNode);
				} else {
					newNode.SetVisible(false, true);
				}
			} else {
				newNode.SetVisible(true, true);
				treeViewImpl.IVTNodeAdded(newNode, parentNode);
			}
			this.OnNodeAdded(new VirtualTreeNodeEventArgs(newNode));
		}

		/// <summary>
		/// Internal call to supervise the removing of nodes from the treeview.
		/// </summary>
		/// <param name="removedNode">The node that has been removed from the tree structure.</param>
		/// <param name="parentNode">The node, that the new node has been removed from.</param>
		internal void NodeRemovedInternal(VirtualTreeNode removedNode, VirtualTreeNode parentNode) {
			// The native control only knows nodes whose parent is shown, so removals under hidden
			// parents are not passed on; the event is still raised.
			if (parentNode.Visible || parentNode.IsVirtualRoot) {
				treeViewImpl.IVTNodeRemoved(removedNode, parentNode);
			}
			this.OnNodeRemoved(new VirtualTreeNodeEventArgs(removedNode));
		}

		/// <summary>
		/// Internal call to supervise the changing of properties in nodes.
		/// </summary>
		/// <param name="affectedNode">The node with the changed property.</param>
		/// <param name="changedProperty">The arguments with the name of the changed property.</param>
		internal void NodePropertyChangedInternal(VirtualTreeNode affectedNode, PropertyChangedEventArgs changedProperty) {
			// Collapsing an ancestor of the selection, or disabling the selected node or, with
			// inheritance, one of its ancestors, moves the selection to the next selectable node,
			// because the old one can no longer be reached.
			if (changedProperty.PropertyName == "Collapsed") {
				if (affectedNode.IsParentOf(this.selectedNode)) {
					this.SelectedNode = affectedNode.GetNextSelectableNode();
				}
			} else if (changedProperty.PropertyName == "Enabled") {
				if (!affectedNode.Enabled &&
					(affectedNode == selectedNode || (inheritNodeDisabledState && affectedNode.IsParentOf(selectedNode)))) {
					this.SelectedNode = affectedNode.GetNextSelectableNode();
				}
			}

			// Check if change shall be notified to the underlaying tree view implementation
			if (affectedNode.Visible || breadCrumbNodes.Contains(affectedNode)) {
				// With inheritance an enabled change alters how every subnode is drawn, so the
				// whole subtree is refreshed inside one update bracket.
				if (changedProperty.PropertyName == "Enabled" && inheritNodeDisabledState) {
					// In this case update the whole tree beginning from the changed node
					treeViewImpl.IVTBeginUpdate();
                    this.TriggerNodeUpdateRecursive(affectedNode, changedProperty);
					treeViewImpl.IVTEndUpdate();
				} else {
					treeViewImpl.IVTUpdateNode(affectedNode, changedProperty);
				}
			}
			this.OnNodePropertyChanged(new VirtualTreeNodePropertyChangedEventArgs(affectedNode, changedProperty.PropertyName));				
		}

        private void TriggerNodeUpdateRecursive(VirtualTreeNode node, System.ComponentModel.PropertyChangedEventArgs changedProperty) {
            treeViewImpl.IVTUpdateNode(node, changedProperty);
            foreach (VirtualTreeNode subNode in node.Nodes) {
                this.TriggerNodeUpdateRecursive(subNode, changedProperty);
            }
        }
        
		/// <summary>
		/// Internal call to supervise the sorting of nodes in a treeview.
		/// </summary>
		/// <param name="sortedNode">The node that has been sorted.</param>
		internal void NodeSortedInternal(VirtualTreeNode sortedNode) {
			if (sortedNode.Visible) {
				// A sort is pushed to the native control only for visible nodes whose children are
				// displayed; a jump node that is not the virtual root shows no children.
				if (sortedNode.IsVirtualRoot || !IsJumpNode(sortedNode)) {
					treeViewImpl.IVTUpdateNodeStructure(sortedNode);
				}
			}
		}

		/// <summary>
		/// Checks if the provided node can be selected.
		/// </summary>
		/// <param name="node">The node to be evaluated.</param>
		/// <returns>True if the node is enabled or is the root node, false otherwise.</returns>
		internal bool IsNodeSelectable(VirtualTreeNode node) {
			// The root counts as selectable even though it is never enabled, so the SelectedNode
			// setter can accept it and pass the selection on to a child.
			return node.Enabled || node == rootNode;
		}

		/// <summary>
		/// Checks if the provided node is a node, that shall be displayed in the path to the virtually rooted tree view.
		/// </summary>
		/// <param name="node">The node to be evaluated.</param>
		/// <returns>True if the node is a jump node, false otherwise.</returns>
		internal bool IsJumpNode(VirtualTreeNode node) {
			// Jump nodes exist only in VirtualRootLevel: breadcrumb nodes, and visible nodes that
			// can be rooted.
			return this.viewStyle == ViewStyle.VirtualRootLevel && 
				(breadCrumbNodes.Contains(node) || (node.Visible && node.CanBeRooted));
		}

		#region Load and Save

		/// <summary>
		/// Loads the template from the specified xml document. Each time a node is created with a template, the
		/// NodeCreating event is raised before the object is created. If the event is handled 
		/// the specified class must have a default constructor as that object will be deserialized. In the
		/// NodeCreating event, you may want to check the TypeName of 
		/// the newNode, before setting the new instance because not every object type 
		/// expected may be created or correct object type may be desired. If a object of type IClonable
		/// is passed to the NewNode property, that object is cloned for each node created within the 
		/// virtual treeview component.
		/// </summary>
		/// <param name="templateFile">The xml document to load the template from.</param>
		/// <exception cref="InvalidOperationException"><c>InvalidOperationException</c> - When the XML document to load the template from has errors.</exception>
		public void LoadTemplate (XmlDocument templateFile) {
			LoadTemplate(templateFile, null);
		}

		/// <summary>
		/// Loads the template from the specified xml document. Each time a node is created with a template, the
		/// NodeCreating event is raised before the object is created. If the event is handled 
		/// the specified class must have a default constructor as that object will be deserialized. In the
		/// NodeCreating event, you may want to check the TypeName of 
		/// the newNode, before setting the new instance because not every object type 
		/// expected may be created or correct object type may be desired. If a object of type IClonable
		/// is passed to the NewNode property, that object is cloned for each node created within the 
		/// virtual treeview component.
		/// </summary>
		/// <param name="templateFile">The xml document to load the template from.</param>
		/// <param name="filter">Text to filter the nodes for when loading. Only the nodes containing the filter text in their filter attribute value are loaded. If filter is null or has empty string all the nodes are loaded.</param>
		/// <exception cref="InvalidOperationException"><c>InvalidOperationException</c> - When the XML document to load the template from has errors.</exception>
		public void LoadTemplate (XmlDocument templateFile, string filter) {
			// Only the document element name is checked; templates and nodes are found by fixed
			// paths below a VirtualTreeview root.
			if (templateFile.DocumentElement.Name != XmlRootTag) {
				throw new InvalidOperationException("Passed XML document is invalid! [invalid root node]");
			}

			XmlNodeList templateNodes = templateFile.SelectNodes("//VirtualTreeview/NodeTemplates/NodeTemplate");
			foreach (XmlNode templateNode in templateNodes) {
				// A template is loaded when there is no filter, when it has no filter attribute,
				// or when its filter attribute contains the filter text as a case-sensitive
				// substring.
				if ((filter == null) || (filter.Length <= 0) || (templateNode.Attributes["filter"] == null) || (templateNode.Attributes["filter"].Value.IndexOf(filter) >= 0)) {
					XmlNode xmlNodeId = templateNode.Attributes["id"];
					if (xmlNodeId == null || xmlNodeId.Value.Length == 0) {
						throw new InvalidOperationException("Passed XML document is invalid! [template has no or empty id assigned]");
					}
					// Template ids must be unique across all loads, so loading the same document
					// twice without ClearAll throws.
					if (nodeTemplates.Contains(xmlNodeId.Value)) {
						throw new InvalidOperationException("Passed XML document is invalid! [template id already exists]");
					}
					VirtualTreeNodeTemplate virtualTreeNodeTemplate = new VirtualTreeNodeTemplate(xmlNodeId.Value);
					ParseXmlNodeAttributes(templateNode.Attributes, virtualTreeNodeTemplate);
					nodeTemplates.Add(virtualTreeNodeTemplate);
				}
			}

			// Nodes are appended after any nodes already in the tree; the tree is not cleared
			// first.
			XmlNodeList nodes = templateFile.SelectNodes("/VirtualTreeview/Node");
			foreach (XmlNode node in nodes) {
				ParseXmlNode(node, rootNode, filter);
			}
		}

		private void ParseXmlNode(XmlNode xmlNode, VirtualTreeNode parentNode, string filter) {
			// A node filtered out is skipped together with its whole subtree, even when child
			// nodes would match.
			if ((filter != null) && (filter.Length > 0) && (xmlNode.Attributes["filter"] != null) && (xmlNode.Attributes["filter"].Value.IndexOf(filter) < 0)) {
				return;
			}
			VirtualTreeNode newNode = null;
			VirtualTreeNodeTemplate template = null;

			if (xmlNode.Attributes["template"] != null) {
				if (xmlNode.Attributes["template"].Value.Length == 0 || !nodeTemplates.Contains(xmlNode.Attributes["template"].Value)) {
					throw new InvalidOperationException("Passed XML document is invalid! [node has invalid or unkown template]");
				}
				template = nodeTemplates[xmlNode.Attributes["template"].Value];
			}

			StringDictionary userAttributes = GetXmlNodeUserAttributes(xmlNode.Attributes);
			VirtualTreeNodeCreationEventArgs eventArgs = new VirtualTreeNodeCreationEventArgs(template, userAttributes);
			// A handler may supply its own node instance; otherwise a node is built from the
			// template, which may be null when no template attribute is given.
			this.OnNodeCreating(eventArgs);
			newNode = eventArgs.NewNode;
			if (newNode == null) {
				newNode = new VirtualTreeNode(template);
			}
			// XML attributes are applied after creation, so they override values taken from the
			// template or set by the handler.
			ParseXmlNodeAttributes(xmlNode.Attributes, newNode);

			if (xmlNode.Attributes["specialNodeId"] != null && xmlNode.Attributes["specialNodeId"].Value.Length > 0) {
				if (specialNodes.Contains(xmlNode.Attributes["specialNodeId"].Value)) {
					throw new InvalidOperationException("Passed XML document is invalid! [specialNodeId is already present]");
				}
				// A duplicate specialNodeId throws, but the nodes already added to the tree and
				// dictionary by this load stay there.
				specialNodes.Add(xmlNode.Attributes["specialNodeId"].Value, newNode);
			}
			this.OnNodeCreated(new VirtualTreeNodeEventArgs(newNode));

			// Children are added to the new node before it is attached to its parent, so the
			// finished subtree reaches NodeAddedInternal in one step; this does not hold for nodes
			// a handler returns already attached.
			XmlNodeList nodes = xmlNode.SelectNodes("Node");
			foreach (XmlNode node in nodes) {
				ParseXmlNode(node, newNode, filter);
			}

			parentNode.Nodes.Add(newNode);
		}

		/// <summary>
		/// Returns only attributes that are not mapped to node properties or used by the loader,
		/// for passing to the NodeCreating handler.
		/// </summary>
		private StringDictionary GetXmlNodeUserAttributes(XmlAttributeCollection attributes) {
			StringDictionary result = new StringDictionary();
			foreach (XmlNode attribute in attributes) {
				switch(attribute.Name) {
					case "canBeRooted":
					case "collapsed":
					case "canBeChecked":
					case "checked":
					case "name":
					case "text":
					case "tag":
					case "template":
					case "filter":
					case "id":
					case "specialNodeId":
						break;
					default:
						result.Add(attribute.Name , attribute.Value);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Known attributes go to typed properties; Convert.ToBoolean accepts only "True" or
		/// "False" in any case and throws on other text. Unknown attributes are kept as string
		/// properties.
		/// </summary>
		private void ParseXmlNodeAttributes(XmlAttributeCollection attributes, VirtualTreeNodeTemplate targetNode) {
			foreach (XmlNode attribute in attributes) {
				switch(attribute.Name) {
					case "canBeRooted":
						targetNode.CanBeRooted = Convert.ToBoolean(attribute.Value);
						break;
					case "collapsed":
						targetNode.Collapsed = Convert.ToBoolean(attribute.Value);
						break;
					case "canBeChecked":
						targetNode.CanBeChecked = Convert.ToBoolean(attribute.Value);
						break;
					case "checked":
						targetNode.Checked = Convert.ToBoolean(attribute.Value);
						break;
					case "name":
						targetNode.Name = attribute.Value;
						break;
					case "text":
						targetNode.Text = attribute.Value;
						break;
					case "tag":
						targetNode.Tag = attribute.Value;
						break;
					case "template":
					case "filter":
					case "id":
					case "specialNodeId":
						break;
					default:
						targetNode.Properties[attribute.Name] = attribute.Value;
						break;
				}
			}
		}

		/// <summary>
		/// Serializes parts or all parts of the virtual treeview a file.
		/// </summary>
		/// <param name="componentsToSerialize">Specificies the parts to be serialized.</param>
		/// <param name="filename">The name of the file to save the serialized XML document to.</param>
		public void Serialize(VirtualTreeViewComponents componentsToSerialize, string filename) {
			Serialize(componentsToSerialize, filename, System.Text.Encoding.UTF8, Formatting.Indented, 1, '\t');
		}

		/// <summary>
		/// Serializes parts or all parts of the virtual treeview a file.
		/// </summary>
		/// <param name="componentsToSerialize">Specificies the parts to be serialized.</param>
		/// <param name="filename">The name of the file to save the serialized XML document to.</param>
		/// <param name="encoding">The encoding used to save the xml document to file.</param>
		/// <param name="formatting">Formatting options for the xml document.</param>
		/// <param name="indentation">Amount of characters indented per level within the xml document.</param>
		/// <param name="indentChar">Character used for each indentation.</param>
		public void Serialize(VirtualTreeViewComponents componentsToSerialize, string filename, System.Text.Encoding encoding, Formatting formatting, int indentation, char indentChar) {
			XmlTextWriter xmlWriter = null;

			xmlWriter = new XmlTextWriter(filename, encoding);
			xmlWriter.Formatting = formatting;
			xmlWriter.Indentation = indentation;
			xmlWriter.IndentChar = indentChar;

			Serialize(componentsToSerialize, xmlWriter);
			// The writer is not closed when serialization throws, which leaves the file open.
			xmlWriter.Close();
		}

		/// <summary>
		/// Serializes parts or all parts of the virtual treeview to the provided xml writer.
		/// </summary>
		/// <param name="componentsToSerialize">Specificies the parts to be serialized.</param>
		/// <param name="xmlWriter">XmlWriter that is used to save the xml documents parts to.</param>
		public void Serialize(VirtualTreeViewComponents componentsToSerialize, XmlWriter xmlWriter) {
			XmlDocument xmlDocument = Serialize(componentsToSerialize);
			xmlDocument.Save(xmlWriter);
		}

		/// <summary>
		/// Serializes parts or all parts of the virtual treeview to an XML document.
		/// </summary>
		/// <param name="componentsToSerialize">Specificies the parts to be serialized.</param>
		/// <returns>A XML document that contains the serialized parts.</returns>
		public XmlDocument Serialize(VirtualTreeViewComponents componentsToSerialize) {
			XmlDocument xmlDocument = new XmlDocument();
			XmlElement root = xmlDocument.CreateElement(XmlRootTag);
			xmlDocument.AppendChild(root);

			if ((componentsToSerialize & VirtualTreeViewComponents.Templates) != 0) {
				XmlElement nodeTemplatesElement = xmlDocument.CreateElement(XmlTemplatesTag);
				root.AppendChild(nodeTemplatesElement);
				foreach (DictionaryEntry entry in nodeTemplates) {
					nodeTemplatesElement.AppendChild(((VirtualTreeNodeTemplate)entry.Value).Serialize(nodeTemplatesElement));
				}
			}

			if ((componentsToSerialize & VirtualTreeViewComponents.Nodes) != 0) {
				ArrayList specialNodesToBeRestored = null;
				// Special node ids are stored as temporary node properties so each node writes its
				// id out, and are removed again after writing; a node already holding a
				// specialNodeId property makes Add throw.
				if ((componentsToSerialize & VirtualTreeViewComponents.SpecialNodes) != 0 && specialNodes.Count > 0) {
					specialNodesToBeRestored = new ArrayList(specialNodes.Count);
					foreach (DictionaryEntry entry in specialNodes) {
						VirtualTreeNode node = entry.Value as VirtualTreeNode;
						node.Properties.Add("specialNodeId", entry.Key as string);
						specialNodesToBeRestored.Add(node);
					}
				}			

				// Nodes refer to their templates only when the templates are written to the same
				// document.
				bool useTemplates = ((componentsToSerialize & VirtualTreeViewComponents.Templates) != 0);
				foreach (VirtualTreeNode child in this.rootNode.Nodes) {
					root.AppendChild(child.Serialize(root, useTemplates));
				}

				if (specialNodesToBeRestored != null) {
					foreach (VirtualTreeNode specialNode in specialNodesToBeRestored) {
						specialNode.Properties.Remove("specialNodeId");
					}
				}
			}
			return xmlDocument;
		}

		#endregion

		#region NodeCollection Helper Functions

		/// <summary>
		/// Depth-first search: each child is compared before its own subtree is searched, and the
		/// search stops at the first match.
		/// </summary>
		internal static VirtualTreeNode GetNodeByNameInternal(VirtualTreeNode currentNode, string name, bool recursive) {
			VirtualTreeNode result = null;
			for (int i = 0;i < currentNode.Nodes.Count && result == null; i++) {
				if (currentNode.Nodes[i].Name == name) {
					result = currentNode.Nodes[i];
				} else if (recursive) {
					result = GetNodeByNameInternal(currentNode.Nodes[i], name, recursive);
				}
			}
			return result;
		}

		/// <summary>
		/// Collects every match depth-first in document order; AddInternal is used so the nodes are
		/// not re-parented into the result collection.
		/// </summary>
		internal static void GetNodesByNameInternal(VirtualTreeNode currentNode, string name, bool recursive, VirtualTreeNodeCollection result) {
			for (int i = 0;i < currentNode.Nodes.Count; i++) {
				if (currentNode.Nodes[i].Name == name) {
					result.AddInternal(currentNode.Nodes[i]);
				}
				if (recursive) {
					GetNodesByNameInternal(currentNode.Nodes[i], name, recursive, result);
				}
			}
		}

		internal static VirtualTreeNode GetNodeByTagInternal(VirtualTreeNode currentNode, object tag, bool recursive) {
			VirtualTreeNode result = null;
			for (int i = 0;i < currentNode.Nodes.Count && result == null; i++) {
				// object.Equals treats two null tags as equal, so a null tag matches every node
				// without a tag.
				if (object.Equals(currentNode.Nodes[i].Tag, tag)) {
					result = currentNode.Nodes[i];
				} else if (recursive) {
					result = GetNodeByTagInternal(currentNode.Nodes[i], tag, recursive);
				}
			}
			return result;
		}

		internal static void GetNodesByTagInternal(VirtualTreeNode currentNode, object tag, bool recursive, VirtualTreeNodeCollection result) {
			for (int i = 0;i < currentNode.Nodes.Count; i++) {
				if (object.Equals(currentNode.Nodes[i].Tag, tag)) {
					result.AddInternal(currentNode.Nodes[i]);
				}
				if (recursive) {
					GetNodesByTagInternal(currentNode.Nodes[i], tag, recursive, result);
				}
			}
		}

		internal static void GetAllSubNodesInternal(VirtualTreeNode currentNode, VirtualTreeNodeCollection result) {
			for (int i = 0;i < currentNode.Nodes.Count; i++) {
				result.AddInternal(currentNode.Nodes[i]);
				GetAllSubNodesInternal(currentNode.Nodes[i], result);
			}
		}

		#endregion

		#region Private Method Implementation

		private void ChangeVirtualRootNode(VirtualTreeNode newRootNode) {
			if (newRootNode == null) {
				newRootNode = rootNode;
			}
			// In VirtualRootLevel a tree whose only top-level node can be rooted starts at that
			// node, so the invisible root never becomes the visible virtual root for a
			// single-branch tree.
			if (newRootNode == rootNode && viewStyle == ViewStyle.VirtualRootLevel && rootNode.Nodes.Count == 1 && rootNode.FirstChild.CanBeRooted) {
				newRootNode = rootNode.FirstChild;
			}

			// The old virtual root must drop its flag and the whole tree must be hidden before the
			// new root is set, otherwise nodes of the previous branch would stay visible next to
			// the new one.
			virtualRootNode.SetIsVirtualRoot(false);
			rootNode.SetVisible(false, true);

			virtualRootNode = newRootNode;
			virtualRootNode.SetIsVirtualRoot(true);

			// The real root stays invisible; only a rooted child node is shown itself at the top
			// of the branch.
			if (virtualRootNode != rootNode) {
				virtualRootNode.SetVisible(true, false);
			}
			
			// In VirtualRootLevel visibility stops at every child that can be rooted, so deeper
			// subtrees show only their rooted parent; Complete makes the whole subtree visible.
			if (viewStyle == ViewStyle.VirtualRootLevel) {
				SetVisibleTillNextRoot(virtualRootNode.Nodes);
			} else {
				virtualRootNode.SetSubNodesVisible(true, true);
			}

			// The breadcrumb path is rebuilt from the new virtual root upwards, jumping from each
			// parent to its next root, and inserted at index 0 so the list reads from the top of
			// the tree down to the virtual root.
			breadCrumbNodes.ClearInternal();
			VirtualTreeNode currentBreadCrumbNode = virtualRootNode;
			do {
				// The real root is left out of the path when it holds exactly one child that can
				// be rooted, because that child already stands in for it; an empty root is also
				// left out.
				if (currentBreadCrumbNode != rootNode || rootNode.Nodes.Count > 1 || (rootNode.Nodes.Count == 1 && !rootNode.FirstChild.CanBeRooted)) {
					breadCrumbNodes.InsertInternal(0, currentBreadCrumbNode);
				}
				currentBreadCrumbNode = currentBreadCrumbNode.Parent;
				if (currentBreadCrumbNode != null) {
					currentBreadCrumbNode = currentBreadCrumbNode.GetNextRoot();
				}
			} while(currentBreadCrumbNode != null);


			// Null asks the native control to rebuild its whole structure, since visibility
			// changed across the tree and not under one node.
			treeViewImpl.IVTUpdateNodeStructure(null);

			// A selection that became hidden is moved to the virtual root when that node is
			// visible and enabled, and cleared otherwise; this assignment can call back into
			// ChangeVirtualRootNode through the SelectedNode setter.
			if (this.selectedNode != null && !this.selectedNode.Visible) {
				if (this.virtualRootNode.Visible && this.virtualRootNode.Enabled) {
					this.SelectedNode = this.virtualRootNode;
				} else {
					this.SelectedNode = null;
				}
			}
		}

		/// <summary>
		/// Marks the given nodes visible and descends only through nodes that cannot be rooted, so
		/// a rooted node is shown but its children stay as they were.
		/// </summary>
		private void SetVisibleTillNextRoot(VirtualTreeNodeCollection vtnc) {
			foreach (VirtualTreeNode node in vtnc) {
				node.SetVisible(true, false);
				if (!node.CanBeRooted) {
					SetVisibleTillNextRoot(node.Nodes);
				}
			}
		}

		#endregion

		#region On[event]-Methods

		/// <summary>
		/// Method that raises the SelectedNodeChanging event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnSelectedNodeChanging(VirtualTreeNodeChangingEventArgs e) {
			if (SelectedNodeChanging != null) {
				SelectedNodeChanging(this, e);
			}
		}

		/// <summary>
		/// Method that raises the SelectedNodeChanged event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnSelectedNodeChanged(VirtualTreeNodeChangedEventArgs e) {
			if (SelectedNodeChanged != null) {
				SelectedNodeChanged(this, e);
			}
		}

		/// <summary>
		/// Method that raises the NodeAdded event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnNodeAdded(VirtualTreeNodeEventArgs e) {
			if (NodeAdded != null) {
				NodeAdded(this, e);
			}
		}

		/// <summary>
		/// Method that raises the NodeRemoved event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnNodeRemoved(VirtualTreeNodeEventArgs e) {
			if (NodeRemoved != null) {
				NodeRemoved(this, e);
			}
		}

		/// <summary>
		/// Method that raises the NodeCreating event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnNodeCreating(VirtualTreeNodeCreationEventArgs e) {
			if (NodeCreating != null) {
				NodeCreating(this, e);
			}
		}

		/// <summary>
		/// Method that raises the NodeCreated event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnNodeCreated(VirtualTreeNodeEventArgs e) {
			if (NodeCreated != null) {
				NodeCreated(this, e);
			}
		}

		/// <summary>
		/// Method that raises the NodePropertyChanged event.
		/// </summary>
		/// <param name="e">Arguments with information about the event.</param>
		protected virtual void OnNodePropertyChanged(VirtualTreeNodePropertyChangedEventArgs e) {
			if (NodePropertyChanged != null) {
				NodePropertyChanged(this, e);
			}
		}

		#endregion
	}
}
