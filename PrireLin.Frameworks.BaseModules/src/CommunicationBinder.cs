/*
 * Three ISyncSubscriber classes pass data object changes on to other components. A boolean for
 * communication permission goes to both the device model manager and the communication manager,
 * and a boolean for automatic reconnect goes to the reconnect manager. The offline up/download
 * label and progress are copied onto the online container.
 */
using PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;

namespace PrireLin.Frameworks.BaseModules
{
	internal class CommunicationAllowedSubscriber : ISyncSubscriber
	{
		private readonly IDeviceModelCommunicationManager _manager;
		private readonly CommunicationManager.CommunicationManager _commManager;

		public CommunicationAllowedSubscriber(IDeviceModelCommunicationManager manager, CommunicationManager.CommunicationManager commManager)
		{
			_manager = manager;
			_commManager = commManager;
		}

		public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
		{
			// Only value changes are forwarded. The sender must be a BooleanDataObject, and the
			// device model manager is told before the communication manager.
			if (reason.ValueChanged)
			{
				bool allowed = (sender as BooleanDataObject).Value;
				_manager.SetCommunicationAllowedState(allowed);
				_commManager.CommunicationAllowed = allowed;
			}
		}
	}

	internal class AutoReconnectSubscriber : ISyncSubscriber
	{
		private readonly IReconnectManager _reconnectManager;

		public AutoReconnectSubscriber(IReconnectManager reconnectManager)
		{
			_reconnectManager = reconnectManager;
		}

		public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
		{
			// Automatic reconnect follows the boolean only on value changes; notifications about
			// flags alone are ignored.
			if (reason.ValueChanged)
			{
				bool value = (sender as BooleanDataObject).Value;
				_reconnectManager.AutomaticReconnect = value;
			}
		}
	}

	internal class UpDownloadProgressSubscriber : ISyncSubscriber
	{
		private CommunicationInformationContainer _offlineCommInformation;
		private CommunicationInformationContainer _onlineCommInformation;

		public UpDownloadProgressSubscriber(CommunicationInformationContainer offlineCommInformation, CommunicationInformationContainer onlineCommInformation)
		{
			_offlineCommInformation = offlineCommInformation;
			_onlineCommInformation = onlineCommInformation;

			// This registration stays in place until Release removes the subscriber from the same
			// two objects.
			_offlineCommInformation.UpDownloadLabel.AddListeningSubscriberFireUpdate(this);
			_offlineCommInformation.UpDownloadProgress.AddListeningSubscriberFireUpdate(this);
		}

		public void Release()
		{
			_offlineCommInformation.UpDownloadLabel.RemoveListeningSubscriber(this);
			_offlineCommInformation.UpDownloadProgress.RemoveListeningSubscriber(this);
		}

		#region ISyncSubscriber Members

		public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
		{
			if (sender == _offlineCommInformation.UpDownloadProgress)
			{
				// The two conditions split the reason: a value change alone copies Value, a flag
				// change alone copies IsApplicable, and both or neither copy both.
				if (reason.ValueChanged || !reason.FlagsChanged)
				{
					_onlineCommInformation.UpDownloadProgress.Value = _offlineCommInformation.UpDownloadProgress.Value;
				}

				if (reason.FlagsChanged || !reason.ValueChanged)
				{
					_onlineCommInformation.UpDownloadProgress.IsApplicable = _offlineCommInformation.UpDownloadProgress.IsApplicable;
				}

            }
			else if (sender == _offlineCommInformation.UpDownloadLabel)
			{
				// The label is copied on any reason, flag changes included.
				_onlineCommInformation.UpDownloadLabel.Value = _offlineCommInformation.UpDownloadLabel.Value;
			}
		}

		#endregion
	}
}
