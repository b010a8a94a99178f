using PrireLin.Infrastructure.Helper;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Describes a device parameter
  /// </summary>
  public class DeviceParameterDescription
  {    
    /// <summary>
    /// Name of the device parameter (e.g. data object name).
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Element index or subindex inside the device parameter (e.g. used values like AR-Value or element inside an array). If the device
    /// parameter has no sub-structure then set this element to the value '-1' (invalid value) as the complete data object
    /// data shall be read in this case.
    /// </summary>
    public int ElementIndex { get; set; }
  }

}
