/*
 * Keeps one copied project subtree as a flat list of clipboard nodes and hands out views of it.
 * BeginAddProjectNode walks the source node and all its descendants with CopyNode into a fresh
 * list, then swaps that list into m_Nodes under a lock and reports through AddClipboardNodeEvent.
 * BeginClear empties m_Nodes and reports through ClearEvent. Every reader takes the same lock, so
 * it sees either the old content or the new, never a half-filled list. Each clipboard node also
 * links to its parent and children, so callers can walk the tree as well as search the flat list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// The project clipboard: a copied project node with its children, each as a clipboard node
    /// that keeps the node's description and a copy of its persistent data, from which a device
    /// object creates the node again (IQuaneVelProject.BeginAddProjectNodeFromClipboard).
    /// </summary>
    internal class clsProjectClipboard : clsPWBase, IQuaneVelClipboard
    {
        /// <summary>
        /// Holds every clipboard node of the last copy in depth-first order, root first. It is also
        /// the lock object that guards every read and write of the content.
        /// </summary>
        private readonly List<IQuaneVelClipboardNode> m_Nodes = new List<IQuaneVelClipboardNode>();

        /// <summary>
        /// Copies node and its whole subtree depth first. Each node enters nodes before its
        /// children, and a child is linked to its parent only after the child's own subtree is
        /// done. For a root A with children B (which has child C) and D, nodes ends as A, B, C, D,
        /// and A's Children are B and D.
        /// </summary>
        private clsClipboardNode CopyNode(IQuaneVelProjectNode node, clsClipboardNode parent, List<IQuaneVelClipboardNode> nodes)
        {
            // Stays null when the node is not an IQuaneVelProjectNodeInt or when its Begin call
            // returns null; the clipboard node then carries no persistent data.
            IQuaneVelPersistentDataItem data = null;
            IQuaneVelProjectNodeInt nodeint = node as IQuaneVelProjectNodeInt;
            if (nodeint != null)
            {
                // The End call follows at once, so each node's data read finishes before the next
                // node is copied.
                IAsyncResult ar = nodeint.BeginGetPersistentData(false, null, null);
                if (ar != null)
                {
                    data = nodeint.EndGetPersistentData(ar);
                    // Stores what Clone returns rather than the item the node handed out; a null
                    // item gives null data.
                    data = data != null ? data.Clone() : null;
                }
            }
            clsClipboardNode clipnode = new clsClipboardNode(node, parent, data);
            nodes.Add(clipnode);
            // A null Children collection is treated as a leaf.
            if (node.Children != null)
            {
                foreach (IQuaneVelProjectNode child in node.Children)
                {
                    clipnode.AddChild(CopyNode(child, clipnode, nodes));
                }
            }
            return clipnode;
        }

        /// <summary>
        /// Replaces the clipboard's content with a copy of the project node and its children and
        /// returns the id of the copied node.
        /// </summary>
        public IAsyncResult BeginAddProjectNode(string invokeid, IQuaneVelProjectNode projectnode, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                if (projectnode == null)
                {
                    // Thrown before the event is raised, so a null node raises no
                    // AddClipboardNodeEvent.
                    throw new QuaneVelException("No project node to copy");
                }
                // Built apart from m_Nodes, so a copy that throws halfway leaves the previous
                // clipboard content in place.
                List<IQuaneVelClipboardNode> nodes = new List<IQuaneVelClipboardNode>();
                clsClipboardNode clipnode = null;
                Exception err = null;
                try
                {
                    clipnode = CopyNode(projectnode, null, nodes);
                    lock (m_Nodes)
                    {
                        m_Nodes.Clear();
                        m_Nodes.AddRange(nodes);
                    }
                }
                catch (Exception ex)
                {
                    err = ex;
                }
                // Raised on success and on failure. On failure clipnode is null and err carries
                // the exception, which is then thrown again so the async result fails as well.
                AddClipboardNodeEvent?.Invoke(this, new QuaneVelEventActionClipboardNodeArgs(invokeid, err == null, err, clipnode));
                if (err != null)
                {
                    throw err;
                }
                // EndAddProjectNode reads this through clsProject.End<string>. The id is the
                // source root node's id, which the clipboard node took over through its base
                // constructor.
                return ((IQuaneVelDescriptor)clipnode).Id;
            });
        }

        public string EndAddProjectNode(IAsyncResult asyncResult)
        {
            return clsProject.End<string>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionClipboardNodeArgs> AddClipboardNodeEvent;

        /// <summary>
        /// Empties the content and always reports success.
        /// </summary>
        public IAsyncResult BeginClear(string invokeid, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                lock (m_Nodes)
                {
                    m_Nodes.Clear();
                }
                ClearEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
                return true;
            });
        }

        public bool EndClear(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;

        public ReadOnlyCollection<IQuaneVelClipboardNode> Collection
        {
            get
            {
                lock (m_Nodes)
                {
                    // Returns a copy taken under the lock, so a later copy or clear does not
                    // change a collection a caller already holds.
                    return new List<IQuaneVelClipboardNode>(m_Nodes).AsReadOnly();
                }
            }
        }

        public IQuaneVelClipboardNode GetClipboardNode(string id)
        {
            lock (m_Nodes)
            {
                // Returns the first match in depth-first order, or null when no node has that id.
                return m_Nodes.Find(n => n.Id == id);
            }
        }

        public ReadOnlyCollection<IQuaneVelClipboardNode> GetClipboardtNodeByTag(string tagname)
        {
            lock (m_Nodes)
            {
                // FindAll builds a new list, so the result is a snapshot; it is empty, not null,
                // when no tag matches.
                return m_Nodes.FindAll(n => n.Tagname == tagname).AsReadOnly();
            }
        }
    }

    /// <summary>
    /// One copied project node on the clipboard.
    /// </summary>
    internal class clsClipboardNode : clsPWBase, IQuaneVelClipboardNode
    {
        /// <summary>
        /// Filled by AddChild after construction, in the order CopyNode copies the children.
        /// </summary>
        private readonly List<IQuaneVelClipboardNode> m_Children = new List<IQuaneVelClipboardNode>();
        /// <summary>
        /// Holds at most the one parent passed to the constructor; it is empty for the root of a
        /// copy.
        /// </summary>
        private readonly List<IQuaneVelClipboardNode> m_Parents = new List<IQuaneVelClipboardNode>();

        /// <summary>
        /// Reads the source node's properties once, at copy time, and the getters below return
        /// those stored values. CreationDate is the local time of the copy.
        /// </summary>
        internal clsClipboardNode(IQuaneVelProjectNode node, IQuaneVelClipboardNode parent, IQuaneVelPersistentDataItem data) : base(node.Id)
        {
            Address = node.Address;
            Caption = node.Caption;
            CatalogueObject = node.CatalogueObject;
            Comment = node.Comment;
            CreationDate = DateTime.Now;
            DeviceName = node.DeviceName;
            Icon = node.Icon;
            Tagname = node.Tagname;
            NodeTyp = node.NodeTyp;
            Visible = node.Visible;
            PersistentData = data;
            if (parent != null)
            {
                m_Parents.Add(parent);
            }
        }

        internal void AddChild(IQuaneVelClipboardNode node)
        {
            m_Children.Add(node);
        }

        public string Address { get; }
        public string Caption { get; }
        public event EventHandler<QuaneVelEventBaseArgs> CaptionEvent;
        public IQuaneVelCatalogueNode CatalogueObject { get; }
        /// <summary>
        /// AsReadOnly wraps the live list, so a wrapper taken before AddChild still shows the
        /// children added later.
        /// </summary>
        public ReadOnlyCollection<IQuaneVelClipboardNode> Children { get { return m_Children.AsReadOnly(); } }
        public string Comment { get; }
        public DateTime CreationDate { get; }
        public string DeviceName { get; }
        public Icon Icon { get; }
        public ReadOnlyCollection<IQuaneVelClipboardNode> Parents { get { return m_Parents.AsReadOnly(); } }
        public IQuaneVelPersistentDataItem PersistentData { get; }
        public string Tagname { get; }
        public QuaneVelEnumProjectNodeTyp NodeTyp { get; }
        public bool Visible { get; }
    }
}
