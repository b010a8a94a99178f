/*
 * Presents a progress display as an IQuaneVelWindow so the host can drive it through the
 * interface's Begin/End pairs. Each Begin method packs its arguments with a new AsyncResult into
 * an action parameter and hands it, with the matching Action method, to
 * AsyncResultFactory.StartAction. The Action method does the work, raises the related events and
 * then completes the AsyncResult, which the End method collects through AsyncResultFactory.
 * Progress calls write the status text into the state machine's current state and the value into
 * the UI wrapper, Show runs the window-loaded callback through the GUI-thread invoker, and Unload
 * lets subscribers veto closing. The caption set through BeginSetCaption is what Caption returns
 * afterwards.
 */
using System;
using IxmeLix5;
using PWID.Interfaces;
using PWID.Classes;
using PWID.EventArgs;
using PWID.Enumerations;
using PWDCWPF.Classes.General;
using PWDCWPF.Classes.States;
using PWDCWPF.Interfaces;

namespace PWDCWPF.Classes
{
    class clsQuaneVelProgressWindow : clsPWBase, IQuaneVelWindow
    {
        private IQuaneVelGUIThreadInvoker m_GuiThreadInvoker;
        private IQuaneVelDescriptor m_Source;
        private clsStateMachine m_StateMachine;
        private IDCUiWrapper m_UIWrapper;
        /// <summary>
        /// Optional: ActionShow invokes it only when it is not null, and then through
        /// m_GuiThreadInvoker with this window in the event args.
        /// </summary>
        private EventHandler<QuaneVelEventWindowArgs> m_WindowloadedCallback;
        private string m_InvokeId = "";
        private string m_Title = "";

        #region Constructor
        /// <summary>
        /// Only stores its arguments; no callback or event runs until BeginShow is called.
        /// </summary>
        public clsQuaneVelProgressWindow(IDCUiWrapper uiwrapper, clsStateMachine statemachine, IQuaneVelGUIThreadInvoker guithreadinvoker, string invokeid, IQuaneVelDescriptor source, string title, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback)
        {
            m_UIWrapper = uiwrapper;
            m_StateMachine = statemachine;
            m_InvokeId = invokeid;
            m_Source = source;
            m_Title = title;
            m_WindowloadedCallback = windowloadedcallback;
            m_GuiThreadInvoker = guithreadinvoker;
        }
        #endregion

        #region IQuaneVelWindow Members

        public string Caption
        {
            get { return m_Title; }
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEvent;

        /// <summary>
        /// Sets the caption, raises SetCaptionEvent, then completes the async result; a handler
        /// that throws is only reported, so the caller's End call is still answered.
        /// </summary>
        private void ActionSetCaption(object state)
        {
            try
            {
                PWDebug.TraceIn();
                bool bret = false;
                ActionParameterResult1<string> param = (ActionParameterResult1<string>)state;
                AsyncResult<bool> async = (AsyncResult<bool>)param.AsyncResult;
                Exception exception = null;

                try
                {
                    m_Title = param.Result1;

                    bret = true;
                }
                catch (Exception e)
                {
                    exception = e;
                }

                try
                {
                    if (SetCaptionEvent != null)
                        SetCaptionEvent(this, new QuaneVelEventActionBaseArgs(param.InvokeId, bret, exception));
                }
                catch (Exception e)
                {
                    PWDebug.ShowException(e);
                }

                if (exception != null)
                    async.SetAsCompleted(exception, false);
                else
                    async.SetAsCompleted(bret, false);

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state)
        {
            // The caption travels as Result1 of the parameter, which ActionSetCaption copies into
            // m_Title. EndSetCaption returns the bool completion value, which is true unless that
            // assignment threw.
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), invokeid, caption), ActionSetCaption);
        }

        public bool EndSetCaption(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        private void ActionProgress(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult2<float, string> param = (ActionParameterResult2<float, string>)state;
                AsyncResultNoResult async = (AsyncResultNoResult)param.AsyncResult;
                Exception exception = null;

                try
                {
                    // When the current state does not implement IDCState, neither the text nor the
                    // progress value is applied, yet the call still completes without an error.
                    IDCState state1 = m_StateMachine.CurrentState as IDCState;
                    if (state1 != null)
                    {
                        state1.StateText = param.Result2;
                        // The float is passed on as given; no range check happens here.
                        m_UIWrapper.SetProgress(param.Result1);
                    }
                }
                catch (Exception e)
                {
                    exception = e;
                }

                // Called with a null exception on success, so this one call completes both the
                // failure and success paths; there is no result value, matching EndProgress
                // returning void.
                async.SetAsCompleted(exception, false);

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginProgress(float progress, string statetext, AsyncCallback callback, object state)
        {
            // Progress calls carry an empty invoke id because ActionProgress raises no event that
            // would use it.
            return AsyncResultFactory.StartAction(new ActionParameterResult2<float, string>(new AsyncResultNoResult(callback, state), "", progress, statetext), ActionProgress);
        }

        public void EndProgress(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        public event EventHandler<QuaneVelEventActionBaseArgs> ShowEvent;

        public event EventHandler<QuaneVelEventBaseArgs> LoadedEvent;

        private void ActionShow(object state)
        {
            try
            {
                PWDebug.TraceIn();
                bool bret = false;
                ActionParameter param = (ActionParameter)state;
                AsyncResult<bool> async = (AsyncResult<bool>)param.AsyncResult;
                Exception exception = null;

                try
                {
                    bret = true;

                    // The callback gets a QuaneVelEventWindowArgs carrying this window, so
                    // receivers get the window object itself. An exception from the invoke ends up
                    // in the async result rather than in the events' success flag alone.
                    if (m_WindowloadedCallback != null)
                        m_GuiThreadInvoker.Invoke(m_WindowloadedCallback, this, new PWID.EventArgs.QuaneVelEventWindowArgs(param.InvokeId, this));
                }
                catch (Exception e)
                {
                    exception = e;
                }

                // ShowEvent and LoadedEvent receive the same args object, so both see the same
                // success flag and exception.
                QuaneVelEventActionBaseArgs eventargs = new QuaneVelEventActionBaseArgs(param.InvokeId, bret, exception);

                // Exceptions from these handlers are only reported and do not change the result
                // already decided above.
                try
                {
                    var tmpevent = ShowEvent;
                    if (tmpevent != null)
                        tmpevent(this, eventargs);

                    var tmpevent2 = LoadedEvent;
                    if (tmpevent2 != null)
                        tmpevent2(this, eventargs);
                }
                catch (Exception e)
                {
                    PWDebug.ShowException(e);
                }

                if (exception != null)
                    async.SetAsCompleted(exception, false);
                else
                    async.SetAsCompleted(bret, false);

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginShow(string invokeid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionShow);
        }

        public bool EndShow(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion

        #region IQuaneVelDescriptor Members

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }
        #endregion

        #region IQuaneVelWindow Members

        public QuaneVelEnumWindowTyp WindowTyp
        {
            // The host is told the window is modeless; UiTyp and UiTypInfo report no specific
            // user-interface type.
            get { return QuaneVelEnumWindowTyp.ModalityLess; }
        }

        public QuaneVelEnumUserinterfaceType UiTyp
        {
            get { return QuaneVelEnumUserinterfaceType.Unknown; }
        }

        public string UiTypInfo
        {
            get { return ""; }
        }

        public event EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEvent;
        public event EventHandler<QuaneVelEventActionBaseArgs> UnloadEvent;

        private void ActionUnload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                bool bret = false;
                ActionParameter param = (ActionParameter)state;
                AsyncResult<bool> async = (AsyncResult<bool>)param.AsyncResult;
                Exception exception = null;

                try
                {
                    bret = true;

                    // With no subscribers the unload is allowed and bret stays true. With
                    // subscribers, the Cancel value left on the shared args after all handlers
                    // have run decides the result, so a later handler can override an earlier one.
                    var tmpevent = UnloadValidEvent;
                    if (tmpevent != null)
                    {
                        QuaneVelEventCancelBaseArgs canceleventargs = new QuaneVelEventCancelBaseArgs(param.InvokeId);
                        tmpevent(this, canceleventargs);
                        bret = !canceleventargs.Cancel;
                    }

                }
                catch (Exception e)
                {
                    exception = e;
                }

                try
                {
                    // UnloadEvent is raised even when the unload was vetoed, carrying the false
                    // flag, so listeners can tell a refused unload from an accepted one.
                    if (UnloadEvent != null)
                        UnloadEvent(this, new QuaneVelEventActionBaseArgs(param.InvokeId, bret, exception));
                }
                catch (Exception e)
                {
                    PWDebug.ShowException(e);
                }

                // EndUnload therefore yields true when unloading may proceed and false when it was
                // cancelled, while an exception from a veto handler is handed to the async result
                // instead.
                if (exception != null)
                    async.SetAsCompleted(exception, false);
                else
                    async.SetAsCompleted(bret, false);

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginUnload(string invokeid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionUnload);
        }

        public bool EndUnload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion
    }
}
