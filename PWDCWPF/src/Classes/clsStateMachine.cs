/*
 * Drives the add-in's screens as a stack of clsState objects. SetState(enumState) builds a
 * concrete state and passes it to SetState(clsState, bool). That overload moves the call onto the
 * GUI thread, asks the current state to leave, trims or extends m_StateStack, and calls
 * InitializeState on the new state. Removal goes through RemoveState, which repairs m_CurrentState
 * and raises StateRemoved and StateChanged for listeners of the observable stack. A block counter
 * raised by SetBlockState suspends transitions until it is back at zero. The class also acts as
 * ICatalogueItemUI, routing catalogue texts and message boxes to the add-in's language table and
 * kernel, and it tracks a device catalogue scan that ends in a chosen follow-up state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using PWID;
using PWID.Interfaces;
using PWID.Enumerations;

using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Classes.ViewModel;

using PWDCWPF.Classes.States;
using PWDCWPF.Classes.General;

using IxmeLix5;
using System.Threading;

namespace PWDCWPF.Classes
{
    /// <summary>
    /// Each concrete state is constructed with this instance, so states and the machine share the
    /// same stack, model and configuration.
    /// </summary>
    public class clsStateMachine : PWBaseAddin.BaseClasses.clsPWBaseClass, ICatalogueItemUI
    {
        private clsPWAddin m_Addin;

        private PWDCWPF.Interfaces.IDCUiWrapper m_MainUi;
        /// <summary>
        /// Guards m_StateStack and m_Stopped. SetState and RemoveState release it before raising
        /// events or calling LeaveState and InitializeState.
        /// </summary>
        private object m_LockObject = new object();

        /// <summary>
        /// Navigation history with the newest entry last. SetState pushes only states whose
        /// StackState is true, so an overlay state can be current without being stored here.
        /// </summary>
        private ObservableCollection<clsState> m_StateStack;

        private clsConfiguration m_Configuration;
        private clsModel m_Model;

        /// <summary>
        /// Active state. It can be a non-stack state missing from m_StateStack, or null for a
        /// moment after a silent RemoveState.
        /// </summary>
        private clsState m_CurrentState;

        /// <summary>
        /// Block counter: SetState and SetNextState act only while it is zero. Each SetBlockState
        /// adds one and each ResetBlockState subtracts one, so two blocks need two resets.
        /// </summary>
        private int m_Stopped;
        /// <summary>
        /// Set only between a successful StartDeviceCatalogueScan and DeviceCatalogueScanFinished;
        /// null otherwise.
        /// </summary>
        private CancellationTokenSource m_DeviceCatalogueScanCancelTokenSource;
        /// <summary>
        /// State entered when the scan ends; it stays DeviceCatalogueAdmin unless
        /// StartDeviceCatalogueScan records another.
        /// </summary>
        private enumState m_DeviceCatalogueFinishState = enumState.DeviceCatalogueAdmin;

        /// <summary>
        /// Always enters Start first. It then moves on to Favorites when saved scans exist, or when
        /// the last scan should be shown and an auto-save template exists.
        /// </summary>
        public clsStateMachine(clsPWAddin addin, PWDCWPF.Interfaces.IDCUiWrapper parent, bool standalonemode)
        {
            m_Configuration = new clsConfiguration(addin);

            m_MainUi = parent;
            m_Addin = addin;

            m_Model = new clsModel(this, standalonemode);

            m_StateStack = new ObservableCollection<clsState>();

            // In sandbox mode with a configured language, the language is passed to the kernel as
            // an XML program parameter before any state is shown.
            if (m_Addin.SandboxMode && m_Configuration.Language != "")
            {
                string SetLanguageInSandboxMode = "";

                SetLanguageInSandboxMode = "";
                SetLanguageInSandboxMode += "<?xml version=\"1.0\"?>" + Environment.NewLine;
                SetLanguageInSandboxMode += "<QuaneVel xmlns=\"x-schema:QuaneVelProgramParameterSchema.xml\">" + Environment.NewLine;
                SetLanguageInSandboxMode += "<Parameters>" + Environment.NewLine;
                SetLanguageInSandboxMode += "<Language language=\"" + m_Configuration.Language + "\"/>" + Environment.NewLine;
                SetLanguageInSandboxMode += "</Parameters>" + Environment.NewLine;
                SetLanguageInSandboxMode += "</QuaneVel>" + Environment.NewLine;
                
                // EndSetParameter runs only when BeginSetParameter returned a handle, so a null
                // result skips the wait and the constructor continues.
                IAsyncResult iAsyncResult = Addin.UIKernel.ProgramParameter.BeginSetParameter(new Guid().ToString(), SetLanguageInSandboxMode, null, null);

                if (iAsyncResult != null) this.m_Addin.UIKernel.ProgramParameter.EndSetParameter(iAsyncResult);
            }

            this.SetState(enumState.Start);

            // The second SetState goes through the same leave and stacking logic as the first, so
            // Start stays beneath Favorites when both are stack states.
            if (m_Model.MyScanList.Count > 0 || (m_Configuration.ShowLastScan && m_Model.AutoSaveTemplate != null))
            {
                this.SetState(enumState.Favorites);
            }
        }

        /// <summary>
        /// The model is disposed only on an explicit Dispose, but the reference is dropped in both
        /// cases. The block that follows makes SetState and SetNextState do nothing afterwards.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing && m_Model != null)
            {
                m_Model.Dispose();
            }
           
            m_Model = null;

            this.SetBlockState();            

            return base.Dispose(disposing);
        }
        

        /// <summary>
        /// The finish state is stored first, so it applies even when startscan is false. If
        /// BeginScanDeviceCatalogue returns null, the new token source is disposed, false is
        /// returned and no state change happens. Otherwise RefreshDeviceCatalogue is entered.
        /// Example: (false, Settings) enters RefreshDeviceCatalogue and returns true, and a later
        /// DeviceCatalogueScanFinished moves to Settings.
        /// </summary>
        public bool StartDeviceCatalogueScan(bool startscan, enumState devicecataloguefinishstate)
        {
            bool returnValue = true;

            this.m_DeviceCatalogueFinishState = devicecataloguefinishstate;

            if (startscan)
            {
                this.m_DeviceCatalogueScanCancelTokenSource = new CancellationTokenSource();

                if (this.m_Addin.UIKernel.QuaneVelKernel.Action.BeginScanDeviceCatalogue(clsGuid.GetGuid(false), m_DeviceCatalogueScanCancelTokenSource.Token, null, null) == null)
                {
                    this.m_DeviceCatalogueScanCancelTokenSource?.Dispose();
                    this.m_DeviceCatalogueScanCancelTokenSource = null;

                    returnValue = false;
                }
            }

            if(returnValue) this.SetState(enumState.RefreshDeviceCatalogue);

            return returnValue;
        }

        /// <summary>
        /// Ends a scan: releases the token source, reloads the model's catalogue lists so the next
        /// state sees fresh data, then enters the state stored by StartDeviceCatalogueScan.
        /// </summary>
        public void DeviceCatalogueScanFinished()
        {
            this.m_DeviceCatalogueScanCancelTokenSource?.Dispose();
            this.m_DeviceCatalogueScanCancelTokenSource = null;

            this.m_Model.RefreshCatalogLists();

            this.SetState(this.m_DeviceCatalogueFinishState);
        }

        #region Event Management
        /// <summary>
        /// Raised after SetState pushes a state onto m_StateStack, outside the lock.
        /// </summary>
        public event EventHandler<clsEventArgs<clsState>> StateAdded;
        /// <summary>
        /// Raised when the current state was initialised successfully or was changed by
        /// RemoveState, ForcePreviousState or RemoveErrorState.
        /// </summary>
        public event EventHandler StateChanged;
        /// <summary>
        /// Raised once per state taken off m_StateStack, including silent removals that skip
        /// StateChanged.
        /// </summary>
        public event EventHandler<clsEventArgs<clsState>> StateRemoved;

        protected void OnStateAdded(clsEventArgs<clsState> e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = this.StateAdded;
            if (handler != null) handler(this, e);
        }
        protected void OnStateChanged(EventArgs e)
        {
            var handler = this.StateChanged;
            if (handler != null) handler(this, e);
        }
        protected void OnStateRemoved(clsEventArgs<clsState> e)
        {
            var handler = this.StateRemoved;
            if (handler != null) handler(this, e);
        }
        #endregion

        /// <summary>
        /// Matching states are collected under the lock, and SetProjectNodeFunctionList is called
        /// after it is released. Only stacked states whose FunctionProjectNodeId equals node.Id are
        /// updated; a current state that is not on the stack is not checked.
        /// </summary>
        public void SetFunctionList(IQuaneVelProjectNode node)
        {
            var states = new List<clsState>();

            lock (m_LockObject)
            {
                foreach (var state in m_StateStack)
                {
                    if (state.FunctionProjectNodeId == node.Id)
                    {
                        states.Add(state);
                    }
                }
            }

            foreach (var state in states)
            {
                state.SetProjectNodeFunctionList(node);
            }
        }

        /// <summary>
        /// Every stacked state is refreshed. The current state is refreshed as well when its
        /// StackState is false, since SetState never pushes such states and the loop would miss it.
        /// </summary>
        public void SetLanguage()
        {
            lock (m_LockObject)
            {
                foreach (var state in m_StateStack)
                {
                    state.SetLanguage();
                }
            }

            if (m_CurrentState != null && m_CurrentState.StackState == false)
            {
                m_CurrentState.SetLanguage();
            }
        }

        /// <summary>
        /// The clamp stops an unmatched reset from leaving -1, which would fail the m_Stopped == 0
        /// checks and keep transitions blocked.
        /// </summary>
        public void ResetBlockState()
        {
            lock (m_LockObject)
            {
                m_Stopped--;

                if (m_Stopped < 0)
                {
                    m_Stopped = 0;
                }
            }
        }

        /// <summary>
        /// Each call must be matched by a ResetBlockState before SetState or SetNextState take
        /// effect again.
        /// </summary>
        public void SetBlockState()
        {
            lock (m_LockObject)
            {
                m_Stopped++;
            }
        }

        /// <summary>
        /// Compares only the enumState value, so any instance of that kind counts.
        /// </summary>
        public bool StateStackContains(enumState state)
        {
            bool returnvalue = false;

            lock (m_LockObject)
            {                
                foreach (clsState statestackitem in m_StateStack)
                {
                    if (statestackitem.State == state)
                    {
                        returnvalue = true;

                        break;
                    }
                }
            }

            return returnvalue;
        }
        /// <summary>
        /// Returns the first match from the bottom of the stack, or null when no stacked state has
        /// that value.
        /// </summary>
        public clsState GetStateStackItem(enumState state)
        {
            clsState returnvalue = null;

            lock (m_LockObject)
            {
                foreach (clsState statestackitem in m_StateStack)
                {
                    if (statestackitem.State == state)
                    {
                        returnvalue = statestackitem;

                        break;
                    }
                }
            }

            return returnvalue;
        }
        
        /// <summary>
        /// Creates a new state object for each known enum value; Search, SearchBridge and
        /// SelectBridgeDevice also receive the value itself. The object is then passed on with
        /// forcenew true. Values without a case here, such as Error, are routed to SetStateError
        /// instead.
        /// </summary>
        public void SetState(enumState newstate)
        {
            clsState statehandler = null;

            switch (newstate)
            {
                case enumState.Dashboard:
                    statehandler = new clsStateDashboard(this);
                    break;

                case enumState.Favorites:
                    statehandler = new clsStateFavorites(this);
                    break;

                case enumState.EditFavorites:
                    statehandler = new clsStateEditFavorites(this);
                    break;

                case enumState.ImportFavorites:
                    statehandler = new clsStateImportFavorites(this);
                    break;

                case enumState.Settings:
                    statehandler = new clsStateSettings(this);
                    break;

                case enumState.Start:
                    statehandler = new clsStateStart(this);
                    break;

                case enumState.Search:
                    statehandler = new clsStateSearch(newstate, this);
                    break;

                case enumState.SearchBridge:
                    statehandler = new clsStateSearchBridge(newstate, this);
                    break;

                case enumState.SelectBridgeDevice:
                    statehandler = new clsStateSelectBridgeDevice(newstate, this);
                    break;                

                case enumState.SelectCommunication:
                    statehandler = new clsStateSelectCommunication(this);
                    break;

                case enumState.DeviceParameter:
                    statehandler = new clsStateDeviceParameter(this);
                    break;

                case enumState.CommunicationParameter:
                    statehandler = new clsStateCommunicationParameter(this);
                    break;

                case enumState.SelectDevice:
                    statehandler = new clsStateSelectDevice(this);
                    break;

                case enumState.SelectDtm:
                    statehandler = new clsStateSelectDtm(this);
                    break;

                case enumState.RefreshDeviceCatalogue:
                    statehandler = new clsStateRefreshDeviceCatalogue(this);
                    break;

                case enumState.PrepareDeviceExchange:
                    statehandler = new clsStatePrepareDeviceExchange(this);
                    break;

                case enumState.DeviceCatalogueAdmin:
                    statehandler = new clsStateDeviceCatalogueAdmin(this);
                    break;

                default:
                    // No state object is created on this path, so the test below skips the
                    // transition and only the error state is entered.
                    SetStateError(false, "Unknown state: " + newstate.ToString());
                    break;
            }

            if (statehandler != null)
            {
                this.SetState(statehandler, true);
            }
        }
        /// <summary>
        /// Does nothing while blocked or when state is already current. Called off the GUI thread,
        /// it reposts itself with BeginInvoke and returns at once, so the state may not be active
        /// yet when the caller continues. A null argument means re-entering the top of the stack:
        /// no leave check and no stack change, only InitializeState.
        /// </summary>
        public void SetState(clsState state, bool forcenew)
        {
            if (m_Stopped == 0 && state != m_CurrentState)
            {
                if(this.m_Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
                {
                    this.m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<clsState, bool>(SetState), new object[] { state, forcenew });

                    return;
                }

                try
                {                    
                    bool removecurrentstate = false;
                    bool newstatereceived = true;

                    lock (m_LockObject)
                    {
                        // A null argument is only acted on when some state is current, because the
                        // earlier check compares it with m_CurrentState.
                        if (state == null)
                        {
                            newstatereceived = false;

                            if (m_StateStack.Count > 0)
                            {
                                state = m_StateStack[m_StateStack.Count - 1];
                            }
                        }
                    }

                    if (m_CurrentState != null && newstatereceived && state != null)
                    {
                        // The current state is asked to leave only when the new state is stacked
                        // or the current one is not, so opening an overlay over a stacked state
                        // keeps it without LeaveState. A false result from LeaveState cancels the
                        // whole transition.
                        if (state.StackState == true || m_CurrentState.StackState == false)
                        {
                            removecurrentstate = m_CurrentState.LeaveState() == false;
                        }
                    }

                    if (removecurrentstate == false)
                    {
                        if (newstatereceived && state != null && state.StackState == true)
                        {
                            clsState uniquestatestackstate = null;

                            // Looks for an earlier instance of the same enumState, searching from
                            // the bottom.
                            if (state.UniqueState == true)
                            {
                                lock (m_LockObject)
                                {
                                    foreach (var statestackitem in this.m_StateStack)
                                    {
                                        if (statestackitem.State == state.State)
                                        {
                                            uniquestatestackstate = statestackitem;

                                            break;
                                        }
                                    }
                                }
                            }

                            // Pops everything above the old unique instance, and with forcenew the
                            // instance itself. Silent removals keep StateChanged from firing
                            // mid-transition. Example: [Start, Search, Settings] with a new unique
                            // Search and forcenew gives [Start, Search(new)]. Without forcenew
                            // only Settings goes; the old Search stays and the new object becomes
                            // current without being pushed.
                            if (uniquestatestackstate != null)
                            {
                                List<clsState> ietemstoremove = new List<clsState>();

                                lock (m_LockObject)
                                {
                                    for (int ctr = this.m_StateStack.Count - 1; ctr >= 0; ctr--)
                                    {
                                        var item = this.m_StateStack[ctr];

                                        if (item == uniquestatestackstate)
                                        {
                                            if (forcenew)
                                            {
                                                ietemstoremove.Add(item);
                                            }

                                            break;
                                        }
                                        else
                                        {
                                            ietemstoremove.Add(item);
                                        }
                                    }
                                }

                                foreach (var item in ietemstoremove)
                                {
                                    this.RemoveState(item, true);
                                }                                
                            }

                            if (uniquestatestackstate == null || forcenew == true)
                            {
                                bool addstack = true;

                                // A non-unique state is pushed unless this very object is already
                                // on the stack, so re-entering an existing instance does not
                                // duplicate it.
                                if (state.UniqueState == false)
                                {
                                    foreach (var statestackitem in this.m_StateStack)
                                    {
                                        if(statestackitem==state)
                                        {
                                            addstack = false;
                                        }
                                    }
                                }

                                if (addstack)
                                {                                    
                                    lock (m_LockObject)
                                    {
                                        this.m_StateStack.Add(state);
                                    }

                                    this.OnStateAdded(new clsEventArgs<clsState>(state));
                                }                            
                            }
                        }

                        // The state becomes current before InitializeState runs. If initialization
                        // fails, it stays current and on the stack but no StateChanged is raised.
                        m_CurrentState = state;

                        if (state == null || state.InitializeState() == enumInitializeSuccess.Success)
                        {
                            // StateChanged fires only when m_CurrentState still refers to this
                            // state after initialization. When nothing could be resolved, current
                            // becomes null and StateChanged still fires.
                            if (m_CurrentState == state)
                            {
                                this.OnStateChanged(new EventArgs());
                            }
                        }
                    }
                }
                catch { }
            }
        }
        
        /// <summary>
        /// Searches from the top by reference and takes the entry directly below state as the
        /// target. If state is missing or at the bottom, only the optional removal happens. With
        /// prevstateforcenew true the target goes through SetState with leave checks, stack
        /// trimming and InitializeState; with false it just becomes current and StateChanged fires
        /// without reinitialization.
        /// </summary>
        public void ForcePreviousState(clsState state, bool removestate=false, bool prevstateforcenew=true)
        {
            if (state != null)
            {
                clsState previousstate = null;
                bool statefound = false;

                lock (m_LockObject)
                {
                    for (int ctr = m_StateStack.Count - 1; ctr >= 0; ctr--)
                    {
                        if (object.ReferenceEquals(m_StateStack[ctr], state))
                        {
                            statefound = true;

                            if (ctr > 0)
                            {
                                previousstate = m_StateStack[ctr-1];
                            }

                            break;
                        }
                    }
                }

                if (statefound && removestate==true)
                {
                    this.RemoveState(state);
                }

                if (previousstate != null)
                {
                    if (prevstateforcenew == true)
                    {
                        this.SetState(previousstate, prevstateforcenew);
                    }
                    else
                    {
                        this.m_CurrentState = previousstate;

                        this.OnStateChanged(new EventArgs());
                    }                    
                }
            }
        }
        /// <summary>
        /// Wraps a device window's descriptor and control in a state and enters it with forcenew
        /// true.
        /// </summary>
        public void SetStateUserWindow(IQuaneVelDescriptor source, IQuaneVelControl ctrl)
        {           
            this.SetState(new clsStateDTMWindow(this, source, ctrl), true);
        }       
        /// <summary>
        /// Only one error state exists at a time: if one is stacked, the new text is appended to
        /// it. Otherwise, when removeprevstate is set, the top stack state is popped silently and a
        /// fresh error state is entered. While the machine is blocked, that removal still happens
        /// but SetState does not enter the error state.
        /// </summary>
        public void SetStateError(bool removeprevstate, string errortext, string errordesc="")
        {
            clsStateError statestacketem = GetStateStackItem(enumState.Error) as clsStateError;
            
            if(statestacketem==null)
            {
                clsState prevstate = null;

                lock (this.m_LockObject)
                {              
                    if (removeprevstate == true && this.m_StateStack.Count > 0)
                    {
                        prevstate = this.m_StateStack[this.m_StateStack.Count-1];
                    }
                }

                if (prevstate != null)
                {
                    this.RemoveState(prevstate, true);
                }

                this.SetState(new clsStateError(this, errortext, errordesc), true);
            }          
            else
            {
                statestacketem.AddError(errortext, errordesc);              
            }
        }
        /// <summary>
        /// Does nothing while blocked. For a unique oldstate, every state above it is popped
        /// silently, then oldstate.HandleState runs. A non-unique oldstate is handled without
        /// trimming. With no argument the stack top is handled, and an empty stack restarts at
        /// Start.
        /// </summary>
        public void SetNextState(clsState oldstate = null)
        {
            if (this.m_Stopped == 0)
            {
                if (oldstate != null)
                {
                    if (oldstate.UniqueState == true)
                    {
                        List<clsState> removestate = new List<clsState>();

                        lock (this.m_LockObject)
                        {
                            for (int i = this.m_StateStack.Count - 1; i >= 0; i--)
                            {
                                var item = this.m_StateStack[i];

                                if (item == oldstate)
                                {
                                    break;
                                }

                                removestate.Add(item);
                            }
                        }

                        foreach (var item in removestate)
                        {
                            this.RemoveState(item, true);
                        }
                    }
                }
                else
                {
                    lock (this.m_LockObject)
                    {
                        if (this.m_StateStack.Count > 0)
                        {
                            oldstate = this.m_StateStack[this.m_StateStack.Count - 1];
                        }
                    }                    
                }

                if (oldstate != null)
                {
                    oldstate.HandleState();
                }
                else
                {
                    this.SetState(enumState.Start);
                }                
            }
        }

        /// <summary>
        /// Pops every state above the bottom one silently, blocks further transitions, then shuts
        /// down the model's project. With an empty stack, only the block and the model shutdown
        /// happen.
        /// </summary>
        public void Shutdown()
        {
            clsState firststate = null;

            lock (this.m_LockObject)
            {
                if (this.m_StateStack.Count > 0)
                {
                    firststate = this.m_StateStack[0];
                }
            }

            this.RemoveUntilDestState(firststate);
            this.SetBlockState();

            this.m_Model.ProjectShutdown();
        }

        /// <summary>
        /// Removes the first Error state found. Because the removal is not silent, a cleared
        /// current state falls back to the new stack top and StateChanged fires.
        /// </summary>
        public void RemoveErrorState()
        {
            clsState errorstate = null;

            lock (m_LockObject)
            {               
                foreach (var state in m_StateStack)
                {
                    if (state.State == enumState.Error)
                    {
                        errorstate = state;

                        break;
                    }
                }
            }

            if (errorstate != null)
            {
                RemoveState(errorstate);
            }
        }
        /// <summary>
        /// If the removed state was current, or the current state is any stack state, current is
        /// cleared; a non-stack overlay survives removal of another state. Without
        /// blockchangestate, a cleared current falls back to the new top without InitializeState
        /// and StateChanged fires. Example: [Start, Search] with Search current; removing Search
        /// makes Start current. A state not on the stack is ignored.
        /// </summary>
        public void RemoveState(clsState state, bool blockchangestate=false)
        {
            clsState removestate = null;

            lock (m_LockObject)
            {
                foreach (var st in this.m_StateStack)
                {
                    if (st == state)
                    {
                        this.m_StateStack.Remove(st);
                        removestate = st;

                        break;
                    }
                }
            }

            if (removestate != null)
            {
                if (ReferenceEquals(removestate, m_CurrentState))
                {
                    m_CurrentState = null;
                }
                else if (m_CurrentState != null && m_CurrentState.StackState == true)
                {
                    m_CurrentState = null;
                }

                this.OnStateRemoved(new clsEventArgs<clsState>(removestate));

                
                if (blockchangestate==false)
                {
                    if (m_CurrentState == null && this.m_StateStack.Count > 0)
                    {
                        m_CurrentState = this.m_StateStack[this.m_StateStack.Count - 1];
                    }

                    this.OnStateChanged(new EventArgs());
                }
            }
        }
        /// <summary>
        /// Pops the top state until the top is state itself, which stays, or the stack is empty.
        /// Passing null or a state not on the stack empties it. Each pop raises StateRemoved but
        /// not StateChanged.
        /// </summary>
        public void RemoveUntilDestState(clsState state)
        {
            clsState topmoststate;

            do
            {
                lock (this.m_LockObject)
                {
                    if (m_StateStack.Count > 0)
                    {
                        topmoststate = m_StateStack[m_StateStack.Count - 1];
                    }
                    else
                    {
                        topmoststate = null;
                    }

                    if (topmoststate != null && topmoststate == state)
                    {
                        topmoststate = null;
                    }
                }

                if (topmoststate != null)
                {
                    RemoveState(topmoststate, true);
                }
            }
            while (topmoststate != null);
        }

        /// <summary>
        /// Null when no scan is running.
        /// </summary>
        public CancellationTokenSource DeviceCatalogueScanCancelTokenSource
        {
            get { return this.m_DeviceCatalogueScanCancelTokenSource; }
        }

        public PWDCWPF.Interfaces.IDCUiWrapper MainUi { get { return m_MainUi; } }

        public clsConfiguration Configuration { get { return m_Configuration; } }

        public clsModel Model { get { return m_Model; } }

        /// <summary>
        /// The same collection the machine edits under m_LockObject; it is not a copy.
        /// </summary>
        public ObservableCollection<clsState> StateStack { get { return m_StateStack; } }
        public clsPWAddin Addin { get { return m_Addin; } }
        /// <summary>
        /// May differ from the stack top when a non-stack state is shown, and may be null.
        /// </summary>
        public clsState CurrentState { get { return m_CurrentState; } }

        #region ICatalogueItemUI 
        /// <summary>
        /// Looks the text up in the "CatalogueItemUI" section, using the enum name as key together
        /// with its description and the fill items.
        /// </summary>
        public string GetString(enumCatalogueItemText item, params string[] fillitems)
        {
            return this.m_Addin.MainLanguage.GetString("CatalogueItemUI", item.ToString(), item.GetDescription(), fillitems);
        }
        /// <summary>
        /// Button kinds without a mapping keep the default message type. Any kernel result other
        /// than OK, No or Yes yields default(enumMsgBoxResult). The box is titled with a fixed
        /// caption.
        /// </summary>
        enumMsgBoxResult ICatalogueItemUI.MessageBox(enumCatalogueItemText text, enumMsgBoxButtons buttons, params string[] textitems)
        {
            enumMsgBoxResult returnvalue = default(enumMsgBoxResult);

            QuaneVelEnumMessageTypes type = default(QuaneVelEnumMessageTypes);

            switch (buttons)
            {
                case enumMsgBoxButtons.OK:
                    type = QuaneVelEnumMessageTypes.OK;
                    break;
                case enumMsgBoxButtons.OKCancel:
                    type = QuaneVelEnumMessageTypes.OKCancel;
                    break;
                case enumMsgBoxButtons.YesNo:
                    type = QuaneVelEnumMessageTypes.YesNo;
                    break;
            }

            var result = AsyncActionHelper.ShowMessageBox(this.m_Addin.UIKernel, this.m_Addin, GetString(text, textitems), "QuaneVelDC", type);

            switch (result)
            {
                case QuaneVelEnumMessageReturn.OK:
                    returnvalue = enumMsgBoxResult.OK;
                    break;
                case QuaneVelEnumMessageReturn.No:
                    returnvalue = enumMsgBoxResult.No;
                    break;
                case QuaneVelEnumMessageReturn.Yes:
                    returnvalue = enumMsgBoxResult.Yes;
                    break;
            }
            
            return returnvalue;
        }

        /// <summary>
        /// Builds the catalogue list with the model's administrator flag and no third argument.
        /// </summary>
        List<clsVMCatalogueNodeItem> ICatalogueItemUI.GetCatalogueList()
        {
            return clsVMCatalogueNodeItem.FactoryGetCatalogueList(this, this.Model.IsAdministrator, null);
        }

        IQuaneVelUIKernel2 ICatalogueItemUI.UIKernel { get { return this.m_Addin.UIKernel; } }
        /// <summary>
        /// The parent window of the main UI wrapper serves as the owner window for catalogue
        /// dialogs.
        /// </summary>
        System.Windows.Window ICatalogueItemUI.MainWindow { get { return m_MainUi.Parent; } }
        #endregion
    }
}
