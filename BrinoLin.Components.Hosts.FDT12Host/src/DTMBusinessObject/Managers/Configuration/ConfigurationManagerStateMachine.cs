/*
 * Routes integer signals to handlers on the configuration action layer. It compares the signal
 * against a fixed series of FDT and internal signal constants. The first match calls one handler
 * and returns true. A signal that matches nothing returns false, which reports it as not handled
 * by this machine. Every handler except the one for activation receives a call identifier and
 * runtime information, read from the argument array that the connector fills.
 */
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

	/// <summary>
	/// State machine of the configuration manager.
	/// </summary>
	internal class ConfigurationManagerStateMachine: SimpleManagerStateMachineBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationManagerStateMachine"/> class.
		/// </summary>
		/// <param name="actionLayer">The action layer.</param>
		public ConfigurationManagerStateMachine(ConfigurationManagerActionLayer actionLayer)
		{
			// The action layer is the only state this machine holds. Every recognised signal is
			// delegated to it.
			_actionLayer = actionLayer;
		}

		#endregion

		#region IManagerStateMachine Members

		/// <summary>
		/// The checks run in order and the first equal constant wins. The connector passes the call
		/// identifier and the CallRuntimeInformation as args, and the base-class helpers read them
		/// back out.
		/// </summary>
		public override bool SendAndExecute(int signal, params object[] args)
		{
			// Request constants are cast to HostSignal and then to int, so they can be compared
			// with the raw integer signal.
			if (signal == (int) (HostSignal) FDTSignals.IDtm.Config.Request)
			{
				_actionLayer.HandleConfigRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) FDTSignals.IFdtEvents.OnLockDataSet.Request)
			{
				_actionLayer.HandleOnLockDataSetRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) FDTSignals.IFdtEvents.OnUnlockDataSet.Request)
			{
				_actionLayer.HandleOnUnLockDataSetRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) InternalSignals.Configuration.SetCommunication.Request)
			{
				_actionLayer.HandleSetCommunicationRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) FDTSignals.IDtm.PrepareToReleaseCommunication.Request)
			{
				_actionLayer.HandlePrepareToReleaseCommunicationRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) InternalSignals.Configuration.ReleaseCommunication.Request)
			{
				_actionLayer.HandleReleaseCommunicationRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) FDTSignals.IDtm.PrivateDialogEnabled.Request)
			{
				_actionLayer.HandlePrivateDialogEnabledRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) FDTSignals.IDtm.SetLanguage.Request)
			{
				_actionLayer.HandleSetLanguageRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) InternalSignals.Configuration.SetOperationPhase.Request)
			{
				_actionLayer.HandleSetOperationPhaseRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			// Three channel signals lead to three different methods. The FDT GetChannels request,
			// the internal GetChannelIdentifiers request and the internal GetChannels request each
			// have their own handler.
			if (signal == (int) (HostSignal) FDTSignals.IDtmChannel.Incoming.GetChannels.Request)
			{
				_actionLayer.HandleGetChannelsRequest (GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) InternalSignals.Configuration.GetChannelIdentifiers.Request)
			{
				_actionLayer.GetChannelIdentifiers	 (GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}
			
			if (signal == (int) (HostSignal) InternalSignals.Configuration.GetChannels.Request)
			{
				_actionLayer.TransferGetChannelsRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			if (signal == (int) (HostSignal) InternalSignals.Configuration.GetDtmType.Request)
			{
				_actionLayer.HandleGetDTMType (GetCallIdentifier(args), GetCallRuntimeInformation(args));
				return true;
			}

			// Activate is cast straight to int, without going through HostSignal.
			if (signal == (int) InternalSignals.Managers.Activate)
			{
				// This is the only path that ignores args. Activation always sets language 0.
				_actionLayer.SetLanguage (0)	;
				return true;
			}

			// Any signal not listed above falls through to here.
			return false;
		}

		#endregion

		#region Private control data member

		/// <summary>
		/// The action layer ref.
		/// </summary>
		private readonly ConfigurationManagerActionLayer _actionLayer;

		#endregion
	}
}
