using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PWID.Classes;
using PWID.Interfaces;
using IxmeLix5;

namespace PWDCWPF.Classes.States
{
    /// <summary>
    /// base class for server state
    /// </summary>
    public abstract class clsState : System.ComponentModel.INotifyPropertyChanged
    {
        #region constants

        /// <summary>
        /// property name of function list
        /// </summary>
        public const string CNODEFUNCTIONLIST = "NodeFunctionList";
        /// <summary>
        /// property name of selected function
        /// </summary>
        public const string CSELECTEDFUNCTION = "SelectedFunction";
        #endregion

        #region declarations
        private List<Actions.clsPWDCAction> m_ActionList;
        private clsPWAddin m_Addin;
        private string m_Description = "";
        private bool m_FunctionUpdownload = false;
        private string m_FunctionProjectNodeId = "";
        private bool m_IntermediateState = false;
        /// <summary>
        /// Guards m_NodeFunctionList only; m_SelectedFunction is read and written without it.
        /// </summary>
        private object m_LockObject = new object();
        private bool m_CachedUISupported = false;
        private bool m_Modal = false;
        private clsModel m_Model;
        /// <summary>
        /// Stays null until a function list is first set, and NodeFunctionList returns null until
        /// then.
        /// </summary>
        private List<Functions.clsFunction> m_NodeFunctionList = null;
        private bool m_PersistantDataChange = false;
        private bool m_RestartOnSelect = false;
        private string m_LongInfoText = "";
        private string m_ShortInfoText = "";
        private bool m_StackState = true;
        private Functions.clsFunction m_SelectedFunction = null;
        private enumState m_State;
        private clsStateMachine m_StateMachine;
        private bool m_UniqueState = true;
        #endregion

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="state">state</param>
        /// <param name="statemachine">state machine</param>
        public clsState(enumState state, clsStateMachine statemachine)
        {
            m_State = state;
            m_StateMachine = statemachine;
            // Model and Addin are read from the state machine once, here, so statemachine must not
            // be null.
            m_Model = statemachine.Model;
            m_Addin = statemachine.Addin;
            m_ActionList = new List<Actions.clsPWDCAction>();
            // SetLanguage is virtual. An override runs here, before the derived constructor body,
            // so it cannot rely on fields that body sets.
            SetLanguage();
        }
        #endregion

        #region public interface
        /// <summary>
        /// UI type used in state
        /// </summary>
        public abstract Type UIType { get; }
        /// <summary>
        /// addin
        /// </summary>
        public clsPWAddin Addin
        {
            get { return m_Addin; }
        }
        /// <summary>
        /// true if cached UI supported
        /// </summary>
        public bool CachedUISupported
        {
            get { return m_CachedUISupported; }
            protected set { m_CachedUISupported = value; }
        }
        /// <summary>
        /// description of server state
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            private set
            {
                if (m_Description != value)
                {
                    m_Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// the project node id of the project node used for function list
        /// </summary>
        public string FunctionProjectNodeId
        {
            get { return m_FunctionProjectNodeId; }
        }
        /// <summary>
        /// modal
        /// </summary>
        public bool Modal
        {
            get { return m_Modal; }
            protected set
            {
                if (m_Modal != value)
                {
                    m_Modal = value;
                    OnPropertyChanged("Modal");
                }
            }
        }
        /// <summary>
        /// model
        /// </summary>
        public clsModel Model
        {
            get { return m_Model; }
        }

        /// <summary>
        /// function list of selected node
        /// </summary>
        public List<Functions.clsFunction> NodeFunctionList
        {
            get
            {
                List<Functions.clsFunction> l = null;
                lock (m_LockObject)
                {
                    if (m_NodeFunctionList != null)
                    {
                        // Hands out a copy taken under the lock. Callers cannot change the stored
                        // list, and a later rebuild does not disturb their iteration.
                        l = new List<Functions.clsFunction>(m_NodeFunctionList);
                    }
                }
                return l;
            }
        }
        /// <summary>
        /// selected function
        /// </summary>
        public Functions.clsFunction SelectedFunction
        {
            get { return m_SelectedFunction; }
            set
            {
                // Notifies on every set, even with the same function.
                m_SelectedFunction = value;
                OnPropertyChanged(CSELECTEDFUNCTION);
            }
        }
        /// <summary>
        /// current state
        /// </summary>
        public enumState State
        {
            get { return m_State; }
        }
        /// <summary>
        /// statemachine
        /// </summary>
        public clsStateMachine StateMachine
        {
            get { return m_StateMachine; }
        }
        /// <summary>
        /// short info text in information pane
        /// </summary>
        public string ShortInfoText
        {
            get { return m_ShortInfoText; }
            protected set
            {
                m_ShortInfoText = value;
                OnPropertyChanged("ShortInfoText");
            }
        }
        /// <summary>
        /// long info text in information pane
        /// </summary>
        public string LongInfoText
        {
            get { return m_LongInfoText; }
            protected set
            {
                m_LongInfoText = value;
                OnPropertyChanged("LongInfoText");
            }
        }
        /// <summary>
        /// true if it is an intermediate state
        /// </summary>
        public bool IntermediateState
        {
            get { return m_IntermediateState; }
            protected set
            {
                m_IntermediateState = value;
                OnPropertyChanged("IntermediateState");
            }
        }
        /// <summary>
        /// true if the state should be stacked when selecting different states
        /// </summary>
        public bool StackState
        {
            get { return m_StackState; }
            protected set
            {
                // StackState, PersistentDataChange, RestartOnSelect and UniqueState raise no
                // change notification.
                m_StackState = value;
            }
        }
        /// <summary>
        /// true if the state changes persistent data
        /// </summary>
        public bool PersistentDataChange
        {
            get
            {
                return m_PersistantDataChange;
            }
            protected set
            {
                m_PersistantDataChange = value;
            }
        }
        /// <summary>
        /// true if the state is stopped and restarted on exit
        /// </summary>
        public bool RestartOnSelect
        {
            get { return m_RestartOnSelect; }
            set
            {
                m_RestartOnSelect = value;
            }
        }
        /// <summary>
        /// available actions on the state
        /// </summary>
        public List<PWDCWPF.Classes.Actions.clsPWDCAction> ActionList
        {
            get { return m_ActionList; }
        }

        /// <summary>
        /// true if the state is unique
        /// </summary>
        public bool UniqueState
        {
            get { return m_UniqueState; }
            protected set
            {
                m_UniqueState = value;
            }
        }
        /// <summary>
        /// helper method to set language
        /// </summary>
        public virtual void SetLanguage()
        {
            // Text keys are built from the enum name, e.g. a state Foo reads
            // "State_Foo_ShortInfo", "State_Foo_LongInfo" and "State_Foo". Description notifies
            // only when its text changes.
            ShortInfoText = m_Addin.GetText("State_" + m_State.ToString() + "_ShortInfo", "");
            LongInfoText = m_Addin.GetText("State_" + m_State.ToString() + "_LongInfo", "");
            Description = m_Addin.GetText("State_" + m_State.ToString(), m_State.GetDescription());
        }
        #endregion

        #region virtual interface
        /// <summary>
        /// adding an action to the action list
        /// </summary>
        /// <param name="action">action</param>
        protected void AddAction(Actions.clsPWDCAction action)
        {
            m_ActionList.Add(action);
        }
        /// <summary>
        /// initialize state
        /// </summary>
        /// <returns>enumInitializeSuccess</returns>
        public virtual enumInitializeSuccess InitializeState()
        {
            return enumInitializeSuccess.Success;
        }
        /// <summary>
        /// handle state if not in UI. may call actions
        /// </summary>
        public virtual void HandleState()
        {
        }
        /// <summary>
        /// leave state, returns true if OK
        /// </summary>
        /// <returns>true if OK, false otherwise</returns>
        public virtual bool LeaveState()
        {
            return true;
        }

        /// <summary>
        /// True only when the node supports IQuaneVelControlInformation1, the function is a node
        /// action, and its menu item's UiTyp and UiTypInfo equal the node's edit UI info. End
        /// follows Begin directly, so this call waits for the result.
        /// </summary>
        public bool IsDefaultFunction(IQuaneVelProjectNode node, PWDCWPF.Classes.Functions.clsFunction function)
        {
            bool isDefault = false;

            if (node is IQuaneVelControlInformation1 && function is Functions.clsFunctionNodeAction)
            {
                var asyncresult = ((IQuaneVelControlInformation1)(node)).BeginGetEditUIInterfaceInfo(null, null);

                if (asyncresult != null)
                {
                    PWID.Classes.QuaneVelUserInterfaceInformation result = ((IQuaneVelControlInformation1)(node)).EndGetGetEditUIInterfaceInfo(asyncresult);
                    if (result != null)
                    {
                        if ((function as Functions.clsFunctionNodeAction) != null)
                        {
                            if (((Functions.clsFunctionNodeAction)(function)).MenuItem.UiTyp == result.UiTyp && ((Functions.clsFunctionNodeAction)(function)).MenuItem.UiTypInfo == result.UiTypInfo)
                            {
                                isDefault = true;
                            }
                        }
                    }
                }
            }

            return isDefault;
        }

        /// <summary>
        /// select the function for UI typ of the node and set the function
        /// </summary>
        /// <param name="node">node for which to find the main UI function</param>
        public void SetSelectedFunctionForDefaultFunction(IQuaneVelProjectNode node)
        {
            // Selects the first node action in the current list whose UiTyp and UiTypInfo equal
            // the node's edit UI info. If none matches, the selection stays unchanged.
            if (node is IQuaneVelControlInformation1)
            {
                var asyncresult = ((IQuaneVelControlInformation1)(node)).BeginGetEditUIInterfaceInfo(null, null);

                if (asyncresult != null)
                {
                    PWID.Classes.QuaneVelUserInterfaceInformation result = ((IQuaneVelControlInformation1)(node)).EndGetGetEditUIInterfaceInfo(asyncresult);
                    if (result != null)
                    {
                        Functions.clsFunction function = null;
                        lock (m_LockObject)
                        {
                            if (m_NodeFunctionList != null)
                            {
                                foreach (var f in m_NodeFunctionList)
                                {
                                    if ((f as Functions.clsFunctionNodeAction) != null)
                                    {
                                        if (((Functions.clsFunctionNodeAction)(f)).MenuItem.UiTyp == result.UiTyp && ((Functions.clsFunctionNodeAction)(f)).MenuItem.UiTypInfo == result.UiTypInfo)
                                        {
                                            function = (Functions.clsFunctionNodeAction)f;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // The lock is held only for the search. SelectedFunction raises
                        // PropertyChanged, and that runs after the lock is released.
                        if (function != null)
                        {
                            SelectedFunction = function;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// sets the functionlist from node if the node id si relevant for the state
        /// </summary>
        /// <param name="node">project node</param>
        public void SetProjectNodeFunctionList(IQuaneVelProjectNode node)
        {
            // Rebuilds only for the node the current list came from, and reuses the up/download
            // flag chosen at that build.
            if (node != null && node.Id == m_FunctionProjectNodeId)
            {
                SetProjectNodeFunctionList(node, m_FunctionUpdownload);
            }
        }

        /// <summary>
        /// sets the functionlist fo the node tree
        /// </summary>
        /// <param name="node">project node</param>
        /// <param name="updownload">true if the up/download items are in the list also</param>
        protected void SetProjectNodeFunctionList(IQuaneVelProjectNode node, bool updownload)
        {
            // Always builds a new list. A null node gives an empty list and leaves the stored node
            // id and flag unchanged.
            System.Collections.ObjectModel.ReadOnlyCollection<PWID.Classes.QuaneVelMenuItem> mi = null;
            List<Functions.clsFunction> l = new List<Functions.clsFunction>();

            if (node != null)
            {
                m_FunctionProjectNodeId = node.Id;
                m_FunctionUpdownload = updownload;
                //list advanced functions
                var asyncresult = node.BeginGetMenu(PWID.Enumerations.QuaneVelEnumMenuTyp.PWID_MENU_ADVANCED, null, null);
                if (asyncresult != null)
                {
                    mi = node.EndGetMenu(asyncresult);
                }
                if (mi != null && mi.Count > 0)
                {
                    foreach (var m in mi)
                    {
                        // Disabled items, "-" separators and items without a UI never become
                        // functions.
                        if (m.Enabled && m.Caption != "-" && m.HasUi)
                        {
                            l.Add(new Functions.clsFunctionNodeAction(this, this.StateMachine, m));
                        }
                    }

                    // Runs backwards so that RemoveAt does not shift entries still to be visited.
                    // A top-level item that is the parent of any advanced menu item is dropped, so
                    // menu headers are not listed, but their children remain. The parent search
                    // covers all items, including ones filtered out above.
                    for (int i = l.Count - 1; i >= 0; i--)
                    {
                        var mitem = ((Functions.clsFunctionNodeAction)(l[i])).MenuItem;
                        if (mitem.Parent == null)
                        {
                            bool found = false;
                            foreach (var m in mi)
                            {
                                if (m.Parent == mitem)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (found)
                            {
                                l.RemoveAt(i);
                            }
                        }
                    }
                }
                //list parameter functions
                mi = null;
                // Parameter-change items are appended after the advanced ones and are not pruned
                // of parent entries.
                asyncresult = node.BeginGetMenu(PWID.Enumerations.QuaneVelEnumMenuTyp.PWID_MENU_DEVICE_PARAMETER_CHANGE, null, null);
                if (asyncresult != null)
                {
                    mi = node.EndGetMenu(asyncresult);
                }
                if (mi != null && mi.Count > 0)
                {
                    foreach (var m in mi)
                    {
                        if (m.Enabled && m.Caption != "-" && m.HasUi)
                        {
                            l.Add(new Functions.clsFunctionNodeAction(this, this.StateMachine, m));
                        }
                    }
                }
                //add up and download
                if (updownload)
                {
                    // Both inserts go to index 0, so the list begins Upload, Download.
                    l.Insert(0, new Functions.clsFunctionDownload(this, this.StateMachine));
                    l.Insert(0, new Functions.clsFunctionUpload(this, this.StateMachine));
                }
            }

            PWDCWPF.Classes.Functions.clsFunction fo = null;
            lock (m_LockObject)
            {
                m_NodeFunctionList = l;

                // Carries the selection across rebuilds. An entry of the same runtime type is
                // taken, and for node actions UiTyp and UiTypInfo must also match. Upload and
                // Download match by type alone.
                if (m_SelectedFunction != null && m_NodeFunctionList != null)
                {
                    foreach (var i in m_NodeFunctionList)
                    {
                        if (m_SelectedFunction.GetType() == i.GetType())
                        {
                            fo = i;
                            if (i as Functions.clsFunctionNodeAction != null)
                            {
                                if (m_SelectedFunction as Functions.clsFunctionNodeAction != null)
                                {
                                    //only ui type and typeinfo must be equal
                                    if (((Functions.clsFunctionNodeAction)(m_SelectedFunction)).MenuItem.UiTyp != ((Functions.clsFunctionNodeAction)(i)).MenuItem.UiTyp ||
                                        ((Functions.clsFunctionNodeAction)(m_SelectedFunction)).MenuItem.UiTypInfo != ((Functions.clsFunctionNodeAction)(i)).MenuItem.UiTypInfo)
                                    {
                                        fo = null;
                                    }
                                }
                                else
                                {
                                    fo = null;
                                }
                            }

                            if (fo != null)
                                break;
                        }
                    }
                    // When nothing matches, the previous selection object is put back into the
                    // list so it stays selectable. Example: [Upload, Download, A, B] with
                    // selection X becomes [Upload, Download, X, A, B]; without up/download, X goes
                    // first.
                    if (fo == null)
                    {
                        if (updownload && node != null)
                        {
                            m_NodeFunctionList.Insert(2, m_SelectedFunction); //after upload and download
                        }
                        else
                        {
                            m_NodeFunctionList.Insert(0, m_SelectedFunction);
                        }
                        fo = m_SelectedFunction;
                    }
                }
            }

            // The list change is raised before the selection so a bound view already holds the
            // selected item. Both are raised outside the lock. A null previous selection stays
            // null.
            OnPropertyChanged(CNODEFUNCTIONLIST);
            this.SelectedFunction = fo;
        }
        #endregion
        #region INotifyPropertyChanged members

        /// <summary>
        /// helper function to raise the <see cref="PropertyChanged"/>-event.
        /// </summary>
        /// <param name="propertyName">the name of the property that changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// invoked in <see cref="OnPropertyChanged"/> function after a viewmodel property has changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
