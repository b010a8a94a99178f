/*
 * Holds the flat list of plant nodes under a lock, while each clsPlantNode keeps its own child
 * list, so adding, moving and removing update both. The public Begin methods wrap their work in
 * clsProject.Run, and the End methods read it back with clsProject.End using the type the delegate
 * returns. Add and remove first raise a Valid event whose handlers can cancel. Removal gathers a
 * node's whole subtree and deletes it children first, taking each node out of the project database
 * too. SetChangeFlag raises ChangedEvent only when the plant flag actually flips.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// The plant view: the collection of plant nodes (parents before their children), with add,
    /// move and remove; a removed node takes its children along and leaves the project database.
    /// </summary>
    internal class clsPlant : clsPWBase, IQuaneVelPlant
    {
        /// <summary>
        /// Every node of the tree, not only the roots; the lock on this list also guards the copies
        /// returned by Collection.
        /// </summary>
        private readonly List<IQuaneVelPlantNode> m_Nodes = new List<IQuaneVelPlantNode>();
        private bool m_Changed;

        /// <summary>
        /// Clearing resets every node's own flag first, while setting leaves the nodes alone. The
        /// event fires only on a real change, so calling with true twice raises it once.
        /// </summary>
        internal void SetChangeFlag(bool changed)
        {
            if (!changed)
            {
                lock (m_Nodes)
                {
                    foreach (IQuaneVelPlantNode node in m_Nodes)
                    {
                        (node as clsPlantNode)?.ResetChangeFlag();
                    }
                }
            }
            if (m_Changed != changed)
            {
                m_Changed = changed;
                ChangedEvent?.Invoke(this, new QuaneVelEventBaseArgs());
            }
        }

        /// <summary>
        /// Adds a node made elsewhere (a plant node loaded with the project) below its parent.
        /// </summary>
        internal void AddNode(string invokeid, IQuaneVelPlantNode node)
        {
            lock (m_Nodes)
            {
                // Ids must be unique in the plant; a duplicate throws before the node is added or
                // linked to its parent.
                if (m_Nodes.Exists(n => n.Id == node.Id))
                {
                    throw new QuaneVelException("Plant node <" + node.Id + "> exists already");
                }
                m_Nodes.Add(node);
            }
            (node.Parent as clsPlantNode)?.AddChild(node);
            // Raised outside the lock, after the node is in the list and under its parent, so
            // handlers can already look it up.
            AddPlantNodeEvent?.Invoke(this, new QuaneVelEventActionPlantNodeArgs(invokeid, true, null, node));
        }

        /// <summary>
        /// Removes every plant node without asking (a new or another project is loaded).
        /// </summary>
        internal bool RemoveAllNodes()
        {
            // Iterates a copy from Collection, because RemoveNode changes m_Nodes and iterating
            // the list itself would throw. Each node gets a fresh invoke id, and no Valid event is
            // raised, so no handler can cancel.
            foreach (IQuaneVelPlantNode node in Collection)
            {
                RemoveNode(clsGuid.GetGuid(), node);
            }
            // The emptied plant counts as unchanged afterwards.
            SetChangeFlag(false);
            return true;
        }

        /// <summary>
        /// Takes the node out of the plant and its item out of the project database.
        /// </summary>
        private void RemoveNode(string invokeid, IQuaneVelPlantNode node)
        {
            lock (m_Nodes)
            {
                m_Nodes.Remove(node);
            }
            // Runs outside the list lock; the node also leaves the project database, so it is not
            // saved with the project.
            clsProject.RemovePersistentObject(node);
            RemovePlantNodeEvent?.Invoke(this, new QuaneVelEventActionPlantNodeArgs(invokeid, true, null, node));
        }

        /// <summary>
        /// Pre-order walk with the node before its children: A with children B (which has child D)
        /// and C yields A, B, D, C.
        /// </summary>
        private void CollectNodes(IQuaneVelPlantNode node, List<IQuaneVelPlantNode> nodes)
        {
            nodes.Add(node);
            foreach (IQuaneVelPlantNode child in node.Children)
            {
                CollectNodes(child, nodes);
            }
        }

        #region IQuaneVelPlant
        public IAsyncResult BeginAddPlantNode(string invokeid, IQuaneVelPlantNode parent, IQuaneVelPlantNode previous, string caption, Icon icon = null, IQuaneVelProjectNode projnode = null, AsyncCallback callback = null, object state = null)
        {
            return clsProject.Run(callback, state, delegate
            {
                // A cancelled add throws, whereas a cancelled remove below returns false.
                QuaneVelEventAddPlantNodeValidArgs valid = new QuaneVelEventAddPlantNodeValidArgs(invokeid);
                AddPlantNodeValidEvent?.Invoke(this, valid);
                if (valid.Cancel)
                {
                    throw new QuaneVelExceptionValidCancel();
                }
                // The node constructor registers the node with the project database before AddNode
                // puts it in the plant.
                IQuaneVelPlantNode node = new clsPlantNode(parent, previous, caption, icon, projnode);
                AddNode(invokeid, node);
                SetChangeFlag(true);
                return node;
            });
        }

        public IQuaneVelPlantNode EndAddPlantNode(IAsyncResult asyncResult)
        {
            return clsProject.End<IQuaneVelPlantNode>(asyncResult);
        }

        public event EventHandler<QuaneVelEventAddPlantNodeValidArgs> AddPlantNodeValidEvent;
        public event EventHandler<QuaneVelEventActionPlantNodeArgs> AddPlantNodeEvent;

        public bool Changed { get { return m_Changed; } }
        public event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

        public ReadOnlyCollection<IQuaneVelPlantNode> Collection
        {
            get
            {
                lock (m_Nodes)
                {
                    // Returns a snapshot, so callers can iterate while nodes are added or removed.
                    return new List<IQuaneVelPlantNode>(m_Nodes).AsReadOnly();
                }
            }
        }

        public IQuaneVelPlantNode GetPlantNode(string id)
        {
            lock (m_Nodes)
            {
                // Null when no node has that id; the Previous property of clsPlantNode relies on
                // this.
                return m_Nodes.Find(n => n.Id == id);
            }
        }

        /// <summary>
        /// Moves the node below newparent after newprevious; a node cannot go below itself or its
        /// children.
        /// </summary>
        public IAsyncResult BeginMovePlantNode(string invokeid, IQuaneVelPlantNode newparent, IQuaneVelPlantNode newprevious, IQuaneVelPlantNode node, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                // The subtree includes the node itself, so moving A below A, or below its
                // grandchild D (from A, B, D, C), throws; a null newparent makes the node a root.
                List<IQuaneVelPlantNode> subtree = new List<IQuaneVelPlantNode>();
                CollectNodes(node, subtree);
                if (newparent != null && subtree.Contains(newparent))
                {
                    throw new QuaneVelException("A plant node cannot be moved below itself");
                }
                (node.Parent as clsPlantNode)?.RemoveChild(node);
                ((clsPlantNode)node).SetParent(newparent, newprevious);
                (newparent as clsPlantNode)?.AddChild(node);
                // SetParent has already marked the node and the plant as changed, so no
                // SetChangeFlag call is needed here; no Valid event is raised before a move.
                MovePlantNodeEvent?.Invoke(this, new QuaneVelEventActionPlantNodeArgs(invokeid, true, null, node));
                return true;
            });
        }

        public bool EndMovePlantNode(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionPlantNodeArgs> MovePlantNodeEvent;

        public IAsyncResult BeginRemovePlantNode(string invokeid, IQuaneVelPlantNode node, AsyncCallback callback = null, object state = null)
        {
            return clsProject.Run(callback, state, delegate
            {
                QuaneVelEventRemovePlantNodeValidArgs valid = new QuaneVelEventRemovePlantNodeValidArgs(invokeid, node);
                RemovePlantNodeValidEvent?.Invoke(this, valid);
                if (valid.Cancel)
                {
                    // A cancelled remove returns false and leaves the tree untouched.
                    return false;
                }
                List<IQuaneVelPlantNode> nodes = new List<IQuaneVelPlantNode>();
                CollectNodes(node, nodes);
                (node.Parent as clsPlantNode)?.RemoveChild(node);
                // Walks the pre-order list backwards, so A, B, D, C is removed as C, D, B, A and
                // each node goes before its parent.
                for (int i = nodes.Count - 1; i >= 0; i--)
                {
                    RemoveNode(invokeid, nodes[i]);
                }
                SetChangeFlag(true);
                return true;
            });
        }

        public bool EndRemovePlantNode(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventRemovePlantNodeValidArgs> RemovePlantNodeValidEvent;
        public event EventHandler<QuaneVelEventActionPlantNodeArgs> RemovePlantNodeEvent;
        #endregion
    }
}
