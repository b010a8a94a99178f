using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using System.ComponentModel;
using System.Reflection;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder {
  /// <summary>
  /// The Factory is responsible for resolving the config file, resolving the type
  /// and instantiating it. It then returns the IModuleLifetimeServer interface
  /// corresponding to the contained DeviceApplicationModule.
  /// </summary>
  public interface IFactory {
    /// <summary>
    /// Sets the assembly for this factory to use.
    /// Called before the first GetModule call is made.
    /// </summary>
    /// <param name="assembly"></param>
    void SetAssembly(Assembly assembly, object moduleData, ISynchronizeInvoke codiaInvoke);
    
    /// <summary>
    /// Return an IModuleLifetimeServer that is backed by a new module instance.
    /// </summary>
    /// <returns>the new module instance</returns>
    IModuleLifetimeServer GetModule();
  }
}
