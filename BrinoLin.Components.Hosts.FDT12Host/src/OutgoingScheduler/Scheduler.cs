/*
 * Carries calls that this DTM's state machine sends outward to the FDT frame application, the
 * parent communication, its own child channels, other DTMs it has obtained, or the application
 * lifetime manager, and returns their results. Execute splits each call by signal kind. A
 * per-interface helper then matches the request signal, unpacks positional arguments from
 * DestinationMethodParameters and calls the target. The frame, communication, channel and lifetime
 * manager references are injected through the Set methods and must be in place before calls that
 * use them arrive. A shared DtmCollection keeps reference counts of DTMs handed out through
 * topology calls.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;


using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Exit;
using BrinoLin.Services.Extension.Fdt.Topology;
using TopologyManagementService = BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using PrireLin.Infrastructure.Exceptions;

using FdtSignals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;
using FdtDataContainers = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;
using InternalSignals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.InternalSignals;
using InternalDataContainers = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals;


namespace BrinoLin.Components.Hosts.FDT12Host.OutgoingScheduler
{
    #region Scheduler
    /// <summary>
    /// This class schedules the calls from this DTM to the FDT frame application
    /// or to applications owned by this DTM and dispatches only outgoing calls.
    /// </summary>
    internal sealed class Scheduler : ISyncCallExecution, IDisposable
    {
        #region Data
        /// <summary>
        /// Reference to controlling application. Provided with method SetFrameApplicationReference().
        /// </summary>
        private FrameApplicationReference _FrameApplication;

        /// <summary>
        /// Reference to communication object. Provide object with method SetCommunication().
        /// If the communications is already set, set to null.
        /// </summary>
        private IFdtCommunication _ParentCommunication;

        /// <summary>
        /// Reference to channel objects. Provided with method SetChannels().
        /// </summary>
        private FDTChannel[] _ChildChannels;

        /// <summary>
        /// This collection is shared between the outgoing scheduler and the execution engine.
        /// </summary>
        private readonly DtmCollection _DtmCollection;

        /// <summary>
        /// Lifetime management of the DAS server.
        /// </summary>
        private ApplicationLifetimeManager _ApplicationLifetimeManager;

        /// The instance of this host
        private readonly FDT12Host _Host;

        #endregion Data

        #region Constructors/Destructors
        /// <summary>
        /// Constructor.
        /// </summary>
        internal Scheduler (FDT12Host host, IDtm thisDtmInstance)
        {
            // Initialize all members
            _ApplicationLifetimeManager = null;
            // The frame, communication, channel and lifetime manager references start empty, and
            // the dispatch helpers dereference them directly. Each must be supplied through its
            // Set method before the first call that reaches it.
            _FrameApplication = null;
            _ParentCommunication = null;
            _ChildChannels = null;
            _DtmCollection = new DtmCollection();
            _Host = host;

            // The hosting DTM itself is registered under the CurrentDtm placeholder instance, so
            // calls addressed to this DTM find it in the collection like any other held DTM.
            Dtm dtm = new Dtm(thisDtmInstance, BrinoLin.Services.Extension.Fdt.Topology.DtmInstance.CurrentDtm);
            _DtmCollection.Add(dtm);
            // This count belongs to the host itself. Releasing the own DTM down to zero is treated
            // as a contract violation in the ReleaseDtmForSystemTag branch.
            dtm.Increment();
        }
        #endregion Constructors/Destructors

        #region Methods

        internal void SetCommunication(IFdtCommunication communication)
        {
            // Every IFdtCommunication signal in ExecuteIFdtCommunicationCall goes through this
            // reference, so it has to be set before such signals are dispatched.
            _ParentCommunication = communication;
        }

        /// Release comm for futher use
        internal void ReleaseCommunication()
        {
            // After this, IFdtCommunication signals have no target until SetCommunication is
            // called again.
            _ParentCommunication = null;
        }

        internal void SetChannels (FDTChannel[] channels)
        {
            // The array is searched by channel path in ExecuteIFdtCommunicationEventsCall; its
            // order decides which channel receives an event when two entries share a path.
            _ChildChannels = channels;
        }

        /// <summary>
        /// Provides the ApplicationLifetimeManager object for the scheduler to call
        /// application specific behavior.
        /// </summary>
        public void SetApplicationLifetimeManager (ApplicationLifetimeManager applicationLifetimeManager)
        {

            // Unlike the other setters, a null manager is rejected here, because internal lifetime
            // signals and the OnPreparedToRelease event call it directly.
            DbC.RequireParameterNotNull (
                this,
                applicationLifetimeManager);

            _ApplicationLifetimeManager = applicationLifetimeManager;
        }

        /// <summary>
        /// Provides the IDtmFrameApplication reference object for the scheduler
        /// to call FDT methods.
        /// </summary>
        public void SetFrameApplicationReference ( FrameApplicationReference frameApplication )
        {
            // Topology, event, container, dialog, ActiveX, single device data access and internal
            // callbacks are each read from this object at the time of the call, so a later
            // replacement takes effect for following calls.
            _FrameApplication = frameApplication;
        }
        #endregion Methods

        /// <summary>
        /// Starts the execution of a method.
        /// </summary>
        /// <param name="outgoingCall">Information about the call</param>
        /// <returns>Returns the method's return value.</returns>
        object ISyncCallExecution.Execute ( ICallContainer outgoingCall )
        {
            // The call container is expected to be a CallRuntimeInformation; the signal and the
            // positional DestinationMethodParameters read by all the Execute helpers come from it.
            CallRuntimeInformation runtimeInfo = outgoingCall as CallRuntimeInformation;

            // The container's default value is what the caller gets back when an FDT call throws,
            // so a failing frame call does not surface as an exception.
            object returnValue = outgoingCall.DefaultValue;
            // The signal type picks one of two dispatch trees. FDT signals go to frame interfaces,
            // channels or held DTMs; internal signals go to direct execution or the lifetime
            // manager.
            switch ( runtimeInfo.DTMStateMachineSignal.GetSignalType() )
            {
                case HostSignalType.FDT :
                    try
                    {
                         // Any exception from the FDT dispatch is logged and swallowed, and
                         // returnValue keeps the container's default.
                         returnValue = this.ExecuteFdtCall ( runtimeInfo );
                    }
                    catch ( Exception ex )
                    {
                        Log.Warn ( this, "Exception during FDT call: " + runtimeInfo, ex );
                    }
                    break;

                case HostSignalType.Internal :
                    try
                    {
                     // Unlike the FDT branch, an exception here is logged and then rethrown after
                     // its stack trace is preserved, so a failing internal call never returns the
                     // default value.
                     returnValue = this.ExecuteInternalCall ( runtimeInfo );
                    }
                    catch ( Exception ex )
                    {
                        // Log this situation because it occurs very rarely
                        Log.Warn ( this, "Exception during internal call: " + runtimeInfo, ex );
                         // Prevent "The call stack may be corrupt." and Visual Studio debug shut down error
                         ExceptionHelper.PreserveFullStackTrace ( ex );
                         throw;
                    }
                    break;

                default :
                    // Signal types other than FDT and Internal are a contract failure; returnValue
                    // still holds the default at this point.
                    DbC.Fail ( this, "Execution engine doesn't support the signal type." );
                    break;
            }

            return returnValue;
        }

        private object ExecuteFdtCall ( CallRuntimeInformation info )
        {
            // Only request signals are dispatched; any other signal type yields null from the cast
            // and fails the contract check below.
            RequestSignal signal
                = info.DTMStateMachineSignal as RequestSignal;

            DbC.RequireParameterNotNull (
                    this,
                    signal );

            object result = null;

            // The interface type of the signal selects the helper. Communication, parameter and
            // channel signals are matched through their nested Outgoing types, while the other
            // interfaces are compared directly.
            if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtCommunication.Outgoing ) )
            {
                // Calls on the parent communication are executed synchronously through
                // _ParentCommunication.
                result = ExecuteIFdtCommunicationCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtCommunicationEvents.Outgoing ) )
            {
                // Communication events are delivered to one of this DTM's own child channels,
                // located by channel path.
                result = ExecuteIFdtCommunicationEventsCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtTopology ) )
            {
                result = ExecuteIFdtTopologyCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IDtmEvents ) )
            {
                // Events addressed to the frame, including the shutdown notification
                // OnPreparedToRelease.
                result = ExecuteIDtmEventsCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IDtmScanEvents ) )
            {
                result = ExecuteIDtmScanEventsCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtContainer ) )
            {
                result = ExecuteIFdtContainerCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtDialog ) )
            {
                result = ExecuteIFdtDialogCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtActiveX ) )
            {
                result = ExecuteIFdtActiveXCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IDtm ) )
            {
                // IDtm, IDtmParameter and IDtmChannel calls target other DTMs held in the shared
                // collection rather than the frame.
                result = ExecuteIDtmCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IDtmParameter.Outgoing ) )
            {
                result = ExecuteIDtmParameterCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IDtmChannel.Outgoing ) )
            {
                result = ExecuteIDtmChannelCall ( signal, info );
            }
            else if ( signal.GetInterfaceType()
                    == typeof ( BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IDtmSingleDeviceDataAccessEvents ) )
            {
                result = ExecuteIDtmSingleDeviceDataAccessEventsCall ( signal, info );
            }
            else
            {
                // An interface type not covered above is a contract failure, and result stays
                // null.
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) signal );
            }

            return result;
        }

        private object ExecuteIFdtCommunicationCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            // Each branch compares the request signal with a static signal instance and reads its
            // arguments positionally from DestinationMethodParameters. A signal without a matching
            // branch fails the contract and leaves result null.
            object result = null;
            if ( requestSignal == FdtSignals.IFdtCommunication.SequenceStart.Request )
            {
                // return true for ok, return false for not supported
                result = _ParentCommunication.SequenceStart ((string) info.DestinationMethodParameters[0]);
            }
            else
                if ( requestSignal == FdtSignals.IFdtCommunication.SequenceBegin.Request )
            {
                // SequenceBegin and SequenceEnd, like SequenceStart, take a single string argument
                // and return the communication's answer unchanged.
                result = _ParentCommunication.SequenceBegin ((string) info.DestinationMethodParameters[0]);
            }
            else
                    if ( requestSignal == FdtSignals.IFdtCommunication.SequenceEnd.Request )
            {
                result = _ParentCommunication.SequenceEnd ((string) info.DestinationMethodParameters[0]);
            }
            else
                        if ( requestSignal == FdtSignals.IFdtCommunication.Outgoing.ConnectRequest.Request )
            {
                // Connect, disconnect, abort and transaction requests arrive as typed data
                // containers in the first parameter. The answer is wrapped back into the matching
                // Response container.
                FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Request container
                    = info.DestinationMethodParameters[0] as FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Request;
                // No message handler is passed in the outgoing direction; invoke id, protocol id
                // and fieldbus frame come straight from the container.
                bool success = _ParentCommunication.ConnectRequest (
                    null,       // the FDTMessageHandler not used in outgoing direction
                    container.InvokeId,
                    container.ProtocolId,
                    container.FieldbusFrame );

                // Creation of result
                result = new FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response(success);
            }
            else
                            if ( requestSignal == FdtSignals.IFdtCommunication.Outgoing.DisconnectRequest.Request )
            {
                FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Request container
                    = info.DestinationMethodParameters[0] as FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Request;
                // Only the invoke id and fieldbus frame are passed; the boolean answer becomes the
                // Response's success value.
                bool success = _ParentCommunication.DisconnectRequest (
                    container.InvokeId,
                    container.FieldbusFrame );

                // Creation of result
                result = new FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response(success);
            }
            else
                                if ( requestSignal == FdtSignals.IFdtCommunication.Outgoing.Abort.Request )
            {
                FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.Abort.Request container
                    = info.DestinationMethodParameters[0] as FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.Abort.Request;

                // Abort returns nothing, so an empty Response is built only to mark completion.
                _ParentCommunication.Abort (
                    container.FieldbusFrame );

                // Creation of result (no data)
                result = new FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.Abort.Response();
            }
            else
                                    if ( requestSignal == FdtSignals.IFdtCommunication.Outgoing.GetSupportedProtocols.Request )
            {
                // The protocols document from the parent communication is returned as is, without
                // a Response wrapper.
                result = _ParentCommunication.GetSupportedProtocols();
            }
            else
                                        if ( requestSignal == FdtSignals.IFdtCommunication.Outgoing.TransactionRequest.Request )
            {
                FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.TransactionRequest.Request container
                    = info.DestinationMethodParameters[0] as FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.TransactionRequest.Request;

                // The boolean answer is carried into the Response unchanged.
                bool outOfList = _ParentCommunication.TransactionRequest (
                    container.InvokeId,
                    container.FieldbusFrame );

                // Creation of result
                result = new FdtDataContainers.IFdtCommunicationDataContainer.Outgoing.TransactionRequest.Response(outOfList);
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return result;
        }

        private object ExecuteIFdtCommunicationEventsCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            // All communication events share a base request container whose Channel names the
            // child channel that receives the event.
            FdtDataContainers.IFdtCommunicationEventsDataContainer.Outgoing.IFdtCommunicationEventsBaseRequest container
                = info.DestinationMethodParameters[0] as FdtDataContainers.IFdtCommunicationEventsDataContainer.Outgoing.IFdtCommunicationEventsBaseRequest;
            DbC.RequireParameterNotNull(
                this,
                container.Channel);

            FDTChannel calledChannel = null;
            // Search for channel.
            foreach (FDTChannel channel in _ChildChannels)
            {
                // Channel paths are compared as strings with ==, so the match is exact and
                // case-sensitive. The first matching entry in _ChildChannels receives the event.
                if (channel.GetChannelPath() == container.Channel.ChannelPath)
                {
                    calledChannel = channel;
                    break;
                }
            }

            // A path with no matching channel is a contract failure rather than a silent drop.
            DbC.RequireParameterNotNull (
                this,
                calledChannel );

            // The channel gets the original signal and the full parameter array, and its return
            // value is passed back unchanged.
            return calledChannel.Execute(requestSignal, info.DestinationMethodParameters);
        }

        private object ExecuteIFdtTopologyCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            // The topology interface is read from the frame reference on every call.
            IFdtTopology topology = _FrameApplication.FdtTopology;

            if ( requestSignal == BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtTopology.CreateChild.Request )
            {
                // dtmInfo as string
                // parentChannel as object
                DtmType dtmType = (DtmType) info.DestinationMethodParameters[0];
                // The child is described to the frame by the XML information document of the
                // requested DtmType, placed under the path of the given parent channel.
                string dtmInfo = dtmType.DtmInformationXmlDocument;
                result = topology.CreateChild (
                    dtmInfo,
                    DtmChannelToChannelPath ( info.DestinationMethodParameters[1] ) ); // parentChannel
                // An empty string from the frame means no child was created and becomes null, so
                // callers see a single failure value. For example, a returned "" yields null,
                // while a non-empty tag yields a DtmReference wrapping that tag.
                if ( ( result != null ) && ( ( string ) result == string.Empty ) )
                {
                    result = null;
                }

                if ( result != null )
                {
                    DtmReference dtmReference = new DtmReference ( ( string ) result );
                    result = dtmReference;
                }
            }
            else
                if ( requestSignal == FdtSignals.IFdtTopology.DeleteChild.Request )
            {
                // systemTag as object
                // parentChannel as object
                result = topology.DeleteChild (
                    DtmReferenceToSystemTag ( info.DestinationMethodParameters[0] ),    // systemTag
                    DtmChannelToChannelPath ( info.DestinationMethodParameters[1] ) );  // parentChannel
            }
            else
                    if ( requestSignal == FdtSignals.IFdtTopology.GetChildNodes.Request )
            {
                // systemTag as object
                // parentChannel as object
                result = topology.GetChildNodes (
                    DtmReferenceToSystemTag ( info.DestinationMethodParameters[0] ),    // systemTag
                    DtmChannelToChannelPath ( info.DestinationMethodParameters[1] ) );  // parentChannel
            }
            else
                        if ( requestSignal == FdtSignals.IFdtTopology.GetDtmForSystemTag.Request )
            {
                // The instance stays null unless a DTM is found, which selects the null marker
                // below.
                DtmInstance calledDtmInstance = null;

                // systemTag as CoDIA.Services.Extensions.Fdt.Topology.DtmReference
                DtmReference dtmReference
                    = (DtmReference) info.DestinationMethodParameters[0];

                // GetDtmForSystemTag is reference counted: the shared collection is checked first,
                // so a DTM is fetched from the frame only while it is not already held.
                Dtm dtm = _DtmCollection.GetDtm(dtmReference);

                if (dtm == null)
                {
                    // The host's own DTM is placed in the collection by the constructor, so a miss
                    // for the current reference would break that invariant.
                    DbC.Assert (
                        this,
                        ! dtmReference.Equals (BrinoLin.Services.Extension.Fdt.Topology.DtmReference.CurrentDtmReference ),
                        "GetDtmForSystemTag shall never be called for own DTM" );

                    // Call external Frame application
                    IDtm dtmPointer
                        = topology.GetDtmForSystemTag(dtmReference.SystemTag);

                    // Request returned a NULL - we assume that calling DtmEvents.OnError
                    // is not required.
                    if ( dtmPointer != null )
                    {
                        // The wrapper instance and its Dtm entry are created only when the frame
                        // returns a DTM. One count is taken for this request before the entry is
                        // added.
                        calledDtmInstance = new DtmInstance ( dtmReference );

                        dtm = new Dtm(dtmPointer, calledDtmInstance);
                        dtm.Increment();
                        _DtmCollection.Add(dtm);
                    }
                }
                else
                {
                    // A DTM already held is handed out again with one more count. For example, two
                    // requests for the same tag take two counts, and two releases are then needed
                    // before the frame sees a release.
                    calledDtmInstance = dtm.Instance;
                    dtm.Increment();
                }

                // Notice: Must not return an empty string, must return null in that case.
                if (calledDtmInstance == null)
                {
                    // A frame miss is answered with the NullReturnValue marker instead of an empty
                    // string.
                    result = DefaultReturnValues.NullReturnValue.Instance;
                }
                else
                {
                    result = calledDtmInstance;
                }
            }
            else
                            if ( requestSignal == FdtSignals.IFdtTopology.GetDtmInfoList.Request )
            {
                // no input parameters
                result = topology.GetDtmInfoList();
            }
            else
                                if ( requestSignal == FdtSignals.IFdtTopology.GetParentNodes.Request )
            {
                // systemTag as object
                result = topology.GetParentNodes (
                    DtmReferenceToSystemTag ( info.DestinationMethodParameters[0] ) );    // systemTag
            }
            else
                                    if ( requestSignal == FdtSignals.IFdtTopology.ReleaseDtmForSystemTag.Request )
            {
                // systemTag as CoDIA.Services.Extensions.Fdt.Topology.DtmInstance
                bool success = true;

                // ReleaseDtmForSystemTag receives the DtmInstance handed out by
                // GetDtmForSystemTag, not a bare tag, and finds its entry through the instance's
                // reference.
                DtmInstance calledDtmInstance = (DtmInstance) info.DestinationMethodParameters[0];
                DbC.RequireParameterNotNull(this, calledDtmInstance);

                Dtm dtm = _DtmCollection.GetDtm(calledDtmInstance.DtmReference);
                DbC.Assert (
                    this,
                    dtm != null,
                    "Do not have allocated DTM instance to release: " + calledDtmInstance.DtmReference.SystemTag );

                // Each release removes one count, and the frame is told to release the DTM only
                // when the count reaches zero. Example: a count of two drops to one and the call
                // returns true without contacting the frame. A second release drops it to zero,
                // and the frame's answer becomes the result.
                dtm.Decrement();
                if (dtm.GetCount() == 0)
                {
                    DbC.Assert (
                        this,
                        ! calledDtmInstance.DtmReference.Equals (BrinoLin.Services.Extension.Fdt.Topology.DtmReference.CurrentDtmReference ),
                        "ReleaseDtmForSystemTag shall never be called for own DTM" );

                    // The entry is removed before the frame call, so a later GetDtmForSystemTag
                    // for the same tag goes to the frame again. The entry is also gone if the
                    // frame call throws.
                    _DtmCollection.Remove (calledDtmInstance);
                    success = topology.ReleaseDtmForSystemTag (
                        calledDtmInstance.DtmReference.SystemTag );    // systemTag
                }

                result = success;
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return result;
        }

        private object ExecuteIDtmEventsCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            // OnPreparedToRelease is the only event branch that sets a result (an empty Response);
            // all other events return null.
            object result = null;
            IDtmEvents dtmEvents = _FrameApplication.DtmEvents;
            if ( requestSignal == FdtSignals.IDtmEvents.OnApplicationClosed.Request )
            {
                // OnApplicationClosed carries a reason and an optional DTM reference, in that
                // order.
                DbC.Require(
                    this,
                    info.DestinationMethodParameters.Length==2,
                    "Required two parameters!");

                // old FDT 1.1 specification doesn't require to call external application,
                // but we are outside the DTMs' frame application so it's safe to inform
                // external frame applications
                if ( info.DestinationMethodParameters[1] != null )
                {
                    // With a DTM reference present, the notification goes through the frame's
                    // internal interface, which also receives the reference. Without one, only the
                    // reason goes to the standard IDtmEvents callback.
                    _FrameApplication.Internal.OnApplicationClosed (
                        (string) info.DestinationMethodParameters[0],       // reason
                        info.DestinationMethodParameters[1] );              // dtmReference
                }
                else
                { // we NEVER want to go here at the IFdtApplicationClosedEvents because it has no null to determine if shutting down.
                    dtmEvents.OnApplicationClosed (
                        (string) info.DestinationMethodParameters[0] );     // reason
                }
            }
            else
                if ( requestSignal == FdtSignals.IDtmEvents.OnDownloadFinished.Request )
            {
                _FrameApplication.DtmEvents.OnDownloadFinished (
                    (string) info.DestinationMethodParameters[0],           // info
                    (bool) info.DestinationMethodParameters[1] );           // cancelled
            }
            else
                    if ( requestSignal == FdtSignals.IDtmEvents.OnErrorMessage.Request )
            {
                // System tags pass through DtmReferenceToSystemTag, so events naming the current
                // DTM reach the frame with the host's real tag.
                dtmEvents.OnErrorMessage (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]),   // systemTag
                    (string) info.DestinationMethodParameters[1] );                 // errorMessage
            }
            else
                        if ( requestSignal == FdtSignals.IDtmEvents.OnFunctionChanged.Request )
            {
                dtmEvents.OnFunctionChanged (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]) ); // systemTag
            }
            else
                            if ( requestSignal == FdtSignals.IDtmEvents.OnChannelFunctionChanged.Request )
            {
                dtmEvents.OnChannelFunctionChanged (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]),   // systemTag
                    DtmChannelToChannelPath(info.DestinationMethodParameters[1]) ); // channelPath
            }
            else
                                if ( requestSignal == FdtSignals.IDtmEvents.OnInvokedFunctionFinished.Request )
            {
                dtmEvents.OnInvokedFunctionFinished (
                    (string) info.DestinationMethodParameters[0],   // info
                    (bool) info.DestinationMethodParameters[1] );   // success
            }
            else
                                    if ( requestSignal == FdtSignals.IDtmEvents.OnOnlineStateChanged.Request )
            {
                dtmEvents.OnOnlineStateChanged (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]),   // systemTag
                    (bool) info.DestinationMethodParameters[1] );   // online
            }
            else
                                        if ( requestSignal == FdtSignals.IDtmEvents.OnParameterChanged.Request )
            {
                dtmEvents.OnParameterChanged (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]),   // systemTag
                    (string) info.DestinationMethodParameters[1] ); // argument
            }
            else
                                            if ( requestSignal == FdtSignals.IDtmEvents.OnPreparedToRelease.Request )
            {
                // OnPreparedToRelease takes exactly one OnPreparedToRelease.Request container. Its
                // error flag and DTM reference drive the shutdown steps below.
                DbC.Require(
                    this,
                    info.DestinationMethodParameters.Length == 1,
                    "One parameter expected.");
                DbC.Require(
                    this,
                    info.DestinationMethodParameters[0] is FdtDataContainers.IDtmEvents.OnPreparedToRelease.Request,
                    "First parameter must be type of OnPreparedToRelease.Request data container");

                FdtDataContainers.IDtmEvents.OnPreparedToRelease.Request req = (FdtDataContainers.IDtmEvents.OnPreparedToRelease.Request)info.DestinationMethodParameters[0];

                // If no exception occurred, save default xml
                if(!req.IsErrorCase) _Host.SaveDefaultPersistence();

                // Notify host object to terminate its DAS server first
                _ApplicationLifetimeManager.TerminateDASServer();

                // Do not put any other call after the OnPreparedToRelease because
                // afterwards on the FDT side all data which was stored in this DTM host container can be lost.
                // Also, we need to make sure any DTM Callback Server is shutdown first if
                // it receives the final OnPreparedToRelease callback and shutsdown het AppDomain
                dtmEvents.OnPreparedToRelease(DtmReferenceToSystemTag(req.DtmReference));

                // The empty Response is returned only after the frame has been notified.
                result = new FdtDataContainers.IDtmEvents.OnPreparedToRelease.Response();
            }
            else
                                                if ( requestSignal == FdtSignals.IDtmEvents.OnPreparedToReleaseCommunication.Request )
            {
                dtmEvents.OnPreparedToReleaseCommunication (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]) ); // systemTag
            }
            else
                                                    if ( requestSignal == FdtSignals.IDtmEvents.OnPrint.Request )
            {
                dtmEvents.OnPrint (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]),   // systemTag
                    (string) info.DestinationMethodParameters[1] ); // content
            }
            else
                                                        if ( requestSignal == FdtSignals.IDtmEvents.OnProgress.Request )
            {
                // OnProgress expects four positional parameters: system tag, text, a short
                // progress value and a finished flag. Because these are unboxing casts, a boxed
                // int in place of the short would fail the cast.
                dtmEvents.OnProgress (
                    DtmReferenceToSystemTag(info.DestinationMethodParameters[0]),   // systemTag
                    (string) info.DestinationMethodParameters[1],   // info
                    (short) info.DestinationMethodParameters[2],    // progress
                    (bool) info.DestinationMethodParameters[3] );   // finished
            }
            else
                                                            if ( requestSignal == FdtSignals.IDtmEvents.OnScanResponse.Request )
            {
                // The scan response here goes through IDtmEvents; the separate IDtmScanEvents
                // interface has its own helper below.
                dtmEvents.OnScanResponse (
                    (string) info.DestinationMethodParameters[0],   // scanParams
                    (string) info.DestinationMethodParameters[1] ); // scanResult
            }
            else
                                                                if ( requestSignal == FdtSignals.IDtmEvents.OnUploadFinished.Request )
            {
                dtmEvents.OnUploadFinished (
                    (string) info.DestinationMethodParameters[0],   // info
                    (bool)info.DestinationMethodParameters[1] );    // cancelled
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return result;
        }

        private object ExecuteIDtmScanEventsCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            // Only OnScanResponse is handled, and the method returns null in every case.
            IDtmScanEvents dtmScanEvents = _FrameApplication.DtmScanEvents;

            if (requestSignal == FdtSignals.IDtmScanEvents.OnScanResponse.Request)
            {
                // Scan parameters and scan result are both required, in that order.
                DbC.Require(
                    this,
                    info.DestinationMethodParameters.Length == 2,
                    "Required two parameters!");

               dtmScanEvents.OnScanResponse (
                    (string) info.DestinationMethodParameters[0],   // scanParams
                    (string) info.DestinationMethodParameters[1] ); // scanResult
            }
            else
            {
                DbC.Fail(this, "Method not implemented: " + (HostSignal) requestSignal);
            }

            return null;
        }


        private object ExecuteIFdtContainerCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            // Save, lock and unlock each take the DTM reference as their only parameter and return
            // the frame's answer; GetXmlSchemaPath takes none.
            IFdtContainer container = _FrameApplication.FdtContainer;
            if ( requestSignal == FdtSignals.IFdtContainer.SaveRequest.Request )
            {
                result = container.SaveRequest ( DtmReferenceToSystemTag( info.DestinationMethodParameters[0] ) );
            }
            else
                if ( requestSignal == FdtSignals.IFdtContainer.LockDataSet.Request )
            {
                result = container.LockDataSet ( DtmReferenceToSystemTag( info.DestinationMethodParameters[0] ) );
            }
            else
                    if ( requestSignal == FdtSignals.IFdtContainer.UnlockDataSet.Request )
            {
                result = container.UnlockDataSet ( DtmReferenceToSystemTag( info.DestinationMethodParameters[0] ) );
            }
            else
                        if ( requestSignal == FdtSignals.IFdtContainer.GetXmlSchemaPath.Request )
            {
                result = container.GetXmlSchemaPath();
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return result;
        }

        private object ExecuteIDtmSingleDeviceDataAccessEventsCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            // Every branch returns null; no answer from the frame is passed back to the DTM.
            IDtmSingleDeviceDataAccessEvents dtmSingleDeviceDataAccessEvents = _FrameApplication.DtmSingleDeviceDataAccessEvents;
            if ( requestSignal == FdtSignals.IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged.Request )
            {
                // The item list change is always reported for the host's own system tag, and the
                // signal's parameters are not read.
                dtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged ( _Host.HostRuntimeInformation.DtmReference.SystemTag );
            }
            else
                if ( requestSignal == FdtSignals.IDtmSingleDeviceDataAccessEvents.OnItemListResponse.Request )
            {
                // Item list, read and write responses each pass an error code string and a result
                // string positionally.
                dtmSingleDeviceDataAccessEvents.OnItemListResponse (
                    (string) info.DestinationMethodParameters[0],    // errCode
                    (string) info.DestinationMethodParameters[1] );  // result
            }
            else
                    if ( requestSignal == FdtSignals.IDtmSingleDeviceDataAccessEvents.OnReadResponse.Request )
            {
                dtmSingleDeviceDataAccessEvents.OnReadResponse (
                    (string) info.DestinationMethodParameters[0],    // errCode
                    (string) info.DestinationMethodParameters[1] );  // result
            }
            else
                        if ( requestSignal == FdtSignals.IDtmSingleDeviceDataAccessEvents.OnWriteResponse.Request )
            {
                dtmSingleDeviceDataAccessEvents.OnWriteResponse (
                    (string) info.DestinationMethodParameters[0],    // errCode
                    (string) info.DestinationMethodParameters[1] );  // result
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return null;
        }


        private object ExecuteIFdtDialogCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            IFdtDialog fdtDialog = _FrameApplication.FdtDialog;
            if ( requestSignal == FdtSignals.IFdtDialog.UserDialog.Request )
            {
                // The frame's answer to the user dialog is returned unchanged as the result.
                result = fdtDialog.UserDialog (
                    DtmReferenceToSystemTag( info.DestinationMethodParameters[0] ),    // systemTag
                    (string) info.DestinationMethodParameters[1] );                    // userRequest
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return result;
        }

        private object ExecuteIFdtActiveXCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            IFdtActiveX fdtActiveX = _FrameApplication.FdtActiveX;
            if ( requestSignal == FdtSignals.IFdtActiveX.CloseActiveXControlRequest.Request )
            {
                // Closing is addressed by the control's guid string alone, while opening needs the
                // DTM's system tag and a protocol string.
                result = fdtActiveX.CloseActiveXControlRequest (
                    (string) info.DestinationMethodParameters[0] );    // guid
            }
            else
                if ( requestSignal == FdtSignals.IFdtActiveX.OpenActiveXControlRequest.Request )
            {
                result = fdtActiveX.OpenActiveXControlRequest (
                    DtmReferenceToSystemTag( info.DestinationMethodParameters[0] ),    // systemTag
                    (string) info.DestinationMethodParameters[1] );                    // protocol
            }
            else
            {
                DbC.Fail ( this, "Method not implemented: " + ( HostSignal ) requestSignal );
            }

            return result;
        }


        private object ExecuteIDtmCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            DbC.Require ( this, info.DestinationMethodParameters.Length > 0,
                "Missing systemTag for IDtmCall" );

                // Lookup DTM
            DtmInstance calledDtmInstance = (DtmInstance) info.DestinationMethodParameters[0];
            // The first parameter is a DtmInstance obtained through GetDtmForSystemTag. If its
            // reference is not in the shared collection, no call is made and null is returned.
            Dtm dtm = _DtmCollection.GetDtm(calledDtmInstance.DtmReference);

            if (dtm != null)
            {
                // The whole parameter array, including the instance, goes to the Dtm, which
                // unpacks its own arguments.
                result = dtm.Execute(requestSignal, info.DestinationMethodParameters);
            }

            return result;
        }


        private object ExecuteIDtmParameterCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            DbC.Require ( this, info.DestinationMethodParameters.Length > 0,
                "Missing systemTag for IDtmCall" );

                // Lookup DTM
            DtmInstance calledDtmInstance = (DtmInstance) info.DestinationMethodParameters[0];
            // Same lookup as ExecuteIDtmCall: a DTM not held in the collection yields null without
            // a call.
            Dtm dtm = _DtmCollection.GetDtm(calledDtmInstance.DtmReference);

            if (dtm != null)
            {
                result = dtm.Execute(requestSignal, info.DestinationMethodParameters);
            }

            return result;
        }


        private object ExecuteIDtmChannelCall (
            RequestSignal requestSignal,
            CallRuntimeInformation info )
        {
            object result = null;
            DbC.Require ( this, info.DestinationMethodParameters.Length > 0,
                "Missing systemTag for IDtmCall" );

               // Lookup DTM
            DtmInstance calledDtmInstance = (DtmInstance) info.DestinationMethodParameters[0];
            // The channel list is requested from a held DTM and translated into DtmChannel values;
            // a DTM not in the collection gives null.
            Dtm dtm = _DtmCollection.GetDtm(calledDtmInstance.DtmReference);

            if (dtm != null)
            {
                // Execute FDT call
                IFdtChannelCollection channelCollection
                    = dtm.Execute(requestSignal, info.DestinationMethodParameters) as IFdtChannelCollection;

                // Convert FDT channel collection to Signal response collection of FdtChannels.
                ArrayList returnChannels = new ArrayList();

                // channelIndex advances for every channel in the collection, including those
                // skipped below, so each channel's fallback id is its position in the FDT
                // collection.
                int channelIndex = 0;
                foreach (IFdtChannel fdtChannel in channelCollection)
                {
                    // A channel that implements IFdtCommunication is a communication channel;
                    // every other channel is treated as a process channel.
                    IFdtCommunication fdtCommunication = fdtChannel as IFdtCommunication;
                    BrinoLin.Services.Extension.Fdt.Topology.DtmChannelType channelType;
                    if ( fdtCommunication != null )
                    {
                        channelType = BrinoLin.Services.Extension.Fdt.Topology.DtmChannelType.Communication;
                    }
                    else
                    {
                        channelType = BrinoLin.Services.Extension.Fdt.Topology.DtmChannelType.Process;
                    }

                    if ( channelType == BrinoLin.Services.Extension.Fdt.Topology.DtmChannelType.Communication )
                    {
                        string busCategories
                            = fdtCommunication.GetSupportedProtocols();

                        // An empty protocols document leaves this communication channel out of the
                        // result.
                        if ( busCategories.Length > 0 )
                        {
                            PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument fdtBusCategories;
                            try
                            {
                                // The protocols string is parsed with the DTMProtocolsSchema
                                // schema reference. Any exception from parsing, the XPath query or
                                // the Guid conversion is caught below, and the channel is skipped
                                // with a warning.
                                fdtBusCategories = new PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument (
                                    busCategories,
                                    "x-schema:DTMProtocolsSchema.xml" );

                                // Validity is enforced only when XML validation is switched on in
                                // the host's runtime information.
                                if (_Host.HostRuntimeInformation.XmlValidation
                                    && ! fdtBusCategories.Valid)
                                {
                                    DbC.Fail (
                                        this,
                                        "Validation of GetSupportedProtocols (outgoing) document failed: " + busCategories );
                                }

                                XmlNodeList nodeList = fdtBusCategories.SelectNodes(
                                    "/default:FDT/fdt:BusCategories/fdt:BusCategory");
                                // A document without BusCategory elements also leaves the channel
                                // out of the result.
                                if ( nodeList.Count != 0 )
                                {
                                    BrinoLin.Services.Extension.Fdt.Topology.BusCategory[] categories = new BrinoLin.Services.Extension.Fdt.Topology.BusCategory[nodeList.Count];
                                    int index = 0;
                                    foreach ( XmlElement categoryNode in nodeList )
                                    {
                                        // Each category takes its name and Guid from the
                                        // busCategoryName and busCategory attributes. A missing or
                                        // malformed busCategory attribute makes the Guid
                                        // constructor throw, which drops the whole channel.
                                        categories[index++] = new BrinoLin.Services.Extension.Fdt.Topology.BusCategory (
                                            categoryNode.GetAttribute ( "busCategoryName" ),
                                            new Guid ( categoryNode.GetAttribute ( "busCategory" ) ),
                                            null );
                                    }

                                    string channelPath = fdtChannel.GetChannelPath();
                                    // The running index, formatted in invariant culture, is the
                                    // fallback id.
                                    string tempChanIdx =  channelIndex.ToString( CultureInfo.InvariantCulture );

                                    // Temporary solution because a DTM can respond wrong channelPath
                                    try
                                    {
                                        // The id is taken from the second segment of the path
                                        // split on '/'. Example: "/3/Port" splits into "", "3" and
                                        // "Port", giving "3". A path without '/' has one segment,
                                        // so the index access throws, a warning is logged and the
                                        // running index is kept.
                                        tempChanIdx = channelPath.Split('/')[1];
                                    }
                                    catch (Exception)
                                    {
                                        Log.Warn(this, "Unable to parse channelPath " + channelPath);
                                    }

                                    // The communication channel is added with the called DTM's
                                    // reference, its full path and all parsed categories.
                                    returnChannels.Add(
                                        new BrinoLin.Services.Extension.Fdt.Topology.DtmChannel (
                                            tempChanIdx,
                                            calledDtmInstance.DtmReference,
                                            channelType,    // type
                                            channelPath,
                                            categories, // busCategories
                                            false ) );
                                }
                            }
                            catch ( Exception ex )
                            {
                                // Parse failures are logged and swallowed, so one bad channel does
                                // not stop the rest of the list.
                                Log.Warn (this, "Unable to parse GetSupportedProtocols document: "+ busCategories, ex );
                            }
                        }
                    }
                    else // ProcessChannel
                    {
                        // Process channels always get their running index as id and a single
                        // ProcessChannel category with an empty Guid.
                        returnChannels.Add(
                            new BrinoLin.Services.Extension.Fdt.Topology.DtmChannel (
                                channelIndex.ToString( CultureInfo.InvariantCulture ),
                                calledDtmInstance.DtmReference,
                                channelType,    // type
                                fdtChannel.GetChannelPath(),
                                new BrinoLin.Services.Extension.Fdt.Topology.BusCategory[] { new BrinoLin.Services.Extension.Fdt.Topology.BusCategory ( "ProcessChannel", Guid.Empty, null ) }, // busCategories
                                false ) );
                    }

                    ++channelIndex;
                }

                // ToArray with the element type yields a DtmChannel array rather than an object
                // array; with no usable channels it is empty.
                result = returnChannels.ToArray(typeof(BrinoLin.Services.Extension.Fdt.Topology.DtmChannel));
            }

            return result;
        }

        private object ExecuteInternalCall (
            CallRuntimeInformation info )
        {
            RequestSignal requestSignal
                = info.DTMStateMachineSignal as RequestSignal;

            DbC.RequireParameterNotNull (
                    this,
                    requestSignal );

            object result = null;

            // Direct execution requests are checked first; any other internal signal is treated as
            // an application lifetime manager request.
            if ( requestSignal.GetInterfaceType()
                    == typeof ( InternalSignals.DirectExecution.Outgoing) )
            {
                // Any other signal of the DirectExecution interface falls through and returns null
                // without a contract failure.
                if ( requestSignal == InternalSignals.DirectExecution.Outgoing.ExecuteDirect.Request )
                {
                    InternalDataContainers.IDirectExecutionDataContainer.Outgoing.ExecuteDirect.Request execDirectRequest
                        = (InternalDataContainers.IDirectExecutionDataContainer.Outgoing.ExecuteDirect.Request) info.DestinationMethodParameters [0];
                    // lookup DTM
                    Dtm dtm = _DtmCollection.GetDtm(execDirectRequest.CalledDtmInstance.DtmReference);

                    // A DTM not held in the collection is answered with an
                    // InvalidDtmInstanceException inside the response rather than a thrown
                    // exception.
                    if (dtm != null)
                    {
                        // ExecuteDirect answers with a three-element array: an exception object,
                        // an integer implementation type and the string result. IdToResult
                        // combines the first two into the CoDIAException carried by the response.
                        object[] returnParams = dtm.ExecuteDirect(execDirectRequest);

                        if (returnParams != null)
                        {
                            Exception exThrown = (Exception) returnParams[0];
                            int implType = (int) returnParams[1];

                            CoDIAException codiaEx = InternalDataContainers.IDirectExecutionDataContainer.IdToResult(implType, exThrown);
                            string returnValue = (string) returnParams[2];

                            result = new InternalDataContainers.IDirectExecutionDataContainer.Outgoing.ExecuteDirect.Response (
                                codiaEx,
                                returnValue );
                        }
                        else
                        {
                            // A null answer means the DTM does not take direct calls. It is
                            // reported as a DirectCallNotSupportedException with an empty return
                            // string.
                            CoDIAException notSupportedException
                                = new TopologyManagementService.DirectCallNotSupportedException();

                            result = new InternalDataContainers.IDirectExecutionDataContainer.Outgoing.ExecuteDirect.Response (
                                notSupportedException,
                                string.Empty );
                        }
                    }
                    else
                    {
                        CoDIAException invalidDtmException
                            = new TopologyManagementService.InvalidDtmInstanceException ( );

                        result = new InternalDataContainers.IDirectExecutionDataContainer.Outgoing.ExecuteDirect.Response (
                            invalidDtmException,
                            string.Empty );
                    }
                }
            }
            else
            {
                HostSignal signal = info.DTMStateMachineSignal;

                // Dirty and FatalError are recognised but fail the contract, the same as an
                // unknown lifetime signal.
                if ( signal == InternalSignals.ApplicationLifetimeManager.Dirty.Request )
                {
                    DbC.Fail ( this, "Application Lifetime Manager method not implemented: " + signal.Name );
                }
                else
                    if ( signal == InternalSignals.ApplicationLifetimeManager.FatalError.Request )
                {
                    DbC.Fail ( this, "Application Lifetime Manager method not implemented: " + signal.Name );
                }
                else
                    if ( signal == InternalSignals.ApplicationLifetimeManager.DtmIsZombie.Request )
                {
                    // acc. to FDT 1.1 specification it is required to call external application
                    _FrameApplication.Internal.DtmIsZombie();
                }
                else
                    if ( signal == InternalSignals.ApplicationLifetimeManager.InitializeApplication.Request )
                {
                    // The lifetime manager's answer becomes the call result; the manager must have
                    // been set through SetApplicationLifetimeManager beforehand.
                    result = _ApplicationLifetimeManager.InitializeApplication();
                }
                else
                    if ( signal == InternalSignals.ApplicationLifetimeManager.InitializeApplicationFromPersistency.Request )
                {
                    // Persistency data arrive as a byte array followed by the appDataRetrieval
                    // flag, in that order.
                    result = _ApplicationLifetimeManager.InitializeApplicationFromPersistency (
                        (byte[]) info.DestinationMethodParameters[0],  // data
                        (bool) info.DestinationMethodParameters[1] );  // appDataRetrieval
                }
                else
                    if ( signal == InternalSignals.ApplicationLifetimeManager.TerminateApplication.Request )
                {
                    // Termination goes to the lifetime manager, and its answer is returned as the
                    // result.
                    result = _ApplicationLifetimeManager.TerminateApplication();
                }
                else
                {
                    DbC.Fail ( this, "Application Lifetime Manager method not implemented: " + signal.Name );
                }
            }
            return result;
        }

        /// <summary>
        /// Converts from FDT specific DtmReference to its provided attribute string.
        /// </summary>
        private string DtmReferenceToSystemTag ( object dtmReferenceObject )
        {
            // Input that is not a DtmReference fails the contract before the cast.
            DbC.Require ( this, dtmReferenceObject is BrinoLin.Services.Extension.Fdt.Topology.DtmReference,
                "Wrong parameter DtmReference." );

            BrinoLin.Services.Extension.Fdt.Topology.DtmReference dtmReference
                = (BrinoLin.Services.Extension.Fdt.Topology.DtmReference) dtmReferenceObject;

            string systemTag = dtmReference.SystemTag;
            // The CurrentDtmReference placeholder stands for this host's DTM and is replaced by
            // the host's real system tag, so the frame receives the tag it knows for this DTM.
            if ( dtmReference.Equals ( BrinoLin.Services.Extension.Fdt.Topology.DtmReference.CurrentDtmReference ) )
            {
                systemTag = _Host.HostRuntimeInformation.DtmReference.SystemTag;
            }

            return systemTag;
        }

        /// <summary>
        /// Converts from FDT specific DtmChannel to its channelPath attribute.
        /// </summary>
        private string DtmChannelToChannelPath ( object dtmChannelObject )
        {
            // Only DtmChannel objects are accepted, and the frame is given just their channel
            // path.
            DbC.Require ( this, dtmChannelObject is BrinoLin.Services.Extension.Fdt.Topology.DtmChannel,
                "Wrong parameter DtmChannel." );

            BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel
                = (BrinoLin.Services.Extension.Fdt.Topology.DtmChannel) dtmChannelObject;

            return dtmChannel.ChannelPath;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Only the shared DTM collection is disposed; the stored frame, communication, channel
            // and lifetime manager references are left as they are.
            _DtmCollection.Dispose();
        }

        #endregion
    }
    #endregion Scheduler
}
