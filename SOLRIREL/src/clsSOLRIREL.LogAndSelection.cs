/*
 * Keeps a log of descriptor entries and the current selection of catalogue, clipboard,
 * update-manager catalogue, plant and project nodes, with each change run as a Begin/End action
 * pair through IxmeLix5's AsyncResultFactory. Each Begin method packs its arguments and a fresh
 * AsyncResult into an action parameter and hands it, with a private worker, to StartAction. The
 * worker casts the state back and does its work in an inner try, so a failure becomes an error
 * value instead of escaping. Most workers then raise a matching action event and complete the
 * AsyncResult with either the error or the result, which the End method reads back. Log entries
 * live in m_LogCol, which every reader and writer here locks, and are stored only while LogEvent
 * has a handler. Type registration is forwarded to each device in m_DOCol and reports success if
 * any device succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualBasic;
using IxmeLix5;
using PWID;

namespace SOLRIREL
{
    public partial class clsSOLRIREL : clsPWBase, PWID.Interfaces.IQuaneVelKernel, PWID.Interfaces.IQuaneVelKernel2, PWID.Intern.Interfaces.IQuaneVelKernelInt, PWID.Interfaces.IQuaneVelErrorHandler, PWID.Interfaces.IQuaneVelLog, PWID.Interfaces.IQuaneVelControlInformation, PWID.Interfaces.IQuaneVelLoadAction, PWID.Interfaces.IQuaneVelAction2, PWID.Interfaces.IQuaneVelDiagnosis2, PWID.Interfaces.IQuaneVelCatalogue
    {

        #region Logger


        #region Member

        /// <summary>
        /// Raised by ActionLogAdd for every add attempt, including ones where nothing was stored;
        /// in that case the args carry a false result and a null descriptor.
        /// </summary>
        public event EventHandler<PWID.EventArgs.QuaneVelEventActionLogDescriptorArgs> AddEvent { add { AddEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventActionLogDescriptorArgs>)System.Delegate.Combine(AddEventEvent, value); } remove { AddEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventActionLogDescriptorArgs>)System.Delegate.Remove(AddEventEvent, value); } }

        /// <summary>
        /// Raised by ActionLogClear after each clear attempt, carrying the caller's invoke id, the
        /// success flag and any error.
        /// </summary>
        public event System.EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> ClearEvent { add { ClearEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs>)System.Delegate.Combine(ClearEventEvent, value); } remove { ClearEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs>)System.Delegate.Remove(ClearEventEvent, value); } }

        #endregion Member

        #region Action

        /// <summary>
        /// Worker for BeginAdd. The state must be the ActionParameterResult4 built there; Result1
        /// to Result4 are src, dest, typ and desc in that order, and they go straight into the
        /// descriptor constructor.
        /// </summary>
        private void ActionLogAdd(object state)
        {
            // Declared outside the outer try so the outer catch can still complete the pending
            // add.
            IxmeLix5.AsyncResult<PWID.Classes.QuaneVelLogDescriptor> l_AsyncResult = null;
            try
            {
                bool r_Result = false;
                IxmeLix5.ActionParameterResult4<PWID.Interfaces.IQuaneVelDescriptor, PWID.Interfaces.IQuaneVelDescriptor, PWID.Enumerations.QuaneVelEnumLogTyp, string> param = (IxmeLix5.ActionParameterResult4<PWID.Interfaces.IQuaneVelDescriptor, PWID.Interfaces.IQuaneVelDescriptor, PWID.Enumerations.QuaneVelEnumLogTyp, string>)state;
                l_AsyncResult = (IxmeLix5.AsyncResult<PWID.Classes.QuaneVelLogDescriptor>)param.AsyncResult;

                System.Exception r_Error = null;
                PWID.Classes.QuaneVelLogDescriptor l_LogDesc = null;

                try
                {
                    // Entries are kept only while LogEvent has at least one handler. With none,
                    // nothing is stored and r_Result stays false, so the add completes with a null
                    // descriptor and no error.
                    if (m_LogEvent != null)
                    {
                        l_LogDesc = new PWID.Classes.QuaneVelLogDescriptor(param.Result1, param.Result2, param.Result3, param.Result4);

                        // Shares this lock with ActionLogClear and the Collection getter. If
                        // m_LogCol is null, lock throws ArgumentNullException, which the catch
                        // below turns into r_Error.
                        lock (m_LogCol)
                        {
                            m_LogCol.Add(l_LogDesc);
                        }

                        r_Result = true;
                    }
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }

                // Copying the delegate into a local means the null check and the call use the same
                // invocation list, even if a handler is removed in between.
                EventHandler<PWID.EventArgs.QuaneVelEventActionLogDescriptorArgs> l_Event1 = AddEventEvent;

                if (l_Event1 != null)
                {
                    l_Event1(this, new PWID.EventArgs.QuaneVelEventActionLogDescriptorArgs(param.InvokeId, r_Result, r_Error, l_LogDesc));
                }

                // LogEvent fires only after AddEvent, and only when the entry was stored. Its
                // sender is the IQuaneVelLog interface type rather than this object.
                if (r_Result == true)
                {
                    raise_LogEvent(typeof(PWID.Interfaces.IQuaneVelLog), new PWID.EventArgs.QuaneVelEventLogDescriptorArgs(l_LogDesc));
                }

                // Completion comes last, so a callback or EndAdd sees the outcome only after
                // AddEvent and LogEvent have run.
                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(l_LogDesc, false);
                }
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
                // A throwing AddEvent or LogEvent handler completes the add with its exception, so
                // EndAdd does not wait for ever.
                if ((l_AsyncResult != null) && !l_AsyncResult.IsCompleted)
                {
                    l_AsyncResult.SetAsCompleted(Ex, false);
                }
            }
        }

        /// <summary>
        /// The AsyncResult is typed on QuaneVelLogDescriptor because ActionLogAdd casts
        /// param.AsyncResult to exactly that type and EndAdd reads it with the same type argument.
        /// Changing one without the others makes the cast fail.
        /// </summary>
        public System.IAsyncResult BeginAdd(string invokeid, PWID.Interfaces.IQuaneVelDescriptor src, PWID.Interfaces.IQuaneVelDescriptor dest, PWID.Enumerations.QuaneVelEnumLogTyp typ, string desc, System.AsyncCallback callback, object state)
        {
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult4<PWID.Interfaces.IQuaneVelDescriptor, PWID.Interfaces.IQuaneVelDescriptor, PWID.Enumerations.QuaneVelEnumLogTyp, string>(new IxmeLix5.AsyncResult<PWID.Classes.QuaneVelLogDescriptor>(callback, state), invokeid, src, dest, typ, desc), ActionLogAdd);
        }

        public PWID.Classes.QuaneVelLogDescriptor EndAdd(System.IAsyncResult asyncResult)
        {
            // Yields the stored descriptor, or null when the log was inactive and nothing was
            // stored.
            return IxmeLix5.AsyncResultFactory.EndAction<PWID.Classes.QuaneVelLogDescriptor>(asyncResult);
        }
        #region ActionLogClear

        /// <summary>
        /// Worker for BeginClear. It empties m_LogCol whether or not LogEvent has handlers, and it
        /// raises ClearEvent on success and on failure alike.
        /// </summary>
        public void ActionLogClear(object state)
        {
            try
            {
                bool r_Result = false;
                IxmeLix5.ActionParameter param = (IxmeLix5.ActionParameter)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                try
                {
                    // Same lock as ActionLogAdd and Collection, so a clear cannot interleave with
                    // an add or a snapshot copy.
                    lock (m_LogCol)
                    {
                        m_LogCol.Clear();
                    }

                    r_Result = true;
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }
                // The args are built after the attempt: r_Result is true only if Clear returned
                // normally, and r_Error holds whatever it threw.
                PWID.EventArgs.QuaneVelEventActionBaseArgs e1 = new PWID.EventArgs.QuaneVelEventActionBaseArgs(param.InvokeId, r_Result, r_Error);

                EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> l_Event = ClearEventEvent;
                if (l_Event != null)
                {
                    l_Event(this, e1);
                }
                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }

        public System.IAsyncResult BeginClear(string invokeid, System.AsyncCallback callback, object state)
        {
            // The invoke id given here is echoed back in ClearEvent's args so handlers can match
            // the event to this call.
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameter(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid), ActionLogClear);
        }

        public bool EndClear(System.IAsyncResult asyncResult)
        {
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion
        #endregion Action

        #region member

        /// <summary>
        /// Returns a snapshot of the log rather than a live view, so callers can enumerate it
        /// without holding the lock.
        /// </summary>
        public ReadOnlyCollection<PWID.Classes.QuaneVelLogDescriptor> Collection
        {
            get
            {
                List<PWID.Classes.QuaneVelLogDescriptor> l_List = null;

                if (m_LogCol != null)
                {
                    lock (m_LogCol)
                    {
                        // The copy is taken under the lock, so concurrent adds or clears cannot
                        // change it mid-copy. Entries added afterwards do not appear in the
                        // returned list.
                        l_List = new List<PWID.Classes.QuaneVelLogDescriptor>(m_LogCol);
                    }
                }
                else
                {
                    // A missing collection gives an empty read-only list, never null.
                    l_List = new List<PWID.Classes.QuaneVelLogDescriptor>();
                }

                return l_List.AsReadOnly();
            }
        }

        public bool LogActive
        {
            // True exactly when LogEvent has at least one handler, which is also the condition
            // ActionLogAdd checks before storing an entry.
            get { return (m_LogEvent != null); }
        }

        /// <summary>
        /// The accessors track the handler count. The first handler added and the last one removed
        /// switch PWDebug's debug state and announce the change through LogActiveEvent.
        /// </summary>
        public event EventHandler<PWID.EventArgs.QuaneVelEventLogDescriptorArgs> LogEvent
        {
            add
            {
                // Captured before Combine, because afterwards m_LogEvent is no longer null and the
                // first registration could not be told apart.
                bool l_FirstRegister = (m_LogEvent == null);

                m_LogEvent = (EventHandler<PWID.EventArgs.QuaneVelEventLogDescriptorArgs>)System.Delegate.Combine(m_LogEvent, value);

                if (l_FirstRegister == true)
                {
                    // Turns debug output on when logging starts, so entries are produced only
                    // while someone is listening.
                    IxmeLix5.PWDebug.SetDebugActiveState(true);

                    // LogActiveEvent carries empty base args; handlers read LogActive to learn
                    // whether logging just started or stopped.
                    var hand = LogActiveEventEvent;

                    if (hand != null)
                    {
                        hand(this, new PWID.EventArgs.QuaneVelEventBaseArgs());
                    }
                }
            }
            remove
            {
                m_LogEvent = (EventHandler<PWID.EventArgs.QuaneVelEventLogDescriptorArgs>)System.Delegate.Remove(m_LogEvent, value);

                // Delegate.Remove on a null list also returns null, so removing a handler when
                // none is registered again turns debug off and raises LogActiveEvent.
                if (m_LogEvent == null)
                {
                    IxmeLix5.PWDebug.SetDebugActiveState(false);

                    var hand = LogActiveEventEvent;

                    if (hand != null)
                    {
                        hand(this, new PWID.EventArgs.QuaneVelEventBaseArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the LogEvent handlers with whatever sender the caller passes; ActionLogAdd
        /// passes the IQuaneVelLog type object.
        /// </summary>
        private void raise_LogEvent(object sender, PWID.EventArgs.QuaneVelEventLogDescriptorArgs e)
        {
            if (m_LogEvent != null)
            {
                m_LogEvent(sender, e);
            }
        }

        #region LogActiveEvent
        /// <summary>
        /// Raised by the LogEvent accessors only when the log switches between having handlers and
        /// having none, not on every add or remove.
        /// </summary>
        public event EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> LogActiveEvent { add { LogActiveEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>)System.Delegate.Combine(LogActiveEventEvent, value); } remove { LogActiveEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>)System.Delegate.Remove(LogActiveEventEvent, value); } }
        #endregion
        #endregion member
        #endregion Logger
        #region Catalogue

        #region Getter --> Setter

        #region PWID.Interfaces.IQuaneVelKernel

        #region Property Action
        /// <summary>
        /// Returns this object viewed as IQuaneVelAction. The as-cast yields null instead of
        /// throwing if the interface is not implemented.
        /// </summary>
        public PWID.Interfaces.IQuaneVelAction Action
        {
            // Returns this itself, so the value is never null; the conversion to IQuaneVelAction
            // is checked when compiling, not at run time.
            get
            {
                return this;
            }
        }
        #endregion Property Action
        #endregion PWID.Interfaces.IQuaneVelKernel

        #region PWID.Interfaces.IQuaneVelKernel2

        #region Method BeginRegisterType

        /// <summary>
        /// Worker for BeginRegisterType. It registers the type with each device in m_DOCol one
        /// after another through the devices' own Begin/End pair, and it raises no event.
        /// </summary>
        private void ActionRegisterType(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                bool r_Result = false;
                IxmeLix5.ActionParameterResult1<System.Type> param = (IxmeLix5.ActionParameterResult1<System.Type>)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                try
                {
                    // With an empty m_DOCol the loop does nothing, and the action completes with
                    // false and no error.
                    foreach (PWID.Interfaces.IQuaneVelDevice l_DO in m_DOCol)
                    {
                        // A device that does not implement IQuaneVelDeviceInt throws here. The
                        // error completes the whole action, and the remaining devices are not
                        // visited.
                        PWID.Intern.Interfaces.IQuaneVelDeviceInt l_DOInt = (PWID.Intern.Interfaces.IQuaneVelDeviceInt)l_DO;
                        // The device call gets no callback or state, because EndRegisterType is
                        // called right after Begin in the next line.
                        System.IAsyncResult l_AsyncResultDO = l_DOInt.BeginRegisterType(param.Result1, null, null);

                        // Success is sticky: any device returning true sets r_Result, and later
                        // failures do not reset it. For three devices returning false, true,
                        // false, the result is true. A null IAsyncResult from a device counts as
                        // no success.
                        if ((l_AsyncResultDO != null) && (l_DOInt.EndRegisterType(l_AsyncResultDO) == true))
                        {
                            r_Result = true;
                        }
                    }
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }
                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }

        public System.IAsyncResult BeginRegisterType(System.Type type, System.AsyncCallback callback, object state)
        {
            // No invoke id is passed here, so the parameter carries an empty string.
            return IxmeLix5.AsyncResultFactory.StartAction(new ActionParameterResult1<System.Type>(new IxmeLix5.AsyncResult<bool>(callback, state), "", type), ActionRegisterType);
        }

        public bool EndRegisterType(System.IAsyncResult asyncResult)
        {
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion Method BeginRegisterType

        #endregion PWID.Interfaces.IQuaneVelKernel2


        #endregion Getter --> Setter

        #region Action

        #region Action SetSelectedCatalogueNode
        /// <summary>
        /// Worker for BeginSetSelectedCatalogueNode. It stores the node as the current catalogue
        /// selection, raises SetSelectedCatalogueNodeEvent, then completes the action.
        /// </summary>
        private void ActionSetSelectedCatalogueNode(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                bool r_Result = false;
                IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelCatalogueNode> param = (IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelCatalogueNode>)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                try
                {
                    // Any node is accepted, including null, which clears the selection. No check
                    // is made against the previous value, so setting the same node again still
                    // raises the event.
                    m_SelectedCatalogueNode = param.Result1;

                    r_Result = true;
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }

                var l_Class = this;
                // The field is assigned before the handlers run, so a handler that reads the
                // selection sees the new node.
                var hand = SetSelectedCatalogueNodeEventEvent;

                if (hand != null)
                {
                    hand(l_Class, new PWID.EventArgs.QuaneVelEventActionCatalogueNodeArgs(param.InvokeId, r_Result, r_Error, param.Result1));
                }

                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }

        public System.IAsyncResult BeginSetSelectedCatalogueNode(string invokeid, PWID.Interfaces.IQuaneVelCatalogueNode node, System.AsyncCallback callback, object state)
        {
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelCatalogueNode>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, node), ActionSetSelectedCatalogueNode);
        }

        public bool EndSetSelectedCatalogueNode(System.IAsyncResult asyncResult)
        {
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion Action SetSelectedCatalogueNode

        #region Action SetSelectedClipboardNode
        /// <summary>
        /// Worker for BeginSetSelectedClipboardNode. It follows the same store, event and complete
        /// order as the catalogue selection, but keeps the node in a local for the event args.
        /// </summary>
        private void ActionSetSelectedClipboardNode(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                bool r_Result = false;
                IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelClipboardNode> param = (IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelClipboardNode>)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                PWID.Interfaces.IQuaneVelClipboardNode l_Node = null;
                try
                {
                    // l_Node starts null and is assigned here, so the event args carry null if
                    // reading the parameter had failed.
                    l_Node = param.Result1;
                    m_SelectedClipboardNode = l_Node;
                    r_Result = true;
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }

                var l_Class = this;
                var hand = SetSelectedClipboardNodeEventEvent;

                if (hand != null)
                {
                    hand(l_Class, new PWID.EventArgs.QuaneVelEventActionClipboardNodeArgs(param.InvokeId, r_Result, r_Error, l_Node));
                }

                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }

        public System.IAsyncResult BeginSetSelectedClipboardNode(string invokeid, PWID.Interfaces.IQuaneVelClipboardNode node, System.AsyncCallback callback, object state)
        {
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelClipboardNode>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, node), ActionSetSelectedClipboardNode);
        }

        public bool EndSetSelectedClipboardNode(System.IAsyncResult asyncResult)
        {
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion Action SetSelectedClipboardNode

        #region Action SetSelectedUpdateManagerCatalogueNode
        /// <summary>
        /// Worker for BeginSetSelectedUpdateManagerCatalogueNode. It writes
        /// m_SelectedUpdateManagerCatalogueNode, which is separate from m_SelectedCatalogueNode, so
        /// the two catalogue selections change independently.
        /// </summary>
        private void ActionSetSelectedUpdateManagerCatalogueNode(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                bool r_Result = false;
                IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelCatalogueNode> param = (IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelCatalogueNode>)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                try
                {
                    m_SelectedUpdateManagerCatalogueNode = param.Result1;

                    r_Result = true;
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }

                var l_Class = this;
                var hand = SetSelectedUpdateManagerCatalogueNodeEventEvent;

                if (hand != null)
                {
                    // Uses the same catalogue-node args type as SetSelectedCatalogueNodeEvent, but
                    // it is raised on this action's own event.
                    hand(l_Class, new PWID.EventArgs.QuaneVelEventActionCatalogueNodeArgs(param.InvokeId, r_Result, r_Error, param.Result1));
                }

                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }

        public System.IAsyncResult BeginSetSelectedUpdateManagerCatalogueNode(string invokeid, PWID.Interfaces.IQuaneVelCatalogueNode node, System.AsyncCallback callback, object state)
        {
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelCatalogueNode>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, node), ActionSetSelectedUpdateManagerCatalogueNode);
        }

        public bool EndSetSelectedUpdateManagerCatalogueNode(System.IAsyncResult asyncResult)
        {
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
        }

        #region SetSelectedUpdateManagerCatalogueNodeEvent
        /// <summary>
        /// Raised after each update-manager catalogue selection attempt, with the invoke id,
        /// success flag, any error and the requested node.
        /// </summary>
        public event EventHandler<PWID.EventArgs.QuaneVelEventActionCatalogueNodeArgs> SetSelectedUpdateManagerCatalogueNodeEvent { add { SetSelectedUpdateManagerCatalogueNodeEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventActionCatalogueNodeArgs>)System.Delegate.Combine(SetSelectedUpdateManagerCatalogueNodeEventEvent, value); } remove { SetSelectedUpdateManagerCatalogueNodeEventEvent = (EventHandler<PWID.EventArgs.QuaneVelEventActionCatalogueNodeArgs>)System.Delegate.Remove(SetSelectedUpdateManagerCatalogueNodeEventEvent, value); } }
        #endregion
        #endregion Action SetSelectedUpdateManagerCatalogueNode

        #region Action SetSelectedPlantNode
        /// <summary>
        /// Worker for setting the plant selection. It stores the node in m_SelectedPlantNode,
        /// raises SetSelectedPlantNodeEvent with plant-node args, then completes the bool result.
        /// </summary>
        private void ActionSetSelectedPlantNode(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                bool r_Result = false;
                IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelPlantNode> param = (IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelPlantNode>)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                try
                {
                    // Null is stored as given, and it leaves no plant node selected.
                    m_SelectedPlantNode = param.Result1;

                    r_Result = true;
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }

                var l_Class = this;
                var hand = SetSelectedPlantNodeEventEvent;

                if (hand != null)
                {
                    hand(l_Class, new PWID.EventArgs.QuaneVelEventActionPlantNodeArgs(param.InvokeId, r_Result, r_Error, param.Result1));
                }

                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }

        public System.IAsyncResult BeginSetSelectedPlantNode(string invokeid, PWID.Interfaces.IQuaneVelPlantNode node, System.AsyncCallback callback, object state)
        {
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelPlantNode>(new IxmeLix5.AsyncResult<bool>(callback, state), invokeid, node), ActionSetSelectedPlantNode);
        }

        public bool EndSetSelectedPlantNode(System.IAsyncResult asyncResult)
        {
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion Action SetSelectedPlantNode

        #region Action SetSelectedProjectNode
        /// <summary>
        /// Worker for setting the project selection. It stores the node in m_SelectedProjectNode,
        /// raises SetSelectedProjectNodeEvent with project-node args, and completes the bool result
        /// or the error.
        /// </summary>
        private void ActionSetSelectedProjectNode(object state)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                bool r_Result = false;
                IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelProjectNode> param = (IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelProjectNode>)state;
                IxmeLix5.AsyncResult<bool> l_AsyncResult = (IxmeLix5.AsyncResult<bool>)param.AsyncResult;
                System.Exception r_Error = null;
                try
                {
                    m_SelectedProjectNode = param.Result1;

                    r_Result = true;
                }
                catch (System.Exception Ex)
                {
                    r_Error = Ex;
                }

                var l_Class = this;
                var hand = SetSelectedProjectNodeEventEvent;

                if (hand != null)
                {
                    // The args carry param.Result1, the node that was requested, so the handler
                    // gets it even when r_Result is false.
                    hand(l_Class, new PWID.EventArgs.QuaneVelEventActionProjectNodeArgs(param.InvokeId, r_Result, r_Error, param.Result1));
                }

                if (r_Error != null)
                {
                    l_AsyncResult.SetAsCompleted(r_Error, false);
                }
                else
                {
                    l_AsyncResult.SetAsCompleted(r_Result, false);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception Ex)
            {
                IxmeLix5.PWDebug.ShowException(Ex);
            }
        }
        #endregion Action SetSelectedProjectNode


        #endregion Action

        #endregion  1 Catalogue
    }
}
