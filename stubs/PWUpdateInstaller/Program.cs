// Stand-in for the maker's update installer PWUpdateInstaller.exe, which the update manager
// (SOLRIREL.UpdateManager.Classes.clsInstaller) starts as
//   PWUpdateInstaller.Exe /UPDATEDESCRIPTION "<cache>\<id>.pwupd"
// It reads the local install description (LOCALINSTALLITEM: the downloaded file LocalFile beside
// the description, and its INSTALL with the FileType) and installs the package into the program
// folder (its own folder): a ZIP is unpacked there, over existing files; an EXE is run and its
// exit code returned.
// Exit codes: 0 installed, 1 wrong command line, 2 description not readable, 3 package not found,
// 4 installation failed (the message goes to standard error), else the setup program's own.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace PWUpdateInstaller
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string description = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (string.Equals(args[i], "/UPDATEDESCRIPTION", StringComparison.OrdinalIgnoreCase))
                {
                    description = args[i + 1].Trim('"');
                }
            }
            if (string.IsNullOrEmpty(description))
            {
                Console.Error.WriteLine("usage: PWUpdateInstaller.exe /UPDATEDESCRIPTION \"<file>.pwupd\"");
                return 1;
            }

            string localfile;
            string filetype;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(description);
                XmlElement item = (XmlElement)doc.SelectSingleNode("/*/*[local-name()='LOCALINSTALLITEM']");
                XmlElement install = item == null ? null : (XmlElement)item.SelectSingleNode("*[local-name()='INSTALL']");
                if (item == null || install == null || item.GetAttribute("LocalFile") == "")
                {
                    throw new Exception("no downloaded package is described");
                }
                localfile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(description)), item.GetAttribute("LocalFile"));
                filetype = install.GetAttribute("FileType");
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Update description <" + description + ">: " + ex.Message);
                return 2;
            }
            if (!File.Exists(localfile))
            {
                Console.Error.WriteLine("Package <" + localfile + "> not found.");
                return 3;
            }

            string target = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                if (filetype == "EXE")
                {
                    using (Process setup = Process.Start(new ProcessStartInfo(localfile) { UseShellExecute = false, WorkingDirectory = target }))
                    {
                        setup.WaitForExit();
                        return setup.ExitCode;
                    }
                }
                using (ZipArchive archive = ZipFile.OpenRead(localfile))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string file = Path.GetFullPath(Path.Combine(target, entry.FullName));
                        if (!file.StartsWith(Path.GetFullPath(target), StringComparison.Ordinal))
                        {
                            throw new Exception("entry <" + entry.FullName + "> lies outside the program folder");
                        }
                        if (entry.Name == "")
                        {
                            Directory.CreateDirectory(file);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        entry.ExtractToFile(file, true);
                    }
                }
                Console.WriteLine("Installed <" + localfile + "> into <" + target + ">.");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Installing <" + localfile + "> failed: " + ex.Message);
                return 4;
            }
        }
    }
}
