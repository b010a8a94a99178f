/*
 * Gives the full name of a module's control type and the full name of that type's assembly. At
 * construction it runs a private ClassCollector over the given assembly. A null assembly, or one
 * that lacks exactly one ModuleDefinition attribute, therefore fails in the constructor. Both
 * getters fail when the attribute names no control type.
 */
using System.Windows.Forms;
using System.Security.Permissions;
using System.Reflection;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Threading;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ServiceProviderManager;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Factory
{
    public class ControlFactory : IControlFactory
    {
        public ControlFactory(Assembly assembly, ISystemFailureClient sysFailClient)
        {
            // Checked first because CollectClasses dereferences the assembly right away.
            DbC.RequireParameterNotNull(this, assembly);
            _ClassCollector = new ClassCollector.ClassCollector(sysFailClient);
            _ClassCollector.CollectClasses(assembly);
        }
        public string GetControlClass() { return _ClassCollector.GetControlClass(); }
        public string GetControlAssembly() { return _ClassCollector.GetControlAssembly(); }
        private readonly ClassCollector.ClassCollector _ClassCollector;
    }
}
