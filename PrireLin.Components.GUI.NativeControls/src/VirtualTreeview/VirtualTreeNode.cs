/*
 * Models a node of a virtual tree view. Each node carries template-derived data (name, text, tag,
 * flags and properties), its child collection, and state that the view tracks for it, such as
 * selection, visibility, virtual-root status and a touched marker. The child collection calls back
 * into OnNodeAdded and OnNodeRemoved. Those methods rewire parent and owner links through the
 * affected subtree and forward the change to the owning VirtualTreeView. The overridden property
 * setters notify the owner and PropertyChanged listeners only when a value actually changes.
 * Serialization writes the node and its children to XML and can drop attributes that merely repeat
 * the template.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
    /// <summary>
    /// Represents a node within a <see cref="VirtualTreeView"/>.
    /// </summary>
    public class VirtualTreeNode : VirtualTreeNodeTemplate
    {
        #region xml serialization constants
        /// <summary>
        /// This tag is used when serializing the node.
        /// </summary>
        public const string XmlTag = "Node";


        /// <summary>
        /// We need also to store the template this entry was made from.
        /// </summary>
        public const string XmlTemplateAttribute = "template";


        /// <summary>
        /// We need also to store the special node id this entry was made from.
        /// </summary>
        public const string XmlSpecialNodeAttribute = "specialNodeId";
        #endregion


        #region constructor
        /// <summary>
        /// Initializes a new instance of the VirtualTreeNode class.
        /// </summary>
        public VirtualTreeNode()
        {
            // Each node owns its child collection from construction, and the collection holds this
            // node as its owner, so every insert, removal or replacement calls back into this
            // node.
            nodes = new VirtualTreeNodeCollection(this);
        }


        /// <summary>
        /// Initializes a new instance of the VirtualTreeNode class using the given text string to 
        /// specify node's label.
        /// </summary>
        public VirtualTreeNode(string text)
            : this()
        {
            // This goes through the overriding Text setter; at this point no owner or listener
            // exists, so the change notification reaches no one.
            this.Text = text;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualTreeNode"/> class.
        /// </summary>
        public VirtualTreeNode(VirtualTreeNodeTemplate template)
            : this()
        {
            // A null template leaves the node exactly as the parameterless constructor built it,
            // with no template reference.
            if (template != null)
            {
                // Store the used template.
                this.template = template;

                // Copy shared properties.
                base.Name = template.Name;
                // Base setters are used here, so copying the template raises no change
                // notifications while the node is being built.
                base.CanBeRooted = template.CanBeRooted;
                base.Collapsed = template.Collapsed;
                base.Enabled = template.Enabled;
                base.Tag = template.Tag;
                base.Text = template.Text;
                base.CanBeChecked = template.CanBeChecked;
                base.Checked = template.Checked;

                // Dereference the properties from the template as deep copies. This is important
                // since the XML serialization is done based on the template properties' values and we
                // do not want to sync the template's properties with the nodes ones.
                foreach (PropertyDictionary.PropertyDictionaryEntry property in template.Properties)
                {
                    // Hidden properties do not get copied.
                    if (!property.Name.StartsWith("_"))
                    {
                        this.Properties.Add(property.Name, property.Value);
                    }
                }
            }
        }


        /// <summary>
        /// Builds the tree view's own top node: it is bound to the view, can be rooted, is flagged
        /// as the virtual root and is labelled "root". This is the only constructor that sets an
        /// owner directly; other nodes get their owner when they are added under an owned node.
        /// </summary>
        internal VirtualTreeNode(VirtualTreeView owner)
            : this()
        {
            this.owner = owner;
            base.CanBeRooted = true;
            this.isVirtualRoot = true;
            base.Text = "root";
        }
        #endregion


        #region properties
        internal VirtualTreeView Owner
        {
            get { return owner; }
        }


        /// <summary>
        /// Gets the current parent node.
        /// </summary>
        /// <value></value>
        public VirtualTreeNode Parent
        {
            get { return parent; }
        }


        public VirtualTreeNodeCollection Nodes
        {
            get { return nodes; }
        }


        public virtual IComparer Comparer
        {
            // A new VirtualTreeNodeComparer is returned on every access; the child collection's
            // parameterless Sort uses it, so overriding this property changes how this node's
            // children are ordered.
            get { return new VirtualTreeNodeComparer(); }
        }


        /// <summary>
        /// Gets the template this node was made from.
        /// </summary>
        /// <value></value>
        public VirtualTreeNodeTemplate Template
        {
            get { return template; }
        }


        /// <summary>
        /// A free slot for an object linked to this node; nothing in this class reads it.
        /// </summary>
        public virtual object AssignedNode
        {
            get { return assignedNode; }
            set { assignedNode = value; }
        }


        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Text, Image, Enabled, Collapsed, CanBeChecked and Checked all follow one rule:
                // only a different value is stored and announced, so assigning the current value
                // raises no notification.
                if (value != base.Text)
                {
                    base.Text = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }


        public override Image Image
        {
            get { return base.Image; }
            set
            {
                // Images are compared by reference, so assigning a different Image object with the
                // same picture still counts as a change.
                if (value != base.Image)
                {
                    base.Image = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("Image"));
                }
            }
        }


        /// <summary>
        /// Gets the node's enabled state.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Returns only this node's own flag, unlike Enabled, which may also take the
                // ancestors into account.
                return (base.Enabled);
            }
        }


        /// <summary>
        /// Gets the node's enabled state.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                bool isEnabled = base.Enabled;

                // Check for inheritance of non-selectability.
                // Check explicitly for null for performance
                if (isEnabled && !(parent == null) && !(owner == null) && owner.InheritNodeDisabledState)
                {
                    // Recursing through parent.Enabled combines the flags of every ancestor while
                    // inheritance is on. Example: an enabled node under a disabled grandparent
                    // reads false here, even though its own stored flag stays true.
                    isEnabled &= parent.Enabled;  // this may go up to the virtual root node of the tree
                }

                return (isEnabled);
            }
            set
            {
                // The setter compares against and stores only this node's own flag, not the
                // inherited result.
                if (value != base.Enabled)
                {
                    base.Enabled = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("Enabled"));
                }
            }
        }


        public bool Visible
        {
            // Set by the tree view through SetVisible, and cleared when the node loses its owner.
            get { return visible; }
        }


        public bool Touched
        {
            // Set by Touch and cleared by Untouch; GetAllUntouchedNodes collects the nodes for
            // which it is false.
            get { return touched; }
        }


        public bool IsVirtualRoot
        {
            get { return isVirtualRoot; }
        }


        /// <summary>
        /// Gets or sets whether this node is selected.
        /// </summary>
        /// <remarks>
        /// If this node is set to true when was false before, this property will set the 
        /// <see cref="VirtualTreeView.SelectedNode"/> property of the tree view.
        /// </remarks>
        /// <exception cref="InvalidOperationException">Thrown when trying to select a node that can not be selected.</exception>
        public bool Selected
        {
            get { return selected; }
            set
            {
                // Nothing happens without an owner or when the value is unchanged, so a detached
                // node can never become selected.
                if (value != selected && owner != null)
                {
                    // Selection is refused unless the owner reports the node as selectable or
                    // treats it as a jump node.
                    if (value && !owner.IsNodeSelectable(this) && !owner.IsJumpNode(this))
                    {
                        throw new InvalidOperationException("A disabled node can not be selected!");
                    }

                    // The flag is stored before the owner is updated, so any call back into this
                    // setter from the owner finds the value already equal and stops.
                    selected = value;

                    // Deselect this node in treeview
                    if (!selected && owner.SelectedNode == this)
                    {
                        owner.SelectedNode = null;
                    }
                    else if (selected && owner.SelectedNode != this)
                    {
                        owner.SelectedNode = this;
                    }
                }
            }
        }


        public override bool Collapsed
        {
            get { return base.Collapsed; }
            set
            {
                if (value != base.Collapsed)
                {
                    base.Collapsed = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("Collapsed"));
                }
            }
        }


        public override bool CanBeChecked
        {
            get { return base.CanBeChecked; }
            set
            {
                if (value != base.CanBeChecked)
                {
                    base.CanBeChecked = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("CanBeChecked"));
                }
            }
        }


        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                // Checked is stored independently of CanBeChecked; this setter does not consult
                // it.
                if (value != base.Checked)
                {
                    base.Checked = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("Checked"));
                }
            }
        }


        public int Level
        {
            get
            {
                VirtualTreeNode currentNode = this;
                int level = 0;

                // Counts the parent links up to the top on every call, with nothing cached.
                // Example: a node whose parent has no parent returns 1, and a node without a
                // parent returns 0.
                while (currentNode.Parent != null)
                {
                    ++level;
                    currentNode = currentNode.Parent;
                }

                return (level);
            }
        }


        public VirtualTreeNode NextSibling
        {
            get
            {
                VirtualTreeNode nextSibling = null;

                if (parent != null)
                {
                    // IndexOf is a linear search over the siblings. Example: with three siblings
                    // and this node at index 2, index equals Count - 1, so null is returned.
                    int index = parent.nodes.IndexOf(this);

                    if (index < (parent.nodes.Count - 1))
                    {
                        nextSibling = parent.nodes[index + 1];
                    }
                }

                return (nextSibling);
            }
        }


        public VirtualTreeNode PreviousSibling
        {
            get
            {
                VirtualTreeNode previousSibling = null;

                if (parent != null)
                {
                    int index = parent.nodes.IndexOf(this);

                    // The first child, at index 0, has no previous sibling and gets null; so does
                    // a node without a parent.
                    if (index > 0)
                    {
                        previousSibling = parent.nodes[index - 1];
                    }
                }

                return (previousSibling);
            }
        }


        public VirtualTreeNode FirstChild
        {
            get
            {
                VirtualTreeNode firstChild = null;

                // A node without children returns null rather than throwing.
                if (nodes.Count > 0)
                {
                    firstChild = nodes[0];
                }

                return (firstChild);
            }
        }


        public VirtualTreeNode LastChild
        {
            get
            {
                VirtualTreeNode lastChild = null;

                if (nodes.Count > 0)
                {
                    lastChild = nodes[nodes.Count - 1];
                }

                return (lastChild);
            }
        }


        public bool IsLastNode
        {
            get
            {
                // A node without a parent counts as the last node.
                bool isLastNode = true;

                if (parent != null)
                {
                    isLastNode = (parent.nodes.IndexOf(this) == (parent.nodes.Count - 1));
                }

                return (isLastNode);
            }
        }


        /// <summary>
        /// Gets the unique name of the node.
        /// </summary>
        /// <remarks>The name can be used to search for a node, since it is unique over all nodes.</remarks>
        /// <value>A value that uniquely identifies this node to the tree view.</value>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string Id
        {
            // Re-exposed from the base class but hidden from the designer and from code
            // completion.
            get { return (base.Id); }
        }
        #endregion
        #region events
        /// <summary>
        /// A public delegate field rather than an event. OnNodeAdded invokes it after the owner has
        /// been told, with this node as sender and the added child in the arguments.
        /// </summary>
        public VirtualTreeNodeEventHandler NodeAdded;


        /// <summary>
        /// Invoked by OnNodeRemoved after the owner has been told; after a clear, the argument's
        /// node is null.
        /// </summary>
        public VirtualTreeNodeEventHandler NodeRemoved;


        /// <summary>
        /// Invoked by OnPropertiesChanged after the owner's notification, with the changed
        /// property's name.
        /// </summary>
        public PropertyChangedEventHandler PropertyChanged;
        #endregion


        #region methods
        public VirtualTreeNode GetNextRoot()
        {
            // Walks upward from this node and returns the first node that can be rooted, this node
            // included, or null when no node on the path qualifies.
            VirtualTreeNode current = this;

            while (current != null)
            {
                if (current.CanBeRooted)
                {
                    break;
                }

                current = current.Parent;
            }

            return (current);
        }


        public VirtualTreeNode GetNextSelectableNode()
        {
            VirtualTreeNode result = null;

            // Returns this node or its nearest ancestor that the owner reports as selectable. It
            // returns null when the node is detached or when no node on the path qualifies.
            // OnNodeRemoved uses it to find a replacement selection.
            if (owner != null)
            {
                VirtualTreeNode current = this;

                while (current != null)
                {
                    if (owner.IsNodeSelectable(current))
                    {
                        break;
                    }

                    current = current.Parent;
                }

                result = current;
            }

            return (result);
        }


        public bool IsParentOf(VirtualTreeNode childNode)
        {
            // The result is true only for a proper ancestor at any depth, not just the direct
            // parent. A null node or a node with a different owner gives false, and a node is not
            // its own parent because the loop moves up once before comparing.
            if (childNode == null || childNode.owner != owner)
            {
                return (false);
            }

            do
            {
                childNode = childNode.parent;
            }
            while (childNode != null && childNode != this);

            return (childNode == this);
        }


        public bool Touch()
        {
            return (Touch(false));
        }


        public bool Touch(bool recursive)
        {
            // Returns the previous flag, so callers can tell a first touch from a repeated one.
            bool oldTouchStatus = touched;

            touched = true;

            if (recursive)
            {
                // A recursive touch marks every descendant as touched, whatever state each one had
                // before.
                SetTouchStateRecursive(this, touched);
            }

            return (oldTouchStatus);
        }


        public bool Untouch()
        {
            return (Untouch(false));
        }


        public bool Untouch(bool recursive)
        {
            // Clears the flag and returns the previous value; a recursive call clears it on every
            // descendant as well.
            bool oldTouchStatus = touched;

            touched = false;

            if (recursive)
            {
                SetTouchStateRecursive(this, touched);
            }

            return (oldTouchStatus);
        }


        public VirtualTreeNodeCollection GetAllUntouchedNodes()
        {
            // Returns all untouched descendants at every depth, without this node itself.
            return (GetAllUntouchedNodes(true, -1));
        }


        /// <summary>
        /// nodeLevels is the number of levels searched, counting this node's own level when
        /// onlySubNodes is false; 0 or any negative value means no limit. Example: with
        /// onlySubNodes false and nodeLevels 2, this node is checked, the count drops to 1, and the
        /// recursion then checks only the direct children.
        /// </summary>
        public VirtualTreeNodeCollection GetAllUntouchedNodes(bool onlySubNodes, int nodeLevels)
        {
            // The result collection has no owner, so callers cannot modify it and adding nodes to
            // it does not reparent them; AddInternal gets past the read-only check.
            VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);

            // A level count of zero means all levels.
            if (nodeLevels == 0)
            {
                nodeLevels = -1;
            }

            if (!onlySubNodes)
            {
                if (!touched)
                {
                    result.AddInternal(this);
                }

                // Checking this node uses up one of the requested levels; a count of 1 therefore
                // reaches 0 and skips the sub nodes.
                --nodeLevels;
            }

            // Process sub nodes.
            if (nodeLevels != 0)
            {
                GetUntouchedNodesRecursive(this, result, nodeLevels);
            }

            return (result);
        }


        private void SetTouchStateRecursive(VirtualTreeNode currentNode, bool touched)
        {
            // Sets the flag on every descendant but not on currentNode itself; the callers set
            // that one first.
            foreach (VirtualTreeNode childNode in currentNode.nodes)
            {
                childNode.touched = touched;
                SetTouchStateRecursive(childNode, touched);
            }
        }


        private void GetUntouchedNodesRecursive(VirtualTreeNode currentNode, VirtualTreeNodeCollection untouchedNodes, int nodeLevels)
        {
            // The remaining count drops once per depth. Children are always examined, and their
            // subtrees are searched only while the count has not reached zero. A negative start
            // never reaches zero, so the whole subtree is visited.
            --nodeLevels;

            foreach (VirtualTreeNode childNode in currentNode.nodes)
            {
                if (!childNode.touched)
                {
                    untouchedNodes.AddInternal(childNode);
                }

                // Recursively process this node's sub nodes
                if (nodeLevels != 0)
                {
                    GetUntouchedNodesRecursive(childNode, untouchedNodes, nodeLevels);
                }
            }
        }


        public VirtualTreeNode GetNodeByName(string name, bool recursive)
        {
            // All name and tag lookups delegate to static helpers on VirtualTreeView, starting
            // from this node.
            return (VirtualTreeView.GetNodeByNameInternal(this, name, recursive));
        }


        public VirtualTreeNodeCollection GetNodesByName(string name, bool recursive)
        {
            // The list-returning lookups collect into a fresh ownerless collection, so the nodes
            // found keep their place in the tree.
            VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);

            VirtualTreeView.GetNodesByNameInternal(this, name, recursive, result);

            return (result);
        }


        public VirtualTreeNode GetNodeByTag(object tag, bool recursive)
        {
            return (VirtualTreeView.GetNodeByTagInternal(this, tag, recursive));
        }


        public VirtualTreeNodeCollection GetNodesByTag(object tag, bool recursive)
        {
            VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);

            VirtualTreeView.GetNodesByTagInternal(this, tag, recursive, result);

            return (result);
        }


        public VirtualTreeNodeCollection GetAllSubNodes()
        {
            VirtualTreeNodeCollection result = new VirtualTreeNodeCollection(null);

            // Fills an ownerless collection with this node's descendants through the view's static
            // helper.
            VirtualTreeView.GetAllSubNodesInternal(this, result);

            return (result);
        }


        public override XmlNode Serialize(XmlNode parentNode)
        {
            // The plain overload keeps the template attributes.
            return (Serialize(parentNode, false));
        }




        public virtual XmlNode Serialize(XmlNode parentNode, bool omitTemplateProperties)
        {
            // The element is created in the parent's document but not attached; the caller appends
            // it, as the child loop in SerializeInternal does. parentNode must be inside a
            // document, because its OwnerDocument is used without a check.
            XmlElement currentNode = parentNode.OwnerDocument.CreateElement(XmlTag);

            return (SerializeInternal(currentNode, omitTemplateProperties));
        }


        protected override XmlNode SerializeInternal(XmlNode storageNode)
        {
            // Overrides the base hook, so a base-class caller gets the full serialization, with
            // template attributes and children.
            return (SerializeInternal(storageNode, false));
        }


        /// <summary>
        /// We need to omit all nodes that are stored within the template, so we need an additional
        /// parameter that tags this property.
        /// </summary>
        /// <param name="storageNode"></param>
        /// <param name="omitTemplateProperties"></param>
        /// <returns></returns>
        protected virtual XmlNode SerializeInternal(XmlNode storageNode, bool omitTemplateProperties)
        {
            // store common template data
            base.SerializeInternal(storageNode);

            // Remove template properties if they are intended not to be serialized.
            if (this.template != null && omitTemplateProperties)
            {
                // Selectively remove information that resides within the template.
                foreach (PropertyDictionary.PropertyDictionaryEntry property in this.Properties)
                {
                    // Each property attribute is dropped only when the template has a property of
                    // the same name with an equal value; differing and node-only properties stay.
                    this.SerializeStripTemplateProperty(storageNode, property.Name, property.Value);
                }

                // Name and text are stripped only when they are non-empty and equal to the
                // template's.
                if (this.Name != null && this.Name.Length > 0 && this.template.Name == this.Name)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlNameAttribute]);
                }

                if (this.Text != null && this.Text.Length > 0 && this.template.Text == this.Text)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlTextAttribute]);
                }

                // Tags are compared by their ToString text, so two different objects with the same
                // text count as equal.
                if (this.Tag != null && this.template.Tag != null && this.template.Tag.ToString() == this.Tag.ToString())
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlTagAttribute]);
                }

                // Flag attributes are removed only when they are present and match the template.
                // Enabled here is the getter's value, which can include inheritance from
                // ancestors.
                if (this.Enabled == this.template.Enabled && storageNode.Attributes[XmlEnabledAttribute] != null)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlEnabledAttribute]);
                }

                if (this.Collapsed == this.template.Collapsed && storageNode.Attributes[XmlCollapsedAttribute] != null)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlCollapsedAttribute]);
                }

                if (this.CanBeChecked == this.template.CanBeChecked && storageNode.Attributes[XmlCanBeCheckedAttribute] != null)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlCanBeCheckedAttribute]);
                }

                if (this.Checked == this.template.Checked && storageNode.Attributes[XmlCheckedAttribute] != null)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlCheckedAttribute]);
                }

                if (this.CanBeRooted == this.template.CanBeRooted && storageNode.Attributes[XmlCanBeRootedAttribute] != null)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[XmlCanBeRootedAttribute]);
                }

                // Store template if we use one.
                SerializeSetAttribute(storageNode, XmlTemplateAttribute, template.Id);
            }

            // Children are serialized after this node's attributes, each into its own element
            // appended below this one, with the same omit setting.
            foreach (VirtualTreeNode node in nodes)
            {
                storageNode.AppendChild(node.Serialize(storageNode, omitTemplateProperties));
            }

            return (storageNode);
        }


        protected void SerializeStripTemplateProperty(XmlNode storageNode, string propertyName, string propertyValue)
        {
            if (this.template != null)
            {
                // Values are compared as strings with ==, so case and whitespace differences keep
                // the attribute.
                if (this.template.Properties.Contains(propertyName) && this.template.Properties[propertyName] == propertyValue)
                {
                    storageNode.Attributes.Remove(storageNode.Attributes[propertyName]);
                }
            }
        }


        protected virtual void OnPropertiesChanged(PropertyChangedEventArgs e)
        {
            // The owner is notified first and listeners second; a detached node notifies only its
            // listeners.
            if (owner != null)
            {
                owner.NodePropertyChangedInternal(this, e);
            }

            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        #endregion
        #region event raisers
        /// <summary>
        /// Called by the child collection after a node has been placed in it, and again for the new
        /// node after a replacement.
        /// </summary>
        protected internal virtual void OnNodeAdded(VirtualTreeNodeEventArgs e)
        {
            // A node that still has a parent is first removed from that parent's collection, which
            // runs the removal callbacks there, so a node is never listed under two parents.
            if (e.Node.parent != null)
            {
                e.Node.parent.nodes.Remove(e.Node);
            }

            e.Node.parent = this;
            // SetOwner recurses, so the whole subtree of the added node moves to this node's tree
            // view.
            e.Node.SetOwner(this.owner);

            if (owner != null)
            {
                // The owner is told only after the parent and owner links are set, so it sees the
                // node fully attached.
                owner.NodeAddedInternal(e.Node, this);
            }

            if (NodeAdded != null)
            {
                NodeAdded(this, e);
            }
        }


        /// <summary>
        /// Called by the child collection after a removal, for the old node of a replacement, and
        /// with a null node after a clear. All detaching and any change of selection happen inside
        /// the owner check; without an owner, only the NodeRemoved listeners are called.
        /// </summary>
        protected internal virtual void OnNodeRemoved(VirtualTreeNodeEventArgs e)
        {
            if (owner != null)
            {
                bool reflowNeeded = false;

                // A null node means that the collection was cleared.
                if (e.Node != null)
                {
                    // Reflow is needed when the removed node is, or contains, the selected node or
                    // the view's virtual root. Example: removing a child whose grandchild is
                    // selected makes reflowNeeded true.
                    reflowNeeded = (e.Node == owner.SelectedNode || e.Node.IsParentOf(owner.SelectedNode)
                        || e.Node == owner.VirtualRootNode || e.Node.IsParentOf(owner.VirtualRootNode));

                    e.Node.parent = null;
                    e.Node.SetOwner(null);
                }
                else
                {
                    // This test must come before the loop below: it walks the cleared children's
                    // parent links, which still lead to this node until the loop resets them.
                    reflowNeeded = (this.IsParentOf(owner.SelectedNode) || this.IsParentOf(owner.VirtualRootNode));

                    // The collection's inner list is already empty here, so the detached children
                    // are read from the shadow copy taken in OnClear.
                    foreach (VirtualTreeNode childNode in nodes.ShadowList)
                    {
                        childNode.parent = null;
                        childNode.SetOwner(null);
                    }
                }

                if (reflowNeeded)
                {
                    // The search starts at this node, the parent of what was removed, so the
                    // selection falls back to the nearest selectable node on the way to the top.
                    // Because that node is known to be selectable, setting Selected does not
                    // throw.
                    VirtualTreeNode nextSelectableNode = GetNextSelectableNode();

                    if (nextSelectableNode != null)
                    {
                        nextSelectableNode.Selected = true;
                    }
                    else
                    {
                        owner.SelectedNode = null;
                    }
                }

                // The owner is told last, with a null node after a clear.
                owner.NodeRemovedInternal(e.Node, this);
            }

            if (NodeRemoved != null)
            {
                NodeRemoved(this, e);
            }
        }


        protected internal virtual void OnNodesSorted(EventArgs e)
        {
            if (owner != null)
            {
                // Sorting notifies only the owner; no public event is raised.
                owner.NodeSortedInternal(this);
            }
        }
        #endregion
        #region internal/private attributes
        private void SetOwner(VirtualTreeView owner)
        {
            // Detaching also clears the visible, selected and virtual-root state, so a node that
            // is attached again later starts hidden and unselected.
            this.owner = owner;

            // null means un-displayed/cleared node.
            if (this.owner == null)
            {
                this.visible = false;
                this.selected = false;
                this.isVirtualRoot = false;
            }

            // Dereference all lower nodes since nodes are not able to change their owners
            // without being recreated.
            foreach (VirtualTreeNode childNode in nodes)
            {
                childNode.SetOwner(owner);
            }
        }


        internal void SetVisible(bool visible, bool recursive)
        {
            // Sets this node's visibility and, when recursive is true, that of every descendant;
            // SetSubNodesVisible leaves this node itself unchanged.
            this.visible = visible;

            if (recursive)
            {
                SetSubNodesVisible(visible, recursive);
            }
        }


        internal void SetSubNodesVisible(bool visible, bool recursive)
        {
            foreach (VirtualTreeNode childNode in nodes)
            {
                childNode.SetVisible(visible, recursive);
            }
        }


        internal void SetIsVirtualRoot(bool isVirtualRoot)
        {
            this.isVirtualRoot = isVirtualRoot;
        }
        #endregion


        #region comparer
        internal class VirtualTreeNodeComparer : IComparer
        {
            #region IComparer members

            public int Compare(object x, object y)
            {
                // Arguments that are not nodes, including null, compare as a null text.
                VirtualTreeNode xNode = x as VirtualTreeNode;
                VirtualTreeNode yNode = y as VirtualTreeNode;

                string xValue = (xNode != null ? xNode.Text : null);
                string yValue = (yNode != null ? yNode.Text : null);

                // Uses the culture-aware string.Compare, where a null text sorts before any string
                // and two nulls are equal. Example: "apple" sorts before "Banana".
                return string.Compare(xValue, yValue);
            }

            #endregion
        }
        #endregion


        #region private fields
        /// <summary>
        /// Null for nodes that are not attached under a tree view; it is shared by the whole
        /// subtree through SetOwner.
        /// </summary>
        private VirtualTreeView owner;
        private VirtualTreeNode parent;
        /// <summary>
        /// Null unless the node was built from a template; only then does template-aware
        /// serialization strip anything.
        /// </summary>
        private VirtualTreeNodeTemplate template;
        private VirtualTreeNodeCollection nodes;
        private object assignedNode;

        /// <summary>
        /// Kept in step with the owner's SelectedNode by the Selected setter, and cleared on
        /// detach.
        /// </summary>
        private bool selected;
        private bool visible;
        private bool isVirtualRoot;
        private bool touched;
        #endregion
    }
}
