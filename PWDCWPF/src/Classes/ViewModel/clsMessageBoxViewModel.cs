 using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PWDCWPF.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.Language.Classes;

namespace PWDCWPF.Classes.ViewModel
{
    /// <summary>
    /// View model used by the message box.
    /// </summary>
    public class clsMessageBoxViewModel : clsViewModelBase
    {

        private string m_DialogMessage = "";
        private bool m_Visible = false;
        private ReadOnlyCollection<clsCommandViewModel> m_Commands;

        /// <summary>
        /// Creating a constructor to create a dialog message to be presented within a messagebox.
        /// </summary>
        /// <param name="language">for translation</param>
        /// <param name="message">your message</param>
        /// <param name="buttons">how many buttons</param>
        /// <param name="defaultbuttonindex">the default button</param>
        /// <param name="cancelbuttonindex">the cancel button</param>
        /// <param name="commands">the handlers</param>
        public clsMessageBoxViewModel(Language language, string message, enumDialogButtons buttons, int defaultbuttonindex, int cancelbuttonindex, params ICommand[] commands)
        {
            // The button set alone decides how many buttons there are. commands must have at least
            // that many entries or the loop throws when it indexes past the end. Extra commands
            // are ignored.
            List<string> names = GetButtonStrings(language, buttons);
            List<clsCommandViewModel> cmds = new List<clsCommandViewModel>();

            m_DialogMessage = message;

            for (int i = 0; i < names.Count; i++)
            {
                // A button is default or cancel only when its index matches. With the short
                // constructor both indices are 0, so the first button is both default and cancel.
                // An index outside the range marks no button.
                cmds.Add(new clsCommandViewModel(names[i], commands[i], defaultbuttonindex == i, cancelbuttonindex == i));
            }

            m_Commands = cmds.AsReadOnly();
        }

        /// <summary>
        /// Creating a constructor to create a small dialog message to be presented within a messagebox.
        /// </summary>
        /// <param name="language">for translation</param>
        /// <param name="message">your message</param>
        /// <param name="buttons">how many buttons</param>
        /// <param name="commands">the handlers</param>
        public clsMessageBoxViewModel(Language language, string message, enumDialogButtons buttons, params ICommand[] commands)
            : this(language, message, buttons, 0, 0, commands)
        {
            //NOP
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
        /// Retriving buttons from the model view to be used in Controller
        /// </summary>
        public ReadOnlyCollection<clsCommandViewModel> Commands
        {
            get
            {
                return m_Commands;
            }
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
                // Notifies only on a real change, so calling Show twice raises Visible once.
                if (m_Visible != value)
                {
                    m_Visible = value;
                    OnPropertyChanged(nameof(Visible));
                }
            }
        }

        /// <summary>
        /// Methode to set the boolean true to view the dialog message.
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
            Visible = false;
            // Clears the field directly, so no DialogMessage change is raised here.
            m_DialogMessage = string.Empty;
        }

        /// <summary>
        /// Method to provide callbacks.
        /// </summary>
        /// <param name="actions">the actions to wrap</param>
        /// <returns>the commands for the actions</returns>
        public static ICommand[] CreateCommands(params Action[] actions)
        {
            List<ICommand> commands = new List<ICommand>();

            // A null actions array gives an empty command array, not null.
            if (actions != null)
            {
                foreach (var action in actions)
                {
                    commands.Add(new clsCommand(action));
                }
            }

            return commands.ToArray();
        }

        /// <summary>
        /// Returns the captions in display order, and that order decides which command index drives
        /// which button. For YesNoCancel, 0 is Yes, 1 is No and 2 is Cancel. CancelRetryIgnore puts
        /// Cancel first at index 0.
        /// </summary>
        public static List<string> GetButtonStrings(Language language, enumDialogButtons buttons)
        {
            List<string> names = new List<string>();

            switch (buttons)
            {
                case enumDialogButtons.Ok:
                    names.Add(language.GetString("MessageBox", "btOk", "OK"));
                    break;
                case enumDialogButtons.OkCancel:
                    names.Add(language.GetString("MessageBox", "btOk", "OK"));
                    names.Add(language.GetString("MessageBox", "btCancel", "Cancel"));
                    break;
                case enumDialogButtons.YesNo:
                    names.Add(language.GetString("MessageBox", "btYes", "Yes"));
                    names.Add(language.GetString("MessageBox", "btNo", "No"));
                    break;
                case enumDialogButtons.YesNoCancel:
                    names.Add(language.GetString("MessageBox", "btYes", "Yes"));
                    names.Add(language.GetString("MessageBox", "btNo", "No"));
                    names.Add(language.GetString("MessageBox", "btCancel", "Cancel"));
                    break;
                case enumDialogButtons.RetryCancel:
                    names.Add(language.GetString("MessageBox", "btRetry", "Retry"));
                    names.Add(language.GetString("MessageBox", "btCancel", "Cancel"));
                    break;
                case enumDialogButtons.CancelRetryIgnore:
                    names.Add(language.GetString("MessageBox", "btCancel", "Cancel"));
                    names.Add(language.GetString("MessageBox", "btRetry", "Retry"));
                    names.Add(language.GetString("MessageBox", "btIgnore", "Ignore"));
                    break;
                default:
                    // Values without a case throw, so a dialog never ends up with zero buttons.
                    throw new InvalidOperationException("There are no default string translations for this button configuration.");
            }

            return names;
        }
    }
}
