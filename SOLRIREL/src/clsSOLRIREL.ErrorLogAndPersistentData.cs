/*
 * Implements the error log, the action-provider registry, a per-descriptor persistent string store
 * and a catalogue snapshot for the class, mostly as paired Begin/End methods in the IAsyncResult
 * pattern. Most Begin methods pack their arguments and a fresh AsyncResult into a parameter object
 * and hand it, with a private worker method, to AsyncResultFactory.StartAction. The worker changes
 * the shared collection, raises the matching event with the invoke id, a success flag and any
 * exception, and then completes the AsyncResult with either the exception or the value that the
 * End method reads back. Shared state lives in m_OpenErrorList, m_ErrorCol, m_LoadActionCol,
 * m_PersDataCol and m_CatalogueCol. Event subscriptions change through a compare-and-swap loop
 * rather than a lock, and the collection getters return copied read-only snapshots.
 */
using PWID.Interfaces;
using PWID.EventArgs;
using PWID.Classes;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace SOLRIREL
{
    public partial class clsSOLRIREL : IxmeLix5.clsPWBase, PWID.Interfaces.IQuaneVelKernel, PWID.Interfaces.IQuaneVelKernel2, PWID.Intern.Interfaces.IQuaneVelKernelInt, PWID.Interfaces.IQuaneVelErrorHandler, PWID.Interfaces.IQuaneVelLog, PWID.Interfaces.IQuaneVelControlInformation, PWID.Interfaces.IQuaneVelLoadAction, PWID.Interfaces.IQuaneVelAction2, PWID.Interfaces.IQuaneVelDiagnosis2, PWID.Interfaces.IQuaneVelCatalogue
    {
        #region Error/Log
        /// <summary>
        /// Starts recording an error described by src and desc. If it can lock m_OpenErrorList
        /// within one second, it queues the error there together with its AsyncResult. Otherwise it
        /// carries the descriptor in an action parameter. Either way, it then starts
        /// ActionErrorLog_Add through AsyncResultFactory.
        /// </summary>
        IAsyncResult IQuaneVelErrorHandler.BeginAdd(string invokeid, IQuaneVelDescriptor src, string desc, AsyncCallback callback, object state)
        {
            // Stays null only if an exception is thrown before the AsyncResult is built, and in
            // that case the caller gets null back.
            AsyncResult<QuaneVelErrorDescriptor> asyncResult = null;
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<QuaneVelErrorDescriptor> actionParameter = null;
                asyncResult = new AsyncResult<QuaneVelErrorDescriptor>(callback, state);

                // Waits at most 1000 ms for the monitor on m_OpenErrorList itself, so it excludes
                // any other code that locks the same list object.
                if (Monitor.TryEnter(m_OpenErrorList, 1000))
                { 
                    try
                    {
                        // Keeps the invoke id, the new descriptor and the AsyncResult together, so
                        // whatever later processes m_OpenErrorList has what it needs to complete
                        // this call.
                        m_OpenErrorList.Add(new clsErrorItem(invokeid, new QuaneVelErrorDescriptor(src, desc), asyncResult));
                    }
                    catch (Exception)
                    {
                    }
                    finally 
                    {
                        // Sits in finally so the monitor is released even if Add throws.
                        Monitor.Exit(m_OpenErrorList);
                    }
                }
                else 
                {
                    // Used only when the lock was not obtained in time. The descriptor then
                    // travels with the work item instead of through the list.
                    actionParameter = new ActionParameterResult1<QuaneVelErrorDescriptor>(asyncResult,invokeid,new QuaneVelErrorDescriptor(src,desc));
                }

                if (asyncResult != null)
                {
                    // On the path where the error went into m_OpenErrorList, actionParameter is
                    // still null when it is passed here.
                    AsyncResultFactory.StartAction(actionParameter, new WaitCallback(ActionErrorLog_Add));
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions are only reported through PWDebug, not rethrown, so the caller
                // receives whatever asyncResult held at that moment.
                PWDebug.ShowException(ex);
            }
            return asyncResult;
        }

        /// <summary>
        /// Reads the descriptor result from an IAsyncResult returned by BeginAdd, through
        /// AsyncResultFactory.
        /// </summary>
        QuaneVelErrorDescriptor IQuaneVelErrorHandler.EndAdd(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<QuaneVelErrorDescriptor>(asyncResult);
        }

        /// <summary>
        /// Worker for BeginClear. It empties m_ErrorCol, tells ClearEvent subscribers whether that
        /// succeeded, and then completes the AsyncResult&lt;bool&gt; built by BeginClear. The state
        /// must be an ActionParameter, or the cast fails and the outer catch takes it.
        /// </summary>
        private void ActionErrorLog_Clear(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                Boolean ok = false;
                ActionParameter actionParam = (ActionParameter)state;
                AsyncResult<bool> asyncResult = (AsyncResult<bool>)actionParam.AsyncResult;
                Exception exception = null;
                try
                {
                    // Locks the same object as the IQuaneVelErrorHandler.Collection getter, so a
                    // snapshot never sees a half-cleared list.
                    lock (m_ErrorCol)
                    {
                        m_ErrorCol.Clear();
                    }
                    // Set only after Clear returns, so an exception leaves ok false.
                    ok = true;
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                // The event fires before the AsyncResult is completed, so subscribers hear about
                // the clear before the result is set.
                if (ErrorLog_ClearEventEvent != null)
                {
                    ErrorLog_ClearEventEvent(this, new PWID.EventArgs.QuaneVelEventActionBaseArgs(actionParam.InvokeId, ok, exception));
                }

                // An exception takes precedence over the flag, so a failed clear completes with
                // the exception rather than with false.
                if (exception != null)
                {
                    asyncResult.SetAsCompleted(exception, false);
                }
                else
                {
                    asyncResult.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner try, such as a state of the wrong type, and
                // reports them only through PWDebug.
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionErrorLog_Clear. The AsyncResult&lt;bool&gt; created here must match the
        /// cast in that worker and the EndActionBool call in EndClear.
        /// </summary>
        IAsyncResult IQuaneVelErrorHandler.BeginClear(string invokeid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback,state),invokeid),new WaitCallback(ActionErrorLog_Clear));
        }

        bool IQuaneVelErrorHandler.EndClear(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #region IQuaneVelErrorLogger Implementation

        /// <summary>
        /// Explicit event accessors over the ErrorLog_ClearEventEvent field. They let subscribers
        /// be added or removed from several threads without a lock.
        /// </summary>
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelErrorHandler.ClearEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = ErrorLog_ClearEventEvent;
                // Retries until no other thread changed the field between reading it and swapping
                // in the new delegate.
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Combine(oldValue, value);
                    // CompareExchange writes newValue only if the field still equals oldValue, and
                    // returns what it found. A return equal to oldValue therefore means this swap
                    // won.
                    handler = System.Threading.Interlocked.CompareExchange(ref ErrorLog_ClearEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = ErrorLog_ClearEventEvent;
                do
                {
                    oldValue = handler;
                    // Delegate.Remove takes out the last occurrence of value. It leaves the list
                    // unchanged if value is not subscribed, and yields null when the only handler
                    // is removed.
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Remove(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ErrorLog_ClearEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
        }

        /// <summary>
        /// Returns a point-in-time copy of m_ErrorCol, taken under the same lock that
        /// ActionErrorLog_Clear uses.
        /// </summary>
        ReadOnlyCollection<QuaneVelErrorDescriptor> IQuaneVelErrorHandler.Collection
        {
            get
            {
                List<QuaneVelErrorDescriptor> list = null;
                // If the field is null, the getter returns an empty collection, so callers never
                // receive null.
                if (m_ErrorCol != null)
                {
                    lock (m_ErrorCol)
                    {
                        list = new List<QuaneVelErrorDescriptor>(m_ErrorCol);
                    }
                }
                else
                {
                    list = new List<QuaneVelErrorDescriptor>();
                }
                // AsReadOnly wraps the copy, not m_ErrorCol, so later adds or clears do not show
                // through a collection already handed out.
                return (list.AsReadOnly());
            }
        }

        #endregion
        #endregion

        #region Catalogue
        /// <summary>
        /// Handler that marks the catalogue as changed. It sets m_CatalogueChanged regardless of
        /// sender or e.
        /// </summary>
        public void CatalogueNode_Changed(object sender, PWID.EventArgs.QuaneVelEventBaseArgs e)
        {
            m_CatalogueChanged = true;
        }

        #endregion

        #region LoadAction
        /// <summary>
        /// The new modifier hides an inherited member of the same name. Subscribers using a
        /// clsSOLRIREL reference reach AddActionProviderEventEvent, while those using the base type
        /// reach the base member. The accessors use the same compare-and-swap loop as ClearEvent.
        /// </summary>
        public new event EventHandler<QuaneVelEventActionBaseArgs> AddActionProviderEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = AddActionProviderEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Combine(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref AddActionProviderEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = AddActionProviderEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)System.Delegate.Remove(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref AddActionProviderEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
        }

        /// <summary>
        /// Hides the inherited RemoveActionProviderEvent in the same way and guards
        /// RemoveActionProviderEventEvent with the same lock-free swap loop.
        /// </summary>
        public new event EventHandler<QuaneVelEventActionBaseArgs> RemoveActionProviderEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = RemoveActionProviderEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Combine(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RemoveActionProviderEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = RemoveActionProviderEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Remove(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RemoveActionProviderEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
        }

        /// <summary>
        /// Worker for BeginAddActionProvider. It registers the provider in m_LoadActionCol once,
        /// raises AddActionProviderEvent with the outcome, then completes the
        /// AsyncResult&lt;bool&gt; with the exception or the flag.
        /// </summary>
        private void ActionAddActionProvider(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                Boolean ok = false;
                // The state must be an ActionParameterResult1 of IQuaneVelAsyncActionProvider, as
                // built by BeginAddActionProvider.
                ActionParameterResult1<PWID.Interfaces.IQuaneVelAsyncActionProvider> actionParameter = (ActionParameterResult1<PWID.Interfaces.IQuaneVelAsyncActionProvider>)state;
                AsyncResult<bool> asyncResult = (AsyncResult<bool>)actionParameter.AsyncResult;
                Exception exception = null;

                try
                {
                    // A provider already present is not added again. That call completes with
                    // false and no exception, so false can mean "already registered" as well as
                    // "failed".
                    if (m_LoadActionCol.Contains(actionParameter.Result1) == false)
                    {
                        m_LoadActionCol.Add(actionParameter.Result1);
                        ok = true;
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (AddActionProviderEventEvent != null)
                {
                    // The invoke id given to BeginAddActionProvider is passed through, so
                    // subscribers can match the event to their call.
                    AddActionProviderEventEvent(this, new PWID.EventArgs.QuaneVelEventActionBaseArgs(actionParameter.InvokeId, ok, exception));
                }

                if (exception != null)
                {
                    asyncResult.SetAsCompleted(exception, false);
                }
                else
                {
                    asyncResult.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Wraps the provider with an AsyncResult&lt;bool&gt;, which must match the cast in
        /// ActionAddActionProvider, and queues that worker.
        /// </summary>
        public IAsyncResult BeginAddActionProvider(string invokeid,IQuaneVelAsyncActionProvider provider, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelAsyncActionProvider>(new AsyncResult<bool>(callback, state),invokeid,provider), new WaitCallback(ActionAddActionProvider));
        }

        public Boolean EndAddActionProvider(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// Worker for BeginRemoveActionProvider. It mirrors ActionAddActionProvider but removes the
        /// provider and raises RemoveActionProviderEvent.
        /// </summary>
        private void ActionRemoveActionProvider(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                Boolean ok = false;
                ActionParameterResult1<PWID.Interfaces.IQuaneVelAsyncActionProvider> actionParameter = (ActionParameterResult1<PWID.Interfaces.IQuaneVelAsyncActionProvider>)state;
                AsyncResult<bool> asyncResult = (AsyncResult<bool>)actionParameter.AsyncResult;
                Exception exception = null;

                try
                {
                    // Removing a provider that is not registered completes with false and no
                    // exception.
                    if (m_LoadActionCol.Contains(actionParameter.Result1))
                    {
                        m_LoadActionCol.Remove(actionParameter.Result1);
                        ok = true;
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (RemoveActionProviderEventEvent != null)
                {
                    RemoveActionProviderEventEvent(this, new PWID.EventArgs.QuaneVelEventActionBaseArgs(actionParameter.InvokeId, ok, exception));
                }

                if (exception != null)
                {
                    asyncResult.SetAsCompleted(exception, false);
                }
                else
                {
                    asyncResult.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionRemoveActionProvider with an AsyncResult&lt;bool&gt;, which
        /// EndRemoveActionProvider reads back with EndActionBool.
        /// </summary>
        public IAsyncResult BeginRemoveActionProvider(string invokeid,IQuaneVelAsyncActionProvider provider, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelAsyncActionProvider>(new AsyncResult<bool>(callback, state),invokeid,provider), new WaitCallback(ActionRemoveActionProvider));
        }

        public Boolean EndRemoveActionProvider(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        #endregion

        #region Persistent Data
        /// <summary>
        /// Worker for BeginGetPersistentData. It looks up the string stored under the descriptor's
        /// Id, reports it through GetPersistentDataEvent, and completes the
        /// AsyncResult&lt;string&gt; with the string or with the exception.
        /// </summary>
        private void ActionGetPersistentData(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<IQuaneVelDescriptor> actionParameter = (ActionParameterResult1<IQuaneVelDescriptor>)state;
                AsyncResult<string> asyncResult = (AsyncResult<string>)actionParameter.AsyncResult;
                Exception exception = null;
                // Starts as an empty string, so an exception thrown before the lookup still leaves
                // a non-null value for the event.
                string data = "";
                try
                {
                    lock (m_PersDataCol)
                    {
                        // Keyed by descriptor Id, the same key ActionSetPersistentData writes.
                        // TryGetValue sets data to null on a miss, hence the reset to "". An Id
                        // with no entry completes with "" rather than null.
                        if (m_PersDataCol.TryGetValue(actionParameter.Result1.Id, out data) == false)
                        {
                            data = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (GetPersistentDataEventEvent != null)
                {
                    // The success flag is simply "data is not empty". A stored empty string
                    // therefore reports false, exactly like a missing Id.
                    GetPersistentDataEventEvent(this, new PWID.EventArgs.QuaneVelEventActionPersistentDataArgs(actionParameter.InvokeId, !string.IsNullOrEmpty(data), exception, data));
                }

                if (exception != null)
                {
                    asyncResult.SetAsCompleted(exception, false);
                }
                else
                {
                    // Completes with the string itself. EndGetPersistentData reads it through
                    // EndActionString, which matches the AsyncResult<string> built in
                    // BeginGetPersistentData.
                    asyncResult.SetAsCompleted(data, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionGetPersistentData for the descriptor. The descriptor's Id is the only part
        /// of it used for the lookup.
        /// </summary>
        public IAsyncResult BeginGetPersistentData(string invokeid,IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelDescriptor>(new AsyncResult<string>(callback,state),invokeid,Descriptor), new WaitCallback(ActionGetPersistentData));
        }

        public string EndGetPersistentData(IAsyncResult asyncResult)
        {
            return(AsyncResultFactory.EndActionString(asyncResult));
        }

        /// <summary>
        /// Hides the inherited GetPersistentDataEvent and updates GetPersistentDataEventEvent with
        /// the compare-and-swap loop. Its arguments also carry the looked-up data.
        /// </summary>
        public new event EventHandler<QuaneVelEventActionPersistentDataArgs> GetPersistentDataEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionPersistentDataArgs> handler;
                EventHandler<QuaneVelEventActionPersistentDataArgs> oldValue;
                handler = GetPersistentDataEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionPersistentDataArgs>)Delegate.Combine(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref GetPersistentDataEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
            remove
            {
                EventHandler<QuaneVelEventActionPersistentDataArgs> handler;
                EventHandler<QuaneVelEventActionPersistentDataArgs> oldValue;
                handler = GetPersistentDataEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionPersistentDataArgs>)Delegate.Remove(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref GetPersistentDataEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
        }

        /// <summary>
        /// Worker for BeginSetPersistentData. It stores Result2 under the descriptor's Id in
        /// m_PersDataCol, raises SetPersistentDataEvent, then completes the
        /// AsyncResult&lt;bool&gt;.
        /// </summary>
        private void ActionSetPersistentData(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                Boolean ok = false;
                ActionParameterResult2<IQuaneVelDescriptor,string> actionParameter = (ActionParameterResult2<IQuaneVelDescriptor,string>)state;
                AsyncResult<bool> asyncResult = (AsyncResult<bool>)actionParameter.AsyncResult;
                Exception exception = null;

                try
                {
                    lock (m_PersDataCol)
                    {
                        // Removing any existing entry before Add turns the call into an overwrite.
                        // A second Set for the same Id replaces the first value instead of
                        // throwing on a duplicate key.
                        if (m_PersDataCol.ContainsKey(actionParameter.Result1.Id))
                        {
                            m_PersDataCol.Remove(actionParameter.Result1.Id);
                        }

                        // Both the remove and the add happen under one lock, so a concurrent Get
                        // never sees the key missing between them.
                        m_PersDataCol.Add(actionParameter.Result1.Id, actionParameter.Result2);
                    }
                    // Set only after the lock block finishes without an exception.
                    ok = true;
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (SetPersistentDataEventEvent != null)
                {
                    SetPersistentDataEventEvent(this, new PWID.EventArgs.QuaneVelEventActionBaseArgs(actionParameter.InvokeId, ok, exception));
                }

                if (exception != null)
                {
                    asyncResult.SetAsCompleted(exception, false);
                }
                else
                {
                    asyncResult.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs the descriptor and data into an ActionParameterResult2 whose type arguments must
        /// match the cast in ActionSetPersistentData, then queues that worker.
        /// </summary>
        public IAsyncResult BeginSetPersistentData(string invokeid,IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<IQuaneVelDescriptor, string>(new AsyncResult<bool>(callback, state), invokeid, Descriptor, data), new WaitCallback(ActionSetPersistentData));
        }

        public Boolean EndSetPersistentData(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// Hides the inherited SetPersistentDataEvent and updates SetPersistentDataEventEvent with
        /// the same lock-free swap loop as the other events.
        /// </summary>
        public new event EventHandler<QuaneVelEventActionBaseArgs> SetPersistentDataEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = SetPersistentDataEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Combine(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SetPersistentDataEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler;
                EventHandler<QuaneVelEventActionBaseArgs> oldValue;
                handler = SetPersistentDataEventEvent;
                do
                {
                    oldValue = handler;
                    var newValue = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Remove(oldValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SetPersistentDataEventEvent, newValue, oldValue);
                } while ((object)handler != oldValue);
            }
        }
        #endregion

        #region IQuaneVelCatalogue Implementation

        /// <summary>
        /// Returns a copy of m_CatalogueCol taken under a lock on that list, or an empty collection
        /// when the field is null. The read-only wrapper covers the copy, so later catalogue
        /// changes do not appear in it.
        /// </summary>
        ReadOnlyCollection<IQuaneVelCatalogueNode> IQuaneVelCatalogue.Collection
        {
            get
            {
                List<IQuaneVelCatalogueNode> list = null;
                if (m_CatalogueCol != null)
                {
                    lock (m_CatalogueCol)
                    {
                        list = new List<IQuaneVelCatalogueNode>(m_CatalogueCol);
                    }
                }
                else
                {
                    list = new List<IQuaneVelCatalogueNode>();
                }
                return (list.AsReadOnly());
            }
        }

        #endregion
    }
}
