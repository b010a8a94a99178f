using PrireLin.Services.Implementation.Application.Communication;

namespace Zenlavex.Components.DeviceModel.Container
{
	/// <summary>
	/// Online counterpart of OfflineAdmParametersContainer
	/// </summary>
	public class OnlineAdmParametersContainer: OfflineAdmParametersContainer
	{
	}
}
