/*
 * Common contract of main and dynamic ports: port and module identity, module dataset, application
 * server, resources, sequence domains and typed readers for module configuration. Each typed
 * reader has an Optional twin that also takes a default value. It also includes the completion
 * calls for service initialization and for deactivation once no coroutines run.
 */
using System.Collections;

using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public interface IAbstractPort
    {
        bool IsDisposed { get; }

        IModuleDataset ModuleDataset { get; }

        IApplicationServer ApplicationServer { get; }

        string ModuleName { get; }

        string PortInstanceName { get; }

        /// <summary>
        /// DynamicPortBase runs activation sequences in SequenceDomain and deactivation sequences
        /// in SequenceDomainShutdown.
        /// </summary>
        string SequenceDomain { get; }

        string SequenceDomainShutdown { get; }

        IResourceManager ResourceManager { get; }

        IDictionary ModuleConfig { get; }

        string GetConfigAttribute(string name);

        string GetOptionalConfigAttribute(string name, string defaultValue);

        LocalizedString GetLocalizedConfigAttribute(string name);

        LocalizedString GetOptionalLocalizedConfigAttribute(string name, LocalizedString defaultValue);

        bool GetBooleanConfigAttribute(string name);

        bool GetOptionalBooleanConfigAttribute(string name, bool defaultValue);

        int GetInt32ConfigAttribute(string name);

        int GetOptionalInt32ConfigAttribute(string name, int defaultValue);

        uint GetUInt32ConfigAttribute(string name);

        uint GetOptionalUInt32ConfigAttribute(string name, uint defaultValue);

        double GetDoubleConfigAttribute(string name);

        double GetOptionalDoubleConfigAttribute(string name, double defaultValue);

        /// <summary>
        /// EmptyStaticMainPort calls this directly from InitializeServicesRequest.
        /// </summary>
        void InitializeServicesResponse();

        void DeactivateWhenNoRunningCoRoutines(int requestId);
    }
}
