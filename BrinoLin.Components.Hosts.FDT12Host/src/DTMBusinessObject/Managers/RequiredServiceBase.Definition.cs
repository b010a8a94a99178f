/*
 * Generic holder for a service the manager requires. It keeps the connector and a client given at
 * construction, plus a server that Initialize sets and Release resets to default.
 * Sequence_WaitForResponse is a resumable coroutine that waits for one response, records it as the
 * sequence result, and forwards it to the connector as a CallRuntimeInformation. That object is
 * tagged with the response signal and the caller's call identifier.
 */
using System.Runtime.CompilerServices;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using PrireLin.Services.Application.DataAccess;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers
{
	internal class RequiredServiceBase<TServer, TClient>
		where TClient: IAbstractClient
		where TServer: IAbstractServer
	{
		protected readonly ManagerConnectorBase _connector;
		/// <summary>
		/// Not checked for null, unlike the connector.
		/// </summary>
		public TClient Client { get; private set; }
		/// <summary>
		/// Holds default(TServer), which is null for reference types, before Initialize and after
		/// Release.
		/// </summary>
		public TServer Server { get; private set ;} 

		public RequiredServiceBase(ManagerConnectorBase connector, TClient client)
		{
			DbC.RequireParameterNotNull(this, connector);

			Client = client;
			_connector = connector;
		}

		public void Initialize(TServer server)
		{
			DbC.RequireParameterNotNull(this, server);
			Server = server;
		}

		public void Release()
		{
			Server = default(TServer);
		}

		#region Sequences

		/// <summary>
		/// ExecutionPosition 0 runs the checks and waits, 1 handles the response, and a higher
		/// position throws ExecutionFinishedException. Across a suspension, locals survive on the
		/// context's object stack and arguments in SequenceParameters.
		/// </summary>
		private void Sequence_WaitForResponse_Impl_87000328(SequenceContext context, int callIdentifier, HostSignal responseSignal)
		{
			CallRuntimeInformation constructionParameterObject = default(CallRuntimeInformation);
			object[] result = default(object[]);
			

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// Pops in the reverse of the push order used in case 0.
			if (context.ExecutionPosition > 0)
			{
				result = (object[]) context.PopObject();
				constructionParameterObject = (CallRuntimeInformation) context.PopObject();
			}

			switch (context.ExecutionPosition)
			{
				case 0:
				{
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						 System.Diagnostics.Debugger.Break(); 
					}					

					// The signal must be a ResponseSignal, the call identifier must differ from
					// the context's request identifier, and a child context is rejected.
					DbC.Require(this, responseSignal is ResponseSignal, "Wrong signal type.");
					DbC.Require(this, context.RequestIdentifier != callIdentifier, "Wrong call identifier found. Please set the call identifier as sequence context from the sequence that performs this call.");
					DbC.Require(this, !context.ContextInformation.IsChildContext, "The context cannot be child. Use independent context in this case.");
					
					context.Yield();

					// When no response is available yet, state is saved and the method returns to
					// be resumed later; otherwise execution continues into case 1 immediately.
					if (context.WaitForResponse(1))
					{
						context.PushObject(constructionParameterObject);
						context.PushObject(result);
						context.SequenceParameters[0] = callIdentifier;
						context.SequenceParameters[1] = responseSignal;
						break;
					}

					context.BreakAfterYield = true;
				}
					goto case 1;
				case 1:
				{
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						 System.Diagnostics.Debugger.Break(); 
					}

					// The response result is first recorded as this sequence's result and then
					// also wrapped as a one-element array for the connector.
					context.SetSequenceResult(context.ExecutionResult.Result);
			
					HostSignal eventToProcess = responseSignal;
					result = new object[1] {context.ExecutionResult.Result}; 
					constructionParameterObject = new CallRuntimeInformation(eventToProcess, result);
					_connector.Execute(callIdentifier, constructionParameterObject);

        
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
				}			
					break;
				default:
					if (context.ExecutionPosition > 1)
						throw new ExecutionFinishedException();	
					break;
			}
		}

		/// <summary>
		/// Invoked by CoRoutine; reads the call identifier and response signal back from the
		/// SequenceParameters slots that case 0 fills.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_WaitForResponse_Proxy_87000328(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			int callIdentifier = (int) parameters[0];
			HostSignal responseSignal = (HostSignal) parameters[1];

			Sequence_WaitForResponse_Impl_87000328(context, callIdentifier, responseSignal);
		}

		/// <summary>
		/// A null context is replaced by a new one, and a disposed one throws. The proxy is then
		/// registered as the sequence function before ExecuteSequence starts it.
		/// </summary>
		public void Sequence_WaitForResponse(SequenceContext context, int callIdentifier, HostSignal responseSignal)
		{
			SequenceFunction functionReference = new SequenceFunction(Sequence_WaitForResponse_Proxy_87000328); 
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = functionReference;
            CoRoutine.ExecuteSequence(context, callIdentifier, responseSignal);
		}
        
		#endregion
		
	}
}
