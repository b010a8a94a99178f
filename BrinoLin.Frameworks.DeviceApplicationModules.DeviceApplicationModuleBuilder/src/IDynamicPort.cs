namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
  /// <summary>
  /// Marks a port that is opened on request (the module definition's dynamic ports).
  /// </summary>
  public interface IDynamicPort
  {
  }
}
