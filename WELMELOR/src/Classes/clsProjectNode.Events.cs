/*
 * Implements every project node event explicitly, so subscribers reach the events only through the
 * IQuaneVelProjectNode, IQuaneVelNodePersistentData or IQuaneVelProjectNodeDiagnosis2 interfaces,
 * never through the class. The On... methods raise without taking the lock: they read the field
 * once through ?. and invoke it synchronously on the calling thread. Because delegates are
 * immutable, a handler removed while an event is being raised may still get that one call, and a
 * handler added at that moment waits for the next raise.
 */
using System;
using PWID.EventArgs;
using PWID.Interfaces;

namespace WELMELOR.Classes
{
    // The events of the project node: each is kept in a field of its own, changed under the
    // node's event lock; On<Event> raises the base-argument events.
    public partial class clsProjectNode
    {
        /// <summary>
        /// A private object used only for this lock, so no outside code can hold it and stall
        /// subscriptions.
        /// </summary>
        private readonly object m_EventLockObject = new object();
        private EventHandler<QuaneVelEventActionBaseArgs> m_evAddObjectCallbackObserverEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.AddObjectCallbackObserverEvent
        {
            // += builds a new combined delegate and writes it back. Without the lock, two threads
            // subscribing at once could both start from the same old value, and one handler would
            // be lost.
            add { lock (m_EventLockObject) { m_evAddObjectCallbackObserverEvent += value; } }
            remove { lock (m_EventLockObject) { m_evAddObjectCallbackObserverEvent -= value; } }
        }
        private EventHandler<QuaneVelEventBaseArgs> m_AddressEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.AddressEvent
        {
            add { lock (m_EventLockObject) { m_AddressEvent += value; } }
            remove { lock (m_EventLockObject) { m_AddressEvent -= value; } }
        }
        /// <summary>
        /// Raises to the handlers subscribed when the field is read; with none, it does nothing.
        /// The sender is this node.
        /// </summary>
        internal void OnAddressEvent()
        {
            m_AddressEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evCaptionEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.CaptionEvent
        {
            add { lock (m_EventLockObject) { m_evCaptionEvent += value; } }
            remove { lock (m_EventLockObject) { m_evCaptionEvent -= value; } }
        }
        /// <summary>
        /// Handlers run synchronously on the caller's thread. An exception thrown by one handler
        /// reaches the caller and stops the handlers after it.
        /// </summary>
        internal void OnCaptionEvent()
        {
            m_evCaptionEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evChangeStateEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.ChangeStateEvent
        {
            add { lock (m_EventLockObject) { m_evChangeStateEvent += value; } }
            remove { lock (m_EventLockObject) { m_evChangeStateEvent -= value; } }
        }
        /// <summary>
        /// Raised without the event lock, so a handler may subscribe or unsubscribe on this node
        /// without blocking.
        /// </summary>
        internal void OnChangeStateEvent()
        {
            m_evChangeStateEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evCommentEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.CommentEvent
        {
            add { lock (m_EventLockObject) { m_evCommentEvent += value; } }
            remove { lock (m_EventLockObject) { m_evCommentEvent -= value; } }
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evDeviceChangeStateEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.DeviceChangeStateEvent
        {
            add { lock (m_EventLockObject) { m_evDeviceChangeStateEvent += value; } }
            remove { lock (m_EventLockObject) { m_evDeviceChangeStateEvent -= value; } }
        }
        /// <summary>
        /// Sends the same plain args as the node's own change-state event, so handlers can tell the
        /// two apart only by which event they joined.
        /// </summary>
        internal void OnDeviceChangeStateEvent()
        {
            m_evDeviceChangeStateEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evDeviceNameEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.DeviceNameEvent
        {
            add { lock (m_EventLockObject) { m_evDeviceNameEvent += value; } }
            remove { lock (m_EventLockObject) { m_evDeviceNameEvent -= value; } }
        }
        /// <summary>
        /// This and several events below use action argument classes, unlike the On... raised
        /// events, which all send QuaneVelEventBaseArgs.
        /// </summary>
        private EventHandler<QuaneVelEventActionBaseArgs> m_evForceLoadEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.ForceLoadEvent
        {
            add { lock (m_EventLockObject) { m_evForceLoadEvent += value; } }
            remove { lock (m_EventLockObject) { m_evForceLoadEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionObjectArgs> m_evGetObjectPointerEvent;
        event EventHandler<QuaneVelEventActionObjectArgs> IQuaneVelProjectNode.GetObjectPointerEvent
        {
            add { lock (m_EventLockObject) { m_evGetObjectPointerEvent += value; } }
            remove { lock (m_EventLockObject) { m_evGetObjectPointerEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionPrintStreamArgs> m_evGetPrintStreamEvent;
        event EventHandler<QuaneVelEventActionPrintStreamArgs> IQuaneVelProjectNode.GetPrintStreamEvent
        {
            add { lock (m_EventLockObject) { m_evGetPrintStreamEvent += value; } }
            remove { lock (m_EventLockObject) { m_evGetPrintStreamEvent -= value; } }
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evIconEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.IconEvent
        {
            add { lock (m_EventLockObject) { m_evIconEvent += value; } }
            remove { lock (m_EventLockObject) { m_evIconEvent -= value; } }
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evLoadedEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.LoadedEvent
        {
            add { lock (m_EventLockObject) { m_evLoadedEvent += value; } }
            remove { lock (m_EventLockObject) { m_evLoadedEvent -= value; } }
        }
        /// <summary>
        /// Loaded handlers receive this node as sender, so one handler can serve many nodes and
        /// tell them apart by sender.
        /// </summary>
        internal void OnLoadedEvent()
        {
            m_evLoadedEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evMenuChangedEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.MenuChangedEvent
        {
            add { lock (m_EventLockObject) { m_evMenuChangedEvent += value; } }
            remove { lock (m_EventLockObject) { m_evMenuChangedEvent -= value; } }
        }
        /// <summary>
        /// A new args object is built on every raise, so handlers never share argument state
        /// between calls.
        /// </summary>
        internal void OnMenuChangedEvent()
        {
            m_evMenuChangedEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evOnlineStateEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.OnlineStateEvent
        {
            add { lock (m_EventLockObject) { m_evOnlineStateEvent += value; } }
            remove { lock (m_EventLockObject) { m_evOnlineStateEvent -= value; } }
        }
        /// <summary>
        /// If the field is null at the moment it is read, the raise is skipped, even while another
        /// thread is adding a handler.
        /// </summary>
        internal void OnOnlineStateEvent()
        {
            m_evOnlineStateEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evProjectNodeStateEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.ProjectNodeStateEvent
        {
            add { lock (m_EventLockObject) { m_evProjectNodeStateEvent += value; } }
            remove { lock (m_EventLockObject) { m_evProjectNodeStateEvent -= value; } }
        }
        internal void OnProjectNodeStateEvent()
        {
            m_evProjectNodeStateEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventActionBaseArgs> m_evReleaseObjectPointerEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.ReleaseObjectPointerEvent
        {
            add { lock (m_EventLockObject) { m_evReleaseObjectPointerEvent += value; } }
            remove { lock (m_EventLockObject) { m_evReleaseObjectPointerEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionBaseArgs> m_evRemoveObjectCallbackObserverEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.RemoveObjectCallbackObserverEvent
        {
            add { lock (m_EventLockObject) { m_evRemoveObjectCallbackObserverEvent += value; } }
            remove { lock (m_EventLockObject) { m_evRemoveObjectCallbackObserverEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionBaseArgs> m_evSetTagnameEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.SetTagnameEvent
        {
            add { lock (m_EventLockObject) { m_evSetTagnameEvent += value; } }
            remove { lock (m_EventLockObject) { m_evSetTagnameEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionBaseArgs> m_evSetSortKeyEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.SetSortKeyEvent
        {
            add { lock (m_EventLockObject) { m_evSetSortKeyEvent += value; } }
            remove { lock (m_EventLockObject) { m_evSetSortKeyEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionBaseArgs> m_evSetVisibleEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelProjectNode.SetVisibleEvent
        {
            add { lock (m_EventLockObject) { m_evSetVisibleEvent += value; } }
            remove { lock (m_EventLockObject) { m_evSetVisibleEvent -= value; } }
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evSortKeyEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.SortKeyEvent
        {
            add { lock (m_EventLockObject) { m_evSortKeyEvent += value; } }
            remove { lock (m_EventLockObject) { m_evSortKeyEvent -= value; } }
        }
        /// <summary>
        /// Raises only the plain sort-key event; SetSortKeyEvent is a separate field with its own
        /// subscribers.
        /// </summary>
        internal void OnSortKeyEvent()
        {
            m_evSortKeyEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evTagnameEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.TagnameEvent
        {
            add { lock (m_EventLockObject) { m_evTagnameEvent += value; } }
            remove { lock (m_EventLockObject) { m_evTagnameEvent -= value; } }
        }
        /// <summary>
        /// Separate from SetTagnameEvent, so subscribing to one does not deliver the other.
        /// </summary>
        internal void OnTagnameEvent()
        {
            m_evTagnameEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        private EventHandler<QuaneVelEventBaseArgs> m_evVisibleEvent;
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelProjectNode.VisibleEvent
        {
            add { lock (m_EventLockObject) { m_evVisibleEvent += value; } }
            remove { lock (m_EventLockObject) { m_evVisibleEvent -= value; } }
        }
        internal void OnVisibleEvent()
        {
            m_evVisibleEvent?.Invoke(this, new QuaneVelEventBaseArgs());
        }
        /// <summary>
        /// Belongs to IQuaneVelNodePersistentData, yet it shares the node's single event lock with
        /// the project node events.
        /// </summary>
        private EventHandler<QuaneVelEventActionPersistentDataArgs> m_evGetPersistentDataEvent;
        event EventHandler<QuaneVelEventActionPersistentDataArgs> IQuaneVelNodePersistentData.GetPersistentDataEvent
        {
            add { lock (m_EventLockObject) { m_evGetPersistentDataEvent += value; } }
            remove { lock (m_EventLockObject) { m_evGetPersistentDataEvent -= value; } }
        }
        private EventHandler<QuaneVelEventActionBaseArgs> m_evSetPersistentDataEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelNodePersistentData.SetPersistentDataEvent
        {
            add { lock (m_EventLockObject) { m_evSetPersistentDataEvent += value; } }
            remove { lock (m_EventLockObject) { m_evSetPersistentDataEvent -= value; } }
        }
        /// <summary>
        /// The history-list events send QuaneVelEventProjectNodeArgs and, like the persistent-data
        /// pair, are reachable only through their own interface.
        /// </summary>
        private EventHandler<QuaneVelEventProjectNodeArgs> m_evHistoryListCleared;
        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelProjectNodeDiagnosis2.HistoryListCleared
        {
            add { lock (m_EventLockObject) { m_evHistoryListCleared += value; } }
            remove { lock (m_EventLockObject) { m_evHistoryListCleared -= value; } }
        }
        private EventHandler<QuaneVelEventProjectNodeArgs> m_evHistoryListAdded;
        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelProjectNodeDiagnosis2.HistoryListAdded
        {
            add { lock (m_EventLockObject) { m_evHistoryListAdded += value; } }
            remove { lock (m_EventLockObject) { m_evHistoryListAdded -= value; } }
        }
    }
}
