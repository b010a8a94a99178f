/*
 * Lists file types for open and save dialogs. Each member is tagged with its wildcard pattern and
 * labelled from the PrireLin.CommonStrings table, not the FdtStrings table that the state enums
 * use.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Values are explicit, so declaration order does not matter: AllFiles (0) and TXT (1) are
    /// declared last, yet Enum.GetValues returns members sorted by value, giving AllFiles, TXT, CSV
    /// and so on up to Custom (14).
    /// </summary>
    public enum FileFormat
    {
        [EnumEntryTag("*.csv"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.CSV.DialogDescription", "fbf1d21d-c91a-45b5-babe-97fd7bd0adb9", "Comma separated Values", "Text used in file format selection combobox in file open/save dialogs")]
        CSV = 2,
        [EnumEntryTag("*.pdf"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.PDF.DialogDescription", "35c8cda3-e024-4d8d-8fcb-e9e50bf6bac1", "Portable Document Format", "Text used in file format selection combobox in file open/save dialogs")]
        PDF = 3,
        [EnumEntryTag("*.rtf"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.RTF.DialogDescription", "21356ae4-a5a8-4093-a39f-5d216e171ca9", "Rich Text Format", "Text used in file format selection combobox in file open/save dialogs")]
        RTF = 4,
        [EnumEntryTag("*.xml"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.XML.DialogDescription", "43e437bc-0c1a-44d2-93c8-86624c86bee5", "Extensible Markup Language", "Text used in file format selection combobox in file open/save dialogs")]
        XML = 5,
        [EnumEntryTag("*.jpg"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.JPG.DialogDescription", "4973f843-a9d1-47f1-9dae-b9e1c7341e53", "JPEG File Interchange Format", "Text used in file format selection combobox in file open/save dialogs")]
        JPG = 6,
        /// <summary>
        /// JPEG reuses the JPG label key and text, so JPG and JPEG appear with the same caption and
        /// differ in their tag, *.jpg versus *.jpeg.
        /// </summary>
        [EnumEntryTag("*.jpeg"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.JPG.DialogDescription", "198045a2-8e7a-4834-b96b-93316d228bfd", "JPEG File Interchange Format", "Text used in file format selection combobox in file open/save dialogs")]
        JPEG = 7,
        /// <summary>
        /// The tag holds two patterns separated by a semicolon, so one entry covers both extensions
        /// under the shared JPG caption.
        /// </summary>
        [EnumEntryTag("*.jpg;*.jpeg"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.JPG.DialogDescription", "d914d15c-3c21-449a-95cd-61cc2cb52475", "JPEG File Interchange Format", "Text used in file format selection combobox in file open/save dialogs")]
        JPGandJPEG = 8,
        [EnumEntryTag("*.bmp"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.BMP.DialogDescription", "4b9efeb6-e841-4a7b-a1d6-d408a2ac4775", "Bitmap", "Text used in file format selection combobox in file open/save dialogs")]
        BMP = 9,
        [EnumEntryTag("*.gif"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.GIF.DialogDescription", "aac7f411-ce21-433d-9493-00497e1efb3b", "Graphics Interchange Format", "Text used in file format selection combobox in file open/save dialogs")]
        GIF = 10,
        [EnumEntryTag("*.png"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.PNG.DialogDescription", "e4e01c75-d287-4435-9725-1246c359bdc9", "Portable Network Graphics", "Text used in file format selection combobox in file open/save dialogs")]
        PNG = 11,
        [EnumEntryTag("*.bin"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.BIN.DialogDescription", "f6edafc0-f5d7-4fba-b675-7957e0771c37", "Binary Files", "Text used in file format selection combobox in file open/save dialogs")]
        BIN = 12,
        [EnumEntryTag("*.xlsx"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.XLSX.DialogDescription", "7714c54d-9147-43ac-8834-2ca33001f54c", "Microsoft Excel", "Text used in file format selection combobox in file open/save dialogs")]
        XLSX = 13,
        /// <summary>
        /// Custom has neither a tag nor a label attribute, unlike every other member here.
        /// </summary>
        Custom = 14,
        /// <summary>
        /// The *.* tag matches any file name; as value 0, AllFiles is also the default of an unset
        /// FileFormat field.
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.AllFiles.DialogDescription", "a653b483-6185-4b4a-abb4-8a1b0a00d269", "All Files", "Text used in file format selection combobox in file open/save dialogs"), EnumEntryTag("*.*")]
        AllFiles = 0,
        /// <summary>
        /// TXT has value 1, between AllFiles and CSV, although it is declared after both.
        /// </summary>
        [EnumEntryTag("*.txt"), EnumEntryLabel("PrireLin.CommonStrings", "FileFormat.TXT.DialogDescription", "1754a36c-c116-4350-97f0-0823f69d7bb3", "Text Files", "Text used in file format selection combobox in file open/save dialogs")]
        TXT = 1
    }
}
