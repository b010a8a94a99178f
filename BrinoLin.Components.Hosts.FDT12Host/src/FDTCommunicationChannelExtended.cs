/*
 * Two channel classes add FDT interfaces on top of the base communication channel: the first adds
 * scan request and cancel, and the sealed second also adds setting children addresses. No method
 * does the work itself. Each one puts the inherited _internalChannel first in an object array,
 * followed by its own arguments. It wraps that array with a signal in a CallRuntimeInformation,
 * passes it to the shared _executionEngine, and casts the result. Scan and cancel go through as
 * asynchronous incoming calls returning bool, while the address call is a nested synchronous
 * incoming call returning string.
 */
using Jigfdt.Fdt100;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host
{
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;

    /// <summary>
    /// Channel with the following extensions
    /// <list type="bullet">
    /// <item><see cref="IFdtChannelScan"></see></item>
    /// </list>
    /// </summary>
    /// <seealso cref="FDTCommunicationChannel">
    /// Standard FDTCommunicationChannel.
    /// </seealso>
    public class FDTCommunicationChannelWithScanning :  FDTCommunicationChannel, IFdtChannelScan 
    {
        /// <summary>
        /// Internal, so only code in this assembly can create the channel; all three arguments go
        /// unchanged to the base constructor.
        /// </summary>
        internal FDTCommunicationChannelWithScanning(
            DtmChannel                      channel,
            ISyncCallExecution              executionEngine,
            FDT12Host                             host) : base(channel, executionEngine, host)
        {
        }

        /// <summary>
        /// Returns whatever bool the execution engine produces for the ScanRequest signal; invokeId
        /// and request are passed through untouched.
        /// </summary>
        public bool ScanRequest(string invokeId, string request)
        {
            // The cast unboxes the engine's result, so a null or non-bool result throws here
            // rather than returning false. The argument array order (channel, invokeId, request)
            // is what the ScanRequest signal receives.
            return  (bool)_executionEngine.Execute(
                                                   CallRuntimeInformation.CreateAsynchronousIncoming(
                                                          ExecutionEngineComponents.Types.ExecutionModes.Default,
                                                          FDTSignals.IFdtChannelScan.ScanRequest.Request,
                                                          false,
                                                          AsynchronousCallType.Default,
                                                          true,
                                                          new object[]               
                                                          {
                                                              _internalChannel, invokeId, request
                                                          })
                                           );
        }

        /// <summary>
        /// Same call pattern as ScanRequest but with the CancelAction signal and no request text,
        /// only the channel and invokeId.
        /// </summary>
        public bool CancelAction(string invokeId)
        {
            // Same unboxing rule as ScanRequest: a null or non-bool result from the engine raises
            // an exception at this cast.
            return (bool)_executionEngine.Execute(
                                                   CallRuntimeInformation.CreateAsynchronousIncoming(
                                                          ExecutionEngineComponents.Types.ExecutionModes.Default,
                                                          FDTSignals.IFdtChannelScan.CancelAction.Request,
                                                          false,
                                                          AsynchronousCallType.Default,
                                                          true,
                                                          new object[]               
                                                          {
                                                            _internalChannel, invokeId
                                                          })
                                           );
        }
    }

    

    /// <summary>
    /// Channel with the following extensions
    /// <list type="bullet">
    /// <item><see cref="IFdtChannelScan"></see></item>
    /// <item><see cref="IFdtChannelSubTopology2"></see></item>
    /// </list>
    /// </summary>
    /// <remarks>
    /// This channel is the same as
    /// <see cref="FDTCommunicationChannelWithScanning"/> except that it also include
    /// extension IFdtChannelSubTopology2 as in FDT 1.2.1.
    /// </remarks>
    /// <seealso cref="FDTCommunicationChannelWithScanning">
    /// Standard FDTCommunicationChannel.
    /// </seealso>
    public sealed class FDTCommunicationChannelWithScanningAndTopology :
                       FDTCommunicationChannelWithScanning, IFdtChannelSubTopology2 
    {      
        /// <summary>
        /// Adds nothing beyond the scanning channel's constructor; it exists so this sealed type
        /// can be created with the same three arguments.
        /// </summary>
        internal FDTCommunicationChannelWithScanningAndTopology(
            DtmChannel                      channel,
            ISyncCallExecution              executionEngine,
            FDT12Host                             host) : base(channel, executionEngine, host)
        {
        }

        /// <summary>
        /// Returns the engine's string result for the SetChildrenAdresses signal, given the channel
        /// and the dtmDeviceList text.
        /// </summary>
        public string SetChildrenAdresses(string dtmDeviceList)
        {    
            // Unlike the scan calls, this is built as a nested synchronous incoming call with an
            // empty string argument. A NestedSynchronousAttribute names five signals: get and
            // release DTM for system tag, direct execution, and outgoing get and set parameters.
            string retVal = (string)_executionEngine.Execute(
                                        CallRuntimeInformation.CreateNestedSynchronousIncoming(
                                                ExecutionEngineComponents.Types.ExecutionModes.Default,
                                                FDTSignals.IFdtChannelSubTopology2.SetChildrenAdresses.Request,
                                                "",
                                                new NestedSynchronousAttribute(
                                                   new HostSignal[]
                                                   {
                                                   FDTSignals.IFdtTopology.GetDtmForSystemTag,
                                                   FDTSignals.IFdtTopology.ReleaseDtmForSystemTag,
                                                   InternalSignals.DirectExecution.Outgoing.ExecuteDirect,
                                                   FDTSignals.IDtmParameter.Outgoing.GetParameters,
                                                   FDTSignals.IDtmParameter.Outgoing.SetParameters
                                                   }
                                                  ),
                                                new object[]               
                                                {
                                                    _internalChannel, dtmDeviceList
                                                })
                                           );

            // A reference cast lets a null engine result through, so callers can receive null
            // here, whereas the bool casts above would throw.
            return retVal;
        } 
    }

}
