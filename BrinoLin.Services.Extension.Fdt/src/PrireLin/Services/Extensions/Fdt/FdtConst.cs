/*
 * Holds fixed manufacturer names and category identifiers as compile-time constants, which are
 * copied into referencing assemblies. It also declares the FDT version enumeration, whose default
 * value is Fdt12.
 */
using System;

namespace PrireLin.Services.Extensions.Fdt {
  public static class FdtConst {
    public const String DtmManufacturer = "Northwind Devices";
    public const String DeviceManufacturer = "NORTHWIND DEVICES GmbH";
    public const String FdtDtmCategory = "{036D1490-387B-11D4-86E1-00E0987270B9}";
    public const String FdtDtmDotNet2Category = "{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}";
    public const String FdtActiveXCategory = "{036D1495-387B-11D4-86E1-00E0987270B9}";
    public const String FdtCommunicationCategory = "{036D1494-387B-11D4-86E1-00E0987270B9}";
  }

  public enum FdtVersion {
    Fdt12 = 0,
    Fdt121 = 1
  }
}
