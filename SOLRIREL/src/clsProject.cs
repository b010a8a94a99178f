/*
 * Keeps the project's flat list of nodes in step with the device objects and the project database,
 * and offers the asynchronous project operations on that list. The constructor subscribes to the
 * node events of every device object and to the database's update and save events, and Dispose
 * unsubscribes the same ones. Nodes enter and leave m_Nodes through those handlers and through the
 * add and exchange paths, and every access to the list holds its lock. Add, exchange, connect,
 * move, sort and change-trigger run their work through Run and return an IAsyncResult that the
 * matching End method reads with End<T>. Disconnect, download, upload and remove hand a result of
 * the same type to their helper classes to complete, and a change flag that is held down while a
 * load is counted records unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// The project: the flat collection of the project nodes that the device objects (PWDO) create,
    /// delete and move (it follows their CreatedNodeEvent, DeletedNodeEvent and MovedNodeEvent).
    /// Adding, exchanging and moving go to the node's device object; connect goes to the node;
    /// upload, download, disconnect and remove run through the project helpers.
    /// </summary>
    internal class clsProject : clsPWBase, IQuaneVelProject2
    {
        /// <summary>
        /// Shared by the device event handlers and the worker delegates started by Run, so every
        /// read and write takes lock(m_Nodes); readers get copies rather than the list itself.
        /// </summary>
        private readonly List<IQuaneVelProjectNode> m_Nodes = new List<IQuaneVelProjectNode>();
        /// <summary>
        /// Holds exactly the device objects whose events the constructor subscribed to, so Dispose
        /// can unsubscribe those same ones even if the global device collection has changed since.
        /// </summary>
        private readonly List<IQuaneVelDeviceInt> m_Devices = new List<IQuaneVelDeviceInt>();
        private readonly IQuaneVelDatabase m_Database;
        private string m_ProjectName = "";
        /// <summary>
        /// True while the project has unsaved changes; only SetChangeFlag writes it, and it raises
        /// ChangedEvent on each flip.
        /// </summary>
        private bool m_Changed;
        /// <summary>
        /// Nesting count of running loads: StartProjectLoad raises it, EndProjectLoad lowers it,
        /// and while it is above zero SetChangeFlag ignores requests to set the flag.
        /// </summary>
        private int m_LoadCount;

        internal clsProject()
        {
            // Only device objects present now are followed; a device that does not implement
            // IQuaneVelDeviceInt has no node events and is skipped, so its nodes never reach
            // m_Nodes through these handlers.
            foreach (IQuaneVelDevice device in modGlobalVariables.SOLRIREL.DeviceObjectCollection)
            {
                IQuaneVelDeviceInt deviceint = device as IQuaneVelDeviceInt;
                if (deviceint != null)
                {
                    deviceint.CreatedNodeEvent += Device_CreatedNode;
                    deviceint.DeletedNodeEvent += Device_DeletedNode;
                    deviceint.MovedNodeEvent += Device_MovedNode;
                    m_Devices.Add(deviceint);
                }
            }
            // The database can be null, in which case the project name and the saved state are
            // never updated from database events.
            m_Database = modGlobalVariables.SOLRIREL.Database;
            if (m_Database != null)
            {
                m_Database.UpdatedEvent += Database_Updated;
                m_Database.AfterSaveEvent += Database_AfterSave;
                m_Database.BeforeSaveEvent += Database_BeforeSave;
            }
        }

        /// <summary>
        /// Unsubscribes from each device and from the database so that they stop calling into a
        /// disposed project, then empties m_Devices so a second Dispose finds nothing left to
        /// detach.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            foreach (IQuaneVelDeviceInt deviceint in m_Devices)
            {
                deviceint.CreatedNodeEvent -= Device_CreatedNode;
                deviceint.DeletedNodeEvent -= Device_DeletedNode;
                deviceint.MovedNodeEvent -= Device_MovedNode;
            }
            m_Devices.Clear();
            if (m_Database != null)
            {
                m_Database.UpdatedEvent -= Database_Updated;
                m_Database.AfterSaveEvent -= Database_AfterSave;
                m_Database.BeforeSaveEvent -= Database_BeforeSave;
            }
            return base.Dispose(disposing);
        }

        #region Device object events
        private void Device_CreatedNode(object sender, QuaneVelEventProjectNodeArgs e)
        {
            // AddNode ignores a node already in the list, so when both this event and the explicit
            // AddNode that follows a create deliver the same node, the second one does nothing.
            AddNode(e.ProjectNode);
        }

        private void Device_DeletedNode(object sender, QuaneVelEventProjectNodeArgs e)
        {
            // NodeDestroyed acts only when the node was still in the list, so a repeated delete
            // notice has no effect.
            NodeDestroyed(e.ProjectNode);
        }

        private void Device_MovedNode(object sender, QuaneVelEventActionMoveProjectNodeArgs e)
        {
            // Passes the device's own event args on unchanged, then marks the project changed
            // unless a load is running.
            MoveProjectNodeEvent?.Invoke(this, e);
            SetChangeFlag(true);
        }
        #endregion

        /// <summary>
        /// The project database names the project: the file it loaded, or the name of a new one.
        /// </summary>
        private void Database_Updated(object sender, QuaneVelEventActionProjectArgs e)
        {
            // A failed update leaves the current name in place.
            if (e.Success)
            {
                ProjectName = e.Name;
            }
        }

        /// <summary>
        /// A project saved (under its name or a new one) is unchanged, its plant too, and carries
        /// the file's name; a safety copy ("~$" before the file name) or a template (.TP6, .TP5)
        /// changes neither.
        /// </summary>
        private void Database_AfterSave(object sender, QuaneVelEventActionProjectArgs e)
        {
            // Keeps only the file name after the last backslash or slash. For "C:\p\a.pro" the
            // last backslash is at index 4 and there is no slash (-1), so the maximum plus one is
            // 5 and the result is "a.pro"; a name with neither separator gives -1 + 1 = 0 and
            // stays whole.
            string file = e.Name ?? "";
            file = file.Substring(Math.Max(file.LastIndexOf('\\'), file.LastIndexOf('/')) + 1);
            // Requires a successful save, a non-empty file name, no "~$" prefix and an extension
            // that is not a template extension; the test uses only the file part, but ProjectName
            // receives the full e.Name.
            if (e.Success && file != "" && !file.StartsWith("~$") && !clsFile.IsTemplateExtension(clsFile.GetExtension(file)))
            {
                ProjectName = e.Name;
                SetChangeFlag(false);
                (modGlobalVariables.SOLRIREL.Plant as clsPlant)?.SetChangeFlag(false);
            }
        }

        /// <summary>
        /// Before the database writes the project, each node writes its state into its item (and
        /// counts as saved).
        /// </summary>
        private void Database_BeforeSave(object sender, QuaneVelEventBaseArgs e)
        {
            // Iterates the copy that Collection returns, so nodes added or removed during the save
            // cannot disturb the loop; each node's Begin/End pair finishes before the next node
            // starts.
            foreach (IQuaneVelProjectNode node in Collection)
            {
                IQuaneVelProjectNodeInt nodeint = node as IQuaneVelProjectNodeInt;
                nodeint?.EndGetPersistentData(nodeint.BeginGetPersistentData(true, null, null));
            }
        }

        #region Internal
        internal string ProjectName
        {
            get { return m_ProjectName; }
            set
            {
                // A null value is stored as the empty string. The comparison is made against the
                // raw value, so setting null while the name is already empty still raises
                // NameChangeEvent.
                if (m_ProjectName != value)
                {
                    m_ProjectName = value ?? "";
                    NameChangeEvent?.Invoke(this, new QuaneVelEventBaseArgs());
                }
            }
        }

        internal void SetChangeFlag(bool changed)
        {
            // Only requests to set the flag are held back during a load; clearing it always goes
            // through, so a save or the end of a load can reset it at any time.
            if (changed && m_LoadCount > 0)
            {
                return;
            }
            // The event fires only on a real transition. For example, two AddNode calls in a row
            // raise ChangedEvent once, and the second finds m_Changed already true.
            if (m_Changed != changed)
            {
                m_Changed = changed;
                ChangedEvent?.Invoke(this, new QuaneVelEventBaseArgs());
            }
        }

        /// <summary>
        /// While a project loads, the nodes it creates do not mark the project changed.
        /// </summary>
        internal void StartProjectLoad()
        {
            m_LoadCount++;
        }

        internal void EndProjectLoad()
        {
            // The guard keeps the count from going below zero when EndProjectLoad is called more
            // often than StartProjectLoad.
            if (m_LoadCount > 0)
            {
                m_LoadCount--;
            }
            // Clears the flag on every call, even when an outer load is still counted. For
            // example, with two nested loads the first EndProjectLoad leaves the count at 1 and
            // the project unchanged.
            SetChangeFlag(false);
        }

        /// <summary>
        /// Brings the change flag up to date with the nodes: a node with persistently modified data
        /// marks the project changed.
        /// </summary>
        internal void TriggerChange()
        {
            // Only sets the flag, never clears it, and stops at the first persistently modified
            // node; during a load the SetChangeFlag call has no effect.
            foreach (IQuaneVelProjectNode node in Collection)
            {
                if (node.ChangeState == QuaneVelEnumNodeChangeState.ID_PSTATE_PERSISTENTMODIFIED)
                {
                    SetChangeFlag(true);
                    break;
                }
            }
        }

        internal void AddNode(IQuaneVelProjectNode node)
        {
            // A null node is ignored without touching the flag.
            if (node == null)
            {
                return;
            }
            lock (m_Nodes)
            {
                // The duplicate check and the add happen under the same lock, so two threads
                // delivering the same node store it only once.
                if (m_Nodes.Contains(node))
                {
                    return;
                }
                m_Nodes.Add(node);
            }
            // Runs outside the lock so that ChangedEvent handlers do not run while m_Nodes is
            // held; a duplicate returns earlier and leaves the flag alone.
            SetChangeFlag(true);
        }

        /// <summary>
        /// Takes a node that its device object has deleted (or that is given up) out of the project,
        /// out of its parents' children and its item out of the project database.
        /// </summary>
        internal void NodeDestroyed(IQuaneVelProjectNode node)
        {
            bool removed;
            lock (m_Nodes)
            {
                // Remove returns false when the node was not in the list (already gone, never
                // added, or null), and then nothing else in this method runs.
                removed = m_Nodes.Remove(node);
            }
            if (removed)
            {
                // Each parent that implements IQuaneVelProjectNodeInt is told to drop the child,
                // and this method waits for each one before going on to the next parent.
                foreach (IQuaneVelProjectNode parent in node.Parents)
                {
                    IQuaneVelProjectNodeInt parentint = parent as IQuaneVelProjectNodeInt;
                    parentint?.EndOnRemoveChild(parentint.BeginOnRemoveChild(node, null, null));
                }
                RemovePersistentObject(node);
                // No caller invoke id exists here, so the event carries a freshly generated id and
                // always reports success.
                RemoveProjectNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(clsGuid.GetGuid(), true, null, node));
                SetChangeFlag(true);
            }
        }

        /// <summary>
        /// Takes the item of a node that leaves the project or plant out of the project database.
        /// </summary>
        internal static void RemovePersistentObject(IQuaneVelDescriptor node)
        {
            IQuaneVelDatabase database = modGlobalVariables.SOLRIREL.Database;
            if (database != null)
            {
                // The database may return no async result, and then End is not called. The method
                // is static so that code outside the project, such as plant removal, can use it.
                IAsyncResult ar = database.BeginRemovePersistentObject(node, null, null);
                if (ar != null)
                {
                    database.EndRemovePersistentObject(ar);
                }
            }
        }

        internal bool DisconnectNodeValid(string invokeid, IQuaneVelProjectNode node)
        {
            // Called by the disconnect helper for each node; true when no subscriber refused.
            return RaiseValid(DisconnectProjectNodeValidEvent, invokeid, node);
        }

        internal bool RemoveProjectNodeValid(string invokeid, IQuaneVelProjectNode node)
        {
            // Called by the remove helper for each node, in the same way as DisconnectNodeValid.
            return RaiseValid(RemoveProjectNodeValidEvent, invokeid, node);
        }

        internal void OnDisconnectNode(string invokeid, IQuaneVelProjectNode node, bool success, Exception exception)
        {
            // Called by the disconnect helper to report each node's outcome; unlike upload, it
            // does not touch the change flag.
            DisconnectNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, success, exception, node));
        }

        internal void OnDownloadNode(string invokeid, IQuaneVelProjectNode node, bool success, Exception exception)
        {
            DownloadNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, success, exception, node));
        }

        internal void OnUploadNode(string invokeid, IQuaneVelProjectNode node, bool success, Exception exception)
        {
            // Only a successful upload marks the project changed; the event fires whether or not
            // the upload succeeded.
            UploadNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, success, exception, node));
            if (success)
            {
                SetChangeFlag(true);
            }
        }

        private bool RaiseValid(EventHandler<QuaneVelEventCancelProjectNodeArgs> handler, string invokeid, IQuaneVelProjectNode node)
        {
            // With no subscribers every operation is allowed.
            if (handler == null)
            {
                return true;
            }
            QuaneVelEventCancelProjectNodeArgs args = new QuaneVelEventCancelProjectNodeArgs(invokeid, node);
            // All subscribers of the multicast delegate receive the same args object, so the value
            // left in Cancel after the last handler runs decides the result.
            handler(this, args);
            return !args.Cancel;
        }

        private IQuaneVelProjectNode GetNode(string id)
        {
            // Looks the node up under the lock; a missing id becomes a QuaneVelException instead
            // of a null that callers would have to check.
            IQuaneVelProjectNode node = GetProjectNode(id);
            if (node == null)
            {
                throw new QuaneVelException("Project node <" + id + "> not found");
            }
            return node;
        }

        private static IQuaneVelCatalogueNode GetCatalogueNode(string id)
        {
            // Linear search of the catalogue that returns the first node whose Id matches; when
            // none matches, the method throws rather than returning null.
            foreach (IQuaneVelCatalogueNode node in modGlobalVariables.SOLRIREL.Catalogue.Collection)
            {
                if (node.Id == id)
                {
                    return node;
                }
            }
            throw new QuaneVelException("Catalogue node <" + id + "> not found");
        }

        private static IQuaneVelDeviceInt GetDevice(IQuaneVelCatalogueNode catnode)
        {
            // The catalogue node's device object must implement the internal device interface,
            // because only that interface can create, exchange and move nodes.
            IQuaneVelDeviceInt device = catnode.DeviceObject as IQuaneVelDeviceInt;
            if (device == null)
            {
                throw new QuaneVelException("No device object for catalogue node <" + catnode.Name + ">");
            }
            return device;
        }

        /// <summary>
        /// Runs the work on a worker thread and completes the returned result with its value or
        /// exception.
        /// </summary>
        internal static IAsyncResult Run<T>(AsyncCallback callback, object state, Func<T> work)
        {
            // The result is created and returned before the work starts, so a caller can attach a
            // callback or wait on it right away.
            AsyncResult<T> result = new AsyncResult<T>(callback, state);
            AsyncResultFactory.StartAction(delegate (object o)
            {
                T value;
                try
                {
                    // An exception from work is stored in the result and the delegate returns, so
                    // nothing escapes on the worker; otherwise the value completes the result.
                    value = work();
                }
                catch (Exception ex)
                {
                    result.SetAsCompleted(ex, false);
                    return;
                }
                result.SetAsCompleted(value, false);
            });
            return result;
        }

        internal static T End<T>(IAsyncResult asyncResult)
        {
            // The cast requires a result created as AsyncResult<T> with the same T; a result from
            // another source or with another type argument throws InvalidCastException.
            return ((AsyncResult<T>)asyncResult).EndInvoke();
        }
        #endregion

        #region IQuaneVelProject
        public bool Changed { get { return m_Changed; } }
        public event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

        public ReadOnlyCollection<IQuaneVelProjectNode> Collection
        {
            get
            {
                lock (m_Nodes)
                {
                    // Returns a snapshot copy taken under the lock, so callers can enumerate it
                    // while nodes are added or removed; later changes do not appear in it.
                    return new List<IQuaneVelProjectNode>(m_Nodes).AsReadOnly();
                }
            }
        }

        /// <summary>
        /// The nodes in the order of their sort keys, nodes without a key by caption.
        /// </summary>
        public ReadOnlyCollection<IQuaneVelProjectNode> SortedCollection
        {
            get
            {
                List<IQuaneVelProjectNode> list;
                lock (m_Nodes)
                {
                    list = new List<IQuaneVelProjectNode>(m_Nodes);
                }
                // The sort works on a private copy outside the lock, so the comparer's calls to
                // node properties do not hold m_Nodes.
                list.Sort(delegate (IQuaneVelProjectNode a, IQuaneVelProjectNode b)
                {
                    // A missing key counts as "", which sorts ordinally before any key, so nodes
                    // without a key come first. Keys written by BeginSortProjectNodes are
                    // zero-padded, so "000002" comes before "000010".
                    int cmp = string.CompareOrdinal(a.SortKey ?? "", b.SortKey ?? "");
                    // Equal keys, including keys of children under different parents that share
                    // the same index, fall back to the caption with case ignored in the current
                    // culture.
                    return cmp != 0 ? cmp : string.Compare(a.Caption, b.Caption, StringComparison.CurrentCultureIgnoreCase);
                });
                return list.AsReadOnly();
            }
        }

        public string Name { get { return m_ProjectName; } }
        public event EventHandler<QuaneVelEventBaseArgs> NameChangeEvent;

        public IQuaneVelProjectNode GetProjectNode(string id)
        {
            lock (m_Nodes)
            {
                // Returns the first node with that id, or null when none has it.
                return m_Nodes.Find(n => n.Id == id);
            }
        }

        public ReadOnlyCollection<IQuaneVelProjectNode> GetProjectNodeByTag(string tagname)
        {
            lock (m_Nodes)
            {
                // FindAll builds a new list, so the result is an independent snapshot; it is
                // empty, not null, when no node carries the tag.
                return m_Nodes.FindAll(n => n.Tagname == tagname).AsReadOnly();
            }
        }

        public IAsyncResult BeginAddProjectNodeFromCatalogue(string invokeid, string parentid, string catalogueid, AsyncCallback callback, object state)
        {
            // Shorter overloads pass true for each omitted flag.
            return BeginAddProjectNodeFromCatalogue(invokeid, parentid, catalogueid, true, true, callback, state);
        }

        public IAsyncResult BeginAddProjectNodeFromCatalogue(string invokeid, string parentid, string catalogueid, bool triggersetdeviceaddress, AsyncCallback callback, object state)
        {
            return BeginAddProjectNodeFromCatalogue(invokeid, parentid, catalogueid, triggersetdeviceaddress, true, callback, state);
        }

        public IAsyncResult BeginAddProjectNodeFromCatalogue(string invokeid, string parentid, string catalogueid, bool triggersetdeviceaddress, bool verbose, AsyncCallback callback, object state)
        {
            // Everything inside runs on a worker; the string that the inner AddNode returns
            // becomes the result read by EndAddProjectNodeFromCatalogue.
            return Run(callback, state, delegate
            {
                // An empty parent id creates a top node. Parent and catalogue lookups happen
                // before validation, so an unknown id fails the call without raising
                // AddProjectNodeValidEvent or AddProjectNodeEvent.
                IQuaneVelProjectNode parent = string.IsNullOrEmpty(parentid) ? null : GetNode(parentid);
                IQuaneVelCatalogueNode catnode = GetCatalogueNode(catalogueid);
                return AddNode(invokeid, delegate
                {
                    // The device is resolved inside the create delegate, so a catalogue node
                    // without a usable device object is reported through AddProjectNodeEvent as a
                    // failed add.
                    IQuaneVelDeviceInt device = GetDevice(catnode);
                    return device.EndCreateNode(device.BeginCreateNode(parent, catnode, triggersetdeviceaddress, null, null));
                });
            });
        }

        public string EndAddProjectNodeFromCatalogue(IAsyncResult asyncResult)
        {
            return End<string>(asyncResult);
        }

        public IAsyncResult BeginAddProjectNodeFromClipboard(string invokeid, string parentid, string clipboardnodeid, AsyncCallback callback, object state)
        {
            return Run(callback, state, delegate
            {
                IQuaneVelProjectNode parent = string.IsNullOrEmpty(parentid) ? null : GetNode(parentid);
                // A clipboard id that does not resolve fails before validation, in the same way as
                // an unknown catalogue id.
                IQuaneVelClipboardNode clipnode = modGlobalVariables.SOLRIREL.Clipboard.GetClipboardNode(clipboardnodeid);
                if (clipnode == null)
                {
                    throw new QuaneVelException("Clipboard node <" + clipboardnodeid + "> not found");
                }
                return AddNode(invokeid, delegate
                {
                    // The device object is taken from the catalogue node behind the clipboard
                    // node, and the node is created through that device's clipboard path.
                    IQuaneVelDeviceInt device = GetDevice(clipnode.CatalogueObject);
                    return device.EndCreateNodeFromClipboard(device.BeginCreateNodeFromClipboard(parent, clipnode, true, null, null));
                });
            });
        }

        public string EndAddProjectNodeFromClipboard(IAsyncResult asyncResult)
        {
            return End<string>(asyncResult);
        }

        /// <summary>
        /// Asks AddProjectNodeValidEvent, creates the node and reports it with AddProjectNodeEvent.
        /// </summary>
        private string AddNode(string invokeid, Func<IQuaneVelProjectNode> create)
        {
            QuaneVelEventCancelBaseArgs valid = new QuaneVelEventCancelBaseArgs(invokeid);
            AddProjectNodeValidEvent?.Invoke(this, valid);
            // A refusal throws before anything is created and before AddProjectNodeEvent, so a
            // refused add is reported to the caller only.
            if (valid.Cancel)
            {
                throw new QuaneVelExceptionValidCancel();
            }
            IQuaneVelProjectNode node = null;
            Exception err = null;
            try
            {
                // Any exception from create, including the null-node check below, is caught so
                // that AddProjectNodeEvent still reports the failure before it is rethrown.
                node = create();
                if (node == null)
                {
                    throw new QuaneVelException("The device object created no project node");
                }
                AddNode(node);
            }
            catch (Exception ex)
            {
                err = ex;
            }
            AddProjectNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, err == null, err, node));
            if (err != null)
            {
                throw err;
            }
            // Reached only after a successful create, so node is not null here.
            return node.Id;
        }

        public event EventHandler<QuaneVelEventCancelBaseArgs> AddProjectNodeValidEvent;
        public event EventHandler<QuaneVelEventActionProjectNodeArgs> AddProjectNodeEvent;

        public IAsyncResult BeginConnectNode(string invokeid, string id, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null)
        {
            // A single connect is a one-element list, and the result is the list's overall
            // success.
            return BeginConnectNodeList(invokeid, new string[] { id }, childrenflag, verbose, callback, state);
        }

        public bool EndConnectNode(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        /// <summary>
        /// Connects the nodes (with childrenflag also their children, parents first) one after the
        /// other; a node whose connect fails or is refused makes the result false.
        /// </summary>
        public IAsyncResult BeginConnectNodeList(string invokeid, string[] idlist, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null)
        {
            return Run(callback, state, delegate
            {
                List<IQuaneVelProjectNode> nodes = new List<IQuaneVelProjectNode>();
                // All ids are resolved before any node connects, so an unknown id fails the whole
                // call and nothing is connected.
                foreach (string id in idlist)
                {
                    CollectNodes(GetNode(id), childrenflag, nodes);
                }
                bool success = true;
                foreach (IQuaneVelProjectNode node in nodes)
                {
                    Exception err = null;
                    // A refused node is counted as a failure and reported through
                    // ConnectNodeEvent, and the loop goes on to the next node.
                    if (!RaiseValid(ConnectProjectNodeValidEvent, invokeid, node))
                    {
                        err = new QuaneVelExceptionValidCancel();
                    }
                    else
                    {
                        try
                        {
                            // A node that does not implement the internal interface throws
                            // InvalidCastException here, which the catch records as that node's
                            // failure.
                            IQuaneVelProjectNodeInt nodeint = (IQuaneVelProjectNodeInt)node;
                            nodeint.EndConnect(nodeint.BeginConnect(invokeid, verbose, null, null));
                        }
                        catch (Exception ex)
                        {
                            err = ex;
                        }
                    }
                    // One failure makes the overall result false but does not stop the remaining
                    // nodes. For three nodes where the second fails, all three are tried and the
                    // result is false.
                    success &= err == null;
                    ConnectNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, err == null, err, node));
                }
                return success;
            });
        }

        public void EndConnectNodeList(IAsyncResult asyncResult)
        {
            // Reads the result only for its completion; the overall success value is discarded.
            End<bool>(asyncResult);
        }

        private static void CollectNodes(IQuaneVelProjectNode node, bool childrenflag, List<IQuaneVelProjectNode> nodes)
        {
            // The membership check keeps each node once even when ids overlap or a node is reached
            // through two parents, and it ends the recursion on cycles. For example, ids A and B,
            // where B is a child of A, with childrenflag set, give [A, B].
            if (nodes.Contains(node))
            {
                return;
            }
            // Each node is added before its children, so the list is in depth-first order with
            // parents ahead of their descendants.
            nodes.Add(node);
            if (childrenflag && node.Children != null)
            {
                foreach (IQuaneVelProjectNode child in node.Children)
                {
                    CollectNodes(child, childrenflag, nodes);
                }
            }
        }

        public event EventHandler<QuaneVelEventCancelProjectNodeArgs> ConnectProjectNodeValidEvent;
        public event EventHandler<QuaneVelEventActionProjectNodeArgs> ConnectNodeEvent;

        /// <summary>
        /// A connect runs to its end; it cannot be cancelled.
        /// </summary>
        public bool CancelConnect(IAsyncResult asyncResult)
        {
            // Always false; the result of a connect still completes through Run.
            return false;
        }

        public IAsyncResult BeginDisconnectNode(string invokeid, string id, bool verbose, AsyncCallback callback = null, object state = null)
        {
            // The disconnect helper completes this result, and EndDisconnectNode reads it with
            // End<bool>. The single and list forms differ only in the last argument passed to
            // FactoryStart.
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            clsProjectDisconnectHelper.FactoryStart(new string[] { id }, invokeid, verbose, result, true);
            return result;
        }

        public bool EndDisconnectNode(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public IAsyncResult BeginDisconnectNodeList(string invokeid, string[] idlist, bool verbose, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            clsProjectDisconnectHelper.FactoryStart(idlist, invokeid, verbose, result, false);
            return result;
        }

        public bool EndDisconnectNodeList(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventCancelProjectNodeArgs> DisconnectProjectNodeValidEvent;
        public event EventHandler<QuaneVelEventActionProjectNodeArgs> DisconnectNodeEvent;

        public bool CancelDisconnect(IAsyncResult asyncResult)
        {
            // The download and upload Cancel methods also go through clsProjectHelperBase.Cancel
            // with the given result.
            return clsProjectHelperBase.Cancel(asyncResult);
        }

        public IAsyncResult BeginDownloadNode(string invokeid, string id, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            clsProjectDownloadHelper.FactoryStart(new string[] { id }, invokeid, childrenflag, verbose, result, true);
            return result;
        }

        public bool EndDownloadNode(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public IAsyncResult BeginDownloadNodeList(string invokeid, string[] idlist, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            clsProjectDownloadHelper.FactoryStart(idlist, invokeid, childrenflag, verbose, result, false);
            return result;
        }

        public bool EndDownloadNodeList(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionProjectNodeArgs> DownloadNodeEvent;

        public bool CancelDownload(IAsyncResult asyncResult)
        {
            return clsProjectHelperBase.Cancel(asyncResult);
        }

        public IAsyncResult BeginUploadNode(string invokeid, string id, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            clsProjectUploadHelper.FactoryStart(new string[] { id }, invokeid, childrenflag, verbose, result, true);
            return result;
        }

        public bool EndUploadNode(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public IAsyncResult BeginUploadNodeList(string invokeid, string[] idlist, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            clsProjectUploadHelper.FactoryStart(idlist, invokeid, childrenflag, verbose, result, false);
            return result;
        }

        public bool EndUploadNodeList(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionProjectNodeArgs> UploadNodeEvent;

        public bool CancelUpload(IAsyncResult asyncResult)
        {
            return clsProjectHelperBase.Cancel(asyncResult);
        }

        public IAsyncResult BeginRemoveProjectNode(string invokeid, string id, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            // A single remove passes an empty transaction id and always passes true for verbose.
            clsProjectRemoveNodeHelper.FactoryStart(new string[] { id }, invokeid, "", true, result);
            return result;
        }

        public bool EndRemoveProjectNode(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        /// <summary>
        /// Removes the nodes within one kernel transaction, which the remove helper ends.
        /// </summary>
        public IAsyncResult BeginRemoveProjectNodeList(string invokeid, string[] idlist, bool verbose, AsyncCallback callback = null, object state = null)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            // The transaction is started here, before the helper runs, and its id is handed to the
            // helper.
            string transactionid = modGlobalVariables.SOLRIRELPriv.DoTransactionStart();
            clsProjectRemoveNodeHelper.FactoryStart(idlist, invokeid, transactionid, verbose, result);
            return result;
        }

        public void EndRemoveProjectNodeList(IAsyncResult asyncResult)
        {
            End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventCancelProjectNodeArgs> RemoveProjectNodeValidEvent;
        public event EventHandler<QuaneVelEventActionProjectNodeArgs> RemoveProjectNodeEvent;

        public IAsyncResult BeginExchangeProjectNode(string invokeid, string id, string catalogueid, AsyncCallback callback, object state)
        {
            return Run(callback, state, delegate
            {
                // Node and catalogue lookups and the validity check all happen before the
                // exchange, so a missing id or a refusal throws without raising
                // ExchangeProjectNodeEvent.
                IQuaneVelProjectNode node = GetNode(id);
                IQuaneVelCatalogueNode catnode = GetCatalogueNode(catalogueid);
                if (!RaiseValid(ExchangeProjectNodeValidEvent, invokeid, node))
                {
                    throw new QuaneVelExceptionValidCancel();
                }
                IQuaneVelProjectNode newnode = null;
                Exception err = null;
                try
                {
                    // The device object of the node being replaced performs the exchange, not the
                    // device object of the new catalogue node.
                    IQuaneVelDeviceInt device = GetDevice(node.CatalogueObject);
                    newnode = device.EndExchangeProjectNode(device.BeginExchangeProjectNode(node, catnode, null, null));
                    // AddNode ignores null, so if the device returns no node the exchange counts
                    // as a success, the event carries a null node and the result is "".
                    AddNode(newnode);
                }
                catch (Exception ex)
                {
                    err = ex;
                }
                ExchangeProjectNodeEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, err == null, err, newnode));
                if (err != null)
                {
                    // Failures are reported through ExchangeProjectNodeEvent first and then
                    // rethrown so that they are stored in the async result.
                    throw err;
                }
                return newnode != null ? newnode.Id : "";
            });
        }

        public string EndExchangeProjectNode(IAsyncResult asyncResult)
        {
            return End<string>(asyncResult);
        }

        public event EventHandler<QuaneVelEventCancelProjectNodeArgs> ExchangeProjectNodeValidEvent;
        public event EventHandler<QuaneVelEventActionProjectNodeArgs> ExchangeProjectNodeEvent;

        public IAsyncResult BeginTriggerProjectChange(string invokeid, AsyncCallback callback, object state)
        {
            return Run(callback, state, delegate
            {
                // During a load the flag is not set, but the event still reports success.
                SetChangeFlag(true);
                TriggerProjectChangeEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
                return true;
            });
        }

        public bool EndTriggerProjectChange(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> TriggerProjectChangeEvent;

        /// <summary>
        /// Moves the node below newparentid through its device object (the device reports the move
        /// with MovedNodeEvent).
        /// </summary>
        public IAsyncResult BeginMoveProjectNode(string invokeid, string id, string newparentid, AsyncCallback callback, object state)
        {
            return Run(callback, state, delegate
            {
                IQuaneVelProjectNode node = GetNode(id);
                // An empty new parent id makes the node a top node. Both ids are resolved before
                // MoveProjectNodeValidEvent runs, so an unknown id fails without asking the
                // subscribers.
                IQuaneVelProjectNode newparent = string.IsNullOrEmpty(newparentid) ? null : GetNode(newparentid);
                if (!RaiseValid(MoveProjectNodeValidEvent, invokeid, node))
                {
                    throw new QuaneVelExceptionValidCancel();
                }
                IQuaneVelDeviceInt device = GetDevice(node.CatalogueObject);
                // The device also raises MovedNodeEvent, and Device_MovedNode sets the flag as
                // well; the second SetChangeFlag(true) finds the flag already set and raises
                // nothing.
                bool success = device.EndMoveNode(device.BeginMoveNode(node, newparent, null, null));
                if (success)
                {
                    // When the device refuses the move, the flag stays as it was and the result is
                    // false.
                    SetChangeFlag(true);
                }
                return success;
            });
        }

        public bool EndMoveProjectNode(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventCancelProjectNodeArgs> MoveProjectNodeValidEvent;
        public event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> MoveProjectNodeEvent;

        /// <summary>
        /// Sorts the children of node id (the top nodes when id is empty) by caption: each gets the
        /// sort key of its place, so SortedCollection shows them in that order.
        /// </summary>
        public IAsyncResult BeginSortProjectNodes(string invokeid, string id, bool sortascending, AsyncCallback callback, object state)
        {
            return Run(callback, state, delegate
            {
                IQuaneVelProjectNode parent = string.IsNullOrEmpty(id) ? null : GetNode(id);
                List<IQuaneVelProjectNode> children;
                if (parent != null)
                {
                    // Copies the children so that sorting does not reorder the parent's own
                    // collection.
                    children = new List<IQuaneVelProjectNode>(parent.Children);
                }
                else
                {
                    lock (m_Nodes)
                    {
                        // Without a parent, the top nodes are those whose Parents is null or
                        // empty.
                        children = m_Nodes.FindAll(n => n.Parents == null || n.Parents.Count == 0);
                    }
                }
                // Captions are compared ignoring case in the current culture; descending order
                // reverses the ascending result rather than using a second comparer.
                children.Sort((a, b) => string.Compare(a.Caption, b.Caption, StringComparison.CurrentCultureIgnoreCase));
                if (!sortascending)
                {
                    children.Reverse();
                }
                for (int i = 0; i < children.Count; i++)
                {
                    // Index i becomes a six-digit key, for example 0 as "000000" and 12 as
                    // "000012"; the zero padding keeps ordinal order equal to numeric order for
                    // indexes up to 999999. A node may return no async result, and then End is
                    // skipped.
                    IAsyncResult ar = children[i].BeginSetSortKey(invokeid, i.ToString("D6"), null, null);
                    if (ar != null)
                    {
                        children[i].EndSetSortKey(ar);
                    }
                }
                SetChangeFlag(true);
                // The event carries the parent, which is null when the top nodes were sorted.
                SortProjectNodesEvent?.Invoke(this, new QuaneVelEventActionProjectNodeArgs(invokeid, true, null, parent));
                return true;
            });
        }

        public bool EndSortProjectNodes(IAsyncResult asyncResult)
        {
            return End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionProjectNodeArgs> SortProjectNodesEvent;
        #endregion
    }
}
