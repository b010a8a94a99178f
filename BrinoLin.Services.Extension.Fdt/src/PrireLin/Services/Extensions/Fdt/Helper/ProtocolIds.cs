using System;

namespace PrireLin.Services.Extensions.Fdt.Helper {
  /// <summary>
  /// These protocol ids are written without braces, unlike the categories in FdtConst. Compare them
  /// as strings only in this form.
  /// </summary>
  public static class ProtocolIds {
    /// <summary>
    /// OBTANOR DP-V0
    /// </summary>
    public const String FDT_DPV0_PROTOCOL_ID = "036D1499-387B-11D4-86E1-00E0987270B9";
    /// <summary>
    /// OBTANOR DP-V1
    /// </summary>
    public const String FDT_DPV1_PROTOCOL_ID = "036D1497-387B-11D4-86E1-00E0987270B9";
    /// <summary>
    /// HART
    /// </summary>
    public const String FDT_HART_PROTOCOL_ID = "036D1498-387B-11D4-86E1-00E0987270B9";
    /// <summary>
    /// HART FSK
    /// </summary>
    public const String FDT_HART_FSK_PROTOCOL_ID = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D";
    /// <summary>
    /// HART IP
    /// </summary>
    public const String FDT_HART_IP_PROTOCOL_ID = "D122D172-F0C7-4B03-965B-512CD4C0871E";
    /// <summary>
    /// HART RS485
    /// </summary>
    public const String FDT_HART_RS485_PROTOCOL_ID = "58001A08-C178-4A59-A76B-9EF9111CB83D";
    /// <summary>
    /// FOUNDATION Fieldbus
    /// </summary>
    public const String FDT_FF_PROTOCOL_ID = "036D1691-387B-11D4-86E1-00E0987270B9";
    /// <summary>
    /// MODBUS TCP/IP
    /// </summary>
    public const String FDT_MODBUS_TCP_PROTOCOL_ID = "59629A41-285F-11DB-A98B-0800200C9A66";
    /// <summary>
    /// PROFINET
    /// </summary>
    public const String FDT_PROFINET_PROTOCOL_ID = "DFC98364-DAB8-493B-BB92-23B3F92FEBCD";
  }
}
