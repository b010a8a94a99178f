using System;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
  /// <summary>
  /// Byte values are the start-delimiter codes that begin each telegram type; SC is a
  /// single-character telegram.
  /// </summary>
  public enum PBFrameTypes : byte
  {
    SD1 = 0x10,
    SD2 = 0x68,
    SD3 = 0xA2,
    SD4 = 0xDC,
    SC = 0xE5,
  }

  /// <summary>
  /// Flags, so one telegram can carry several errors at once; 0x40 is not assigned.
  /// </summary>
  [Flags]
  public enum PBErrorTypes : byte
  {
    None = 0,
    IncompleteTelegram = 0x01,
    NoDataToParse = 0x02,
    UnknownTelegramType = 0x04,
    WrongTelegramLength = 0x08,
    UnknownFunctionCode = 0x10,
    UnknownServiceAccessPoint = 0x20,
    WrongChecksum = 0x80,
    // Names the PB telegram analysis uses for the errors above
    WrongTelegramType = UnknownTelegramType,
    WrongFunctionCode = UnknownFunctionCode,
    WrongSAP = UnknownServiceAccessPoint,
    CrcError = WrongChecksum
  }

  /// <summary>
  /// Request codes all have bit 0x40 set, and ClockValue sets 0xC0. Response codes leave it clear,
  /// so that bit tells requests from responses.
  /// </summary>
  public enum PBFunctionCodes : byte
  {
    // Requests
    TimeEvent = 0x40,
    SDALow = 0x43,  // acknowledged send data with master address low Prio
    SDNLow = 0x44,  // nonacknowledged send data low prio
    SDAHigh = 0x45, // acknowledged send data with master address high Prio
    SDNHigh = 0x46, // nonacknowledged send data high prio
    DDB = 0x47,
    ReqFDLStatus = 0x49,
    TE = 0x4A,
    CE = 0x4B,
    SRDLow = 0x4C,  // send and request data low priority
    SRDHigh = 0x4D, // send and request data high priority
    ReqIdent = 0x4E,
    ReqLSAPStatus = 0x4F,
    ClockValue = 0xC0,
    // Responses (with timedelay)
    OK = 0x00,
    UE = 0x01,  // user error
    RR = 0x02,  // requested resource (from destination station) not available
    RS = 0x03,  // service not available on requested SAP from destination station
    DL = 0x08,  // data low priority in buffer
    NR = 0x09,  // no data available
    DH = 0x0A,  // data high priority in buffer
    RDL = 0x0C, // reply to srd request with user data of low prio
    RDH = 0x0D, // reply to srd request with user data of high prio
  }

  /// <summary>
  /// Station type values occupy bits 0x30 of the function code byte.
  /// </summary>
  public enum PBFCRespStationType : byte
  {
    Slave = 0x00,
    MasterNotReady = 0x10,
    MasterTokenMissing = 0x20,
    MasterReady = 0x30,
  }

  /// <summary>
  /// Master and slave SAP numbers overlap (50, 51, 62, 64), so the meaning depends on telegram
  /// direction.
  /// </summary>
  public enum PBMasterSAPs : byte
  {
    MS2 = 50,
    MS1 = 51,
    MM = 54,
    MS0 = 62,
    DX = 64,
  }

  public enum PBSlaveSAPs : byte
  {
    Acyclic = 48,
    RM = 49,
    AlarmAck = 50,
    MSAC1 = 51,
    ExtUserPrm = 53,
    SetSlaveAddr = 55,
    ReadInput = 56,
    ReadOutput = 57,
    GlobalControl = 58,
    GetConfig = 59,
    SlaveDiag = 60,
    SetPrm = 61,
    ChkConfig = 62,
    DX = 64
  }
}
