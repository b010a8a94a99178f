/*
 * Callback that CLifetimeServer implements to pass dirty notifications to its host.
 */
namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer
{
	internal interface INotifications
	{
		void DirtyNotification(string additionalInfo);
	}
}
