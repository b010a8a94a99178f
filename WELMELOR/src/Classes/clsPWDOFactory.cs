using Microsoft.Win32;

namespace WELMELOR.Classes
{
    /// <summary>
    /// Settings of the device object that hold before it is initialised. FDT3Support tells whether
    /// FDT 3 DTMs are enabled: the value "FDT3Support" of the device object's local-machine key
    /// (SOFTWARE\QuaneVel\QuaneVel 6.0\PWDO\{id}), "YES" in any case or missing meaning on.
    /// </summary>
    internal static class clsPWDOFactory
    {
        internal const string CPWDOID = "{D9E8F758-745C-4729-B2A4-27BB838FA48D}";
        private const string CPWDOKEY = @"SOFTWARE\QuaneVel\QuaneVel 6.0\PWDO\" + CPWDOID;

        internal static bool FDT3Support
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CPWDOKEY, false))
                {
                    string value = key?.GetValue("FDT3Support") as string;
                    return string.IsNullOrEmpty(value) || value.ToUpper() == "YES";
                }
            }
        }
    }
}
