namespace BrinoLin.Services.Infrastructure.Base.ServiceProvider
{
  /// <summary>
  /// This class holds the names of the well known ports CoDIA defines.
  /// If the requested port is not available, OpenCore will raise a low-level exception.
  /// </summary>
  public abstract class WellKnownPortNames
  {
    /// <summary>
    /// The port for control requests to the service. This port must be implemented by the
    /// service and it must be a blocking port, i.e. further requests to this port must not
    /// be answered until all outstanding requests have been processed.
    /// </summary>
    public const string ControlPort = "ControlPort";
  }
}
