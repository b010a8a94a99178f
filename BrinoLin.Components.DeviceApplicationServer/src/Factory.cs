/*
 * Builds a device application server and returns it behind a queued proxy. Four entries are first
 * written into the caller's config dictionary.
 */
namespace BrinoLin.Components.DeviceApplicationServer
{
	using BrinoLin.Infrastructure.AssemblyUtils;
	using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
	using BrinoLin.Infrastructure.DesignByContract;
	using System.Collections;

	public class Factory
	{
        public static IApplicationLifetimeServer Create(AssemblyResolver resolver, string deviceTypeName, string instanceId, 
													string configPath, string frameworkPath,
                                                    string resourcesPath,
													IDictionary commonModuleConfig,
													System.ComponentModel.ISynchronizeInvoke CoDIAInvoke
													)
		{
			// The caller's dictionary is changed in place and must be writable. Existing values
			// under these four keys are replaced.
			commonModuleConfig["FrameworkPath"] = frameworkPath;
			commonModuleConfig["ApplicationPath"] = configPath;

            commonModuleConfig["ResourcesPath"] = resourcesPath;
			commonModuleConfig["DeviceTypeId"] = deviceTypeName;

			CDeviceApplicationServer deviceAppServer = new CDeviceApplicationServer(resolver, deviceTypeName, instanceId, configPath, frameworkPath, commonModuleConfig, CoDIAInvoke);
			// Host calls are queued on the server's own DAS queue. With instanceId "Dev1" the
			// proxy is named "Dev1_DeviceApplicationServer", and the server is its failure client,
			// forwarding failures on to the host.
			IApplicationLifetimeServer dasProxy = ComponentGlue.ProxyFactory.AssignQueue((IApplicationLifetimeServer)deviceAppServer, deviceAppServer.GetDASQueue(), instanceId + "_DeviceApplicationServer", deviceAppServer);
			DbC.Ensure(null, dasProxy != null, "DAS Proxy not set");

			return dasProxy;
		}
	}
}
