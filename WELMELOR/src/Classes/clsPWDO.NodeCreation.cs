/*
 * Creates, registers and removes project tree nodes for device DTMs and their communication
 * channels, and raises created, deleted and moved events for listeners. CreateNode is the entry
 * point. It picks a channel when the parent is a host, inserts a protocol converter node between
 * parent and device when one is needed, and then calls CreateNodeInternal. CreateNodeInternal adds
 * the DTM to the frame project's DTM list, either fresh or rebuilt from clipboard data, registers
 * it in the topology, builds the project node and its channel children, and undoes these steps on
 * failure. The methods share m_DialogTriggerCount, which is snapshotted to detect a cancelled
 * dialog; m_CurrentCreationParent, which holds the parent id during a creation; and
 * m_TopologyAddActive, which is set around the topology add. Failures become a load exception that
 * is either attached to the created node or thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;

using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;

using WELMELOR.Classes.Helpers;

using PWID;
using PWID.Classes;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

using IxmeLix5;
using modlang = IxmeLix5.enumLanguageForms;

using OEMFDTContainer.Runtime.Callbacks;

namespace WELMELOR.Classes
{
    /// <summary>
    /// </summary>
    public partial class clsPWDO : clsPWBase, IDTMCallbackInterceptor, IQuaneVelDevice, IQuaneVelDescriptor, IQuaneVelDeviceInt, IEnvironment, IEnvironmentFdt1, ILogEventListener, IEnvironmentGui
    {
        #region events ...

        /// <summary>
        /// Copies the handler field to a local before the null check, so an unsubscribe between
        /// check and call cannot leave a null delegate to invoke. Exceptions from any handler are
        /// passed to PWDebug.ShowException and not rethrown, so a failing listener never aborts the
        /// node creation that raised the event.
        /// </summary>
        internal void OnCreatedNode(IQuaneVelProjectNode node)
        {
            try
            {
                PWDebug.TraceIn();

                EventHandler<QuaneVelEventProjectNodeArgs> newEvent = m_CreatedNodeEvent;
                if (newEvent != null)
                {
                    newEvent(this, new QuaneVelEventProjectNodeArgs(node));
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }


        /// <summary>
        /// Same pattern for the deleted event. DeleteNode calls this before disposing the node, so
        /// handlers still receive a node that has not been disposed yet.
        /// </summary>
        private void OnDeleteNode(IQuaneVelProjectNode node)
        {
            try
            {
                PWDebug.TraceIn();

                EventHandler<QuaneVelEventProjectNodeArgs> newEvent = m_DeletedNodeEvent;
                if (newEvent != null)
                {
                    newEvent(this, new QuaneVelEventProjectNodeArgs(node));
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }


        /// <summary>
        /// Raises the moved event with the node and both its old and new parent; the three leading
        /// constructor arguments are always the fixed values "", true and null.
        /// </summary>
        private void OnMoveNode(IQuaneVelProjectNode node, IQuaneVelProjectNode oldparentnode, IQuaneVelProjectNode newparentnode)
        {
            try
            {
                PWDebug.TraceIn();

                EventHandler<QuaneVelEventActionMoveProjectNodeArgs> newEvent = m_MovedNodeEvent;
                if (newEvent != null)
                {
                    newEvent(this, new QuaneVelEventActionMoveProjectNodeArgs("", true, null, node, oldparentnode, newparentnode));
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        #endregion


        /// <summary>
        /// Keeps the counter in the range 0 to 999 by wrapping to 0 at 1000; for example 999
        /// becomes 0 on the next call. CreateNode and CreateNodeInternal snapshot this value before
        /// working and compare it afterwards; a changed value with no node created is reported as a
        /// user cancel.
        /// </summary>
        private void TriggerDialogTriggerCount()
        {
            m_DialogTriggerCount++;
            if (m_DialogTriggerCount >= 1000)
            {
                m_DialogTriggerCount = 0;
            }
        }


        /// <summary>
        /// Null uses the language already selected. Labels are reloaded from the WELMELOR
        /// resources, falling back to their default text.
        /// </summary>
        public void SetLanguage(int? languageid)
        {
            // Resource section used for every label lookup below.
            string lres = "WELMELOR";

            if (!languageid.HasValue)
            {
                // With no LCID given, the current selection is applied again, which reloads labels
                // and culture without changing the language.
                languageid = m_MainLanguage.SelectedLCID;
            }

            // MainLanguage ...
            m_MainLanguage.SetLanguageLcid(languageid.Value, false);
            // Both language objects are switched before the label loop, because GetString reads
            // from m_MainLanguage and would otherwise still return the old language.
            m_PWLanguage.SetLanguageLCID(languageid.Value);

            // my dyn labels ...
            foreach (clsLabel label in m_LabelCol.Values)
            {
                // Every registered label is replaced, so labels that were already shown must be
                // read again by their owners to show the new text.
                label.Label = m_MainLanguage.GetString(lres, label.Key, label.DefaultLabel);
            }


            // The culture is only pushed into the frame project when one exists; the labels above
            // are switched either way.
            if (m_CCFrameProject != null)
            {
                try
                {
                    // The CultureInfo is built from the LCID. A DTM that cannot take the language
                    // throws DTMLanguageNotSupportedException, which is swallowed, so the
                    // application language still changes.
                    m_CCFrameProject.ChangeCulture(new System.Globalization.CultureInfo(languageid.Value));
                }
                catch (DTMLanguageNotSupportedException)
                {
                    // not supported by DTM's + Device ...
                }
            }
        }

        #region private helpers ...

        /// <summary>
        /// gibt vom übergebenen node den Parent zurück solange bis es einer ist, dessen Parent kein virtueller ist
        /// virtuelle Knoten können diese Bedingung nicht erfüllen
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private IQuaneVelProjectNode GetParentNode(IQuaneVelProjectNode node)
        {
            // Follows only the first parent at each level and skips virtual nodes until it reaches
            // a node that is not virtual. Example: device under virtual under host returns the
            // host. It returns null when the chain ends first, that is, at top level or when every
            // ancestor is virtual.
            IQuaneVelProjectNode parent = null;

            ReadOnlyCollection<IQuaneVelProjectNode> lstParents = node.Parents;
            IQuaneVelProjectNode curParent;
            while (lstParents.Count > 0)
            {
                // Any further parents in the collection are ignored.
                curParent = lstParents[0];
                if(curParent.NodeTyp == PWID.Enumerations.QuaneVelEnumProjectNodeTyp.VIRTUAL)
                {
                    lstParents = curParent.Parents;
                    continue;
                }
                parent = curParent;
                break;
            }

            return parent;
        }

        private bool IsCreateAllowed(IQuaneVelProjectNode parent, IQuaneVelCatalogueNode catnode, IQuaneVelClipboardNode clipnode)
        {
            // The clipboard node takes precedence: its catalogue object replaces the catnode
            // argument. With both null, creation is refused.
            bool create = false;

            if (clipnode != null)
            {
                catnode = clipnode.CatalogueObject;
                create = true;
            }
            else if (catnode != null)
            {
                create = true;
            }

            // A top-level node is allowed only if its catalogue entry requires no protocol. Under
            // a parent, one required protocol id must equal one protocol id the parent supports.
            // Example: requires {A, B}, parent supports {B}, allowed.
            if (create)
            {
                // Check RequiredProtocols
                if (parent == null)
                {
                    // top level
                    if (catnode.RequiredProtocols.Count > 0)
                    {
                        create = false;
                    }
                }
                else
                {
                    // Under a parent the default flips to refused, so an empty required list finds
                    // no match and falls through to the converter check.
                    create = false;
                    foreach (QuaneVelProtocol protoreq in catnode.RequiredProtocols)
                    {
                        foreach (QuaneVelProtocol protosr in parent.CatalogueObject.SupportedProtocols)
                        {
                            if (protosr.Id == protoreq.Id)
                            {
                                create = true;
                                break;
                            }
                        }
                        if (create)
                        {
                            break;
                        }
                    }
                }


                // As a last resort, creation is allowed when FrameProtocolConverter reports that a
                // converter can bridge the parent and the new node; a top-level node never gets
                // this fallback.
                if (!create && (parent != null))
                {
                    create = FrameProtocolConverter.IsSupportedProtocol(parent.CatalogueObject, catnode);
                }

            }

            return create;
        }



        /// <summary>
        /// Builds a channel node under the parent that carries the parent's supported protocols.
        /// The channel name comes from the clipboard node's DeviceName, otherwise it stays empty.
        /// The parent is cast to IQuaneVelProjectNodeInt without a null check, so the parent must
        /// implement it. The created event is raised and the async result completes with the
        /// channel.
        /// </summary>
        private void CreateChannel(AsyncResult<IQuaneVelProjectNode> result, IQuaneVelProjectNode parentprojnod, IQuaneVelClipboardNode clipnode, IQuaneVelPersistentDataItem persistentdata)
        {
            IQuaneVelProjectNode retval = null;
            IQuaneVelProjectNodeInt projNodeInt2 = parentprojnod as IQuaneVelProjectNodeInt;
            IAsyncResult asyncResult;
            string channelname = "";
            if (clipnode != null)
            {
                // undokumentiert in PW6
                channelname = clipnode.DeviceName;
            }

            retval = new clsProjectNodeChannel(parentprojnod as clsProjectNode, this, channelname, parentprojnod.CatalogueObject.SupportedProtocols, false, false, persistentdata);

            asyncResult = projNodeInt2.BeginOnAddChild(retval, null, null);
            // BeginOnAddChild may return null; EndOnAddChild is called only when there is a result
            // to wait on.
            if (asyncResult != null)
            {
                projNodeInt2.EndOnAddChild(asyncResult);
            }
            OnCreatedNode(retval);

            result.SetAsCompleted(retval, false);
        }


        /// <summary>
        /// Returns the new node, or null only when nothing failed and no dialog ran. It throws the
        /// load exception when no node could be built, and it throws QuaneVelExceptionUserCancel
        /// when no node exists but a dialog was triggered meanwhile. Exceptions from SelectChannel
        /// are not caught here and pass straight to the caller.
        /// </summary>
        private IQuaneVelProjectNode CreateNodeInternal(IQuaneVelProjectNode parentprojnod, IQuaneVelCatalogueNode cataloguenode, IQuaneVelClipboardNode clipnode, bool clipboardrootnode, bool triggersetdeviceaddress = true, Exception loadexception = null)
        {
            IQuaneVelProjectNode retval = null;

            PWDebug.TraceIn();

            try
            {
                clsCatalogueNode mycataloguenode = cataloguenode as clsCatalogueNode;
                // Snapshot for the user-cancel check at the end.
                int curTriggerCount = m_DialogTriggerCount;

                // Catalogue nodes that are not clsCatalogueNode skip all creation work and reach
                // only the load-exception and cancel checks.
                if (mycataloguenode != null)
                {
                    bool errorcreating = true;

                    IDTMListItem dtmitem = null;

                    // The provider's runtime type decides which FDT generation path restores
                    // clipboard data below.
                    ITypeInfoProvider prov = m_CCRuntimeFrame.RuntimeFactory.CreateTypeInfoProvider(mycataloguenode.DeviceInfoEntry);

                    // Records the parent id while the DTM is created. For a virtual parent it
                    // records the id of that node's first parent; a null parent leaves the field
                    // unchanged. The finally block always resets it to "".
                    if (parentprojnod != null)
                    {
                        if (parentprojnod.NodeTyp == PWID.Enumerations.QuaneVelEnumProjectNodeTyp.VIRTUAL)
                        {
                            ReadOnlyCollection<IQuaneVelProjectNode> parentCol = parentprojnod.Parents;
                            if ((parentCol != null) && (parentCol.Count > 0))
                            {
                                m_CurrentCreationParent = parentCol[0].Id;
                            }
                        }
                        else
                        {
                            m_CurrentCreationParent = parentprojnod.Id;
                        }
                    }

                    // Clipboard restore: the DTM's stored data sits under "DTM_" plus the
                    // clipboard id, then under "DTMINSTANCEDATA_DTM_" plus the id. For example id
                    // 7 gives DTM_7 and then DTMINSTANCEDATA_DTM_7. Each FDT generation reads a
                    // different layout beneath that.
                    if (clipnode != null)
                    {
                        if (prov is ITypeInfoProviderFdt1)
                        {
                            try
                            {
                                IQuaneVelPersistentDataItem dtmitemdata = clipnode.PersistentData.GetItem("DTM_" + clipnode.Id);
                                if (dtmitemdata != null)
                                {
                                    IQuaneVelPersistentDataItem instdata = dtmitemdata.GetItem("DTMINSTANCEDATA_DTM_" + clipnode.Id);
                                    if (instdata != null)
                                    {
                                        // The FDT1 layout stores a single byte array under one
                                        // fixed item name.
                                        IQuaneVelPersistentDataItem item = instdata.GetItem("DATA_51CEA9DB-B5F5-4BE0-9B38-87E728EF7D88");
                                        if (item != null)
                                        {
                                            byte[] data = item.Value as byte[];
                                            if (data != null)
                                            {
                                                dtmitem = ((IDtmListFdt1)m_CCFrameProject.DTMs).AddDtmWithData((ITypeInfoProviderFdt1)prov, data);
                                            }
                                        }
                                    }
                                }

                                // Any missing level leaves dtmitem null, which is logged and
                                // recorded. A load exception passed in by the caller, or one
                                // recorded earlier, is never overwritten.
                                if (dtmitem == null)
                                {
                                    PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "Cliboard AddItem failed: Invalid persistent data");
                                    if (loadexception == null)
                                    {
                                        loadexception = new QuaneVelExceptionInternalError("Cliboard AddItem failed: Invalid persistent data");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "IFrameProject->AddDTM failed: " + ex.Message);
                                if (loadexception == null)
                                {
                                    loadexception = new QuaneVelExceptionInternalError("IFrameProject->AddDTM failed: " + ex.Message, ex);
                                }
                            }

                        }
                        else if (prov is ITypeInfoProviderFdt2)
                        {
                            // The FDT2 layout holds a FORMATID string plus pairs of DATA_ and
                            // DESCRIPTOR_ items. A FORMATID value that is not a GUID string makes
                            // new Guid throw, which lands in the catch below.
                            try
                            {
                                IQuaneVelPersistentDataItem dtmitemdata = clipnode.PersistentData.GetItem("DTM_" + clipnode.Id);
                                if (dtmitemdata != null)
                                {
                                    IQuaneVelPersistentDataItem instdata = dtmitemdata.GetItem("DTMINSTANCEDATA_DTM_" + clipnode.Id);
                                    if (instdata != null)
                                    {
                                        IQuaneVelPersistentDataItem item = instdata.GetItem("FORMATID");
                                        if (item != null)
                                        {
                                            Guid formatid = new Guid(item.Value as string);
                                            List<DataSubsetProvider> lstDataSubsets = new List<DataSubsetProvider>();
                                            foreach (IQuaneVelPersistentDataItem childitem in instdata.Items)
                                            {
                                                // Each DATA_key item is paired with DESCRIPTOR_key;
                                                // for example DATA_Param and DESCRIPTOR_Param give a
                                                // subset with key "Param". A data item without a
                                                // descriptor is skipped.
                                                if (childitem.Name.StartsWith("DATA_"))
                                                {
                                                    string key = childitem.Name.Substring(5);// "DATA_".Length
                                                    IQuaneVelPersistentDataItem subitem = instdata.GetItem("DESCRIPTOR_" + key);
                                                    if (subitem != null)
                                                    {
                                                        lstDataSubsets.Add(new DataSubsetProvider(key, childitem.Value as byte[], subitem.Value as string));
                                                    }
                                                }
                                            }
                                            dtmitem = ((IDtmListFdt2)m_CCFrameProject.DTMs).AddDtmWithData((ITypeInfoProviderFdt2)prov, formatid, lstDataSubsets);
                                        }
                                    }
                                }

                                if (dtmitem == null)
                                {
                                    PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "Cliboard AddItem failed: Invalid persistent data");
                                    if (loadexception == null)
                                    {
                                        loadexception = new QuaneVelExceptionInternalError("Cliboard AddItem failed: Invalid persistent data");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "IFrameProject->AddDTM failed: " + ex.Message);
                                if (loadexception == null)
                                {
                                    loadexception = new QuaneVelExceptionInternalError("IFrameProject->AddDTM failed: " + ex.Message, ex);
                                }
                            }
                        }
                        else if (prov is ITypeInfoProviderFdt3)
                        {
                            // The FDT3 layout is read the same way as FDT2 but added through
                            // IDtmListFdt3.
                            try
                            {
                                IQuaneVelPersistentDataItem dtmitemdata = clipnode.PersistentData.GetItem("DTM_" + clipnode.Id);
                                if (dtmitemdata != null)
                                {
                                    IQuaneVelPersistentDataItem instdata = dtmitemdata.GetItem("DTMINSTANCEDATA_DTM_" + clipnode.Id);
                                    if (instdata != null)
                                    {
                                        IQuaneVelPersistentDataItem item = instdata.GetItem("FORMATID");
                                        if (item != null)
                                        {
                                            Guid formatid = new Guid(item.Value as string);
                                            List<DataSubsetProvider> lstDataSubsets = new List<DataSubsetProvider>();
                                            foreach (IQuaneVelPersistentDataItem childitem in instdata.Items)
                                            {
                                                if (childitem.Name.StartsWith("DATA_"))
                                                {
                                                    string key = childitem.Name.Substring(5);// "DATA_".Length
                                                    IQuaneVelPersistentDataItem subitem = instdata.GetItem("DESCRIPTOR_" + key);
                                                    if (subitem != null)
                                                    {
                                                        lstDataSubsets.Add(new DataSubsetProvider(key, childitem.Value as byte[], subitem.Value as string));
                                                    }
                                                }
                                            }

                                            dtmitem = ((IDtmListFdt3)m_CCFrameProject.DTMs).AddDtmWithData((ITypeInfoProviderFdt3)prov, formatid, lstDataSubsets);
                                        }
                                    }
                                }

                                if (dtmitem == null)
                                {
                                    PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "Cliboard AddItem failed: Invalid persistent data");
                                    if (loadexception == null)
                                    {
                                        loadexception = new QuaneVelExceptionInternalError("Cliboard AddItem failed: Invalid persistent data");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "IFrameProject->AddDTM failed: " + ex.Message);
                                if (loadexception == null)
                                {
                                    loadexception = new QuaneVelExceptionInternalError("IFrameProject->AddDTM failed: " + ex.Message, ex);
                                }
                            }
                        }
                        else
                        {
                            // Other provider kinds cannot be restored: no DTM is added and the
                            // error is recorded.
                            PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "Unsoupported Type Info Provider");

                            if (loadexception == null)
                            {
                                loadexception = new QuaneVelExceptionInternalError("Unsoupported Type Info Provider");
                            }
                        }
                    }
                    else
                    {
                        // Fresh creation from the catalogue adds a new DTM instance built from the
                        // provider.
                        try
                        {
                            dtmitem = m_CCFrameProject.DTMs.AddDtm(prov);
                        }
                        catch (DTMNotInstalledException)
                        {
                            // A DTM that is not installed gives a localized message naming the
                            // catalogue entry. Only its text is carried forward, inside an
                            // internal error.
                            QuaneVelExceptionUserMessage exmsg =
                                new QuaneVelExceptionUserMessage(modMessage.GetMessage(m_MainLanguage, enumMessage.DtmNotInstalled, cataloguenode.Name));
                            if (loadexception == null)
                            {
                                loadexception = new QuaneVelExceptionInternalError(exmsg.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "IFrameProject->AddDTM failed: " + ex.Message);
                            if (loadexception == null)
                            {
                                loadexception = new QuaneVelExceptionInternalError("IFrameProject->AddDTM failed: " + ex.Message, ex);
                            }
                        }

                        if (dtmitem != null)
                        {
                            // The last-used date is stored only for fresh adds that succeeded,
                            // never for clipboard restores.
                            clsCatalogueNodeLastAccess.SetLastCatalogueNodeAddDate(this, mycataloguenode.DTMId, mycataloguenode.Name, DateTime.Now);
                        }
                    }

                    if (dtmitem != null)
                    {
                        ITopology topology = m_CCFrameProject.Topology;

                        // The node is wired up only when the DTM is not yet in the topology.
                        // Otherwise errorcreating stays at its initial true and the DTM is removed
                        // again below.
                        if (!topology.AllNodes.Contains(dtmitem.DTMID))
                        {
                            // On a host this may show a selection dialog or throw a user message
                            // or cancel; those exceptions leave this method unhandled.
                            IQuaneVelProjectNode channel = SelectChannel(parentprojnod, cataloguenode);
                            clsProjectNode channelparent = null;
                            string channelparentid = null;
                            string channelname = null;
                            // The channel's first parent is its owning device node; that device's
                            // DTM id becomes the topology parent id. At top level, channel, parent
                            // id and name all stay null.
                            if (channel != null)
                            {
                                channelname = channel.DeviceName;
                                channelparent = (clsProjectNode)channel.Parents[0];
                                channelparentid = channelparent.DTMListItem.DTMID;
                            }

                            bool validateAdd = true;
                            ITopologyNode topologynode = null;
                            // Fresh nodes and the clipboard root are always validated. Nested
                            // clipboard nodes take the flag from their catalogue entry's
                            // behaviour.
                            if ((clipnode != null) && !clipboardrootnode)
                            {
                                validateAdd = ((clsCatalogueNode)clipnode.CatalogueObject).DtmBehavior.ClipboardValidateAdd;
                            }
                            // The project node exists before the topology entry is made, so the
                            // failure path below has a node to delete.
                            retval = AddNodeToProject(channel, cataloguenode, dtmitem, null);

                            // Set only while the topology add runs; the catch below keeps an
                            // AddDTM exception from skipping the reset.
                            m_TopologyAddActive = true;
                            try
                            {
                                topologynode = topology.AddDTM(dtmitem.DTMID, channelparentid, channelname, validateAdd);
                            }
                            catch (Exception ex)
                            {
                                PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "ITopologyNode->AddDTM failed: " + ex.Message);
                                if (loadexception == null)
                                {
                                    loadexception = new QuaneVelExceptionInternalError("ITopologyNode->AddDTM failed: " + ex.Message, ex);
                                }
                            }
                            // A null topology node, either returned or left null because AddDTM
                            // threw, marks the creation as failed.
                            errorcreating = topologynode == null;

                            // Channel children are built from the DTM only for fresh creations;
                            // clipboard nodes do not get them here.
                            if (!errorcreating && (clipnode == null))
                            {
                                // Child's hinzufügen
                                try
                                {
                                    AddChildNodesToProject(retval);
                                }
                                catch (Exception ex)
                                {
                                    PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "AddChildNodesToProject failed: " + ex.Message);
                                    errorcreating = true;
                                    if (loadexception == null)
                                    {
                                        loadexception = new QuaneVelExceptionInternalError("AddChildNodesToProject failed: " + ex.Message, ex);
                                    }
                                    // The topology entry added above goes too; DTM and node follow below.
                                    try
                                    {
                                        topology.RemoveDTM(dtmitem.DTMID, channelparentid, false, true);
                                    }
                                    catch (Exception ex2)
                                    {
                                        PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "ITopologyNode->RemoveDTM failed: " + ex2.Message);
                                    }
                                }
                            }
                            m_TopologyAddActive = false;

                            if (!errorcreating)
                            {
                                // Nodes without a tag name get the DTM's TAG, or the catalogue
                                // name when the DTM has none. The boolean argument is true only in
                                // the catalogue-name case.
                                if (retval.Tagname == "")
                                {
                                    using (IDTMProxy proxy = dtmitem.OpenDTM())
                                    {
                                        // Tagname beim Erstellen ...
                                        if (proxy.TAG == "")
                                        {
                                            // set image descriptor too ...
                                            ((clsProjectNode)retval).SetTagname(cataloguenode.Name, true);
                                        }
                                        else
                                        {
                                            // set image descriptor too ...
                                            ((clsProjectNode)retval).SetTagname(proxy.TAG, false);
                                        }
                                    }
                                }

                                // Bus addresses are pushed only for fresh creations that ask for
                                // it, and only when the owning device DTM supports FDT 2 or later.
                                // Top-level nodes and FDT1 parents are skipped.
                                if ((triggersetdeviceaddress) && (clipnode == null))
                                {
                                    if ((channelparent != null) && (channelparent.DTMListItem.DTMTypeInfo.SupportedFDTVersion >= FDTVersion.FdtVersion2))
                                    {
                                        using (clsCCProxyWrapper channelparent_ccproxy = channelparent.GetProxyWrapper())
                                        {
                                            IDTMProxy channelDTMProxy = channelparent_ccproxy.GetProxy();
                                            if (channelDTMProxy != null)
                                            {
                                                // Only the new DTM's id is passed, so the channel
                                                // DTM assigns an address to this child alone.
                                                channelDTMProxy.SetChildBusAddresses(new string[] { dtmitem.DTMID });
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // Any failure after the DTM list add removes the DTM again with the force
                        // flag set; if removal itself fails, this is only logged.
                        if (errorcreating)
                        {
                            try
                            {
                                m_CCFrameProject.DTMs.RemoveDTM(dtmitem.DTMID, true);
                            }
                            catch (Exception ex)
                            {
                                PWDebug.ShowData(PWDebug.PWDebugInfoType.Exception, "Force IFrameProject->RemoveDTM failed: " + ex.Message);
                            }
                        }
                    }

                    // The project node and its direct children are deleted, children first, and
                    // the result becomes null.
                    if ((errorcreating) && (retval != null))
                    {
                        foreach (IQuaneVelProjectNode node in retval.Children)
                        {
                            DeleteNode(node, null);
                        }
                        DeleteNode(retval, null);
                        retval = null;
                    }

                }

                // A load exception with a node is attached to the node, which is still returned.
                // Without a node it is thrown.
                if (loadexception != null)
                {
                    if (retval != null)
                    {
                        ((clsProjectNode)retval).SetLoadExeption(loadexception);
                    }
                    else
                    {
                        throw loadexception;
                    }
                }

                // No node and no error: a changed dialog counter means a dialog ran and was
                // cancelled. An unchanged counter returns null silently.
                if (retval == null)
                {
                    if (curTriggerCount != m_DialogTriggerCount)
                    {
                        throw new QuaneVelExceptionUserCancel();
                    }

                }

            }
            finally
            {
                // Runs on every exit, including exceptions, so the next creation starts without a
                // stale parent id.
                m_CurrentCreationParent = "";
            }

            PWDebug.TraceOut();

            return retval;
        }

        /// <summary>
        /// Only a DPC_HOST parent is resolved to one of its channels; any other parent, or null, is
        /// returned unchanged.
        /// </summary>
        private IQuaneVelProjectNode SelectChannel(IQuaneVelProjectNode parentprojnod, IQuaneVelCatalogueNode cataloguenode)
        {
            IQuaneVelProjectNode retval = parentprojnod;

            if ((parentprojnod != null) && (parentprojnod.NodeTyp == PWID.Enumerations.QuaneVelEnumProjectNodeTyp.DPC_HOST))
            {
                ReadOnlyCollection<IQuaneVelProjectNode> lstChannels = parentprojnod.Children;

                string channelName = null;
                if (lstChannels.Count == 0)
                {
                    // A host with no channel cannot take a device, so the user is told instead of
                    // the node being added directly under the host.
                    throw new QuaneVelExceptionUserMessage(modMessage.GetMessage(m_MainLanguage, enumMessage.AddNodeNoCommunicationChannel));
                }
                else if (lstChannels.Count == 1)
                {
                    // A single channel is taken without checking its protocols.
                    channelName = lstChannels[0].DeviceName;
                }
                else
                {
                    // Keeps the channels that share at least one protocol id with the catalogue
                    // requirements. Example: ch1 supports {A}, ch2 supports {B}, device requires
                    // {B}: only ch2 remains and is picked without a dialog.
                    List<IQuaneVelProjectNode> supportedchannels = new List<IQuaneVelProjectNode>();
                    ReadOnlyCollection<QuaneVelProtocol> reqProtocols = cataloguenode.RequiredProtocols;
                    foreach (IQuaneVelProjectNode channelitem in lstChannels)
                    {
                        ReadOnlyCollection<QuaneVelProtocol> supProtocols = channelitem.CatalogueObject.SupportedProtocols;
                        bool protocolfound = false;
                        foreach (QuaneVelProtocol protosup in supProtocols)
                        {
                            foreach (QuaneVelProtocol protoreq in reqProtocols)
                            {
                                if (protosup.Id == protoreq.Id)
                                {
                                    protocolfound = true;
                                    break;
                                }
                            }
                            if (protocolfound)
                            {
                                break;
                            }
                        }
                        if (protocolfound)
                        {
                            supportedchannels.Add(channelitem);
                        }
                    }

                    if (supportedchannels.Count > 0)
                    {
                        if (supportedchannels.Count == 1)
                        {
                            channelName = supportedchannels[0].DeviceName;
                        }
                        else
                        {
                            // Only with two or more matching channels does the user choose; the
                            // selector is disposed after the choice.
                            using (clsDTMChannelSelector channelselector = new clsDTMChannelSelector(this, supportedchannels.AsReadOnly()))
                            {
                                channelName = channelselector.SelectChannel();
                            }
                        }
                    }
                }

                // No matching channel, or an empty choice from the dialog, is treated as a user
                // cancel.
                if (string.IsNullOrEmpty(channelName))
                {
                    throw new QuaneVelExceptionUserCancel();
                }

                // The channel is looked up by DeviceName, so with duplicate names the first is
                // used; if none matches, the host itself is returned.
                foreach (IQuaneVelProjectNode channelitem in parentprojnod.Children)
                {
                    if (channelitem.DeviceName == channelName)
                    {
                        retval = channelitem;
                        break;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// All failures are gathered into ex and rethrown at the end, after m_CurrentCreationParent
        /// is cleared. The async result is completed only on success, either with the node or with
        /// null. A converter node created on the way is deleted again when the device node fails.
        /// </summary>
        private void CreateNode(AsyncResult<IQuaneVelProjectNode> result, IQuaneVelProjectNode parentprojnod, IQuaneVelCatalogueNode cataloguenode, IQuaneVelClipboardNode clipnode, IQuaneVelPersistentDataItem persistentdata, bool clipboardrootnode, bool triggersetdeviceaddress = true, Exception loadexception = null)
        {
            Exception ex = null;

            try
            {
                PWDebug.TraceIn();

                clsCatalogueNode mycataloguenode = cataloguenode as clsCatalogueNode;

                IQuaneVelProjectNode retval = null;
                int curTriggerCount = m_DialogTriggerCount;

                if (mycataloguenode != null)
                {
                    IDTMListItem dtmitem = null;
                    // Without persistent data this is a fresh or clipboard creation; with it, a
                    // saved node is rebuilt.
                    if (persistentdata == null)
                    {
                        IQuaneVelProjectNode newHost = null;

                        if (parentprojnod != null)
                        {
                            try
                            {
                                // A host parent is replaced by the channel that was chosen; a
                                // cancel or message exception stops the creation.
                                parentprojnod = SelectChannel(parentprojnod, mycataloguenode);
                            }
                            catch (Exception innerex)
                            {
                                ex = innerex;
                            }
                        }

                        if (ex == null)
                        {
                            if (parentprojnod != null)
                            {
                                // A non-null item means the device needs a protocol converter
                                // under this channel.
                                clsCatalogueNode protocolconveter = FrameProtocolConverter.GetDPCCatalogueItem(parentprojnod.CatalogueObject, mycataloguenode) as clsCatalogueNode;

                                if (protocolconveter != null)
                                {
                                    try
                                    {
                                        // The converter is created as a fresh node with no
                                        // clipboard data and without pushing bus addresses, and it
                                        // then becomes the parent of the device.
                                        newHost = CreateNodeInternal(parentprojnod, protocolconveter, null, false, false, null);

                                        parentprojnod = newHost;
                                    }
                                    catch (Exception innerex)
                                    {
                                        ex = innerex;
                                    }
                                }
                            }
                        }

                        if (ex == null)
                        {
                            try
                            {
                                // The device is created under the converter when one was made,
                                // otherwise under the chosen channel.
                                retval = CreateNodeInternal(parentprojnod, mycataloguenode, clipnode, clipboardrootnode, triggersetdeviceaddress, loadexception);
                            }
                            catch (Exception innerex)
                            {
                                ex = innerex;
                            }

                            // When the device fails, the converter node and its direct children
                            // are deleted so that no empty converter is left behind.
                            if((retval == null) && (newHost != null))
                            {
                                foreach (IQuaneVelProjectNode node in newHost.Children)
                                {
                                    DeleteNode(node, null);
                                }
                                DeleteNode(newHost, null);
                            }
                        }
                    }
                    else
                    {
                        // A saved node is rebuilt from persistentdata with no DTM list item, and
                        // no topology add takes place. Exceptions from here reach the outer catch.
                        retval = AddNodeToProject(parentprojnod, mycataloguenode, dtmitem, persistentdata);

                        if (retval != null)
                        {
                            AddChildNodesToProject(retval);
                        }
                    }

                    // Any error with a node present undoes the node and its direct children.
                    if ((ex != null) && (retval != null))
                    {
                        foreach (IQuaneVelProjectNode node in retval.Children)
                        {
                            DeleteNode(node, null);
                        }
                        DeleteNode(retval, null);
                        retval = null;
                    }

                }

                // Same rule as CreateNodeInternal, except that the exception is kept in ex for the
                // rethrow below.
                if (loadexception != null)
                {
                    if (retval != null)
                    {
                        ((clsProjectNode)retval).SetLoadExeption(loadexception);
                    }
                    else
                    {
                        ex = loadexception;
                    }
                }

                if (ex == null)
                {
                    // A null node with a changed dialog counter means a dialog was cancelled. In
                    // every other error-free case the result completes, possibly with null.
                    if ((retval == null) && (curTriggerCount != m_DialogTriggerCount))
                    {
                        ex = new QuaneVelExceptionUserCancel();
                    }
                    else
                    {
                        result.SetAsCompleted(retval, false);
                    }
                }




                PWDebug.TraceOut();
            }
            catch (Exception innerex)
            {
                // Exceptions that escape the steps above are logged and then rethrown below.
                ex = innerex;

                PWDebug.ShowException(innerex);
            }

            // Exceptionhandling für AsyncResult ...
            m_CurrentCreationParent = "";
            // Rethrown to the caller; on this path the async result is never completed.
            if (ex != null)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Raises the deleted event before disposing the node. The node is cast to IDisposable, so
        /// it must implement it. The result, when given, completes with true; exceptions are logged
        /// and swallowed, so rollback callers never see them and the result stays incomplete.
        /// </summary>
        internal void DeleteNode(IQuaneVelProjectNode node, AsyncResult<bool> result)
        {
            try
            {
                PWDebug.TraceIn();

                OnDeleteNode(node);
                ((IDisposable)node).Dispose();

                if (result != null)
                {
                    result.SetAsCompleted(true, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the project node from the catalogue entry and either the DTM item or the saved
        /// data, attaches it to the parent, and raises the created event.
        /// </summary>
        private IQuaneVelProjectNode AddNodeToProject(IQuaneVelProjectNode parentprojnod, IQuaneVelCatalogueNode cataloguenode, IDTMListItem dtmitem, IQuaneVelPersistentDataItem persistentdata)
        {
            IQuaneVelProjectNode retval = null;
            IQuaneVelProjectNodeInt projNodeInt2 = parentprojnod as IQuaneVelProjectNodeInt;
            IAsyncResult asyncResult;

            retval = new clsProjectNode(cataloguenode, parentprojnod, this, dtmitem, persistentdata);
            // A parent that is not IQuaneVelProjectNodeInt, or none at top level, is not told
            // about the child.
            if (projNodeInt2 != null)
            {
                asyncResult = projNodeInt2.BeginOnAddChild(retval, null, null);
                if (asyncResult != null)
                {
                    projNodeInt2.EndOnAddChild(asyncResult);
                }
            }
            OnCreatedNode(retval);
            return retval;
        }

        /// <summary>
        /// Builds one channel child for each communication channel the node's DTM reports. Each
        /// channel's bus protocols are converted to QuaneVelProtocol, with the protocol id turned
        /// into a string. The fourth constructor argument is true only when the DTM has exactly one
        /// channel.
        /// </summary>
        private void AddChildNodesToProject(IQuaneVelProjectNode projnod)
        {
            clsProjectNode myprojnod = projnod as clsProjectNode;
            if (myprojnod != null)
            {
                bool sucess = false;
                IDTMListItem dtmitem = myprojnod.DTMListItem;
                if (dtmitem != null)
                {
                    using (IDTMProxy proxy = dtmitem.OpenDTM())
                    {
                        IQuaneVelProjectNodeInt projNodeInt2 = projnod as IQuaneVelProjectNodeInt;
                        foreach (CommChannelInfo channelinfo in proxy.CommChannelInfos)
                        {
                            List<QuaneVelProtocol> lstPro = new List<QuaneVelProtocol>();
                            // Set only inside the loop, so a DTM that reports no channels, or a
                            // node without a DTM item, leaves it false.
                            sucess = true;

                            foreach (BusProtocol protoitem in channelinfo.SupportedProtocols)
                            {
                                lstPro.Add(new QuaneVelProtocol(protoitem.ProtocolId.ToString(), protoitem.ProtocolName));
                            }
                            clsProjectNodeChannel subnode = new clsProjectNodeChannel(myprojnod, this, channelinfo.Id, lstPro.AsReadOnly(), (proxy.CommChannelInfos.Count == 1), false, null);
                            IAsyncResult asyncResult = projNodeInt2.BeginOnAddChild(subnode, null, null);
                            if (asyncResult != null)
                            {
                                projNodeInt2.EndOnAddChild(asyncResult);
                            }

                        }
                    }
                    // Created events are raised after the proxy is closed and for all children of
                    // the node, including any that existed before this call.
                    foreach (IQuaneVelProjectNode node in projnod.Children)
                    {
                        OnCreatedNode(node);
                    }
                }

                // Without channel children the parent is still notified once, with a null child.
                if (!sucess)
                {
                    IQuaneVelProjectNodeInt projNodeInt2 = projnod as IQuaneVelProjectNodeInt;
                    IAsyncResult asyncResult = projNodeInt2.BeginOnAddChild(null, null, null);
                    if (asyncResult != null)
                    {
                        projNodeInt2.EndOnAddChild(asyncResult);
                    }
                }
            }
        }
        #endregion
    }
}
