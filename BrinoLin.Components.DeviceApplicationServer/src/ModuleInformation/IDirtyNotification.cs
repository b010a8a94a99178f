/*
 * Internal callback receiving a dirty notification and its additional information.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ModuleInformation
{
	internal interface IDirtyNotification
	{
		void DirtyNotification(string additionalInfo);
	}
}
