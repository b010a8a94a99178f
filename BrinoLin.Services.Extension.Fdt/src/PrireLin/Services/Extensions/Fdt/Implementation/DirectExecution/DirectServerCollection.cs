/*
 * Dispatches incoming direct-execution calls to registered DirectServer objects. A call names its
 * target as "service:function" and is run as a coroutine sequence. The sequence walks _servers in
 * registration order and asks each server CanExecute. It deserializes the first parameter string
 * through the shared binder and runs the chosen server's own sequence. The first server whose
 * sequence ends without an unhandled exception supplies the result. While a response is pending,
 * the sequence's locals are pushed onto the SequenceContext and popped on resumption. SetClient
 * has to be called before calls arrive, because the outcome is always sent to _client.
 * CustomSerializationBinder limits type resolution to registered assemblies.
 */
using System;
using System.Collections;
using System.Diagnostics; 
using System.Reflection;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Infrastructure.Helper;


namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
	/// <summary>
	/// Working class for the DirectExecutionService extension.
	/// </summary>
	/// <remarks>
	/// Defines the management of direct function calls to special services (DTM, OnlineDiagnosisService, 
	/// UserInteraction, CommunicationManagement).
	/// </remarks>
	public class DirectServerCollection : ServiceBase, IDirectExecutionServer
	{
		/// <summary>
		/// Domain given to every SequenceContext created for an incoming call.
		/// </summary>
		private readonly string _sequenceDomain;
		/// <summary>
		/// A single binder instance is passed to every DirectServer made by CreateServer, so
		/// assemblies registered later also apply to servers that already exist.
		/// </summary>
		private readonly CustomSerializationBinder _binder;

		/// <summary>
		/// Stays null until SetClient is called.
		/// </summary>
		private IDirectExecutionClient _client;
		/// <summary>
		/// Insertion order is the order in which servers are tried.
		/// </summary>
		private readonly ArrayList _servers = new ArrayList();

		/// <summary>
		/// Constructor of DirectServerCollection.
		/// </summary>
		public DirectServerCollection(string sequenceDomain)
		{
			_sequenceDomain = sequenceDomain;
			_binder = new 	CustomSerializationBinder();
		}

		/// <summary>
		/// Adds the assembly to the binder's list of assemblies it may resolve types from;
		/// duplicates are not filtered.
		/// </summary>
		public void RegisterAssemblyForSerialization(Assembly assy)
		{
			this._binder.RegisterAssemblyForSerialization(assy);
		}

		/// <summary>
		/// Delegate callback function to assign the client to this server object.
		/// </summary>
		/// <param name="client"></param>
		public void SetClient(IDirectExecutionClient client)
		{
			this._client = client;
		}

		/// <summary>
		/// Registers a new DirectExecutionServer object at this collection object.
		/// </summary>
		/// <param name="server">New DirectExecutionServer object.</param>
		public void RegisterServer(DirectServer server)
		{
			// No duplicate check is made, so a server registered twice is tried twice.
			this._servers.Add(server);
		}

		/// <summary>
		/// Called from DCOM interface in order to get a DirectServer and to register it.
		/// </summary>
		/// <param name="target">The access-object for the DirectServer.</param>
		/// <returns></returns>
		public DirectServer CreateServer(object target)
		{
			// The new server is not added to _servers; the caller must pass it to RegisterServer.
			return new DirectServer(target, _binder);
		}

		void IDirectExecutionServer.ExecuteIncomingCallRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference callerDtmReference, string functionName, string[] functionParametersArray)
		{
			// Each incoming call gets a new SequenceContext in this collection's domain.
			this.Sequence_ExecuteIncomingCall(new SequenceContext(this._sequenceDomain), requestId, nestedCallHandle, functionName, functionParametersArray);
		}


		#region Sequence ExecuteIncomingCall - Implementation

		/// <summary>
		/// ExecutionPosition 0 means first entry and 1 means resumption after a server's response.
		/// A negative position throws ExecutionNotStartedException, and a position above 1 throws
		/// ExecutionFinishedException.
		/// </summary>
		private void Sequence_ExecuteIncomingCall_Impl_D965E627(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, string functionName, string[] functionParametersArray)
		{

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			CoDIAException Result = null;
			string FunctionResultXmlDocument = null;
			bool ExecutionSuccessful = false;

			const string FunctionParameterDelimiter = ":";
			string[] ParameterServiceAndFunction = null;
			
			int ServerIndex = 0;

			// Values are popped in the reverse of the push order used before waiting, so
			// ServerIndex comes off first.
			if (context.ExecutionPosition != 0)
			{
				// restore the state saved before waiting for the response
				ServerIndex = (int)context.PopObject();
				ParameterServiceAndFunction = (string[])context.PopObject();
				ExecutionSuccessful = (bool)context.PopObject();
				FunctionResultXmlDocument = (string)context.PopObject();
				Result = (CoDIAException)context.PopObject();
			}

			if (context.ExecutionPosition > 1)
				throw new ExecutionFinishedException();

			bool processResponse = context.ExecutionPosition == 1;

			if (!processResponse)
			{
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				// If no server accepts the call, this default result is what the client receives.
				Result = new FunctionIsNotSupportedException();
				FunctionResultXmlDocument = null;
				ExecutionSuccessful = false;
				// For example, "Dtm:GetStatus" splits into two parts. A name with no colon, or
				// with two colons, does not give length 2, so the loop is skipped and the call is
				// reported as unsupported.
				ParameterServiceAndFunction = functionName.Split(new char[]{Char.Parse(FunctionParameterDelimiter)});
				ServerIndex = 0;
			}

			if (processResponse || ParameterServiceAndFunction.Length == 2)
			{
				// processResponse keeps the loop running on resumption regardless of ServerIndex.
				while (processResponse || ServerIndex < this._servers.Count)
				{
					if (!processResponse)
					{
						DirectServer Server = this._servers[ServerIndex] as DirectServer;
						MethodInfo ServerExecuteMethodInfo = Server.CanExecute(ParameterServiceAndFunction[0], ParameterServiceAndFunction[1]);
						if (ServerExecuteMethodInfo != null )
						{
							object[] FunctionParameters = null;
							bool unwrapped = false;

							try 
							{
								MethodInfo unwrappedMethodInfo;
								// Only functionParametersArray[0] is deserialized. If
								// deserialization or Unwrap throws, Result records the error and
								// the loop moves on to the next server.
								DirectArgHelper.DirectCallValue dirCall = DirectArgHelper.Xml2Obj( functionParametersArray[0], this._binder ) as DirectArgHelper.DirectCallValue;
								DbC.Assert( typeof(DirectArgHelper), dirCall != null, "Unable to deserialize call" );
								dirCall.Unwrap( Server.Target, this._binder, out FunctionParameters, out unwrappedMethodInfo );
								Log.Debug( this, "Incoming DirectExecution: " + dirCall + " Args: " + StringUtils.ArrayToStringBuilder( FunctionParameters ) );
								unwrapped = true;
							}
							catch (Exception ex)
							{
								Result = new InvalidDirectCallParametersException("Exception while executing call", ex);
							}

							if (unwrapped)
							{
								// The server runs in a child context, and Yield lets it proceed.
								Server.Sequence_Execute(context.NewChild(), nestedCallHandle, ServerExecuteMethodInfo, FunctionParameters);
								context.Yield();

								// A true result means the response is still pending. The locals
								// are saved and the original arguments are written back to
								// SequenceParameters, so the proxy can re-enter this method with
								// them.
								if (context.WaitForResponse(1))
								{
									// save the state and continue when the response has arrived
									context.PushObject(Result);
									context.PushObject(FunctionResultXmlDocument);
									context.PushObject(ExecutionSuccessful);
									context.PushObject(ParameterServiceAndFunction);
									context.PushObject(ServerIndex);

									object[] sequenceParameters = context.SequenceParameters;
									sequenceParameters[0] = requestId;
									sequenceParameters[1] = nestedCallHandle;
									sequenceParameters[2] = functionName;
									sequenceParameters[3] = functionParametersArray;
									return;
								}

								// The response is already available, so it is handled in this same
								// pass.
								context.BreakAfterYield = true;
								processResponse = true;
							}
						}
					}

					if (processResponse)
					{
						processResponse = false;

						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							Debugger.Break();

						DbC.AssertResponseType(this, context, typeof(DirectExecutionClientData.ExecuteIncomingCallResponse));
						// An unhandled exception from the server's sequence is wrapped, and the
						// next server is tried.
						Exception exceptionHere = context.ExecutionResult.UnhandledExceptions.Catch();
						if( exceptionHere == null )
						{
							DirectExecutionClientData.ExecuteIncomingCallResponse response = context.ExecutionResult.Result as DirectExecutionClientData.ExecuteIncomingCallResponse;
							FunctionResultXmlDocument = response.FunctionResult;
							Result = response.ResponseCode;
							ExecutionSuccessful = true;
							// The first successful server ends the search.
							break;
						}

						Result = new InvalidDirectCallParametersException("Exception while executing call", exceptionHere);
					}

					// Clears any partial result before the next server is tried.
					FunctionResultXmlDocument = null;
					ServerIndex++;
				}
			}

			if (ExecutionSuccessful == false)
			{
				string warntext = "DirectExecution failed: no registered server can execute this request: " + functionName;
				// The logged Result is the one from the last attempt, or
				// FunctionIsNotSupportedException if no server was tried.
				Log.Info(this, warntext, Result);
			}
			// The client is called on success and on failure alike.
			this._client.ExecuteIncomingCallResponse(requestId, Result, FunctionResultXmlDocument);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		#region Proxy

		[SequenceImplementationFound]
		private void Sequence_ExecuteIncomingCall_Proxy_D965E627(SequenceContext context)
		{
			object[] temp = context.SequenceParameters;
			// Unpacks the parameters in the same order as the arrays built in
			// Sequence_ExecuteIncomingCall and before waiting.
			Sequence_ExecuteIncomingCall_Impl_D965E627(context, /* requestId (copied from CreateSequenceParameterArray of class Sequence) */(int)temp[0], /* nestedCallHandle (copied from CreateSequenceParameterArray of class Sequence) */(NestedCallHandle)temp[1], /* functionName (copied from CreateSequenceParameterArray of class Sequence) */(string)temp[2], /* functionParametersArray (copied from CreateSequenceParameterArray of class Sequence) */(string[])temp[3]);
		}

		#endregion



		#region Sequence ExtensionExecution - Wrapper methods

		private void Sequence_ExecuteIncomingCall(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, string functionName, string[] functionParametersArray)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ExecuteIncomingCall_Proxy_D965E627);
			// A null context is replaced with a default one. A disposed context throws, because it
			// cannot run a sequence again.
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] notCreateSequenceParameterArray = new object[] { requestId, nestedCallHandle, functionName, functionParametersArray};
			CoRoutine.ExecuteSequence( context, notCreateSequenceParameterArray );
		}

		#endregion

		#endregion
	}

	internal class CustomSerializationBinder : System.Runtime.Serialization.SerializationBinder
	{
		ArrayList _knownAssemblies = new ArrayList();

		public CustomSerializationBinder()
		{
			// Starts with the assemblies of String, Uri, CoDIAException and this class.
			this._knownAssemblies.Add(typeof(String).Assembly);
			this._knownAssemblies.Add(typeof(Uri).Assembly);
			this._knownAssemblies.Add(typeof(CoDIAException).Assembly);
			this._knownAssemblies.Add(typeof(CustomSerializationBinder).Assembly); 
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			string name = assemblyName.Split(new char[]{','})[0];
			foreach( Assembly assy in _knownAssemblies )
			{
				// If the name matches but the type is missing, the search continues through the
				// remaining assemblies.
				if (name == assy.GetName().Name )
				{
					Type t = assy.GetType(typeName);
					if ( null != t )
					{
						if (Log.IsEnabledFor.Debug(this)) Log.Debug( this, "DirectExecution resolved: " +typeName+ " to assembly: " + assy.FullName );
						return t;
					}
				}
			}
			// Reached only when no registered assembly yields the type.
			DbC.Fail( this, "Assembly not registered for serialization: " + assemblyName + " - requested type was: " + typeName);
			return null;
		}

		public void RegisterAssemblyForSerialization(Assembly assy)
		{
			this._knownAssemblies.Add(assy);
		}
	}
}
