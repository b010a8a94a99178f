/*
 * Declares a node with a caption, an icon, dates, a change flag and links to its parent, previous
 * node, children and project node. Every property is get-only, so changes are requested only
 * through Begin/End pairs in the .NET asynchronous programming model. Each Begin call returns an
 * IAsyncResult, which the caller passes to the matching End call to obtain the Boolean or string
 * outcome. Each pair also has a companion event.
 */
using PWID.EventArgs;
using System;
using System.Drawing;
using System.Collections.ObjectModel;
namespace PWID.Interfaces
{
    public interface IQuaneVelPlantNode : IQuaneVelDescriptor
    {
        # region Properties
        string Caption { get; }
        bool Changed { get; }
        event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;
        DateTime ChangeDate { get; }
        ReadOnlyCollection<IQuaneVelPlantNode> Children { get; }
        DateTime CreationDate { get; }
        Icon Icon { get; }
        IQuaneVelPlantNode Parent { get; }
        IQuaneVelPlantNode Previous { get; }
        IQuaneVelProjectNode ProjectNode { get; }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Takes a descriptor and yields that descriptor's data as a string through
        /// EndGetPersistentData. BeginSetPersistentData takes the same descriptor plus the string
        /// to store.
        /// </summary>
        IAsyncResult BeginGetPersistentData(String invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state);

        String EndGetPersistentData(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionPersistentDataArgs> GetPersistentDataEvent;

        IAsyncResult BeginSetCaption(String invokeid, String caption, AsyncCallback callback, object state);

        Boolean EndSetCaption(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEvent;

        /// <summary>
        /// Unlike the other Begin calls here, callback and state default to null. Defaults declared
        /// on an interface are compiled into each caller, so changing them only affects callers
        /// that are rebuilt.
        /// </summary>
        IAsyncResult BeginSetIcon(String invokeid, Icon icon, AsyncCallback callback = null, object state = null);

        Boolean EndSetIcon(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> SetIconEvent;

        IAsyncResult BeginSetPersistentData(String invokeid, IQuaneVelDescriptor Descriptor, String data, AsyncCallback callback, object state);

        Boolean EndSetPersistentData(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> SetPersistentDataEvent;

        IAsyncResult BeginSetProjectNode(String invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state);

        Boolean EndSetProjectNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionBaseArgs> SetProjectNodeEvent;
        #endregion Methods
    }
}
