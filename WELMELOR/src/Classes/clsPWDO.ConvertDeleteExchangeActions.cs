/*
 * Provides the asynchronous Begin/End action pairs that turn PW4 node data into persistent project
 * items, delete project nodes, tear down a whole project, exchange a device and search for
 * catalogue nodes. Each Begin method wraps its arguments and a new AsyncResult in an
 * ActionParameterResult object and hands it, with the matching Action method as a WaitCallback, to
 * AsyncResultFactory.StartAction. The End method passes the same IAsyncResult back to
 * AsyncResultFactory to get the typed result. Most Action methods first try to take
 * m_ActionLockObject within CLOCKTIMEOUT and record their name in m_LockedAction, so a second
 * action that cannot get the lock fails with QuaneVelExceptionFunctionAlreadyRunning naming the
 * one already running. They then complete the AsyncResult with either the caught exception or the
 * computed value. The catalogue search takes no lock, and it and the exchange action pass the
 * AsyncResult to a helper action object and leave completion to it once started.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.Persistence;
using OEMFDTContainer.Runtime.Persistence.Version400;
using PWID;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;
using IxmeLix5.Resources;
using OEMFDTContainer;
using Microsoft.Win32;
using WELMELOR.Classes.Helpers;

namespace WELMELOR.Classes
{
    public partial class clsPWDO : clsPWBase,
        IDTMCallbackInterceptor,
        IQuaneVelDevice,
        IQuaneVelDescriptor,
        IQuaneVelDeviceInt,
        IEnvironment,
        IEnvironmentFdt1,
        ILogEventListener,
        IEnvironmentGui
    {
        #region Action interface members

        #region CreateProjectNodeFromPW4

        /// <summary>
        /// Worker for BeginCreatePersistentObjectFromPW4Data. It reads Result1 as the target item,
        /// Result2 as the new DTM id, Result4 as the parent DTM id, Result5 as the parent channel
        /// name, Result6 as child DTM ids and Result7 as the PW4 text. With a target item it writes
        /// DTM table, topology table and user data entries. Without one it writes only
        /// project-level engineering data. On success it completes the AsyncResult with true.
        /// </summary>
        private void ActionCreatePersistentObjectFromPW4Data(object state)
        {
            // Exceptions that escape the inner handling, including any raised while completing the
            // AsyncResult, only reach PWDebug.ShowException and are not passed to the caller.
            try
            {
                PWDebug.TraceIn();

                // get the parameter aufrufen
                ActionParameterResult7<IQuaneVelPersistentDataItem,
                    string, string, string, string, ReadOnlyCollection<string>, string>
                    parameter =
                        (ActionParameterResult7<IQuaneVelPersistentDataItem,
                            string, string, string, string, ReadOnlyCollection<string>, string>)
                        state;

                // exc takes precedence over result when the AsyncResult is completed at the end.
                Exception exc = null;
                // BeginCreatePersistentObjectFromPW4Data always supplies an AsyncResult<bool>, so
                // this cast matches what that Begin method builds.
                AsyncResult<bool> asyncresult = parameter.AsyncResult as AsyncResult<bool>;
                // result becomes true only after the whole body has run without an exception.
                bool result = false;

                // try to enter the action lock mutex
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // init action used span
                    m_LockedAction = "Create node from PW4 data";

                    // The catch below takes every exception, so control always reaches the
                    // Monitor.Exit that follows it.
                    try
                    {

                        // get the persistent data item
                        IQuaneVelPersistentDataItem dataitem = parameter.Result1;

                        // A null data item selects the project-level branch, which records the
                        // child DTM ids as root nodes.
                        if (dataitem != null)
                        {
                            // The PW4 text in Result7 is turned back into UTF-8 bytes so
                            // PWDataReader can read it as a stream.
                            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(parameter.Result7)))
                            {
                                using (PWDataReader pwdatareader = new PWDataReader(ms, true))
                                {
                                    // decode nodedata

                                    // get type
                                    string type = "";
                                    string classname = "";
                                    string name = "";
                                    string tagname = "";
                                    string clsid = "";

                                    // A missing type entry defaults to CNODETYPE_PW4_NODE, so data
                                    // without a type is handled as a node.
                                    pwdatareader.GetValue(CPROJNODE_PW4_TYPE, out type, CNODETYPE_PW4_NODE);

                                    // Normalises the type: any value other than
                                    // CNODETYPE_PW4_NODE, including an empty one, becomes
                                    // CNODETYPE_PW4_CHANNEL, so only these two values flow on.
                                    if (type == CNODETYPE_PW4_NODE)
                                    {
                                        type = CNODETYPE_PW4_NODE;
                                    }
                                    else
                                    {
                                        type = CNODETYPE_PW4_CHANNEL;
                                    }

                                    // get other informations
                                    pwdatareader.GetValue(CPROJNODE_PW4_CLASSNAME, out classname, "");

                                    // read clsid from classname
                                    clsid = Convert.ToString(clsRegistry.GetRegValue(
                                        Registry.ClassesRoot, classname, "Clsid", "", ""));

                                    // If the class name resolves to a CLSID under
                                    // HKEY_CLASSES_ROOT, the version-independent ProgID of that
                                    // CLSID replaces it. For example, a versioned ProgID whose
                                    // CLSID lists a VersionIndependentProgID becomes that shorter
                                    // name. If either lookup returns empty, the class name read
                                    // from the data is kept.
                                    if (!String.IsNullOrEmpty(clsid))
                                    {
                                        string progid = Convert.ToString(clsRegistry.GetRegValue(
                                            Registry.ClassesRoot, @"CLSID\" + clsid, @"VersionIndependentProgID", "", ""));
                                        if (!String.IsNullOrEmpty(progid))
                                        {
                                            classname = progid;
                                        }
                                    }

                                    // name and tagname are used twice: for the catalogue match and
                                    // again in the rewritten user data.
                                    pwdatareader.GetValue(CPROJNODE_PW4_NAME, out name, "");
                                    pwdatareader.GetValue(CPROJNODE_PW4_TAGNAME, out tagname, "");

                                    // create dtmtable only for dtms
                                    if (type == CNODETYPE_PW4_NODE)
                                    {
                                        // Filled from CPROJNODE_PW4_DTM_DATASTREAM below and
                                        // stored unchanged as the DTM instance data.
                                        byte[] pw4_dtm_datastream = null;

                                        // build dtm id
                                        string newid = parameter.Result2;

                                        // Both items are built under m_PersistentDataItem, the
                                        // object's own persistent root, and not under the passed
                                        // data item.
                                        IQuaneVelPersistentDataItem dtmtableitem = null;
                                        IQuaneVelPersistentDataItem dtxinstitem = null;

                                        // create dtm table entry
                                        dtmtableitem = m_PersistentDataItem.GetItem("DTMTable");

                                        // create doesn't exist
                                        if (dtmtableitem == null)
                                        {
                                            // Created on first use, so later calls add their DTM
                                            // entries to the same DTMTable.
                                            dtmtableitem = m_PersistentDataItem
                                                .AddItem<object>("DTMTable", null);
                                        }

                                        // add dtminstance.dat entry
                                        dtxinstitem = dtmtableitem
                                            .AddItem<object>("DTM_" + newid, null);
                                        // The keys are built from the id. For id "7", the tree is
                                        // DTMTable/DTM_7/DTMINSTANCEDATA_DTM_7 with FORMATID,
                                        // DATA_… and DESCRIPTOR_… beneath it.
                                        IQuaneVelPersistentDataItem datain =
                                            dtxinstitem.AddItem<object>(
                                                "DTMINSTANCEDATA_DTM_" + newid, null);

                                        // add dtminstance data
                                        // add format id
                                        datain.AddItem("FORMATID",
                                            "00000000-0000-0000-0000-000000000000");

                                        // add configurationdata
                                        pwdatareader.GetValue(CPROJNODE_PW4_DTM_DATASTREAM, out pw4_dtm_datastream);

                                        // The raw PW4 data stream goes under the DATA_ key. The
                                        // DESCRIPTOR_ key with the same suffix gets an empty
                                        // string.
                                        datain.AddItem(
                                            "DATA_51CEA9DB-B5F5-4BE0-9B38-87E728EF7D88",
                                            pw4_dtm_datastream);
                                        datain.AddItem(
                                            "DESCRIPTOR_51CEA9DB-B5F5-4BE0-9B38-87E728EF7D88",
                                            String.Empty);

                                        // structure engineeringdata
                                        DtmEngineeringData pdto = new DtmEngineeringData();
                                        // Stays null unless a catalogue entry matches both name
                                        // and ProgID.
                                        var ccdto = (clsCatalogueNode)null;

                                        pdto.DtmId = newid;

                                        // find catalog node
                                        foreach (IQuaneVelCatalogueNode node in
                                            m_SOLRIREL.Catalogue.Collection)
                                        {
                                            // Both the node name and the class name (after the
                                            // ProgID lookup) must match, and the first match ends
                                            // the search. If that entry is not a clsCatalogueNode,
                                            // the `as` cast gives null and the empty engineering
                                            // data branch is taken.
                                            if ((node.Name == name) && (node.ProgId == classname))
                                            {
                                                ccdto = node as clsCatalogueNode;
                                                break;
                                            }
                                        }

                                        // With a match, the engineering data carries the catalogue
                                        // type info as both current and original type, the tag as
                                        // XML parameter tag, and one bus address with two empty
                                        // parts. Without a match, ENGINEERINGDATA is an empty
                                        // string.
                                        if (ccdto != null)
                                        {
                                            pdto.DeviceTypeInfo = ccdto.TypeInfoProvider;
                                            pdto.OriginalDeviceTypeInfo = ccdto.TypeInfoProvider;
                                            pdto.XmlParameterTag = tagname;
                                            pdto.BusAddressesFdt1 = new BusAddress[] { new BusAddress("", "") };

                                            // add dtm entry
                                            // engineering data
                                            dtxinstitem.AddItem("ENGINEERINGDATA",
                                                pdto.Serialize());
                                        }
                                        else
                                        {
                                            // add dtm entry
                                            // engineering data
                                            dtxinstitem.AddItem("ENGINEERINGDATA",
                                                String.Empty);
                                        }

                                        // add topology entry
                                        TopologyNodeEngineeringData tpdto =
                                            new TopologyNodeEngineeringData(newid);
                                        // The topology entry is built the same way as the DTM
                                        // table entry: TopologyTable is created on first use and
                                        // gets a TOPOLOGY_<id> child.
                                        IQuaneVelPersistentDataItem tpitem = null;

                                        tpitem = m_PersistentDataItem.GetItem("TopologyTable");

                                        // create doesn't exist
                                        if (tpitem == null)
                                        {
                                            tpitem = m_PersistentDataItem
                                                .AddItem<object>("TopologyTable", null);
                                        }

                                        // add topology item
                                        datain = tpitem.AddItem<object>(
                                            "TOPOLOGY_" + newid, null);

                                        // add topology dto data
                                        tpdto.Type = TopologyNodeType.Device;

                                        // A parent is recorded only when a parent DTM id was
                                        // given, so a top-level DTM gets no parent node.
                                        if (!String.IsNullOrEmpty(parameter.Result4))
                                        {
                                            tpdto.ParentNodes.Add(parameter.Result4);
                                        }

                                        // The parent channel name serves as both the channel id
                                        // and its label.
                                        if (!String.IsNullOrEmpty(parameter.Result5))
                                        {
                                            tpdto.ChannelIDs.Add(parameter.Result5);
                                            tpdto.ChannelLabels.Add(parameter.Result5);
                                        }

                                        // Result6 is enumerated directly, and each child DTM id
                                        // becomes a child node of this topology entry.
                                        foreach (string subcdtmid in parameter.Result6)
                                        {
                                            tpdto.ChildNodes.Add(subcdtmid);
                                        }

                                        // add topologytable entry
                                        // engineeringdata
                                        datain.AddItem("ENGINEERINGDATA",
                                            tpdto.Serialize());
                                    }

                                    #region Fill User Data

                                    // Re-encodes the user data into a new PW stream for the node
                                    // type. Only the fields copied below survive the conversion.
                                    using (MemoryStream outputms = new MemoryStream())
                                    {
                                        using (PWDataWriter pwdatawriter
                                            = new PWDataWriter(outputms, type,
                                                "50"))
                                        {

                                            // creationdate is reused for the change date too. Both
                                            // reads default to DateTime.Now when the entry is
                                            // missing.
                                            DateTime creationdate = DateTime.MinValue;
                                            string data = "";
                                            bool singlechannel = false;
                                            int i = 1;

                                            // get and set new format information
                                            pwdatareader.GetValue(CPROJNODE_PW4_CREATIONDATE, out creationdate, DateTime.Now);
                                            pwdatawriter.AddData(CPROJNODE_PW4_CREATIONDATE, creationdate);

                                            pwdatareader.GetValue(CPROJNODE_PW4_CHANGEDATE, out creationdate, DateTime.Now);
                                            pwdatawriter.AddData(CPROJNODE_PW4_CHANGEDATE, creationdate);

                                            // Nodes carry caption, tag name and address. Channels
                                            // carry name and the single-channel flag instead.
                                            if (type == CNODETYPE_PW4_NODE)
                                            {
                                                pwdatareader.GetValue(CPROJNODE_PW4_CAPTION, out data, "");
                                                pwdatawriter.AddData(CPROJNODE_PW4_CAPTION, data);

                                                // The tag name read earlier is written back instead
                                                // of being read again.
                                                pwdatawriter.AddData(CPROJNODE_PW4_TAGNAME, tagname);

                                                pwdatareader.GetValue(CPROJNODE_PW4_ADDRESS, out data, "");
                                                pwdatawriter.AddData(CPROJNODE_PW4_ADDRESS, data);
                                            }
                                            else
                                            {
                                                pwdatareader.GetValue(CPROJNODE_PW4_NAME, out data, "");
                                                pwdatawriter.AddData(CPROJNODE_PW4_NAME, data);

                                                pwdatareader.GetValue(CPROJNODE_PW4_SINGLECHANNEL, out singlechannel, false);
                                                pwdatawriter.AddData(CPROJNODE_PW4_SINGLECHANNEL, singlechannel);
                                            }

                                            pwdatareader.GetValue(CPROJNODE_PW4_COMMENT, out data, "");
                                            pwdatawriter.AddData(CPROJNODE_PW4_COMMENT, data);


                                            // Copies numbered pairs starting at 1 (DATAID1/DATA1,
                                            // DATAID2/DATA2, …) until the first DATAIDn that is
                                            // empty or missing. With DATAID1, DATAID2 and DATAID4
                                            // present, only the first two pairs are copied. A
                                            // DATAn value is copied even when it is empty.
                                            while (true)
                                            {
                                                pwdatareader.GetValue(CPROJNODE_PW4_DATAID + i.ToString(), out data, "");

                                                if (String.IsNullOrEmpty(data))
                                                {
                                                    break;
                                                }

                                                pwdatawriter.AddData(CPROJNODE_PW4_DATAID + i.ToString(), data);

                                                pwdatareader.GetValue(CPROJNODE_PW4_DATA + i.ToString(), out data, "");
                                                pwdatawriter.AddData(CPROJNODE_PW4_DATA + i.ToString(), data);

                                                i++;
                                            }

                                            // The data item's value becomes the normalised type.
                                            // Node items also get ProgId, an empty DtmRootPath,
                                            // name and vendor as child entries.
                                            dataitem.Value = type;
                                            if (type == CNODETYPE_PW4_NODE)
                                            {
                                                dataitem.AddItem("ProgId", classname);
                                                // don't use root path!
                                                dataitem.AddItem("DtmRootPath", "");
                                                dataitem.AddItem(CPROJNODE_PW4_NAME, name);
                                                pwdatareader.GetValue(CPROJNODE_PW4_VENDOR, out data, "");
                                                dataitem.AddItem(CPROJNODE_PW4_VENDOR, data);
                                            }

                                            // The writer is closed before the bytes of outputms
                                            // are taken. They are then stored as UTF-8 text under
                                            // CPROJNODE_PW4_DATA.
                                            pwdatawriter.Close();
                                            dataitem.AddItem(CPROJNODE_PW4_DATA,
                                                Encoding.UTF8.GetString(outputms.ToArray()));
                                        }
                                    }

                                    #endregion Fill User Data
                                }
                            }
                        }
                        else
                        {
                            // Project-level branch: every child DTM id becomes a root node in the
                            // project's ENGINEERINGDATA.
                            ProjectEngineeringData pedto = new ProjectEngineeringData();

                            foreach (string cdtmid in parameter.Result6)
                            {
                                pedto.RootNodes.Add(cdtmid);
                            }

                            m_PersistentDataItem.AddItem("ENGINEERINGDATA", pedto.Serialize());
                        }


                        // Reached only when no step above threw.
                        result = true;
                    }

                    catch (Exception ex)
                    {
                        exc = ex;
                    }

                    // Runs only on the branch where TryEnter succeeded, which balances that enter.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    // propagate to debug
                    exc = new QuaneVelExceptionFunctionAlreadyRunning(
                        "Function <" + m_LockedAction + "> currently active.");
                }

                // An exception completes the call as failed. Otherwise the bool result is
                // delivered.
                if (exc != null)
                {
                    asyncresult.SetAsCompleted(exc, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Parameter order here must match the Result1…Result7 reads in
        /// ActionCreatePersistentObjectFromPW4Data.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginCreatePersistentObjectFromPW4Data(
            IQuaneVelPersistentDataItem dataitem, string id,
            string parentid, string parentdtmid, string parentchannelname,
            ReadOnlyCollection<string> childrendtmidsstring, string data,
            AsyncCallback callback, object state)
        {
            // create action
            return AsyncResultFactory.StartAction(
                new ActionParameterResult7<IQuaneVelPersistentDataItem, string, string, string, string, ReadOnlyCollection<string>, string>(
                    new AsyncResult<bool>(callback, state), "",
                    dataitem, id, parentid, parentdtmid, parentchannelname, childrendtmidsstring, data),
                new WaitCallback(ActionCreatePersistentObjectFromPW4Data));
        }


        /// <summary>
        /// Passes the IAsyncResult from the Begin call to AsyncResultFactory.EndActionBool to get
        /// the bool outcome.
        /// </summary>
        bool IQuaneVelDeviceInt.EndCreatePersistentObjectFromPW4Data(
            IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion CreateProjectNodeFromPW4

        #region DeleteNode

        /// <summary>
        /// Removes one project node and returns whether it was deleted. For a clsProjectNode it
        /// prepares the node, detaches its DTM from the topology, removes or disposes the DTM,
        /// disposes its FDT container and deletes its channel children. For a channel it only
        /// prepares. In both cases DeleteNode follows when all steps reported success.
        /// </summary>
        private bool InternalDeleteNode(IQuaneVelProjectNode node, bool deletepermanent)
        {
            bool retval = false;

            // These fields show an ongoing topology removal and the id being removed for the whole
            // call. The finally block clears them on success, failure and exception.
            m_TopologyRemoveActive = true;

            m_RemoveId = node.Id;

            try
            {
                if (node is clsProjectNode)
                {
                    clsProjectNode pn = node as clsProjectNode;

                    // If preparation fails, nothing else is done: no topology change, no child
                    // deletion, no DeleteNode call, and false is returned.
                    retval = pn.PrepareDeleteNode();

                    // A node without a DTMListItem skips topology and DTM removal but still has
                    // its channels and itself deleted.
                    if (retval && pn.DTMListItem != null)
                    {
                        // A node without a parent is removed from the topology with a null parent
                        // id.
                        IQuaneVelProjectNode parent = GetParentNode(node);

                        string parentid = null;

                        if (parent != null)
                        {
                            parentid = parent.Id;
                        }

                        try
                        {
                            // A failed topology removal is reported through the ErrorHandler and
                            // sets retval to false. The DTM, the channels and the node itself are
                            // then left in place.
                            m_CCFrameProject.Topology.RemoveDTM(node.Id, parentid, deletepermanent, true);
                        }
                        catch (Exception ex)
                        {
                            m_SOLRIREL.ErrorHandler.BeginAdd(clsGuid.GetGuid(false), this,
                                modMessage.GetMessage(m_MainLanguage, enumMessage.DeleteDtmFailed, ex.Message), null, null);
                            retval = false;
                        }

                        if (retval)
                        {
                            try
                            {
                                // deletepermanent chooses between RemoveDTM and DisposeDTM. The
                                // first attempt passes false as the second argument.
                                if (deletepermanent)
                                {
                                    m_CCFrameProject.DTMs.RemoveDTM(node.Id, false);
                                }
                                else
                                {
                                    m_CCFrameProject.DTMs.DisposeDTM(node.Id, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // After a first failure the same call is retried with true. If the
                                // retry also fails it is only logged, retval stays true, and the
                                // deletion continues.
                                m_SOLRIREL.Log.BeginAdd(clsGuid.GetGuid(false), this, null, QuaneVelEnumLogTyp.Failure, "Remove dtm failed, remove dtm will be forced (Error=" + ex.Message + ")", null, null);

                                try
                                {
                                    if (deletepermanent)
                                    {
                                        m_CCFrameProject.DTMs.RemoveDTM(node.Id, true);
                                    }
                                    else
                                    {
                                        m_CCFrameProject.DTMs.DisposeDTM(node.Id, true);
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    m_SOLRIREL.Log.BeginAdd(clsGuid.GetGuid(false), this, null, QuaneVelEnumLogTyp.Failure, "Force Remove dtm failed (Error=" + ex2.Message + ")", null, null);
                                }
                            }

                            // The container list is locked while the node's FDT container is
                            // disposed and its entry removed. A node with no entry is skipped.
                            lock (m_FDTContainerList)
                            {
                                if (m_FDTContainerList.ContainsKey(node.Id))
                                {
                                    m_FDTContainerList[node.Id].Dispose();
                                    m_FDTContainerList.Remove(node.Id);
                                }
                            }
                        }
                    }

                    // delete channels only if dtm is ok
                    if (retval)
                    {
                        // Only clsProjectNodeChannel children are deleted. Each is prepared, the
                        // result of that preparation is not checked, and then DeleteNode is
                        // called.
                        foreach (IQuaneVelProjectNode subnode in node.Children)
                        {
                            if (subnode is clsProjectNodeChannel)
                            {
                                ((clsProjectNodeChannel)subnode).PrepareDeleteNode();
                                DeleteNode(subnode, null);
                            }
                        }
                    }
                }
                else
                {
                    // Any node that is not a clsProjectNode is cast to clsProjectNodeChannel.
                    // Another node kind throws InvalidCastException, which the catch rethrows
                    // after the finally clears the flags.
                    retval = ((clsProjectNodeChannel)node).PrepareDeleteNode();
                }

                // DeleteNode for the node itself runs only after its DTM and channels have been
                // handled successfully.
                if (retval)
                {
                    DeleteNode(node, null);
                }

                return retval;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Cleared whatever the outcome, so a failed delete does not leave the remove flags
                // set.
                m_RemoveId = "";
                m_TopologyRemoveActive = false;
            }
        }

        /// <summary>
        /// Worker for BeginDeleteNode. Under the action lock it deletes the given node. If that
        /// succeeds and a protocol-converter ancestor was found, it deletes that ancestor as well.
        /// It completes the AsyncResult with the first node's result or the exception.
        /// </summary>
        private void ActionDeleteNode(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult2<IQuaneVelProjectNode, bool> parameter =
                    (ActionParameterResult2<IQuaneVelProjectNode, bool>)state;
                Exception exc = null;
                AsyncResult<bool> asyncresult = parameter.AsyncResult as AsyncResult<bool>;
                bool result = false;

                // try to enter the action lock mutex
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // init action used span
                    m_LockedAction = "Delete Node";

                    try
                    {
                        IQuaneVelProjectNode node = parameter.Result1;
                        bool deletepermanent = parameter.Result2;

                        IQuaneVelProjectNode2 potentialParentGateway = null;
                        // Looks two levels up, or one where the parent has no parent of its own.
                        // The node found is kept only if it is a DTM protocol converter.
                        if (null != node.Parents && node.Parents.Count > 0)
                        {
                            // Only Parents[0] is followed at each level. For a node N with parent
                            // P and grandparent G, the candidate is G. If P has no parents, the
                            // candidate is P. A parent or grandparent that is not an
                            // IQuaneVelProjectNode2 leaves no candidate.
                            potentialParentGateway = node.Parents[0] as IQuaneVelProjectNode2;
                            if (potentialParentGateway != null &&
                                null != potentialParentGateway.Parents &&
                                potentialParentGateway.Parents.Count > 0)
                            {
                                // if the parent is a driver with new semantics check if it is an PC within
                                potentialParentGateway = potentialParentGateway.Parents[0] as
                                    IQuaneVelProjectNode2;
                            }
                            // A candidate that is not a DTM protocol converter is discarded, so
                            // only converters are deleted along with the node.
                            if (potentialParentGateway != null && !potentialParentGateway.IsDtmProtocolConverter)
                            {
                                potentialParentGateway = null;
                            }
                        }

                        // perform action
                        result = InternalDeleteNode(node, deletepermanent);
                        // The converter is removed only after the node itself was deleted. Its own
                        // delete result does not change the reported result.
                        if (result && potentialParentGateway != null)
                        {
                            // we also want to remove the driver by whom the PC belonged to
                            InternalDeleteNode(potentialParentGateway, deletepermanent);
                        }
                    }

                    catch (Exception ex)
                    {
                        // Exceptions from either InternalDeleteNode call end up here and are
                        // returned through the AsyncResult.
                        exc = ex;
                    }

                    // The lock is held across both deletions, so no other locked action can run
                    // between them.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    // propagate to debug
                    exc = new QuaneVelExceptionFunctionAlreadyRunning(
                        "Function <" + m_LockedAction + "> currently active.");
                }

                // An exception wins over a result computed before it.
                if (exc != null)
                {
                    asyncresult.SetAsCompleted(exc, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the node and deletepermanent as Result1 and Result2 for ActionDeleteNode.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginDeleteNode(IQuaneVelProjectNode node, bool deletepermanent,
            AsyncCallback callback, object state)
        {
            // create action
            return AsyncResultFactory.StartAction(
                new ActionParameterResult2<IQuaneVelProjectNode, bool>(
                    new AsyncResult<bool>(callback, state), "", node, deletepermanent),
                new WaitCallback(ActionDeleteNode));
        }

        /// <summary>
        /// Passes the IAsyncResult from BeginDeleteNode to AsyncResultFactory.EndActionBool.
        /// </summary>
        bool IQuaneVelDeviceInt.EndDeleteNode(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Explicit event accessors that lock on this instance while combining or removing handlers
        /// on m_DeletedNodeEvent.
        /// </summary>
        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelDeviceInt.DeletedNodeEvent
        {
            add
            {
                lock (this)
                {
                    m_DeletedNodeEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_DeletedNodeEvent -= value;
                }
            }
        }

        #endregion DeleteNode

        #region Project

        /// <summary>
        /// Worker for BeginDestroyProject. It prepares all project nodes for deletion and asks the
        /// frame project to dispose itself, passing Result1 as the force flag. It then deletes
        /// every node whose DTM is no longer listed and cancels the deletion of nodes whose DTM is
        /// still present. m_DestroyProjectActive is set while this runs.
        /// </summary>
        private void ActionDestroyProject(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult1<bool> parameter =
                    (ActionParameterResult1<bool>)state;

                Exception exc = null;
                AsyncResult<bool> asyncresult = parameter.AsyncResult as AsyncResult<bool>;
                bool result = false;

                // try to enter the action lock mutex
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // init action used span
                    m_LockedAction = "Destroy project";

                    try
                    {
                        // Nodes are collected from the last index to the first. A project with
                        // entries at 0, 1 and 2 gives the list [2, 1, 0], and entries that are not
                        // clsProjectNode are left out.
                        List<clsProjectNode> deletenodes = new List<clsProjectNode>();

                        m_DestroyProjectActive = true;

                        try
                        {
                            // create list of nodes to delete from container
                            for (int i = m_SOLRIREL.Project.Collection.Count - 1; i >= 0; i--)
                            {
                                clsProjectNode node = m_SOLRIREL.Project.Collection[i] as clsProjectNode;
                                if (node != null)
                                {
                                    deletenodes.Add(node);
                                }
                            }

                            // prepare to remove nodes
                            foreach (clsProjectNode node in deletenodes)
                            {
                                // If one preparation throws, the rest are not prepared. The error
                                // is only shown through PWDebug.ShowData and the destroy
                                // continues.
                                node.PrepareDeleteNode();
                            }
                        }
                        catch (Exception ex)
                        {
                            PWDebug.ShowData(this, 1, "Error on preparing removing project nodes: " + ex.Message);
                        }

                        // close ccframeproject
                        if (m_CCFrameProject != null)
                        {
#pragma warning disable 612
                            try
                            {
                                // Result1 is the force flag passed to BeginDestroyProject. A throw
                                // here records exc and leaves result false, but the node cleanup
                                // below still runs.
                                m_CCFrameProject.DisposeRequest(parameter.Result1);
                                result = true;
                            }
                            catch (Exception ex)
                            {
                                exc = ex;
                            }
#pragma warning restore 612
                        }
                        else
                        {
                            // With no frame project there is nothing to dispose, which counts as
                            // success.
                            result = true;
                        }


                        // problem: m_CCFrameProject can be null because of too old installation
                        try
                        {
                            // Nodes whose DTM the frame project still holds after the dispose
                            // request keep their place through CancelDeleteNode. All others are
                            // deleted, channels first.
                            foreach (clsProjectNode node in deletenodes)
                            {
                                // problem: m_CCFrameProject can be null because of too old installation
                                if (m_CCFrameProject != null && m_CCFrameProject.DTMs != null && m_CCFrameProject.DTMs.Contains(node.Id))
                                {
                                    node.CancelDeleteNode();
                                }
                                else
                                {
                                    // delete channels first
                                    ReadOnlyCollection <IQuaneVelProjectNode> childnodes = node.Children;
                                    // Every child is cast to clsProjectNodeChannel. Any other
                                    // child type throws, and the catch below stops the cleanup of
                                    // the remaining nodes.
                                    if (childnodes != null)
                                    {
                                        foreach (IQuaneVelProjectNode childnode in childnodes)
                                        {
                                            ((clsProjectNodeChannel)childnode).PrepareDeleteNode();
                                            DeleteNode(childnode, null);
                                        }
                                    }

                                    DeleteNode(node, null);
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            PWDebug.ShowData(this, 1, "Error on removing project nodes: " + ex.Message);
                        }
                      
                    }

                    catch (Exception ex)
                    {
                        exc = ex;
                    }
                    finally
                    {
                        // The destroy flag is cleared even on an exception. The lock is released
                        // only after this finally has run.
                        m_DestroyProjectActive = false;
                    }

                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    // propagate to debug
                    exc = new QuaneVelExceptionFunctionAlreadyRunning(
                        "Function <" + m_LockedAction + "> currently active.");
                }

                if (exc != null)
                {
                    asyncresult.SetAsCompleted(exc, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// force becomes Result1, which ActionDestroyProject passes to DisposeRequest.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginDestroyProject(bool force, AsyncCallback callback, object state)
        {
            // create action
            return AsyncResultFactory.StartAction(
                new ActionParameterResult1<bool>(
                    new AsyncResult<bool>(callback, state), "", force),
                new WaitCallback(ActionDestroyProject));
        }

        /// <summary>
        /// Passes the IAsyncResult from BeginDestroyProject to AsyncResultFactory.EndActionBool.
        /// </summary>
        bool IQuaneVelDeviceInt.EndDestroyProject(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion Project


        #region ExchangeDevice

        /// <summary>
        /// Worker for BeginExchangeProjectNode. Under the action lock it builds a
        /// clsActionExchangeDevice from the project node and the catalogue node and gives it the
        /// AsyncResult. If the start succeeds, this method leaves completion to whatever holds that
        /// AsyncResult.
        /// </summary>
        private void ActionExchangeProjectNode(object state)
        {
            try
            {
                PWDebug.TraceIn();

                // started stays false unless StartAction reports success, and it decides whether
                // this method completes the result itself.
                bool started = false;

                ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelCatalogueNode> parameter =
                    (ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelCatalogueNode>)state;

                AsyncResult<IQuaneVelProjectNode> asyncresult = parameter.AsyncResult as 
                    AsyncResult<IQuaneVelProjectNode>;
                Exception exc = null;

                // try to enter the action lock mutex
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT) == true)
                {
                    // init action used span
                    m_LockedAction = "Exchange project node";

                    try
                    {
                        // start call sequence - SUSPEND BO undo
                        clsActionExchangeDevice aed = new clsActionExchangeDevice(
                            this.PWPOUiKernel, this,
                            parameter.Result1, parameter.Result2,
                            asyncresult);

                        // A start that returns false means the action object is disposed here and
                        // the call completes with a null node.
                        started = aed.StartAction();
                        if (!started)
                        {
                            // remove and forget event
                            aed.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        exc = ex;
                    }

                    // The lock is released once StartAction returns, whatever it returned.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    // propagate to debug
                    exc = new QuaneVelExceptionFunctionAlreadyRunning(
                        "Function <" + m_LockedAction + "> currently active.");
                }

                // An exception takes precedence; a start that returns false yields a null node.
                if (exc != null)
                {
                    asyncresult.SetAsCompleted(exc, false);
                }
                else if (!started)
                {
                    asyncresult.SetAsCompleted((IQuaneVelProjectNode)null, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the project node and the catalogue node as Result1 and Result2 for
        /// ActionExchangeProjectNode.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginExchangeProjectNode(IQuaneVelProjectNode prjnod, IQuaneVelCatalogueNode cataloguenod,
            AsyncCallback callback, object state)
        {
            // create action
            return AsyncResultFactory.StartAction(
                new ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelCatalogueNode>(
                    new AsyncResult<IQuaneVelProjectNode>(callback, state), "", prjnod, cataloguenod),
                new WaitCallback(ActionExchangeProjectNode));
        }

        /// <summary>
        /// Passes the IAsyncResult from BeginExchangeProjectNode to AsyncResultFactory.EndAction to
        /// get the exchanged node, or null when the start failed.
        /// </summary>
        IQuaneVelProjectNode IQuaneVelDeviceInt.EndExchangeProjectNode(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }

        #endregion ExchangeDevice


        #region GetCatalogNodes

        /// <summary>
        /// Worker for BeginGetCatalogueNodes. Unlike the other actions it does not take the action
        /// lock. It moves the existing Icons folder aside and starts a clsActionGetCatalogNodes
        /// with the cancellation token and a localised search text, leaving completion of the
        /// AsyncResult to that object.
        /// </summary>
        private void ActionGetCatalogueNodes(object state)
        {
            try
            {
                PWDebug.TraceIn();

                // Set to true only after StartAction returns without throwing.
                bool started = false;

                ActionParameterResult1<System.Threading.CancellationToken> parameter =
                    (ActionParameterResult1<System.Threading.CancellationToken>)state;

                AsyncResult<ReadOnlyCollection<IQuaneVelCatalogueNode>> asyncresult = 
                    parameter.AsyncResult as
                        AsyncResult<ReadOnlyCollection<IQuaneVelCatalogueNode>>;

                Exception exc = null;

                try
                {
                    // For a settings path S, the folder S\Icons is moved to S\Icons.SAV.
                    var iconpath = Path.Combine(m_PWPOUiKernel.SystemInformation.CommonAppSettingsPath, "Icons");

                    if (Directory.Exists(iconpath))
                    {
                        string newiconpath = iconpath + ".SAV";
                        if (Directory.Exists(newiconpath))
                        {
                            // Any older backup is deleted recursively first, because
                            // Directory.Move throws if the target directory already exists.
                            Directory.Delete(newiconpath, true);
                        }
                        Directory.Move(iconpath, newiconpath);
                    }

                    // The third argument is the localised progress text looked up in
                    // m_MainLanguage for "clsPWDO"/"Search".
                    clsActionGetCatalogNodes agn = new clsActionGetCatalogNodes(this,
                        asyncresult, parameter.Result1, m_MainLanguage.GetString("clsPWDO", "Search", "Suche FDT DTMs ..."));
                    agn.StartAction();
                    started = true;
                }
                catch (Exception ex)
                {
                    exc = ex;
                }

                if (exc != null)
                {
                    asyncresult.SetAsCompleted(exc, false);
                }
                else if (!started)
                {
                    asyncresult.SetAsCompleted((ReadOnlyCollection<IQuaneVelCatalogueNode>)null, false);
                }

                PWDebug.TraceOut();
            }

            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the cancellation token as Result1 with an AsyncResult typed for a read-only
        /// collection of catalogue nodes.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginGetCatalogueNodes(System.Threading.CancellationToken canceltoken,
            AsyncCallback callback, object state)
        {
            // create action
            return AsyncResultFactory.StartAction(
                new ActionParameterResult1<System.Threading.CancellationToken>(
                    new AsyncResult<ReadOnlyCollection<IQuaneVelCatalogueNode>>(callback, state), 
                    "", canceltoken),
                new WaitCallback(ActionGetCatalogueNodes));
        }

        /// <summary>
        /// Passes the IAsyncResult from BeginGetCatalogueNodes to AsyncResultFactory.EndAction to
        /// get the catalogue node collection.
        /// </summary>
        ReadOnlyCollection<IQuaneVelCatalogueNode> IQuaneVelDeviceInt.EndGetCatalogueNodes(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<ReadOnlyCollection<IQuaneVelCatalogueNode>>(asyncResult);
        }

        #endregion GetCatalogNodes


        #endregion Action interface members
    }

}
