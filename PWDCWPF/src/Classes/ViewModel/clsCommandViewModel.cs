/*
 * Wraps a command with its caption and two flags for binding; caption and command are fixed at
 * construction, while changing either flag raises a change notification so a bound button can
 * update.
 */
using System.Windows.Input;

namespace PWDCWPF.Classes.ViewModel {
	public class clsCommandViewModel : clsViewModelBase {
		private string m_Caption = "";
		private ICommand m_Command;
		private bool m_DefaultFlag;
		private bool m_CancelFlag;

		/// <summary>
		/// Both flags default to false, so a plain button is neither the default nor the cancel
		/// choice.
		/// </summary>
		public clsCommandViewModel(string caption, ICommand cmd, bool defaultflag = false, bool cancelflag = false) {
			this.m_Caption = caption;
			this.m_Command = cmd;
			m_DefaultFlag = defaultflag;
			m_CancelFlag = cancelflag;
		}

		public string Caption {
			get {
				return m_Caption;
			}
		}

		public ICommand Command {
			get {
				return m_Command;
			}
		}

		public bool DefaultFlag {
			get {
				return m_DefaultFlag;
			}
			set {
				m_DefaultFlag = value;
				this.OnPropertyChanged("DefaultFlag");
			}
		}
		public bool CancelFlag {
			get {
				return m_CancelFlag;
			}
			set {
				m_CancelFlag = value;
				this.OnPropertyChanged("CancelFlag");
			}
		}
	}
}
