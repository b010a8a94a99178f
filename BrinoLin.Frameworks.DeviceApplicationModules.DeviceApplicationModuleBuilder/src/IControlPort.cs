namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
  /// <summary>
  /// Marks the module's control port (the module definition's ControlPort), which a GUI opens
  /// with its control.
  /// </summary>
  public interface IControlPort
  {
  }
}
