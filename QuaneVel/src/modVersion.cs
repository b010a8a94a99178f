/*
 * Reads the product version file once per process and caches it. LoadVersion finds the file from
 * an explicit path or from the global system information path, and loads it whole. It pulls each
 * field out by its lettered marker between delimiters, then parses numeric fields and a
 * semicolon-separated language list. All field texts are joined into a string whose CRC32 is
 * checked against a hex checksum field; on mismatch only the company main-screen text is blanked.
 * The filled struct is copied into static state, so later calls return it without reading the file
 * again.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using IxmeLix5;

namespace QuaneVel
{
    public static class modVersion
    {
        /// <summary>
        /// Fields filled from the version file: the string fields hold raw texts, the long fields
        /// come from numeric text, and SupportedLanguageList holds upper-cased codes.
        /// </summary>
        public struct QuaneVelVersion
        {
            public string typ;
            public string version;
            public string patch;
            public string company;
            public string contact;
            public string companymainscreen;
            public long ColorMode;
            public long StartWidgetTemplateMode;
            public long ProjectTreeSortOrder;
            public long InstallQuaneVelDesktopIcon;
            public long InstallQuaneVelDCDesktopIcon;
            public List<string> SupportedLanguageList;
        }

        /// <summary>
        /// Each field in the file appears as delimiter, one-letter id, delimiter, then its value,
        /// which ends at the next delimiter.
        /// </summary>
        private const string CVER_DELIMTER = "$#$#";
        private const string CVER_ID_COMPANY = "A";
        private const string CVER_ID_VERSION = "B";
        private const string CVER_ID_PROGRAMVERSION = "F";
        private const string CVER_ID_CONTACT = "C";
        private const string CVER_ID_PATCH = "D";
        private const string CVER_ID_COMPANYMAINSCREEN = "G";
        private const string CVER_ID_HTMLHELPTEXT = "H";
        private const string CVER_ID_HTMLHELPLINK = "I";
        private const string CVER_ID_CHECKSUM = "Z";
        private const string CVER_ID_COLORMODE = "J";
        private const string CVER_ID_STARTWIDGETTEMPLATE = "K";
        private const string CVER_ID_PROJECTTREESORTORDER = "L";
        private const string CVER_ID_INSTALLQUANEVELDESKTOPICON = "M";
        private const string CVER_ID_INSTALLQUANEVELDCDESKTOPICON = "N";
        private const string CVER_ID_LANGUAGELIST = "O";
        private const string CVER_FILE = "QUANEVEL.VER";

        /// <summary>
        /// Cache filled only after a successful read; until then each call tries the file again.
        /// </summary>
        private static QuaneVelVersion m_PWVer;
        private static bool m_PWVerInitialized = false;

        /// <summary>
        /// Returns true when the data came from the cache or the file was found and parsed. Returns
        /// false when no path can be formed or the file is missing, leaving PWVer's fields other
        /// than the new empty language list as they were. Once cached, the Path argument is
        /// ignored.
        /// </summary>
        public static bool LoadVersion(ref QuaneVelVersion PWVer, string Path = "")
        {
            bool functionReturnValue = false;
            if (m_PWVerInitialized)
            {
                // Struct assignment copies the fields, but SupportedLanguageList is a reference,
                // so every caller shares the one cached list.
                PWVer = m_PWVer;
                return true;
            }
            PWVer.SupportedLanguageList = new List<string>();
            string f = "";
            // An explicit Path is used as a prefix exactly as given, so it has to end with a
            // directory separator. Otherwise the global system information path is used, and if
            // that is null no file is looked for.
            if (!string.IsNullOrEmpty(Path))
            {
                f = Path + CVER_FILE;
            }
            else if (modGlobalVariables.QuaneVelSystemInformation != null)
            {
                f = modGlobalVariables.QuaneVelSystemInformation.Path + CVER_FILE;
            }
            if (!string.IsNullOrEmpty(f) && clsFile.FileExist(f))
            {
                short free_Renamed;
                string tmpstr = "";
                string verfiledata = "";
                // The checking text starts with this fixed prefix; each field value is appended to
                // it in the order read below.
                string verifyBegin = "PWMAGIC";

                PWVer.typ = "";
                PWVer.version = "";
                PWVer.patch = "";
                PWVer.company = "";
                PWVer.contact = "";
                PWVer.companymainscreen = "";
                PWVer.ColorMode = 0;
                PWVer.StartWidgetTemplateMode = 0;
                PWVer.ProjectTreeSortOrder = 0;
                PWVer.InstallQuaneVelDesktopIcon = 1;
                PWVer.InstallQuaneVelDCDesktopIcon = 1;

                // FreeFile gives an unused VB file number; LineInput drops line ends, so CRLF is
                // added back after each line.
                free_Renamed = checked((short)FileSystem.FreeFile());
                FileSystem.FileOpen(free_Renamed, f, OpenMode.Input);

                while (!FileSystem.EOF(free_Renamed))
                {
                    tmpstr = FileSystem.LineInput(free_Renamed);
                    verfiledata = verfiledata + tmpstr + "\r\n";
                }
                FileSystem.FileClose(free_Renamed);

                PWVer.typ = verfiledata;
                // Pattern for every field: the first NextString call is kept only for what it
                // leaves in the ref string, the text after the marker, and the second returns the
                // text up to the next delimiter. The text fields come from markers B, A, C, F, D
                // and G.
                clsStringUtil.NextString(ref PWVer.typ, CVER_DELIMTER + "B" + CVER_DELIMTER);
                PWVer.typ = clsStringUtil.NextString(ref PWVer.typ, CVER_DELIMTER);
                verifyBegin += PWVer.typ;

                PWVer.company = verfiledata;
                clsStringUtil.NextString(ref PWVer.company, CVER_DELIMTER + "A" + CVER_DELIMTER);
                PWVer.company = clsStringUtil.NextString(ref PWVer.company, CVER_DELIMTER);
                verifyBegin += PWVer.company;

                PWVer.contact = verfiledata;
                clsStringUtil.NextString(ref PWVer.contact, CVER_DELIMTER + "C" + CVER_DELIMTER);
                PWVer.contact = clsStringUtil.NextString(ref PWVer.contact, CVER_DELIMTER);
                verifyBegin += PWVer.contact;

                PWVer.version = verfiledata;
                clsStringUtil.NextString(ref PWVer.version, CVER_DELIMTER + "F" + CVER_DELIMTER);
                PWVer.version = clsStringUtil.NextString(ref PWVer.version, CVER_DELIMTER);
                verifyBegin += PWVer.version;

                PWVer.patch = verfiledata;
                clsStringUtil.NextString(ref PWVer.patch, CVER_DELIMTER + "D" + CVER_DELIMTER);
                PWVer.patch = clsStringUtil.NextString(ref PWVer.patch, CVER_DELIMTER);
                verifyBegin += PWVer.patch;

                PWVer.companymainscreen = verfiledata;
                clsStringUtil.NextString(ref PWVer.companymainscreen, CVER_DELIMTER + "G" + CVER_DELIMTER);
                PWVer.companymainscreen = clsStringUtil.NextString(ref PWVer.companymainscreen, CVER_DELIMTER);
                verifyBegin += PWVer.companymainscreen;

                // The help text and link are read only to feed the checksum string; they are not
                // stored in PWVer.
                string ovhtmlhelptext = verfiledata;
                clsStringUtil.NextString(ref ovhtmlhelptext, CVER_DELIMTER + CVER_ID_HTMLHELPTEXT + CVER_DELIMTER);
                ovhtmlhelptext = clsStringUtil.NextString(ref ovhtmlhelptext, CVER_DELIMTER);
                verifyBegin += ovhtmlhelptext;

                string ovhtmlhelplink = verfiledata;
                clsStringUtil.NextString(ref ovhtmlhelplink, CVER_DELIMTER + CVER_ID_HTMLHELPLINK + CVER_DELIMTER);
                ovhtmlhelplink = clsStringUtil.NextString(ref ovhtmlhelplink, CVER_DELIMTER);
                verifyBegin += ovhtmlhelplink;

                string ovcolormode = verfiledata;
                clsStringUtil.NextString(ref ovcolormode, CVER_DELIMTER + CVER_ID_COLORMODE + CVER_DELIMTER);
                ovcolormode = clsStringUtil.NextString(ref ovcolormode, CVER_DELIMTER);
                // Val reads the leading number and Math.Round rounds halves to even, so "2.6"
                // gives 3, "2.5" gives 2, "12abc" gives 12 and empty text gives 0.
                PWVer.ColorMode = checked((long)Math.Round(Conversion.Val(ovcolormode)));
                verifyBegin += ovcolormode;

                string ovstartwidgettemplatemode = verfiledata;
                clsStringUtil.NextString(ref ovstartwidgettemplatemode, CVER_DELIMTER + CVER_ID_STARTWIDGETTEMPLATE + CVER_DELIMTER);
                ovstartwidgettemplatemode = clsStringUtil.NextString(ref ovstartwidgettemplatemode, CVER_DELIMTER);
                PWVer.StartWidgetTemplateMode = checked((long)Math.Round(Conversion.Val(ovstartwidgettemplatemode)));
                verifyBegin += ovstartwidgettemplatemode;

                string ovprojecttreesortorder = verfiledata;
                clsStringUtil.NextString(ref ovprojecttreesortorder, CVER_DELIMTER + CVER_ID_PROJECTTREESORTORDER + CVER_DELIMTER);
                ovprojecttreesortorder = clsStringUtil.NextString(ref ovprojecttreesortorder, CVER_DELIMTER);
                PWVer.ProjectTreeSortOrder = checked((long)Math.Round(Conversion.Val(ovprojecttreesortorder)));
                verifyBegin += ovprojecttreesortorder;

                string ovinstallquaneveldesktopicon = verfiledata;
                clsStringUtil.NextString(ref ovinstallquaneveldesktopicon, CVER_DELIMTER + CVER_ID_INSTALLQUANEVELDESKTOPICON + CVER_DELIMTER);
                ovinstallquaneveldesktopicon = clsStringUtil.NextString(ref ovinstallquaneveldesktopicon, CVER_DELIMTER);
                PWVer.InstallQuaneVelDesktopIcon = checked((long)Math.Round(Conversion.Val(ovinstallquaneveldesktopicon)));
                verifyBegin += ovinstallquaneveldesktopicon;

                string ovinstallquaneveldcdesktopicon = verfiledata;
                clsStringUtil.NextString(ref ovinstallquaneveldcdesktopicon, CVER_DELIMTER + CVER_ID_INSTALLQUANEVELDCDESKTOPICON + CVER_DELIMTER);
                ovinstallquaneveldcdesktopicon = clsStringUtil.NextString(ref ovinstallquaneveldcdesktopicon, CVER_DELIMTER);
                PWVer.InstallQuaneVelDCDesktopIcon = checked((long)Math.Round(Conversion.Val(ovinstallquaneveldcdesktopicon)));
                verifyBegin += ovinstallquaneveldcdesktopicon;

                string ovlanguagelist = verfiledata;
                clsStringUtil.NextString(ref ovlanguagelist, CVER_DELIMTER + CVER_ID_LANGUAGELIST + CVER_DELIMTER);
                ovlanguagelist = clsStringUtil.NextString(ref ovlanguagelist, CVER_DELIMTER);
                // An empty list adds nothing, and the list text joins the checksum string only
                // when non-empty. Example: "de;en;;fr" gives DE, EN, FR, skipping the empty entry.
                if (!string.IsNullOrEmpty(ovlanguagelist))
                {
                    string[] list = ovlanguagelist.Split(';');
                    foreach (string supportedlanguage in list)
                    {
                        if (!string.IsNullOrEmpty(supportedlanguage))
                        {
                            PWVer.SupportedLanguageList.Add(supportedlanguage.ToUpper());
                        }
                    }
                    verifyBegin += ovlanguagelist;
                }

                int verifycode;
                string ovverifycode = verfiledata;
                clsStringUtil.NextString(ref ovverifycode, CVER_DELIMTER + CVER_ID_CHECKSUM + CVER_DELIMTER);
                ovverifycode = clsStringUtil.NextString(ref ovverifycode, CVER_DELIMTER);
                try
                {
                    // The checksum field is hex: "&H" makes Val read it in base 16, so "1A2B"
                    // gives 6699; a conversion that throws leaves 0.
                    verifycode = checked((int)Math.Round(Conversion.Val("&H" + ovverifycode)));
                }
                catch (Exception)
                {
                    verifycode = 0;
                }

                // A fixed suffix closes the checking text before its CRC32 is compared with the
                // stored code.
                verifyBegin += "1.4" + "." + "W" + "." + "P";
                if (verifycode != modCRC32.GetCrc32(verifyBegin, -1))
                {
                    // A mismatch blanks only companymainscreen; every other field keeps its parsed
                    // value, and the load still returns true and is cached.
                    PWVer.companymainscreen = "";
                }
                m_PWVer = PWVer;
                m_PWVerInitialized = true;
                functionReturnValue = true;
            }
            return functionReturnValue;
        }
    }
}
