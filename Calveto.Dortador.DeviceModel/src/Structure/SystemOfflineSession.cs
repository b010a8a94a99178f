/*
 * Session data container for the offline device, holding its topology container and a device type
 * string.
 */
namespace Calveto.Dortador.DeviceModel.Structure 
{
	public class SystemOfflineSession: PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet.ProfinetOfflineSessionBase
	{
		#region ***** Object Data *****
		/// <summary>
		/// Initialized by the owning port when services start.
		/// </summary>
		public TopologyManagementOfflineContainer TopologyManagement;
		#endregion Object ObjectData

		#region ***** Objects *****
		/// <summary>
		/// The device type value is forwarded from DeviceTypeInformation.DeviceName by the
		/// dependency rule.
		/// </summary>
		[PrireLin.Frameworks.DataObjects.ConstantLabel( "Calveto.Dortador.DeviceModel.Strings", "Dap.DeviceType.Label", "2a86889d-fa71-438e-bf03-007a80034935", "Device ID", "n.a.")]
		[PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.VariantValueForwarder), "DeviceTypeInformation.DeviceName")]
		[PrireLin.Frameworks.DataObjects.NoConstraints]
		public PrireLin.Frameworks.DataObjects.StringDataObject DeviceType;
		#endregion Objects
	}
}
