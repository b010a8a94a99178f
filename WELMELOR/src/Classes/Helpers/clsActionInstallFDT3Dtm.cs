/*
 * Installs FDT3 DTM packages through an external installer program, taking either a given list of
 * package paths or the files the user picks in a file dialog. DoStartAction runs StateMachine,
 * which calls StateMachine_Install to unpack each .zip into its own temp folder and collect the
 * .dtmpkg files at that folder's root. StateMachine_Install then opens a progress window whose
 * worker, DoInstallFDT3Dtms, runs the installer once per package. The two methods share m_FileList
 * and m_InstallException. StateMachine turns any exception into a Cancel or Error action state,
 * and OnStateChanged completes the caller's AsyncResult from that state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;

using IxmeLix5;

using Ionic.Zip;
using System.Diagnostics;
using System.ComponentModel;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// Action to install dtm
    /// </summary>
    public class clsActionInstallFDT3Dtm : clsPWBaseAction
    {
        /// <summary>
        /// Internal state.
        /// </summary>
        enum enumFDT3InstallState
        {
            /// <summary>
            /// Install.
            /// </summary>
            Install = 1,
            
            /// <summary>
            /// Done.
            /// </summary>
            Done
        }

        /// <summary>
        /// Internal state.
        /// </summary>
        private enumFDT3InstallState m_State = enumFDT3InstallState.Install;

        /// <summary>
        /// Reference to PWDO.
        /// </summary>
        private clsPWDO m_PWDO = null;

        /// <summary>
        /// File list to process.
        /// </summary>
        private List<string> m_FileList;

        /// <summary>
        /// Provided file list to install, without setup noise.
        /// </summary>
        private List<string> m_InstallFileList = null;

        /// <summary>
        /// Exception thrown while install.
        /// </summary>
        private Exception m_InstallException = null;

        /// <summary>
        /// Async result.
        /// </summary>
        private AsyncResult<string> m_Result;

        /// <summary>
        /// Contructor.
        /// </summary>
        public clsActionInstallFDT3Dtm(IQuaneVelUIKernel uikernel, clsPWDO pwdo, AsyncResult<string> result, List<string> installfilelist = null)
            : base(uikernel)
        {
            this.m_PWDO = pwdo;
            this.m_Result = result;
            // A null list makes StateMachine_Install show a file dialog instead. It also enables
            // the catalogue-rescan prompt after a successful install.
            this.m_InstallFileList = installfilelist;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            return base.Dispose(disposing);
        }

        /// <summary>
        /// Override for DoStartAction
        /// </summary>
        protected override void DoStartAction()
        {
            // The state is reset on every start, so restarting the action always begins with the
            // install step.
            this.m_State = enumFDT3InstallState.Install;
            // StateMachine runs on the calling thread, and it returns only after the install and
            // its progress window have finished.
            this.StateMachine();
        }

        /// <summary>
        /// Overridden to react on action state.
        /// </summary>
        protected override void OnStateChanged(enumPWActionState state)
        {
            // The base class is updated first. Then each final state completes m_Result exactly
            // once.
            base.OnStateChanged(state);

            switch (state)
            {
                case enumPWActionState.Cancel:
                    // Cancel completes the caller's result with a user-cancel exception. Error
                    // passes null and Done passes an empty string, so the caller can tell the
                    // three outcomes apart.
                    this.m_Result.SetAsCompleted(new QuaneVelExceptionUserCancel(), false);
                    break;
                case enumPWActionState.Error:
                    this.m_Result.SetAsCompleted(null, false);
                    break;
                case enumPWActionState.Done:
                    this.m_Result.SetAsCompleted("", false);
                    break;
            }
        }

        /// <summary>
        /// Run file and collect return code,
        /// </summary>
        private static int SyncExecute(string file, string cmdLine = null, CancelEventHandler cancelhandler = null)
        {
          // Blocks until the process exits and returns its exit code. While it waits, an optional
          // cancel handler can abort the wait by setting Cancel on the shared CancelEventArgs.
          int process_exit_code = 0;
          CancelEventArgs args = new CancelEventArgs();
          using (Process process = new Process())
          {
            process.StartInfo.FileName = file;
            if (!String.IsNullOrEmpty(cmdLine))
              process.StartInfo.Arguments = cmdLine;
            // Output and error are redirected with no window, so the installer runs hidden. Its
            // output is read and discarded.
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Both redirected streams are read asynchronously from the start. Otherwise a full
            // output pipe could stall the installer and the wait below would never end.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // The loop polls in 100 ms steps so that the cancel handler gets called between waits
            // instead of after one long blocking wait.
            do
            {
              if (!process.HasExited)
              {
                if (cancelhandler != null)
                {
                  cancelhandler(process, args);
                  // A cancel request throws OperationCanceledException out of the loop. The using
                  // block still disposes the Process object.
                  if (args.Cancel)
                    throw new OperationCanceledException();
                }
              }
            } while (!process.WaitForExit(100));
            
            // ExitCode is read only after WaitForExit returned true, which is when it is
            // available.
            process_exit_code = process.ExitCode;
          }
            return process_exit_code;
        }

        /// <summary>
        /// StateMachine.
        /// </summary>
        private void StateMachine()
        {
            try
            {
                PWDebug.TraceIn();

                try
                {
                    // Install is the only state with work. In Done the call does nothing.
                    if (this.m_State == enumFDT3InstallState.Install)
                    {
                        this.StateMachine_Install();
                    }
                }
                catch (QuaneVelExceptionUserCancel)
                {
                    this.SetState(enumPWActionState.Cancel);
                }
                catch (QuaneVelExceptionUserMessage exp)
                {
                    // User-message exceptions keep their own text as the error text. Any other
                    // exception gets the "StateMachine failure: " prefix below.
                    this.SetErrorText(exp.Message);
                    this.SetState(enumPWActionState.Error);
                }
                catch (Exception exp)
                {
                    this.SetErrorText("StateMachine failure: " + exp.Message);
                    this.SetState(enumPWActionState.Error);
                }

                PWDebug.TraceOut();
            }
            catch (Exception exp)
            {
                // The outer catch covers failures in tracing or in the state handlers themselves,
                // which are only shown, not turned into a state.
                PWDebug.ShowException(exp);
            }
        }

        /// <summary>
        /// State machine: Install.
        /// </summary>
        private void StateMachine_Install()
        {
            // The field is cleared so that an error left from an earlier run is not rethrown after
            // this one.
            this.m_InstallException = null;

            List<string> files = new List<string>();

            // Required files provided?
            if (this.m_InstallFileList == null)
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    // The filter has one entry that accepts both .dtmpkg and .zip. Multiselect
                    // lets several packages be installed in one run.
                    ofd.Filter = this.m_PWDO.GetLabel("InstallFdt3DtmFileFilter", false) + " (*.dtmpkg;*.zip)|*.dtmpkg;*.zip";
                    ofd.FilterIndex = 1;
                    ofd.CheckFileExists = true;
                    ofd.CheckPathExists = true;
                    ofd.RestoreDirectory = true;
                    ofd.Multiselect = true;

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        files.AddRange(ofd.FileNames);
                    }
                }

                // Nothing selected ?
                if (files.Count == 0)
                {
                    // Closing the dialog or selecting nothing counts as a user cancel.
                    // StateMachine maps that to the Cancel state.
                    throw new QuaneVelExceptionUserCancel();
                }
            }
            // User has chosen manually FDT3 enabled dtm
            else
            {
                files.AddRange(m_InstallFileList);
            }

            // m_FileList is rebuilt for each run and holds the final .dtmpkg paths that
            // DoInstallFDT3Dtms iterates.
            this.m_FileList = new List<string>();

            // Unzip
            var tempfoldercol = new List<string>();
            try
            {
                // Preprocess zip packages
                foreach (var file in files)
                {
                    // Zip files are unpacked, and any other selected file is passed on unchanged.
                    // For example, a.zip containing b.dtmpkg and c.dtmpkg at its root adds two
                    // paths, while d.dtmpkg adds itself.
                    if (file.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Create temp folder
                        try
                        {
                            // A new GUID folder under the temp path keeps two archives with the
                            // same entry names from colliding. It is recorded before extraction so
                            // the finally block removes it even if extraction fails.
                            var tempfolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                            Directory.CreateDirectory(tempfolder);
                            tempfoldercol.Add(tempfolder);

                            // Unzip to temp folder
                            using (ZipFile zip = ZipFile.Read(file))
                            {
                                // UTF-8 is used for entry names when the archive needs it, so
                                // non-ASCII file names extract with the right names.
                                zip.AlternateEncoding = System.Text.Encoding.GetEncoding("UTF-8");
                                zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                                zip.ZipErrorAction = ZipErrorAction.InvokeErrorEvent;
                                zip.ParallelDeflateThreshold = -1;
                                // The folder structure is kept on extraction. Since GetFiles below
                                // searches only the top directory, only .dtmpkg files in the
                                // archive root are found.
                                zip.FlattenFoldersOnExtract = false;

                                zip.ExtractAll(tempfolder, ExtractExistingFileAction.OverwriteSilently);

                            }

                            // Add all zipped packages from temp folder
                            var subfiles = Directory.GetFiles(tempfolder, "*.dtmpkg");
                            // An archive without a root-level .dtmpkg stops the whole run after an
                            // information box. The user-cancel exception keeps StateMachine from
                            // showing a second error.
                            if ((subfiles != null) && (subfiles.Length > 0))
                            {
                                this.m_FileList.AddRange(subfiles);
                            }
                            else
                            {
                                var msg = "Failed to install package <" + Path.GetFileName(file) + "> Error: ZIP-File does not include any dtmpkg file in root directory.";
                                AsyncActionHelper.ShowMessageBox(this.UIKernel, this.UIKernel, msg, this.m_PWDO.GetLabel("InstallFdt3DtmProgressTitle", false), QuaneVelEnumMessageTypes.PW_MSGBOX_OK_INFORMATION);
                                throw new QuaneVelExceptionUserCancel();
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    else
                    {
                        this.m_FileList.Add(file);
                    }
                }

                // DoInstallFDT3Dtms does the installs inside this window. A null async result
                // means the window could not be shown, which is reported as an error.
                var ar = this.UIKernel.BeginShowProgressWindow(IxmeLix5.clsGuid.GetGuid(), this.m_PWDO, this.m_PWDO.GetLabel("InstallFdt3DtmProgressTitle", false), this.DoInstallFDT3Dtms, null, null);
                if (ar == null)
                {
                    throw new Exception("Failed to show progress window");
                }
                // The worker reports failure only through m_InstallException, which is read once
                // EndShowProgressWindow has returned.
                this.UIKernel.EndShowProgressWindow(ar);

                if (m_InstallException != null)
                {
                    // Rethrowing here hands the worker's error to StateMachine. There a user
                    // message keeps its text and any other exception becomes a "StateMachine
                    // failure" error.
                    throw this.m_InstallException;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The finally block runs on success and on failure, so temp folders never outlive
                // the run. A folder that cannot be deleted is skipped without an error.
                m_FileList.Clear();
                foreach (var folder in tempfoldercol)
                {
                    try
                    {
                        Directory.Delete(folder, true);
                    }
                    catch { }
                }
            }

            // Done is reached only when no exception was thrown above. OnStateChanged then
            // completes the result with an empty string.
            this.SetState(enumPWActionState.Done);
        }

        /// <summary>
        /// Progress Window entry function
        /// </summary>
        private void DoInstallFDT3Dtms(object source, QuaneVelEventWindowArgs e)
        {
            // The progress window and the cancellation token are used only when the event args
            // carry a window. Without one, the installs still run without progress or cancel
            // checks.
            IQuaneVelWindow1 wnd = null;
            try
            {
              float progressValue = 0;
              if (e != null)
              {
                  wnd = (IQuaneVelWindow1)e.Window;
              }

              // Get installer path
              var uikernelfolder = this.UIKernel.SystemInformation.Path;
              // The installer is expected at <kernel
              // path>\Fdt3\DtmInstaller\QuaneVelDtmInstaller.exe, and the Fdt3 folder is passed as
              // its package source.
              var fdtfolder = Path.Combine(uikernelfolder, "Fdt3");
              // The installer path is derived from the kernel's system path each time, and the
              // installer is not checked for existence before it is run.
              var installerfile = Path.Combine(fdtfolder, "DtmInstaller", "QuaneVelDtmInstaller.exe");

              // Packages are installed in list order. The first failing exit code stops the loop,
              // so later packages are not attempted.
              foreach (var file in this.m_FileList)
              {
                  // Display progress
                  if (wnd != null)
                  {
                      // Progress rises by 10 per package: 10, 20 and 30 for three packages.
                      // Cancellation is checked before each install starts, not during one.
                      progressValue += 10;
                      wnd.BeginProgress(progressValue, "Install " + Path.GetFileNameWithoutExtension(file), null, null);
                      // user abort
                      if (wnd.ProgressCancellationToken.IsCancellationRequested)
                      {
                        throw  new QuaneVelExceptionUserCancel();
                      }
                  }

                  // Call File explorer-plugin / installer app
                  string cmd = "\"" + file + "\" " + "-y " + "-nugetsrc:\"" + fdtfolder + "\"";

                  // No cancel handler is passed, so a running installer is waited for until it
                  // exits.
                  int exit_code = SyncExecute(installerfile, cmd);
                  // Under Mono a negative exit code reads as its low byte (-3 as 253).
                  if (exit_code > 127 && exit_code < 256)
                  {
                      // For example, 244 becomes -12 and is reported as "Failed to install DTM
                      // package itself."; 100 stays 100 and falls to the unknown-error case.
                      exit_code -= 256;
                  }
                  string msg = "";
                  // Only 0 means success. Every other code, listed or not, produces a message and
                  // so an error.
                  switch(exit_code)
                  {
                    case -1:
                      msg = "No cmdline arguments are provided.";
                      break;
                    case -2:
                      msg = "DTM package file or folder that contains DTM package file is not provided.";
                      break;
                    case -3:
                      msg = "The provided path is neither an existing file nor an existing directory.";
                      break;
                    case -4:
                      msg = "The provided path is a folder but it does not contain any .dtmpkg file to be processed.";
                      break;
                    case -5:
                      msg = "Could not create the FDT3 DTM deployment path (\"C:\\ProgramData\\FDT3\" or \"C:\\ProgramData\\FDT3\\DTMs\").";
                      break;
                    case -6:
                      msg = "Could not determine the DTMs deployment path (e.g. \"C:\\ProgramData\\FDT3\\DTMs<Vendor>.< DTM Name >.<Version>\").";
                      break;
                    case -7:
                      msg = "The package is already installed.";
                      break;
                    case -8:
                      msg = "Could not create the DTMs deployment path (e.g. \"C:\\ProgramData\\FDT3\\DTMs<Vendor>.<DTM Name>.<Version>\").";
                      break;
                    case -9:
                      msg = "Could not find package manifest in DTM package.";
                      break;
                    case -10:
                      msg = "Could not read the nuget package information that DTM package depends on.";
                      break;
                    case -11:
                      msg = "Failed to install DTM package dependencies (nuget packages).";
                      break;
                    case -12:
                      msg = "Failed to install DTM package itself.";
                      break;
                    case 0:
                      msg = "";
                      break;
                    default:
                      msg = "Unknown error (" + exit_code.ToString() + ").";
                      break;
                  }
                  if (!string.IsNullOrEmpty(msg))
                  {
                    // The message names the failing package. It is caught below, stored in
                    // m_InstallException and shown to the user.
                    throw new QuaneVelExceptionUserMessage("Failed to install dtm <" + Path.GetFileName(file) + "> Error: " + msg);
                  }
              }

              // Start FDT3 scan to redo list of DTM
              // QuaneVel scan does not find new installed dtms...possible FDT2 problem in QuaneVel 3.???
              if (this.m_InstallFileList == null)
              {
                string message = "";
                // The success text replaces %s1 with the single file name, or with a count such as
                // "3 DTMs" for several packages.
                if (this.m_FileList.Count == 1)
                {
                    message = Path.GetFileName(this.m_FileList[0]);
                }
                else
                {
                    message = this.m_FileList.Count.ToString() + " DTMs";
                }

                if (AsyncActionHelper.ShowMessageBox(this.UIKernel, this.UIKernel, this.m_PWDO.GetLabel("InstallFdt3DtmSuccessMsg", false).Replace("%s1", message), this.m_PWDO.GetLabel("InstallFdt3DtmProgressTitle", false), QuaneVelEnumMessageTypes.PW_MSGBOX_YES_NO_QUESTION) == QuaneVelEnumMessageReturn.PW_MSGBOX_RESULT_YES)
                {
                      try
                      {
                          // The rescan needs the kernel action object to support IQuaneVelAction2.
                          // If it does not, or if the scan cannot start, an internal error is
                          // shown.
                          var acto = UIKernel.QuaneVelKernel.Action as IQuaneVelAction2;
                          if (acto != null)
                          {
                              var ar = acto.BeginScanDeviceCatalogue(clsGuid.GetGuid(), null, null);
                              if (ar != null)
                              {
                                  acto.EndScanDeviceCatalogue(ar);
                              }
                              else
                              {
                                  throw new Exception("Internal error: BeginScanDeviceCatalogue returned null");
                              }
                          }
                          else
                          {
                              throw new Exception("Internal error: UIKernel.QuaneVelKernel.Action does not support IQuaneVelAction2");
                          }
                      }
                      catch (Exception exp1)
                      {
                          // A failed rescan is only shown. It does not set m_InstallException, so
                          // the install itself still counts as successful.
                          PWDebug.ShowException(exp1);
                      }
                  }
              }
            }
            catch (QuaneVelExceptionUserCancel)
            {
            }
            catch (QuaneVelExceptionUserMessage exp)
            {
                // The user-message exception is stored for the caller and also shown here in an
                // information box.
                this.m_InstallException = exp;
                AsyncActionHelper.ShowMessageBox(this.UIKernel, this.UIKernel, exp.Message, m_PWDO.GetLabel("InstallFdt3DtmProgressTitle", false), QuaneVelEnumMessageTypes.PW_MSGBOX_OK_INFORMATION);
            }
            catch (Exception exp)
            {
              this.m_InstallException = exp;
              PWDebug.ShowException(exp);
            }

            // Close progress window
            if (wnd != null)
            {
                // The window is unloaded after success and after every exception handled above, so
                // EndShowProgressWindow in the caller is not left waiting on an open window.
                wnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(), null, null);
            }
        }

    }
}
