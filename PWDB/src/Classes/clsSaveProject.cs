/*
 * Saves the in-memory project into a database file while a progress window is shown. SaveProject
 * asks the UI kernel for a progress window whose load callback, UI_WindowLoad, runs DoSaveProject
 * and then unloads the window. DoSaveProject wraps CreateProjectDatabase in the database's before-
 * and after-save events, reports failures as a message, and completes the shared AsyncResult.
 * CreateProjectDatabase backs up any existing file, overwrites it with an embedded template,
 * writes the persistent items, and hands the new database to m_PWDB; on failure or cancellation it
 * restores the backup instead.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace PWDB.Classes
{
	internal class clsSaveProject : IxmeLix5.clsPWBase
	{
		
		private const string CPROJ_HEAD = "QuaneVelProject";
		private const string CPROJ_MAIN = "QuaneVel";
		private const string CPROJ_VERSION = "Version";
		private const string CPROJ_CREATORVERSION = "CreatorVersion";
		private const string CPROJ_CREATOR = "Creator";
		private const string CPROJ_CREATORID = "CreatorId";
		private const string CPROJ_NODES = "ProjectNodes";
		private const string CPROJ_NODE = "ProjectNode";
		private const string CPROJ_NODEID = "NodeId";
		private const string CPROJ_NODETYPE = "NodeTypeId";
		private const string CPROJ_NODECAPTION = "NodeCaption";
		private const string CPROJ_NODEBASETYPE = "BaseNodeTypeId";
		private const string CPROJ_PARENTNODE = "ParentNode";
		private const string CPROJ_DATAELEMENT = "NodeData";
		private const string CPROJ_DATAATTRIBUTE = "Data";

		private clsPWDB m_PWDB;
		private string m_FileName;
		/// <summary>
		/// Completed either in SaveProject when no progress window opens, or at the end of
		/// DoSaveProject.
		/// </summary>
		private IxmeLix5.AsyncResult<bool> m_Result;

		
			#region "Public"

		/// <summary>
		/// pwdb is cast directly to clsPWDB, so any other IQuaneVelDatabase implementation throws
		/// InvalidCastException here.
		/// </summary>
		public clsSaveProject(PWID.Interfaces.IQuaneVelDatabase pwdb, string filename, IxmeLix5.AsyncResult<bool> result)
		{
			this.m_PWDB = null;
			this.m_FileName = "";
			this.m_Result = null;
			this.m_PWDB = (clsPWDB)pwdb;
			this.m_FileName = filename;
			this.m_Result = result;
		}

			#endregion

			#region "Protected"

		/// <summary>
		/// Clears the database and result references, so the object cannot do a save after
		/// SaveProject has disposed it.
		/// </summary>
		protected override bool Dispose(bool disposing)
		{
			this.m_PWDB = null;
			this.m_Result = null;
			return base.Dispose(disposing);
		}

			#endregion

			#region "Private"

		private void DoSaveProject(PWID.Interfaces.IQuaneVelWindow wnd)
		{
			try {
				IxmeLix5.PWDebug.TraceIn();
				System.Exception exception = null;
				bool result = false;
				try {
					// The before-save event is raised before any file is touched.
					this.m_PWDB.OnBeforeSaveEvent();
					result = this.CreateProjectDatabase(wnd);
				}
				catch (System.Exception ex) {
					ProjectData.SetProjectError(ex);
					short msgID = modMessage.MSG_SAVE_FAILED;
					PWID.Enumerations.QuaneVelEnumMessageTypes msgType = PWID.Enumerations.QuaneVelEnumMessageTypes.QuaneVelMsgGeneralException;
					long source = 0L;
					string info = ex.Message;
					modMessage.ShowMessage(ref msgID, ref msgType, ref source, ref info);
					result = false;
					ProjectData.ClearProjectError();
				}
				// Errors thrown by after-save handlers are swallowed so that m_Result is still
				// completed.
				try {
					this.m_PWDB.OnAfterSaveEvent(this.m_FileName, result, exception);
				}
				catch (System.Exception exception2) {
					ProjectData.SetProjectError(exception2);
					ProjectData.ClearProjectError();
				}
				if (exception != null) {
					this.m_Result.SetAsCompleted(exception, false);
				}
				else {
					this.m_Result.SetAsCompleted(result, false);
				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (System.Exception ex) {
				ProjectData.SetProjectError(ex);
				IxmeLix5.PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Returns true only when writing and saving finish without cancellation; otherwise it
		/// restores any backup and rethrows the first exception caught.
		/// </summary>
		private bool CreateProjectDatabase(PWID.Interfaces.IQuaneVelWindow wnd)
		{
			bool changed = false;
			string tempFile = "";
			System.Exception exception = null;
			Data.clsPWDatabase pwdb = null;
			System.Collections.ObjectModel.ReadOnlyCollection<Data.clsPersistentDataItem> persCol;
			string msg;
			float t1 = 0f;
			float prg = 0f;
			System.Reflection.Assembly asm;
			System.Threading.CancellationToken cancelToken;

			try {
				msg = "";
				asm = System.Reflection.Assembly.GetExecutingAssembly();
				cancelToken = System.Threading.CancellationToken.None;
				// Called before the target file is copied and recreated, and before PersistentCol
				// is read.
				this.m_PWDB.LoadAndCloseDatabase(loadflag: true);
				persCol = this.m_PWDB.PersistentCol;
				if (wnd != null) {
					msg = modGlobalVariables.MainLanguage.GetString(Versioned.TypeName(this), "SaveDatafile", "Speichere Projektdatei") + " <" + Strings.Mid(IxmeLix5.clsFile.GetPath(this.m_FileName), 1, 12) + " ... \\" + IxmeLix5.clsFile.StripPath(this.m_FileName) + ">";
					// Splits 90 progress points over the items plus five; with 13 items t1 = 90/18
					// = 5, so progress goes 5, then 10 after the backup, 15 after the template,
					// and 80 after all items.
					t1 = checked((float)(90.0 / (persCol.Count + 5.0)));
					prg = t1;
					wnd.BeginProgress(prg, msg, null, null);
					// Only IQuaneVelWindow1 windows supply a cancellation token; with other
					// windows it stays None and the save cannot be cancelled.
					if (wnd is PWID.Interfaces.IQuaneVelWindow1) {
						cancelToken = ((PWID.Interfaces.IQuaneVelWindow1)wnd).ProgressCancellationToken;
					}
				}
				// An existing file is copied to a temp file so it can be put back if the save does
				// not complete.
				if (System.IO.File.Exists(this.m_FileName)) {
					string tmpName = System.IO.Path.GetTempFileName();
					System.IO.File.Copy(this.m_FileName, tmpName, true);
					tempFile = tmpName;
					if (wnd != null) {
						prg = checked(prg + 5f);
						wnd.BeginProgress(prg, msg, null, null);
						changed = !cancelToken.IsCancellationRequested;
					}
				}
				// File.Create truncates the target; when the resource is missing the file is left
				// as it was.
				using (var sourceStream = asm.GetManifestResourceStream("PWDB." + Data.clsPWDatabase.DatabaseTemplate)) {
					if (sourceStream != null) {
						using (var destStream = System.IO.File.Create(this.m_FileName)) {
							int intCount = 0;
							// Copies the template in chunks of up to 4096 bytes until Read returns
							// 0.
							byte[] buffer = new byte[4097];
							intCount = sourceStream.Read(buffer, 0, 4096);
							while (intCount != 0) {
								destStream.Write(buffer, 0, intCount);
								intCount = sourceStream.Read(buffer, 0, 4096);
							}
							destStream.Close();
						}
						changed = true;
						sourceStream.Close();
					}
				}
				if (wnd != null) {
					prg = checked(prg + 5f);
					wnd.BeginProgress(prg, msg, null, null);
					// With a window, the cancellation state at this point decides whether any
					// items are written.
					changed = !cancelToken.IsCancellationRequested;
				}
				if (changed) {
					System.Collections.ObjectModel.ReadOnlyCollection<PWID.Interfaces.IQuaneVelProjectNode> projectCol = modGlobalVariables.SOLRIREL.Project.Collection;
					System.Collections.ObjectModel.ReadOnlyCollection<PWID.Interfaces.IQuaneVelPlantNode> plantCol = modGlobalVariables.SOLRIREL.Plant.Collection;
					pwdb = new Data.clsPWDatabase(Data.enumPWVersion.PW6, this.m_FileName, true);
					pwdb.UpdateChangeDate();
					foreach (Data.clsPersistentDataItem item in persCol) {
						Data.clsPersistentDataItem itm = item;
						if (itm.ObjectType == PWID.Enumerations.QuaneVelEnumObjectTyp.Project) {
							// Items whose project node no longer exists are logged and skipped,
							// because a null itm is not saved.
							if (modGlobalVariables.SOLRIREL.Project.GetProjectNode(itm.Name) == null) {
								IxmeLix5.PWDebug.ShowData(this.m_PWDB, null, 1, "Save: Project node <" + itm.Name + "> no longer available");
								itm = null;
							}
							else {
								// SortPos is the 1-based position in the project collection: a
								// match at index 2 gives 3, and with no match the old value stays.
								for (int i = 0, loopTo = checked(projectCol.Count - 1); i <= loopTo; i++) {
									if (Operators.CompareString(itm.Name, projectCol[i].Id, false) == 0) {
										itm.SortPos = checked(i + 1);
										break;
									}
								}
							}
						}
						else if (itm.ObjectType == PWID.Enumerations.QuaneVelEnumObjectTyp.Plant) {
							if (modGlobalVariables.SOLRIREL.Plant.GetPlantNode(itm.Name) == null) {
								IxmeLix5.PWDebug.ShowData(this.m_PWDB, null, 1, "Save: Plant node <" + itm.Name + "> no longer available");
								itm = null;
							}
							else {
								for (int i = 0, loopTo1 = checked(plantCol.Count - 1); i <= loopTo1; i++) {
									if (Operators.CompareString(itm.Name, plantCol[i].Id, false) == 0) {

										// Root plant nodes get an empty ParentId; otherwise the
										// current parent's id replaces a stored one that differs.
										if (plantCol[i].Parent == null) {
											itm.ParentId = "";

										}
										else if (Operators.CompareString(itm.ParentId, plantCol[i].Parent.Id, false) != 0) {
											itm.ParentId = plantCol[i].Parent.Id;
										}
										itm.SortPos = checked(i + 1);
										break;
									}
								}
							}
						}
						if (itm != null) {
							pwdb.SaveDataItem(itm);
						}
						// Progress and cancellation are checked after each item; breaking leaves
						// changed false, which sends the method into the restore path.
						if (wnd != null) {
							prg = checked(prg + t1);
							wnd.BeginProgress(prg, msg, null, null);
							changed = !cancelToken.IsCancellationRequested;
							if (!changed) {
								break;
							}
						}
					}
				}
			}
			catch (System.Exception ex) {
				ProjectData.SetProjectError(ex);
				exception = ex;
				changed = false;
				ProjectData.ClearProjectError();
			}
			if (!changed) {
				if (pwdb != null) {
					pwdb.Dispose();
				}
				// The restore path runs only when a backup was made; without an original file,
				// nothing is restored.
				if (Operators.CompareString(tempFile, "", false) != 0) {
					// Waits in 100 ms steps, for about 2000 ms at most, for the lock on the target
					// to clear before copying back.
					if (IxmeLix5.clsFile.IsFileLocked(this.m_FileName)) {
						var pt = new IxmeLix5.clsPerformanceTime();
						pt.SetStart();
						do {
							System.Threading.Thread.Sleep(100);
						}
						while (IxmeLix5.clsFile.IsFileLocked(this.m_FileName) && pt.TimeElapstMS < 2000.0);
					}
					bool restored = false;
					try {
						System.IO.File.Copy(tempFile, this.m_FileName, true);
						restored = true;
					}
					catch (System.Exception ex) {
						ProjectData.SetProjectError(ex);
						if (exception == null) {
							exception = ex;
						}
						// Keeps the backup when it could not be copied back.
						tempFile = "";
						ProjectData.ClearProjectError();
					}
					// The restored file is reopened and given to m_PWDB, so it no longer refers to
					// the disposed database.
					if (restored) {
						pwdb = new Data.clsPWDatabase(Data.enumPWVersion.PW6, this.m_FileName, false);
						this.m_PWDB.SetPWDatabase(pwdb);
					}
				}
			}
			else {
				this.m_PWDB.SetPWDatabase(pwdb);
			}
			// The temp backup is deleted on every path that still holds it; delete failures are
			// ignored.
			if (Operators.CompareString(tempFile, "", false) != 0) {
				try {
					System.IO.File.Delete(tempFile);
				}
				catch (System.Exception ex) {
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
			}
			if (exception != null) {
				throw exception;
			}
			return changed;
		}

			#endregion
			#region "Friend"

		internal void SaveProject()
		{
			try {
				IxmeLix5.PWDebug.TraceIn();
				string msg = modGlobalVariables.MainLanguage.GetString(Versioned.TypeName(this), "SaveDatafile", "Speichere Projektdatei");
				// A null return means no progress window opened, so the result completes as false
				// and the object disposes itself.
				if (modGlobalVariables.PWPOUiKernel.BeginShowProgressWindow(IxmeLix5.clsGuid.GetGuid(), this, msg, UI_WindowLoad) == null) {
					this.m_Result.SetAsCompleted(false, false);
					this.Dispose();
				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (System.Exception ex) {
				ProjectData.SetProjectError(ex);
				IxmeLix5.PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		private void UI_WindowLoad(object sender, PWID.EventArgs.QuaneVelEventWindowArgs e)
		{
			this.DoSaveProject(e.Window);
			e.Window.BeginUnload(IxmeLix5.clsGuid.GetGuid());
		}

		#endregion

	}
}
