/*
 * Provides helpers for the Obtanor protocol: manufacturer lookup in an embedded XML table,
 * validation of visible strings, and parsing of diagnosis blocks. A block's first byte is its
 * header, with the block type in the top two bits and the block size in the low six bits.
 * DiagnosisBlock.TryParse tries the device-related, channel-related and module-related parsers in
 * that order. Each of those parsers reads the size from the header, cuts the block out with
 * ExtractBlockData, then checks the type and length. The device-related parser also looks for the
 * PA profile layout first and returns that subtype when it matches.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Services.ProtocolSpecific.Obtanor {
  public static class ObtanorHelper {

    #region GetManufacturerInfo
    /// <summary>
    /// Loaded on the first GetManufacturerInfo call and reused for every later call.
    /// </summary>
    private static PrireLin.Infrastructure.Helper.ExtendedXmlDocument _manufacturerIdTable;

    public class ManufacturerInfo {
      public readonly uint ID;
      public readonly string Name;
      public readonly string WebUrl;

      public ManufacturerInfo(uint id, string name, string webUrl) {
        ID = id;
        Name = name;
        WebUrl = webUrl;
      }
    }

    /// <summary>
    /// Returns null when no Manufacturer element has a matching ID attribute; Name and WebUrl are
    /// left null when their nodes or the URI attribute are missing.
    /// </summary>
    public static ManufacturerInfo GetManufacturerInfo(uint manufacturerId) {
      if (_manufacturerIdTable == null)
        _manufacturerIdTable = new PrireLin.Infrastructure.Helper.ExtendedXmlDocument(
          BrinoLin.Infrastructure.Localization.ResourceManager.GetEmbeddedResourceFromAssembly(
          "Obtanor.GeneratedPBData.Man_ID_Table.xml"));

      // The ID is written into the path as decimal text, for example 42 gives [@ID="42"].
      var xpath = string.Format("/default:Man_ID_Table/default:Manufacturer[@ID=\"" + manufacturerId + "\"]/default:ManufacturerInfo", manufacturerId);
      var manIdNode = _manufacturerIdTable.SelectSingleNode(xpath);

      if (manIdNode != null) {
        string name = null;
        var manufacturerNameNode = manIdNode.SelectSingleNode("default:ManufacturerName", _manufacturerIdTable.NamespaceManager);
        if (manufacturerNameNode != null)
          name = manufacturerNameNode.InnerText;


        string webUrl = null;
        // Only an Info element tagged web_url supplies the URL, taken from its URI attribute.
        var infoNode = manIdNode.SelectSingleNode("default:Info[@Tag=\"web_url\"]", _manufacturerIdTable.NamespaceManager);
        if (infoNode != null) {
          var uriAttribute = infoNode.Attributes["URI"];
          if (uriAttribute != null)
            webUrl = uriAttribute.Value;
        }

        return new ManufacturerInfo(manufacturerId, name, webUrl);
      }
      return null;
    }
    #endregion

    #region VisibleString
    /// <summary>
    /// Anchored at both ends, so every character of the value must be in the listed set.
    /// </summary>
    public static readonly Regex VisibleStringRegex =
      new Regex(@"^[a-zA-z0-9 =#;,:´`_\.\-\+\*\/\<\>\(\)\[\]\{\}\!\$\%\&\?\^\|\'\@@\\]*$");

    /// <summary>
    /// Null or empty input never reaches the regex; it returns acceptEmptyValue, which defaults to
    /// true.
    /// </summary>
    public static bool IsValidVisibleString(string value, bool acceptEmptyValue = true) {
      if (string.IsNullOrEmpty(value))
        return acceptEmptyValue;

      return VisibleStringRegex.IsMatch(value);
    }
    #endregion

    #region DiagnosisBlock
    /// <summary>
    /// Data holds the whole block including its header byte, and Size is the block length in bytes.
    /// </summary>
    public class DiagnosisBlock {

      public byte Size { get; private set; }
      public byte[] Data { get; private set; }

      /// <summary>
      /// An explicit size wins; otherwise the size is the low six bits of the header, for example
      /// 0x44 gives 4; an empty array gives size 0.
      /// </summary>
      protected DiagnosisBlock(byte[] data, byte? size = null) {

        DbC.RequireParameterNotNull(this, data);

        Data = data;
        if (size.HasValue)
          Size = size.Value;
        else if (data.Length > 0)
          Size = BlockSizeFromBlockHeader(data[0]);
        else
          Size = 0;
      }

      /// <summary>
      /// Builds a zeroed block with only the type bits set, for example type 2 gives header 0x80.
      /// The size bits stay 0 for the subclass to fill in.
      /// </summary>
      protected DiagnosisBlock(byte blockType, byte blockSize) {
        DbC.Require(this, blockType <= 3, "Invalid blockType");
        DbC.Require(this, blockSize >= 1, "Invalid blockSize");

        Size = blockSize;
        Data = new byte[blockSize];
        Data[0] = (byte)(blockType << 6);
      }

      /// <summary>
      /// Keeps the low six bits, for example 0x87 gives 7; 63 is the largest size a header can
      /// express.
      /// </summary>
      public static byte BlockSizeFromBlockHeader(byte headerByte) {
        return (byte)(headerByte & 0x3f);
      }

      /// <summary>
      /// Keeps the top two bits, for example 0x87 gives 2, the channel-related type.
      /// </summary>
      public static byte BlockTypeFromBlockHeader(byte headerByte) {
        return (byte)((headerByte >> 6) & 0x03);
      }

      /// <summary>
      /// Fails with null when fewer than blockSize bytes remain after offset. When the block fills
      /// the whole array from index 0, the same array is returned without a copy, so later writes
      /// through Data reach the caller's array.
      /// </summary>
      protected static bool ExtractBlockData(byte[] data, Int32 offset, byte blockSize, out byte[] blockData) {

        int diag = data.Length - offset;
        if (blockSize <= diag) {
          if (offset == 0 && blockSize == diag)
            blockData = data;
          else {
            blockData = new byte[blockSize];
            Array.Copy(data, offset, blockData, 0, blockSize);
          }

          return true;
        }
        else {
          blockData = null;
          return false;
        }
      }

      /// <summary>
      /// The three parsers check different type values (0, 2, 1), so at most one can succeed; type
      /// 3 and blocks with a bad length give false and null.
      /// </summary>
      public static bool TryParse(byte[] data, int offset, out DiagnosisBlock diagnosisBlock) {
        DiagnosisBlockDeviceRelated diagnosisBlockDeviceRelated;
        if (DiagnosisBlockDeviceRelated.TryParse(data, offset, out diagnosisBlockDeviceRelated)) {
          diagnosisBlock = diagnosisBlockDeviceRelated;
          return true;
        }

        // all other blocktypes are not supported, therefore we parse them with default parsers
        DiagnosisBlockChannelRelated diagnosisBlockChannelRelated;
        if (DiagnosisBlockChannelRelated.TryParse(data, offset, out diagnosisBlockChannelRelated)) {
          diagnosisBlock = diagnosisBlockChannelRelated;
          return true;
        }
        
        DiagnosisBlockModuleRelated diagnosisBlockModuleRelated;
        if (DiagnosisBlockModuleRelated.TryParse(data, offset, out diagnosisBlockModuleRelated)) {
          diagnosisBlock = diagnosisBlockModuleRelated;
          return true;
        }

        diagnosisBlock = null;
        return false;
      }

      /// <summary>
      /// Replaces the array and recomputes Size from its length; null gives Size 0.
      /// </summary>
      protected void SetData(byte[] data) {
        Data = data;
        Size = (byte)(data != null ? data.Length : 0);
      }
    }

    /// <summary>
    /// 4 Byte Block-Header + Extended Diagnosis Data (bytewise)
    /// </summary>
    public class DiagnosisBlockDeviceRelated : DiagnosisBlock {
      public const byte Type = 0;
      public const byte MinimumBlockSize = 4;
      public const byte MaximumBlockSize = 63;

      protected DiagnosisBlockDeviceRelated(byte[] data, byte? size = null)
        : base(data, size) {
      }

      /// <summary>
      /// Lays out the 4-byte header: size bits in byte 0, status flag 0x80 with the alarm/status
      /// type in byte 1, then slot and specifier. For example size 8, status, type 0x7e gives bytes
      /// 0x08, 0xfe.
      /// </summary>
      protected DiagnosisBlockDeviceRelated(byte blockSize,
        bool isStatusBlock, byte alarmStatusType, byte slotNumber, byte alarmStatusSpecifier)
        : base(Type, blockSize) {

        DbC.Assert(this, blockSize >= MinimumBlockSize && blockSize <= MaximumBlockSize,
          "Invalid blockSize");

        Data[0] = (byte)(Data[0] | blockSize);
        Data[1] = (byte)((isStatusBlock ? 0x80 : 0x00) | alarmStatusType);
        Data[2] = slotNumber;
        Data[3] = alarmStatusSpecifier;
      }

      /// <summary>
      /// Bit 7 of byte 1 clear means alarm; IsStatusBlock below is its exact opposite.
      /// </summary>
      public bool IsAlarmBlock {
        get {
          return (Data[1] & 0x80) == 0;
        }
      }

      public bool IsStatusBlock {
        get {
          return (Data[1] & 0x80) != 0x00;
        }
      }

      /// <summary>
      /// Checks whether the AlarmStatusSpecifier is a manufacturer specific graduation
      /// </summary>
      public bool IsManufacturerSpecificType {
        // Uses the type without the status bit, for example byte 0xfe gives 0x7e, which is in
        // range.
        get {
          // check range:
          var type = (byte)(Data[1] & 0x7f);
          return type >= 0x20 && type <= 0x7e;
        }
      }

      public byte SlotNumber {
        get {
          return Data[2];
        }
      }

      public byte Specifier {
        get {
          return Data[3];
        }
      }

      /// <summary>
      /// Returns a copy of the bytes after the 4-byte header; a 4-byte block gives an empty array.
      /// </summary>
      public byte[] DiagUserData {
        get {
          byte[] value;
          if (Size == 4) // minimum DiagnoseBlockSize
            value = new byte[0];
          else {
            value = new byte[Size - 4];
            Array.Copy(Data, 4, value, 0, value.Length);
          }

          return value;
        }

        // Null counts as empty. When the length changes, the header is kept and its size bits are
        // rewritten with the type bits preserved, for example 4 user bytes change the size from 4
        // to 8, so header 0x04 becomes 0x08.
        set {
          if (value == null)
            value = new byte[0];

          var newSize = (byte)(4 + value.Length);
          if (Data.Length != newSize) {
            var data = new byte[newSize];
            if (Data != null && Data.Length > 0)
              Array.Copy(Data, data, Math.Min(Data.Length, 4)); // copy the diagnosis block header
            SetData(data);
            Data[0] = (byte)((Data[0] & 0xc0) | newSize);
          }

          if (value.Length > 0)
            Array.Copy(value, 0, Data, 4, value.Length);
        }
      }

      /// <summary>
      /// Accepts type 0 with 4 to 63 bytes.
      /// </summary>
      private static bool TryParseLocal(byte[] blockData) {

        byte blockType = BlockTypeFromBlockHeader(blockData[0]);
        if (blockType == Type && blockData.Length >= 4 && blockData.Length <= 63) {
          return true;
        }

        return false;
      }

      protected static bool TryParseInternal(byte[] blockData) {
        return TryParseLocal(blockData);
      }

      /// <summary>
      /// The PA layout is checked first through the internal overload, which relies on the
      /// device-related checks that have just passed.
      /// </summary>
      public static bool TryParse(byte[] data, int offset, out DiagnosisBlockDeviceRelated diagnosisBlock) {

        if (data != null && offset < data.Length) {
          var blockSize = BlockSizeFromBlockHeader(data[offset]);
          byte[] blockData;
          if (ExtractBlockData(data, offset, blockSize, out blockData) && TryParseInternal(blockData)) {

            // check if it is an VendorSpecificDiagnosisBlockAlarmStatus-Block, which uses Status-Type 0x7e in conjunction with product specific information
            DiagnosisBlockPAProfileDiagnosis diagnosisBlockPAProfileDiagnosis;
            if (DiagnosisBlockPAProfileDiagnosis.TryParseInternal(blockData, out diagnosisBlockPAProfileDiagnosis)) {
              diagnosisBlock = diagnosisBlockPAProfileDiagnosis;
              return true;
            }
            else {
              diagnosisBlock = new DiagnosisBlockDeviceRelated(blockData, blockSize);
              return true;
            }
          }
        }
        diagnosisBlock = null;
        return false;
      }
    }

    /// <summary>
    /// 3 Byte Block-Header 
    /// </summary>
    public class DiagnosisBlockChannelRelated : DiagnosisBlock {
      public const byte Type = 2;
      public const byte FixedBlockSize = 3;

      protected DiagnosisBlockChannelRelated(byte[] data, byte? size = null)
        : base(data, size) {
      }

      /// <summary>
      /// Accepts type 2 only when the block is exactly 3 bytes long.
      /// </summary>
      private static bool TryParseLocal(byte[] blockData) {

        byte blockType = BlockTypeFromBlockHeader(blockData[0]);
        if (blockType == Type && blockData.Length == FixedBlockSize) {
          return true;
        }

        return false;
      }

      protected static bool TryParseInternal(byte[] blockData) {
        return TryParseLocal(blockData);
      }

      public static bool TryParse(byte[] data, int offset, out DiagnosisBlockChannelRelated diagnosisBlock) {

        if (data != null && offset < data.Length) {
          var blockSize = BlockSizeFromBlockHeader(data[offset]);
          byte[] blockData;
          if (ExtractBlockData(data, offset, blockSize, out blockData) && TryParseInternal(blockData)) {
            diagnosisBlock = new DiagnosisBlockChannelRelated(blockData, blockSize);
            return true;
          }
        }
        diagnosisBlock = null;
        return false;
      }
    }

    /// <summary>
    /// 2 Byte Block-Header 
    /// </summary>
    public class DiagnosisBlockModuleRelated : DiagnosisBlock {
      public const byte Type = 1;
      public const byte MinimumBlockSize = 2;
      public const byte MaximumBlockSize = 63;

      protected DiagnosisBlockModuleRelated(byte[] data, byte? size = null)
        : base(data, size) {
      }

      /// <summary>
      /// Accepts type 1 with 2 to 63 bytes.
      /// </summary>
      private static bool TryParseLocal(byte[] blockData) {

        byte blockType = BlockTypeFromBlockHeader(blockData[0]);
        if (blockType == Type && blockData.Length >= 2 && blockData.Length <= 63) {
          return true;
        }

        return false;
      }

      protected static bool TryParseInternal(byte[] blockData) {
        return TryParseLocal(blockData);
      }

      public static bool TryParse(byte[] data, int offset, out DiagnosisBlockModuleRelated diagnosisBlock) {

        if (data != null && offset < data.Length) {
          var blockSize = BlockSizeFromBlockHeader(data[offset]);
          byte[] blockData;
          if (ExtractBlockData(data, offset, blockSize, out blockData) && TryParseInternal(blockData)) {
            diagnosisBlock = new DiagnosisBlockModuleRelated(blockData, blockSize);
            return true;
          }
        }
        diagnosisBlock = null;
        return false;
      }
    }

    /// <summary>
    /// Header: 4 bytes ext.diag.+4 bytes<br/>
    /// 4 Byte Diagnosis Block Header<br/>
    /// 4 Byte Diagnosis<br/>
    /// + Ext. Diagnosis Data<br/>
    /// </summary>
    public class DiagnosisBlockPAProfileDiagnosis : DiagnosisBlockDeviceRelated {
      /// <summary>
      /// Hides the inherited minimum: 4 header bytes plus a 4-byte diagnosis value.
      /// </summary>
      public new const byte MinimumBlockSize = 8;

      protected DiagnosisBlockPAProfileDiagnosis(byte[] data, byte? size = null)
        : base(data, size) {
      }

      /// <summary>
      /// Reads the first four user bytes with BitConverter, so the platform byte order applies. The
      /// setter replaces all user data with exactly four bytes, which drops any extended data and
      /// shrinks the block to 8 bytes.
      /// </summary>
      public uint Diagnosis {
        get {
          return BitConverter.ToUInt32(DiagUserData, 0);
        }

        set {
          DiagUserData = BitConverter.GetBytes(value);
        }
      }

      /// <summary>
      /// Returns the bytes after the first 8 of the block, or an empty array when there are none.
      /// </summary>
      public byte[] ExtDiagData {
        get {
          var diagUserData = DiagUserData;
          if (diagUserData.Length > 4) {
            var value = new byte[diagUserData.Length - 4];
            Array.Copy(diagUserData, 4, value, 0, value.Length);

            return value;
          }
          else
            return new byte[0];
        }
      }

      /// <summary>
      /// Byte 0xfe is the status flag 0x80 combined with type 0x7e, and byte 2 (the slot) must be
      /// 0.
      /// </summary>
      private static bool TryParseLocal(byte[] blockData) {
        // check if it is an VendorSpecific-Block, which uses Status-Type 0x7e in conjunction with 
        // product specific information
        if (blockData[1] == 0xfe && blockData[2] == 0x00) { // Status-Block + Alarm-Status-Type 0x7e
          return true;
        }

        return false;
      }

      /// <summary>
      /// The full check for this layout: minimum length, then the device-related rules, then the PA
      /// bytes.
      /// </summary>
      protected new static bool TryParseInternal(byte[] blockData) {
        if (blockData.Length >= MinimumBlockSize && DiagnosisBlockDeviceRelated.TryParseInternal(blockData))
          return TryParseLocal(blockData);

        return false;
      }

      /// <summary>
      /// Assumes the device-related checks have already passed, as they have in
      /// DiagnosisBlockDeviceRelated.TryParse; only the PA size and bytes are tested here.
      /// </summary>
      internal static bool TryParseInternal(byte[] blockData, out DiagnosisBlockPAProfileDiagnosis diagnosisBlock) {
        if (blockData.Length >= MinimumBlockSize && TryParseLocal(blockData)) {
          // No size is passed, so Size comes from the header bits, which match the block length
          // produced by ExtractBlockData.
          diagnosisBlock = new DiagnosisBlockPAProfileDiagnosis(blockData);
          return true;
        }

        diagnosisBlock = null;
        return false;
      }

      /// <summary>
      /// The standalone entry point, which runs the full check including the device-related rules.
      /// </summary>
      public new static bool TryParse(byte[] data, int offset, out DiagnosisBlockPAProfileDiagnosis diagnosisBlock) {

        if (data != null && offset < data.Length) {
          var blockSize = BlockSizeFromBlockHeader(data[offset]);
          byte[] blockData;
          if (ExtractBlockData(data, offset, blockSize, out blockData) && TryParseInternal(blockData)) {
            diagnosisBlock = new DiagnosisBlockPAProfileDiagnosis(blockData, blockSize);
            return true;
          }
        }
        diagnosisBlock = null;
        return false;
      }
    }
    #endregion
  }
}
