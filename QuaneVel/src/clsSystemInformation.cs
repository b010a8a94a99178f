using System;
using System.IO;
using Microsoft.Win32;
using PWID.Interfaces;
using IxmeLix5;

namespace QuaneVel
{
    /// <summary>
    /// Where the program lives: its folder (with a trailing separator, as the callers append file
    /// names to it), the template and settings folders below it, and its registry keys
    /// (HKLM/HKCU "SOFTWARE\QuaneVel\QuaneVel 6.0\", with a trailing backslash, as the callers
    /// append key names to it).
    /// </summary>
    public class clsSystemInformation : clsPWBase, IQuaneVelSystemInformation
    {
        private const string CREGISTRYPATH = "SOFTWARE\\QuaneVel\\QuaneVel 6.0\\";
        private const string CREGISTRYCOREPATH = "SOFTWARE\\QuaneVel\\";

        private readonly string m_Path;
        private RegistryKey m_KeyMain;
        private RegistryKey m_KeyAddins;
        private RegistryKey m_KeySettings;

        public clsSystemInformation()
        {
            m_Path = AppDomain.CurrentDomain.BaseDirectory;
            if (!m_Path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                m_Path += System.IO.Path.DirectorySeparatorChar;
            }
        }

        public string Path => m_Path;

        public string XSLTemplatePath => System.IO.Path.Combine(m_Path, "XSL") + System.IO.Path.DirectorySeparatorChar;

        public string XMLTemplatePath => System.IO.Path.Combine(m_Path, "XML") + System.IO.Path.DirectorySeparatorChar;

        public string XMLSchemaPath => System.IO.Path.Combine(m_Path, "XSD") + System.IO.Path.DirectorySeparatorChar;

        public string TemplatePath => System.IO.Path.Combine(m_Path, "Templates") + System.IO.Path.DirectorySeparatorChar;

        public string CommonAppSettingsPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuaneVel", "QuaneVel 6.0") + System.IO.Path.DirectorySeparatorChar;

        public string LocalMachineRegistryPath => CREGISTRYPATH;

        public string LocalMachineRegistryCorePath => CREGISTRYCOREPATH;

        public string CurrentUserRegistryPath => CREGISTRYPATH;

        /// <summary>
        /// The program's machine key, opened for reading; null when the installation wrote none.
        /// </summary>
        public RegistryKey KeyMain => m_KeyMain ?? (m_KeyMain = Registry.LocalMachine.OpenSubKey(CREGISTRYPATH.TrimEnd('\\'), false));

        public RegistryKey KeyAddins => m_KeyAddins ?? (m_KeyAddins = Registry.LocalMachine.OpenSubKey(CREGISTRYPATH + "PWADDIN", false));

        /// <summary>
        /// The user's settings key, created when missing.
        /// </summary>
        public RegistryKey KeySettings => m_KeySettings ?? (m_KeySettings = Registry.CurrentUser.CreateSubKey(CREGISTRYPATH + "Settings"));
    }
}
