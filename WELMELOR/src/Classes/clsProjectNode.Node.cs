/*
 * Keeps one project tree node, either a device bound to a DTM instance or one of its communication
 * channels, and answers the node interfaces of the kernel on its behalf. The constructor either
 * reads an existing stored item back into the fields or asks the project database for a new one,
 * and WritePersistentData later serializes the same fields into that item. Almost every Begin
 * method runs its work at once on the caller's thread through Complete, so the matching End only
 * unpacks the result. Upload and download are the exception: they keep a pending result that
 * completes with false when the DTM does not start the transfer or when it is cancelled. DTM proxy
 * events and setter methods change the fields and raise the node's change events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using IxmeLix5;
using IxmeLix5.Resources;
using OEMFDTContainer.Runtime;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using PWID.Intern.Enumerations;
using WELMELOR.Classes.Helpers;

namespace WELMELOR.Classes
{
    /// <summary>
    /// The state of a project node and its PWID interfaces: a device node stands for one DTM
    /// instance of the container's frame project (DTMListItem); a channel node
    /// (clsProjectNodeChannel) for one communication channel of its parent device.
    /// The node's persistent data item holds the node type ("NODE"/"CHANNEL") as its value and the
    /// items ProgId, DtmRootPath, Name, Vendor and Data (the user data written with PWDataWriter:
    /// dates, caption, tag name, address, comment), as the conversion of older projects writes it.
    /// </summary>
    public partial class clsProjectNode
    {
        /// <summary>
        /// Written both as the stored item's value and as the type name of the serialized data, so
        /// a device item and a channel item can be told apart.
        /// </summary>
        private const string CTYPE_NODE = "NODE";
        private const string CTYPE_CHANNEL = "CHANNEL";
        /// <summary>
        /// Name of the sub-item that holds the serialized user data; ReadPersistentData and
        /// WritePersistentData must use the same name.
        /// </summary>
        private const string CITEM_DATA = "Data";

        /// <summary>
        /// The device object that owns the node; it supplies the database, observers, menus and the
        /// GUI kernel. Dispose sets it to null.
        /// </summary>
        protected clsPWDO m_PWDOInt;
        private IQuaneVelCatalogueNode m_CatalogueNode;
        /// <summary>
        /// Holds at most one entry in this code: the constructor adds the given parent and
        /// SetParentNode replaces it. The list is locked on itself whenever it is read or changed.
        /// </summary>
        private readonly List<IQuaneVelProjectNode> m_Parents = new List<IQuaneVelProjectNode>();
        /// <summary>
        /// Locked on itself; readers get a copy, so enumerating it is never disturbed by
        /// BeginOnAddChild or BeginOnRemoveChild.
        /// </summary>
        private readonly List<IQuaneVelProjectNode> m_Children = new List<IQuaneVelProjectNode>();
        private IDTMListItem m_CCDtmListItem;
        /// <summary>
        /// The node's stored item; while it is null, WritePersistentData writes nothing and returns
        /// null.
        /// </summary>
        private IQuaneVelPersistentDataItem m_PersistentData;
        private string m_Caption = "";
        private string m_Tagname = "";
        private string m_Address = "";
        private string m_Comment = "";
        private string m_SortKey = "";
        private string m_DeviceName = "";
        private bool m_Visible = true;
        /// <summary>
        /// Changed only through SetLoaded, which keeps m_ProjectNodeState in step with it.
        /// </summary>
        private bool m_Loaded;
        private DateTime m_CreationDate;
        private DateTime m_ChangeDate;
        /// <summary>
        /// A new node leaves this default, because the constructor marks it transiently modified; a
        /// stored node keeps it until a setter changes it.
        /// </summary>
        private QuaneVelEnumNodeChangeState m_ChangeState = QuaneVelEnumNodeChangeState.ID_PSTATE_DEFAULTVALUE;
        private QuaneVelEnumDeviceChangeState m_DeviceChangeState = QuaneVelEnumDeviceChangeState.ID_DSTATE_UNCHANGED;
        private QuaneVelEnumNodeOnlineState m_OnlineState = QuaneVelEnumNodeOnlineState.ID_OSTATE_NOCONNECTION;
        private QuaneVelEnumProjectNodeState m_ProjectNodeState = QuaneVelEnumProjectNodeState.STATE_NOTLOADED;
        private Exception m_LoadException;
        /// <summary>
        /// Set by BeginOnAddChild even for a null child, so a device without channels also counts
        /// as filled.
        /// </summary>
        private bool m_ChildrenFilled;
        private bool m_ChildrenVisible;
        /// <summary>
        /// Guarded by m_ChangeEventBlockedLockObject in PrepareDeleteNode and CancelDeleteNode.
        /// </summary>
        private bool m_DeleteActive;
        private bool m_ChangeEventBlocked;
        private readonly object m_ChangeEventBlockedLockObject = new object();
        private bool m_RefreshChangeEvent;
        private string m_ProgressWndId = "";
        /// <summary>
        /// Guards the hand-over of m_WindowControlUserControl between
        /// SetGetWindowControlUserControl and BeginGetWindowControl.
        /// </summary>
        private readonly object m_ProgressWndLockObject = new object();
        /// <summary>
        /// The pending upload and download results, guarded by lock(this); null when none is
        /// pending or after a cancel.
        /// </summary>
        private AsyncResult<bool> m_UploadResult;
        private AsyncResult<bool> m_DownloadResult;
        private object m_WindowControlUserControl;
        /// <summary>
        /// True only while BeginGetWindowControl runs a DTM function, so a control arriving at any
        /// other time is refused.
        /// </summary>
        private bool m_WindowControlRequested;
        /// <summary>
        /// Observers that the device object refused to take, kept by the node itself.
        /// </summary>
        private readonly List<object> m_Observers = new List<object>();
        private readonly List<QuaneVelDiagnosisDataItem> m_HistoryList = new List<QuaneVelDiagnosisDataItem>();
        private QuaneVelEnumProjectNodeDiagnosisState m_DiagnosisState;
        private DateTime m_DiagnosisTimeStamp;
        /// <summary>
        /// User data keyed by descriptor id; it is stored as numbered DataId/Data pairs in the Data
        /// item.
        /// </summary>
        private readonly Dictionary<string, string> m_UserDataCol = new Dictionary<string, string>();
        private readonly bool m_IsChannel;

        /// <summary>A device node for a DTM instance; persistentdata is the node's stored item (null for a new node).</summary>
        internal clsProjectNode(IQuaneVelCatalogueNode cataloguenode, IQuaneVelProjectNode parent, clsPWDO pwdo, IDTMListItem dtmitem, IQuaneVelPersistentDataItem persistentdata)
            : this(cataloguenode, parent, pwdo, dtmitem, persistentdata, false)
        {
        }

        /// <summary>
        /// A new node (persistentdata null) gets its stored item from the project database, as
        /// the kernel's other nodes do; a stored node reads its item back.
        /// </summary>
        protected clsProjectNode(IQuaneVelCatalogueNode cataloguenode, IQuaneVelProjectNode parent, clsPWDO pwdo, IDTMListItem dtmitem, IQuaneVelPersistentDataItem persistentdata, bool ischannel)
        {
            // pwdo must not be null: it is dereferenced below for ChannelVisibleOnCreation and the
            // database.
            m_PWDOInt = pwdo;
            m_CCDtmListItem = dtmitem;
            // Channels get no name from the catalogue node; InitChannel supplies it.
            m_DeviceName = cataloguenode != null && !ischannel ? cataloguenode.Name : "";
            m_Caption = m_DeviceName;
            m_CatalogueNode = cataloguenode;
            m_IsChannel = ischannel;
            m_ChildrenVisible = pwdo.ChannelVisibleOnCreation;
            if (parent != null)
            {
                m_Parents.Add(parent);
            }
            // Both dates start at now; ReadPersistentData then overwrites them with the stored
            // values where they exist.
            m_CreationDate = DateTime.Now;
            m_ChangeDate = m_CreationDate;
            // A stored node keeps its item, takes its fields from it and counts as existing; its
            // change state stays at the default value.
            if (persistentdata != null)
            {
                m_PersistentData = persistentdata;
                ReadPersistentData(persistentdata);
                m_ProjectNodeState = QuaneVelEnumProjectNodeState.STATE_EXISTINGCREATED;
            }
            else
            {
                // A new node counts as modified, so the next save writes it.
                m_ProjectNodeState = QuaneVelEnumProjectNodeState.STATE_NEWCREATED;
                m_ChangeState = QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED;
                // Without a SOLRIREL object or its database, the new node has no stored item and
                // later writes return null.
                IQuaneVelDatabase database = pwdo.SOLRIREL != null ? pwdo.SOLRIREL.Database : null;
                if (database != null)
                {
                    // This is passed while m_PersistentData is still null, so the Id the database
                    // reads resolves to the DTM instance's id; any field the database reads must
                    // be set above this line. Begin and End are called back to back, so the item
                    // exists when the constructor returns.
                    IAsyncResult ar = parent != null ? database.BeginAddPersistentObject(this, parent, null, null) : database.BeginAddPersistentObject(this, null, null);
                    if (ar != null)
                    {
                        m_PersistentData = database.EndAddPersistentObject(ar);
                    }
                }
            }
        }

        /// <summary>Sets name and visibility of a new channel node (a stored one keeps its own); a channel
        /// without a tag name is shown by its name.</summary>
        protected void InitChannel(string channelname, bool visible)
        {
            // Only a new channel, or a stored one without a name, takes the given name, caption
            // and visibility. A stored channel named "Ch1" keeps "Ch1" and its stored visibility,
            // whatever is passed.
            if (m_PersistentData == null || string.IsNullOrEmpty(m_DeviceName))
            {
                m_DeviceName = channelname;
                m_Caption = channelname;
                m_Visible = visible;
            }
            // Runs for stored channels too, so a channel stored without a tag name shows its
            // device name as its tag.
            if (m_Tagname == "")
            {
                m_Tagname = m_DeviceName;
            }
        }

        /// <summary>Reads the user data of the stored item (see the class description).</summary>
        private void ReadPersistentData(IQuaneVelPersistentDataItem persistentdata)
        {
            // A missing Data item or empty text leaves every field at the value the constructor
            // gave it.
            IQuaneVelPersistentDataItem data = persistentdata.GetItem(CITEM_DATA);
            string text = data?.Value as string;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // The text is turned back into UTF-8 bytes, the same encoding WritePersistentData uses
            // to turn the writer's bytes into text.
            using (PWDataReader reader = new PWDataReader(new MemoryStream(Encoding.UTF8.GetBytes(text)), true))
            {
                // Each default covers an older item without that entry: a missing ChangeDate takes
                // the creation date just read, and a missing Caption keeps the catalogue name.
                reader.GetValue("CreationDate", out m_CreationDate, DateTime.Now);
                reader.GetValue("ChangeDate", out m_ChangeDate, m_CreationDate);
                reader.GetValue("Caption", out m_Caption, m_Caption);
                reader.GetValue("Tagname", out m_Tagname, "");
                reader.GetValue("Address", out m_Address, "");
                reader.GetValue("Comment", out m_Comment, "");
                reader.GetValue("SortKey", out m_SortKey, "");
                reader.GetValue("Visible", out m_Visible, true);
                string name;
                // Only channel items carry a Name; an empty one does not clear the name already
                // set.
                if (reader.GetValue("Name", out name, "") && !string.IsNullOrEmpty(name))
                {
                    m_DeviceName = name;
                }
                int i = 1;
                string id;
                // Pairs are read from 1 upward and stop at the first missing or empty id. With
                // DataId1 "a", Data1 "x", DataId2 "b", Data2 "y" and no DataId3, the dictionary
                // gets a→x and b→y; a repeated id keeps its last value.
                while (reader.GetValue("DataId" + i.ToString(), out id, "") && !string.IsNullOrEmpty(id))
                {
                    string value;
                    reader.GetValue("Data" + i.ToString(), out value, "");
                    m_UserDataCol[id] = value;
                    i++;
                }
            }
        }

        /// <summary>Writes the node's stored item anew from its state.</summary>
        private IQuaneVelPersistentDataItem WritePersistentData()
        {
            // Without a stored item nothing is written, and BeginGetPersistentData hands the
            // caller null.
            if (m_PersistentData == null)
            {
                return null;
            }
            m_PersistentData.Value = m_IsChannel ? CTYPE_CHANNEL : CTYPE_NODE;
            // Only a device with a catalogue node records the catalogue identity; DtmRootPath is
            // always written empty.
            if (!m_IsChannel && m_CatalogueNode != null)
            {
                SetItem("ProgId", m_CatalogueNode.ProgId);
                SetItem("DtmRootPath", "");
                SetItem("Name", m_CatalogueNode.Name);
                SetItem("Vendor", m_CatalogueNode.Vendor);
                SetItem("DtmId", m_CatalogueNode.Id);
            }
            using (MemoryStream output = new MemoryStream())
            {
                // The writer's type name matches the item value set above.
                using (PWDataWriter writer = new PWDataWriter(output, m_IsChannel ? CTYPE_CHANNEL : CTYPE_NODE, "50"))
                {
                    writer.AddData("CreationDate", m_CreationDate);
                    writer.AddData("ChangeDate", m_ChangeDate);
                    writer.AddData("Caption", m_Caption);
                    writer.AddData("Tagname", m_Tagname);
                    writer.AddData("Address", m_Address);
                    writer.AddData("Comment", m_Comment);
                    writer.AddData("SortKey", m_SortKey);
                    writer.AddData("Visible", m_Visible);
                    // Only channels store their name; a device's name comes from its catalogue
                    // node, matching what ReadPersistentData expects.
                    if (m_IsChannel)
                    {
                        writer.AddData("Name", m_DeviceName);
                    }
                    // Numbering starts at 1 on every write, in the dictionary's enumeration order.
                    // The Data item's text is replaced as a whole, so pairs from an earlier write
                    // with higher numbers do not survive.
                    int i = 1;
                    foreach (KeyValuePair<string, string> pair in m_UserDataCol)
                    {
                        writer.AddData("DataId" + i.ToString(), pair.Key);
                        writer.AddData("Data" + i.ToString(), pair.Value);
                        i++;
                    }
                    // The writer is closed before the stream is read; MemoryStream.ToArray still
                    // works even if closing the writer closed the stream.
                    writer.Close();
                    SetItem(CITEM_DATA, Encoding.UTF8.GetString(output.ToArray()));
                }
            }
            return m_PersistentData;
        }

        /// <summary>
        /// Updates the named sub-item or adds it when absent; m_PersistentData must not be null,
        /// which WritePersistentData checks before calling it.
        /// </summary>
        private void SetItem(string name, string value)
        {
            IQuaneVelPersistentDataItem item = m_PersistentData.GetItem(name);
            if (item == null)
            {
                m_PersistentData.AddItem(name, value);
            }
            else
            {
                item.Value = value;
            }
        }

        /// <summary>
        /// Drops the local observers and the references to the DTM instance and the device object;
        /// children and the stored item are left untouched. Members that use m_PWDOInt cannot run
        /// after this.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            m_Observers.Clear();
            m_CCDtmListItem = null;
            m_PWDOInt = null;
            return true;
        }

        /// <summary>
        /// A stored node has the name of its item (the id of the DTM instance in the container's
        /// stored project, to which the reopened project binds it); a new node its DTM instance's id,
        /// under which the project database creates its item.
        /// </summary>
        protected override string IQuaneVelDescriptor_id
        {
            get
            {
                // The stored item's name comes first, then the DTM instance id, and the base id
                // only when neither is available.
                if (m_PersistentData != null && !string.IsNullOrEmpty(m_PersistentData.Name))
                {
                    return m_PersistentData.Name;
                }
                if (m_CCDtmListItem != null)
                {
                    return m_CCDtmListItem.DTMID;
                }
                return base.IQuaneVelDescriptor_id;
            }
        }

        /// <summary>The project database keeps the node's item as a project node's (it loads these as the project's nodes).</summary>
        protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get { return QuaneVelEnumObjectTyp.ProjectNode; }
        }

        /*****************************************************************
                Internal members used by PWDO
        *****************************************************************/

        internal clsPWDO PWDO
        {
            get { return m_PWDOInt; }
        }

        internal IDTMListItem DTMListItem
        {
            get { return m_CCDtmListItem; }
        }

        internal string Name
        {
            // A device takes the catalogue name; a channel, which has no catalogue node, takes its
            // own device name.
            get { return m_CatalogueNode != null ? m_CatalogueNode.Name : m_DeviceName; }
        }

        internal string Vendor
        {
            get { return m_CatalogueNode != null ? m_CatalogueNode.Vendor : ""; }
        }

        internal string ProgId
        {
            get { return m_CatalogueNode != null ? m_CatalogueNode.ProgId : ""; }
        }

        /// <summary>Binds the node to the DTM instance of the reopened frame project.</summary>
        internal void SetDTMListItem(IDTMListItem item, bool loaded)
        {
            // Passing loaded as false only rebinds the DTM instance; it never marks the node as
            // unloaded.
            m_CCDtmListItem = item;
            if (loaded)
            {
                SetLoaded(true);
            }
        }

        private void SetLoaded(bool loaded)
        {
            // Events fire only on a real change: first the loaded event, then the project node
            // state event, with the state already updated for both.
            if (m_Loaded != loaded)
            {
                m_Loaded = loaded;
                m_ProjectNodeState = loaded ? QuaneVelEnumProjectNodeState.STATE_UP : QuaneVelEnumProjectNodeState.STATE_NOTLOADED;
                OnLoadedEvent();
                OnProjectNodeStateEvent();
            }
        }

        /// <summary>Sets the tag name; fromcatalogue marks the catalogue name taken for a DTM without a tag.</summary>
        internal void SetTagname(string tagname, bool fromcatalogue)
        {
            // Null becomes "", so clearing an empty tag raises no event.
            tagname = tagname ?? "";
            if (tagname != m_Tagname)
            {
                m_Tagname = tagname;
                // The caption follows the tag only when the tag comes from the catalogue or no
                // caption exists yet. A node captioned "Pump 1" keeps that caption when a user
                // sets the tag "FT-100".
                if (fromcatalogue || string.IsNullOrEmpty(m_Caption))
                {
                    m_Caption = tagname;
                    OnCaptionEvent();
                }
                OnTagnameEvent();
                // The new tag marks the node modified, so the next save stores it.
                SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED);
            }
        }

        internal void SetLoadExeption(Exception loadexception)
        {
            m_LoadException = loadexception;
        }

        /// <summary>Moves the node below another parent (a channel of the new parent device).</summary>
        internal void SetParentNode(IQuaneVelProjectNode parent)
        {
            // The parent is replaced, not added; null leaves the node without a parent. The
            // children lists of the old and new parent are not changed here.
            lock (m_Parents)
            {
                m_Parents.Clear();
                if (parent != null)
                {
                    m_Parents.Add(parent);
                }
            }
            // Marks the node modified and updates its change date, so the next save records the
            // move.
            SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED);
        }

        /// <summary>Marks the node for deletion; false when it is already being deleted.</summary>
        internal bool PrepareDeleteNode()
        {
            // The check and the set happen under one lock, so of two concurrent deletes only the
            // first gets true.
            lock (m_ChangeEventBlockedLockObject)
            {
                if (m_DeleteActive)
                {
                    return false;
                }
                m_DeleteActive = true;
                return true;
            }
        }

        internal void CancelDeleteNode()
        {
            lock (m_ChangeEventBlockedLockObject)
            {
                // Clears the mark so a later PrepareDeleteNode succeeds again and
                // BeginRemoveChildValid answers true.
                m_DeleteActive = false;
            }
        }

        /// <summary>Keeps the control of a window that BeginGetWindowControl waits for; false when none is requested.</summary>
        internal bool SetGetWindowControlUserControl(object control)
        {
            // A non-null control is accepted only while a window is requested and none is waiting;
            // otherwise the result is false and the waiting control stays. Null clears the slot
            // and returns false.
            lock (m_ProgressWndLockObject)
            {
                if (control != null && (!m_WindowControlRequested || m_WindowControlUserControl != null))
                {
                    return false;
                }
                m_WindowControlUserControl = control;
                return control != null;
            }
        }

        internal void OnOpenWindow(string windowid, Exception exception)
        {
            if (exception != null)
            {
                // Only a failure is logged; a successful open changes nothing on the node.
                PWDebug.ShowData(this, 1, "Open window failed: " + exception.Message);
            }
        }

        internal void QuaneVelUIKernel_OpenWindowCallback(IAsyncResult asyncresult)
        {
        }

        /// <summary>A wrapper that opens the node's DTM and releases it when disposed.</summary>
        internal clsCCProxyWrapper GetProxyWrapper()
        {
            // The wrapper is always used in a using block by the callers here, so the DTM is
            // released as soon as each call ends.
            return new clsCCProxyWrapper(m_CCDtmListItem);
        }

        internal void SetChangeState(QuaneVelEnumNodeChangeState state)
        {
            // The change date moves on every call, but the event fires only when the state really
            // changes.
            m_ChangeDate = DateTime.Now;
            if (m_ChangeState != state)
            {
                m_ChangeState = state;
                OnChangeStateEvent();
            }
        }

        /// <summary>The bus address of the DTM (the first address string), else the stored one.</summary>
        private string GetAddress()
        {
            // Without a DTM instance, or when the DTM is not FDT 1.2x or gives no address, the
            // stored address is returned. Any exception is logged and also ends in the stored
            // address.
            if (m_CCDtmListItem == null)
            {
                return m_Address;
            }
            try
            {
                using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                {
                    IFDT12xDTMProxy proxy = wrapper.GetProxy() as IFDT12xDTMProxy;
                    if (proxy != null && proxy.BusAddress != null && proxy.BusAddress.Length > 0 && !string.IsNullOrEmpty(proxy.BusAddress[0].BusAddressString))
                    {
                        return proxy.BusAddress[0].BusAddressString;
                    }
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(this, 1, "GetAddress failed: " + ex.Message);
            }
            return m_Address;
        }

        private void CloseProgressWindow()
        {
            // Reports the progress as 100 percent with empty text through the node's own progress
            // handler.
            DtmProxy_Events_DTMProgress(this, Id, 100, "", false);
        }

        internal void DtmProxy_Events_DTMFunctionChanged(object sender, string dtmId)
        {
            // Any change to the DTM's functions raises the menu changed event so that menus are
            // fetched again.
            OnMenuChangedEvent();
        }

        internal void DtmProxy_Events_DTMUiFunctionClosed(object sender, string dtmId, string invokeId)
        {
            // Locked on the list; removing an invoke id that is not there does nothing.
            lock (m_OpenUiFunctions)
            {
                m_OpenUiFunctions.Remove(invokeId);
            }
        }

        internal void DtmProxy_Events_DTMUiFunctionOpened(object sender, string dtmId, string invokeId)
        {
            // An invoke id is added only once, even when the DTM reports the same opening twice.
            lock (m_OpenUiFunctions)
            {
                if (!m_OpenUiFunctions.Contains(invokeId))
                {
                    m_OpenUiFunctions.Add(invokeId);
                }
            }
        }

        /// <summary>A finished (non-UI) DTM function: a failure is logged.</summary>
        internal void DtmProxy_Events_DTMFunctionFinished(object sender, string dtmId, string functionId, bool success, Fdt.Dtm.Functions.FunctionResult functionResult)
        {
            // Only failures are reported; the function result is not read.
            if (!success)
            {
                PWDebug.ShowData(this, 1, "DTM function <" + functionId + "> failed");
            }
        }

        /// <summary>The invoke ids of the DTM's user interfaces that are open.</summary>
        private readonly List<string> m_OpenUiFunctions = new List<string>();

        internal void DtmProxy_Events_DTMDeviceTypeInfoChanged(object sender, string dtmId)
        {
            // A change of the device type info marks the device as changed; only this handler
            // changes the device state here.
            SetDeviceChangeState(QuaneVelEnumDeviceChangeState.ID_DSTATE_CHANGED);
        }

        internal void DtmProxy_Events_DTMStateChanged(object sender, string dtmId, DTMStateEnum dtmState, CommunicationError error)
        {
            // Only Online and CommunicationAllowed count as connected; every other DTM state
            // counts as no connection, and the error argument is not read. The event fires only
            // when the mapped state differs from the current one.
            QuaneVelEnumNodeOnlineState state = dtmState == DTMStateEnum.Online || dtmState == DTMStateEnum.CommunicationAllowed
                ? QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE : QuaneVelEnumNodeOnlineState.ID_OSTATE_NOCONNECTION;
            if (state != m_OnlineState)
            {
                m_OnlineState = state;
                OnOnlineStateEvent();
            }
        }

        private void SetDeviceChangeState(QuaneVelEnumDeviceChangeState state)
        {
            if (m_DeviceChangeState != state)
            {
                m_DeviceChangeState = state;
                OnDeviceChangeStateEvent();
            }
        }

        /*****************************************************************
                Asynchronous helpers: the node's actions complete at once
        *****************************************************************/

        private static IAsyncResult Complete<T>(AsyncCallback callback, object state, Func<T> action)
        {
            // Runs the action on the caller's thread before returning, so the result is already
            // complete, flagged as completed synchronously, and the callback has its chance to run
            // inside this call.
            AsyncResult<T> result = new AsyncResult<T>(callback, state);
            try
            {
                result.SetAsCompleted(action(), true);
            }
            catch (Exception ex)
            {
                // An exception from the action is handed to the result instead of escaping from
                // the Begin call.
                result.SetAsCompleted(ex, true);
            }
            return result;
        }

        private static T End<T>(IAsyncResult asyncresult)
        {
            // Casts to AsyncResult<T>; a result of another type, or one made for another T, throws
            // InvalidCastException.
            return ((AsyncResult<T>)asyncresult).EndInvoke();
        }

        private void RaiseAction(EventHandler<QuaneVelEventActionBaseArgs> handler, string invokeid)
        {
            // The action is always reported as successful, without an error.
            handler?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true, null));
        }

        /*****************************************************************
                IQuaneVelProjectNode
        *****************************************************************/

        IAsyncResult IQuaneVelProjectNode.BeginAddObjectCallbackObserver(string invokeid, object observer, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // The device object gets the observer first; only when it refuses does the node
                // keep it, and a duplicate then yields false. The action event is raised either
                // way.
                bool ok = m_PWDOInt.AddObserver(Id, observer);
                if (!ok)
                {
                    lock (m_Observers)
                    {
                        ok = !m_Observers.Contains(observer);
                        if (ok)
                        {
                            m_Observers.Add(observer);
                        }
                    }
                }
                RaiseAction(m_evAddObjectCallbackObserverEvent, invokeid);
                return ok;
            });
        }

        bool IQuaneVelProjectNode.EndAddObjectCallbackObserver(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNode.BeginRemoveObjectCallbackObserver(string invokeid, object observer, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // The observer is removed from both places; the result is true when either removal
                // succeeded.
                bool ok = m_PWDOInt.DeleteObserver(Id, observer);
                lock (m_Observers)
                {
                    ok = m_Observers.Remove(observer) || ok;
                }
                RaiseAction(m_evRemoveObjectCallbackObserverEvent, invokeid);
                return ok;
            });
        }

        bool IQuaneVelProjectNode.EndRemoveObjectCallbackObserver(IAsyncResult asyncResult) => End<bool>(asyncResult);

        string IQuaneVelProjectNode.Address => m_Address;
        string IQuaneVelProjectNode.Caption => m_Caption;
        public string Caption => m_Caption;
        IQuaneVelCatalogueNode IQuaneVelProjectNode.CatalogueObject => m_CatalogueNode;
        DateTime IQuaneVelProjectNode.ChangeDate => m_ChangeDate;
        QuaneVelEnumNodeChangeState IQuaneVelProjectNode.ChangeState => m_ChangeState;

        public string Id => IQuaneVelDescriptor_id;

        /// <summary>
        /// Public access goes through the interface property, so it also returns a copy.
        /// </summary>
        public ReadOnlyCollection<IQuaneVelProjectNode> Children => ((IQuaneVelProjectNode)this).Children;

        ReadOnlyCollection<IQuaneVelProjectNode> IQuaneVelProjectNode.Children
        {
            get
            {
                lock (m_Children)
                {
                    // A copy is taken under the lock, so callers can enumerate it while children
                    // are added or removed.
                    return new List<IQuaneVelProjectNode>(m_Children).AsReadOnly();
                }
            }
        }

        string IQuaneVelProjectNode.Comment => m_Comment;
        DateTime IQuaneVelProjectNode.CreationDate => m_CreationDate;

        QuaneVelDatasetFormat IQuaneVelProjectNode.DataSetFormat
        {
            // Null when the catalogue node does not offer IQuaneVelCatalogueNodeInfo.
            get { return (m_CatalogueNode as IQuaneVelCatalogueNodeInfo)?.CurrentDatasetFormat; }
        }

        QuaneVelEnumDeviceChangeState IQuaneVelProjectNode.DeviceChangeState => m_DeviceChangeState;
        string IQuaneVelProjectNode.DeviceName => m_DeviceName;

        IAsyncResult IQuaneVelProjectNode.BeginForceLoad(string invokeid, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // The exception is thrown inside the action, so Complete stores it in the result.
                // Getting the proxy loads the DTM, and the wrapper releases it again before the
                // node is marked loaded.
                if (m_CCDtmListItem == null)
                {
                    throw new PWID.Exceptions.QuaneVelExceptionInternalError("No DTM instance for node " + Id);
                }
                using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                {
                    wrapper.GetProxy();
                }
                SetLoaded(true);
                RaiseAction(m_evForceLoadEvent, invokeid);
                return true;
            });
        }

        bool IQuaneVelProjectNode.EndForceLoad(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNode.BeginGetMenu(QuaneVelEnumMenuTyp type, AsyncCallback callback, object state)
        {
            // The advanced menu of a device with a DTM comes from the DTM's functions; every other
            // menu comes from the device object.
            if (type == QuaneVelEnumMenuTyp.PWID_MENU_ADVANCED && !m_IsChannel && m_CCDtmListItem != null)
            {
                return Complete(callback, state, GetFunctionMenu);
            }
            // The inner call is started without a callback and ended inside the action, so this
            // Begin call waits until the device object has the menu.
            IAsyncResult inner = ((IQuaneVelDevice)m_PWDOInt).BeginGetMenu(type, this, null, null);
            return Complete(callback, state, () => ((IQuaneVelDevice)m_PWDOInt).EndGetMenu(inner));
        }

        ReadOnlyCollection<QuaneVelMenuItem> IQuaneVelProjectNode.EndGetMenu(IAsyncResult asyncResult) => End<ReadOnlyCollection<QuaneVelMenuItem>>(asyncResult);

        /// <summary>The DTM's functions as the node's function menu: a standard function by its UI type, the
        /// others device defined, each started by its function id (BeginStartApplication).</summary>
        private ReadOnlyCollection<QuaneVelMenuItem> GetFunctionMenu()
        {
            var list = new List<QuaneVelMenuItem>();
            using (clsCCProxyWrapper wrapper = GetProxyWrapper())
            {
                IFDT12xDTMProxy proxy = wrapper.GetProxy() as IFDT12xDTMProxy;
                // A proxy that is not FDT 1.2x yields an empty menu.
                foreach (DtmFunction function in proxy != null ? proxy.GetFunctions() : new List<DtmFunction>())
                {
                    // A function without an application id is device defined. The type info is the
                    // function id prefix followed by the id (for id 7, the prefix followed by
                    // "7"), which BeginStartApplication parses back.
                    QuaneVelEnumUserinterfaceType uityp = string.IsNullOrEmpty(function.ApplicationId)
                        ? QuaneVelEnumUserinterfaceType.PW_FRM_DEVICEDEFINED : clsFdtHelpers.GetUserInterfaceType(function.ApplicationId);
                    list.Add(new clsFunctionMenuItem(function.HasGui, function.Separator ? "-" : function.Label, false, function.Enabled, null, null,
                                                     uityp, GlobalConsts.CUITYPINFO_FUNCTIONIDPREFIX + function.FunctionId, function.FunctionId));
                }
            }
            return list.AsReadOnly();
        }

        IAsyncResult IQuaneVelProjectNode.BeginGetObjectPointer(string invokeid, AsyncCallback callback, object state)
        {
            return Complete<object>(callback, state, () =>
            {
                object pointer = null;
                using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                {
                    // Null when the proxy is not FDT 1.2x; the event carries the same pointer that
                    // is returned.
                    pointer = (wrapper.GetProxy() as IFDT12xDTMProxy)?.FDTDTM;
                }
                m_evGetObjectPointerEvent?.Invoke(this, new QuaneVelEventActionObjectArgs(invokeid, true, null, pointer));
                return pointer;
            });
        }

        object IQuaneVelProjectNode.EndGetObjectPointer(IAsyncResult asyncResult) => End<object>(asyncResult);

        /// <summary>The DTM's documentation (IDtmDocumentation.GetDocumentation) of the report that the type info
        /// names (REPORTID=, as the DTM's print request passes it), else of its first printable function; "" without.</summary>
        IAsyncResult IQuaneVelProjectNode.BeginGetPrintStream(string invokeid, QuaneVelEnumUserinterfaceType type, string typinfo, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                {
                    IFDT12xDTMProxy proxy = wrapper.GetProxy() as IFDT12xDTMProxy;
                    // A null type info gives -1, and the fallback search below runs.
                    int index = typinfo?.IndexOf(GlobalConsts.CUITYPINFO_REPORTIDPREFIX) ?? -1;
                    int reportid;
                    // Everything after the prefix must parse as an integer: the prefix followed by
                    // "3" gives report 3, while extra text after the number makes the parse fail
                    // and the first printable function is used instead.
                    if (index < 0 || !int.TryParse(typinfo.Substring(index + GlobalConsts.CUITYPINFO_REPORTIDPREFIX.Length), out reportid))
                    {
                        reportid = proxy?.GetFunctions().Find(f => f.Printable)?.FunctionId ?? -1;
                    }
                    Jigfdt.Fdt100.IDtmDocumentation documentation = proxy?.FDTDTM as Jigfdt.Fdt100.IDtmDocumentation;
                    // An empty string is returned when the DTM has no documentation interface or
                    // no report id was found; otherwise the id goes into a function call document.
                    return documentation == null || reportid < 0 ? "" : documentation.GetDocumentation(
                        "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + reportid + "\" /></FDT>");
                }
            });
        }

        string IQuaneVelProjectNode.EndGetPrintStream(IAsyncResult asyncResult) => End<string>(asyncResult);

        System.Drawing.Icon IQuaneVelProjectNode.Icon => m_CatalogueNode?.Icon;
        bool IQuaneVelProjectNode.Loaded => m_Loaded;
        QuaneVelEnumNodeOnlineState IQuaneVelProjectNode.OnlineState => m_OnlineState;

        ReadOnlyCollection<IQuaneVelProjectNode> IQuaneVelProjectNode.Parents
        {
            get
            {
                lock (m_Parents)
                {
                    // A copy is taken under the lock, like Children.
                    return new List<IQuaneVelProjectNode>(m_Parents).AsReadOnly();
                }
            }
        }

        QuaneVelEnumProjectNodeState IQuaneVelProjectNode.ProjectNodeState => m_ProjectNodeState;

        IAsyncResult IQuaneVelProjectNode.BeginReleaseObjectPointer(string invokeid, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // Only raises the event; the node holds no pointer that would need releasing.
                RaiseAction(m_evReleaseObjectPointerEvent, invokeid);
                return true;
            });
        }

        bool IQuaneVelProjectNode.EndReleaseObjectPointer(IAsyncResult asyncResult) => End<bool>(asyncResult);

        /// <summary>
        /// The address (a string or an FDT device address) becomes the bus address of the child's DTM
        /// (the child below this node or one of its channels) and the child node's address; false for
        /// a child that is not there or has no DTM.
        /// </summary>
        IAsyncResult IQuaneVelProjectNode.BeginSetChildAddress(string childsystemtag, object addressinfo, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // a device's children are its channels, with the devices below them
                List<IQuaneVelProjectNode> nodes = new List<IQuaneVelProjectNode>(Children);
                // The search covers the direct children and the devices below channel children,
                // two levels deep: a device, its channel, then the device below it.
                nodes.AddRange(Children.OfType<clsProjectNode>().Where(c => c.m_IsChannel).SelectMany(c => c.Children));
                // The child is found by its Id, which is the stored item's name or the DTM
                // instance id.
                clsProjectNode child = nodes.OfType<clsProjectNode>().FirstOrDefault(c => c.Id == childsystemtag);
                if (child == null)
                {
                    return false;
                }
                // A DeviceAddress gives its Address; anything else is converted to text, where
                // Convert.ToString of null gives "".
                string address = (addressinfo as Fdt.Dtm.Network.DeviceAddress)?.Address ?? Convert.ToString(addressinfo);
                using (clsCCProxyWrapper wrapper = child.GetProxyWrapper())
                {
                    IDTMProxy proxy = wrapper.GetProxy();
                    // An FDT 1.2x DTM gets a single bus address made from the text; FDT 2 and FDT
                    // 3 DTMs get the original address object. Any other proxy returns false and
                    // the node's address stays unchanged.
                    if (proxy is IFDT12xDTMProxy)
                    {
                        ((IFDT12xDTMProxy)proxy).BusAddress = new[] { new BusAddress(address, "") };
                    }
                    else if (proxy is IFDT2DTMProxy)
                    {
                        ((IFDT2DTMProxy)proxy).SetAddressInfo(addressinfo);
                    }
                    else if (proxy is IFdt3DtmProxy)
                    {
                        ((IFdt3DtmProxy)proxy).SetAddressInfo(addressinfo);
                    }
                    else
                    {
                        return false;
                    }
                }
                // The node's address changes only after the DTM took the address, and the change
                // is raised and marked for saving.
                child.m_Address = address;
                child.OnAddressEvent();
                child.SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED);
                return true;
            });
        }

        bool IQuaneVelProjectNode.EndSetChildAddress(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNode.BeginSetTagname(string invokeid, string tagname, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // Called with fromcatalogue false, so the caption changes only when it is empty.
                SetTagname(tagname, false);
                RaiseAction(m_evSetTagnameEvent, invokeid);
                return true;
            });
        }

        bool IQuaneVelProjectNode.EndSetTagname(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNode.BeginSetSortKey(string invokeid, string sortkey, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                if (m_SortKey != sortkey)
                {
                    // A null sort key is stored as "".
                    m_SortKey = sortkey ?? "";
                    OnSortKeyEvent();
                    SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED);
                }
                RaiseAction(m_evSetSortKeyEvent, invokeid);
                return true;
            });
        }

        bool IQuaneVelProjectNode.EndSetSortKey(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNode.BeginSetVisible(string invokeid, bool visible, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // The event and the change state follow only a real change; the action event is
                // raised either way.
                if (m_Visible != visible)
                {
                    m_Visible = visible;
                    OnVisibleEvent();
                    SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED);
                }
                RaiseAction(m_evSetVisibleEvent, invokeid);
                return true;
            });
        }

        bool IQuaneVelProjectNode.EndSetVisible(IAsyncResult asyncResult) => End<bool>(asyncResult);

        string IQuaneVelProjectNode.SortKey => m_SortKey;
        string IQuaneVelProjectNode.Tagname => m_Tagname;
        /// <summary>
        /// The node type follows only the channel flag given to the constructor.
        /// </summary>
        QuaneVelEnumProjectNodeTyp IQuaneVelProjectNode.NodeTyp => m_IsChannel ? QuaneVelEnumProjectNodeTyp.ID_CHANNEL : QuaneVelEnumProjectNodeTyp.ID_DEVICE;
        bool IQuaneVelProjectNode.Visible => m_Visible;

        /*****************************************************************
                IQuaneVelProjectNode2, IQuaneVelNodePersistentData
        *****************************************************************/

        Exception IQuaneVelProjectNode2.LoadException => m_LoadException;

        bool IQuaneVelProjectNode2.IsDtmProtocolConverter
        {
            // Only catalogue nodes of type clsCatalogueNode are checked; any other catalogue node,
            // or none, gives false.
            get { return m_CatalogueNode is clsCatalogueNode && m_PWDOInt.FrameProtocolConverter.IsProtcolConverter((clsCatalogueNode)m_CatalogueNode); }
        }

        IAsyncResult IQuaneVelNodePersistentData.BeginGetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                string value;
                // An unknown id gives "", both in the event and in the result.
                m_UserDataCol.TryGetValue(Descriptor.Id, out value);
                m_evGetPersistentDataEvent?.Invoke(this, new QuaneVelEventActionPersistentDataArgs(invokeid, true, null, value ?? ""));
                return value ?? "";
            });
        }

        string IQuaneVelNodePersistentData.EndGetPersistentData(IAsyncResult asyncResult) => End<string>(asyncResult);

        IAsyncResult IQuaneVelNodePersistentData.BeginSetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // A null value is stored as "". The node is marked modified, and the value reaches
                // the stored item on the next WritePersistentData.
                m_UserDataCol[Descriptor.Id] = data ?? "";
                SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_TRANSIENTMODIFIED);
                RaiseAction(m_evSetPersistentDataEvent, invokeid);
                return true;
            });
        }

        bool IQuaneVelNodePersistentData.EndSetPersistentData(IAsyncResult asyncResult) => End<bool>(asyncResult);

        /*****************************************************************
                Diagnosis
        *****************************************************************/

        QuaneVelEnumProjectNodeDiagnosisSource IQuaneVelProjectNodeDiagnosis.DiagnosisSource => QuaneVelEnumProjectNodeDiagnosisSource.NOT_AVAILABLE;
        /// <summary>
        /// Stays at its default until something sets it; BeginUpdateDiagnosisData only records it.
        /// </summary>
        QuaneVelEnumProjectNodeDiagnosisState IQuaneVelProjectNodeDiagnosis.State => m_DiagnosisState;
        DateTime IQuaneVelProjectNodeDiagnosis.TimeStamp => m_DiagnosisTimeStamp;

        ReadOnlyCollection<QuaneVelDiagnosisDataItem> IQuaneVelProjectNodeDiagnosis2.HistoryList
        {
            get
            {
                lock (m_HistoryList)
                {
                    return new List<QuaneVelDiagnosisDataItem>(m_HistoryList).AsReadOnly();
                }
            }
        }

        void IQuaneVelProjectNodeDiagnosisInt.ClearHistoryList()
        {
            lock (m_HistoryList)
            {
                // The event is raised after the lock is released, so handlers that read
                // HistoryList do not wait on it.
                m_HistoryList.Clear();
            }
            m_evHistoryListCleared?.Invoke(this, new QuaneVelEventProjectNodeArgs(this));
        }

        /// <summary>The DTMs here report no diagnosis: the state is taken as it stands and recorded.</summary>
        IAsyncResult IQuaneVelProjectNodeDiagnosisInt.BeginUpdateDiagnosisData(bool cyclicupdate, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // Each call adds one entry with the current state and a new time stamp;
                // cyclicupdate is not read, and the list keeps every entry until ClearHistoryList.
                m_DiagnosisTimeStamp = DateTime.Now;
                var item = new QuaneVelDiagnosisDataItem(this, m_DiagnosisState, m_DiagnosisTimeStamp);
                lock (m_HistoryList)
                {
                    m_HistoryList.Add(item);
                }
                m_evHistoryListAdded?.Invoke(this, new QuaneVelEventProjectNodeArgs(this));
                return item;
            });
        }

        QuaneVelDiagnosisDataItem IQuaneVelProjectNodeDiagnosisInt.EndUpdateDiagnosisData(IAsyncResult asyncResult) => End<QuaneVelDiagnosisDataItem>(asyncResult);

        /// <summary>
        /// Always false: the update has already completed by the time it could be cancelled.
        /// </summary>
        bool IQuaneVelProjectNodeDiagnosisInt.CancelUpdateDiagnosisData(IAsyncResult asyncResult) => false;

        /*****************************************************************
                IQuaneVelProjectNodeInt
        *****************************************************************/

        /// <summary>A child fits when one of its required protocols is offered by this node.</summary>
        IAsyncResult IQuaneVelProjectNodeInt.BeginAddChildValid(IQuaneVelCatalogueNode node, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // One shared protocol id is enough: required {A, B} against offered {B} gives
                // true. A catalogue node with no required protocols gives false.
                IEnumerable<QuaneVelProtocol> offered = SupportedProtocols;
                foreach (QuaneVelProtocol required in node.RequiredProtocols)
                {
                    foreach (QuaneVelProtocol protocol in offered)
                    {
                        if (protocol.Id == required.Id)
                        {
                            return true;
                        }
                    }
                }
                return false;
            });
        }

        /// <summary>The protocols a child can be added with: the device's own (a channel's are its list).</summary>
        protected virtual IEnumerable<QuaneVelProtocol> SupportedProtocols
        {
            // Without a catalogue node the list is empty, so no child is accepted unless a derived
            // node overrides this.
            get { return m_CatalogueNode != null ? (IEnumerable<QuaneVelProtocol>)m_CatalogueNode.SupportedProtocols : new QuaneVelProtocol[0]; }
        }

        bool IQuaneVelProjectNodeInt.EndAddChildValid(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginConnect(string invokeid, bool verbose, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // A node without a DTM instance fails through the result, not at the Begin call.
                if (m_CCDtmListItem == null)
                {
                    throw new PWID.Exceptions.QuaneVelExceptionInternalError("No DTM instance for node " + Id);
                }
                // The DTM connects through its parent's communication; its state event sets the node's state.
                using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                {
                    IFDT12xDTMProxy proxy = wrapper.GetProxy() as IFDT12xDTMProxy;
                    // A proxy that is not FDT 1.2x counts as a failed connect; the online state is
                    // not set here.
                    if (proxy == null || !proxy.Connect())
                    {
                        throw new PWID.Exceptions.QuaneVelException("The DTM of node " + Caption + " could not connect");
                    }
                }
                return true;
            });
        }

        void IQuaneVelProjectNodeInt.EndConnect(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginDisconnect(string invokeid, bool force, bool verbose, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // Only the node's state changes, with no call to the DTM; the event fires even
                // when the node was already disconnected, and force and verbose are not read.
                m_OnlineState = QuaneVelEnumNodeOnlineState.ID_OSTATE_NOCONNECTION;
                OnOnlineStateEvent();
                return true;
            });
        }

        void IQuaneVelProjectNodeInt.EndDisconnect(IAsyncResult asyncResult) => End<bool>(asyncResult);

        /// <summary>The result completes when the DTM reports the finished download (DtmProxy_Events_DTMDownloadFinished).</summary>
        IAsyncResult IQuaneVelProjectNodeInt.BeginDownload(AsyncCallback callback, object state)
        {
            // The result is stored before the transfer starts, so StartOnlineParameter can find it
            // as the pending one when the start fails at once.
            var result = new AsyncResult<bool>(callback, state);
            lock (this)
            {
                m_DownloadResult = result;
            }
            StartOnlineParameter(false, result);
            return result;
        }

        bool IQuaneVelProjectNodeInt.EndDownload(IAsyncResult asyncResult) => End<bool>(asyncResult);

        bool IQuaneVelProjectNodeInt.CancelDownload(IAsyncResult asyncResult)
        {
            lock (this)
            {
                // Only the pending result can be cancelled; it completes with false, not flagged
                // as synchronous.
                if (m_DownloadResult != asyncResult)
                {
                    return false;
                }
                m_DownloadResult = null;
            }
            ((AsyncResult<bool>)asyncResult).SetAsCompleted(false, false);
            return true;
        }

        bool IQuaneVelProjectNodeInt.FunctionAvailable(QuaneVelEnumNodeFunction typ)
        {
            // The function type is not read: every function counts as available for a device with
            // a DTM instance, and for no channel.
            return !m_IsChannel && m_CCDtmListItem != null;
        }

        IAsyncResult IQuaneVelProjectNodeInt.BeginGetPersistentData(bool resetchangedflag, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // The stored item is rewritten on every call; it is null for a node without one. A
                // reset marks the node as persistently loaded.
                IQuaneVelPersistentDataItem item = WritePersistentData();
                if (resetchangedflag)
                {
                    SetChangeState(QuaneVelEnumNodeChangeState.ID_PSTATE_PERSISTENTLOADED);
                }
                return item;
            });
        }

        IQuaneVelPersistentDataItem IQuaneVelProjectNodeInt.EndGetPersistentData(IAsyncResult asyncResult) => End<IQuaneVelPersistentDataItem>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginGetWindowControl(QuaneVelEnumUserinterfaceType uityp, string typinfo, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // A window of the DTM function that the type info names waits for the control that the started
                // function hands to the frame (IEnvironmentGui.OpenWindow).
                if (typinfo != null && typinfo.StartsWith(GlobalConsts.CUITYPINFO_FUNCTIONIDPREFIX))
                {
                    m_WindowControlRequested = true;
                    try
                    {
                        IQuaneVelProjectNodeInt node = this;
                        node.EndStartApplication(node.BeginStartApplication(uityp, typinfo, null, null));
                    }
                    finally
                    {
                        m_WindowControlRequested = false;
                    }
                }
                // The waiting control is taken and the slot cleared in one step, so the next
                // request never sees an old control; a control that is not an IQuaneVelControl is
                // dropped and null is returned.
                lock (m_ProgressWndLockObject)
                {
                    IQuaneVelControl control = m_WindowControlUserControl as IQuaneVelControl;
                    m_WindowControlUserControl = null;
                    return control;
                }
            });
        }

        IQuaneVelControl IQuaneVelProjectNodeInt.EndGetWindowControl(IAsyncResult asyncResult) => End<IQuaneVelControl>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginOnAddChild(IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // Adding a child twice keeps a single entry.
                lock (m_Children)
                {
                    // a null child (PWDO's call for a device without channels) only marks the children filled
                    if (node != null && !m_Children.Contains(node))
                    {
                        m_Children.Add(node);
                    }
                }
                m_ChildrenFilled = true;
                return true;
            });
        }

        void IQuaneVelProjectNodeInt.EndOnAddChild(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginOnRemoveChild(IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                lock (m_Children)
                {
                    // Removing a child that is not there does nothing and still returns true.
                    m_Children.Remove(node);
                }
                return true;
            });
        }

        void IQuaneVelProjectNodeInt.EndOnRemoveChild(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginRemoveChildValid(IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            // Refuses removing children while this node is being deleted; the flag is read without
            // the lock.
            return Complete(callback, state, () => !m_DeleteActive);
        }

        bool IQuaneVelProjectNodeInt.EndRemoveChildValid(IAsyncResult asyncResult) => End<bool>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            int functionid = -1;
            // The type info must be the function prefix followed by an integer: the prefix
            // followed by "12" starts function 12. A non-numeric tail makes byid false.
            bool byid = typinfo != null && typinfo.StartsWith(GlobalConsts.CUITYPINFO_FUNCTIONIDPREFIX) && int.TryParse(typinfo.Substring(GlobalConsts.CUITYPINFO_FUNCTIONIDPREFIX.Length), out functionid);
            // The DTM handles calls that carry a function id or no type info at all; any other
            // type info, or a node without a DTM, goes to the device object.
            if (m_CCDtmListItem != null && (byid || string.IsNullOrEmpty(typinfo)))
            {
                // Without a function id, the DTM's standard function of the user interface type; the node's
                // edit window and properties are its offline parameters.
                QuaneVelEnumUserinterfaceType standard = typ == QuaneVelEnumUserinterfaceType.PW_FRM_EDIT || typ == QuaneVelEnumUserinterfaceType.PW_FRM_PROPERTIES
                    ? QuaneVelEnumUserinterfaceType.PW_FRM_PARAMETER : typ;
                return Complete(callback, state, () =>
                {
                    using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                    {
                        IFDT12xDTMProxy proxy = wrapper.GetProxy() as IFDT12xDTMProxy;
                        // Without an id, the first function with an application id whose user
                        // interface type matches is taken; none found gives -1.
                        int id = byid ? functionid : proxy?.GetFunctions().Find(f => f.ApplicationId != "" && clsFdtHelpers.GetUserInterfaceType(f.ApplicationId) == standard)?.FunctionId ?? -1;
                        // A DTM's user interface is made on the frame's GUI thread (its GUI class takes the thread it is
                        // created on for it).
                        return (id < 0 || proxy == null ? null : m_PWDOInt.PWPOUiKernel.GUIThreadInvoker.Invoke(new Func<string>(() => proxy.InvokeFunction(id))) as string) ?? "";
                    }
                });
            }
            // As in BeginGetMenu, the inner call is ended inside the action, so this call waits
            // for the device object.
            IAsyncResult inner = ((IQuaneVelDevice)m_PWDOInt).BeginStartApplication(typ, typinfo, null, null);
            return Complete(callback, state, () => ((IQuaneVelDevice)m_PWDOInt).EndStartApplication(inner));
        }

        string IQuaneVelProjectNodeInt.EndStartApplication(IAsyncResult asyncResult) => End<string>(asyncResult);

        IAsyncResult IQuaneVelProjectNodeInt.BeginTerminateApplication(string refid, AsyncCallback callback, object state)
        {
            // Nothing is closed; the call always reports true.
            return Complete(callback, state, () => true);
        }

        bool IQuaneVelProjectNodeInt.EndTerminateApplication(IAsyncResult asyncResult) => End<bool>(asyncResult);

        /// <summary>The result completes when the DTM reports the finished upload (DtmProxy_Events_DTMUploadFinished).</summary>
        IAsyncResult IQuaneVelProjectNodeInt.BeginUpload(AsyncCallback callback, object state)
        {
            var result = new AsyncResult<bool>(callback, state);
            lock (this)
            {
                // Stored before the start for the same reason as the download result.
                m_UploadResult = result;
            }
            StartOnlineParameter(true, result);
            return result;
        }

        bool IQuaneVelProjectNodeInt.EndUpload(IAsyncResult asyncResult) => End<bool>(asyncResult);

        bool IQuaneVelProjectNodeInt.CancelUpload(IAsyncResult asyncResult)
        {
            lock (this)
            {
                if (m_UploadResult != asyncResult)
                {
                    return false;
                }
                m_UploadResult = null;
            }
            ((AsyncResult<bool>)asyncResult).SetAsCompleted(false, false);
            return true;
        }

        IQuaneVelDeviceInt IQuaneVelProjectNodeInt.DeviceObject => m_PWDOInt;

        /// <summary>Starts the DTM's upload or download; where the DTM has none or refuses it, the result completes with false.</summary>
        private void StartOnlineParameter(bool upload, AsyncResult<bool> result)
        {
            // Any exception while starting is logged and treated as a refused start.
            bool started = false;
            try
            {
                using (clsCCProxyWrapper wrapper = GetProxyWrapper())
                {
                    IFDT12xDTMProxy proxy = wrapper.GetProxy() as IFDT12xDTMProxy;
                    started = proxy != null && (upload ? proxy.Upload() : proxy.Download());
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(this, 1, (upload ? "Upload" : "Download") + " failed: " + ex.Message);
            }
            if (!started)
            {
                lock (this)
                {
                    // A result that was cancelled or replaced in the meantime is left alone, so no
                    // result is completed twice; only the still pending one is cleared here.
                    if (upload ? m_UploadResult != result : m_DownloadResult != result)
                    {
                        return;
                    }
                    if (upload)
                    {
                        m_UploadResult = null;
                    }
                    else
                    {
                        m_DownloadResult = null;
                    }
                }
                // Completes with false, flagged as synchronous, because it finishes within the
                // Begin call.
                result.SetAsCompleted(false, true);
            }
        }

        /*****************************************************************
                IQuaneVelControlInformation(1)
        *****************************************************************/

        IAsyncResult IQuaneVelControlInformation.BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                // Only the properties window has its own control, named by class, and only when
                // the GUI kernel supports WPF; every other request gives null.
                if (typ == QuaneVelEnumUserinterfaceType.PW_FRM_PROPERTIES && m_PWDOInt.PWPOUiKernel.WPFUiSupported)
                {
                    return new QuaneVelUserInterfaceInformation("WELMELOR.Controls.ctrlWPFProperties");
                }
                return (QuaneVelUserInterfaceInformation)null;
            });
        }

        QuaneVelUserInterfaceInformation IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult) => End<QuaneVelUserInterfaceInformation>(asyncResult);

        IAsyncResult IQuaneVelControlInformation1.BeginGetEditUIInterfaceInfo(AsyncCallback callback, object state)
        {
            // No edit control is offered; the result is always null.
            return Complete(callback, state, () => (QuaneVelUserInterfaceInformation)null);
        }

        QuaneVelUserInterfaceInformation IQuaneVelControlInformation1.EndGetGetEditUIInterfaceInfo(IAsyncResult asyncResult) => End<QuaneVelUserInterfaceInformation>(asyncResult);
    }
}
