/*
 * Byte-valued codes for Foundation Fieldbus frame analysis: frame type codes grouped as long,
 * short, token and acknowledge frames plus an idle pattern, combinable error flags, and address,
 * final-token and priority kinds.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
  public enum FFFrameTypes : byte
  {
    // long frames
    EC1 = 0xF0,
    EC2 = 0xE0,
    DC1 = 0x70,
    DC2 = 0x60,
    RC1 = 0x7F,
    RC2 = 0x6F,
    CA1 = 0xEF,
    CA2 = 0xAF,
    CD1 = 0xFF,
    CD2 = 0xBF,
    ED1 = 0xCF,
    ED2 = 0x8F,
    DT1 = 0xDF,
    DT2 = 0x9F,
    DT3 = 0x5F,
    DT4 = 0x90,
    DT5 = 0x50,
    // short frames
    SR = 0x13,
    CT = 0x10,
    TD = 0x11,
    RQ = 0xC0,
    RR = 0xD0,
    PN = 0x22,
    PR = 0x23,
    PT = 0x3F,
    ES = 0x80,
    RT = 0x30,
    RI = 0x20,
    // token frame
    CL = 0x01,
    TL = 0x02,
    // acknowledge frame
    WK = 0x00,
    // idle pattern
    Idle = 0x12
  }

  /// <summary>
  /// Each member is a separate bit in one byte, so several faults can be reported at once; for
  /// example, IncompleteTelegram | WrongChecksum is 0x81, while None is 0 and means no fault.
  /// </summary>
  [Flags]
  public enum FFErrorTypes : byte
  {
    None = 0,
    IncompleteTelegram = 0x01,
    NoDataToParse = 0x02,
    UnknownTelegramType = 0x04,
    WrongTelegramLength = 0x08,
    WrongChecksum = 0x80
  }

  public enum FFAddressTypes
  {
    NotUsed,
    HLNS,
    N0,
    N
  }

  public enum FFFinalTokens : byte
  {
    NotUsed = 0x00,
    NotFinal = 0x01,
    Final = 0x02,
    Restart = 0x03,
    Continue = 0x04
  }

  public enum FFPriorities : byte
  {
    NotUsed = 0x00,
    Urgent = 0x01,
    Normal = 0x02,
    TimeAvaiable = 0x03
  }
}
