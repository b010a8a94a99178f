/*
 * Replaces a project node by a new node added from a catalogue node, run as an asynchronous action
 * whose outcome is handed back through an AsyncResult. The constructor reads what must survive the
 * removal: the parent and device parent, the tag, and the old device's bus addresses or FDT2/FDT3
 * address info from its opened DTM. DoStartAction drives a state machine from Remove to Add to
 * SetData, and each later state is entered only from the completion callback of the previous
 * project call, so m_State holds the step in progress. While the add runs, window and message box
 * events are cancelled, and the terminal action state decides what the result receives.
 */
using System;
using System.Xml;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using PWID.Classes;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// implementation of a method action used by a stack action
    /// </summary>
    public partial class clsActionExchangeDevice : clsPWBaseAction
    {
        #region enums

        /// <summary>
        /// add method states
        /// </summary>
        private enum enumAddState
        {
            /// <summary>
            /// Members start at 1, so the zero default of m_State matches none of them;
            /// StateMachine has no case for Done or any unmatched value and then does nothing.
            /// </summary>
            Remove = 1,
            Add,
            SetData,
            Done
        };

        #endregion

        #region member variables

        /// <summary>
        /// the current state, important to distinguish the callback from DTM Add method
        /// </summary>
        private enumAddState m_State;

        /// <summary>
        /// to be copied node
        /// </summary>
        private IQuaneVelProjectNode m_Node;

        /// <summary>
        /// Bus addresses read from the old node's FDT 1.2x DTM in the constructor; stays null for
        /// other DTM kinds or when reading them threw, and SetAddressInternal uses only the first
        /// entry.
        /// </summary>
        private BusAddress[] m_NodeBusAddresses;
        /// <summary>
        /// the parent node
        /// </summary>
        private IQuaneVelProjectNode m_ParentNode;

        /// <summary>
        /// device parent node
        /// </summary>
        private IQuaneVelProjectNode m_DeviceParentNode;

        /// <summary>
        /// node that was created by add
        /// </summary>
        private IQuaneVelProjectNode m_NewProjectNode;

        /// <summary>
        /// catalog node
        /// </summary>
        private IQuaneVelCatalogueNode m_CatalogNode;

        /// <summary>
        /// result of action
        /// </summary>
        private AsyncResult<IQuaneVelProjectNode> m_Result;

        /// <summary>
        /// tag name of the node to be exchanged
        /// </summary>
        private string m_NodeTag = "";

        /// <summary>
        /// Plugin interface handed to the constructor; Dispose does not clear it.
        /// </summary>
        private clsPWDO m_PWDO;
        #endregion

        #region construtor and destructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uikernel">UI interface </param>
        /// <param name="pwdo">interface to the plugin</param>
        /// <param name="node">node to be exchanged</param>
        /// <param name="catnode">catalog node to be used for addding</param>
        /// <param name="result">result of processing</param>
        public clsActionExchangeDevice(IQuaneVelUIKernel uikernel, clsPWDO pwdo, IQuaneVelProjectNode node,
            IQuaneVelCatalogueNode catnode, AsyncResult<IQuaneVelProjectNode> result)
            : base(uikernel)
        {
            m_Node = node;
            m_Result = result;
            m_CatalogNode = catnode;

            // A node without parents leaves both parent fields null; the Add step then passes an
            // empty parent id and attaches no window handlers, and the FDT2 and FDT3 address
            // lookups below are skipped.
            if (m_Node.Parents.Count > 0)
            {
                m_ParentNode = m_Node.Parents[0];
                // When the direct parent is a gateway, the device parent is the gateway's first
                // parent, and its catalogue object supplies the protocols matched below.
                if (m_ParentNode.NodeTyp == IQuaneVelProjectNodeConstants.NodeDTMGateway)
                    m_DeviceParentNode = m_ParentNode.Parents[0];
                else
                    m_DeviceParentNode = m_ParentNode;
            }

            // The cast requires the node to be a clsProjectNode; the DTM is disposed when the
            // block ends, so only values read into fields are kept from it.
            using (var dtmx = ((clsProjectNode)node).DTMListItem.OpenDTM())
            {
                if (dtmx is IFDT12xDTMProxy)
                {
                    var proxy12x = dtmx as IFDT12xDTMProxy;
                    try
                    {
                        // Any exception here is swallowed and leaves m_NodeBusAddresses null, so
                        // the constructor still succeeds.
                        m_NodeBusAddresses = proxy12x.BusAddress;
                    }
                    catch
                    {
                        // Ignored
                    }
                }
                else if (dtmx is IFDT2DTMProxy)
                {
                    if (m_DeviceParentNode != null)
                    {
                        var fdt2Proxy = dtmx as IFDT2DTMProxy;
                        var srcProtocols = m_DeviceParentNode.CatalogueObject.SupportedProtocols;
                        var candProtocols = m_CatalogNode.RequiredProtocols;
                        // The match needs a protocol list on both sides with at least one entry;
                        // otherwise m_AddressInfoFdt2 is not assigned here.
                        if (fdt2Proxy != null && srcProtocols != null && srcProtocols.Count > 0 && candProtocols != null && candProtocols.Count > 0)
                        {
                            // Picks the first protocol in the device parent's order that the
                            // catalogue node also requires, compared by Id: a parent supporting
                            // P1, P2 and a catalogue node requiring P2, P3 gives P2.
                            QuaneVelProtocol szMatch = null;
                            foreach (var workProtocol in srcProtocols)
                            {
                                foreach (var searchProtocol in candProtocols)
                                {
                                    if (workProtocol.Id == searchProtocol.Id)
                                    {
                                        szMatch = workProtocol;
                                        break;
                                    }
                                }

                                // The inner break only leaves the inner loop, so this check ends
                                // the outer loop once a match is found.
                                if (szMatch != null)
                                    break; // foreach
                            }

                            // new Guid throws a FormatException when the Id is not in GUID form,
                            // and that exception leaves the constructor.
                            if (szMatch != null)
                                m_AddressInfoFdt2 = fdt2Proxy.GetAddressInfo(new Guid(szMatch.Id));
                        }
                    }
                }
                else if (dtmx is IFdt3DtmProxy) 
                {
                    // Same protocol matching as the FDT2 branch; the result goes to
                    // m_AddressInfoFdt3, and the type test above already rules out a null proxy.
                    if (m_DeviceParentNode != null)
                    {
                        var fdt3Proxy = dtmx as IFdt3DtmProxy;
                        var srcProtocols = m_DeviceParentNode.CatalogueObject.SupportedProtocols;
                        var candProtocols = m_CatalogNode.RequiredProtocols;
                        if (srcProtocols != null && srcProtocols.Count > 0 && candProtocols != null && candProtocols.Count > 0)
                        {
                            QuaneVelProtocol szMatch = null;
                            foreach (var workProtocol in srcProtocols)
                            {
                                foreach (var searchProtocol in candProtocols)
                                {
                                    if (workProtocol.Id == searchProtocol.Id)
                                    {
                                        szMatch = workProtocol;
                                        break;
                                    }
                                }

                                if (szMatch != null)
                                    break;
                            }

                            if (szMatch != null)
                            {
                                m_AddressInfoFdt3 = fdt3Proxy.GetAddressInfo(new Guid(szMatch.Id));
                            }
                        }
                    }
                }
            } // using dtm
            // Read after the DTM block, from the node itself.
            m_NodeTag = node.Tagname;
            m_PWDO = pwdo;
        }

        #endregion

        #region overridden functions

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing">indicator - true then the unmanaged resources will be disposed as well</param>
        /// <returns>success</returns>
        protected override bool Dispose(bool disposing)
        {
            // Drops the references taken since construction, including the result, before the base
            // class disposes; m_PWDO and m_NodeTag are left as they are.
            m_Node = null;
            m_NewProjectNode = null;
            m_CatalogNode = null;
            m_ParentNode = null;
            m_DeviceParentNode = null;
            m_NodeBusAddresses = null;
            m_AddressInfoFdt2 = null;
            m_AddressInfoFdt3 = null;

            m_Result = null;
            return base.Dispose(disposing);
        }

        /// <summary>
        /// do start action
        /// </summary>
        protected override void DoStartAction()
        {
            // initialize state machine
            m_State = enumAddState.Remove;
            // Only the first step is started here; Add and SetData are entered later from the
            // remove and add callbacks.
            StateMachine();
        }

        /// <summary>
        /// on state changed
        /// </summary>
        /// <param name="state">new state</param>
        protected override void OnStateChanged(enumPWActionState state)
        {
            // The base handler runs first; each terminal state then completes m_Result: Canceled
            // with a user cancel exception, Error with null, Finished with m_NewProjectNode as it
            // stands.
            base.OnStateChanged(state);
            // switch states
            switch (state)
            {
                case enumPWActionState.Canceled:
                    m_Result.SetAsCompleted(new QuaneVelExceptionUserCancel(), false);
                    break;
                case enumPWActionState.Error:
                    m_Result.SetAsCompleted(null, false);
                    break;
                case enumPWActionState.Finished:
                    m_Result.SetAsCompleted(m_NewProjectNode, false);
                    break;
            }
        }

        /// <summary>
        /// new device - getter
        /// </summary>
        public IQuaneVelProjectNode NewDevice
        {
            // Null until the add callback has resolved the new node by its tag.
            get
            { return m_NewProjectNode; }
        }

        #endregion

        #region statemachine

        /// <summary>
        /// main state machine
        /// </summary>
        private void StateMachine()
        {
            // The inner catch turns any failure of a step into the Error state with its message;
            // the outer catch only reports exceptions raised by tracing or by that error handling.
            try
            {
                PWDebug.TraceIn();
                try
                {
                    switch (m_State)
                    {
                        case enumAddState.Remove:
                             // A null return from the Begin call means no callback will come, so
                             // the action is set to Error here; each call gets a fresh id from
                             // clsGuid.GetGuid.
                             if (UIKernel.QuaneVelKernel.Project.BeginRemoveProjectNode(
                                    clsGuid.GetGuid(false),
                                    m_Node.Id,
                                    Project_RemoveProjectNodeCallback,
                                    null) == null)
                            {
                                SetErrorText("Start IQuaneVelProject.RemoveNode failed");
                                SetState(enumPWActionState.Error);
                            }
                            break;
                        case enumAddState.Add:
                            // Stays empty when the node had no parent, and that empty id is passed
                            // as the parent of the new node.
                            string szParentNodeId = "";
                            try
                            {
                                if (m_ParentNode != null)
                                {
                                    // The handlers are attached only when a parent exists; the
                                    // same handler serves the modal and non-modal window events,
                                    // and they stay attached until the add callback or a failed
                                    // start removes them.
                                    szParentNodeId = m_ParentNode.Id;
                                    // Add event handler to supress modal windows coming up after adding the new node (temporary solution)
                                    UIKernel.ShowModalWindowValidEvent += UIKernel_ShowWindowValidEvent;
                                    UIKernel.ShowWindowValidEvent += UIKernel_ShowWindowValidEvent;
                                    UIKernel.ShowMessageBoxValidEvent += UIKernel_ShowMessageBoxValidEvent;
                                }
                                // add device
                                if (UIKernel.QuaneVelKernel.Project.BeginAddProjectNodeFromCatalogue(
                                     clsGuid.GetGuid(false),
                                     szParentNodeId,
                                     m_CatalogNode.Id,
                                     false,
                                     Project_AddProjectNodeCallback,
                                     null) == null)
                                {
                                    // The add did not start and its callback will never run, so
                                    // the handlers are removed here instead; removing handlers
                                    // that were never attached does nothing.
                                    UIKernel.ShowModalWindowValidEvent -= UIKernel_ShowWindowValidEvent;
                                    UIKernel.ShowWindowValidEvent -= UIKernel_ShowWindowValidEvent;
                                    UIKernel.ShowMessageBoxValidEvent -= UIKernel_ShowMessageBoxValidEvent;
                                    SetErrorText("Start IQuaneVelProject.AddNode failed");
                                    SetState(enumPWActionState.Error);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Detaches the handlers and rethrows, so the outer catch still
                                // records the failure and sets Error.
                                UIKernel.ShowModalWindowValidEvent -= UIKernel_ShowWindowValidEvent;
                                UIKernel.ShowWindowValidEvent -= UIKernel_ShowWindowValidEvent;
                                UIKernel.ShowMessageBoxValidEvent -= UIKernel_ShowMessageBoxValidEvent;
                                throw ex;
                            }
                            break;
                        case enumAddState.SetData:
                            // Reached only from the add callback, once m_NewProjectNode has been
                            // resolved.
                            StateMachine_SetData();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SetErrorText("StateMachine failure: " + ex.Message);
                    SetState(enumPWActionState.Error);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
        #endregion 
        
        #region private member functions
        /// <summary>
        /// set address of devices
        /// similarly as in clsPWDOUIKernel.cs m_pwUIKernel_ProjectToolEvent()
        /// </summary>
        /// <param name="fdt12proxy">interface of dtm device object</param>
        /// <returns>true if device tag was found and set in device copy</returns>
        private bool SetAddressInternal(IFDT12xDTMProxy fdt12proxy)
        {
            // Copies the old node's bus address into the new node's FDT parameters only when the
            // first bus address has no address string and its bus information XML has a
            // UserDefinedBus root; the result stays false unless a SetParameters call below
            // succeeds.
            bool rt = false;
            // check for device address
            if (m_NodeBusAddresses != null && m_NodeBusAddresses.Length > 0)
            {
                BusAddress addr = m_NodeBusAddresses[0];
                // Only the XML form of the address is handled; a first address with a non-empty
                // address string leaves the new node untouched.
                if (string.IsNullOrEmpty(addr.BusAddressString))
                {
                    clsXml xmlinfo = null;
                    try
                    {
                        // Input that fails to parse leaves xmlinfo null, and the method returns
                        // false.
                        xmlinfo = new clsXml
                        {
                            XmlStream = addr.BusInformationXml
                        };
                    }
                    catch
                    {
                        xmlinfo = null;
                    }
                    if (xmlinfo != null)
                    {
                        // get root element
                        if (xmlinfo.DocumentElement.LocalName == "UserDefinedBus")
                        {
                            // get childs
                            foreach (XmlNode node in xmlinfo.DocumentElement.ChildNodes)
                            {
                                // Each VVODevice child of the old XML is handled in turn, and
                                // every one writes into the first VVODevice of the new node, so
                                // with two devices holding addresses 3 and 5 the new node ends
                                // with 5 and rt holds the last write's result.
                                if (node is XmlElement && node.LocalName == "VVODevice")
                                {
                                    // get attribute "address"
                                    string szAddress = "";
                                    foreach (XmlAttribute attr in ((XmlElement)node).Attributes)
                                    {
                                        if (attr.LocalName == "address")
                                        {
                                            // Only the first attribute named address is used.
                                            szAddress = attr.Value;
                                            break;
                                        }
                                    }
                                    // if address is not empty, the device is a kind of HART
                                    if (!string.IsNullOrEmpty(szAddress))
                                    {
                                        // need a way to set the new address
                                        // we do not have the xml value of the dtm in the new node
                                        // we must do a lot of stuff to get this sort of june
                                        string szGuid = clsGuid.GetGuid(false);
                                        // get own
                                        IAsyncResult result = m_NewProjectNode.BeginGetObjectPointer(szGuid, null, null);
                                        object objectPointer = null;

                                        if (result != null)
                                            objectPointer = m_NewProjectNode.EndGetObjectPointer(result);

                                        if (objectPointer != null)
                                        {
                                            // The pointer must implement IDtmParameter to read and
                                            // write the FDT parameters.
                                            IDtmParameter dtmparam = objectPointer as IDtmParameter;
                                            if (dtmparam != null)
                                            {
                                                // get old value
                                                string szParameters = modFdtCall.GetParameters(m_NewProjectNode, dtmparam, "FDT");
                                                // An empty parameter string means there is no XML to
                                                // edit, so nothing is written.
                                                if (szParameters != "")
                                                {
                                                    clsXml xmldata = new clsXml { XmlStream = szParameters };
                                                    // The path uses the x prefix for each step from the
                                                    // FDT root down to UserDefinedBus; a missing element
                                                    // leaves rt false.
                                                    XmlElement element = xmldata.GetFirstElement("x:FDT/x:DtmDevice/x:BusInformation/x:UserDefinedBus", null);
                                                    if (element != null)
                                                    {
                                                        foreach (XmlNode subnode in element.ChildNodes)
                                                        {
                                                            if (subnode is XmlElement && subnode.LocalName == "VVODevice")
                                                            {
                                                                foreach (XmlAttribute attr in ((XmlElement)subnode).Attributes)
                                                                {
                                                                    if (attr.LocalName == "address")
                                                                    {
                                                                        // Changes the attribute inside the parsed document,
                                                                        // then writes the whole document back through
                                                                        // SetParameters.
                                                                        attr.Value = szAddress;
                                                                        rt = modFdtCall.SetParameters(m_NewProjectNode, dtmparam, "FDT", xmldata.OuterXml);
                                                                        break;
                                                                    }
                                                                }
                                                                // Only the first VVODevice of the new node is
                                                                // edited, whether or not it had an address
                                                                // attribute.
                                                                break;
                                                            }
                                                        }
                                                    }
                                                } // not null
                                            } // not null
                                        } // not null
                                    }
                                    // release
                                    m_NewProjectNode.BeginReleaseObjectPointer(clsGuid.GetGuid(false), null, null);
                                }
                            } // foreach
                        } // not null
                    } // not null
                } // string not null
            } // of newnode
            // exit
            return rt;
        } // function

        #endregion

        #region PWKernel_* event handlers

        private void UIKernel_ShowMessageBoxValidEvent(object sender, QuaneVelEventShowMessageBoxValidArgs e)
        {
            // Attached only while the add is pending; cancelling stops the message box from
            // opening.
            e.Cancel = true; // avoid message box to be shown
        }

        private void UIKernel_ShowWindowValidEvent(object sender, QuaneVelEventShowWindowValidArgs e)
        {
            // Attached to both the modal and the non-modal window event, so either kind of window
            // is stopped while the add is pending.
            e.Cancel = true; // avoid modal window to be shown
        }
        #endregion

        #region async

        /// <summary>
        /// async callback on Project.EndRemoveProjectNode
        /// </summary>
        /// <param name="result">result of async function call</param>
        private void Project_RemoveProjectNodeCallback(IAsyncResult result)
        {
            // Outcome order: a true result moves on to Add; false without exception is a plain
            // failure; a user cancel exception ends as Canceled; any other exception ends as Error
            // with its message.
            bool bresult = false;
            Exception exception = null;

            try
            {
                bresult = UIKernel.QuaneVelKernel.Project.EndRemoveProjectNode(result);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            // end remove node
            if (bresult)
            {
                m_State = enumAddState.Add;
                // Re-enters StateMachine from inside the callback to start the add.
                StateMachine();
            }
            else if (exception == null)
            {
                SetErrorText("IQuaneVelProject.RemoveNode failed");
                SetState(enumPWActionState.Error);
            }
            else if (exception is QuaneVelExceptionUserCancel)
            {
                SetErrorText("User cancel");
                SetState(enumPWActionState.Canceled);
            }
            else
            {
                SetErrorText("IQuaneVelProject.RemoveNode failed (" + exception.Message + ")");
                SetState(enumPWActionState.Error);
            }
        }

        /// <summary>
        /// async callback on Project.EndAddProjectNodeFromCatalogue
        /// </summary>
        /// <param name="result">result of async function call</param>
        private void Project_AddProjectNodeCallback(IAsyncResult result)
        {
            // The handlers are removed before the end call so they are gone whatever the add
            // returns.
            string newtag = "";
            Exception exception = null;

            // remove event handler
            // Temporary solution
            UIKernel.ShowModalWindowValidEvent -= UIKernel_ShowWindowValidEvent;
            UIKernel.ShowWindowValidEvent -= UIKernel_ShowWindowValidEvent;
            UIKernel.ShowMessageBoxValidEvent -= UIKernel_ShowMessageBoxValidEvent;

            try
            {
                // If the end call throws, newtag keeps its empty value and the exception decides
                // between Canceled and Error below.
                newtag = UIKernel.QuaneVelKernel.Project.EndAddProjectNodeFromCatalogue(result);
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            // end add node

            // if name was not empty - all went successfull
            if (newtag != "")
            {
                // A tag that no project node answers to is still treated as a failed add; the
                // resolved node becomes what Finished hands to m_Result.
                m_NewProjectNode = UIKernel.QuaneVelKernel.Project.GetProjectNode(newtag);
                if (m_NewProjectNode == null)
                {
                    SetErrorText("IQuaneVelProject.AddNode failed");
                    SetState(enumPWActionState.Error);
                }
                else
                {
                    // new node -> set parameters
                    m_State = enumAddState.SetData;
                    // Moves on to SetData, which runs through StateMachine from inside this
                    // callback.
                    StateMachine();
                }
            }
            else if (exception == null)
            {
                SetErrorText("IQuaneVelProject.AddNode failed");
                SetState(enumPWActionState.Error);
            }
            else if (exception is QuaneVelExceptionUserCancel)
            {
                SetErrorText("User cancel");
                SetState(enumPWActionState.Canceled);
            }
            else
            {
                SetErrorText("IQuaneVelProject.AddNode failed (" + exception.Message + ")");
                SetState(enumPWActionState.Error);
            }
        }
        #endregion 
    }
}
