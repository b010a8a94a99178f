/*
 * Finds the .FDIX files in an FDI subfolder of a given directory and installs each one through
 * clsFDIPackageHelper.
 */
using IxmeLix.FDI.Classes.Data;
using IxmeLix5;
using System;
using System.Collections.Generic;

namespace IxmeLix.FDI.Classes
{
    public class clsQuaneVelDefaultFDIPackageInstaller
        : clsBase
    {
        private string m_DefaultPackagePath;

        public clsQuaneVelDefaultFDIPackageInstaller(
                string quanevelpath)
        {
            // The folder is scanned only when the tool was found. Otherwise, or if the scan
            // throws, FileList stays null and InstallPackages does nothing.
            if (clsFDIPackageHelper.InitializeException == null)
            {
                try
                {
                    //Initialize paths to FDI default packages
                    m_DefaultPackagePath = System.IO.Path.Combine(quanevelpath, "FDI");
                    FileList = new List<string>(System.IO.Directory.GetFiles(m_DefaultPackagePath, "*.FDIX"));
                }
                catch (Exception cae)
                {
                    PWDebug.ShowException(cae, "Initialize clsQuaneVelDefaultFDIPackageInstaller");
                }
            }
        }

        public IReadOnlyList<string> FileList { get; private set; }

        public void InstallPackages()
        {
            if (FileList != null)
            {
                // Packages are added one after another, and each call waits for its process to
                // exit. The returned results are not examined here.
                foreach (string fn in FileList)
                {
                    clsFDIPackageHelper.FactoryAddFDIPackage(fn);
                }
            }
        }
    }
}
