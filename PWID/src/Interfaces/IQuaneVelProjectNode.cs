/*
 * Declares a project node, whose identity, texts, states, dates, catalogue object, children and
 * parents are readable through get-only properties. Most of these properties have a matching
 * change event. Actions run as Begin/End pairs: setting values, forcing a load, fetching a menu or
 * print stream, and getting or releasing an object pointer. The second interface adds a load
 * exception and a flag. The diagnosis interfaces expose a source, a state and a time stamp, and
 * the later one adds a history list with add and clear events.
 */
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using System;
using System.Collections.ObjectModel;
namespace PWID.Interfaces
{
    public interface IQuaneVelProjectNode : IQuaneVelDescriptor, IQuaneVelNodePersistentData
    {
        #region Properties


        /// <summary>
        /// Accepts any Object as an observer, and BeginRemoveObjectCallbackObserver takes an
        /// observer the same way. Both are finished by a Boolean End call and have their own action
        /// events.
        /// </summary>
        IAsyncResult BeginAddObjectCallbackObserver(String invokeid, Object observer, AsyncCallback callback,
                                                  object state);

        Boolean EndAddObjectCallbackObserver(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> AddObjectCallbackObserverEvent;

        String Address { get; }

        event EventHandler<QuaneVelEventBaseArgs> AddressEvent;

        String Caption { get; }

        event EventHandler<QuaneVelEventBaseArgs> CaptionEvent;

        IQuaneVelCatalogueNode CatalogueObject { get; }

        DateTime ChangeDate { get; }

        QuaneVelEnumNodeChangeState ChangeState { get; }

        event EventHandler<QuaneVelEventBaseArgs> ChangeStateEvent;

        /// <summary>
        /// Children and Parents are both collections, so a node can list more than one parent.
        /// IQuaneVelPlantNode, by contrast, exposes a single Parent.
        /// </summary>
        ReadOnlyCollection<IQuaneVelProjectNode> Children { get; }

        string Comment { get; }

        event EventHandler<QuaneVelEventBaseArgs> CommentEvent;

        DateTime CreationDate { get; }

        QuaneVelDatasetFormat DataSetFormat { get; }

        QuaneVelEnumDeviceChangeState DeviceChangeState { get; }

        event EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> DeviceChangeStateEvent;

        String DeviceName { get; }

        event EventHandler<QuaneVelEventBaseArgs> DeviceNameEvent;


        IAsyncResult BeginForceLoad(String invokeid,AsyncCallback callback, object state);

        Boolean EndForceLoad(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> ForceLoadEvent;

        /// <summary>
        /// Unlike most Begin calls here, it takes no invokeid and has no companion event. The menu
        /// comes back from EndGetMenu as a read-only collection of QuaneVelMenuItem.
        /// </summary>
        IAsyncResult BeginGetMenu(QuaneVelEnumMenuTyp type, AsyncCallback callback = null, object state = null);

        ReadOnlyCollection<QuaneVelMenuItem> EndGetMenu(IAsyncResult asyncResult);

        /// <summary>
        /// EndGetObjectPointer returns a plain Object, so callers must cast it to use any specific
        /// members. BeginReleaseObjectPointer has the same Begin/End/event shape.
        /// </summary>
        IAsyncResult BeginGetObjectPointer(String invokeid, AsyncCallback callback, object state);

        Object EndGetObjectPointer(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionObjectArgs> GetObjectPointerEvent;

        IAsyncResult BeginGetPrintStream(String invokeid, QuaneVelEnumUserinterfaceType type, String typinfo, AsyncCallback callback, object state);

        String EndGetPrintStream(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionPrintStreamArgs> GetPrintStreamEvent;


        System.Drawing.Icon Icon { get; }

        event EventHandler<QuaneVelEventBaseArgs> IconEvent;

        Boolean Loaded { get; }

        event EventHandler<QuaneVelEventBaseArgs> LoadedEvent;

        event EventHandler<QuaneVelEventBaseArgs> MenuChangedEvent;

        QuaneVelEnumNodeOnlineState OnlineState { get; }

        event EventHandler<QuaneVelEventBaseArgs> OnlineStateEvent;

        ReadOnlyCollection<IQuaneVelProjectNode> Parents { get; }

		QuaneVelEnumProjectNodeState ProjectNodeState { get; }

        event EventHandler<QuaneVelEventBaseArgs> ProjectNodeStateEvent;


        IAsyncResult BeginReleaseObjectPointer(String invokeid,AsyncCallback callback, object state);

        Boolean EndReleaseObjectPointer(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> ReleaseObjectPointerEvent;

        IAsyncResult BeginRemoveObjectCallbackObserver(String invokeid, Object observer, AsyncCallback callback,
                                                  object state);

        Boolean EndRemoveObjectCallbackObserver(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> RemoveObjectCallbackObserverEvent;


        /// <summary>
        /// Takes childsystemtag in place of an invokeid and any Object as addressinfo, and has no
        /// companion event.
        /// </summary>
        IAsyncResult BeginSetChildAddress(String childsystemtag, Object addressinfo, AsyncCallback callback, object state);

        Boolean EndSetChildAddress(IAsyncResult asyncResult);

        /// <summary>
        /// The tag name, sort key and visibility setters each have an action event (such as
        /// SetTagnameEvent) and also a property event (such as TagnameEvent), and the two use
        /// different argument types.
        /// </summary>
        IAsyncResult BeginSetTagname(String invokeid, String tagname, AsyncCallback callback, object state);

        Boolean EndSetTagname(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> SetTagnameEvent;

        IAsyncResult BeginSetSortKey(string invokeid, string sortkey, AsyncCallback callback, object state);
        Boolean EndSetSortKey(IAsyncResult asyncResult);
        
        event EventHandler<QuaneVelEventActionBaseArgs> SetSortKeyEvent;

        IAsyncResult BeginSetVisible(String invokeid, bool visible, AsyncCallback callback, object state);

        Boolean EndSetVisible(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> SetVisibleEvent;

        string SortKey { get;}

        event EventHandler<QuaneVelEventBaseArgs> SortKeyEvent;

        String Tagname { get; }

        event EventHandler<QuaneVelEventBaseArgs> TagnameEvent;

        QuaneVelEnumProjectNodeTyp NodeTyp { get; }

        bool Visible { get; }

        event EventHandler<QuaneVelEventBaseArgs> VisibleEvent;


        #endregion Methods
    }

    /// <summary>
    /// <seealso cref="PWID.Enumerations.QuaneVelEnumProjectNodeDiagnosisState"/>
    /// <seealso cref="PWID.Enumerations.QuaneVelEnumProjectNodeDiagnosisSource"/>
    /// </summary>
    public interface IQuaneVelProjectNode2 : IQuaneVelProjectNode, IQuaneVelDescriptor, IQuaneVelNodePersistentData
    {
        /// <summary>
        /// Exposes an Exception instance as a value, so callers can inspect it without a throw.
        /// </summary>
        Exception LoadException { get; }
        bool IsDtmProtocolConverter { get; }
    }

    /// <summary>
    /// New diagnosis interface
    /// </summary>
    public interface IQuaneVelProjectNodeDiagnosis

    {
        /// <summary>
        /// Declared apart from the node interfaces, it gives a diagnosis source, a state and a time
        /// stamp, each read-only.
        /// </summary>
        QuaneVelEnumProjectNodeDiagnosisSource DiagnosisSource { get; }

        QuaneVelEnumProjectNodeDiagnosisState State { get; }

        DateTime TimeStamp { get; }
    }

    /// <summary>
    /// New diagnosis interface with history support
    /// </summary>
    public interface IQuaneVelProjectNodeDiagnosis2 : IQuaneVelProjectNodeDiagnosis
    {
        /// <summary>
        /// HistoryList is read-only to callers. HistoryListAdded and HistoryListCleared carry
        /// project node arguments rather than a QuaneVelDiagnosisDataItem.
        /// </summary>
        ReadOnlyCollection<QuaneVelDiagnosisDataItem> HistoryList { get; }

        event EventHandler<QuaneVelEventProjectNodeArgs> HistoryListCleared;

        event EventHandler<QuaneVelEventProjectNodeArgs> HistoryListAdded;

    }
}
