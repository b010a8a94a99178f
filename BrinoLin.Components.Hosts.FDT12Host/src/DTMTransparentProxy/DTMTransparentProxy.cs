#region Using Directives

using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Jigfdt.Fdt100;
using PrireLin.Services.Extensions.Fdt;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

#endregion


#region DTMTransparentProxy namespace

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
#region DTMCommunicationCallbacks class

	/// <summary>
	/// Communication class with callbacks
	/// </summary>
	public class DTMCommunicationCallbacks : IFdtCommunication
	{
		#region Fields (2) 

		protected readonly IFdtCommunication _communication;
		protected readonly DTMTransparentProxyBase _dtmCallback;

		#endregion Fields 
		#region Constructors (1) 

		/// <summary>
		/// Creates a new instance of the DTMCommunicationCallbacks class
		/// </summary>
		/// <param name="communication">communication object</param>
		/// <param name="dtmCallback">callback object</param>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the specified communication object is null</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the specified dtmcallback object is null</exception>
		public DTMCommunicationCallbacks(IFdtCommunication communication, DTMTransparentProxyBase dtmCallback)
		{
			DbC.RequireParameterNotNull(this, communication);
			DbC.RequireParameterNotNull(this, dtmCallback);

			_communication = communication;
			_dtmCallback = dtmCallback;
		}

		#endregion Constructors 

		#region Methods (8) 

		/// <summary>
		/// Opens an uninterruptible, prioritized communication sequence
		/// </summary>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		/// <returns>true, if the sequence has been started successfully, false if not</returns>
		public bool SequenceStart(string fieldbusFrame)
		{
			// Every forwarded call is wrapped in a begin and end log entry. If the inner call
			// throws, no end entry is written.
			_dtmCallback.LogBeginOutgoing("IFdtCommunication.SequenceStart", fieldbusFrame);
			bool result = _communication.SequenceStart(fieldbusFrame);
			_dtmCallback.LogEndOutgoing("IFdtCommunication.SequenceStart", result);

			return result;
		}

		/// <summary>
		/// Closes a communication sequence
		/// </summary>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		/// <returns>true, if the sequence has been finished successfully, false if not</returns>
		public bool SequenceEnd(string fieldbusFrame)
		{
			_dtmCallback.LogBeginOutgoing("IFdtCommunication.SequenceEnd", fieldbusFrame);
			bool result = _communication.SequenceEnd(fieldbusFrame);
			_dtmCallback.LogEndOutgoing("IFdtCommunication.SequenceEnd", result);

			return result;
		}

		/// <summary>
		/// Opens a communication connection and sets it to 'Connecting'. Note that this method, called during “connection setup” mode, 
		/// may be executed before the end of the associated communication channel open procedure
		/// </summary>
		/// <param name="callBack">reference to callback object implementing IFdtCommunicationEvents interface
		/// used for referral on fieldbus events</param>
		/// <param name="invokeId">defined by calling DTM</param>
		/// <param name="protocolId">defines the communication protocol to be used. This protocol is chosen by the 
		/// superior DTM out of the existing protocols in the DTM Catalog.</param>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		/// <returns>return value is true, if the parameter can be supplied according to the specification of this 
		/// interface. This method is executed in the connection setup mode. Depending on the realization, a 
		/// physical connection with the device may or may not already have been opened.For use with the OnConnectComplete service. 
		/// Only the InvokeID of the transmitted request is contained in the delayed response together with the result (reference to physical connection)</returns>
		/// <exception cref="System.ArgumentNullException">the specified value cannot be null</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">the specified value can not be empty</exception>
		public virtual bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId,
		                           string fieldbusFrame)
		{
			#region DESIGN BY CONTRACT, INVARIANTS: CHECK

			DbC.RequireParameterNotNull(this, invokeId);
			DbC.RequireParameterNotNull(this, protocolId);
			DbC.RequireParameterNotNull(this, fieldbusFrame);

			// Null has already been rejected by the checks above, so these only reject the empty
			// string.
			DbC.Require(this, invokeId != string.Empty, "Value cannot be empty.");
			DbC.Require(this, protocolId != string.Empty, "Value cannot be empty.");
			DbC.Require(this, fieldbusFrame != string.Empty, "Value cannot be empty.");

			#endregion DESIGN BY CONTRACT, INVARIANTS: CHECK

			_dtmCallback.LogBeginOutgoing("IFdtCommunication.ConnectRequest", invokeId, protocolId, fieldbusFrame);
			// The proxy callback is passed down instead of the caller's callBack. Connection
			// events therefore come back through the proxy, and the callBack argument itself is
			// not used here.
			bool result = _communication.ConnectRequest(_dtmCallback, invokeId, protocolId, fieldbusFrame);
			_dtmCallback.LogEndOutgoing("IFdtCommunication.ConnectRequest", result);

			return result;
		}

		/// <summary>
		/// Opens an uninterruptible, high priority communication sequence
		/// </summary>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		/// <returns>true, if the sequence has been started successfully, false if not</returns>
		public bool SequenceBegin(string fieldbusFrame)
		{
			_dtmCallback.LogBeginOutgoing("IFdtCommunication.SequenceBegin", fieldbusFrame);
			bool result = _communication.SequenceBegin(fieldbusFrame);
			_dtmCallback.LogEndOutgoing("IFdtCommunication.SequenceBegin", result);

			return result;
		}

		/// <summary>
		/// Closes an existing communication.For use with the OnDisconnectComplete service. 
		/// Only the InvokeID of the transmitted request is contained in the delayed response together with the result.
		/// </summary>
		/// <param name="invokeId">defined by communication partner</param>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		/// <returns>return value is true, if the parameter can be supplied according to the specification of this 
		/// interface. This method is executed in the communication mode. Depending on the realization, a 
		/// physical connection with the device may or may not already have been closed.</returns>
		public virtual bool DisconnectRequest(string invokeId, string fieldbusFrame)
		{
			_dtmCallback.LogBeginOutgoing("IFdtCommunication.DisconnectRequest", invokeId, fieldbusFrame);
			bool result = _communication.DisconnectRequest(invokeId, fieldbusFrame);
			_dtmCallback.LogEndOutgoing("IFdtCommunication.DisconnectRequest", result);

			return result;
		}

		/// <summary>
		/// This service allows aborting a pending communication request identified by a transmitted call reference 
		/// to the called DTM. The service can be used directly from connection level.No reply is returned.
		/// </summary>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		public virtual void Abort(string fieldbusFrame)
		{
			_dtmCallback.LogBeginOutgoing("IFdtCommunication.Abort", fieldbusFrame);
			_communication.Abort(fieldbusFrame);
			_dtmCallback.LogEndOutgoing("IFdtCommunication.Abort");
		}

		/// <summary>
		/// Usage during negotiation of the channel between two DTMs and over all levels to the various connections
		/// </summary>
		/// <returns>comma-separated list of supported protocol names. The supporting protocols are the same as 
		/// those defined in Section 11.</returns>
		public virtual string GetSupportedProtocols()
		{
			_dtmCallback.LogBeginOutgoing("IFdtCommunication.GetSupportedProtocols");
			string result = _communication.GetSupportedProtocols();
			_dtmCallback.LogEndOutgoing("IFdtCommunication.GetSupportedProtocols", result);

			return result;
		}

		/// <summary>
		/// The method requests the transmission of the service contained in fieldbusFramewithin an existing DTM connection
		/// </summary>
		/// <param name="invokeId">defined by communication partner</param>
		/// <param name="fieldbusFrame">explicit communication frame</param>
		/// <returns>return value is true, if the parameter can be supplied according to the specification of this 
		/// interface. For use with the OnTransactionComplete service. 
		/// Only the InvokeID of the transmitted request is contained in the delayed response together with the response result.</returns>
		public virtual bool TransactionRequest(string invokeId, string fieldbusFrame)
		{
			// Transaction traffic goes through the communication-specific log entries, unlike the
			// other calls here.
			_dtmCallback.LogBeginOutgoingCommunication("IFdtCommunication.TransactionRequest", invokeId, fieldbusFrame);
			bool result = _communication.TransactionRequest(invokeId, fieldbusFrame);


			// A refused request is logged through the generic outgoing log with the request frame
			// in the text, so that failures show what was sent.
			if (result == true)
				_dtmCallback.LogEndOutgoingCommunication("IFdtCommunication.TransactionRequest", result);
			else
				_dtmCallback.LogEndOutgoing(string.Format(System.Globalization.CultureInfo.InvariantCulture,"IFdtCommunication.TransactionRequest (request was: {0})", fieldbusFrame), result);

			return result;
		}

		#endregion Methods 
	}

#endregion
}

#endregion

#region FDT12Host namespace

namespace BrinoLin.Components.Hosts.FDT12Host {
	#region FDTChannel class
	/// <summary>
	/// The base class for the transparent implementation of the Fdt100.IChannel interface.
	/// </summary>
	public abstract class FDTChannel : IFdtChannel, IFdtFunctionBlockData {
		#region Fields (5) 

		/// <summary>
		/// _invokeIdToCallback holds callbacks until a connect response arrives. _commRefToCallback
		/// holds them for as long as the connection lives.
		/// </summary>
		protected readonly Services.Extension.Fdt.Topology.DtmChannel	_internalChannel;
		protected readonly	StringToCallback							_invokeIdToCallback;
		protected readonly	StringToCallback							_commRefToCallback;
		protected readonly	Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry.ISyncCallExecution	_executionEngine;
		internal readonly	FDT12Host									_host;

		#endregion Fields 
		#region Constructors (1) 


		/// <summary>
		/// Creates a new instance of the FDTChannel class
		/// </summary>
		/// <param name="channel">channel object</param>
		/// <param name="executionEngine">execution engine</param>
		/// <param name="host">FDT host</param>
		protected FDTChannel(Services.Extension.Fdt.Topology.DtmChannel channel, Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry.ISyncCallExecution executionEngine, FDT12Host host) {
			_internalChannel		= channel;
			_executionEngine		= executionEngine;
			_host					= host;
			_invokeIdToCallback		= new StringToCallback();
			_commRefToCallback		= new StringToCallback();
		}
		#endregion Constructors 

		#region IFdtChannel Members 

		/// <summary>
		/// Reads exported parameterswhich are protocol-specific ofthe function block owning this channel.
		/// </summary>
		/// <param name="parameterPath">Full path of the selected parameter, e.g. "Parameters>Variables>Application"</param>
		/// <param name="protocolId">Defines the communication protocol for reading. This parameter is chosen 
		/// by the superior DTM out of the existing protocols for this channel.</param>
		/// <returns>Channel parameters as XML document string. 
		/// The format of this stream is defined in the “Fdtpar.xsd” XML schema definition.</returns>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'parameterPath' is an empty string</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'parameterPath' is null</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'protocolId' is an empty string</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'protocolId' is null</exception>
		public string GetChannelParameters(string parameterPath, string protocolId) {
			// Channel parameter calls are turned into request signals and run synchronously
			// through the execution engine. The cast assumes the engine always returns the
			// matching Response type.
			Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.GetChannelParameters.Request	request = new Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.GetChannelParameters.Request(_internalChannel, parameterPath, protocolId);

			Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.GetChannelParameters.Response	response = (Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.GetChannelParameters.Response) _executionEngine.Execute(Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.UndefinedOrWhatever, DefaultReturnValues.IFdtChannel.GetChannelParameters, DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtChannel.GetChannelParameters.Request, request));

			return response.Parameters;
		}
 
		/// <summary>
		/// Writes channel specific parameters for a single protocol-specific entry in the channel parameter list.
		/// </summary>
		/// <param name="parameterPath">Exact path of one parameter in an array</param>
		/// <param name="protocolId">Defines the communication protocol used for writing. This parameter is chosen by the 
		/// superior DTM out of the existing protocols for this channel.</param>
		/// <param name="xmlDocument">Channel parameter list. The format of this stream is defined in the “Fdtpar.xsd” XML schema definition.</param>
		/// <returns>True if the parameters were sent successfully; otherwise false.</returns>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'parameterPath' is an empty string</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'parameterPath' is null</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'protocolId' is an empty string</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'protocolId' is null</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'xmlDocument' is an empty string</exception>
		/// <exception cref="BrinoLin.Infrastructure.DesignByContract.ContractViolationException">if the parameter 'xmlDocument' is null</exception>
		public bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument) {
			Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.SetChannelParameters.Request		request		= new Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.SetChannelParameters.Request(_internalChannel, parameterPath, protocolId, xmlDocument);
			
			Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.SetChannelParameters.Response	response	= (Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtChannelDataContainer.SetChannelParameters.Response) _executionEngine.Execute(Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.UndefinedOrWhatever, DefaultReturnValues.IFdtChannel.SetChannelParameters, DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtChannel.SetChannelParameters.Request, request));

			return response.Ok;
		}
 
		/// <summary>
		/// Returns the channel path and name for reasons of documentation 
		/// as a continuous string starting at root level in topology tree.
		/// </summary>
		/// <returns>Channel path</returns>
		public string GetChannelPath() {
			return _internalChannel.ChannelPath;
		}

		/// <summary>
		/// Gives back information about the offered channel functions.
		/// </summary>
		/// <param name="operationState">Operation state</param>
		/// <returns>Channel functions in an xml document</returns>
		public string GetChannelFunctions(string operationState) {
			// The XML string is the default value the engine uses for the call; it declares an
			// empty Standard Functions list.
			return  (string) _executionEngine.Execute(Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.UndefinedOrWhatever, "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMChannelFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\"><Functions label=\"Standard Functions\" fdt:name=\"\" help=\"\"></Functions></FDT>", DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtChannelActiveXInformation.GetChannelFunctions.Request, _internalChannel, operationState));
		}

		/// <summary>
		/// Gives back a fail Safe information ofthe offered channel functions.
		/// </summary>
		/// <param name="systemTag">FBInstance identifier</param>
		/// <returns>String represents information Data</returns>
		public string GetFBInstanceData(string systemTag) {
			// The same fixed, empty fail-safe document is returned for any systemTag.
			return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTFailSafeDataSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"></FDT>";
		}

		/// <summary>
		/// Sends a interpartes message for select a FBInstance. 
		/// The caller is a decentralised DTM and it's the decentralised host that retransmit the message.
		/// </summary>
		/// <param name="systemTag">FBInstance identifier</param>
		/// <returns>always false</returns>
		public bool SelectFBInstance(string systemTag) {
			return false;
		}

		/// <summary>
		/// This routes outgoing communication events to the callback registered for the connection.
		/// The reply object is null only when the signal is unknown and the contract failure does
		/// not throw.
		/// </summary>
		internal object Execute(Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.RequestSignal requestSignal, params object[] args) {
            object result = null;
			if( requestSignal == DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnAbort.Request) {
				DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnAbort.Request abortRequest = args[0] as DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnAbort.Request;
				// Abort and transaction replies are looked up by BaseCommunicationReference, while
				// disconnect replies use CommunicationReference.
				IFdtCommunicationEvents communicationEvents = _commRefToCallback[abortRequest.BaseCommunicationReference];

				// A reply for an unknown or already-closed connection is only logged, and a normal
				// response object is still returned.
				if( communicationEvents == null)
					Log.Warn(this, "No OnAbort callback for CommRef found: " + abortRequest.CommunicationReference);
				else {
					communicationEvents.OnAbort(abortRequest.CommunicationReference);
					// After an abort the connection is forgotten, so later replies for it only
					// produce the warning above.
					_commRefToCallback.Remove(abortRequest.BaseCommunicationReference);
				}

				result = new DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnAbort.Response();
			} else if( requestSignal == DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnConnectResponse.Request) {
				DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnConnectResponse.Request connectResponse = args[0] as DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnConnectResponse.Request;
				IFdtCommunicationEvents communicationEvents = _invokeIdToCallback[connectResponse.InvokeId];
				// A connect response must match a pending invoke id. An unmatched id fails this
				// contract check instead of being skipped.
				DbC.RequireParameterNotNull(this, communicationEvents);

				// The invoke id is single-use. A second connect response with the same id
				// therefore fails the check above.
				_invokeIdToCallback.Remove(connectResponse.InvokeId);

				// The callback is only kept for later events when a connection was actually
				// created. If the same reference is added twice, the dictionary Add throws.
				if( connectResponse.ConnectionCreated)
					_commRefToCallback.Add(connectResponse.CommunicationReference, communicationEvents);

				IFdtCommunicationEvents2 communicationEvents2 = communicationEvents as IFdtCommunicationEvents2;

				// The extended callback is used only when the frame runs FDT 1.2.1 and the
				// callback supports IFdtCommunicationEvents2; otherwise the plain response is
				// sent.
				if( this._host.HostRuntimeInformation.FrameApplicationInformation.FrameFdtVersion == FdtVersion.Fdt121 && communicationEvents2 != null)
					communicationEvents2.OnConnectResponse2(connectResponse.InvokeId, "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMEnvironmentSchema.xml\" xmlns:fdtvers=\"x-schema:DTMInformationSchema.xml\">  <ParentVersion>   <fdtvers:FDTVersion major=\"1\" minor=\"2\" release=\"0\" build=\"1\" />  </ParentVersion></FDT>", connectResponse.FieldbusFrame);
				else
					communicationEvents.OnConnectResponse(connectResponse.InvokeId, connectResponse.FieldbusFrame);

				result = new DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnConnectResponse.Response();
			} else if( requestSignal == DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnDisconnectResponse.Request) {
				DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnDisconnectResponse.Request disconnectResponse = args[0] as DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnDisconnectResponse.Request;
				IFdtCommunicationEvents communicationEvents = _commRefToCallback[disconnectResponse.CommunicationReference];

				if( communicationEvents == null)
					Log.Warn(this, "No OnDisconnectResponse callback for CommRef found: " + disconnectResponse.CommunicationReference);
				else {
					// The callback is dropped only when the connection was really released, but
					// the reply is forwarded in both cases.
					if( disconnectResponse.ConnectionReleased)
						_commRefToCallback.Remove(disconnectResponse.CommunicationReference);

					communicationEvents.OnDisconnectResponse(disconnectResponse.InvokeId, disconnectResponse.FieldbusFrame);
				}

				result = new DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnDisconnectResponse.Response();
			} else if( requestSignal == DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnTransactionResponse.Request) {
				DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnTransactionResponse.Request transactionRespose = args[0] as DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnTransactionResponse.Request;
				IFdtCommunicationEvents communicationEvents = _commRefToCallback[transactionRespose.BaseCommunicationReference];

				if( communicationEvents == null)
					Log.Warn(this, "No OnTransactionResponse callback for CommRef found: " + transactionRespose.BaseCommunicationReference);
				else
					communicationEvents.OnTransactionResponse(transactionRespose.InvokeId, transactionRespose.FieldbusFrame);

				result = new DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing.OnTransactionResponse.Response();
			} else
				DbC.Fail(this, "Method not implemented");

            return result;
		}

		public string Identifier {
			get {
				return _internalChannel.Identifier;
			}
		}
		#endregion IFdtChannel Members 
		#region Internal Classes 

		#region StringToCallback class
		/// <summary>
		/// Mapping of string to IFdtCommunicationEvents reference
		/// </summary>
		protected class StringToCallback {
			#region Fields 

			/// <summary>
			/// This initializer and the constructor both assign a new dictionary, so the
			/// constructor's instance is the one used.
			/// </summary>
			private readonly Dictionary<string, IFdtCommunicationEvents> _content = new Dictionary<string, IFdtCommunicationEvents>();

			#endregion Fields 
			#region Constructors (1) 

			/// <summary>
			/// Creates a new instance of the StringToCallback class
			/// </summary>
			public StringToCallback() {
				_content = new Dictionary<string, IFdtCommunicationEvents>();
			}

			#endregion Constructors 
			#region Methods (3) 

			/// <summary>
			/// Add a new key/value
			/// </summary>
			/// <param name="key">key</param>
			/// <param name="callback">IFdtCommunicationEvents callback object</param>
			public void Add(string key, IFdtCommunicationEvents callback) {
				// Keys are upper-cased with the invariant culture, so "ab" and "AB" are the same
				// entry. A null key throws on ToUpper.
				_content.Add(key.ToUpper(System.Globalization.CultureInfo.InvariantCulture), callback);
			}

			/// <summary>
			/// Removes a key/value pair
			/// </summary>
			/// <param name="key">key</param>
			public void Remove(string key) {
				// Removing a key that is not present does nothing.
				_content.Remove(key.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
			}

			/// <summary>
			/// Gets the connection component from the dictionary
			/// </summary>
			/// <param name="key">key</param>
			/// <value>The connection component.</value>
			/// <returns>the requested object or null if no value has found</returns>
			public IFdtCommunicationEvents this[string key] {
				get {
					IFdtCommunicationEvents result;
					// A missing key gives null rather than an exception, and callers rely on that
					// for their null checks.
					if (_content.TryGetValue(key.ToUpper(System.Globalization.CultureInfo.InvariantCulture), out result))
						return result;
					else
						return null;
				}
			}

			#endregion Methods 
		}
		#endregion StringToCallback class

		#endregion Internal Classes 
	}
#endregion
}
#endregion
