/*
 * Internal notifier for a dirty notification with additional information text.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient
{
	internal interface IModuleLifetimeClientNotifier
	{
		void DirtyNotification(string additionalInfo);
	}
}
