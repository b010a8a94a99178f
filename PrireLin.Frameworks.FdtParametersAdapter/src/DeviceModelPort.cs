/*
 * Keeps a set of local cache objects in step with a device model dataset through data access and
 * subscription services. At service setup the main port's mapping table is turned into numbered
 * client references, and the main port gets a handler that writes the cache back to the device
 * model. Starting writes the whole cache, then subscribes to every mapped reference; published
 * values then flow back into the cache. Stopping unsubscribes, reads all values once more into the
 * cache and clears the subscription id. Each sequence is a resumable routine that saves its locals
 * on the context while it waits, and a shared mutex keeps writes and the stop sequence from
 * running at once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using PrireLin.Services.Application.DataAccess;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using PrireLin.Services.Implementation.Application.StartStopServerService;
using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.StartStopServerService;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using System.Collections.Generic;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	
	
	/// <summary>
	/// Both required services are fetched under the same alias in InitializeServicesRequest;
	/// GetServiceClient hands out the matching client objects for that alias.
	/// </summary>
	[RequiredService("DeviceModelOfflineDataset", typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer))]
	[ProvidedService(typeof(IStartStopServerServer), typeof(IStartStopServerClient))]
	[ProvidedService(typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
	[RequiredService("DeviceModelOfflineDataset", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
	public class DeviceModelPort : DynamicPortBase
	{

        /// <summary>
        /// Int32.MinValue means "not subscribed"; Start stores the real id, Stop puts the marker
        /// back, and Dispose asserts the marker is set again.
        /// </summary>
        private int _subscriptionId = Int32.MinValue;
        private IBaseSubscriptionServer _dmSubscriptionServer;
        /// <summary>
        /// Key is the client reference given to each mapped object at setup; the value is the cache
        /// object itself, and lookups by object compare references, not values.
        /// </summary>
        protected Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject> _clientRefToCacheDataObject = new Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>();
        /// <summary>
        /// Created in Initialize; taken by the write sequence and by Stop, and released only after
        /// their last request has succeeded.
        /// </summary>
        private BrinoLin.Infrastructure.AsynchronousExecution.CoRoutineMutex _mutex;
        protected BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer _dmDataAccessServer;
        /// <summary>
        /// Indexed by client reference: entry i holds the device model reference for client
        /// reference i, so _dmRefs[ref] stays valid only while both collections are filled
        /// together.
        /// </summary>
        protected List<BrinoLin.Services.Application.DataAccess.DataReference> _dmRefs = new List<BrinoLin.Services.Application.DataAccess.DataReference>();
		public const string DeviceModelDatasetPortAlias = "DeviceModelOfflineDataset";
		
		
		/// <summary>
		/// True only while WriteToCache runs; write requests arriving in that window are recorded
		/// instead of sent.
		/// </summary>
		private bool _backSyncSuspended;
		/// <summary>
		/// Null means no write was requested during the suspension; an empty list means a full
		/// cache write is pending; a non-empty list holds the objects to write.
		/// </summary>
		private List<BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject> _suspendedChangedDataObjects;
		
		public DeviceModelPort() : 
				base(false)
		{
		}
		
		/// <summary>
		/// The as-cast gives null when the base main port is not a StaticMainPortBase, and every
		/// use below would then fail with a null reference.
		/// </summary>
		public StaticMainPortBase MainPort
		{
			get
			{
				return (base.MainPort as StaticMainPortBase);
			}
		}
		
		
		protected override void Initialize()
		{
			this._mutex = new BrinoLin.Infrastructure.AsynchronousExecution.CoRoutineMutex(this.ModuleName);
		}
		
		/// <summary>
		/// Runs once the required services are available; it must finish before Start, since Start
		/// and every write use the references and the handler set here.
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			this._dmSubscriptionServer = (requiredServices.GetService(DeviceModelDatasetPortAlias, typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer)) as BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer);
			this._dmDataAccessServer = (requiredServices.GetService(DeviceModelDatasetPortAlias, typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer)) as BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer);

			// Client references follow the table's enumeration order, for example keys "A" and "B"
			// become references 0 and 1, with _dmRefs[1] pointing at "B". A second call would add
			// duplicate keys and throw.
			IDictionary<string, IBasicObject> objects = this.MainPort.GetAdapterToDeviceModelMappingTable();
			int i = 0;
			foreach (KeyValuePair<string, IBasicObject> pair in objects)
			{
				_clientRefToCacheDataObject.Add(i, pair.Value);
				this._dmRefs.Add(new BrinoLin.Services.Application.DataAccess.DataReference(new DataObjectReferenceValue(pair.Key), i));
				i++;
			}
			// Lets the main port start a write of all or some cache objects; the handler is
			// cleared again in Dispose.
			this.MainPort.UpdateDeviceModelHandler = new StaticMainPortBase.UpdateDeviceModelDelegate(this.Sequence_WriteCacheToDeviceModel);
			this.InitializeServicesResponse();
		}
		
		/// <summary>
		/// Supplies client objects for the services this port uses; the subscription client is
		/// wired to DeviceModel_Published so published values reach the cache.
		/// </summary>
		public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
			if ((portAliasName == DeviceModelDatasetPortAlias))
			{
				if ((requestedService == typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer)))
				{
					BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClient client = new BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClient();
					client.Published += new BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClient.PublishedEventHandler(this.DeviceModel_Published);
					return client;
				}
				if ((requestedService == typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer)))
				{
					return new BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClient();
				}
			}
			// Requests for any other alias or type go to the base class.
			if (portAliasName == "DataSync" && requestedService == typeof(IDataSynchronizationServer))
			{
				return new DataSynchronizationClient();
			}
			return base.GetServiceClient(portAliasName, requestedService);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Stop must have completed before disposal, because only Stop resets the
				// subscription id to the marker value.
				DbC.Assert(this, (_subscriptionId == Int32.MinValue), "DAM disposed before device model was unsubscribed. This is an error in the DM implementation");
				this.MainPort.UpdateDeviceModelHandler = null;
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Data access is served from the main port's dataset, and the start/stop service runs the
		/// Start and Stop sequences in this port's sequence domain.
		/// </summary>
		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if ((serviceName == typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer)))
			{
				return this.MainPort.ModuleDataset.DatasetManager.CreateDataAccessServer(client as BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient);
			}
			if ((serviceName == typeof(IStartStopServerServer)))
			{
				return new StartStopServerServer(client as IStartStopServerClient, this.SequenceDomain, new StartStopServerServer.StartStopServerDelegate(this.Sequence_StartAdapter), new StartStopServerServer.StartStopServerDelegate(this.Sequence_StopAdapter));
			}
			return base.GetService(serviceName, client);
		}
		
		/// <summary>
		/// Resumable body of Start: position 0 writes the full cache, position 1 subscribes all
		/// references, position 2 stores the returned subscription id. Each wait saves the local
		/// response on the context and returns; the next call jumps to the step given by
		/// ExecutionPosition.
		/// </summary>
		private void Sequence_StartAdapter_Impl_D04C7419(SequenceContext context)
		{
			BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse response = default(BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse);
			if ((context.ExecutionPosition < 0))
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			// On any resumed call the saved local is restored first; pops must mirror the pushes
			// at ProcessResult0.
			if ((context.ExecutionPosition != 0))
			{
				response = ((BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse)(context.PopObject()));
			}
			if ((context.ExecutionPosition != 1))
			{
				if ((context.ExecutionPosition == 2))
				{
					goto ProcessResult1;
				}
				if ((context.ExecutionPosition > 2))
				{
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
				}
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				BrinoLin.Infrastructure.Logging.Log.Info(this, "The device model DAM was started");
				// A null change list makes the child sequence write every cached object, so the
				// device model holds the cache values before the subscription starts.
				this.Sequence_WriteCacheToDeviceModel(context.NewChild(), null);
				context.Yield();
				// A true result means the answer is not ready: state is saved and the method
				// returns, to resume at position 1. Otherwise it runs on straight into the next
				// step.
				if (context.WaitForResponse(1))
				{
					goto ProcessResult0;
				}
				context.BreakAfterYield = true;

			}
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			BrinoLin.Infrastructure.Logging.Log.Info(this, "Subscribe values in device model");
			// Subscribes all references at once; the order of _dmRefs is the client reference
			// order from setup.
			this._dmSubscriptionServer.SubscribeRequest(context.RequestIdentifier, this._dmRefs.ToArray());
			context.Yield();
			if (context.WaitForResponse(2))
			{
				goto ProcessResult0;
			}
			context.BreakAfterYield = true;

			ProcessResult1:
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse));
			response = context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse;
			// Published notifications are matched against this id in DeviceModel_Published.
			this._subscriptionId = response.SubscriptionId;

			context.ExecutionState = SequenceContext.SequenceExecutionState.HasSucceeded;
			return;
			// Reached only when a wait must be suspended; the saved value is restored at the top
			// of the next call.
			ProcessResult0:
			context.PushObject(response);
		}
		
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
		private void Sequence_StartAdapter_Proxy_D04C7419(SequenceContext context)
		{
			// Extract input parameters
			object[] seqParameterList = context.SequenceParameters;
			
			// Invoke implementation methods
			Sequence_StartAdapter_Impl_D04C7419(context);
		}
		
		/// <summary>
		/// Entry point used by the start/stop service: a null context starts a new sequence, a
		/// disposed one is rejected, and the proxy is registered so the coroutine runner can resume
		/// the body.
		/// </summary>
		protected virtual void Sequence_StartAdapter(SequenceContext context)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_StartAdapter_Proxy_D04C7419);
			if ((context == null))
			{
				// Start a new sequence
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			
			// Collect input parameters
			object[] seqInputParameters = new object[0];
			
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, seqInputParameters);
		}
		
		/// <summary>
		/// Resumable body of Stop: position 0 takes the mutex, position 1 unsubscribes, position 2
		/// reads all values, position 3 writes them into the cache, clears the subscription id and
		/// releases the mutex.
		/// </summary>
		private void Sequence_StopAdapter_Impl_D2A6E01A(SequenceContext context)
		{
			BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse response = default(BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse);
			if ((context.ExecutionPosition < 0))
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if ((context.ExecutionPosition != 0))
			{
				response = ((BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse)(context.PopObject()));
			}
			if ((context.ExecutionPosition != 1))
			{
				if ((context.ExecutionPosition == 2))
				{
					goto ProcessResult2;
				}
				if ((context.ExecutionPosition == 3))
				{
					goto ProcessResult3;
				}
				if ((context.ExecutionPosition > 3))
				{
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
				}
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				BrinoLin.Infrastructure.Logging.Log.Info(this, "The device model DAM is being closed");
                // When WaitOne returns false the sequence goes on at once; otherwise it waits for
                // response 1, and resuming at position 1 reaches the same unsubscribe step.
                if (!this._mutex.WaitOne(context.RequestIdentifier)) {
                    goto ProcessResult0;
                }
				context.Yield();
				if (context.WaitForResponse(1))
				{
					goto ProcessResult1;
				}
				context.BreakAfterYield = true;

			}
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}

            // Both paths out of the mutex step meet here, so the unsubscribe runs exactly once
            // whether or not the sequence had to wait.
            ProcessResult0:
			BrinoLin.Infrastructure.Logging.Log.Info(this, "Unsubscribe values in device model");
			
			// Uses the id stored by Start; if Start never completed, this still holds
			// Int32.MinValue.
			this._dmSubscriptionServer.UnsubscribeRequest(context.RequestIdentifier, this._subscriptionId);
			context.Yield();
			if (context.WaitForResponse(2))
			{
				goto ProcessResult1;
			}
			context.BreakAfterYield = true;

			ProcessResult2:
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.UnsubscribeResponse));
			BrinoLin.Infrastructure.Logging.Log.Info(this, "Read values from device model to be in sync");
			// A final read of every reference brings the cache up to date with values that may
			// have changed after the last publication.
			this._dmDataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, this._dmRefs.ToArray());
			context.Yield();
			if (context.WaitForResponse(3))
			{
				goto ProcessResult1;
			}
			context.BreakAfterYield = true;

			ProcessResult3:
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse));
			response = context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse;
			// Goes through the suspend/resume pair, so a changed value can start a new write
			// sequence before the mutex below is released.
			this.WriteToCache(response.DataObjects);
			// Must be reset before disposal, since Dispose asserts this marker.
			this._subscriptionId = Int32.MinValue;
			this._mutex.ReleaseMutex();

			context.ExecutionState = SequenceContext.SequenceExecutionState.HasSucceeded;
			return;
			// Reached only when a wait must be suspended; only the read response needs saving,
			// because the earlier answers are checked and not kept.
			ProcessResult1:
			context.PushObject(response);
		}
		
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
		private void Sequence_StopAdapter_Proxy_D2A6E01A(SequenceContext context)
		{
			// Extract input parameters
			object[] seqParameterList = context.SequenceParameters;
			
			// Invoke implementation methods
			Sequence_StopAdapter_Impl_D2A6E01A(context);
		}
		
		protected virtual void Sequence_StopAdapter(SequenceContext context)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_StopAdapter_Proxy_D2A6E01A);
			if ((context == null))
			{
				// Start a new sequence
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			
			// Collect input parameters
			object[] seqInputParameters = new object[0];
			
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, seqInputParameters);
		}
		
		/// <summary>
		/// Resumable body of the cache-to-device-model write. While back sync is suspended it only
		/// records the request and ends. Otherwise it takes the mutex, builds the write list, then
		/// sends freeze, write and commit one after another, each at its own position, and releases
		/// the mutex after the commit succeeds.
		/// </summary>
		private void Sequence_WriteCacheToDeviceModel_Impl_2BE0F3BC(SequenceContext context, IBasicObject[] changedObjects = null)
		{
			BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject cacheDataObject = default(BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject);
			bool dmRefFound = default(bool);
			BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject cachedDataObject = default(BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject);
			List<BrinoLin.Services.Application.DataAccess.DataAccessService.WriteRequestData> writeRequest = default(List<BrinoLin.Services.Application.DataAccess.DataAccessService.WriteRequestData>);
			BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject changedObject = default(BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject);
			int dmRef = default(int);
			KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject> cacheClientRefDataObjectPair = default(KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>);
			KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject> cacheClientRefDataObjectPair0 = default(KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>);
			BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[] EnumerateExpr377 = default(BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[]);
			int EnumerateIndex = default(int);
			List<BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator EnumerateExpr237Enumerator = default(List<BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator);
			BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[] EnumerateExpr289 = default(BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[]);
			int EnumerateIndex0 = default(int);
			Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator EnumerateExpr249Enumerator = default(Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator);
			Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator EnumerateExpr369Enumerator = default(Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator);
			if ((context.ExecutionPosition < 0))
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			// Pops run in exact reverse order of the pushes at ProcessResult1; adding a local
			// means changing both lists.
			if ((context.ExecutionPosition != 0))
			{
				EnumerateExpr369Enumerator = ((Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator)(context.PopObject()));
				EnumerateExpr249Enumerator = ((Dictionary<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator)(context.PopObject()));
				EnumerateIndex0 = ((int)(context.PopObject()));
				EnumerateExpr289 = ((BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[])(context.PopObject()));
				EnumerateExpr237Enumerator = ((List<BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>.Enumerator)(context.PopObject()));
				EnumerateIndex = ((int)(context.PopObject()));
				EnumerateExpr377 = ((BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[])(context.PopObject()));
				cacheClientRefDataObjectPair0 = ((KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>)(context.PopObject()));
				cacheClientRefDataObjectPair = ((KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>)(context.PopObject()));
				dmRef = ((int)(context.PopObject()));
				changedObject = ((BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject)(context.PopObject()));
				writeRequest = ((System.Collections.Generic.List<BrinoLin.Services.Application.DataAccess.DataAccessService.WriteRequestData>)(context.PopObject()));
				cachedDataObject = ((BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject)(context.PopObject()));
				dmRefFound = ((bool)(context.PopObject()));
				cacheDataObject = ((BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject)(context.PopObject()));
			}
			// Positions 2 to 4 jump to the freeze, write and commit result steps; position 1 falls
			// through to the step after the mutex.
			if ((context.ExecutionPosition != 1))
			{
				if ((context.ExecutionPosition == 2))
				{
					goto ProcessResult2;
				}
				if ((context.ExecutionPosition == 3))
				{
					goto ProcessResult3;
				}
				if ((context.ExecutionPosition == 4))
				{
					goto ProcessResult4;
				}
				if ((context.ExecutionPosition > 4))
				{
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
				}
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				// A request arriving while WriteToCache runs is folded into the pending list and
				// sent by ResumeDmBackSync.
				if (this._backSyncSuspended) {
					// A full write request (null or empty) turns the list into the empty "write
					// all" marker. A partial request is merged only when the list is null or
					// already partial, so a pending full write is never narrowed back to a few
					// objects.
					if (changedObjects == null || changedObjects.Length <= 0) {
						if (this._suspendedChangedDataObjects == null) {
							this._suspendedChangedDataObjects = new List<IBasicObject>();
						} else {
							this._suspendedChangedDataObjects.Clear();
						}
					}
					else if (this._suspendedChangedDataObjects == null || this._suspendedChangedDataObjects.Count != 0) {
                        if (this._suspendedChangedDataObjects == null)
                            this._suspendedChangedDataObjects = new List<IBasicObject>();

                        EnumerateExpr377 = changedObjects;
                        for (EnumerateIndex = 0; (EnumerateIndex < EnumerateExpr377.Length); EnumerateIndex = (EnumerateIndex + 1))
                        {
                            changedObject = EnumerateExpr377[EnumerateIndex];
                            dmRefFound = false;
                            EnumerateExpr237Enumerator = this._suspendedChangedDataObjects.GetEnumerator();
                            try
                            {
                                while (EnumerateExpr237Enumerator.MoveNext())
                                {
                                    cachedDataObject = EnumerateExpr237Enumerator.Current;
                                    // Duplicates are found by object reference, so each cache
                                    // object is queued at most once however often it is reported.
                                    if (object.ReferenceEquals(changedObject, cachedDataObject))
                                    {
                                        dmRefFound = true;
                                        break;
                                    }
                                }
                            } finally {
                                EnumerateExpr237Enumerator.Dispose();
                            }
                            if ((dmRefFound == false))
                            {
                                this._suspendedChangedDataObjects.Add(changedObject);
                            }
                        }
                    }
					// Ends the sequence as succeeded without taking the mutex or saving any state.
					goto SequenceFinished;
				}
                // Same mutex pattern as Stop: false continues at once, true waits for response 1
                // and resumes at ProcessResult0.
                if (!this._mutex.WaitOne(context.RequestIdentifier)) {
					goto ProcessResult0;
				}
				context.Yield();
				if (context.WaitForResponse(1))
				{
					goto ProcessResult1;
				}
				context.BreakAfterYield = true;
			}
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			// The write list is rebuilt here on each pass, both after an immediate mutex grant and
			// after resuming at position 1.
			ProcessResult0:
			writeRequest = new List<BrinoLin.Services.Application.DataAccess.DataAccessService.WriteRequestData>();
			// A non-empty array writes only those objects; null or empty writes the whole cache.
			if ((changedObjects != null 
						&& (changedObjects.Length > 0)))
			{
				EnumerateExpr289 = changedObjects;
				for (EnumerateIndex0 = 0; EnumerateIndex0 < EnumerateExpr289.Length; EnumerateIndex0 = (EnumerateIndex0 + 1))
				{
					changedObject = EnumerateExpr289[EnumerateIndex0];
					dmRef = -1;
					// Finds the client reference by a linear search over the cache map by
					// reference, for example a changed object equal to the value stored under key
					// 1 gives dmRef 1.
					EnumerateExpr249Enumerator = _clientRefToCacheDataObject.GetEnumerator();
					try
					{
						while (EnumerateExpr249Enumerator.MoveNext())
						{
							cacheClientRefDataObjectPair = EnumerateExpr249Enumerator.Current;
							if (object.ReferenceEquals(cacheClientRefDataObjectPair.Value, changedObject))
							{
								dmRef = cacheClientRefDataObjectPair.Key;
								break;
							}
						}
						DbC.Assert(this, dmRef >= 0, "Passed changed object is not contained in device model sync list!");
					}
					finally
					{
						EnumerateExpr249Enumerator.Dispose();
					}
					// Traced for dmRef 1: one entry with _dmRefs[1].DataObjectReference, client
					// reference 1 and the object's CopyVariantValue.
					writeRequest.Add(new WriteRequestData(_dmRefs[dmRef].DataObjectReference, dmRef, changedObject.CopyVariantValue));
				}
			}
			else
			{
				EnumerateExpr369Enumerator = _clientRefToCacheDataObject.GetEnumerator();
				try
				{
					while (EnumerateExpr369Enumerator.MoveNext())
					{
						cacheClientRefDataObjectPair0 = EnumerateExpr369Enumerator.Current;
						// The dictionary key serves both as the client reference and as the index
						// into _dmRefs.
						writeRequest.Add(new WriteRequestData(_dmRefs[cacheClientRefDataObjectPair0.Key].DataObjectReference, cacheClientRefDataObjectPair0.Key, cacheClientRefDataObjectPair0.Value.CopyVariantValue));
					}
				}
				finally
				{
					EnumerateExpr369Enumerator.Dispose();
				}
			}
			BrinoLin.Infrastructure.Logging.Log.Info(this, "Write cache to device model");
			BrinoLin.Infrastructure.Logging.Log.Debug(this, "Freeze");
			// Freeze, write and commit are sent in this order, each only after the previous one
			// was asserted successful.
			this._dmDataAccessServer.FreezeRequest(context.RequestIdentifier);
			context.Yield();
			if (context.WaitForResponse(2))
			{
				goto ProcessResult1;
			}
			context.BreakAfterYield = true;

			ProcessResult2:
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.FreezeResponse));
			BrinoLin.Infrastructure.Logging.Log.Debug(this, "Write DataObjects");
			this._dmDataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequest.ToArray());
			context.Yield();
			if (context.WaitForResponse(3))
			{
				goto ProcessResult1;
			}
			context.BreakAfterYield = true;

			ProcessResult3:
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.WriteDataObjectsResponse));
			BrinoLin.Infrastructure.Logging.Log.Debug(this, "Commit");
			// The mutex is still held here; it is released only once the commit response has been
			// checked.
			this._dmDataAccessServer.CommitRequest(context.RequestIdentifier);
			context.Yield();
			if (context.WaitForResponse(4))
			{
				goto ProcessResult1;
			}
			context.BreakAfterYield = true;
			
			ProcessResult4:
			
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.CommitResponse));
			this._mutex.ReleaseMutex();

			// The suspended path joins here, so it also reports success.
			SequenceFinished:
			context.ExecutionState = SequenceContext.SequenceExecutionState.HasSucceeded;
			return;
			// Saves every local in fixed order for the pops at the top, and stores the change list
			// back as the sequence parameter so the proxy passes it again on resume.
			ProcessResult1:
			context.PushObject(cacheDataObject);
			context.PushObject(dmRefFound);
			context.PushObject(cachedDataObject);
			context.PushObject(writeRequest);
			context.PushObject(changedObject);
			context.PushObject(dmRef);
			context.PushObject(cacheClientRefDataObjectPair);
			context.PushObject(cacheClientRefDataObjectPair0);
			context.PushObject(EnumerateExpr377);
			context.PushObject(EnumerateIndex);
			context.PushObject(EnumerateExpr237Enumerator);
			context.PushObject(EnumerateExpr289);
			context.PushObject(EnumerateIndex0);
			context.PushObject(EnumerateExpr249Enumerator);
			context.PushObject(EnumerateExpr369Enumerator);
			context.SequenceParameters[0] = changedObjects;
		}
		
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
		private void Sequence_WriteCacheToDeviceModel_Proxy_2BE0F3BC(SequenceContext context)
		{
			// Extract input parameters
			object[] seqParameterList = context.SequenceParameters;
			// Restores the change list from slot 0, where the public entry point put it and the
			// save step keeps it.
			BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[] changedObjects = ((BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject[])(seqParameterList[0]));
			
			// Invoke implementation methods
			Sequence_WriteCacheToDeviceModel_Impl_2BE0F3BC(context, changedObjects);
		}
		
		/// <summary>
		/// Used both as the main port's update handler and as a child of Start; a null or empty
		/// array means a full write.
		/// </summary>
		private void Sequence_WriteCacheToDeviceModel(SequenceContext context, [Optional()] IBasicObject[] changedObjects)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_WriteCacheToDeviceModel_Proxy_2BE0F3BC);
			if ((context == null))
			{
				// Start a new sequence
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			
			// Collect input parameters
			object[] seqInputParameters = new object[1];
			seqInputParameters[0] = changedObjects;
			
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, seqInputParameters);
		}
		
		/// <summary>
		/// Handler for the subscription client's Published event, wired up in GetServiceClient.
		/// </summary>
		private void DeviceModel_Published(PublishNotificationData[] data)
		{
			// Exactly one notification is accepted, and it must carry the id stored by Start;
			// values that arrive before Start has stored its id fail this check.
			DbC.Require(this, data.Length == 1, "Only one subscription expected");
			DbC.Require(this, data[0].SubscriptionId == this._subscriptionId, "Subscription ID unknown");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "New values from device model");
			// The main port is told only when at least one cached value really differed.
			if (this.WriteToCache(data[0].Data))
			{
				MainPort.OnParametersChanged();
			}
		}
		
		/// <summary>
		/// Copies received values into the cache objects chosen by client reference and returns
		/// whether any value differed. An unknown client reference throws KeyNotFoundException from
		/// the dictionary indexer.
		/// </summary>
		private bool WriteToCache(BrinoLin.Services.Application.DataAccess.DataContainer[] data)
		{
            // Suspends back sync while cache values are set, so writes asked for meanwhile are
            // collected and sent once, afterwards.
            this.SuspendDmBackSync();
			bool somethingChanged = false;
			foreach (BrinoLin.Services.Application.DataAccess.DataContainer dataObject in data)
			{
				System.Collections.Generic.KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>  pair = new System.Collections.Generic.KeyValuePair<int, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>(dataObject.ClientReference,  _clientRefToCacheDataObject[dataObject.ClientReference]);
				// Values equal to the cached one are skipped; they neither count as a change nor
				// get written again.
				if(pair.Value.VariantValue.Equals(dataObject.Value) == false)
				{
					somethingChanged = true;
					pair.Value.VariantValue = dataObject.Value;
					BrinoLin.Infrastructure.Logging.Log.Debug(this, "WriteToCache: " + dataObject.Name + " (" + dataObject.Value + ")");
				}
			}

			if(somethingChanged)
				BrinoLin.Infrastructure.Logging.Log.Debug(this, "Something has changed");
			else
				BrinoLin.Infrastructure.Logging.Log.Debug(this, "Nothing has changed");
            // Runs the collected writes, if any, as a new sequence after the cache has been
            // updated.
            this.ResumeDmBackSync();
			return somethingChanged;
		}
		
		private void SuspendDmBackSync()
		{
			this._backSyncSuspended = true;
			// Null resets the pending state, so a resume with nothing requested starts no write.
			this._suspendedChangedDataObjects = null;
		}
		
		private void ResumeDmBackSync()
		{
			this._backSyncSuspended = false;
			// A null list means no write was requested; an empty one turns into an empty array,
			// which makes the write sequence send the whole cache.
			if ((this._suspendedChangedDataObjects != null)) {
				BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context = new SequenceContext(this.SequenceDomain);
				this.Sequence_WriteCacheToDeviceModel(context, this._suspendedChangedDataObjects.ToArray());
				// The array passed above is a copy, so clearing the list does not affect the
				// started sequence.
				this._suspendedChangedDataObjects.Clear();
				this._suspendedChangedDataObjects = null;
			}
		}
	}
}
