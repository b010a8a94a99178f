/*
 * Runs the device catalogue scan as an asynchronous action, and answers requests for
 * user-interface information. BeginScanDeviceCatalogue packs the invoke id, cancellation token and
 * callback into an action parameter, and AsyncResultFactory runs ActionScanDeviceCatalogue with
 * it. That method claims the shared scan slot under m_ScanLockObject, checks listeners and the
 * catalogue file, installs packages and resets the scan state. It then starts the device walk with
 * ReadNextDeviceCatalogue, and Device_GetCatalogueNodes feeds each device's reply back into that
 * method. The events use lock-free compare-exchange accessors so handlers can be added from any
 * thread.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
namespace SOLRIREL
{
	public partial class clsSOLRIREL : IxmeLix5.clsPWBase, PWID.Interfaces.IQuaneVelKernel, PWID.Interfaces.IQuaneVelKernel2, PWID.Intern.Interfaces.IQuaneVelKernelInt, PWID.Interfaces.IQuaneVelErrorHandler, PWID.Interfaces.IQuaneVelLog, PWID.Interfaces.IQuaneVelControlInformation, PWID.Interfaces.IQuaneVelLoadAction, PWID.Interfaces.IQuaneVelAction2, PWID.Interfaces.IQuaneVelDiagnosis2, PWID.Interfaces.IQuaneVelCatalogue
	{
		/// <summary>
		/// Runs on the action started by BeginScanDeviceCatalogue. On success it does not complete
		/// asy_res: the result stays in m_ScanDevCatResult for the rest of the scan. On any failure
		/// it completes asy_res here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void ActionScanDeviceCatalogue(object state)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();
				bool succ = false;
				// The cast only holds for parameters built by BeginScanDeviceCatalogue, which
				// always pairs an AsyncResult<bool> with a CancellationToken.
				IxmeLix5.ActionParameterResult1<CancellationToken> act = (IxmeLix5.ActionParameterResult1<CancellationToken>)state;
				IxmeLix5.AsyncResult<bool> asy_res = (IxmeLix5.AsyncResult<bool>)act.AsyncResult;
				Exception ex = null;
				// Set only when this call took the scan slot, so the failure path clears
				// m_ScanDevCatResult only for its own scan and never for a scan that is already
				// running.
				bool claimed = false;
				
				object scanLockObject = m_ScanLockObject;
				// Guards against locking on a boxed value type, which would lock a fresh copy on
				// each call and give no mutual exclusion.
				ObjectFlowControl.CheckForSyncLockOnValueType(scanLockObject);
				bool lockTaken = false;
				try
				{
					// The lock makes the check-and-claim of m_ScanDevCatResult atomic, so only one
					// scan can claim it. A second caller gets
					// QuaneVelExceptionFunctionAlreadyRunning instead of starting a parallel scan.
					Monitor.Enter(scanLockObject, ref lockTaken);
					if (m_ScanDevCatResult is object)
					{
						ex = new PWID.Exceptions.QuaneVelExceptionFunctionAlreadyRunning("Scan catalogue already running");
					}
					else
					{
						m_ScanDevCatResult = asy_res;
						claimed = true;
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(scanLockObject);
					}
				}
				// Here ex is non-null only when another scan holds the slot, and then the scan
				// body is skipped.
				if (ex is null)
				{
					try
					{
						bool err = false;
						PWID.EventArgs.QuaneVelEventCancelBaseArgs cancelBaseArgs = new PWID.EventArgs.QuaneVelEventCancelBaseArgs(act.InvokeId);
						// A listener vetoes the scan by setting Cancel. The scan is then completed
						// with QuaneVelExceptionValidCancel.
						ScanDeviceCatalogueValidEventEvent?.Invoke(this, cancelBaseArgs);
						if (cancelBaseArgs.Cancel)
						{
							err = true;
							ex = new PWID.Exceptions.QuaneVelExceptionValidCancel();
						}
						if (!err)
						{
							string fil_PAC = Path.Combine(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath, "QUANEVEL.CAT");
							// Opening the file for append and closing it again checks that it can
							// be written before the .SAV backup is made. If the file is locked or
							// unwritable, err is set and the scan stops with message 216 as a
							// critical error.
							if (File.Exists(fil_PAC))
							{
								int fn = FileSystem.FreeFile();
								try
								{
									FileSystem.FileOpen(fn, fil_PAC, OpenMode.Append, OpenAccess.ReadWrite, OpenShare.Default, -1);
									FileSystem.FileClose(fn);
									File.Copy(fil_PAC, fil_PAC + ".SAV", true);
								}
								catch (Exception ex2)
								{
									ProjectData.SetProjectError(ex2);
									err = true;
									ProjectData.ClearProjectError();
								}
							}
							// This failure leaves ex null, so the caller's result later completes
							// with false rather than an exception.
							if (err)
							{
								modMessage.ShowMessage(216, PWID.Enumerations.QuaneVelEnumMessageTypes.mtCriticalError, 0L, "");
							}
							else
							{
								BeforeScanDeviceCatalogueEventEvent?.Invoke(this, new PWID.EventArgs.QuaneVelEventBeforeActionBaseArgs(act.InvokeId));
								object fdiPackageInstaller = new IxmeLix.FDI.Classes.clsQuaneVelDefaultFDIPackageInstaller(modGlobalVariables.QuaneVelSystemInformation.Path);
								try
								{
									// InstallPackages is called by late binding on the installer
									// object. The finally disposes it even if the call throws.
									NewLateBinding.LateCall(fdiPackageInstaller, null, "InstallPackages", new object[0], null, null, null, true);
								}
								finally
								{
									if (fdiPackageInstaller != null)
										((IDisposable)fdiPackageInstaller).Dispose();
								}
								// The marker file holds the user name and a timestamp. Access is
								// then opened to all users, so other accounts can read or replace
								// it.
								File.WriteAllText(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "QUANEVELCATALOGUESCANACTIVE.TXT", Environment.UserName + Environment.NewLine + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss") + Environment.NewLine);
								IxmeLix5.clsFile.AllowAllAccess(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "QUANEVELCATALOGUESCANACTIVE.TXT");
								// The node list and position are reset before the first
								// ReadNextDeviceCatalogue call. That call starts from these fresh
								// values, so the reset must not move after it.
								m_CatalogueScanCol = new List<PWID.Interfaces.IQuaneVelCatalogueNode>();
								m_DoColPos = 0;
								m_ScanDevCatResult = asy_res;
								m_ScanInvokeId = act.InvokeId;
								m_ScanDevCatCancelToken = act.Result1;
								// A null collection with no error starts the device walk. Later
								// steps come back through Device_GetCatalogueNodes.
								ReadNextDeviceCatalogue((ReadOnlyCollection<PWID.Interfaces.IQuaneVelCatalogueNode>)null, false);
								succ = true;
							}
						}
					}
					catch (Exception ex3)
					{
						ProjectData.SetProjectError(ex3);
						succ = false;
						ex = ex3;
						ProjectData.ClearProjectError();
					}
				}
				// Failure path. For example, after a listener veto, claimed is true and ex is
				// QuaneVelExceptionValidCancel. The slot is released,
				// FinishDeviceCatalogueScan(false) runs, the event reports the veto and the result
				// completes with the exception.
				if (!succ)
				{
					if (claimed)
					{
						m_ScanDevCatResult = null;
						FinishDeviceCatalogueScan(succ);
					}
					// Exceptions from ScanDeviceCatalogueEvent listeners are swallowed, so the
					// async result below is still completed.
					try
					{
						ScanDeviceCatalogueEventEvent?.Invoke(this, new PWID.EventArgs.QuaneVelEventActionBaseArgs(act.InvokeId, succ, ex));
					}
					catch (Exception ex5)
					{
						ProjectData.SetProjectError(ex5);
						ProjectData.ClearProjectError();
					}
					if (ex is object)
					{
						asy_res.SetAsCompleted(ex, false);
					}
					else
					{
						asy_res.SetAsCompleted(succ, false);
					}
				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception ex6)
			{
				ProjectData.SetProjectError(ex6);
				IxmeLix5.PWDebug.ShowException(ex6);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Same as the token overload, with CancellationToken.None, so the scan cannot be cancelled
		/// through a token.
		/// </summary>
		public IAsyncResult BeginScanDeviceCatalogue(string invokeid, AsyncCallback callback, object state)
		{
			return BeginScanDeviceCatalogue(invokeid, CancellationToken.None, callback, RuntimeHelpers.GetObjectValue(state));
		}

		public IAsyncResult BeginScanDeviceCatalogue(string invokeid, CancellationToken canceltoken, AsyncCallback callback, object state)
		{
			IAsyncResult asyncResult = null;
			IxmeLix5.ActionParameter param = new IxmeLix5.ActionParameterResult1<CancellationToken>(new IxmeLix5.AsyncResult<bool>(callback, RuntimeHelpers.GetObjectValue(state)), invokeid, canceltoken);
			asyncResult = IxmeLix5.AsyncResultFactory.StartAction(param, ActionScanDeviceCatalogue);
			return asyncResult;
		}

		
		/// <summary>
		/// Returns the bool the scan action completed with, through
		/// AsyncResultFactory.EndActionBool.
		/// </summary>
		public bool EndScanDeviceCatalogue(IAsyncResult asyncResult)
		{
			bool returnValue = false;
			{
				returnValue = IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
			}
			return returnValue;
		}

		/// <summary>
		/// The dtmid argument is not used. The call behaves like the overload without it.
		/// </summary>
		public IAsyncResult BeginScanDeviceCatalogue(string invokeid, CancellationToken canceltoken, string dtmid, AsyncCallback callback, object state)
		{
			return BeginScanDeviceCatalogue(invokeid, canceltoken, callback, RuntimeHelpers.GetObjectValue(state));
		}

		/// <summary>
		/// Each accessor reads the current delegate, builds the combined or reduced delegate and
		/// swaps it in only if the field is unchanged. If another thread changed it in between, the
		/// loop retries with the newer value, so no handler is lost.
		/// </summary>
		public event EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> ScanDeviceCatalogueEvent
		{
			add
			{
				var eventHandler = ScanDeviceCatalogueEventEvent;
				EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> value2 = (EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref ScanDeviceCatalogueEventEvent, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				var eventHandler = ScanDeviceCatalogueEventEvent;
				EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> value2 = (EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref ScanDeviceCatalogueEventEvent, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// Raised before the scan starts. A handler that sets Cancel stops it, and the same
		/// compare-exchange loop as ScanDeviceCatalogueEvent guards the handler list.
		/// </summary>
		public event EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> ScanDeviceCatalogueValidEvent
		{
			add
			{
				var eventHandler = ScanDeviceCatalogueValidEventEvent;
				EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> value2 = (EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref ScanDeviceCatalogueValidEventEvent, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				var eventHandler = ScanDeviceCatalogueValidEventEvent;
				EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> value2 = (EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref ScanDeviceCatalogueValidEventEvent, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		
		/// <summary>
		/// Only utShowProgresBar with typinfo exactly equal to the progress-dialog marker string
		/// yields "ctrlProgress". Any other type or text completes the result with null rather than
		/// an error.
		/// </summary>
		private void ActionGetUserInterfaceInfo(object state)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();
				IxmeLix5.ActionParameterResult2<PWID.Enumerations.QuaneVelEnumUserinterfaceType, string> act = (IxmeLix5.ActionParameterResult2<PWID.Enumerations.QuaneVelEnumUserinterfaceType, string>)state;
				IxmeLix5.AsyncResult<PWID.Classes.QuaneVelUserInterfaceInformation> asy_res = (IxmeLix5.AsyncResult<PWID.Classes.QuaneVelUserInterfaceInformation>)act.AsyncResult;
				Exception ex = null;
				PWID.Classes.QuaneVelUserInterfaceInformation resn = null;
				{
					try
					{
						string typinfo = "";
						string ui_name_run = "";
						// A null Result2 leaves typinfo empty, which matches no case.
						if (act.Result2 is string s)
						{
							typinfo = s;
						}
						switch (act.Result1)
						{
							case PWID.Enumerations.QuaneVelEnumUserinterfaceType.utShowProgresBar:
							{
								if (typinfo == "######PROGRESSDIALOG#######")
								{
									ui_name_run = "ctrlProgress";
								}
								break;
							}
						}
						if ((ui_name_run ?? "") != "")
						{
							resn = new PWID.Classes.QuaneVelUserInterfaceInformation(ui_name_run);
						}
					}
					catch (Exception ex2)
					{
						ProjectData.SetProjectError(ex2);
						ex = ex2;
						ProjectData.ClearProjectError();
					}
				}
				if (ex is object)
				{
					asy_res.SetAsCompleted(ex, false);
				}
				else
				{
					asy_res.SetAsCompleted(resn, false);
				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception ex4)
			{
				ProjectData.SetProjectError(ex4);
				IxmeLix5.PWDebug.ShowException(ex4);
				ProjectData.ClearProjectError();
			}
		}

		
		/// <summary>
		/// The invoke id is passed as an empty string, because this request belongs to no invoked
		/// action.
		/// </summary>
		IAsyncResult PWID.Interfaces.IQuaneVelControlInformation.BeginGetUserInterfaceInfo(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
		{
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult2<PWID.Enumerations.QuaneVelEnumUserinterfaceType, string>(new IxmeLix5.AsyncResult<PWID.Classes.QuaneVelUserInterfaceInformation>(callback, RuntimeHelpers.GetObjectValue(state)), "", typ, typinfo), ActionGetUserInterfaceInfo);
		}

		
		PWID.Classes.QuaneVelUserInterfaceInformation PWID.Interfaces.IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult)
		{
			return IxmeLix5.AsyncResultFactory.EndAction<PWID.Classes.QuaneVelUserInterfaceInformation>(asyncResult);
		}

		protected override string IQuaneVelDescriptor_id => "{48A2E6A0-2924-4231-A03F-1B170560BD1C}";

		protected override PWID.Enumerations.QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp => PWID.Enumerations.QuaneVelEnumObjectTyp.otCatalogNamespace;

		/// <summary>
		/// Callback for a device's GetCatalogueNodes call. The device itself must be passed as the
		/// async state, because EndGetCatalogueNodes is called on result.AsyncState.
		/// </summary>
		private void Device_GetCatalogueNodes(IAsyncResult result)
		{
			bool err = false;
			ReadOnlyCollection<PWID.Interfaces.IQuaneVelCatalogueNode> nodecol = null;
			try
			{
				nodecol = ((PWID.Intern.Interfaces.IQuaneVelDeviceInt)result.AsyncState).EndGetCatalogueNodes(result);
				// A null node collection is treated like a failed read.
				if (nodecol is null)
				{
					err = true;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// A user cancel is not shown as an exception, but it still counts as an error for
				// this device.
				if (!(ex is PWID.Exceptions.QuaneVelExceptionUserCancel))
				{
					IxmeLix5.PWDebug.ShowException(ex);
				}
				err = true;
				ProjectData.ClearProjectError();
			}
			// Called on every path, so the scan always moves on with either the nodes or the error
			// flag.
			ReadNextDeviceCatalogue(nodecol, err);
		}

		
		/// <summary>
		/// True while m_DiagnosisProjectNodeList holds at least one node.
		/// </summary>
		public bool Active
		{
			get
			{
				return m_DiagnosisProjectNodeList.Count > 0;
			}
		}

		
		/// <summary>
		/// Uses the same lock-free compare-exchange loop as the scan events to add and remove
		/// handlers.
		/// </summary>
		public event EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> ActiveEvent
		{
			add
			{
				var eventHandler = ActiveEventEvent;
				EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> value2 = (EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref ActiveEventEvent, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				var eventHandler = ActiveEventEvent;
				EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> value2 = (EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref ActiveEventEvent, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}
	}
}
