/*
 * Runs an external command-line tool to list, add and remove FDI packages, and reads an FDIX
 * archive's catalog straight from the zip. The static constructor resolves the tool's path once
 * and keeps any failure. The list, add and remove methods build an argument string and pass it to
 * one generic runner. The runner starts the process, collects its standard output and deserializes
 * the JSON into a result type derived from clsFDIPackageBase. Runner failures come back in that
 * result's Exception property and are not thrown, whereas the catalog reader throws.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using IxmeLix.FDI.Classes.Data;
using IxmeLix.FDI.Classes.FDIPackage;
using IxmeLix5;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace IxmeLix.FDI.Classes
{
    public static class clsFDIPackageHelper
    {
        private static string m_IDtmFilenName;
        private static Exception m_InitializeException;

        /// <summary>
        /// Any exception is stored and not rethrown, because an exception escaping a static
        /// constructor would surface as TypeInitializationException and leave the whole class
        /// unusable.
        /// </summary>
        static clsFDIPackageHelper()
        {
            try
            {
                //Initialize idtm - executable
                m_IDtmFilenName = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), @"FDT\DTMs\CodeWrights\iDTM-FDI QuaneVel", "idtm.exe");

                if (!System.IO.File.Exists(m_IDtmFilenName))
                {
                    throw new System.IO.FileNotFoundException($"The file {m_IDtmFilenName} was not found", m_IDtmFilenName);
                }
            }
            catch (Exception ex)
            {
                m_InitializeException = ex;
            }
        }

        public static Exception InitializeException
        {
            get { return m_InitializeException; }
        }

        public static clsFDIPackageListResult FactoryListFDIPackages()
        {
            return FactoryFDIPackageAction<clsFDIPackageListResult>("-list");
        }

        public static clsFDIPackageAddResult FactoryAddFDIPackage(string packagefilename)
        {
            // Quotes are stripped and the path is wrapped in quotes so that spaces stay inside one
            // argument. For example, C:\My Pkgs\a.fdix becomes -add "C:\My Pkgs\a.fdix", and null
            // yields -add "".
            string safefilename = (packagefilename ?? "").Replace("\"", "");
            return FactoryFDIPackageAction<clsFDIPackageAddResult>($@"-add ""{safefilename}""");
        }

        public static clsFDIPackageRemoveResult FactoryRemoveFDIPackage(
                params string[] packageguidlist)
        {
            clsFDIPackageRemoveResult retval = null;
            string param = "";
            // GUIDs are joined by single spaces, skipping empty ones and any that contain
            // whitespace or quotes. For example, ("A", "", "B C", "D") gives -remove A D.
            if (packageguidlist != null && packageguidlist.Length > 0)
            {
                foreach(string pkg in packageguidlist)
                {
                    if (!string.IsNullOrEmpty(pkg) && IsSafeArgument(pkg))
                    {
                        if (!string.IsNullOrEmpty(param))
                        {
                            param += " ";
                        }
                        param += pkg;
                    }
                }
            }
            // When no GUID is left, no process is started and the result carries the error
            // instead.
            if (string.IsNullOrEmpty(param))
            {
                retval = new clsFDIPackageRemoveResult();
                retval.Exception = new Exception("Empty packageguidlist not allowed.");
            }
            else
            {
                retval = FactoryFDIPackageAction<clsFDIPackageRemoveResult>($@"-remove {param}");
            }
            return retval;
        }

        private static bool IsSafeArgument(string argument)
        {
            // Returns false if any character is whitespace or a double quote, since either would
            // split or break the argument string.
            return !argument.Any(ch => char.IsWhiteSpace(ch) || ch == '"');
        }

        private static T FactoryFDIPackageAction<T>(string cmdline)
            where T : clsFDIPackageBase, new()
        {
            T retval = default(T);
            try
            {
                // Rethrown only so that it lands in the catch below, which reports a missing tool
                // the same way as any other failure.
                if (m_InitializeException != null)
                {
                    throw m_InitializeException;
                }

                StringBuilder standardoutput = new StringBuilder();

                using (Process process = new Process())
                {
                    process.StartInfo = new ProcessStartInfo()
                    {
                        FileName = m_IDtmFilenName,
                        Arguments = cmdline,
                        CreateNoWindow = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false
                    };
                    process.EnableRaisingEvents = true;

                    process.OutputDataReceived += delegate (object sender, DataReceivedEventArgs args)
                    {
                        var data = args.Data;
                        if (data == null) { return; }
                        standardoutput.AppendLine(data);
                    };

                    // Both streams are read asynchronously after Start. Standard error has no
                    // handler, so its lines are read and dropped.
                    process.Start();

                    // Asynchronously read the standard output of the spawned process.
                    // This raises OutputDataReceived events for each line of output.
                    process.BeginOutputReadLine();
                    // Drain standard error as well so the child cannot block on a full pipe.
                    process.BeginErrorReadLine();

                    // read all of it
                    process.WaitForExit();

                    // WaitForExit without a timeout also waits for the asynchronous output
                    // handlers to finish, so the buffer is complete at this point.
                    var data = standardoutput.ToString();
                    // Empty output, or text beginning with Usage, is treated as invalid output
                    // rather than passed on to the JSON parser.
                    if (string.IsNullOrEmpty(data) || data.StartsWith("Usage"))
                    {
                        throw new Exception("Process <" + process.StartInfo.FileName + " " + process.StartInfo.Arguments + "> did not return valid output.");
                    }


                    retval = (T)JsonConvert.DeserializeObject(data, typeof(T));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including unparsable JSON, yields a fresh T whose Exception is set.
                retval = new T();
                retval.Exception = ex;
            }
            return retval;
        }

        /// <summary>
        /// Unlike the process actions, this method throws: FileNotFoundException for a missing
        /// archive, and Exception when the catalog entry is absent.
        /// </summary>
        public static clsFDIPackageCatalog FactoryGetPackageCatalog(string fdixfilename)
        {
            clsFDIPackageCatalog retval = null;
            if (!System.IO.File.Exists(fdixfilename))
            {
                throw new System.IO.FileNotFoundException($"The file {fdixfilename} was not found", fdixfilename);
            }
            using (ZipFile zip = ZipFile.Read(fdixfilename))
            {
                // The entry is looked up by its exact path in the archive and read from the zip
                // stream without extracting it to disk.
                ZipEntry ze = zip["fdipackage/catalog.xml"];
                if (ze == null)
                {
                    throw new Exception("Entry 'fdipackage/catalog.xml' not found in zip " + fdixfilename + ".");
                }
                using (var streamcatalogxml = ze.OpenReader())
                {
                    retval = clsFDIPackageCatalog.FactoryDeserializeCatalog(streamcatalogxml);
                }
            }
            return retval;
        }
    }
}
