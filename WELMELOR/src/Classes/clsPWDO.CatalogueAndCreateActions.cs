/*
 * Creates catalogue entries and project nodes for a device component that links a project tree to
 * an FDT frame project and a DTM catalogue. Each Begin* method wraps its arguments in an action
 * object and passes it, with a private Action* worker, to AsyncResultFactory.StartAction. The
 * worker unpacks the arguments, does the work, and either completes the async result itself with a
 * value, null or an exception, or hands it on to CreateNode or CreateChannel. The matching End*
 * method passes that IAsyncResult to AsyncResultFactory.EndAction to get the outcome. The three
 * node-creation workers share m_ActionLockObject and m_LockedAction, so only one of them runs at a
 * time, and a caller that times out is told which action is busy. Separately, the catalogue-load
 * worker attaches older FDT3 DTM versions to the newest one, and AddImplicitNodeToProject builds a
 * project node for a DTM that already exists in the frame project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WELMELOR.DbAdapter;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;
using IxmeLix5.Resources;

namespace WELMELOR.Classes
{
    public partial class clsPWDO : clsPWBase, IDTMCallbackInterceptor, IQuaneVelDevice, IQuaneVelDescriptor, IQuaneVelDeviceInt,
                                      IEnvironment, IEnvironmentFdt1, ILogEventListener, IEnvironmentGui
    {
        /// <summary>
        /// These three overrides return constants and read no instance state, so they give the same
        /// answer before and after the frame project or catalogue is set up.
        /// </summary>
        protected override string IQuaneVelInfomation_Name
          {
            get { return "WELMELOR"; }
          }

        protected override string IQuaneVelDescriptor_id
          {
            get { return "{D9E8F758-745C-4729-B2A4-27BB838FA48D}"; }
          }

        protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
          {
            get { return QuaneVelEnumObjectTyp.SupportDevice; }
          }

        // Hilfsfunktion, die den Node zu einem neuen Projekt hinzufügt,
        // wenn er nicht existiert (=> Erstellung eines neuen Parent-Node mit all seinen Child-Nodes)
        private void AddImplicitNodeToProject(string parentnodeid, string nodeid)
          {
            // no implicit adding needed if the node exists
            if (m_SOLRIREL.Project.GetProjectNode(nodeid) == null)
              {

                // get project parent node
                clsProjectNode lparent = m_SOLRIREL.Project.GetProjectNode(parentnodeid) as clsProjectNode;

                // data that should be retrived
                IQuaneVelProjectNode lparentChannel = null;
                IDTMListItem         ldtmListItem   = null;
                IQuaneVelCatalogueNode lcatalogNode = null;

                string lparentChannelID = "";


                // When the parent node is not in the project, every lookup below is skipped and
                // lparentChannel stays null, so the final creation step does nothing beyond the
                // debug message.
                if (lparent != null)
                {
                    // get DTM ListItem (Data/DTM container)
                    if (m_CCFrameProject.DTMs.Contains(nodeid))
                      {
                        ITopology ltopology = m_CCFrameProject.Topology;
                        // first get all information required from FdtFrameProject
                        string    lname = "";
                        ldtmListItem = m_CCFrameProject.DTMs[nodeid];
                        lname = ldtmListItem.DTMTypeInfo.Name;

                        // second find catalog item for new ProjectNode Creation
                        foreach (IQuaneVelCatalogueNode lcatNode in m_SOLRIREL.Catalogue.Collection)
                          {
                            // Name and vendor must both match, and the version only decides
                            // whether the search stops. Example: entries A 1.0 and A 2.0 from one
                            // vendor, DTM at 2.0: A 1.0 is taken provisionally, then A 2.0
                            // replaces it and ends the loop. With the DTM at 3.0 neither matches
                            // exactly, and the last listed entry, A 2.0, is kept.
                            if (lcatNode.Name == lname && lcatNode.Vendor  == ldtmListItem.DTMTypeInfo.Vendor)
                              {
                                if (lcatNode.DeviceTypeVersion == ldtmListItem.DTMTypeInfo.Version)
                                {
                                // exact match
                                    lcatalogNode = lcatNode;
                                    break;
                                } else {
                                // partial matching (It will take any version)
                                    lcatalogNode = lcatNode;
                                }
                            }
                        }
                        // Without a catalogue node the channel search is skipped, so a DTM with no
                        // catalogue entry of the same name and vendor is never added here.
                        if (lcatalogNode != null)
                          {
                            // get channel node id. data of new device must be attached to to parent node provided (parentnodeid)
                            if (ltopology.AllNodes.Contains(nodeid))
                              {
                                // channel id of new node's parent is required to find the parent channel.
                                lparentChannelID = ltopology.AllNodes[nodeid].GetCommChannelID(parentnodeid);
                                if (string.IsNullOrEmpty(lparentChannelID))
                                {
                                    IxmeLix5.PWDebug.ShowData(eDebugLevel.eFlowStatusDbg,"TopologyEvents->NodeAdded: Parent Channel information not available");
                                } else {
                                    // find parent channel
                                    foreach (IQuaneVelProjectNode lchildNode in lparent.Children)
                                      {
                                        // The channel is found by comparing each child's
                                        // DeviceName with the communication channel id from the
                                        // topology. Only direct children of the parent are
                                        // searched, and the first match wins.
                                        if (lchildNode.DeviceName == lparentChannelID)
                                          {
                                            lparentChannel = lchildNode;
                                            break;
                                          }
                                      }
                                    if (lparentChannel == null)
                                    {
                                        IxmeLix5.PWDebug.ShowData(eDebugLevel.eFlowStatusDbg,"TopologyEvents->NodeAdded: Parent Channel not found");
                                    }
                                }
                              } else {
                                IxmeLix5.PWDebug.ShowData(eDebugLevel.eFlowStatusDbg,"TopologyEvents->NodeAdded: New node not found");
                              }
                          } else {
                            IxmeLix5.PWDebug.ShowData(eDebugLevel.eFlowStatusDbg,"TopologyEvents->NodeAdded: Associated catalogue node not found");
                          }
                      } else {
                        IxmeLix5.PWDebug.ShowData(eDebugLevel.eFlowStatusDbg,"TopologyEvents->NodeAdded: Listitem not found");
                    }
                } else {
                    IxmeLix5.PWDebug.ShowData(eDebugLevel.eFlowStatusDbg,"TopologyEvents->NodeAdded: Parent not found");
                }

                // If (and only if) everything is ok, we add this device
                if (lparentChannel != null)
                  {
                    // A non-null channel means the catalogue node and the DTM list item were also
                    // found, because the channel is looked up only after both lookups succeed.
                    IQuaneVelProjectNode lnewNode = AddNodeToProject(lparentChannel, lcatalogNode, ldtmListItem, null);
                    if ((object)lnewNode != null)
                      {
                        // Update the Tagname to be consistent with the QuaneVel3 notation
                        if (lnewNode.Tagname == "")
                        {
                          // An empty tag name is filled from the DTM, whose proxy is opened only
                          // for this check and disposed by the using block. If the DTM has no tag
                          // either, the catalogue name is used with true as SetTagname's second
                          // argument; otherwise the DTM tag is used with false.
                          using (IDTMProxy lDtmProxy = ((clsProjectNode) lnewNode).DTMListItem.OpenDTM())
                          {
                            if (lDtmProxy.TAG == "")
                            {
                              ((clsProjectNode)lnewNode).SetTagname(lcatalogNode.Name, true);
                            }
                            else
                            {
                              ((clsProjectNode)lnewNode).SetTagname(lDtmProxy.TAG, false);
                            }
                          }
                        }

                        // Runs only when AddNodeToProject returned a node, so a failed creation
                        // leaves the DTM's children unprocessed.
                        AddChildNodesToProject(lnewNode);
                      }
                  }
        }
      }

      #region Implementation  IQuaneVelDeviceInt

        /// <summary>
        /// Reports true only when a DTM catalogue object exists and it reports a changed DTM
        /// installation. With no catalogue it returns false rather than failing.
        /// </summary>
        bool IQuaneVelDeviceInt.CatalogueUpdateRequired
        {
            get
            {
                bool loutcome = false;
                if (m_CCDtmCatalog != null)
                {
					loutcome = m_CCDtmCatalog.DTMInstallationChanged;
                }
                return loutcome;
            }
        }

        /// <summary>
        /// Worker for BeginCatalogueLoadFinished. State must be the action object built there.
        /// Errors in the grouping work are caught and passed to the async result, while the outer
        /// catch only logs errors raised outside it, such as a failed cast.
        /// </summary>
        private void ActionCatalogueLoadFinished(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                ActionParameterResult1<List<IQuaneVelCatalogueNode>> action = (ActionParameterResult1<List<IQuaneVelCatalogueNode>>)state;
                AsyncResultNoResult asyncResult = (AsyncResultNoResult)action.AsyncResult;
                Exception lexception = null;

                try
                {
                    List<IQuaneVelCatalogueNode> lcatIPACTw = action.Result1;
                    // Maps a key built from the DTM type id and the catalogue name to that DTM's
                    // catalogue nodes, sorted by DtmRootPath. A later node with the same root path
                    // replaces the earlier one.
                    Dictionary<string, SortedDictionary<string, clsCatalogueNode>> lversionList = new Dictionary<string, SortedDictionary<string, clsCatalogueNode>>();
                    foreach (IQuaneVelCatalogueNode lcatNode in lcatIPACTw)
                    {
                        // only if this is a DtmCatalogueNode of an FDT3 DTM.
                        clsCatalogueNode ldtmNode = lcatNode as clsCatalogueNode;
                        // Only catalogue node objects whose FDT version has major number 3 take
                        // part; every other node is left untouched, even when its name matches an
                        // FDT3 node.
                        if (ldtmNode != null && ldtmNode.DeviceInfoEntry.FdtVersion.Major == 3)
                        {
                            IDtmInfoEntryFdt3 ldtmEntry = ldtmNode.DeviceInfoEntry.DTM as IDtmInfoEntryFdt3;
                            if (ldtmEntry != null)
                            {
                                // Example: type id T and name Pressure give the key T_Pressure, so
                                // the same DTM type listed under two names forms two separate
                                // groups.
                                string ldtmGUID = ldtmEntry.DtmTypeId.ToString() + "_" + lcatNode.Name;
                                if (lversionList.ContainsKey(ldtmGUID) == false)
                                {
                                    lversionList[ldtmGUID] = new SortedDictionary<string, clsCatalogueNode>();
                                }
                                lversionList[ldtmGUID][ldtmNode.DtmRootPath] = ldtmNode;
                            }
                        }
                    }
                    foreach (KeyValuePair<string, SortedDictionary<string, clsCatalogueNode>> lpair in lversionList)
                    {
                        SortedDictionary<string, clsCatalogueNode> lDtmNodes = lpair.Value;
                        // A group with one node gets no version list. For n nodes, the node sorted
                        // last by root path counts as the newest and receives the other n-1 in
                        // ascending key order. Sorting is by string, so a path ending in 9.0 sorts
                        // after one ending in 10.0, and the 9.0 node becomes the newest.
                        if (lDtmNodes.Count > 1)
                        {
                            // set all the (n-1) nodes into the nth node as list of versions
                            clsCatalogueNode ldtmNewestVersion = lDtmNodes.ElementAt(lDtmNodes.Count - 1).Value;
                            List<clsCatalogueNode> ldtmOldVersions = new List<clsCatalogueNode>();
                            for (int i = 0; i < lDtmNodes.Count - 1; i++)
                            {
                                clsCatalogueNode ldtmVersion = lDtmNodes.ElementAt(i).Value;
                                ldtmOldVersions.Add(ldtmVersion);
                            }
                            ldtmNewestVersion.SetVersionList(ldtmOldVersions);
                        }
                    }
                }
                catch (Exception e)
                {
                    lexception = e;
                }
                asyncResult.SetAsCompleted(lexception, false);
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception excep)
            {
                IxmeLix5.PWDebug.ShowException(excep);
            }
        }  

        /// <summary>
        /// Pairs with EndCatalogueLoadFinished, which must be given the IAsyncResult returned here;
        /// the empty string is passed as the action's second argument, as in every Begin method in
        /// this file.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginCatalogueLoadFinished(AsyncCallback callback, object state, List<IQuaneVelCatalogueNode> catalogue)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<List<IQuaneVelCatalogueNode>>(
                new AsyncResultNoResult(callback, state), "", catalogue), ActionCatalogueLoadFinished);
        }

        void IQuaneVelDeviceInt.EndCatalogueLoadFinished(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        /// <summary>
        /// Worker for BeginCatalogueScanFinished. Depending on the success flag, it either keeps or
        /// restores the Icons folder under the common application settings path.
        /// </summary>
        private void ActionCatalogueScanFinished(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                ActionParameterResult1<bool> action = (ActionParameterResult1<bool>)state;
                AsyncResultNoResult asyncResult = (AsyncResultNoResult)action.AsyncResult;
                Exception e = null;
                bool success = action.Result1;
                try
                {
                    string catPath = Path.Combine(m_PWPOUiKernel.SystemInformation.CommonAppSettingsPath, "Icons");
                    // The backup sits next to the folder with .SAV appended, so ...\Icons is
                    // backed up as ...\Icons.SAV. Without a backup nothing is changed and the call
                    // completes without error.
                    string catPathSave = catPath + ".SAV";
                    // do this only, if a folder was initially saved
                    if (Directory.Exists(catPathSave) == true)
                    {
                        // On success the backup is deleted with all its contents; on failure it is
                        // moved back to the Icons name. Directory.Move throws if Icons still
                        // exists, and that exception, like any from Delete, is caught and passed
                        // to the async result.
                        if (success == true)
                        {
                            // remove the saved folder
                            Directory.Delete(catPathSave, true);
                        }
                        else
                        {
                            // revert to the saved folder
                            Directory.Move(catPathSave, catPath);
                        }
                    }
                }
                catch (Exception excep)
                {
                    e = excep;
                }
                asyncResult.SetAsCompleted(e, false);
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception excep)
            {
                IxmeLix5.PWDebug.ShowException(excep);
            }
        }

        /// <summary>
        /// Pairs with EndCatalogueScanFinished; the success flag is the only input the worker uses
        /// besides the settings path.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginCatalogueScanFinished(AsyncCallback callback, object state, bool success)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<bool>(
                new AsyncResultNoResult(callback, state), "", success), ActionCatalogueScanFinished);
        }

        void IQuaneVelDeviceInt.EndCatalogueScanFinished(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        /// <summary>
        /// Worker for BeginCreateCatalogueNodeFromBlob. It builds a catalogue node from a
        /// serialized string by looking up the string's device id in an index of all device types
        /// known to the DTM catalogue.
        /// </summary>
        private void ActionCreateCatalogueNodeFromBlob(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                ActionParameterResult1<string>                    action      = (ActionParameterResult1<string>)state;
                AsyncResult<IQuaneVelCatalogueNode>               asyncResult = (AsyncResult<IQuaneVelCatalogueNode>)action.AsyncResult;
                Exception                                         e           = null;
                IQuaneVelCatalogueNode                            catNode     = null;
                try
                {
                    // first index the DTM connection info data
                    string ldeviceTypeID = "";
                    // The index is filled once, on the first call that finds it empty, and the
                    // lock stops two concurrent first calls from filling it twice. Each device
                    // type is keyed by its CCUSTATTR_CATID custom attribute.
                    lock (m_CCDeviceTypeCol)
                    {
                        if (m_CCDeviceTypeCol.Count == 0)
                        {
                            IEnumerable<IDtmTypeEntry> ldtmTypeEntries = m_CCDtmCatalog.DTMTypeQuery("", "");
                            foreach (IDtmTypeEntry ldtmTypeEntry in ldtmTypeEntries)
                            {
                                foreach (IDeviceTypeInfoEntry ldtiEntry in ldtmTypeEntry.DeviceTypes)
                                {
                                    ldeviceTypeID = ldtiEntry.CustomAttributes[CCUSTATTR_CATID];
                                    m_CCDeviceTypeCol.Add(ldeviceTypeID, ldtiEntry);
                                }
                            }
                        }
                    }

                    // The blob is encoded as UTF-8 bytes into a memory stream for the reader.
                    // ldeviceTypeID is reused: the loop above may have left it at the last indexed
                    // id, and GetValue overwrites it with the DeviceId value.
                    PWDataReader lvalueStream = new PWDataReader(new MemoryStream(Encoding.UTF8.GetBytes(action.Result1)), true);
                    // A blob without DeviceId, or with an id that is not in the index, leaves
                    // catNode null, so the caller gets a null node rather than an exception.
                    if(lvalueStream.GetValue("DeviceId", out ldeviceTypeID, ""))
                    {
                        IDeviceTypeInfoEntry ldeviceTypeEntry = null;
                        m_CCDeviceTypeCol.TryGetValue(ldeviceTypeID, out ldeviceTypeEntry);
                        if (ldeviceTypeEntry != null)
                        {
                            catNode = new clsCatalogueNode(this, ldeviceTypeEntry, ldeviceTypeID, lvalueStream);
                        }
                    }
                    
                }
                catch (Exception excep)
                {
                    IxmeLix5.PWDebug.TraceActionException(this, excep);
                    e = excep;
                }
                // Exactly one completion happens: the caught exception if there was one, otherwise
                // the node, which may be null.
                if (e != null)
                {
                    asyncResult.SetAsCompleted(e, false);
                }
                else
                {
                    asyncResult.SetAsCompleted(catNode, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception excep)
            {
                IxmeLix5.PWDebug.ShowException(excep);
            }
        }

        /// <summary>
        /// The returned IAsyncResult carries a typed catalogue-node result, which
        /// EndCreateCatalogueNodeFromBlob reads back through EndAction.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginCreateCatalogueNodeFromBlob(string data, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(
                new AsyncResult<IQuaneVelCatalogueNode>(callback, state), "", data), ActionCreateCatalogueNodeFromBlob);
        }

        IQuaneVelCatalogueNode IQuaneVelDeviceInt.EndCreateCatalogueNodeFromBlob(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelCatalogueNode>(asyncResult);
        }

        /// <summary>
        /// Worker for BeginCreateNode. Result1 is the parent, Result2 the catalogue node and
        /// Result3 the flag passed as triggersetdeviceaddress.
        /// </summary>
        private void ActionCreateNode(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool> action = (ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool>)state;
                AsyncResult<IQuaneVelProjectNode> asyncResult = (AsyncResult<IQuaneVelProjectNode>)action.AsyncResult;
                Exception e = null;
                bool nodecreated = false;
                // Waits up to CLOCKTIMEOUT for the lock shared by all three creation workers. On
                // timeout it fails with an exception that names the action stored in
                // m_LockedAction by the worker holding the lock.
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // Namen der laufenden Funktion speichern, wird bei einem gesperrter Device-Zugriff 
                    // als Hinweis ausgegeben.
                    m_LockedAction = "Create node";
                    try
                    {
                        // When IsCreateAllowed returns true, the async result is passed to
                        // CreateNode and is not completed in this method. When it returns false,
                        // the result is completed with null below, so a refused creation gives a
                        // null node rather than an error.
                        nodecreated = IsCreateAllowed(action.Result1, action.Result2, null);
                        if (nodecreated == true)
                        {
                            CreateNode(asyncResult, action.Result1, action.Result2, null, null, false, action.Result3, null);
                        }
                    }
                    catch (Exception excep)
                    {
                        e = excep;
                    }
                    // Funktionszugriff wieder freigeben.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    e = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                }
                if (e != null)
                {
                    asyncResult.SetAsCompleted(e, false);
                }
                else if (nodecreated == false)
                {
                    asyncResult.SetAsCompleted(null, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception excep)
            {
                IxmeLix5.PWDebug.ShowException(excep);
            }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateNode(IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, bool triggersetdeviceaddress, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool>(
                new AsyncResult<IQuaneVelProjectNode>(callback, state), "", parent, cataloguenode, triggersetdeviceaddress), ActionCreateNode);
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNode(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }

        /// <summary>
        /// Handlers are added and removed under a lock on this instance, so concurrent
        /// subscriptions to m_CreatedNodeEvent cannot overwrite each other.
        /// </summary>
        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelDeviceInt.CreatedNodeEvent
        {
            add
            {
                lock (this)
                {
                    m_CreatedNodeEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_CreatedNodeEvent -= value;
                }
            }
        }

        /// <summary>
        /// Worker for BeginCreateNodeFromBlob, which recreates a node from saved project data. A
        /// PW4 node record goes through the catalogue lookup and CreateNode; any other record is
        /// handed to CreateChannel.
        /// </summary>
        private void ActionCreateNodeFromBlob(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelPersistentDataItem> action = (ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelPersistentDataItem>)state;
                AsyncResult<IQuaneVelProjectNode> asyncResult = (AsyncResult<IQuaneVelProjectNode>)action.AsyncResult;
                Exception e = null;
                bool nodecreated = false;
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // Namen der laufenden Funktion speichern, wird bei einem gesperrter Device-Zugriff 
                    // als Hinweis ausgegeben.
                    m_LockedAction = "Create node from saved data";
                    try
                    {
                        IQuaneVelPersistentDataItem data = action.Result2;
                        // The record's own value names its type. A non-string value becomes null
                        // and so takes the channel branch.
                        string nodetyp = data.Value as string;

                        if (nodetyp == CNODETYPE_PW4_NODE)
                        {
                            string lprogId      = "";
                            string lcatRootPath = "";
                            string lnodeName    = "";

                            string ldeviceTypeId = ""; // might be not there for older DTMs
                            
                            IQuaneVelPersistentDataItem item;
                            IQuaneVelCatalogueNode lcatNode = null;

                            // A missing item keeps the empty-string default, while an item whose
                            // value is not a string yields null.
                            item = data.GetItem("ProgId");
                            if (item != null)
                            {
                              lprogId = item.Value as string;
                            }

                            item = data.GetItem("DtmRootPath");
                            if (item != null)
                            {
                                lcatRootPath = item.Value as string;
                            }
                            
                            item = data.GetItem(CPROJNODE_PW4_NAME);
                            if (item != null)
                            {
                              lnodeName = item.Value as string;
                            }

                            item = data.GetItem("DtmId");
                            if (item != null)
                              {
                                ldeviceTypeId = item.Value as string;
                              }

                            // Only the node name is required. A record without one is rejected as
                            // an invalid project file before any catalogue search.
                            if (string.IsNullOrEmpty(lnodeName))
                            {
                                throw new QuaneVelExceptionUserMessage(modMessage.GetMessage(m_MainLanguage, enumMessage.InvalidProjectFile));
                            }

                            // order is important!
                            foreach (IQuaneVelCatalogueNode lcatNodeChk in this.SOLRIREL.Catalogue.Collection)
                            {
                                // An entry qualifies when its name matches, or when a non-empty
                                // saved DtmId equals its Id, and in addition its ProgId or root
                                // path matches. The first qualifying entry in catalogue order is
                                // used. Example: saved name Flow with DtmId D; an entry named
                                // FlowX with Id D and the same ProgId qualifies.
                                if (lcatNodeChk.Name == lnodeName || ((ldeviceTypeId != "") && (ldeviceTypeId == lcatNodeChk.Id)))
                                    {
                                    if (lcatNodeChk.ProgId == lprogId || lcatNodeChk.DtmRootPath == lcatRootPath)
                                    {
                                        IQuaneVelCatalogueNode4 lfdt3CatNode = lcatNodeChk as IQuaneVelCatalogueNode4;
                                        // For an FDT3 entry that has an active version, that
                                        // version is used unless ShowAllFDT3DtmVersions is set, in
                                        // which case the entry found is used as it is.
                                        if (ShowAllFDT3DtmVersions == false && lfdt3CatNode != null && lfdt3CatNode.ActiveVersion != null)
                                        {
                                            lcatNode = lfdt3CatNode.ActiveVersion;
                                        }
                                        else
                                        {
                                            lcatNode = lcatNodeChk;
                                        }
                                        break;
                                    }
                                }
                            }
                            Exception exec = null;
                            // No match: the user is shown a message box, and this call waits for
                            // it through the Begin/End pair. A placeholder catalogue node is then
                            // built from the saved name and vendor, so the node is still created.
                            // The DTM-not-available exception is passed to CreateNode in exec
                            // instead of being thrown.
                            if (lcatNode == null)
                            {
                                string imessage = modMessage.GetMessage(m_MainLanguage, enumMessage.CatalogueEntryNotFound, lnodeName);
								System.IAsyncResult ires = m_PWPOUiKernel.BeginShowMessageBox(clsGuid.GetGuid(false), this, imessage,
                                                                                               "QuaneVel", QuaneVelEnumMessageTypes.Ok, null, null);
                                if (ires != null)
                                {
                                  m_PWPOUiKernel.EndShowMessageBox(ires);
                                }

                                // create dummy catalogue node for creation

                                string lvendor = "";
                                item = data.GetItem(CPROJNODE_PW4_VENDOR);
                                if (item != null)
                                {
                                  lvendor = item.Value as string;
                                }
                                lcatNode = new clsCatalogueNode(this, lnodeName, lvendor);
                                exec     = new QuaneVelExceptionDTMNotAvailable(imessage);
                            }
                            // In both branches the async result is handed to the creating call and
                            // nodecreated is set, so this method does not complete the result
                            // itself.
                            CreateNode(asyncResult, action.Result1, lcatNode, null, action.Result2, false, true, exec);
                            nodecreated = true;
                        }
                        else
                        {
                            CreateChannel(asyncResult, action.Result1, null, data);
                            nodecreated = true;
                        }
                    }
                    catch (Exception excep)
                    {
                        e = excep;
                    }
                    // Funktionszugriff wieder freigeben.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    e = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                }
                if (e != null)
                {
                    asyncResult.SetAsCompleted(e, false);
                }
                else if (nodecreated == false)
                {
                    asyncResult.SetAsCompleted(null, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception excep)
            {
                IxmeLix5.PWDebug.ShowException(excep);
            }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateNodeFromBlob(IQuaneVelProjectNode parentnode, IQuaneVelPersistentDataItem data, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelPersistentDataItem>(
                new AsyncResult<IQuaneVelProjectNode>(callback, state), "", parentnode, data), ActionCreateNodeFromBlob);
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNodeFromBlob(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }

        /// <summary>
        /// Worker for BeginCreateNodeFromClipboard. Normal nodes are recreated from the clipboard
        /// node's catalogue object; every other node type is created as a channel.
        /// </summary>
        private void ActionCreateNodeFromClipboard(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelClipboardNode, bool> action = (ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelClipboardNode, bool>)state;
                AsyncResult<IQuaneVelProjectNode> asyncResult = (AsyncResult<IQuaneVelProjectNode>)action.AsyncResult;
                Exception e = null;
                bool nodecreated = false;
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // Namen der laufenden Funktion speichern, wird bei einem gesperrter Device-Zugriff 
                    // als Hinweis ausgegeben.
                    m_LockedAction = "Create node from clipboard";
                    try
                    {
                        IQuaneVelClipboardNode clipnode = action.Result2;
                        if (clipnode.NodeTyp == QuaneVelEnumProjectNodeTyp.NormalNode)
                        {
                            // The rootnode flag from the Begin call goes into the sixth parameter,
                            // whereas BeginCreateNode passes false there and its own flag in the
                            // seventh; here the seventh is always true.
                            CreateNode(asyncResult, action.Result1, clipnode.CatalogueObject, clipnode, null, action.Result3, true, null);
                        }
                        else
                        {
                            CreateChannel(asyncResult, action.Result1, clipnode, null);
                        }
                        // Once CreateNode or CreateChannel returns normally, completing the async
                        // result is left to it.
                        nodecreated = true;
                    }
                    catch (Exception excep)
                    {
                        e = excep;
                    }
                    // Funktionszugriff wieder freigeben.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    e = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                }
                if (e != null)
                {
                    asyncResult.SetAsCompleted(e, false);
                }
                else if (nodecreated == false)
                {
                    asyncResult.SetAsCompleted(null, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception excep)
            {
                IxmeLix5.PWDebug.ShowException(excep);
            }
        }

        /// <summary>
        /// Pairs with EndCreateNodeFromClipboard; the three arguments arrive in the worker as
        /// Result1, Result2 and Result3, in this order.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginCreateNodeFromClipboard(IQuaneVelProjectNode parentnode, IQuaneVelClipboardNode clipnode, bool rootnode, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelClipboardNode, bool>(
                new AsyncResult<IQuaneVelProjectNode>(callback, state), "", parentnode, clipnode, rootnode), ActionCreateNodeFromClipboard);
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNodeFromClipboard(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }
    #endregion Implementation  IQuaneVelDeviceInt


    }
}
