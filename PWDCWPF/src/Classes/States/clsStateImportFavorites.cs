/*
 * Imports favorites from a package file that the user chooses. Entering the state shows an open
 * dialog, rejects any zip entry that would land outside the temp folder, extracts the package
 * there and turns the files into selectable template view models. Cancelling the dialog or any
 * error switches state at once. Import asks for confirmation, copies each selected favorite and
 * its template into the model's template folder under a new GUID name, and reloads the scan list.
 * Leaving the state deletes the extracted files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PWBaseAddin;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Classes.ViewModel;
using PWDCWPF.Controls.States;
using IxmeLix.Language;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;

namespace PWDCWPF.Classes.States
{
	internal class clsStateImportFavorites : clsState
	{
		private clsPWDCAction m_ActionCancel;

		private clsPWDCAction m_ActionImport;

		private string m_Filename = "";

		private List<string> m_FileList;

		private List<clsDataFileTemplateViewModel> m_TemplateList;

		private System.Windows.Input.ICommand m_CommandSelectAll;

		public System.Windows.Input.ICommand CommandSelectAll => m_CommandSelectAll;

		public bool Editable => true;

		public List<clsDataFileTemplateViewModel> TemplateList => m_TemplateList;

		public override Type UIType => typeof(ctrlStateWpfEditFavorites);

		public clsStateImportFavorites(clsStateMachine statemachine)
			: base((enumState.ImportFavorites), statemachine)
		{
			base.StackState = false;
			base.Modal = true;
			m_ActionImport = new clsPWDCAction(statemachine, "btImport", "Import", (Bitmap)null, Import_Click);
			// Stays disabled until TemplateItem_SelectedChanged sees at least one selected
			// template.
			m_ActionImport.EnabledFlag = false;
			AddAction(m_ActionImport);
			m_ActionCancel = new clsPWDCAction(statemachine, "btCancel", "Cancel", (Bitmap)null, delegate ()
			{
				statemachine.SetState(enumState.Favorites);
			});
			m_ActionCancel.CancelFlag = true;
			AddAction(m_ActionCancel);
			m_CommandSelectAll = new clsCommand(SelectAll_Click);
		}

		private bool CopySelectedItems()
		{
			bool result = false;
			try
			{
				foreach (clsDataFileTemplateViewModel template in m_TemplateList)
				{
					if (!template.Selected)
					{
						continue;
					}
					// Renames on a caption clash with an existing scan, ignoring case. If "Pump"
					// exists, it tries "Pump (1)", then "Pump (2)", and keeps the first free one.
					int suffix = 0;
					bool captionTaken;
					string basePath;
					do
					{
						string caption = template.Favorite.Caption + ((suffix > 0) ? (" (" + suffix + ")") : "");
						captionTaken = false;
						foreach (clsDataFileBase myScan in base.Model.MyScanList)
						{
							if (string.Compare(caption, myScan.Caption, ignoreCase: true) == 0)
							{
								captionTaken = true;
								break;
							}
						}
						// Only a changed caption is written back, and that happens before the file
						// copy below.
						if (!captionTaken && suffix > 0)
						{
							template.Favorite.Caption = caption;
							template.Favorite.Save(null);
						}
						suffix++;
					}
					while (captionTaken);
					// A fresh GUID gives each imported pair its own name, and the two copies share
					// this base path with the ".pwdc" and ".tp5" extensions.
					basePath = System.IO.Path.Combine(base.Model.TemplatePath, Guid.NewGuid().ToString());
					System.IO.File.Copy(template.Favorite.Filename, basePath + ".pwdc");
					IxmeLix5.clsFile.AllowAllAccess(basePath + ".pwdc");
					System.IO.File.Copy(template.Favorite.TemplateFile, basePath + ".tp5");
					IxmeLix5.clsFile.AllowAllAccess(basePath + ".tp5");
				}
				// Runs only after every selected item has been copied. Any exception skips it,
				// reports an error state and returns false.
				base.Model.MyScanListReload();
				result = true;
			}
			catch (Exception ex)
			{
				StateMachine.SetStateError(false, "Import", ex.Message);
			}
			return result;
		}

		public override enumInitializeSuccess InitializeState()
		{
			enumInitializeSuccess result = enumInitializeSuccess.Failed;
			m_Filename = "";
			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
			openFileDialog.Filter = "DC Package|*.pwdcpck";
			openFileDialog.FilterIndex = 0;
			openFileDialog.DefaultExt = "pwdcpck";
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			if (openFileDialog.ShowDialog(StateMachine.MainUi.Parent).GetValueOrDefault())
			{
				m_Filename = openFileDialog.FileName;
			}
			// An empty name means the dialog was cancelled, so the state switches back to
			// Favorites and reports that the state has already changed.
			if (m_Filename == "")
			{
				StateMachine.SetState(enumState.Favorites);
				return enumInitializeSuccess.SuccessStateChanged;
			}
			try
			{
				Ionic.Zip.ZipFile zipFile = new Ionic.Zip.ZipFile(m_Filename);
				string tempPath = System.IO.Path.GetTempPath();
				zipFile.UseZip64WhenSaving = Ionic.Zip.Zip64Option.AsNecessary;
				zipFile.ZipErrorAction = Ionic.Zip.ZipErrorAction.Throw;
				zipFile.ParallelDeflateThreshold = 0L;
				zipFile.AlternateEncoding = System.Text.Encoding.GetEncoding("UTF-8");
				zipFile.AlternateEncodingUsage = Ionic.Zip.ZipOption.Always;
				// Every entry name is checked before anything is extracted, so one bad entry
				// aborts the import before anything is written.
				foreach (string entryName in zipFile.EntryFileNames)
				{
					if (!IsInsideFolder(tempPath, entryName))
					{
						throw new System.IO.InvalidDataException("Invalid entry name in package: " + entryName);
					}
				}
				// Files already in the temp folder with the same names are overwritten without
				// asking.
				zipFile.ExtractAll(tempPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
				m_FileList = new List<string>();
				foreach (string entryFileName in zipFile.EntryFileNames)
				{
					// Records the extracted paths so that LeaveState can delete them.
					m_FileList.Add(System.IO.Path.Combine(tempPath, entryFileName));
				}
				m_TemplateList = clsDataFileTemplateViewModel.FactoryGetList(StateMachine, m_FileList);
				foreach (clsDataFileTemplateViewModel template in m_TemplateList)
				{
					// Keeps the Import action's enabled flag in step with the selection.
					template.SelectedChanged += TemplateItem_SelectedChanged;
				}
				result = enumInitializeSuccess.Success;
			}
			catch (Exception ex)
			{
				StateMachine.SetStateError(false, "Import", ex.Message);
				// The error state has already been set, so this reports a state change rather than
				// a failure.
				result = enumInitializeSuccess.SuccessStateChanged;
			}
			return result;
		}

		/// <summary>
		/// Resolves both paths and adds a trailing separator to the base, so that a sibling folder
		/// such as "Temp2" does not count as inside "Temp". An entry such as "..\a.pwdc" resolves
		/// above the base and returns false. The comparison ignores case.
		/// </summary>
		private static bool IsInsideFolder(string basePath, string entryName)
		{
			string fullBase = System.IO.Path.GetFullPath(basePath);
			if (!fullBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				fullBase += System.IO.Path.DirectorySeparatorChar;
			}
			string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, entryName));
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}

		public override bool LeaveState()
		{
			base.LeaveState();
			// m_FileList is null if extraction never ran. Delete failures are ignored, so leaving
			// always returns true.
			if (m_FileList != null)
			{
				foreach (string file in m_FileList)
				{
					try
					{
						System.IO.File.Delete(file);
					}
					catch
					{
					}
				}
				m_FileList = null;
			}
			return true;
		}

		private void TemplateItem_SelectedChanged(object sender, EventArgs e)
		{
			bool enabledFlag = false;
			foreach (clsDataFileTemplateViewModel template in m_TemplateList)
			{
				if (template.Selected)
				{
					enabledFlag = true;
					break;
				}
			}
			m_ActionImport.EnabledFlag = enabledFlag;
		}

		private void SelectAll_Click()
		{
			foreach (clsDataFileTemplateViewModel template in m_TemplateList)
			{
				template.Selected = true;
			}
		}

		/// <summary>
		/// The copy runs only through act, which is handed to the Yes/No message box. After a
		/// successful copy, the Cancel action's command is executed to leave the state.
		/// </summary>
		private void Import_Click()
		{
			Action act = delegate
			{
				if (CopySelectedItems())
				{
					m_ActionCancel.Command.Execute(null);
				}
			};
			StateMachine.MainUi.MessageBox(Addin.GetText(enumTextItem.MsgImportFavorites), enumMsgBoxButtons.YesNo, new Action[1] { act });
		}
	}
}
