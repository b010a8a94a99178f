/*
 * Keeps the main window's step list in sync with the state machine and exposes toolbar button
 * states, progress, and the message and waiting boxes. The grid list holds one row per stacked
 * state, skipping intermediate states unless configured. Function rows for the selected state are
 * inserted right after that state's row. State-machine events add, remove and re-select rows, and
 * state property changes rebuild or re-highlight the function rows. Every change to the list here
 * is made while holding a lock on the list itself.
 */
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using PWDCWPF.Classes.Functions;
using PWDCWPF.Classes.General;
using PWDCWPF.Classes.States;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IxmeLix5;

namespace PWDCWPF.Classes.ViewModel {
	public class clsMainUiViewModel : clsViewModelBase {
		private readonly clsStateMachine m_StateMachine;
		private readonly ObservableCollection<clsMainUIListItem> m_GridList = new ObservableCollection<clsMainUIListItem>();
		private clsState m_SelectedState;
		private clsMainUIListItem m_SelectedListItem;
		/// <summary>
		/// Set while SetSelectedListItem runs, so a nested call arriving during that time, for
		/// example through SetSelectedState, does nothing instead of recursing.
		/// </summary>
		private bool m_SetSelectedListItemLocked;
		private float m_Progress;
		private Visibility m_ShortInfoVisible;
		private clsWaitingBoxViewModel m_WaitingBox;
		private clsMessageBoxViewModel m_MessageBox;
		private List<clsPWDCAction> m_ActionList;
		private bool m_ControlInitializationActive;
		/// <summary>
		/// True while the model has a clipboard node; maintained by Model_ClipboardNodeChanged.
		/// </summary>
		private bool m_DeviceExchangeActive;
		private bool m_ModalActionActive;
		private enumButtonState m_DeviceButtonState = enumButtonState.Enabled;
		private enumButtonState m_FavoritesButtonState = enumButtonState.Enabled;
		private enumButtonState m_SettingButtonState = enumButtonState.Enabled;
		private readonly ICommand m_CommandDevice;
		private readonly ICommand m_CommandHelp;
		private readonly ICommand m_CommandSettings;
		private readonly ICommand m_CommandFavorites;
		private readonly ICommand m_CommandCancelDeviceExchange;

		/// <summary>
		/// Rows are numbered 0, 1, 2 in stack order, and only shown states get a PropertyChanged
		/// subscription. The row for the current state is preselected directly, without running any
		/// selection logic.
		/// </summary>
		public clsMainUiViewModel(clsStateMachine statemachine) {
			m_StateMachine = statemachine;

			foreach (clsState state in statemachine.StateStack) {
				if (statemachine.Configuration.ShowIntermediateState || !state.IntermediateState) {
					clsMainUIListItem li = new clsMainUIListItem(m_GridList.Count, state);
					lock (m_GridList) {
						m_GridList.Add(li);
					}
					state.PropertyChanged += State_PropertyChanged;
					if (state == statemachine.CurrentState) {
						m_SelectedListItem = li;
						m_SelectedState = state;
					}
				}
			}
			m_StateMachine.StateAdded += StateMachine_StateAdded;
			m_StateMachine.StateRemoved += StateMachine_StateRemoved;
			m_StateMachine.StateChanged += StateMachine_StateChanged;
			m_StateMachine.Model.ClipboardNodeChanged += Model_ClipboardNodeChanged;
			m_StateMachine.Configuration.PropertyChanged += Configuration_PropertyChanged;
			m_CommandDevice = new clsCommand(new Action(Device_Click));
			m_CommandHelp = new clsCommand(new Action(Help_Click));
			m_CommandSettings = new clsCommand(new Action(Settings_Click));
			m_CommandFavorites = new clsCommand(new Action(Favorites_Click));
			m_CommandCancelDeviceExchange = new clsCommand(new Action(CancelDeviceExchange_Click));
		}

		public List<clsPWDCAction> ActionList {
			get {
				return m_ActionList;
			}
			set {
				m_ActionList = value;
				this.OnPropertyChanged("ActionList");
			}
		}

		public Visibility CloseVisible {
			get {
				Visibility retVisibility = Visibility.Visible;
				// The close button is shown only when the add-in is exclusive.
				if (!m_StateMachine.Addin.ExclusiveAddin) {
					retVisibility = Visibility.Collapsed;
				}
				return retVisibility;
			}
		}

		public ICommand CommandCancelDeviceExchange {
			get {
				return m_CommandCancelDeviceExchange;
			}
		}

		public ICommand CommandDevice {
			get {
				return m_CommandDevice;
			}
		}

		public ICommand CommandFavorites {
			get {
				return m_CommandFavorites;
			}
		}

		public ICommand CommandHelp {
			get {
				return m_CommandHelp;
			}
		}

		public ICommand CommandSettings {
			get {
				return m_CommandSettings;
			}
		}

		public bool ControlInitializationActive {
			get {
				return m_ControlInitializationActive;
			}
			set {
				if (m_ControlInitializationActive != value) {
					m_ControlInitializationActive = value;
					this.OnPropertyChanged("ControlInitializationActive");
				}
			}
		}

		public enumButtonState DeviceButtonState {
			get {
				return m_DeviceButtonState;
			}
			set {
				m_DeviceButtonState = value;
				this.OnPropertyChanged("DeviceButtonState");
			}
		}

		public Visibility DeviceExchangeVisible {
			get {
				// The exchange bar stays hidden while a modal state is selected, even if a
				// clipboard node exists.
				if (m_DeviceExchangeActive && !this.IsModalState) {
					return Visibility.Visible;
				}
				else {
					return Visibility.Collapsed;
				}
			}
		}

		public enumButtonState FavoritesButtonState {
			get {
				return m_FavoritesButtonState;
			}
			set {
				m_FavoritesButtonState = value;
				this.OnPropertyChanged("FavoritesButtonState");
			}
		}

		public ObservableCollection<clsMainUIListItem> GridList {
			get {
				return m_GridList;
			}
		}

		/// <summary>
		/// Follows the selected row's state, not SelectedState.
		/// </summary>
		public bool IsModalState {
			get {
				bool isstate = false;
				if (m_SelectedListItem != null) {
					if (m_SelectedListItem.State.Modal) {
						isstate = true;
					}
				}
				return isstate;
			}
		}

		public clsMessageBoxViewModel MessageBox {
			get {
				return m_MessageBox;
			}
			set {
				m_MessageBox = value;
				this.OnPropertyChanged("MessageBox");
			}
		}

		public bool ModalActionActive {
			get {
				return m_ModalActionActive;
			}
			set {
				if (m_ModalActionActive != value) {
					m_ModalActionActive = value;
					this.OnPropertyChanged("ModalActionActive");
				}
			}
		}

		public float Progress {
			get {
				return m_Progress;
			}
			set {
				// ProgressVisible is re-announced only when the value crosses zero. For example, 0
				// to 0.3 raises both notifications, 0.3 to 0.6 raises only Progress, and 0.6 to 0
				// raises both.
				if (m_Progress != value) {
					bool statuschanged = false;
					if (m_Progress <= 0 || value <= 0) {
						statuschanged = true;
					}
					m_Progress = value;
					this.OnPropertyChanged("Progress");
					if (statuschanged) {
						this.OnPropertyChanged("ProgressVisible");
					}
				}
			}
		}

		public Visibility ProgressVisible {
			get {
				Visibility retVisibility = Visibility.Collapsed;
				if (m_Progress > 0) {
					retVisibility = Visibility.Visible;
				}
				return retVisibility;
			}
		}

		public clsState SelectedState {
			get {
				return m_SelectedState;
			}
			set {
				if (m_SelectedState != value) {
					// Passes nouishow as true, so the matching row is selected but the state's UI
					// is not shown.
					this.SetSelectedState(value, true, true);
				}
			}
		}

		public clsMainUIListItem SelectedListItem {
			get {
				return m_SelectedListItem;
			}
			// Only stores and notifies; SetSelectedState calls SetSelectedListItem afterwards to
			// run the side effects of a selection.
			private set {
				if (m_SelectedListItem != value) {
					m_SelectedListItem = value;
					OnPropertyChanged("SelectedListItem");
				}
			}
		}

		public enumButtonState SettingButtonState {
			get {
				return m_SettingButtonState;
			}
			set {
				m_SettingButtonState = value;
				this.OnPropertyChanged("SettingButtonState");
			}
		}

		public Visibility ShortInfoVisible {
			get {
				return m_ShortInfoVisible;
			}
			set {
				m_ShortInfoVisible = value;
				this.OnPropertyChanged("ShortInfoVisible");
			}
		}
		public clsStateMachine StateMachine {
			get {
				return m_StateMachine;
			}
		}

		public clsWaitingBoxViewModel WaitingBox {
			get {
				return m_WaitingBox;
			}
			set {
				m_WaitingBox = value;
				this.OnPropertyChanged("WaitingBox");
			}
		}

		public void SetLanguage() {
			lock (m_GridList) {
				foreach (clsMainUIListItem li in m_GridList) {
					li.TriggerDescriptionUpdate();
				}
			}
		}

		/// <summary>
		/// Does nothing when the state is unchanged. The row lookup takes the first row holding the
		/// state, which is the state's own row, because its function rows always follow it.
		/// </summary>
		public void SetSelectedState(clsState state, bool updatelistitem, bool nouishow = false) {
			if (m_SelectedState != state) {
				m_SelectedState = state;
				OnPropertyChanged("SelectedState");
				clsMainUIListItem li = null;
				if (updatelistitem) {
					lock (m_GridList) {
						foreach (clsMainUIListItem i in m_GridList) {
							if (i.State == state) {
								li = i;
								break;
							}
						}
					}
					if (SelectedListItem != li) {
						SelectedListItem = li;
						this.SetSelectedListItem(li);
					}
				}
				// With an empty stack the device button is Active. When no state is selected, none
				// of the three button properties is assigned.
				var deviceButtonState = m_StateMachine.StateStack.Count > 0 ? enumButtonState.Enabled : enumButtonState.Active;
				var favoritesButtonState = enumButtonState.Enabled;
				var settingButtonState = enumButtonState.Enabled;
				if (m_SelectedState != null) {
					switch (m_SelectedState.State) {
						case enumState.Favorites:
						case enumState.EditFavorites:
						case enumState.ImportFavorites:
							favoritesButtonState = enumButtonState.Active;
							break;
						case enumState.Settings:
							settingButtonState = enumButtonState.Active;
							break;
						default:
							deviceButtonState = enumButtonState.Active;
							break;
					}
					this.DeviceButtonState = deviceButtonState;
					this.FavoritesButtonState = favoritesButtonState;
					this.SettingButtonState = settingButtonState;
					ShortInfoVisible = !string.IsNullOrEmpty(m_SelectedState.ShortInfoText) ? Visibility.Visible : Visibility.Collapsed;
					this.ActionList = m_SelectedState.ActionList;
				}
				else {
					ShortInfoVisible = Visibility.Collapsed;
					ActionList = null;
				}
				// The state's UI is shown unless the caller passed nouishow, and nothing is shown
				// for a null state.
				if (!nouishow) {
					if (li == null || li.State == state) {
						if (state != null) {
							m_StateMachine.MainUi.ShowStateUI(state);
						}
					}
				}
				// Both values depend on the selection, so they are re-announced after each change.
				OnPropertyChanged("IsModalState");
				OnPropertyChanged("DeviceExchangeVisible");
			}
		}

		/// <summary>
		/// A function row only executes its command. A state row first removes all function rows
		/// and inserts the state's NodeFunctionList after its row, e.g. [A, B, C] with B holding f1
		/// and f2 becomes [A, B, f1, f2, C]. The state is then either restarted, or its UI is shown
		/// and the row matching its SelectedFunction (or its own row) is highlighted.
		/// SetSelectedState finally runs without a list update.
		/// </summary>
		public void SetSelectedListItem(clsMainUIListItem value) {
			if (!m_SetSelectedListItemLocked) {
				m_SetSelectedListItemLocked = true;
				try {
					clsState state = null;
					if (value != null) {
						state = value.State;
						if (value.Function != null) {
							value.Function.Command.Execute(null);
						}
						else {
							lock (m_GridList) {
								int i = m_GridList.Count;
								// Walks backwards so that removing a row does not shift indexes
								// not yet visited.
								while (i > 0) {
									var li = m_GridList[--i];
									if (li.Function != null) {
										m_GridList.Remove(li);
									}
								}
								if (state != null) {
									for (int j = 0; j < m_GridList.Count; j++) {
										if (m_GridList[j].State == state) {
											if (state.NodeFunctionList == null) {
												break;
											}
											int k = j + 1;
											foreach (clsFunction function in state.NodeFunctionList) {
												m_GridList.Insert(k++, new clsMainUIListItem(state, function));
											}
											break;
										}
									}
								}
							}
							if (state.RestartOnSelect) {
								m_StateMachine.SetState(state, false);
							}
							else {
								// The field is written directly, and SelectedListItem is announced
								// only when a matching row is found.
								m_SelectedListItem = null;
								m_StateMachine.MainUi.ShowStateUI(state);
								bool found = false;
								if (state.SelectedFunction != null) {
									lock (m_GridList) {
										foreach (var li in m_GridList) {
											if (li.IsFunction && li.State.State == state.State) {
												if (li.Function.IsEqualFunction(state.SelectedFunction)) {
													m_SelectedListItem = li;
													found = true;
													break;
												}
											}
										}
									}
									if (found) {
										OnPropertyChanged("SelectedListItem");
									}
								}
								else {
									lock (m_GridList) {
										foreach (var li in m_GridList) {
											if ((!li.IsFunction) && (li.State == state)) {
												m_SelectedListItem = li;
												found = true;
												break;
											}
										}
									}
									if (found) {
										OnPropertyChanged("SelectedListItem");
									}
								}
								if (!found) {
									// When no row matches, the default DTM UI is shown instead.
									m_StateMachine.MainUi.ShowDefaultDtmUi();
								}
							}
						}
					}
					// For a null value this clears SelectedState, the short info and the action
					// list.
					this.SetSelectedState(state, false, false);
				}
				catch {
				}
				// Cleared after the try/catch, which discards any exception, so the method stays
				// callable after a failure.
				m_SetSelectedListItemLocked = false;
			}
		}

		/// <summary>
		/// Callbacks are matched by position. Index 0 is Ok or Yes; index 1 is No, or Cancel for
		/// OkCancel; index 2 is Cancel for YesNoCancel. Each button hides the box first and then
		/// runs its callback only if one was passed at that index. For plain Ok both counts stay 0.
		/// </summary>
		public void ShowMessage(string msg, enumMsgBoxButtons buttons, params Action[] cbactionlist) {
			List<Action> actionlist = new List<Action>();
			enumDialogButtons buttontype = enumDialogButtons.Ok;
			int countok = 0;
			int countcancel = 0;
			switch (buttons) {
				case enumMsgBoxButtons.OkCancel:
					countok = 1;
					countcancel = 1;
					buttontype = enumDialogButtons.OkCancel;
					break;
				case enumMsgBoxButtons.YesNo:
					countok = 1;
					countcancel = 1;
					buttontype = enumDialogButtons.YesNo;
					break;
				case enumMsgBoxButtons.YesNoCancel:
					countok = 1;
					countcancel = 2;
					buttontype = enumDialogButtons.YesNoCancel;
					break;
				default:
					break;
			}
			if ((buttons == enumMsgBoxButtons.Ok) || (buttons == enumMsgBoxButtons.OkCancel)) {
				Action okaction = () => {
					if (MessageBox != null) {
						MessageBox.Hide();
						if ((cbactionlist != null) && (cbactionlist.Length > 0)) {
							cbactionlist[0]();
						}
					}
				};
				actionlist.Add(okaction);
			}
			if ((buttons == enumMsgBoxButtons.YesNo) || (buttons == enumMsgBoxButtons.YesNoCancel)) {
				Action yesaction = () => {
					if (MessageBox != null) {
						MessageBox.Hide();
						if ((cbactionlist != null) && (cbactionlist.Length > 0)) {
							cbactionlist[0]();
						}
					}
				};
				Action noaction = () => {
					if (MessageBox != null) {
						MessageBox.Hide();
						if ((cbactionlist != null) && (cbactionlist.Length > 1)) {
							cbactionlist[1]();
						}
					}
				};
				actionlist.Add(yesaction);
				actionlist.Add(noaction);
			}
			if ((buttons == enumMsgBoxButtons.YesNoCancel) || (buttons == enumMsgBoxButtons.OkCancel)) {
				Action cancelaction = () => {
					if (MessageBox != null) {
						MessageBox.Hide();
						// Cancel is the third callback when Yes/No precede it, otherwise the
						// second.
						int cbactionindex = (buttons == enumMsgBoxButtons.YesNoCancel) ? 2 : 1;
						if ((cbactionlist != null) && (cbactionlist.Length > cbactionindex)) {
							cbactionlist[cbactionindex]();
						}
					}
				};
				actionlist.Add(cancelaction);
			}
			// Each call replaces the previous message box view model.
			MessageBox = new clsMessageBoxViewModel(m_StateMachine.Addin.MainLanguage, msg, buttontype, countok, countcancel, clsMessageBoxViewModel.CreateCommands(actionlist.ToArray()));
			MessageBox.Show();
		}

		public void ShowWaiting(string title) {
			WaitingBox = new clsWaitingBoxViewModel(title);
			WaitingBox.Show();
		}

		/// <summary>
		/// Only ShowIntermediateState triggers a rebuild. It recreates the state rows with fresh
		/// positions, so function rows and the highlighted row are not restored.
		/// </summary>
		private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "ShowIntermediateState") {
				int position = 0;
				lock (m_GridList) {
					m_GridList.Clear();
					foreach (clsState state in m_StateMachine.StateStack) {
						if (m_StateMachine.Configuration.ShowIntermediateState || !state.IntermediateState) {
							m_GridList.Add(new clsMainUIListItem(position++, state));
						}
					}
				}
			}
		}
		/// <summary>
		/// For NodeFunctionList on the selected row's state, the loop walks back from the end,
		/// removing that state's function rows until it reaches the state's own row. It then
		/// inserts the new functions after it, e.g. [A, f1, f2, B] becomes [A, g1, B]. If the state
		/// row is not found, nothing is inserted.
		/// </summary>
		private void State_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			switch (e.PropertyName) {
				case "NodeFunctionList":
					clsState state = sender as clsState;
					if (state != null) {
						if (m_SelectedListItem != null && m_SelectedListItem.State == state) {
							lock (m_GridList) {
								int i = m_GridList.Count;
								bool deleted = false;
								while (i > 0) {
									--i;
									var listitem = m_GridList[i];
									if (listitem.State == state) {
										if (listitem.Function == null) {
											deleted = true;
											break;
										}
										else {
											m_GridList.RemoveAt(i);
										}
									}
								}
								if (deleted) {
									++i;
									foreach (clsFunction function in state.NodeFunctionList) {
										m_GridList.Insert(i++, new clsMainUIListItem(state, function));
									}
									// Leaves the switch once the new rows are inserted.
									break;
								}
							}
						}
					}
					break;
				// Moves the highlight to the first function row whose function IsEqualFunction
				// reports equal, or to the state's own row when no function is selected. No
				// selection logic runs and no UI is shown.
				case "SelectedFunction":
					state = sender as clsState;
					if (state != null) {
						if (m_SelectedListItem != null && m_SelectedListItem.State == state) {
							bool found = false;
							lock (m_GridList) {
								if (state.SelectedFunction != null) {
									foreach (var li in m_GridList) {
										if (li.IsFunction && li.Function.IsEqualFunction(state.SelectedFunction)) {
											m_SelectedListItem = li;
											found = true;
											break;
										}
									}
								}
								else {
									foreach (var li in m_GridList) {
										if ((!li.IsFunction) && (li.State == state)) {
											m_SelectedListItem = li;
											found = true;
											break;
										}
									}
								}
							}
							if (found) {
								OnPropertyChanged("SelectedListItem");
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// The new row is numbered after the existing state rows, ignoring function rows, e.g.
		/// [A(0), f1, B(1)] gives 2, and it is appended at the end. Hidden intermediate states get
		/// neither a row nor a subscription.
		/// </summary>
		private void StateMachine_StateAdded(object sender, clsEventArgs<clsState> e) {
			if (m_StateMachine.Configuration.ShowIntermediateState || !e.Parameter.IntermediateState) {
				lock (m_GridList) {
					int position = 0;
					clsMainUIListItem newMainUIListItem;
					foreach (var li in m_GridList) {
						if (!li.IsFunction) {
							position++;
						}
					}
					newMainUIListItem = new clsMainUIListItem(position, e.Parameter);
					e.Parameter.PropertyChanged += State_PropertyChanged;
					m_GridList.Add(newMainUIListItem);
				}
			}
		}

		/// <summary>
		/// Follows the machine's current state with a row update and a UI show.
		/// </summary>
		private void StateMachine_StateChanged(object sender, EventArgs e) {
			if (m_StateMachine.CurrentState != null) {
				SetSelectedState(m_StateMachine.CurrentState, true);
			}
		}

		/// <summary>
		/// Walks back from the end, removing the state's function rows first and then its own row,
		/// where it stops. For each removed row it decrements the positions of the rows after it,
		/// unsubscribes and disposes. If the selected row was among them, the selection is cleared
		/// through SetSelectedListItem(null).
		/// </summary>
		private void StateMachine_StateRemoved(object sender, clsEventArgs<clsState> e) {
			bool selecteditemchange = false;
			lock (m_GridList) {
				int i = m_GridList.Count;
				while (i > 0) {
					var li = m_GridList[--i];
					if (li.State == e.Parameter) {
						for (int j = i + 1; j < m_GridList.Count; j++) {
							m_GridList[j].Position--;
						}
						m_GridList.Remove(li);
						if (SelectedListItem == li) {
							selecteditemchange = true;
						}
						li.State.PropertyChanged -= State_PropertyChanged;
						li.Dispose();
						if (!li.IsFunction) {
							break;
						}
					}
				}
			}
			if (selecteditemchange) {
				this.SelectedListItem = null;
				this.SetSelectedListItem(null);
			}
		}

		private void Model_ClipboardNodeChanged(object sender, EventArgs e) {
			// The exchange bar is shown whenever the model holds a clipboard node.
			m_DeviceExchangeActive = (m_StateMachine.Model.ClipboardNode != null);
			OnPropertyChanged("DeviceExchangeVisible");
		}

		private void CancelDeviceExchange_Click() {
			m_StateMachine.Model.ClipboardNode = null;
		}
		/// <summary>
		/// Shows the UI of the last state on the stack; does nothing when the stack is empty.
		/// </summary>
		private void Device_Click() {
			if (m_StateMachine.StateStack.Count > 0) {
				m_StateMachine.MainUi.ShowStateUI(m_StateMachine.StateStack[m_StateMachine.StateStack.Count - 1]);
			}
		}

		/// <summary>
		/// ModalActionActive stays true for the whole modal help call and is reset in finally;
		/// exceptions from the window calls are discarded.
		/// </summary>
		private void Help_Click() {
			ModalActionActive = true;
			try {
				var ar = m_StateMachine.Addin.UIKernel.BeginShowModalWindow(clsGuid.GetGuid(), m_StateMachine.Addin.UIKernel, QuaneVelEnumUserinterfaceType.HelpMain, "", null, null, null);
				if (ar != null) {
					m_StateMachine.Addin.UIKernel.EndShowModalWindow(ar);
				}
			}
			catch {
			}
			finally {
				ModalActionActive = false;
			}
		}
		/// <summary>
		/// Acts only while the button is Enabled; while the settings state is selected the button
		/// is Active and the click is ignored.
		/// </summary>
		private void Settings_Click() {
			if (SettingButtonState == enumButtonState.Enabled) {
				m_StateMachine.SetState(enumState.Settings);
			}
		}

		/// <summary>
		/// As with settings, the click is ignored while a favorites state is selected and the
		/// button is Active.
		/// </summary>
		private void Favorites_Click() {
			if (FavoritesButtonState == enumButtonState.Enabled) {
				m_StateMachine.SetState(enumState.Favorites);
			}
		}
	}
}
