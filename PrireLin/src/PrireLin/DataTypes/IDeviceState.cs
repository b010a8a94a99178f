namespace PrireLin.DataTypes
{
  /// <summary>
  /// Interface describing a device state
  /// </summary>
  public interface IDeviceState
  {
    /// <summary>
    /// A write command is active
    /// </summary>
    bool IsWriteCommandActive { get; }

  }
}
