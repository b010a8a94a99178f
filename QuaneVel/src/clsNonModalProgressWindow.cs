/*
 * Drives a non-modal progress display through the window interface by forwarding progress and
 * state text to the current application's SetNonModalProgress, keyed by the source descriptor.
 * Unloading drops the window from the global window list and resets that progress to 0 and empty
 * text. Each operation is a Begin/Action/End triple: Begin packs the arguments and a new
 * AsyncResult<bool> for AsyncResultFactory.StartAction. The Action method unpacks them, raises its
 * event where it has one and completes the AsyncResult with a bool or an exception, and End reads
 * the outcome through EndActionBool. Event subscriptions live in private delegate fields changed
 * by a compare-and-swap loop.
 */
using System;
using System.Runtime.CompilerServices;
using IxmeLix5;
using PWID.Interfaces;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Enumerations;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace QuaneVel
{
    public class clsNonModalProgressWindow : clsPWBase, IQuaneVelWindow
    {
        private IAsyncResult m_CreateProcessAysncResult;
        /// <summary>
        /// Descriptor given to the constructor; it keys the SetNonModalProgress calls here, is
        /// returned by Source and is set to null by Dispose.
        /// </summary>
        private IQuaneVelDescriptor m_Source;

        /// <summary>
        /// Last progress value and state text that ActionProgress stores before forwarding them;
        /// the progress value is not range-checked.
        /// </summary>
        private float m_Progress;

        private string m_State;

        private bool m_DestroyProgress;

        private string m_Caption;
        string IQuaneVelWindow.Caption
        {
            get { return ""; }
        }

        /// <summary>
        /// Backing delegate for SetCaptionEvent, which ActionSetCaption reads directly; it is null
        /// until the first handler is added.
        /// </summary>
        private EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent;

        #region "Loaded Event"
        private EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent;

        /// <summary>
        /// Raises LoadedEvent with empty base args; the constructor calls it as its last step.
        /// </summary>
        private void OnLoaded()
        {
            if (LoadedEventEvent != null)
            {
                LoadedEventEvent(this, new QuaneVelEventBaseArgs());
            }
        }
        #endregion

        /// <summary>
        /// Runs with the ActionParameterResult1&lt;string&gt; that BeginSetCaption builds. It tells
        /// SetCaptionEvent listeners the invoke id, result and exception, then completes the
        /// AsyncResult&lt;bool&gt; with the exception if there is one and with the bool otherwise.
        /// A throwing listener is reported through PWDebug, and completion still happens. If state
        /// is of another type, the as-cast yields null and the next line throws. The outer catch
        /// then reports it, and the AsyncResult is left uncompleted.
        /// </summary>
        private void ActionSetCaption(object state)
        {
            try
            {
                PWDebug.TraceIn();
                bool r = false;
                ActionParameterResult1<string> para = state as ActionParameterResult1<string>;
                AsyncResult<bool> ar = para.AsyncResult as AsyncResult<bool>;
                Exception ex = null;
                ex = new NotImplementedException();


                // Listeners run before SetAsCompleted, so they see the outcome before the
                // AsyncResult is marked complete.
                if (SetCaptionEventEvent != null)
                {
                    try
                    {
                        SetCaptionEventEvent(this, new QuaneVelEventActionBaseArgs(para.InvokeId, r, ex));
                    }
                    catch (Exception exh)
                    {
                        PWDebug.ShowException(exh);
                    }
                }

                if ((ex == null))
                {
                    // The second argument false marks the operation as not completed
                    // synchronously.
                    ar.SetAsCompleted(r, false);
                }
                else
                {
                    ar.SetAsCompleted(ex, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
                ;
            }
        }

        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelWindow.SetCaptionEvent
        {
            // Lock-free add: the loop snapshots the field and builds the combined delegate.
            // CompareExchange stores it only if the field still holds the snapshot; otherwise the
            // returned current value becomes the new snapshot and the loop retries. Example: two
            // threads adding A and B both snapshot null. B's swap wins, so A's CompareExchange
            // returns B, and A retries and stores B+A.
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent2;
                EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent3;
                SetCaptionEventEvent2 = this.SetCaptionEventEvent;
                do
                {
                    SetCaptionEventEvent3 = SetCaptionEventEvent2;
                    EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent4 = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Combine(SetCaptionEventEvent3, value);
                    SetCaptionEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.SetCaptionEventEvent, SetCaptionEventEvent4, SetCaptionEventEvent3);
                }
                while (SetCaptionEventEvent2 != SetCaptionEventEvent3);
            }
            // Same loop with Delegate.Remove, which drops the last occurrence of the handler.
            // Removing a handler that is not in the list leaves the list unchanged, and removing
            // the only handler sets the field to null.
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent2;
                EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent3;
                SetCaptionEventEvent2 = this.SetCaptionEventEvent;
                do
                {
                    SetCaptionEventEvent3 = SetCaptionEventEvent2;
                    EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEventEvent4 = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Remove(SetCaptionEventEvent3, value);
                    SetCaptionEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.SetCaptionEventEvent, SetCaptionEventEvent4, SetCaptionEventEvent3);
                }
                while (SetCaptionEventEvent2 != SetCaptionEventEvent3);
            }
        }

        /// <summary>
        /// Bundles the new AsyncResult&lt;bool&gt;, which carries the caller's callback and state,
        /// with the invoke id and the caption; the returned handle is what EndSetCaption expects.
        /// </summary>
        IAsyncResult IQuaneVelWindow.BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), invokeid, caption), ActionSetCaption);
        }

        /// <summary>
        /// Pass only a handle from BeginSetCaption, because its AsyncResult&lt;bool&gt; is the one
        /// ActionSetCaption completes.
        /// </summary>
        bool IQuaneVelWindow.EndSetCaption(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Backing delegate for ShowEvent, raised by ActionShow.
        /// </summary>
        private EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent;

        /// <summary>
        /// Same flow as ActionSetCaption, but the state is a plain ActionParameter carrying only
        /// the invoke id and the AsyncResult&lt;bool&gt;.
        /// </summary>
        private void ActionShow(object state)
        {
            try
            {
                PWDebug.TraceIn();
                bool r = false;
                ActionParameter para = state as ActionParameter;
                AsyncResult<bool> ar = para.AsyncResult as AsyncResult<bool>;
                Exception ex = null;



                ex = new NotImplementedException();


                if (ShowEventEvent != null)
                {
                    try
                    {
                        ShowEventEvent(this, new QuaneVelEventActionBaseArgs(para.InvokeId, r, ex));
                    }
                    catch (Exception exh)
                    {
                        PWDebug.ShowException(exh);
                    }
                }

                if ((ex == null))
                {
                    ar.SetAsCompleted(r, false);
                }
                else
                {
                    ar.SetAsCompleted(ex, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
                ;
            }
        }

        /// <summary>
        /// Show carries no payload, so only the invoke id is packed with the
        /// AsyncResult&lt;bool&gt;.
        /// </summary>
        IAsyncResult IQuaneVelWindow.BeginShow(string invokeid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionShow);
        }

        bool IQuaneVelWindow.EndShow(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #region "Unload Event"
        /// <summary>
        /// UnloadEvent reports the outcome of an unload; UnloadValidEvent is asked first and can
        /// veto it.
        /// </summary>
        private EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent;

        private EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent;

        /// <summary>
        /// Queued by ActionUnload through the GUI-thread invoker. A disposed window is left alone.
        /// Otherwise the window leaves the global window list and, when an application is current,
        /// its progress for m_Source is reset to 0 with empty text. Errors are reported through
        /// PWDebug and never reach the unload caller.
        /// </summary>
        private void DoUnload()
        {
            try
            {
                PWDebug.TraceIn();
                if (!this.IsDisposed)
                {
                    modGlobalVariables.PWPO.RemoveWindow(this);
                    if (clsQuaneVelApplication.CurrentQuaneVelApplication != null)
                    {
                        clsQuaneVelApplication.CurrentQuaneVelApplication.SetNonModalProgress(m_Source, 0, "");
                    }
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Validates, then unloads, then reports. UnloadValidEvent listeners may veto, and a
        /// throwing listener counts as a veto carrying its exception. DoUnload is queued only when
        /// nothing vetoed, UnloadEvent listeners get the result and exception, and the
        /// AsyncResult&lt;bool&gt; completes with one of them. Example: a listener sets Cancel, so
        /// DoUnload is not queued. UnloadEvent then gets (id, false, QuaneVelExceptionValidCancel),
        /// and the AsyncResult completes with that exception.
        /// </summary>
        private void ActionUnload(object state)
        {
            bool unloaddone;
            ActionParameter para;
            AsyncResult<bool> ar;
            Exception ex;
            bool cancel = default;
            try
            {
                PWDebug.TraceIn();
                unloaddone = false;
                para = state as ActionParameter;
                ar = para.AsyncResult as AsyncResult<bool>;
                ex = null;
                // Every listener gets the same args object in turn, so a later listener sees and
                // can overwrite an earlier one's Cancel; only the final value counts.
                QuaneVelEventCancelBaseArgs cancela = new QuaneVelEventCancelBaseArgs(para.InvokeId);
                if (UnloadValidEventEvent != null)
                {
                    try
                    {
                        // When a listener throws, the listeners after it in the invocation list do
                        // not run.
                        UnloadValidEventEvent(this, cancela);
                    }
                    catch (Exception exv)
                    {
                        cancel = true;
                        ex = exv;
                    }
                }

                // A veto turns into a QuaneVelExceptionValidCancel, so EndUnload gets an exception
                // rather than false.
                if (cancela.Cancel)
                {
                    cancel = true;
                    ex = new QuaneVelExceptionValidCancel();
                }
                if (!cancel)
                {
                    try
                    {
                        ((IQuaneVelGUIThreadInvoker)modGlobalVariables.PWPO).BeginInvoke(new InvokeDelegate(DoUnload));
                        // unloaddone only records that BeginInvoke returned without throwing, not
                        // that DoUnload has run. A BeginInvoke failure leaves it false and becomes
                        // the completion exception.
                        unloaddone = true;
                    }
                    catch (Exception e)
                    {
                        ex = e;
                    }
                }

                // Fired whether or not the unload went ahead, so listeners also learn of vetoes
                // and failures.
                if (UnloadEventEvent != null)
                {
                    try
                    {
                        UnloadEventEvent(this, new QuaneVelEventActionBaseArgs(para.InvokeId, unloaddone, ex));
                    }
                    catch (Exception exh)
                    {
                        PWDebug.ShowException(exh);
                    }
                }



                if ((ex == null))
                {
                    ar.SetAsCompleted(unloaddone, false);
                }
                else
                {
                    ar.SetAsCompleted(ex, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                PWDebug.ShowException(exc);
                ;
            }
        }

        /// <summary>
        /// Unload takes no payload; the parameter holds the invoke id and the
        /// AsyncResult&lt;bool&gt; that ActionUnload completes.
        /// </summary>
        IAsyncResult IQuaneVelWindow.BeginUnload(string invokeid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionUnload);
        }

        bool IQuaneVelWindow.EndUnload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion

        /// <summary>
        /// Same compare-and-swap add and remove loops as SetCaptionEvent, here for LoadedEvent.
        /// </summary>
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelWindow.LoadedEvent
        {
            add
            {
                EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent2;
                EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent3;
                LoadedEventEvent2 = this.LoadedEventEvent;
                do
                {
                    LoadedEventEvent3 = LoadedEventEvent2;
                    EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent4 = (EventHandler<QuaneVelEventBaseArgs>)System.Delegate.Combine(LoadedEventEvent3, value);
                    LoadedEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.LoadedEventEvent, LoadedEventEvent4, LoadedEventEvent3);
                }
                while (LoadedEventEvent2 != LoadedEventEvent3);
            }
            remove
            {
                EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent2;
                EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent3;
                LoadedEventEvent2 = this.LoadedEventEvent;
                do
                {
                    LoadedEventEvent3 = LoadedEventEvent2;
                    EventHandler<QuaneVelEventBaseArgs> LoadedEventEvent4 = (EventHandler<QuaneVelEventBaseArgs>)System.Delegate.Remove(LoadedEventEvent3, value);
                    LoadedEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.LoadedEventEvent, LoadedEventEvent4, LoadedEventEvent3);
                }
                while (LoadedEventEvent2 != LoadedEventEvent3);
            }
        }

        /// <summary>
        /// Same compare-and-swap loops, for ShowEvent.
        /// </summary>
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelWindow.ShowEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent2;
                EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent3;
                ShowEventEvent2 = this.ShowEventEvent;
                do
                {
                    ShowEventEvent3 = ShowEventEvent2;
                    EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent4 = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Combine(ShowEventEvent3, value);
                    ShowEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.ShowEventEvent, ShowEventEvent4, ShowEventEvent3);
                }
                while (ShowEventEvent2 != ShowEventEvent3);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent2;
                EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent3;
                ShowEventEvent2 = this.ShowEventEvent;
                do
                {
                    ShowEventEvent3 = ShowEventEvent2;
                    EventHandler<QuaneVelEventActionBaseArgs> ShowEventEvent4 = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Remove(ShowEventEvent3, value);
                    ShowEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.ShowEventEvent, ShowEventEvent4, ShowEventEvent3);
                }
                while (ShowEventEvent2 != ShowEventEvent3);
            }
        }

        /// <summary>
        /// The constructor's descriptor, or null once Dispose has run.
        /// </summary>
        IQuaneVelDescriptor IQuaneVelWindow.Source
        {
            get
            {
                return m_Source;
            }
        }

        QuaneVelEnumUserinterfaceType IQuaneVelWindow.UiTyp
        {
            get
            {
                return QuaneVelEnumUserinterfaceType.NonModalProgress;
            }
        }

        string IQuaneVelWindow.UiTypInfo
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Same compare-and-swap loops, for UnloadEvent.
        /// </summary>
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelWindow.UnloadEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent2;
                EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent3;
                UnloadEventEvent2 = this.UnloadEventEvent;
                do
                {
                    UnloadEventEvent3 = UnloadEventEvent2;
                    EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent4 = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Combine(UnloadEventEvent3, value);
                    UnloadEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.UnloadEventEvent, UnloadEventEvent4, UnloadEventEvent3);
                }
                while (UnloadEventEvent2 != UnloadEventEvent3);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent2;
                EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent3;
                UnloadEventEvent2 = this.UnloadEventEvent;
                do
                {
                    UnloadEventEvent3 = UnloadEventEvent2;
                    EventHandler<QuaneVelEventActionBaseArgs> UnloadEventEvent4 = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Remove(UnloadEventEvent3, value);
                    UnloadEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.UnloadEventEvent, UnloadEventEvent4, UnloadEventEvent3);
                }
                while (UnloadEventEvent2 != UnloadEventEvent3);
            }
        }

        /// <summary>
        /// Same compare-and-swap loops, for the veto event UnloadValidEvent.
        /// </summary>
        event EventHandler<QuaneVelEventCancelBaseArgs> IQuaneVelWindow.UnloadValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent2;
                EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent3;
                UnloadValidEventEvent2 = this.UnloadValidEventEvent;
                do
                {
                    UnloadValidEventEvent3 = UnloadValidEventEvent2;
                    EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent4 = (EventHandler<QuaneVelEventCancelBaseArgs>)System.Delegate.Combine(UnloadValidEventEvent3, value);
                    UnloadValidEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.UnloadValidEventEvent, UnloadValidEventEvent4, UnloadValidEventEvent3);
                }
                while (UnloadValidEventEvent2 != UnloadValidEventEvent3);
            }
            remove
            {
                EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent2;
                EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent3;
                UnloadValidEventEvent2 = this.UnloadValidEventEvent;
                do
                {
                    UnloadValidEventEvent3 = UnloadValidEventEvent2;
                    EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEventEvent4 = (EventHandler<QuaneVelEventCancelBaseArgs>)System.Delegate.Remove(UnloadValidEventEvent3, value);
                    UnloadValidEventEvent2 = System.Threading.Interlocked.CompareExchange(ref this.UnloadValidEventEvent, UnloadValidEventEvent4, UnloadValidEventEvent3);
                }
                while (UnloadValidEventEvent2 != UnloadValidEventEvent3);
            }
        }

        QuaneVelEnumWindowTyp IQuaneVelWindow.WindowTyp
        {
            get
            {
                return QuaneVelEnumWindowTyp.NonModal;
            }
        }

        /// <summary>
        /// Runs with the ActionParameterResult2&lt;float, string&gt; from BeginProgress. It uses a
        /// direct cast, so a wrong state type throws InvalidCastException into the outer catch. The
        /// values are stored and forwarded to the current application, and r becomes true unless
        /// forwarding throws. With no current application the values are only stored, and r is
        /// still true. No event is raised.
        /// </summary>
        private void ActionProgress(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult2<float, string> para = (ActionParameterResult2<float, string>)state;
                AsyncResult<bool> ar = para.AsyncResult as AsyncResult<bool>;
                Exception ex = null;

                bool r = false;

                try
                {
                    m_Progress = para.Result1;
                    m_State = para.Result2;
                    if (clsQuaneVelApplication.CurrentQuaneVelApplication != null)
                    {
                        clsQuaneVelApplication.CurrentQuaneVelApplication.SetNonModalProgress(m_Source, para.Result1, para.Result2);
                    }
                    r = true;
                }
                catch (Exception exe)
                {
                    // The VB runtime's Err state is set for the exception and cleared straight
                    // away, so the failure travels only as ex.
                    ProjectData.SetProjectError(exe);
                    ex = exe;
                    ProjectData.ClearProjectError();
                }
                if ((ex == null))
                {
                    ar.SetAsCompleted(r, false);
                }
                else
                {
                    ar.SetAsCompleted(ex, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
                ;
            }
        }

        /// <summary>
        /// Progress calls carry no invoke id, so an empty one is packed; progress and statetext
        /// become Result1 and Result2 unchanged.
        /// </summary>
        IAsyncResult IQuaneVelWindow.BeginProgress(float progress, string statetext, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<float, string>(new AsyncResult<bool>(callback, state), "", progress, statetext), ActionProgress);
        }

        /// <summary>
        /// The bool returned by EndActionBool is discarded.
        /// </summary>
        void IQuaneVelWindow.EndProgress(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// m_Source is set before LoadedEvent is raised, so a listener would find Source filled.
        /// </summary>
        public clsNonModalProgressWindow(IQuaneVelDescriptor source, string title)
        {
            m_DestroyProgress = false;
            m_Caption = "";
            m_Source = source;

            OnLoaded();
        }

        /// <summary>
        /// Drops the descriptor and the stored async result before base disposal and returns
        /// whatever the base returns; afterwards Source yields null.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            this.m_Source = null;
            this.m_CreateProcessAysncResult = null;
            var ret = base.Dispose(disposing);
            return ret;
        }

        /// <summary>
        /// Parameterless signature used to hand DoUnload to the GUI-thread invoker.
        /// </summary>
        private delegate void InvokeDelegate();
    }
}
