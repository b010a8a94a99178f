using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
	/// <summary>
	/// Provides direct data access to an element in a datastructure.
	/// </summary>
	[ProvidedService( typeof(IDataAccessServer),  typeof(IDataAccessClient) )]
	[ProvidedService( typeof(IBaseSubscriptionServer),  typeof(IBaseSubscriptionClient) )]
	public class HostInformationPort : DirectDataAccessProviderPortBase
	{
		/// <summary>
		/// Passes false to the base constructor. The meaning of the flag lies in
		/// DirectDataAccessProviderPortBase.
		/// </summary>
		public HostInformationPort() : base( false )
		{
		}

		/// <summary>
		/// Initializes the port, when already the other ports are invoked. The custom port code is added in this method.
		/// </summary>
		protected override void Initialize()
		{
		}

		/// <summary>
		/// Eventhandler, wird aufgerufen, wenn ein Port einen Dienst fordert und keine Bindung besteht.
		/// </summary>
		/// <param name="requiredServices">Die angeforderten Dienste.</param>
		protected override void InitializeServicesRequest( RequiredServices requiredServices )
		{
			// Statt benoetigte Dienste anzufordern, eine Liste der angebotenen Dienste uebergeben.
			InitializeServicesResponse();
		}
	}
}
