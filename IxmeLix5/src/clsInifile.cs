/*
 * Reads and writes INI file values through the Win32 Unicode private-profile functions.
 * GetSettingIni is the plain read entry point. It calls GetIniString, which fills a padded buffer
 * and cuts the value at its terminating null. Errors are swallowed: a failed read returns an empty
 * string and a failed write reports false.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace IxmeLix5
{
    public class clsInifile
    {
        /// <summary>
        /// VBByRefStr lets the API write into the caller's string in place. For reads, the caller
        /// supplies the space-filled buffer.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode,
         ExactSpelling = true)]
        public static extern int WritePrivateProfileString(
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpApplicationName,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpKeyName,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpString,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileName);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode,
         ExactSpelling = true)]
        public static extern int GetPrivateProfileString(
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpApplicationName,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpKeyName,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDefault,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpReturnedString,
          int nSize,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileName);

        /// <summary>
        /// The result only reflects whether the call threw. The API's own return value is not
        /// examined.
        /// </summary>
        public static bool SaveSettingIni(string INIFILE, string section, string key, string setting)
        {
            bool result;
            try
            {
                WritePrivateProfileString(ref section, ref key, ref setting, ref INIFILE);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Puts the value into entry. If any step throws, entry keeps the value the caller passed
        /// in.
        /// </summary>
        public static void GetIniString(string INIFILE, string section, string setting, string defval, ref string entry)
        {
            try
            {
                // The API is given 1024 as the buffer size, one less than the 1025 spaces
                // allocated.
                string loString = Strings.Space(1025);
                if (Strings.StrComp(setting, "") != 0)
                {
                    clsInifile.GetPrivateProfileString(ref section, ref setting, ref defval, ref loString, 1024, ref INIFILE);
                    // A null in the first position means an empty value, which becomes "".
                    // Otherwise the text up to the first null is kept, so "abc\0   " gives "abc".
                    // When the key is missing, the API copies defval into the buffer, and it goes
                    // through the same cut.
                    if (Strings.StrComp(Strings.Mid(loString, 1, 1), "\0") != 0)
                        entry = Strings.Mid(loString, 1, Strings.InStr(loString, "\0", CompareMethod.Binary) - 1);
                    else
                        entry = "";
                }
                else
                {
                    var setNull = 0;
                    var keyNULL = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(setNull);
                    clsInifile.GetPrivateProfileString(ref section, ref keyNULL, ref defval, ref loString, 1024, ref INIFILE);
                    entry = loString;
                }
            }
            catch (Exception)
            {
            }
        }

        public static string GetSettingIni(string file, string section, string inikey, string defval)
        {
            string retvalue;
            string tmp = "";
            GetIniString(file, section, inikey, defval, ref tmp);
            retvalue = tmp;
            return retvalue;
        }
    }
}
