/*
 * Wraps one catalogue node from an update package's serialized data items and exposes it through
 * the catalogue node, descriptor, persistent-data and control-information interfaces. Most
 * descriptive members read straight from m_ItemCatalogueNode, and the protocol lists are rebuilt
 * on every read. The node's own state is a per-descriptor dictionary of persisted strings plus a
 * visible flag. The constructor loads this state from text made by GetPersistentData, the
 * asynchronous set actions change it and raise ChangedEvent, and GetPersistentData writes it back
 * and clears the change flag. Each asynchronous operation pairs Begin and End: Begin packs the
 * arguments with a new AsyncResult and passes them to AsyncResultFactory.StartAction together with
 * a private Action method, which computes the value, raises the matching action event, then
 * completes the AsyncResult with either the value or the caught exception.
 */
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using PWID;
using PWID.Classes;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;
using IxmeLix5.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Text;

namespace SOLRIREL.UpdateManager.Classes
{
    public class clsCatalogueItem : IxmeLix5.clsPWBase, PWID.Interfaces.IQuaneVelCatalogueNode4, PWID.Interfaces.IQuaneVelCatalogueNode3, PWID.Interfaces.IQuaneVelCatalogueNode2, PWID.Interfaces.IQuaneVelCatalogueNode, PWID.Interfaces.IQuaneVelDescriptor, PWID.Interfaces.IQuaneVelNodePersistentData, PWID.Interfaces.IQuaneVelCatalogueNodeInfo, PWID.Interfaces.IQuaneVelControlInformation
    {
        #region Fields

        /// <summary>
        /// Passed to PWDataWriter as the node type and version of the persisted text produced by
        /// GetPersistentData.
        /// </summary>
        private const string CNODETYPE_CATNODE = "CATALOGUENODE";
        /// <summary>
        /// Key prefixes for persisted dictionary pairs: pair number i, counting from 1, is stored
        /// as DataId{i} and Data{i}, so the second pair becomes DataId2 and Data2.
        /// </summary>
        private const string CCAT_DATAID = "DataId";
        private const string CCAT_DATA = "Data";
        private const string CCAT_VISIBLE = "Visible";

        private const string CAKTVERSION = "1";
        private const string CCAT_VERSION = "Version";

        /// <summary>
        /// Backing delegates for the events below; add and remove take m_LockObject, and every
        /// raiser copies the field to a local before the null check so a concurrent remove cannot
        /// empty it between the check and the call.
        /// </summary>
        private EventHandler<QuaneVelEventActionBaseArgs> m_SetVisibleEvent;
        private EventHandler<QuaneVelEventBaseArgs> m_VisibleEvent;
        private EventHandler<QuaneVelEventBaseArgs> m_ChangedEvent;
        private EventHandler<QuaneVelEventActionPersistentDataArgs> m_GetPersistentDataEvent;
        private EventHandler<QuaneVelEventActionBaseArgs> m_SetPersistentDataEvent;
        private SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem.clsDataItemDtm m_ItemDtm;
        private SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem.clsDataItemCatalogueNode m_ItemCatalogueNode;
        private clsUpdatePackage m_UpdatePackage;
        private PWID.Interfaces.IQuaneVelUpdateManager2 m_UpdateManager;
        private bool m_WPFSupported;
        private string m_Id;
        object m_LockObject = new object();
        /// <summary>
        /// Set to true when visibility or persistent data changes and reset by a successful
        /// GetPersistentData; SetChangeFlag is the only writer so ChangedEvent stays in step with
        /// it.
        /// </summary>
        private bool m_Changed;
        private EventHandler<QuaneVelEventActionIdentificationInformationArgs> m_GetIdentificationInformationEvent;

        /// <summary>
        /// Starts true and stays true when no persisted text is given or the text has no Visible
        /// entry, because true is also the default handed to the reader.
        /// </summary>
        private bool m_Visible = true;
        /// <summary>
        /// Maps a descriptor Id to the string persisted for that descriptor; keys are unique, so
        /// the constructor's Add throws on a repeated DataId while ActionSetPersistentData replaces
        /// existing entries.
        /// </summary>
        private Dictionary<string, string> m_PersDataCol = new Dictionary<string, string>();
        #endregion Fields

        #region Constructors

        /// <summary>
        /// The kernel's UpdateManager must implement IQuaneVelUpdateManager2 and its UserInterface
        /// must implement IQuaneVelUIKernel2. Otherwise these casts throw and construction fails.
        /// persistentdata is the text produced earlier by GetPersistentData.
        /// </summary>
        public clsCatalogueItem(IQuaneVelKernel solrirel, string id, clsUpdatePackage updateinfoitem, SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem.clsDataItemDtm itemdtm,
            SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem.clsDataItemCatalogueNode itemcataloguenode, string persistentdata)
        {
            // Set first so the kernel is available through the property before the casts below can
            // throw.
            SOLRIREL = solrirel;
            m_Id = id;
            this.m_UpdatePackage = updateinfoitem;
            m_UpdateManager = (IQuaneVelUpdateManager2)solrirel.UpdateManager;
            m_ItemDtm = itemdtm;
            m_ItemCatalogueNode = itemcataloguenode;

            // Read once here; ActionGetUserInterfaceInfo uses it to pick between the two About
            // control type names.
            m_WPFSupported = ((IQuaneVelUIKernel2)solrirel.UserInterface).WPFUiSupported;

            // Null or empty text leaves the dictionary empty and the node visible.
            if (!string.IsNullOrEmpty(persistentdata))
            {
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(persistentdata)))
                {
                    using (PWDataReader reader = new PWDataReader(ms, true))
                    {
                        // Numbering starts at 1 to match GetPersistentData, which increments its
                        // counter before writing. The loop stops at the first missing DataId, so
                        // with DataId1, DataId2 and DataId4 present only the first two pairs are
                        // loaded.
                        int i = 1;
                        String dataid; String data;
                        while (reader.GetValue(CCAT_DATAID + i.ToString(), out dataid, "") == true)
                        {
                            // The return value is not checked; a DataId without a matching Data
                            // entry is read with "" as its default.
                            reader.GetValue(CCAT_DATA + i.ToString(), out data, "");
                            // A repeated DataId makes Add throw, and with no catch here the
                            // constructor fails.
                            m_PersDataCol.Add(dataid, data);
                            i++;
                        }
                        // Read after the numbered pairs; its position in the text does not matter
                        // because entries are looked up by key.
                        reader.GetValue(CCAT_VISIBLE, out m_Visible, true);
                    }
                }
            }
        }

        #endregion Constructors

        #region Properties

        public IQuaneVelKernel SOLRIREL
        {
            get;
            private set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// ChangedEvent fires only on a real transition, so repeated SetChangeFlag(true) calls
        /// after the first change raise nothing more until the flag has been cleared.
        /// </summary>
        private void SetChangeFlag(bool newflag)
        {
            if (newflag != m_Changed)
            {
                m_Changed = newflag;
                EventHandler<QuaneVelEventBaseArgs> e = m_ChangedEvent;
                if (e != null)
                {
                    e(this, new QuaneVelEventBaseArgs());
                }
            };
        }

        public string GetPersistentData()
        {
            string data = "";

            try
            {
                PWDebug.TraceIn();

                using (MemoryStream ms = new MemoryStream())
                {
                    using (PWDataWriter writer = new PWDataWriter(ms, CNODETYPE_CATNODE, CAKTVERSION))
                    {
                        // Incremented before each write so the first pair is numbered 1; for two
                        // entries the keys are DataId1, Data1, DataId2, Data2, followed by
                        // Visible.
                        int i = 0;
                        foreach (KeyValuePair<string, string> kvp in m_PersDataCol)
                        {
                            i++;
                            writer.AddData(CCAT_DATAID + i.ToString(), kvp.Key);
                            writer.AddData(CCAT_DATA + i.ToString(), kvp.Value);
                        }
                        writer.AddData(CCAT_VISIBLE, m_Visible);
                    }
                    // Read after the writer's using block ends so anything the writer emits on
                    // disposal is included; MemoryStream.ToArray still returns the bytes if the
                    // stream has been closed.
                    data = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                }

                // Clears the flag only after a successful write, which raises ChangedEvent if it
                // had been true.
                SetChangeFlag(false);
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
            return data;
        }

        public bool Changed
        {
            get
            {
                return m_Changed;
            }
        }

        public event EventHandler<QuaneVelEventBaseArgs> ChangedEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_ChangedEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_ChangedEvent -= value;
                }
            }
        }

        /// <summary>
        /// This and the other read-only descriptive properties below return the matching field of
        /// m_ItemCatalogueNode without copying or checking it.
        /// </summary>
        public string Description
        {
            get
            {
                return m_ItemCatalogueNode.Description;
            }
        }

        public Bitmap DeviceBitmap
        {
            get
            {
                return m_ItemCatalogueNode.DeviceBitmap;
            }
        }

        /// <summary>
        /// Returns the update package's UpdateManager descriptor rather than this node.
        /// </summary>
        public IQuaneVelDescriptor DeviceObject
        {
            get
            {
                return m_UpdatePackage.UpdateManager;
            }
        }

        public string DeviceTypeId
        {
            get
            {
                return m_ItemCatalogueNode.DeviceTypeId;
            }
        }

        /// <summary>
        /// Always null for this node type.
        /// </summary>
        public string FDTDeviceType
        {
            get
            {
                return null;
            }
        }

        public string DeviceTypeVersion
        {
            get
            {
                return m_ItemCatalogueNode.DeviceTypeVersion;
            }
        }

        public string DeviceTypeVersionDate
        {
            get
            {
                return m_ItemCatalogueNode.DeviceTypeVersionDate;
            }
        }

        public string DtmRootPath
        {
            get
            {
                return m_ItemCatalogueNode.DtmRootPath;
            }
        }

        public string DTMVersion
        {
            get
            {
                return m_ItemCatalogueNode.DTMVersion;
            }
        }

        public string DTMVersionDate
        {
            get
            {
                return m_ItemCatalogueNode.DTMVersionDate;
            }
        }

        public string DTMId
        {
            get
            {
                return m_ItemCatalogueNode.DTMId;
            }
        }

        public string Group
        {
            get
            {
                return m_ItemCatalogueNode.Group;
            }
        }

        public Icon Icon
        {
            get
            {
                return m_ItemCatalogueNode.Icon;
            }
        }

        /// <summary>
        /// With a parent, the result is true when any protocol the parent's catalogue object
        /// supports has the same Id as any protocol this node requires. For example, a parent
        /// supporting A and B accepts a node requiring B, but rejects one that requires nothing. A
        /// parent whose CatalogueObject is null gives false. With no parent, the node qualifies
        /// only if it requires no protocol and supports at least one.
        /// </summary>
        public bool IsValidParentNode(IQuaneVelProjectNode2 projnod)
        {
            bool result = false;

            if (projnod != null)
            {
                if (projnod.CatalogueObject != null)
                {
                    foreach (PWID.Classes.QuaneVelProtocol protosupp in projnod.CatalogueObject.SupportedProtocols)
                    {
                        foreach (var item in m_ItemCatalogueNode.GetItems<clsDataItemRequiredProtocol>())
                        {
                            if (protosupp.Id == item.Id)
                            {
                                result = true;
                                break;
                            }
                        }
                        // The inner break leaves only the inner loop; this check stops the outer
                        // loop once a match is found.
                        if (result)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                result = ((m_ItemCatalogueNode.GetItems<clsDataItemRequiredProtocol>().Count == 0) && (m_ItemCatalogueNode.GetItems<clsDataItemSupportedProtocol>().Count > 0));
            }
            return result;
        }

        public string Name
        {
            get
            {
                return m_ItemCatalogueNode.Name;
            }
        }

        public string AlternativeName
        {
            get
            {
                return m_ItemCatalogueNode.Name2;
            }
        }

        public bool PrivateNode
        {
            get
            {
                return false;
            }
        }

        public string ProgId
        {
            get
            {
                return m_ItemCatalogueNode.ProgId;
            }
        }

        /// <summary>
        /// Builds a new list from the required-protocol data items on every read, so callers get a
        /// read-only snapshot that later reads do not alter.
        /// </summary>
        public ReadOnlyCollection<PWID.Classes.QuaneVelProtocol> RequiredProtocols
        {
            get
            {
                ReadOnlyCollection<PWID.Classes.QuaneVelProtocol> protocols = null;

                lock (m_LockObject)
                {
                    List<PWID.Classes.QuaneVelProtocol> prots = new List<PWID.Classes.QuaneVelProtocol>();
                    foreach (var item in m_ItemCatalogueNode.GetItems<clsDataItemRequiredProtocol>())
                    {
                        prots.Add(new PWID.Classes.QuaneVelProtocol(item.Id, item.Name));
                    }

                    protocols = prots.AsReadOnly();
                }
                return protocols;
            }
        }

        /// <summary>
        /// Runs the SetVisible request with the packed parameters, where Result1 is the requested
        /// visibility. VisibleEvent and the change flag fire only if the value actually changes,
        /// but the result is true either way. SetVisibleEvent is raised before the AsyncResult is
        /// completed, and failures in the outer block are only reported through
        /// PWDebug.ShowException.
        /// </summary>
        private void ActionSetVisible(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult1<bool> ap = (ActionParameterResult1<bool>)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)ap.AsyncResult;

                Exception exception = null;
                bool res = false;

                try
                {
                    if (m_Visible != ap.Result1)
                    {
                        m_Visible = ap.Result1;
                        EventHandler<QuaneVelEventBaseArgs> e = m_VisibleEvent;
                        if (e != null)
                        {
                            e(this, new QuaneVelEventBaseArgs());
                        }

                        // Marked changed after VisibleEvent so that listeners to ChangedEvent
                        // already see the new value.
                        SetChangeFlag(true);
                    }
                    res = true;
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                EventHandler<QuaneVelEventActionBaseArgs> e2 = m_SetVisibleEvent;
                if (e2 != null)
                {
                    e2(this, new QuaneVelEventActionBaseArgs(ap.InvokeId, res, exception));
                }
                // On failure the completion goes through the AsyncResultNoResult base with the
                // exception instead of a bool value.
                if (exception != null)
                {
                    ((AsyncResultNoResult)ar).SetAsCompleted(exception, false);
                }
                else
                {
                    ar.SetAsCompleted(res, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the invoke id and requested visibility with a new AsyncResult&lt;bool&gt; that
        /// carries the caller's callback and state, and starts ActionSetVisible; the outcome is
        /// read back through EndSetVisible.
        /// </summary>
        IAsyncResult PWID.Interfaces.IQuaneVelCatalogueNode.BeginSetVisible(string invokeid, bool visible, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<bool>(new AsyncResult<bool>(callback, state), invokeid, visible), ActionSetVisible);
        }

        bool PWID.Interfaces.IQuaneVelCatalogueNode.EndSetVisible(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        event EventHandler<QuaneVelEventActionBaseArgs> PWID.Interfaces.IQuaneVelCatalogueNode.SetVisibleEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_SetVisibleEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_SetVisibleEvent -= value;
                }
            }
        }

        /// <summary>
        /// Reads the flag without taking a lock.
        /// </summary>
        bool PWID.Interfaces.IQuaneVelCatalogueNode.Visible
        {
            get
            {
                return m_Visible;
            }
        }

        event EventHandler<QuaneVelEventBaseArgs> PWID.Interfaces.IQuaneVelCatalogueNode.VisibleEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_VisibleEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_VisibleEvent -= value;
                }
            }
        }

        public string SpecVersion
        {
            get
            {
                return m_ItemCatalogueNode.SpecVersion;
            }
        }

        /// <summary>
        /// Rebuilt from the supported-protocol data items on each read, like RequiredProtocols.
        /// </summary>
        public ReadOnlyCollection<PWID.Classes.QuaneVelProtocol> SupportedProtocols
        {
            get
            {
                ReadOnlyCollection<PWID.Classes.QuaneVelProtocol> protocols = null;
                lock (m_LockObject)
                {
                    List<PWID.Classes.QuaneVelProtocol> prots = new List<PWID.Classes.QuaneVelProtocol>();
                    foreach (var item in m_ItemCatalogueNode.GetItems<clsDataItemSupportedProtocol>())
                    {
                        prots.Add(new PWID.Classes.QuaneVelProtocol(item.Id, item.Name));
                    }

                    protocols = prots.AsReadOnly();
                }

                return protocols;
            }
        }

        public IQuaneVelUpdatePackage UpdatePackage
        {
            get
            {
                return m_UpdatePackage;
            }
        }

        /// <summary>
        /// Reports no use case as supported, whatever is passed.
        /// </summary>
        public bool UseCaseSupported(PWID.Enumerations.QuaneVelEnumDeviceUseCase usecase)
        {
            return false;
        }

        public string Vendor
        {
            get
            {
                return m_ItemCatalogueNode.Vendor;
            }

        }

        /// <summary>
        /// Looks up the string stored under the Id of the descriptor in Result1. A missing key
        /// gives "". The action event reports success only for a non-empty string, so a stored
        /// empty string also reports false. A null descriptor throws inside the try and completes
        /// the request with that exception.
        /// </summary>
        private void ActionGetPersistentData(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult1<PWID.Interfaces.IQuaneVelDescriptor> ap = (ActionParameterResult1<PWID.Interfaces.IQuaneVelDescriptor>)state;
                AsyncResult<string> ar = (AsyncResult<string>)ap.AsyncResult;

                Exception exception = null;

                string data = "";

                try
                {
                    // TryGetValue sets data to null when the key is absent, so it is reset to ""
                    // to keep the result non-null.
                    if (!m_PersDataCol.TryGetValue(ap.Result1.Id, out data))
                    {
                        data = "";
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                EventHandler<QuaneVelEventActionPersistentDataArgs> e2 = m_GetPersistentDataEvent;
                if (e2 != null)
                {
                    e2(this, new QuaneVelEventActionPersistentDataArgs(ap.InvokeId, string.IsNullOrEmpty(data) ? false : true, exception, data));
                }

                if (exception != null)
                {
                    ((AsyncResultNoResult)ar).SetAsCompleted(exception, false);
                }
                else
                {
                    ar.SetAsCompleted(data, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the invoke id and descriptor with a new AsyncResult&lt;string&gt; and starts
        /// ActionGetPersistentData.
        /// </summary>
        IAsyncResult PWID.Interfaces.IQuaneVelNodePersistentData.BeginGetPersistentData(string invokeid, PWID.Interfaces.IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<PWID.Interfaces.IQuaneVelDescriptor>(new AsyncResult<string>(callback, state), invokeid, Descriptor), ActionGetPersistentData);
        }

        string PWID.Interfaces.IQuaneVelNodePersistentData.EndGetPersistentData(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        event EventHandler<QuaneVelEventActionPersistentDataArgs> PWID.Interfaces.IQuaneVelNodePersistentData.GetPersistentDataEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_GetPersistentDataEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_GetPersistentDataEvent -= value;
                }
            }
        }
        /// <summary>
        /// This node always reports itself as not available and has no LastAdded date.
        /// </summary>
        bool PWID.Interfaces.IQuaneVelCatalogueNode2.Available
        {
            get { return false; }
        }

        DateTime? PWID.Interfaces.IQuaneVelCatalogueNode2.LastAdded
        {
            get { return null; }
        }

        /// <summary>
        /// Stores Result2 under the Id of the descriptor in Result1, replacing any earlier entry.
        /// It marks the node changed and returns true even when the new string equals the old one.
        /// The action event fires before the AsyncResult is completed.
        /// </summary>
        private void ActionSetPersistentData(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool result = false;

                ActionParameterResult2<PWID.Interfaces.IQuaneVelDescriptor, string> ap = (ActionParameterResult2<PWID.Interfaces.IQuaneVelDescriptor, string>)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)ap.AsyncResult;

                Exception exception = null;

                try
                {
                    lock (m_PersDataCol)
                    {
                        if (m_PersDataCol.ContainsKey(ap.Result1.Id))
                        {
                            // Removing an existing key before Add keeps Add from throwing on a
                            // duplicate, so the call replaces the entry.
                            m_PersDataCol.Remove(ap.Result1.Id);
                        }
                        m_PersDataCol.Add(ap.Result1.Id, ap.Result2);
                    }
                    SetChangeFlag(true);
                    result = true;
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                EventHandler<QuaneVelEventActionBaseArgs> e2 = m_SetPersistentDataEvent;
                if (e2 != null)
                {
                    e2(this, new QuaneVelEventActionBaseArgs(ap.InvokeId, result, exception));
                }

                if (exception != null)
                {
                    ((AsyncResultNoResult)ar).SetAsCompleted(exception, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the invoke id, descriptor and data string with a new AsyncResult&lt;bool&gt; and
        /// starts ActionSetPersistentData.
        /// </summary>
        IAsyncResult PWID.Interfaces.IQuaneVelNodePersistentData.BeginSetPersistentData(string invokeid, PWID.Interfaces.IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<PWID.Interfaces.IQuaneVelDescriptor, string>(new AsyncResult<bool>(callback, state), invokeid, Descriptor, data), ActionSetPersistentData);
        }

        bool PWID.Interfaces.IQuaneVelNodePersistentData.EndSetPersistentData(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        event EventHandler<QuaneVelEventActionBaseArgs> PWID.Interfaces.IQuaneVelNodePersistentData.SetPersistentDataEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_SetPersistentDataEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_SetPersistentDataEvent -= value;
                }
            }
        }

        /// <summary>
        /// This node always returns null for both its version list and its active version.
        /// </summary>
        ReadOnlyCollection<IQuaneVelCatalogueNode4> IQuaneVelCatalogueNode4.InactiveVersionList
        {
            get { return null; }
        }

        IQuaneVelCatalogueNode4 IQuaneVelCatalogueNode4.ActiveVersion
        {
            get { return null; }
        }

        #region IQuaneVelCatalogueNode4 Members

        /// <summary>
        /// This member and the others below that throw NotSupportedException must not be read on
        /// this node; DeviceVariants and SupportedScanProtocols return null instead.
        /// </summary>
        public string ClassificationDomain
        {
            get { throw new NotSupportedException(); }
        }

        public ReadOnlyCollection<PWID.Classes.QuaneVelClassification> Classifications
        {
            get { throw new NotSupportedException(); }
        }

        public PWID.Classes.QuaneVelDatasetFormat CurrentDatasetFormat
        {
            get { throw new NotSupportedException(); }
        }

        public ReadOnlyCollection<PWID.Classes.QuaneVelDatasetFormat> DataSetFormats
        {
            get { throw new NotSupportedException(); }
        }

        public ReadOnlyCollection<PWID.Classes.QuaneVelDeviceVariant> DeviceVariants
        {
            get { return null; }
        }

        public ReadOnlyCollection<PWID.Classes.QuaneVelDocument> Documents
        {
            get { throw new NotSupportedException(); }
        }


        /// <summary>
        /// Result1 is the protocol id. The loop scans every device-type information item without
        /// breaking, so when several items match, the data of the last match is returned. With no
        /// match the event reports false and the request completes with null.
        /// </summary>
        private void ActionGetIdentificationInformation(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult1<string> ap = (ActionParameterResult1<string>)state;
                AsyncResult<object> ar = (AsyncResult<object>)ap.AsyncResult;

                Exception exception = null;

                Object data = null;
                bool result = false;

                try
                {
                    foreach (var item in m_ItemCatalogueNode.GetItems<clsDataItemDeviceTypeInformation>())
                    {
                        if (item.ProtocolId == ap.Result1)
                        {
                            data = item.GetData();
                            result = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                EventHandler<QuaneVelEventActionIdentificationInformationArgs> e = m_GetIdentificationInformationEvent;
                if (e != null)
                {
                    e(this, new QuaneVelEventActionIdentificationInformationArgs(ap.InvokeId, result, exception, data));
                }

                if (exception != null)
                {
                    ((AsyncResultNoResult)ar).SetAsCompleted(exception, false);
                }
                else
                {
                    ar.SetAsCompleted(data, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the invoke id and protocol id with a new AsyncResult&lt;object&gt; and starts
        /// ActionGetIdentificationInformation; EndGetIdentificationInformation returns the object
        /// found, or null.
        /// </summary>
        public IAsyncResult BeginGetIdentificationInformation(string invokeid, string protocollid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<object>(callback, state), invokeid, protocollid), ActionGetIdentificationInformation);
        }

        public object EndGetIdentificationInformation(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<object>(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionIdentificationInformationArgs> GetIdentificationInformationEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_GetIdentificationInformationEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_GetIdentificationInformationEvent -= value;
                }
            }
        }

        public ReadOnlyCollection<PWID.Classes.QuaneVelProtocol> SupportedScanProtocols
        {
            get { return null; }
        }

        #endregion

        #region IQuaneVelControlInformation Members

        /// <summary>
        /// Only the About control type yields information: the control type name depends on
        /// m_WPFSupported. Every other type completes with null. Result2, the type info string, is
        /// not used, and unlike the other actions no action event is raised.
        /// </summary>
        private void ActionGetUserInterfaceInfo(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult2<PWID.Enumerations.QuaneVelEnumUserinterfaceType, string> ap = (ActionParameterResult2<PWID.Enumerations.QuaneVelEnumUserinterfaceType, string>)state;
                AsyncResult<PWID.Classes.QuaneVelUserInterfaceInformation> ar = (AsyncResult<PWID.Classes.QuaneVelUserInterfaceInformation>)ap.AsyncResult;

                Exception exception = null;

                PWID.Classes.QuaneVelUserInterfaceInformation uinf = null;

                try
                {
                    if (ap.Result1 == PWID.Enumerations.QuaneVelEnumUserinterfaceType.UserInterfaceType_AboutControl)
                    {
                        if (m_WPFSupported)
                        {
                            uinf = new PWID.Classes.QuaneVelUserInterfaceInformation("SOLRIREL.UpdateManager.Controls.ctrlWPFAboutCatalogueNode");
                        }
                        else
                        {
                            uinf = new PWID.Classes.QuaneVelUserInterfaceInformation("SOLRIREL.UpdateManager.Controls.ctrlAboutCatalogueNode");
                        }
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (exception != null)
                {
                    ((AsyncResultNoResult)ar).SetAsCompleted(exception, false);
                }
                else
                {
                    ar.SetAsCompleted(uinf, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        IAsyncResult PWID.Interfaces.IQuaneVelControlInformation.BeginGetUserInterfaceInfo(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            // The interface's Begin method takes no invoke id, so an empty one is packed.
            return AsyncResultFactory.StartAction(new ActionParameterResult2<PWID.Enumerations.QuaneVelEnumUserinterfaceType, string>(new AsyncResult<PWID.Classes.QuaneVelUserInterfaceInformation>(callback, state), "", typ, typinfo), ActionGetUserInterfaceInfo);
        }

        PWID.Classes.QuaneVelUserInterfaceInformation PWID.Interfaces.IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<PWID.Classes.QuaneVelUserInterfaceInformation>(asyncResult);
        }

        #endregion

        /// <summary>
        /// Tells the base descriptor that this object is a catalogue node.
        /// </summary>
        protected override PWID.Enumerations.QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get
            {
                return PWID.Enumerations.QuaneVelEnumObjectTyp.ObjectTyp_CatalogueNode;
            }
        }

        /// <summary>
        /// The descriptor Id is the id given to the constructor; it does not come from the
        /// catalogue data item.
        /// </summary>
        protected override string IQuaneVelDescriptor_id
        {
            get
            {
                return m_Id;
            }
        }

        #endregion Methods
    }
}
