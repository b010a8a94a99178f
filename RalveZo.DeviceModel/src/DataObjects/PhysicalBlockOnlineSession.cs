/*
 * Adds write-lock, restart, factory-reset and bus-address-reset commands to an online physical
 * block that is bound to a dataset session. Initialize takes the session manager from the init
 * dictionary and requires it before base initialization runs. Decorate attaches handlers to the
 * two write-lock commands only. Each of those handlers sets WRITE_LOCKING, unfreezes the session
 * if it is frozen, applies it, then reports success, so it depends on Initialize having stored the
 * session manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using Strings = RalveZo.DeviceModel.Strings;

namespace RalveZo.DeviceModel.DataObjects
{
	/// <summary>
	/// The three command fields without handlers here get no execution logic from this class.
	/// </summary>
	public class PhysicalBlockOnlineSession : PhysicalBlockOnline
	{
		#region DeviceModel_PhysicalBlockOnlineSession.Initialize
		[ConstantLabel(Strings.ResourceName,
					   Strings.PhysicalBlock.ActivateWriteLock.Caption,
					   "90909000-84a9-47cb-9fb2-3173e3553c02",
					   "Activate Write Lock",
					   "Text shown on command button which activates the software write lock in device")]
		[ConstantHelp(Strings.ResourceName,
					  Strings.PhysicalBlock.ActivateWriteLock.Help,
					  "d49cd89e-905a-4ad7-b20e-30c47801318c",
					  "Activates the Write Lock in device",
					  "Help shown for command button which activates the software write lock in device")]
		[DAWritable]
		[NoConstraints]
		public SessionFreezingCommandDataObject ActivateWriteLock;

		/// <summary>
		/// Carries no label or help attributes, unlike the other commands.
		/// </summary>
		[DAWritable]
		[NoConstraints]
		public SessionFreezingCommandDataObject DeactivateWriteLock;

		[DAWritable]
		[NoConstraints]
		[ConstantLabel(Strings.ResourceName,
					   Strings.PhysicalBlock.RestartDevice.Caption,
					   "60d6ab33-da44-4c16-97b7-23e0d91cdd90",
					   "Restart Device",
					   "Text shown on command button which restarts the device")]
		[ConstantHelp(Strings.ResourceName,
					  Strings.PhysicalBlock.RestartDevice.Help,
					  "e9b2a43f-588e-480e-85d5-988069de9bef",
					  "Restarts the device",
					  "Help shown for command button which restarts the device")]
		public DeviceModelCommandDataObject RestartDevice;

		[DAWritable]
		[NoConstraints]
		[ConstantLabel(Strings.ResourceName,
					   Strings.PhysicalBlock.ResetToFactoryDefaults.Caption,
					   "bdf1177b-ee13-4a49-a676-41eb5eac3f10",
					   "Reset to factory defaults",
					   "Text shown on command button which resets the device to factory defaults")]
		[ConstantHelp(Strings.ResourceName,
					  Strings.PhysicalBlock.ResetToFactoryDefaults.Help,
					  "ce114c71-02b4-4210-907f-ea96d8a4d86f",
					  "Resets to factory defaults",
					  "Help shown for command button which resets the device to factory defaults")]
		public DeviceModelCommandDataObject ResetToFactoryDefaults;

		[DAWritable]
		[NoConstraints]
        [ConstantLabel(Strings.ResourceName,
					   Strings.PhysicalBlock.ResetBusAddress.Caption,
					   "6e5d67a5-07ca-40f6-b09b-30482efa981d",
					   "Reset Bus Address",
					   "Text shown on command button which resets the bus address to defaults" )]
		[ConstantHelp(Strings.ResourceName,
					  Strings.PhysicalBlock.ResetBusAddress.Help,
					  "7ad690d0-3e7e-4917-9928-ffa9d1bcb7e4",
					  "Reset Bus Address",
					  "Help shown for command button which resets the bus address to defaults")]
		public DeviceModelCommandDataObject ResetBusAddress;
		#endregion DeviceModel_PhysicalBlockOnlineSession.Initialize

		#region Class members
		/// <summary>
		/// Set once in Initialize and read by both write-lock handlers; those handlers do not check
		/// it for null themselves.
		/// </summary>
		private IDatasetSessionManager _sessionManager;
		#endregion Class members

		/// <summary>
		/// Handlers are attached after base.Decorate returns; calling this twice would subscribe
		/// each handler twice.
		/// </summary>
		public override void Decorate(string name,
									  bool forceInternal,
									  DecorationFinishedHandler initializationFinished,
									  bool isSession)
		{
			base.Decorate(name, forceInternal, initializationFinished, isSession);

			ActivateWriteLock.ExecuteCommandEvent += ActivateWriteLock_ExecuteCommandEvent;
			DeactivateWriteLock.ExecuteCommandEvent += DeactivateWriteLock_ExecuteCommandEvent;
		}

		public override void Initialize(IDictionary initData)
		{
			// A missing key or a value of another type leaves null here, which the contract check
			// then rejects before the base class initializes.
			_sessionManager = initData["SessionManager"] as IDatasetSessionManager;
			DbC.RequireMemberNotNull(this, _sessionManager);

			base.Initialize(initData);
		}

		/// <summary>
		/// If Unfreeze or Apply throws, ExecutionFinishedWithSuccess is never reached, so the
		/// command is not reported as finished.
		/// </summary>
		private void ActivateWriteLock_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
		{
			WRITE_LOCKING.Value = true;
			// Unfreeze is called only when Frozen is set, and it is called before Apply.
			if (_sessionManager.SessionManager.Frozen)
				_sessionManager.SessionManager.Unfreeze();
			_sessionManager.SessionManager.Apply();

			e.Command.ExecutionFinishedWithSuccess();
		}

		/// <summary>
		/// Mirrors the activate handler and differs only in writing false, so any change to the
		/// apply sequence should be made in both.
		/// </summary>
		private void DeactivateWriteLock_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
		{
			WRITE_LOCKING.Value = false;
			if (_sessionManager.SessionManager.Frozen)
				_sessionManager.SessionManager.Unfreeze();
			_sessionManager.SessionManager.Apply();

			e.Command.ExecutionFinishedWithSuccess();
		}
	}
}
