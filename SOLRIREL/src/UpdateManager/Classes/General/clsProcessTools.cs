using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace SOLRIREL.UpdateManager.Classes.General
{
    /// <summary>
    /// System-Tools for Processing 
    /// </summary>
    /// <remarks></remarks>
    public class clsProcessTools
    {
        /// <summary>
        /// 1223
        /// ERROR_CANCELLED
        /// Die vom Benutzer zugewiesene Operation wurde abgebrochen.
        /// </summary>
        private const int ERROR_CANCELLED = 1223;

        /// <summary>
        /// run process
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool RunShellExecute(string file)
        {
            // Returns true only if Start did not throw; any start failure is swallowed and
            // reported as false.
            var res = false;

            Process p = new Process();
            // With shell execute, Windows shows its own error dialog when the file cannot be
            // opened.
            p.StartInfo.ErrorDialog = true;
            p.StartInfo.FileName = file;
            p.StartInfo.UseShellExecute = true;
            try
            {
                p.Start();
                res = true;
            }
            catch
            {
            }

            return res;
        }
        
        /// <summary>
        /// run File with commandlineparams and returncode
        /// </summary>
        /// <param name="file">Filename</param>
        /// <param name="cmdline">additional commandlinepara</param>
        /// <param name="cancelhandler">Cancelhandling</param>
        /// <param name="hide">Hide processwindow</param>
        /// <param name="requiresadminrights">run as administrator</param>
        /// <param name="waitendprocess">wait for end of task</param>
        /// <returns>Retcode or 0 if waithendprocess = false</returns>
        /// <remarks></remarks>
        public static int Execute(string file, string cmdline = null, CancelEventHandler cancelhandler = null, bool hide = false, bool requiresadminrights = false, bool waitendprocess = false)
        {
            // Stays 0 unless the call waits, so 0 does not mean the process succeeded.
            var res = 0;
            var e = new CancelEventArgs();
            using (Process myProcess = new Process())
            {
                if (hide)
                {
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    myProcess.StartInfo.CreateNoWindow = true;
                }

                // start process with admin rights as administrator
                if (requiresadminrights)
                {
                    // The runas verb needs shell execute, which is the default on .NET Framework;
                    // the user may decline the elevation prompt.
                    myProcess.StartInfo.Verb = "runas";
                }

                // name of process file
                myProcess.StartInfo.FileName = file;

                // working directory
                myProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(file);

                // optional commandline parameter
                if (!string.IsNullOrEmpty(cmdline))
                {
                    myProcess.StartInfo.Arguments = cmdline;
                }

                try
                {
                    myProcess.Start();
                    if (waitendprocess)
                    {
                        // Zeit in Millisekunden (1/1000)
                        do
                        {
                            // The cancel handler is polled about every 100 ms while the process
                            // runs; cancelling throws but leaves the process running.
                            if (!(myProcess.HasExited))
                            {
                                if ((cancelhandler != null))
                                {
                                    cancelhandler(myProcess, e);
                                    if ((e.Cancel == true))
                                    {
                                        // This exception passes out of the try because only
                                        // Win32Exception is caught.
                                        throw new OperationCanceledException();
                                    }
                                }
                            }
                        } while (!myProcess.WaitForExit(100));
                        res = myProcess.ExitCode;
                    }

                }
                catch (Win32Exception ex)
                {
                    // The elevation prompt being declined is mapped to the same
                    // OperationCanceledException as a handler cancel, so callers handle both one
                    // way.
                    if (ex.NativeErrorCode == ERROR_CANCELLED)
                    {
                        // user cancelled on admin-rights
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Rethrowing with the variable resets the stack trace to this line.
                        throw ex;
                    }
                }
            }
            return res;
        }
    }
}
