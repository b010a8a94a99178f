/*
 * Restarts an application: it kills the process whose id is given by PROCESSID, waits for it to
 * end, then launches the file named by APP. Both flags are checked before anything is killed. Any
 * error is printed and makes the exit code -1; otherwise Main returns 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using QuaneVel.Classes;

namespace QuaneVel
{
    internal static class PWVersion
    {
        public const string CVERSION = "6.3.0.29";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";
        public const string CPRODUCT = "QuaneVel";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";

        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 06);
    }

    internal class Program
    {
        public const string CPRODUCTNAME = "PWRestart";

        private static int Main(string[] args)
        {
            int iRetVal = 0;
            Console.WriteLine("PWRestart " + PWVersion.CVERSION + " " + PWVersion.CVERSIONDATE);
            Console.WriteLine("Copyright © QuaneVel Consortium e.V.");
            Console.WriteLine();
            try
            {
                // Flags come from the raw command line, so both '/APP=path' and '-PROCESSID 1234'
                // forms work, with names matched ignoring case.
                clsCmdLine cmdline = new clsCmdLine();
                clsCmdLineEntry entry = cmdline.GetCmdLineEntry("APP");
                if (entry == null || String.IsNullOrEmpty(entry.Value))
                {
                    throw new InternalException("Cmdlind entry APP empty or not set.");
                }
                string cAppFile = entry.Value;
                if (!File.Exists(cAppFile))
                {
                    throw new InternalException("File <" + cAppFile + "> not found.");
                }

                entry = cmdline.GetCmdLineEntry("PROCESSID");
                if (entry == null || String.IsNullOrEmpty(entry.Value))
                {
                    throw new InternalException("Cmdlind entry PROCESSID empty or not set.");
                }
                int pid = 0;
                try
                {
                    // Values like '12x' or ones beyond the int range make Convert.ToInt32 throw;
                    // the error is rewrapped so the outer handler prints it.
                    pid = Convert.ToInt32(entry.Value);
                }
                catch (Exception e)
                {
                    throw new InternalException("Invalid ProcessId (Error: " + e.Message, e);
                }

                try
                {
                    Process p = Process.GetProcessById(pid);
                    p.Kill();
                    // Waits at most 5000 ms after Kill so the new instance does not start while
                    // the old one is still running; polled, as Mono's WaitForExit on a process
                    // that is not our child looks only once.
                    DateTime end = DateTime.Now.AddMilliseconds(5000);
                    // Each pass waits up to 100 ms and then sleeps 100 ms, so exit is checked
                    // roughly every 200 ms.
                    while (!p.WaitForExit(100))
                    {
                        if (DateTime.Now >= end)
                        {
                            throw new InternalException("Process <" + pid + "> did not end.");
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                }
                catch (InternalException e)
                {
                    // Rethrown so the timeout reaches the outer handler and aborts the restart;
                    // the bare catch below would otherwise swallow it.
                    throw e;
                }
                catch
                { /* Process dont exist, ignore */ }

                // Any other failure, such as no process having that id, is ignored and the app is
                // still started.
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = cAppFile;
                // Started without arguments and not waited on; a 0 exit code says only that the
                // launch call did not throw.
                Process.Start(psi);
            }
            catch (Exception e)
            {
                Console.WriteLine("EXCEPTION: " + e.Message);
                iRetVal = -1;
            }
            return iRetVal;
        }
    }
}
