/*
 * Builds view models for scan templates and turns a click on one into either a selection toggle or
 * a state-machine transition. Both factories order templates by caption. The first can put the
 * model's auto-save template at the head, but only for a non-editable list with last-scan display
 * switched on. The second loads templates from a file list and always makes them editable. Each
 * view model creates its own command bound to its click handler.
 */
using PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Classes.States;
using IxmeLix.WPF.Classes.General;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace PWDCWPF.Classes.ViewModel {
	internal class clsDataFileTemplateViewModel : clsViewModelBase {
		private readonly clsDataFileTemplate m_Favorite;
		private readonly ICommand m_Command;
		private readonly clsStateMachine m_StateMachine;
		private bool m_Selected;
		private bool m_Editable;

		public static List<clsDataFileTemplateViewModel> FactoryGetList(clsStateMachine statemachine, bool editable = false) {
			List<clsDataFileTemplateViewModel> list = new List<clsDataFileTemplateViewModel>();
			if (!editable && statemachine.Configuration.ShowLastScan) {
				if (statemachine.Model.AutoSaveTemplate != null) {
					list.Add(new clsDataFileTemplateViewModel(statemachine.Model.AutoSaveTemplate, statemachine, editable));
				}
			}
			// The running index is paired with each caption so two templates with the same caption
			// get distinct keys; without it SortedList.Add would throw on the duplicate. Sorting
			// is by caption string, so "Scan10" sorts before "Scan2".
			SortedList<Tuple<string, int>, clsDataFileTemplateViewModel> sortedlist = new SortedList<Tuple<string, int>, clsDataFileTemplateViewModel>();
			int i = 0;
			foreach (clsDataFileBase datafile in statemachine.Model.MyScanList) {
				// Entries that are not clsDataFileTemplate are still wrapped, with a null
				// Favorite, because as yields null instead of throwing.
				sortedlist.Add(Tuple.Create(datafile.Caption, i++), new clsDataFileTemplateViewModel( datafile as clsDataFileTemplate, statemachine, editable));
			}
			list.AddRange(sortedlist.Values);
			return list;
		}

		/// <summary>
		/// Appending the running index to the caption keeps equal captions apart as keys, e.g. two
		/// "Scan" templates become "Scan0" and "Scan1".
		/// </summary>
		public static List<clsDataFileTemplateViewModel> FactoryGetList(clsStateMachine statemachine, List<string> filelist) {
			List<clsDataFileTemplateViewModel> result = new List<clsDataFileTemplateViewModel>();
			SortedList<string, clsDataFileTemplateViewModel> sortedlist = new SortedList<string, clsDataFileTemplateViewModel>();
			int i = 0;
			foreach (clsDataFileBase datafile in new Classes.Data.clsDCInfoList<clsDataFileTemplate>(filelist, statemachine.Model)) {
				sortedlist.Add(datafile.Caption + (i++).ToString(), new clsDataFileTemplateViewModel(datafile as clsDataFileTemplate, statemachine, true));
			}
			result.AddRange(sortedlist.Values);
			return result;
		}

		public clsDataFileTemplateViewModel(clsDataFileTemplate favorite, clsStateMachine statemachine, bool editable) {
			m_Favorite = favorite;
			m_StateMachine = statemachine;
			m_Command = new clsCommand(new Action(Button_Click));
			m_Editable = editable;
		}

		public event EventHandler SelectedChanged;

		public clsDataFileTemplate Favorite {
			get {
				return m_Favorite;
			}
		}

		public ICommand Command {
			get {
				return m_Command;
			}
		}

		public bool Selected {
			get {
				return m_Selected;
			}
			// Notifies and raises SelectedChanged on every assignment, even when the value does
			// not change.
			set {
				m_Selected = value;
				this.OnPropertyChanged("Selected");
				if (this.SelectedChanged != null) {
					this.SelectedChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// In an editable list a click only toggles Selected. Otherwise the machine is first reset
		/// to Start, and it moves on to CommunicationParameter only when the model accepts the
		/// template.
		/// </summary>
		private void Button_Click() {
			if (m_Editable) {
				Selected = !Selected;
			}
			else {
				m_StateMachine.SetState(enumState.Start);
				if (m_StateMachine.Model.MyScanSetTemplate(m_Favorite)) {
					m_StateMachine.SetState(enumState.CommunicationParameter);
				}
			}
		}
	}
}
