using System;

namespace PWDCWPF.Classes.ViewModel
{
    /// <summary>
    /// Viewmodel for the waiting box.
    /// </summary>
    public class clsWaitingBoxViewModel : clsViewModelBase
    {
        #region declarations

        private string m_DialogMessage = "";

        #endregion
        #region public interface
        private bool m_Visible = false;

        /// <summary>
        /// Creaating a constructor for a dialog message to be produced in the waitingbox.
        /// </summary>
        /// <param name="message">the message</param>
        public clsWaitingBoxViewModel(string message)
        {
            // Only null is rejected; an empty message is accepted.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            DialogMessage = message;
        }

        /// <summary>
        /// Boolean property telling wether to show the dialog or not.
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            private set
            {
                // Raises Visible on every set, even when the value is unchanged, so each Show call
                // notifies.
                m_Visible = value;
                OnPropertyChanged(nameof(Visible));
            }
        }

        /// <summary>
        /// Property to get the message
        /// </summary>
        public string DialogMessage
        {
            get
            {
                return m_DialogMessage;
            }
            private set
            {
                m_DialogMessage = value;
                OnPropertyChanged(nameof(DialogMessage));
            }
        }

        /// <summary>
        /// Methode to set the boolean true to show the dialog message.
        /// </summary>
        public void Show()
        {
            Visible = true;
        }

        /// <summary>
        /// Method to close the dialog message.
        /// </summary>
        public void Hide()
        {
            // The field is cleared without a DialogMessage notification, and before Visible
            // changes. A handler reacting to Visible already reads an empty message.
            m_DialogMessage = string.Empty;
            Visible = false;
        }
        #endregion
    }
}
