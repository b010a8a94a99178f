/*
 * Exposes asynchronous begin/end pairs for opening, creating and saving projects and for saving
 * templates, plus event accessors that forward to backing delegate fields. Each Begin method packs
 * its arguments and a bool AsyncResult into a parameter object and hands it, with a worker method,
 * to AsyncResultFactory.StartAction; each End method gets the bool back through EndActionBool.
 * Open and new requests share the ActionProject worker and differ only by enumProjectActionType.
 * The save workers wrap the database save in DoTransactionStart/DoTransactionEnd, raise
 * BeforeSaveProjectEvent before it and SaveProjectEvent after it, and then complete the async
 * result with either the caught exception or the save outcome.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using System.Runtime.CompilerServices;

namespace SOLRIREL
{
	public partial class clsSOLRIREL : IxmeLix5.clsPWBase, PWID.Interfaces.IQuaneVelKernel, PWID.Interfaces.IQuaneVelKernel2, PWID.Intern.Interfaces.IQuaneVelKernelInt, PWID.Interfaces.IQuaneVelErrorHandler, PWID.Interfaces.IQuaneVelLog, PWID.Interfaces.IQuaneVelControlInformation, PWID.Interfaces.IQuaneVelLoadAction, PWID.Interfaces.IQuaneVelAction2, PWID.Interfaces.IQuaneVelDiagnosis2, PWID.Interfaces.IQuaneVelCatalogue
	{

		/// <summary>
		/// Accessors only add and remove handlers on the backing delegate field; the workers copy
		/// that field into a local before raising it.
		/// </summary>
		public event EventHandler<PWID.EventArgs.QuaneVelEventActionProjectArgs> OpenTemplateEvent
		{
			add { OpenTemplateEventEvent += value; }
			remove { OpenTemplateEventEvent -= value; }
		}

		public event EventHandler<PWID.EventArgs.QuaneVelEventBeforeActionProjectArgs> BeforeOpenProjectEvent
		{
			add { BeforeOpenProjectEventEvent += value; }
			remove { BeforeOpenProjectEventEvent -= value; }
		}


		public event EventHandler<PWID.EventArgs.QuaneVelEventActionProjectArgs> NewProjectEvent
		{
			add { NewProjectEventEvent += value; }
			remove { NewProjectEventEvent -= value; }
		}

		public event EventHandler<PWID.EventArgs.QuaneVelEventBeforeActionProjectArgs> BeforeNewProjectEvent
		{
			add { BeforeNewProjectEventEvent += value; }
			remove { BeforeNewProjectEventEvent -= value; }
		}



		public event EventHandler<PWID.EventArgs.QuaneVelEventBeforeActionProjectSaveArgs> BeforeSaveProjectEvent
		{
			add { BeforeSaveProjectEventEvent += value; }
			remove { BeforeSaveProjectEventEvent -= value; }
		}

		public event EventHandler<PWID.EventArgs.QuaneVelEventActionProjectSaveArgs> SaveProjectEvent
		{
			add { SaveProjectEventEvent += value; }
			remove { SaveProjectEventEvent -= value; }
		}

		public event EventHandler<PWID.EventArgs.QuaneVelEventBeforeActionBaseArgs> BeforeScanDeviceCatalogueEvent
		{
			add { BeforeScanDeviceCatalogueEventEvent += value; }
			remove { BeforeScanDeviceCatalogueEventEvent -= value; }
		}

		public System.IAsyncResult BeginOpenProject(string invokeid, string name, PWID.Enumerations.QuaneVelEnumSaveMode mode, AsyncCallback callback, object state)
		{
			// This overload has no errormode parameter, so it passes ThrowException; ActionProject
			// receives the whole parameter object as its state.
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult4<string, PWID.Enumerations.QuaneVelEnumSaveMode, PWID.Enumerations.QuaneVelEnumErrorMode, enumProjectActionType>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name, mode, PWID.Enumerations.QuaneVelEnumErrorMode.ThrowException, enumProjectActionType.OpenProject), ActionProject);
		}

		public System.IAsyncResult BeginOpenProject(string invokeid, string name, PWID.Enumerations.QuaneVelEnumSaveMode mode, PWID.Enumerations.QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state)
		{
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult4<string, PWID.Enumerations.QuaneVelEnumSaveMode, PWID.Enumerations.QuaneVelEnumErrorMode, enumProjectActionType>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name, mode, errormode, enumProjectActionType.OpenProject), ActionProject);
		}

		public bool EndOpenProject(System.IAsyncResult asyncResult)
		{
			return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}

		/// <summary>
		/// Opening a template has only this overload, so its error mode is always ThrowException.
		/// </summary>
		public System.IAsyncResult BeginOpenTemplate(string invokeid, string name, PWID.Enumerations.QuaneVelEnumSaveMode mode, AsyncCallback callback, object state)
		{
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult4<string, PWID.Enumerations.QuaneVelEnumSaveMode, PWID.Enumerations.QuaneVelEnumErrorMode, enumProjectActionType>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name, mode, PWID.Enumerations.QuaneVelEnumErrorMode.ThrowException, enumProjectActionType.OpenTemplate), ActionProject);
		}

		public bool EndOpenTemplate(System.IAsyncResult asyncResult)
		{
			return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}

		public System.IAsyncResult BeginNewProject(string invokeid, string name, PWID.Enumerations.QuaneVelEnumSaveMode mode, AsyncCallback callback, object state)
		{
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult4<string, PWID.Enumerations.QuaneVelEnumSaveMode, PWID.Enumerations.QuaneVelEnumErrorMode, enumProjectActionType>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name, mode, PWID.Enumerations.QuaneVelEnumErrorMode.ThrowException, enumProjectActionType.NewProject), ActionProject);
		}

		public System.IAsyncResult BeginNewProject(string invokeid, string name, PWID.Enumerations.QuaneVelEnumSaveMode mode, PWID.Enumerations.QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state)
		{
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult4<string, PWID.Enumerations.QuaneVelEnumSaveMode, PWID.Enumerations.QuaneVelEnumErrorMode, enumProjectActionType>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name, mode, errormode, enumProjectActionType.NewProject), ActionProject);
		}

		public bool EndNewProject(System.IAsyncResult asyncResult)
		{
			return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}



		/// <summary>
		/// Worker for BeginSaveProject; state must be the ActionParameterResult2 built there, with
		/// Result1 the target name and Result2 the safe-copy flag. The outer catch reports any
		/// remaining failure through ShowException instead of letting it leave the worker.
		/// </summary>
		private void ActionSaveProject(object state)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				bool saveerg = false;

				IxmeLix5.ActionParameterResult2<string, bool> param = (IxmeLix5.ActionParameterResult2<string, bool>)state;
				IxmeLix5.AsyncResult<bool> asyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;

				// A failure during the save is kept here and handed to the caller through the
				// async result rather than thrown.
				Exception rException = null;
				string sname = param.Result1;
				bool safecopy = param.Result2;

				string lid = "";

				try
				{
					System.IAsyncResult saveResult = null;
					// lid stays empty if DoTransactionStart throws, and the finally block still
					// passes it to DoTransactionEnd.
					lid = DoTransactionStart();
					if (safecopy == true)
					{
						// An empty name falls back to the project name, and if that is also empty,
						// to SAFECOPY.PW5 under the common app settings path.
						if (string.IsNullOrEmpty(sname))
						{
							sname = m_Project.Name;
							if (Operators.CompareString(sname, "", false) == 0)
							{
								sname = modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "SAFECOPY.PW5";
							}
						}
						var ldir = Path.GetDirectoryName(sname);
						var lfile = Path.GetFileName(sname);

						// The safe copy is written next to the target with a "~$" prefix, e.g.
						// dir\Plant.PW5 becomes dir\~$Plant.PW5, so the real file is not
						// overwritten.
						sname = Path.Combine(ldir, "~$" + lfile);
					}

					// Copying the delegate to a local keeps a handler removed between the null
					// check and the call from causing a null invocation; the event sees the
					// already adjusted name.
					var handler = BeforeSaveProjectEventEvent;
					if (handler != null)
						handler(this, new PWID.EventArgs.QuaneVelEventBeforeActionProjectSaveArgs(param.InvokeId, sname, safecopy));

					// A null result from BeginSaveData counts as a failed save, and EndSaveData is
					// not called.
					saveResult = modGlobalVariables.PWDBInt.BeginSaveData(sname, null, null);
					if (saveResult == null)
					{
						saveerg = false;
					}
					else
					{
						saveerg = modGlobalVariables.PWDBInt.EndSaveData(saveResult);
					}

					if (saveerg == true)
					{
						if (safecopy == true)
						{
							try
							{
								// The prefixed copy is marked hidden only after a successful save;
								// errors from the attribute change are ignored, so they cannot
								// turn a successful save into a reported failure.
								File.SetAttributes(sname, File.GetAttributes(sname) | FileAttributes.Hidden);
							}
							catch (Exception)
							{
							}
						}
						else
						{
							// For a normal save with no name, the completion event reports the
							// project name instead of an empty string.
							if (string.IsNullOrEmpty(sname))
							{
								sname = m_Project.Name;
							}
						}
					}
				}
				catch (Exception rException2)
				{
					rException = rException2;
				}
				finally
				{
					// The transaction is closed with the save outcome on every path; if the save
					// threw before saveerg was assigned, it is closed with false.
					DoTransactionEnd(lid, saveerg);
				}

				// The event gets the adjusted name (prefixed for safe copies) and the original
				// safe-copy flag from the parameter object.
				var args = new PWID.EventArgs.QuaneVelEventActionProjectSaveArgs(param.InvokeId, saveerg, rException, sname, param.Result2);

				var eventRaiser = SaveProjectEventEvent;
				try
				{
					if (eventRaiser != null)
						eventRaiser(this, args);
				}
				finally
				{
					// Completing inside finally means the caller's End call is released even if a
					// SaveProjectEvent handler throws; that handler exception then reaches the
					// outer catch.
					if (rException != null)
					{
						asyncResult.SetAsCompleted(rException, false);
					}
					else
					{
						asyncResult.SetAsCompleted(saveerg, false);
					}
				}

				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				IxmeLix5.PWDebug.ShowException(ex);
			}
		}

		/// <summary>
		/// invokeid is passed through unchanged to both save events so listeners can match them to
		/// this request.
		/// </summary>
		public System.IAsyncResult BeginSaveProject(string invokeid, string name, bool safecopy, AsyncCallback callback, object state)
		{
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult2<string, bool>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name, safecopy), ActionSaveProject);
		}

		public bool EndSaveProject(System.IAsyncResult asyncResult)
		{
			return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}

		/// <summary>
		/// Worker for BeginSaveTemplate: the same transaction and event sequence as
		/// ActionSaveProject, but with no safe-copy handling, and the name is used exactly as
		/// given.
		/// </summary>
		private void ActionSaveTemplate(object state)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				bool saveerg = false;

				IxmeLix5.ActionParameterResult1<string> param = (IxmeLix5.ActionParameterResult1<string>)state;
				IxmeLix5.AsyncResult<bool> asyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;

				Exception rException = null;
				string lid = "";

				try
				{
					System.IAsyncResult saveResult = null;

					lid = DoTransactionStart();

					var handler = BeforeSaveProjectEventEvent;
					if (handler != null)
						handler(this, new PWID.EventArgs.QuaneVelEventBeforeActionProjectSaveArgs(param.InvokeId, param.Result1, false));

					// As with project saves, a null begin result is treated as failure without
					// calling the end method.
					saveResult = modGlobalVariables.PWDBInt.BeginSaveTemplate(param.Result1, null, null);
					if (saveResult == null)
					{
						saveerg = false;
					}
					else
					{
						saveerg = modGlobalVariables.PWDBInt.EndSaveTemplate(saveResult);
					}
				}
				catch (Exception rException2)
				{
					rException = rException2;
				}
				finally
				{
					DoTransactionEnd(lid, saveerg);
				}

				var args = new PWID.EventArgs.QuaneVelEventActionProjectSaveArgs(param.InvokeId, saveerg, rException, param.Result1, false);

				var SaveProjectEventEventL = SaveProjectEventEvent;
				if (SaveProjectEventEventL != null)
					SaveProjectEventEventL(this, args);

				// A caught exception takes precedence over saveerg when completing, so
				// EndSaveTemplate rethrows it through EndActionBool rather than returning false.
				if (rException != null)
				{
					asyncResult.SetAsCompleted(rException, false);
				}
				else
				{
					asyncResult.SetAsCompleted(saveerg, false);
				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				IxmeLix5.PWDebug.ShowException(ex);
			}
		}

		public System.IAsyncResult BeginSaveTemplate(string invokeid, string name, AsyncCallback callback, object state)
		{
			// Only the name is carried in Result1; the worker reads it for both events and for
			// BeginSaveTemplate.
			return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<string>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, name), ActionSaveTemplate);
		}

		public bool EndSaveTemplate(System.IAsyncResult asyncResult)
		{
			return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}
	}
}
