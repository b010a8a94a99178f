/*
 * Makes a port whose activation and deactivation run as resumable coroutine sequences, started by
 * the port-connect client's requests. Initialization checks that a module dataset and a main port
 * exist. Service setup fetches a data-sync server when locking is enabled and subscribes the
 * activate and deactivate handlers. Activation optionally locks the dataset, records whether the
 * lock succeeded, runs the subclass activation and then answers; deactivation runs the subclass
 * deactivation and then unlocks if the lock had succeeded. The _datasetLocked flag is the state
 * shared between the two sequences.
 */
using System;
using System.Diagnostics;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.PersistentSettings;
using CollectPersistentWritableDataObjectsVisitor =
	PrireLin.Frameworks.DataObjects.Framework.CollectPersistentWritableDataObjectsVisitor;

namespace PrireLin.Frameworks.BaseModules
{
	/// <summary>
	/// Abstract base class for dynamic device application module ports using a mandatory design model for the device.
	/// </summary>
	/// <remarks>
	/// Kapselt die Kommunikation (Open/Close von Session und Dataset in MMI-Manager) hin zu einem MainPort.
	/// </remarks>
	public abstract class DeviceModelDynamicPortBase : AbstractPortBase, IDynamicPort
	{
		/// <summary>
		/// Alias under which the data-sync server is requested during service initialization.
		/// </summary>
		public const string DataSyncPortName = "DataSync";

		//
		// Private dynamic services

		private IDataSynchronizationServer _dataSync;
		/// <summary>
		/// When false, _dataSync is never fetched, no lock or unlock is sent, and the debug locking
		/// check may log warnings.
		/// </summary>
		private readonly bool _supportLockDataset;
		/// <summary>
		/// Written only from the lock response during activation; deactivation reads it to decide
		/// whether an unlock request is needed.
		/// </summary>
		private bool _datasetLocked = false;

		protected DeviceModelDynamicPortBase(bool supportLockDataset)
		{
			_supportLockDataset = supportLockDataset;
		}

		protected internal override void InitializeInternal()
		{
			Log.Debug(this, "InitializeInternal", null);

			// Rejects any instance name containing "StaticMainPort"; the ordinal comparison makes
			// the match case-sensitive.
			DbC.Assert(this, PortInstanceName.IndexOf("StaticMainPort", StringComparison.Ordinal) == -1,
				"You have chosen the wrong base class for your port (you should use MainPortBase)");

			// dataset connect or pure connect?
			DbC.Require(this, ModuleDataset != null,
				"DeviceModelSessionPortBase is designed to be used with DataObjectContainerDatasetBase module datasets");

			// main port connection!
			DbC.Require(this, MainPort != null, "DeviceModelSessionPortBase is designed to be used with IDeviceModelStaticMainPort main ports");
		}
        
		protected internal override void InitializeServicesInternal(RequiredServices requiredServices)
		{
			Log.Debug(this, "InitializeServicesInternal", null);

			//
			// Initialize dynamic services

			// dynamic dependent services
			if (_supportLockDataset)
			{
				// Both sequences rely on this being non-null whenever _supportLockDataset or
				// _datasetLocked is true.
				_dataSync = requiredServices.GetService(DataSyncPortName, typeof(IDataSynchronizationServer)) as IDataSynchronizationServer;
				DbC.Assert(this, _dataSync != null, "Didn't get data sync server");
			}

			// our own statemachine
			_portConnectClient.PortActivateRequest += PortConnectClient_PortActivateRequest;
			_portConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;
		}

		/// <summary>
		/// Subclass steps run as child sequences, and the parent waits for them to complete before
		/// it answers the port-connect client.
		/// </summary>
		protected internal abstract void Sequence_ActivatePort(SequenceContext context);
		protected internal abstract void Sequence_DeactivatePort(SequenceContext context);
		
		public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
			DbC.RequireNotDisposed(this, _disposed);

			// dataSync betreibt keine Führungsrolle!
			if (requestedService == typeof(IDataSynchronizationServer))
				return new DataSynchronizationClient();

			// Data-sync requests above get a new DataSynchronizationClient on every call; all
			// other services are resolved by the base class.
			return base.GetServiceClient(portAliasName, requestedService);
		}

		//
		// Abkapselungen von ModuleDataset, DataContainer, MainPort und DeviceModel (innerhalb von MainPort)

		public sealed override void OnPersistenceSet()
		{
		}

		protected PersistentSettingsStorageBase PerUserDtmFamilySettings
		{
			get { return MainPort.PerUserDtmFamilySettings; }
		}

		protected PersistentSettingsStorageBase AllUsersDtmFamilySettings
		{
			get { return MainPort.AllUsersDtmFamilySettings; }
		}

		protected IDeviceModelStaticMainPort MainPort
		{
			get { return _mainPort; }
		}

		public OfflineDeviceModelBase Dataset
		{
			// The as cast yields null instead of throwing when the container is not an
			// OfflineDeviceModelBase.
			get { return ModuleDataset.DataObjectContainer as OfflineDeviceModelBase; }
		}

		protected bool IsDatasetLocked
		{
			get { return _datasetLocked; }
		}

		public string TechnicalFrameName
		{
			// Read from the configuration on every access; nothing is cached.
			get { return GetConfigAttribute("TechnicalEnvironmentName"); }
		}

		public string ApplicationFrameName
		{
			get { return GetConfigAttribute("ApplicationEnvironmentName"); }
		}

		//
		// Compatibility helpers

		[Conditional("DEBUG")]
		protected internal virtual void CheckModuleDatasetLocking(IDataObjectTreeNode tree)
		{
			// The Conditional attribute drops calls to this method outside DEBUG builds; it only
			// logs and changes no state.
			Log.Debug(this, "CheckModuleDatasetLocking", null);

			if (!_supportLockDataset) // DataSyncPort existing or not?
			{
				// Walks the hierarchy below the given node and collects persistent writable data
				// objects, which are then listed one per warning line.
				var visitor = new CollectPersistentWritableDataObjectsVisitor();
				tree.VisitHierarchy(visitor);
				if (visitor.GetDataObjects().Length > 0)
				{
					Log.Warn(this, "Portinstance " + PortInstanceName + " of DAM " + ModuleName +
						" is providing DataAccessService on PERSISTENT WRITABLE data objects without locking the dataset. Affected dataobjects:");
					foreach (var dataObject in visitor.GetDataObjects())
						Log.Warn(this, "  " + dataObject.FullQualifiedName);
				}
			}
		}

		//
		// Port Connect

		private void PortConnectClient_PortActivateRequest(int requestId)
		{
			DbC.RequireNotDisposed(this, _disposed);

			// Every request starts a fresh context in SequenceDomain, while deactivation uses the
			// shutdown domain.
			Sequence_PortConnectClient_ActivatePortRequest(new SequenceContext(SequenceDomain), requestId);
		}

		private void Sequence_PortConnectClient_ActivatePortRequest(SequenceContext context, int requestId)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			// Registering the proxy lets the coroutine engine re-enter the sequence, and requestId
			// travels as its only parameter.
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_PortConnectClient_ActivatePortRequest_Proxy);
			CoRoutine.ExecuteSequence(context, new object[] { requestId });
		}

		[SequenceImplementationFound]
		private void Sequence_PortConnectClient_ActivatePortRequest_Proxy(SequenceContext context)
		{
			// The cast must match the boxed int placed at index 0 when the sequence was started.
			Sequence_PortConnectClient_ActivatePortRequest_Impl(context, (int)context.SequenceParameters[0]);
		}

		/// <summary>
		/// Position 1 resumes after the lock response, position 2 after the subclass activation.
		/// </summary>
		private void Sequence_PortConnectClient_ActivatePortRequest_Impl(SequenceContext context, int requestId)
		{
			// The engine calls this method again after each wait, and ExecutionPosition selects
			// where it resumes. With locking on, the first call at position 0 sends the lock
			// request and returns. The re-entry at position 1 stores the lock result, starts the
			// subclass activation and returns again. The re-entry at position 2 skips both blocks
			// and answers. Without locking, position 0 falls straight into the activation block.
			int position = context.ExecutionPosition;
			if (position < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (position > 2) throw new ExecutionFinishedException();

			if (position == 0)
			{
				Log.Debug(this, "Sequence_PortConnectClient_ActivatePortRequest", null);

				if (_supportLockDataset)
				{
					_dataSync.LockDatasetRequest(context.RequestIdentifier);
					context.Yield();
					// If WaitForResponse returns false, execution continues in this call, so the
					// position is advanced by hand below.
					if (context.WaitForResponse(1)) return;
					context.BreakAfterYield = true;
					position = 1;
				}
			}

			if (position == 1)
			{
				DbC.RequireNotDisposed(this, _disposed);
				DbC.Assert(this, context.ExecutionResult.Result is DataSynchronizationClientData.LockDatasetResponse, "Wrong response received");
				// A failed lock does not stop activation, which still reports success; only the
				// flag stays false, so no unlock is sent later.
				_datasetLocked = context.ExecutionResult.IsSuccessful();
			}

			// Covers position 0 when locking is off and position 1 after the lock response.
			if (position <= 1)
			{
				Sequence_ActivatePort(context.NewChild());
				context.Yield();
				if (context.WaitForResponse(2)) return;
				context.BreakAfterYield = true;
			}

			Log.Debug(this, "PortActivateResponse", null);
			// The reply is always Success, whatever the lock outcome was.
			_portConnectClient.PortActivateResponse(requestId, CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		private void PortConnectClient_PortDeactivateRequest(int requestId)
		{
			DbC.RequireNotDisposed(this, _disposed);

			// Deactivation runs in the shutdown sequence domain rather than SequenceDomain.
			Sequence_PortConnectClient_DeactivatePortRequest(new SequenceContext(SequenceDomainShutdown), requestId);
		}

		private void Sequence_PortConnectClient_DeactivatePortRequest(SequenceContext context, int requestId)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_PortConnectClient_DeactivatePortRequest_Proxy);
			CoRoutine.ExecuteSequence(context, new object[] { requestId });
		}

		[SequenceImplementationFound]
		private void Sequence_PortConnectClient_DeactivatePortRequest_Proxy(SequenceContext context)
		{
			Sequence_PortConnectClient_DeactivatePortRequest_Impl(context, (int)context.SequenceParameters[0]);
		}

		/// <summary>
		/// Position 1 resumes after the subclass deactivation, position 2 after the unlock response.
		/// </summary>
		private void Sequence_PortConnectClient_DeactivatePortRequest_Impl(SequenceContext context, int requestId)
		{
			// Same resumption scheme as activation, but in reverse order: the subclass
			// deactivation first (resume at 1), then the unlock (resume at 2).
			int position = context.ExecutionPosition;
			if (position < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (position > 2) throw new ExecutionFinishedException();

			if (position == 0)
			{
				Log.Debug(this, "Sequence_PortConnectClient_DeactivatePortRequest", null);

				Sequence_DeactivatePort(context.NewChild());
				context.Yield();
				if (context.WaitForResponse(1)) return;
				context.BreakAfterYield = true;
			}

			// The unlock is sent only if the earlier lock succeeded; otherwise positions 0 and 1
			// go straight to the response without the position-2 checks.
			if (position <= 1 && _datasetLocked)
			{
				_dataSync.UnlockDatasetRequest(context.RequestIdentifier);
				context.Yield();
				if (context.WaitForResponse(2)) return;
				context.BreakAfterYield = true;
				position = 2;
			}

			if (position == 2)
			{
				DbC.RequireNotDisposed(this, _disposed);
				DbC.Assert(this, context.ExecutionResult.Result is DataSynchronizationClientData.UnlockDatasetResponse, "Wrong response received");
				// Unlike a failed lock, a failed unlock is treated as a contract violation.
				DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "UnlockDatasetRequest failed");
			}

			Log.Debug(this, "PortDeactivateResponse", null);
			// The requestId here is the one unpacked from the sequence parameters, so the reply
			// matches the original request.
			_portConnectClient.PortDeactivateResponse(requestId, CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
	}
}
