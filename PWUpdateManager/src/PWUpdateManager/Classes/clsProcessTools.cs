using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace PWUpdateManager.Classes
{
	/// <summary>
	/// Implements easy process functions, e.g. start and wait for end of a process
	/// </summary>
	public class clsProcessTools
	{
		/// <summary>
		/// Runs Windows Shell Execute on given file.
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public static bool RunShellExecute(string file)
		{
			// initialize return value
 			bool ret = false;

			// get process
			System.Diagnostics.Process pr = new System.Diagnostics.Process();
 			// If the start fails, Windows shows its own error dialog to the user, while the caller
 			// still gets false.
 			pr.StartInfo.ErrorDialog = true;
 			pr.StartInfo.FileName = file;
			pr.StartInfo.UseShellExecute = true;

			// run process
			try
			{
				// start process and set return value
				pr.Start();
				// Only says that the process was started, not that it succeeded; any start failure
				// is swallowed and gives false.
				ret = true;
			}
			catch
			{
			}

			// return parameter
			return ret;
		}

		/// <summary>
		/// Executes given process.
		/// </summary>
		/// <param name="file">program file (EXE) with path</param>
		/// <param name="cmdline">command line arguments</param>
		/// <param name="cancelhandler">return true to cancel waiting for process exit</param>
		/// <param name="hide">hides process window</param>
		/// <param name="requiresadminrights">start with admin rights to request modifications to and access to sensitive areas of the registry and file system</param>
		/// <param name="waitendprocess">waits for process exit and returns exit code</param>
		/// <returns></returns>
		public static int Execute(string file, string cmdline = null, CancelEventHandler cancelhandler = null, bool hide = false, bool requiresadminrights = false, bool waitendprocess = false)
		{
			// initialize return record
			int ret = 0;

			// initialize cancel event argument struct
			CancelEventArgs cancel = new CancelEventArgs();

			// get process
			using (System.Diagnostics.Process pr = new System.Diagnostics.Process())
			{
				// set start parameters
				if (hide)
				{
					// Both settings are needed, since WindowStyle affects only shell-started
					// processes and CreateNoWindow affects only console processes.
					pr.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					pr.StartInfo.CreateNoWindow = true;
				}
				// The "runas" verb is honoured only through shell execute; a UAC refusal makes
				// Start throw, and the exception reaches the caller.
				if (requiresadminrights)
				{
					// request elevation
					pr.StartInfo.Verb = "runas";
				}

				// starting filename
				pr.StartInfo.FileName = file;
				// set working director to directory of starting file
				pr.StartInfo.WorkingDirectory = Path.GetDirectoryName(file);
				// Null and empty both leave Arguments at its default, so no argument string is
				// passed.
				if (!string.IsNullOrEmpty(cmdline))
				{
					// add optional command line arguments
					pr.StartInfo.Arguments = cmdline;
				}

				// start process
				pr.Start();

				// The process is polled in 100 ms steps so the cancel handler is asked about ten
				// times a second while the process runs.
				if (waitendprocess) do
				{
					// The same CancelEventArgs is reused, so once a handler sets Cancel the next
					// poll throws even if the handler does nothing more.
					if (!pr.HasExited && cancelhandler != null)
					{
						// ask user to cancel (raises exception)
						cancelhandler(pr, cancel);
						// The started process is not killed here; only the waiting stops, and
						// disposing the Process object leaves the program running.
						if (cancel.Cancel) throw new OperationCanceledException();
					}
				} while (!pr.WaitForExit(100));

				// Without waiting, ExitCode is not read because it would throw on a running
				// process, so 0 is returned.
				if(waitendprocess)
					// return exit code
					ret = pr.ExitCode;
			}

			// return parameter
			return ret;
		}
	}
}
