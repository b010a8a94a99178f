using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
	/// <summary>
	/// The configuration manager neither requires nor provides a service port (it works on the
	/// module data set it is given), so every port request fails, as in the lifetime manager.
	/// </summary>
	internal partial class ConfigurationManagerFactory
	{
		protected internal sealed override IAbstractClient GetRequiredClient(string portName, Type serviceType)
		{
			DbC.Fail(this, "The service type is not supported.");
			return null;
		}

		protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, IAbstractServer server)
		{
			DbC.Fail(this, "The required client could not be initialized because of invalid service server instance.");
		}

		protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
		{
			DbC.Fail(this, "The required client could not be initialized because of invalid service server instance.");
		}

		protected internal sealed override IAbstractServer GetProvidedServer(string portName, Type serviceType)
		{
			DbC.Fail(this, "The service type is not supported.");
			return null;
		}

		protected internal sealed override void InitializeProvidedServer(string portName, Type serviceType, IAbstractServer server, IAbstractClient client, out int serverId)
		{
			DbC.Fail(this, "The service type is not supported.");
			serverId = 0;
		}

		protected internal sealed override void ReleaseProvidedServer(int serverId)
		{
			DbC.Fail(this, "No provided server is supported, so no provided server could be released.");
		}
	}
}
