using System;
using System.ComponentModel;
using System.Windows.Input;
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using System.Drawing;
using IxmeLix.WPF.Classes.General;
using PWDCWPF.Classes.States;
namespace PWDCWPF.Classes.Actions
{
    /// <summary>
    /// this class handle user defined actions
    /// </summary>
    public class clsPWDCAction : INotifyPropertyChanged
    {
        /// <summary>
        /// should cancelflag
        /// </summary>
        private bool m_CancelFlag = false;
        /// <summary>
        /// caption of the action
        /// </summary>
        private string m_Caption = "";
        /// <summary>
        /// icon for action
        /// </summary>
        private Bitmap? m_Bitmap;
        /// <summary>
        /// flag is action enable
        /// </summary>
        private bool m_EnabledFlag = true;
        /// <summary>
        /// name of the action
        /// </summary>
        private string m_Name = "";
        /// <summary>
        /// internal command storage
        /// </summary>
        private clsCommand m_Command;
        /// <summary>
        /// action without parameter
        /// </summary>
        private Action m_Action;
        /// <summary>
        /// action with parameter
        /// </summary>
        private Action<object> m_ActionParameter;
        /// <summary>
        /// set to true if action is like a default action in mdi menue
        /// </summary>
        private bool m_DefaultFlag = true;
        /// <summary>
        /// reference to statemachine
        /// </summary>
        protected readonly clsStateMachine StateMachine;

        /// <summary>
        /// Initializes the basic action data
        /// </summary>
        /// <param name="statemachine">reference of used state machine</param>
        /// <param name="name">name of action</param>
        /// <param name="caption">caption for action</param>
        private clsPWDCAction(clsStateMachine statemachine, string name, string caption, Bitmap? bitmap = null)
        {
            // "&" is removed, so "&Open" becomes "Open". This text is passed as the default to the
            // language lookup in Caption.
            this.StateMachine = statemachine;
            this.m_Name = name;
            this.m_Caption = caption.Replace("&", "");
            this.m_Bitmap = bitmap;
            // The command always runs Command_Action, which picks one of the two delegates.
            m_Command = new clsCommand(new Action<object>(Command_Action));
        }

        /// <summary>
        /// Initializes an action without parameter
        /// </summary>
        /// <param name="statemachine">reference of used state machine</param>
        /// <param name="name">name of action</param>
        /// <param name="caption">caption for action</param>
        /// <param name="action">action without parameter</param>
        public clsPWDCAction(clsStateMachine statemachine, string name, string caption, Bitmap? bitmap = null, Action? action = null) :
            this(statemachine, name, caption, bitmap)
        {
            // Each constructor sets only one of the two delegates; the other stays null.
            this.m_Action = action!;
        }

        /// <summary>
        /// Initializes an action with parameter
        /// </summary>
        /// <param name="statemachine">reference of used state machine</param>
        /// <param name="name">name of action</param>
        /// <param name="caption">caption for action</param>
        /// <param name="actionparameter">action with parameter</param>
        public clsPWDCAction(clsStateMachine statemachine, string name, string caption, Bitmap? bitmap = null, Action<object>? actionparameter = null) :
           this(statemachine, name, caption, bitmap)
        {
            this.m_ActionParameter = actionparameter!;
        }

        /// <summary> Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary> Gets or sets a value indicating whether [cancel flag].</summary>
        public bool CancelFlag { get => m_CancelFlag; set => m_CancelFlag = value; }

        /// <summary> Gets the caption with language support</summary>
        public string Caption => StateMachine.Addin.MainLanguage.GetString("clsAction", m_Name, m_Caption);

        /// <summary> Gets the command.</summary>
        public ICommand Command => m_Command;

        /// <summary> Gets a value indicating whether this [default flag].</summary>
        public bool DefaultFlag => m_DefaultFlag;

        /// <summary> Gets or sets a value indicating whether [enabled flag].</summary>
        public bool EnabledFlag
        {
            get => m_EnabledFlag;
            set
            {
                // PropertyChanged is raised only on a real change, so bound controls refresh only
                // then.
                if (m_EnabledFlag != value)
                {
                    m_EnabledFlag = value;
                    OnPropertyChanged("EnabledFlag");
                }
            }
        }

        /// <summary> Gets the image. could be null</summary>
        public Bitmap? Image { get => m_Bitmap; set => m_Bitmap = value; }

        /// <summary> Gets the action name</summary>
        public string Name => m_Name;

        /// <summary> Commands_s the action.</summary>
        /// <param name="parameter">The parameter.</param>
        private void Command_Action(object? parameter)
        {
            // The parameterless action takes precedence. Otherwise the parameter action receives
            // the command parameter, which may be null.
            if (m_Action != null)
            {
                m_Action.Invoke();
            }
            else
            {
                m_ActionParameter.Invoke(parameter!);
            }
        }

        /// <summary>
        /// propertyName must match the property name exactly for WPF bindings to update.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {            
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
