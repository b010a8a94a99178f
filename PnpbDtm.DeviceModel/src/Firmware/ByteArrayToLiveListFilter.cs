/*
 * Turns a little-endian byte block into a list of live-list entries. Forward skips a 4-byte header
 * and reads each following 4-byte word as a slot number plus a status bit set. Words whose status
 * has none of the bits in 0x183 are dropped, and the rest become items with a status image,
 * diagnosis and flags. Only the forward direction works, because Reverse fails by contract.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;
using PrireLin.DataTypes;
using PnpbDtm.Shared;

namespace PnpbDtm.DeviceModel.Firmware
{
  public sealed class ByteArrayToLiveListFilter : FilterBase {
    public override CoDIAValue Forward(CoDIAValue value) {
      ByteArrayValue brwValue = value as ByteArrayValue;
      DbC.Require(this, brwValue != null,
                        "Forward: Input object type incorrect");
      // Only whole 4-byte words are accepted, so the loop below never meets a partial entry.
      DbC.Require(this, brwValue.Length % 4 == 0,
                        "Forward: Input bytearray size must be a multiple of 4");

      List<LiveListItem> list = new List<LiveListItem>();

      EndianBinaryReader reader = new EndianBinaryReader(new MemoryStream(brwValue.Value), Endianness.LittleEndian);
      // The first four bytes form a header and are read past without being interpreted.
      reader.ReadByte();
      reader.ReadByte();
      reader.ReadByte();
      reader.ReadByte();

      // The index counts every word after the header, skipped ones included, so an item's index is
      // its position in the input, starting at 0.
      UInt16 index = 0;
      while (reader.BytesLeft >= 4) {
        UInt32 data = reader.ReadUInt32();
        // Example: bytes 03 00 02 00 read as 0x00020003, which gives slot 3 and status 0x0002.
        UInt16 slotNo = (UInt16)(data & 0xFFFF);
        UInt32 status = (UInt32)((data >> 16) & 0xFFFF);

        if ((status & 0x183) == 0) {
          // no status flags set
          ++index;
          continue;
        }

        BrinoLin.Infrastructure.Localization.LocalizedImage namurStatusImage;
        // The first matching bit wins, in this order. With none of them set, as for status 0x0002,
        // the image falls back to MaintenanceRequired.
        if ((status & 0x20) != 0)
          namurStatusImage = EnumAttributeExtractor.GetEnumEntryImageEntry(ENamurStatus.Failure);
        else if ((status & 0x200) != 0)
          namurStatusImage = EnumAttributeExtractor.GetEnumEntryImageEntry(ENamurStatus.FunctionCheck);
        else if ((status & 0x400) != 0)
          namurStatusImage = EnumAttributeExtractor.GetEnumEntryImageEntry(ENamurStatus.OutOfSpecification);
        else if ((status & 0x800) != 0)
          namurStatusImage = BrinoLin.Infrastructure.Localization.LocalizedImage.Empty;
        else
          namurStatusImage = EnumAttributeExtractor.GetEnumEntryImageEntry(ENamurStatus.MaintenanceRequired);

        ECustomDeviceStatus deviceStatus = 0;
        // This flag is set only when bit 0x2 is on and bit 0x1 is off, so status 0x0002 sets it
        // but 0x0003 does not.
        if ((status & 0x2) != 0 && (status & 0x1) == 0)
          deviceStatus |= ECustomDeviceStatus.UnconfiguredActiveDevice;

        ECustomDeviceDiag deviceDiag = 0;
        if ((status & 0x40) != 0)
          deviceDiag |= ECustomDeviceDiag.ProfinetConfigError;

        Boolean identFault = ((status & 0x80) != 0 || (status & 0x100) != 0);

        list.Add(new LiveListItem(index, slotNo, namurStatusImage, deviceDiag, deviceStatus, identFault));
        ++index;
      }

      return new GenericListValue<LiveListItem>(list);
    }

    public override CoDIAValue Reverse(CoDIAValue value) {
      DbC.Fail(this, "Not implemented");
      return null;
    }

    public override Type InputType {
      get { return typeof(ByteArrayValue); }
    }

    public override Type OutputType {
      get { return typeof(GenericListValue<LiveListItem>); }
    }
  }
}
