/*
 * Lists the status codes a firmware download can report, and tags each member with an
 * EnumEntryLabel that gives a key in the Sk3DeviceModel.Strings table and an English text. Members
 * 0 to 3 describe a download that is idle, running, finished or erasing. Members from 128 up
 * report a failure, and every value fits in one byte, up to 0xff.
 */
using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    public enum EFirmwareDownloadStatus
    {
        /// <summary>
        /// Inactive is 0, so default(EFirmwareDownloadStatus) and an unassigned field of this type
        /// both read as Inactive.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_Inactive", "c81447bd-8ae0-42c0-91e6-53b37181cea9",
            "Inactive", "FirmwareDownload Status Enum Member")] Inactive = 0,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_DlActive", "c625e1cc-4863-461c-afc4-53a953f30a38",
            "Download active", "FirmwareDownload Status Enum Member")] DownloadActive = 1,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_Success", "5001d8f1-f17c-4748-8c5b-d645e9d2361b",
            "Download Successful", "FirmwareDownload Status Enum Member")] DownloadSuccessful = 2,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_Erasing", "7c6cd21c-b4d8-4973-909f-905deb29b2bb",
            "Erasing NVRAM", "FirmwareDownload Status Enum Member")] ErasingNvram = 3,

        /// <summary>
        /// From here on every error code has the 0x80 bit set (128 = 0x80, 134 = 0x86, 255 = 0xff)
        /// and the progress states 0 to 3 do not, so a test of value &gt;= 128 separates failures
        /// from progress. A number cast to this type that matches no member, such as 4 or 135,
        /// still converts but has no label.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_CrcError", "a35f9004-4ab6-4b4f-8788-39b913aeb489", "CRC Error",
            "FirmwareDownload Status Enum Member")] CrcError = 128,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_NvramError", "70be502c-5e6b-4419-b8bb-ed01a69d5717",
            "Programming to NVRAM error", "FirmwareDownload Status Enum Member")] NvramError = 129,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_FiletypeHwid", "0ed01de8-24be-4e3d-a581-560bc819d3ad",
            "Filetype error (firmware does not match to device)", "FirmwareDownload Status Enum Member")] FileTypeErrorHwid = 130,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_FiletypeKind", "1f69cf84-bfd6-42e1-9952-25a569096bb2",
            "Filetype error (file type not recognized)", "FirmwareDownload Status Enum Member")] FileTypeErrorKind = 131,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_FiletypeFpga", "0521ffcb-5052-414d-aa27-440777503916",
            "Filetype error (file is corrupt - FPGA part missing)", "FirmwareDownload Status Enum Member")] FileTypeErrorFpgaMissing = 132,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_StateConflict", "91acfddf-4bc7-428e-8930-e76827d7fcbc",
            "State conflict", "FirmwareDownload Status Enum Member")] StateConflict = 133,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_Timeout", "154f096d-bbaa-4553-a673-b878e4a60cb6",
            "Timeout during download", "FirmwareDownload Status Enum Member")] Timeout = 134,

        /// <summary>
        /// CommunicationError sits at 0xff, away from the run 128 to 134, which leaves 135 to 254
        /// unnamed.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "FWDL_ENUM_CommFailure", "1d2ae78b-899b-4dc3-9645-8bbd4da846cf",
            "Communication error", "FirmwareDownload Status Enum Member")] CommunicationError = 0xff
    }
}
