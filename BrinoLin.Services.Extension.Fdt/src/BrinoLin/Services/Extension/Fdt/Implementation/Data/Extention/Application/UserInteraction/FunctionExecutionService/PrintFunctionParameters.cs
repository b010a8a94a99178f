/*
 * Holds the five device and DTM description values for a print function as a serializable
 * parameter object whose fields are set once in the constructor. It also feeds those values into
 * the base class's custom hash data.
 */
using System;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using System.Collections;

namespace BrinoLin.Services.Extension.Fdt.Implementation.Data.Extention.Application.UserInteraction.FunctionExecutionService {
  [Serializable()]
  public class PrintFunctionParameters : FunctionParameters {
    public readonly String DeviceName;
    public readonly String DeviceVendor;
    public readonly LocalizedString DeviceDescription;
    public readonly String DtmVersion;
    public readonly String DtmDate;

    public PrintFunctionParameters(String deviceName, String deviceVendor, LocalizedString deviceDescription, String dtmVersion, String dtmDate) {
      DeviceName = deviceName;
      DeviceVendor = deviceVendor;
      DeviceDescription = deviceDescription;
      DtmVersion = dtmVersion;
      DtmDate = dtmDate;
    }

    /// <summary>
    /// Adds all five values in declaration order; null values are added as null entries, and
    /// reordering the adds changes the list the base class receives.
    /// </summary>
    protected override void OnGetHashData(ArrayList customHashFields) {
      customHashFields.Add(DeviceName);
      customHashFields.Add(DeviceVendor);
      customHashFields.Add(DeviceDescription);
      customHashFields.Add(DtmVersion);
      customHashFields.Add(DtmDate);
    }
  }
}
