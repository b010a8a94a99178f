/*
 * A list entry that shows either a numbered state or a function caption. When created, it
 * subscribes to the state's PropertyChanged and relays a Description change as its own, but only
 * while it holds no function. Dispose removes that subscription. Changing Position also raises
 * Description, since the number is part of the text.
 */
using PWDCWPF.Classes.States;
using PWDCWPF.Classes.Functions;
using IxmeLix5;
using System.ComponentModel;

namespace PWDCWPF.Classes.Data
{
    public class clsMainUIListItem : clsBase, INotifyPropertyChanged
    {
        /// <summary>
        /// The handler is kept in a field so Dispose removes exactly the delegate added here.
        /// </summary>
        private clsMainUIListItem(clsState state)
        {
            m_State = state;
            m_DlgtProperyChanged = State_PropertyChanged;
            m_State.PropertyChanged += m_DlgtProperyChanged;
        }
        public clsMainUIListItem(int position, clsState state)
            : this(state)
        {
            m_Position = position;
        }
        public clsMainUIListItem(clsState state, clsFunction function)
            : this(state)
        {
            m_Function = function;
        }
        protected override bool Dispose(bool disposing)
        {
            // Unsubscribing before dropping the reference stops the state's event from holding
            // this item and calling into it after disposal.
            if (disposing && m_State != null)
            {
                m_State.PropertyChanged -= m_DlgtProperyChanged;
            }
            m_State = null;
            return base.Dispose(disposing);
        }
        public void TriggerDescriptionUpdate()
        {
            OnPropertyChanged("Description");
        }
        public string Description
        {
            get
            {
                if (m_Function == null)
                {
                    // Position is zero-based but shown one-based; e.g. position 0 and state
                    // description "Connect" give "1. Connect".
                    return (m_Position + 1).ToString() + ". " + m_State.Description;
                }
                return m_Function.Caption;
            }
        }

        public clsFunction Function => m_Function;
        public bool IsFunction => m_Function != null;
        public int Position
        {
            get { return m_Position; }
            set
            {
                if (m_Position != value)
                {
                    m_Position = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        public clsState State => m_State;



        protected void OnPropertyChanged(string propertyName)
        {
            // Raises only when someone is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region event handling

        void State_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Function entries show the function caption, which does not depend on the state, so
            // they ignore state changes.
            if (m_Function == null && e.PropertyName == CDESCRIPTIONPROPERTY)
            {
                TriggerDescriptionUpdate();
            }
        }

        #endregion

        #region attributes
        private const string CDESCRIPTIONPROPERTY = "Description";

        private clsFunction m_Function = null;

        private clsState m_State;
        private int m_Position;
        #endregion

        #region internal

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        private PropertyChangedEventHandler m_DlgtProperyChanged;
    }
}
