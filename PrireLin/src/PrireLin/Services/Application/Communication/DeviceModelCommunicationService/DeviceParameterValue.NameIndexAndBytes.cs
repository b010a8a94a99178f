using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Describes a device parameter with its current value.
  /// </summary>
  public partial class DeviceParameterValue
  {
    /// <summary>
    /// Name of the device parameter (e.g. data object name).
    /// </summary>
    public string Name;

    /// <summary>
    /// Element index or subindex inside the device parameter (e.g. used values like AR-Value or element inside an array). If the device
    /// parameter has no sub-structure then set this element to the value '-1' (invalid value) as the complete data object
    /// data shall be read in this case.
    /// </summary>
    public int ElementIndex;

    /// <summary>
    /// Current value (binary data as byte-array). The binary data is binary-decodable with cod files.
    /// </summary>
    public byte[] Value;
  }
}
