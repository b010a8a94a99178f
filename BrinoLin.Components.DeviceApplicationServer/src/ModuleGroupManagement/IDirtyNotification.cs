/*
 * Internal callback for a dirty notification with additional information text.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement
{
	internal interface IDirtyNotification
	{
		void DirtyNotification(string additionalInfo);
	}
}
