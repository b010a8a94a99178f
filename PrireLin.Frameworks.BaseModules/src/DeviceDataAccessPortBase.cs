/*
 * Exposes device parameter reads as a user-interaction function on a port of a device application
 * module. A client call to the registered "ReadDeviceParameter" function stores the caller's
 * handle under a fresh sequence context and starts a resumable read sequence. That sequence first
 * waits for the device connection through the inherited Sequence_WaitOnline, then reads the real
 * device parameters among the requested objects, and finally reports flags, values and tags of
 * every requested object through FunctionExecutionFinishedNotification. Sequences follow the
 * CoRoutine pattern: each Impl method resumes at context.ExecutionPosition, and every local it
 * still needs is pushed on the context before suspending and popped back in reverse order on
 * re-entry. The activate and deactivate sequences do nothing beyond their diagnostic break point.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using static PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Provides a base implementation for a port of a device application module.
    /// </summary>
    /// <remarks>This port class is intended to provide access to the device data and it also includes
    /// a handler for user interaction functions.</remarks>
    public abstract class DeviceDataAccessPortBase : OnlineFunctionExecutionPortBase
    {
        /// <summary>
        /// The handle of each running read, by its sequence context, so that each read started
        /// through ReadDeviceParameter reports on its own handle.
        /// </summary>
        private readonly Dictionary<SequenceContext, FunctionInstanceHandle> _functionHandles = new Dictionary<SequenceContext, FunctionInstanceHandle>();
        /// <summary>
        /// Registered on each requested data object while a read is pending and removed again when
        /// the read succeeds; its notifications are ignored.
        /// </summary>
        private readonly DummySubscriber _dummySubscriber = new DummySubscriber();

        /// <summary>
        /// Passes false for automatic dataset locking and true to suppress automatic offline to
        /// online synchronization when the port is activated online.
        /// </summary>
        protected DeviceDataAccessPortBase(OnlineSessionBase session) : base(false, true, session)
        { }


        #region overrides
        /// <summary>
        /// Called at the end of the InitializeInternal method.
        /// </summary>
        /// <remarks>Registers the function "ReadDeviceParameter" at the function execution server.
        /// </remarks>
        protected override void Initialize()
        {
            // Links the function name to ReadDeviceParameter and to the inherited
            // CancelFunctionExecution, which only takes effect while Sequence_WaitOnline is
            // waiting for a connection state change.
            FunctionDescriptor desc = new FunctionDescriptor("ReadDeviceParameter", ReadDeviceParameter, CancelFunctionExecution);
            FunctionExecutionServer.AddFunctionDescriptor(desc);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // No services are requested, so the response is given at once.
            InitializeServicesResponse();
        }
        #endregion



        #region Port behaviour
        #region Sequence_ActivateOnlinePort/Sequence_ActivateOnlinePort_Request
        /// <summary>
        /// Has a single step at position 0; re-entering at any later position throws
        /// ExecutionFinishedException.
        /// </summary>
        private void Sequence_ActivateOnlinePort_Impl_DC9464E3(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                    break;
                default:
                    if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
                    break;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SequenceImplementationFound()]
        private void Sequence_ActivateOnlinePort_Proxy_DC9464E3(SequenceContext context)
        {
            Sequence_ActivateOnlinePort_Impl_DC9464E3(context);
        }

        /// <summary>
        /// Creates a context when none is given, refuses a disposed one, binds the proxy as its
        /// sequence function and starts it with an empty parameter array.
        /// </summary>
        protected override void Sequence_ActivateOnlinePort(SequenceContext context)
        {
            SequenceFunction func = new SequenceFunction(Sequence_ActivateOnlinePort_Proxy_DC9464E3);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = func;

            object[] parameters = new object[] {
			};
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Sequence_DeactivateOnlinePort/Sequence_DeactivateOnlinePort_Request
        private void Sequence_DeactivateOnlinePort_Impl_B4515B2B(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                    break;
                default:
                    if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
                    break;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SequenceImplementationFound()]
        private void Sequence_DeactivateOnlinePort_Proxy_B4515B2B(SequenceContext context)
        {
            Sequence_DeactivateOnlinePort_Impl_B4515B2B(context);
        }

        /// <summary>
        /// Same start pattern as activation; this sequence likewise finishes in its first step.
        /// </summary>
        protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
        {
            SequenceFunction func = new SequenceFunction(Sequence_DeactivateOnlinePort_Proxy_B4515B2B);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = func;

            object[] parameters = new object[] {
			};
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion
        #endregion



        #region read sequences
        /// <summary>
        /// Exists only so that data objects have a subscriber while a read is pending;
        /// ChangedIndication does nothing.
        /// </summary>
        private class DummySubscriber : ISyncSubscriber
        {
            public void ChangedIndication(Object sender, IPublishingReasons reason, Object argument)
            {
            }
        }

        /// <summary>
        /// Starts reading the requested device parameters.
        /// </summary>
        /// <param name="handle">The handle of the function instance.</param>
        /// <param name="parameters">The parameters of the function.</param>
        /// <returns>Always null; the result is reported when the read is finished.</returns>
        protected internal object ReadDeviceParameter(FunctionInstanceHandle handle, FunctionParameters parameters)
        {
            // A new context per call keeps each key in _functionHandles unique.
            SequenceContext readContext = new SequenceContext(SequenceDomain);
            // The handle is registered before the sequence starts, because the sequence may run to
            // its end inside this call and then looks up and removes the entry; the lock is shared
            // with that removal.
            lock (_functionHandles)
                _functionHandles[readContext] = handle;
            Sequence_StartReadDeviceParameter(readContext, parameters);
            // The result is delivered later through FunctionExecutionFinishedNotification, not as
            // this return value.
            return null;
        }

        #region Sequence_Read_m_Impl/Read_m_Request
        /// <summary>
        /// Position 0 waits for a connection, position 1 issues the read and position 2 builds the
        /// result. A cancel or failure skips straight to the end, where the handle is notified with
        /// the response code and functionResult, which stays null unless the read succeeds.
        /// </summary>
        private void Sequence_StartReadDeviceParameter_Impl_C81354E3(SequenceContext context, FunctionParameters parameters)
        {
            ReadDeviceDataFunctionParameters functionParameters = null;
			ReadDeviceDataFunctionResult functionResult = null;
			System.Collections.Generic.List<PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase> dataObjects = null;
			BrinoLin.Services.Application.DataAccess.DataReference ddr = default(BrinoLin.Services.Application.DataAccess.DataReference);
			PrireLin.Frameworks.DataObjects.Framework.IAttribute attribute = null;
			ReadMultipleDataObjectsResponse result = null;
			System.Collections.Generic.List<BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData> data = null;
			BrinoLin.Services.Application.DataAccess.DataReference ddr2 = default(BrinoLin.Services.Application.DataAccess.DataReference);
			PrireLin.Frameworks.DataObjects.Framework.IAttribute attribute2 = null;
			BrinoLin.Services.Application.DataAccess.DataReference[] readReferences = null;
			int readIndex = new int();
			BrinoLin.Services.Application.DataAccess.DataReference[] resultReferences = null;
			int resultIndex = new int();
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
                // On re-entry the locals are restored in the exact reverse of the push order used
                // when suspending; changing one list without the other corrupts the restored
                // state.
                resultIndex = (int)context.PopObject();
				resultReferences = (BrinoLin.Services.Application.DataAccess.DataReference[])context.PopObject();

				readIndex = (int)context.PopObject();
				readReferences = (BrinoLin.Services.Application.DataAccess.DataReference[])context.PopObject();

				attribute2 = (PrireLin.Frameworks.DataObjects.Framework.IAttribute)context.PopObject();
				ddr2 = (BrinoLin.Services.Application.DataAccess.DataReference)context.PopObject();
				data = 
				(System.Collections.Generic.List<BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData>)context.PopObject();
				result = (ReadMultipleDataObjectsResponse)context.PopObject();
				attribute = (PrireLin.Frameworks.DataObjects.Framework.IAttribute)context.PopObject();
				ddr = (BrinoLin.Services.Application.DataAccess.DataReference)context.PopObject();
				dataObjects = 
				(System.Collections.Generic.List<PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>)context.PopObject();
				functionResult = (ReadDeviceDataFunctionResult)context.PopObject();
				functionParameters = (ReadDeviceDataFunctionParameters)context.PopObject();
			}
            int position = context.ExecutionPosition;
            bool suspended = false;
            // Only positions 0 to 2 exist; a higher position means the last step has already run.
            if (position > 2) throw new ExecutionFinishedException();
            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				functionParameters = parameters as ReadDeviceDataFunctionParameters;
				// A missing or wrongly typed parameter object fails this contract instead of
				// reaching the read.
				DbC.Require(this, functionParameters != null, "No parameters or parameters are not ReadDeviceDataFunctionParameters");
				functionResult = null;

				// Runs the inherited wait as a child; its outcome is read from ExecutionResult at
				// position 1. Sequence_WaitOnline clears the cancel flag when it starts, so Cancel
				// reflects only a cancel requested during this wait.
				Sequence_WaitOnline(context.NewChild());
				context.Yield();
				// True means the child is still pending: the sequence suspends and is later
				// re-entered at position 1. False means it has already answered, so execution
				// falls through to position 1 within this call.
				if (context.WaitForResponse(1))
					suspended = true;
				else
				{
					context.BreakAfterYield = true;
					position = 1;
				}
            }
            if (!suspended && position == 1)
            {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Cancel is checked first, so a cancelled wait reports "Canceled" rather than a
				// missing connection; both cases skip the read and position 2.
				if (Cancel)
					context.SetSequenceResult(new CoDIAException("Canceled"));
				else if (!context.ExecutionResult.IsSuccessful())
					context.SetSequenceResult(new CoDIAException("No connection to device"));
				else
				{
					dataObjects = new System.Collections.Generic.List<PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>();
					readReferences = functionParameters.Parameters;
					for (readIndex = 0; readIndex < readReferences.Length; readIndex++)
					{
						ddr = readReferences[readIndex];
						attribute = SessionDataObjectContainer.ToplevelTreenode.FindDataObject(ddr.DataObjectReference);
						DbC.Assert(this, attribute!=null, "DataObject not found: "+ddr);
						// Every found object gets the dummy subscriber, even one that is not read,
						// because the result loop removes it from each requested reference.
						attribute.AddUsingSubscriber(_dummySubscriber);
						// Only real device parameters go to the device; for the other objects the
						// current session value is reported. For example, with references to
						// device parameter A and virtual parameter B, only A is read, yet the
						// result holds entries for A and then B.
						if (attribute.IsDeviceParameter && !attribute.IsVirtualDeviceParameter)
							dataObjects.Add((PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase)attribute);
					}
					// The same call follows the subscriber removal loop after the read.
					SessionDataObjectContainer.ToplevelTreenode.TransactionFinished();

					ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, dataObjects.ToArray());
					context.Yield();
					// Same suspend-or-fall-through choice as after the wait, here resuming at
					// position 2.
					if (context.WaitForResponse(2))
						suspended = true;
					else
					{
						context.BreakAfterYield = true;
						position = 2;
					}
				}
            }
            if (!suspended && position == 2)
            {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(this, context, typeof(ReadMultipleDataObjectsResponse));
				result = context.ExecutionResult.Result as ReadMultipleDataObjectsResponse;
				// On failure the read's response code goes into the sequence result and
				// functionResult stays null.
				if (result.IsSuccessful())
				{
					data =new System.Collections.Generic.List<BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData>();
					// Walks the full requested list again (the same array as readReferences), so
					// the result has one entry per reference, in request order.
					resultReferences = functionParameters.Parameters;
					for (resultIndex = 0; resultIndex < resultReferences.Length; resultIndex++)
					{
						ddr2 = resultReferences[resultIndex];
						attribute2 = SessionDataObjectContainer.ToplevelTreenode.FindDataObject(ddr2.DataObjectReference);
						attribute2.RemoveUsingSubscriber(_dummySubscriber);
						// ClientReference is copied from the request so that the caller can match
						// each value to its own reference.
						data.Add(new BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData(attribute2.Flags, ddr2.ClientReference, attribute2.VariantValue, attribute2.Tag));
					}
					SessionDataObjectContainer.ToplevelTreenode.TransactionFinished();
					functionResult = new ReadDeviceDataFunctionResult(data.ToArray());
				}
				else
					context.SetSequenceResult(new CoDIAException("Unable to read desired objects", context.ExecutionResult.ResponseCode));
            }
            // Suspending saves every local in the push order that the pops above reverse, and
            // keeps parameters in SequenceParameters[0], from where the proxy passes them back on
            // re-entry.
            if (suspended)
            {
                context.PushObject(functionParameters);
                context.PushObject(functionResult);
                context.PushObject(dataObjects);
                context.PushObject(ddr);
                context.PushObject(attribute);
                context.PushObject(result);
                context.PushObject(data);
                context.PushObject(ddr2);
                context.PushObject(attribute2);
                context.PushObject(readReferences);
                context.PushObject(readIndex);
                context.PushObject(resultReferences);
                context.PushObject(resultIndex);
                context.SequenceParameters[0] = parameters;
                return;
            }
            FunctionInstanceHandle finishedHandle;
            lock (_functionHandles)
            {
                // TryGetValue leaves finishedHandle at its default when the context was never
                // registered, as when the sequence is started directly rather than through
                // ReadDeviceParameter.
                _functionHandles.TryGetValue(context, out finishedHandle);
                _functionHandles.Remove(context);
            }
            // Reports whatever response code the context holds at this point: the error set above,
            // or the read's own code on success.
            FunctionExecutionServer.FunctionExecutionFinishedNotification(finishedHandle, context.ExecutionResult.ResponseCode, functionResult);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SequenceImplementationFound()]
        private void Sequence_StartReadDeviceParameter_Proxy_C81354E3(SequenceContext context)
        {
            // Unpacks the parameters stored by the start method or by the suspend step.
            object[] SequenceParameters = context.SequenceParameters;
            Sequence_StartReadDeviceParameter_Impl_C81354E3(context, (FunctionParameters)SequenceParameters[0]);
        }

        /// <summary>
        /// A null context gets a fresh one here, and that context has no entry in _functionHandles.
        /// </summary>
        protected void Sequence_StartReadDeviceParameter(SequenceContext context, FunctionParameters parameters)
        {
            SequenceFunction func = new SequenceFunction(Sequence_StartReadDeviceParameter_Proxy_C81354E3);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = func;

            object[] sequenceParameters = new object[] {
                parameters
			};
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        #endregion
        #endregion
    }
}
