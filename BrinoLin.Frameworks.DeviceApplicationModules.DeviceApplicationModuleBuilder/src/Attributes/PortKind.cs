namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes {
  /// <summary>
  /// Classifies how a port is created: dynamic on request, the static main port, or a control port.
  /// </summary>
  public enum PortKind {
    IsDynamic,
    IsStaticMain,
    IsControlPort,
    // the dynamic ports are the provided ports opened on request
    Provided = IsDynamic
  }
}
