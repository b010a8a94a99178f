/*
 * Implements a pass-through filter that is its own entry point, request server and response
 * client. Synchronous calls go through ExecuteInternal to the exit point. Asynchronous requests
 * pass through the ExecuteRequest hook and on to RequiredServer. Asynchronous responses pass
 * through the ExecuteResponse hook and back to ProvidedClient. Every entry point requires
 * Initialize to have run and requires the container to be a CallRuntimeInformation. By default
 * every hook returns its input unchanged, so the filter forwards calls as they are.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
	/// ----------------------------------------------------------------------------------------
	/// <summary>
	/// Base class for filter with two interfaces - client, server.
	/// </summary>
	/// <remarks>
	/// <para>- Derive from this base class to implement following: gateway, device, communication, 
	///   configuration component.</para>
	/// <para>- This class implements pass-through filter.</para>
	/// </remarks>
	/// ----------------------------------------------------------------------------------------
	public abstract class SimpleFilterBase : HostFilterBase, ISyncCallExecution, 
                                                    IAsyncCallExecutionServer, IAsyncCallExecutionClient
	{
		#region Construction
        /// ----------------------------------------------------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
        /// <param name="hostRuntimeInformation">Collection of several members describing host and device application.</param>
		/// ----------------------------------------------------------------------------------------
		protected SimpleFilterBase(HostRuntimeInformation hostRuntimeInformation)
			: base(hostRuntimeInformation)
		{ }
		#endregion


		#region EntryPoint
        /// ----------------------------------------------------------------------------------------
		/// <summary>
		/// Executes a synchrone call request
		/// </summary>
		/// <param name="syncCall">Container which contains the arguments of the call and which transports the return values back in the call stack.</param>
		/// <returns>Return value and return arguments of the call. These values are also transported back in the CallContainer argument</returns>
		/// <exception cref="Exception">Raised when an exception was thrown while processing the call.</exception>
		/// ----------------------------------------------------------------------------------------
        object ISyncCallExecution.Execute(ISyncCallContainer syncCall)
		{
			// Checks run in order: initialization, then null, then the concrete container type, so
			// the cast below cannot fail.
			DbC.Require(this, IsInitialized,
                            "Simple filter is not initialized, call method 'Initalize'");
			DbC.RequireParameterNotNull(this, syncCall);

			DbC.Require(this, syncCall is CallRuntimeInformation, 
                            "Parameter syncCall should be type of CallRuntimeInfrmation");


            // Derived filters intercept synchronous calls by overriding ExecuteInternal; the
            // default forwards to ExitPoint and returns its result.
            return ExecuteInternal((CallRuntimeInformation)syncCall);
		}
		#endregion

        #region IAsyncCallExecutionServer
        void IAsyncCallExecutionServer.ExecuteRequest(int requestId, IAsyncCallContainer requestCall)
        {
            DbC.Require(this, IsInitialized, 
                            "Simple filter is not initialized, call method 'Initalize'");
            DbC.RequireParameterNotNull(this, requestCall);

            DbC.Require(this, requestCall is CallRuntimeInformation,
                            "Parameter requestCall should be type of CallRuntimeInformation");

            
            // The hook may replace the container or return null to consume the request; null means
            // nothing is forwarded and no response is produced here.
            CallRuntimeInformation transformedCallContainer = ExecuteRequest(requestId,
                (CallRuntimeInformation)requestCall);

            // Forwards with the same requestId, so the later response can be matched to this
            // request.
            if (transformedCallContainer != null)
                RequiredServer.ExecuteRequest(requestId, transformedCallContainer);
        }
        #endregion

        #region IAsyncCallExecutionClient
        void IAsyncCallExecutionClient.ExecuteResponse(int requestId, BrinoLinException result,
            IAsyncCallContainer responseCall)
        {
            DbC.Require(this, IsInitialized, 
                            "Simple filter is not initialized, call method 'Initalize'");
			// A response must always carry a non-null result object, as well as a container.
			DbC.RequireParameterNotNull(this, result);
			DbC.RequireParameterNotNull(this, responseCall);

			DbC.Require(this, responseCall is CallRuntimeInformation,
							"Parameter responseCall should be type of CallRuntimeInformation");


            CallRuntimeInformation transformedCallContainer = ExecuteResponse(requestId,
                                            result, (CallRuntimeInformation)responseCall);

            // Unlike requests, a response cannot be dropped: a null from the hook breaks the
            // contract instead of stopping the call.
            DbC.Ensure(this, transformedCallContainer != null, 
                                "Function call ExecuteRequest returned null object!");

            // The result object is passed on unchanged; only the container can be transformed by
            // the hook.
            ProvidedClient.ExecuteResponse(requestId, result, transformedCallContainer);
        }
        #endregion

        #region Base class overrides
        /// <summary>
        /// Sealed so that every derived filter exposes itself on all three interfaces and changes
        /// behaviour only through the hooks below.
        /// </summary>
        protected sealed override ISyncCallExecution InternalGetEntryPoint()
        {
            return this;
        }

        protected sealed override IAsyncCallExecutionServer InternalGetServer()
        {
            return this;
        }

        protected sealed override IAsyncCallExecutionClient InternalGetClient()
        {
            return this;
        }
        #endregion

        #region Protected - for derived classes
        /// <summary>
        /// Override to inspect or rewrite an outgoing request; return null to stop forwarding.
        /// </summary>
        protected virtual CallRuntimeInformation ExecuteRequest(int requestId,
            CallRuntimeInformation requestCall)
        {
            return requestCall;
        }

        /// <summary>
        /// Override to rewrite a response; must not return null.
        /// </summary>
        protected virtual CallRuntimeInformation ExecuteResponse(int requestId,
            BrinoLinException result, CallRuntimeInformation responseCall)
        {
            return responseCall;
        }

        /// <summary>
        /// Override to wrap a synchronous call, for example work before or after ExecuteDirect.
        /// </summary>
        protected virtual object ExecuteInternal(CallRuntimeInformation syncCall)
        {
            return ExecuteDirect(syncCall);
        }

        /// <summary>
        /// Helper that derived overrides call to continue the synchronous chain; it requires the
        /// exit point to be set.
        /// </summary>
        protected object ExecuteDirect(CallRuntimeInformation syncCall)
        {
            DbC.RequireMemberNotNull(this, ExitPoint);
            return ExitPoint.Execute(syncCall);
        }
        #endregion
    }
}
