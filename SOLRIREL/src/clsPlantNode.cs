/*
 * Stores each plant node's fields twice: in member fields for the getters, and as named items in
 * its persistent data item, which WriteItem creates or updates. A new node registers with the
 * database (below its parent if it has one) and writes all fields. A loaded node reads them back
 * by name, and every PersistentData_ item becomes an entry of m_PersData keyed by descriptor id.
 * Each setter runs through clsProject.Run, writes its item, then calls SetChanged, which stamps
 * the change date, raises ChangedEvent and marks the plant changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// A node of the plant view: a caption (and icon) in a tree of plant nodes, optionally linked
    /// to a project node, with per-descriptor persistent data. It keeps its data in the persistent
    /// data item that the project database (PWDB) holds for it under its id, so it is saved with
    /// the project and created again from it (BeginCreatePlantNodeFromBlob).
    /// </summary>
    internal class clsPlantNode : clsPWBase, IQuaneVelPlantNode
    {
        /// <summary>
        /// Item names inside the persistent data item; saved projects are read back by these exact
        /// names.
        /// </summary>
        private const string CCAPTION = "Caption";
        private const string CPREVIOUS = "Previous";
        private const string CPROJECTNODE = "ProjectNode";
        private const string CCREATIONDATE = "CreationDate";
        private const string CCHANGEDATE = "ChangeDate";
        /// <summary>
        /// Prefix of the items holding per-descriptor data: descriptor id abc is stored under
        /// PersistentData_abc.
        /// </summary>
        private const string CPERSDATA = "PersistentData_";

        private readonly List<IQuaneVelPlantNode> m_Children = new List<IQuaneVelPlantNode>();
        /// <summary>
        /// Maps descriptor id to data text; it is an in-memory copy of the PersistentData_ items,
        /// guarded by its own lock.
        /// </summary>
        private readonly Dictionary<string, string> m_PersData = new Dictionary<string, string>();
        /// <summary>
        /// Null when no database or no result was available at creation; writes are then skipped
        /// and reads return defaults.
        /// </summary>
        private IQuaneVelPersistentDataItem m_Data;
        private IQuaneVelPlantNode m_Parent;
        private string m_Caption = "";
        /// <summary>
        /// Kept in memory only: WriteData stores no icon and the loading constructor sets none, so
        /// a loaded node has a null icon.
        /// </summary>
        private Icon m_Icon;
        /// <summary>
        /// True for a new node and false for a loaded one, until an edit sets it or the plant
        /// clears it.
        /// </summary>
        private bool m_Changed;
        private DateTime m_CreationDate;
        private DateTime m_ChangeDate;
        private string m_PreviousId = "";
        private string m_ProjectNodeId = "";

        /// <summary>
        /// A new plant node; it registers its data with the project database.
        /// </summary>
        internal clsPlantNode(IQuaneVelPlantNode parent, IQuaneVelPlantNode previous, string caption, Icon icon, IQuaneVelProjectNode projnode) : base()
        {
            m_Parent = parent;
            m_Caption = caption ?? "";
            m_Icon = icon;
            // The change date starts equal to the creation date.
            m_CreationDate = DateTime.Now;
            m_ChangeDate = m_CreationDate;
            m_PreviousId = previous != null ? previous.Id : "";
            m_ProjectNodeId = projnode != null ? projnode.Id : "";
            IQuaneVelDatabase database = modGlobalVariables.SOLRIREL.Database;
            if (database != null)
            {
                // Registers below the parent's item when there is a parent, and otherwise with the
                // two-argument overload; the End call follows at once, so this waits for the
                // result.
                IAsyncResult ar = parent != null ? database.BeginAddPersistentObject(this, parent, null, null) : database.BeginAddPersistentObject(this, null, null);
                if (ar != null)
                {
                    m_Data = database.EndAddPersistentObject(ar);
                }
            }
            // Writes all fields at once; without m_Data it writes nothing.
            WriteData();
            // A new node is reported as changed until the plant clears the flags.
            m_Changed = true;
        }

        /// <summary>
        /// A plant node loaded with the project: its id is the name of its persistent data item.
        /// </summary>
        internal clsPlantNode(IQuaneVelPlantNode parent, IQuaneVelPersistentDataItem data) : base(data.Name)
        {
            // m_Changed keeps its default false, since a node just loaded is unchanged.
            m_Parent = parent;
            m_Data = data;
            m_Caption = ReadItem(CCAPTION, "");
            m_PreviousId = ReadItem(CPREVIOUS, "");
            m_ProjectNodeId = ReadItem(CPROJECTNODE, "");
            // Dates are written in the round-trip "o" format; an empty or unreadable value leaves
            // DateTime.MinValue, as TryParse does on failure.
            DateTime.TryParse(ReadItem(CCREATIONDATE, ""), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out m_CreationDate);
            DateTime.TryParse(ReadItem(CCHANGEDATE, ""), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out m_ChangeDate);
            foreach (IQuaneVelPersistentDataItem item in data.Items)
            {
                // For example, PersistentData_abc becomes key abc; other items such as Caption are
                // skipped.
                if (item.Name.StartsWith(CPERSDATA))
                {
                    m_PersData[item.Name.Substring(CPERSDATA.Length)] = Convert.ToString(item.Value);
                }
            }
        }

        private string ReadItem(string name, string defaultvalue)
        {
            IQuaneVelPersistentDataItem item = m_Data != null ? m_Data.GetItem(name) : null;
            // An item that is missing or has a null value gives the default.
            return item != null && item.Value != null ? Convert.ToString(item.Value) : defaultvalue;
        }

        private void WriteItem(string name, string value)
        {
            if (m_Data == null)
            {
                return;
            }
            // Creates the item on first write and overwrites it afterwards, so each name holds a
            // single item.
            IQuaneVelPersistentDataItem item = m_Data.GetItem(name);
            if (item == null)
            {
                m_Data.AddItem(name, value);
            }
            else
            {
                item.Value = value;
            }
        }

        private void WriteData()
        {
            WriteItem(CCAPTION, m_Caption);
            WriteItem(CPREVIOUS, m_PreviousId);
            WriteItem(CPROJECTNODE, m_ProjectNodeId);
            WriteItem(CCREATIONDATE, m_CreationDate.ToString("o"));
            WriteItem(CCHANGEDATE, m_ChangeDate.ToString("o"));
        }

        private void SetChanged()
        {
            // Every setter goes through here, so the change date and the plant's flag both follow
            // any edit.
            m_ChangeDate = DateTime.Now;
            WriteItem(CCHANGEDATE, m_ChangeDate.ToString("o"));
            m_Changed = true;
            ChangedEvent?.Invoke(this, new QuaneVelEventBaseArgs());
            // The plant is reached through the global kernel, not through the parent; when that
            // plant is not a clsPlant, only this node is marked.
            clsPlant plant = modGlobalVariables.SOLRIREL.Plant as clsPlant;
            if (plant != null)
            {
                plant.SetChangeFlag(true);
            }
        }

        /// <summary>
        /// Changes only the stored link; clsPlant moves the node between the parents' child lists
        /// around this call.
        /// </summary>
        internal void SetParent(IQuaneVelPlantNode parent, IQuaneVelPlantNode previous)
        {
            m_Parent = parent;
            m_PreviousId = previous != null ? previous.Id : "";
            WriteItem(CPREVIOUS, m_PreviousId);
            SetChanged();
        }

        internal void AddChild(IQuaneVelPlantNode node)
        {
            lock (m_Children)
            {
                // Ignores duplicates, so adding the same node twice keeps one entry.
                if (!m_Children.Contains(node))
                {
                    m_Children.Add(node);
                }
            }
        }

        internal void RemoveChild(IQuaneVelPlantNode node)
        {
            lock (m_Children)
            {
                m_Children.Remove(node);
            }
        }

        internal void ResetChangeFlag()
        {
            m_Changed = false;
        }

        internal string PreviousId { get { return m_PreviousId; } }

        protected override PWID.Enumerations.QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get { return PWID.Enumerations.QuaneVelEnumObjectTyp.Plant; }
        }

        #region IQuaneVelPlantNode
        public string Caption { get { return m_Caption; } }
        public bool Changed { get { return m_Changed; } }
        public event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;
        public DateTime ChangeDate { get { return m_ChangeDate; } }
        public DateTime CreationDate { get { return m_CreationDate; } }
        public Icon Icon { get { return m_Icon; } }
        public IQuaneVelPlantNode Parent { get { return m_Parent; } }

        public ReadOnlyCollection<IQuaneVelPlantNode> Children
        {
            get
            {
                lock (m_Children)
                {
                    return new List<IQuaneVelPlantNode>(m_Children).AsReadOnly();
                }
            }
        }

        public IQuaneVelPlantNode Previous
        {
            // Looked up by id on each read, so it is null when the id is empty or no plant node
            // has it.
            get { return m_PreviousId == "" ? null : modGlobalVariables.SOLRIREL.Plant.GetPlantNode(m_PreviousId); }
        }

        public IQuaneVelProjectNode ProjectNode
        {
            // Resolved by id on each read like Previous, so it is null when the link is empty or
            // the project has no node with that id.
            get { return m_ProjectNodeId == "" ? null : modGlobalVariables.SOLRIREL.Project.GetProjectNode(m_ProjectNodeId); }
        }

        public IAsyncResult BeginGetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                string data;
                lock (m_PersData)
                {
                    // TryGetValue leaves null when the descriptor has no data, so null is returned
                    // and passed to the event.
                    m_PersData.TryGetValue(Descriptor.Id, out data);
                }
                GetPersistentDataEvent?.Invoke(this, new QuaneVelEventActionPersistentDataArgs(invokeid, true, null, data));
                return data;
            });
        }

        public string EndGetPersistentData(IAsyncResult asyncResult)
        {
            return clsProject.End<string>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionPersistentDataArgs> GetPersistentDataEvent;

        public IAsyncResult BeginSetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                lock (m_PersData)
                {
                    // The memory copy and the data item are both updated, so a reload gives the
                    // same value.
                    m_PersData[Descriptor.Id] = data;
                }
                WriteItem(CPERSDATA + Descriptor.Id, data);
                SetChanged();
                SetPersistentDataEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
                return true;
            });
        }

        public bool EndSetPersistentData(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> SetPersistentDataEvent;

        public IAsyncResult BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                m_Caption = caption ?? "";
                WriteItem(CCAPTION, m_Caption);
                SetChanged();
                SetCaptionEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
                return true;
            });
        }

        public bool EndSetCaption(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEvent;

        public IAsyncResult BeginSetIcon(string invokeid, Icon icon, AsyncCallback callback = null, object state = null)
        {
            return clsProject.Run(callback, state, delegate
            {
                // Not written to the data item, but still counts as a change.
                m_Icon = icon;
                SetChanged();
                SetIconEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
                return true;
            });
        }

        public bool EndSetIcon(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> SetIconEvent;

        public IAsyncResult BeginSetProjectNode(string invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            return clsProject.Run(callback, state, delegate
            {
                // A null node clears the link, which is stored as an empty id.
                m_ProjectNodeId = node != null ? node.Id : "";
                WriteItem(CPROJECTNODE, m_ProjectNodeId);
                SetChanged();
                SetProjectNodeEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
                return true;
            });
        }

        public bool EndSetProjectNode(IAsyncResult asyncResult)
        {
            return clsProject.End<bool>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> SetProjectNodeEvent;
        #endregion
    }
}
