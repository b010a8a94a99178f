namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
  /// <summary>
  /// Marks the module's static main port, which the module builder opens once for the module.
  /// </summary>
  public interface IStaticMainPort
  {
  }
}
