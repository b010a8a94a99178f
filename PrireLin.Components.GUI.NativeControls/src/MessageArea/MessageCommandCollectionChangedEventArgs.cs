using System;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{

    /// <summary>
    /// provides information, if the collection has been modified, to event handlers
    /// </summary>
    /// <seealso cref="PrireLin.Components.GUI.NativeControls.MessageArea.MessageCommandCollection"/> - the MessageCommand collection, listeners are added to
    /// <seealso cref="PrireLin.Components.GUI.NativeControls.MessageArea.MessageCommandCollectionChangedEventHandler"/> - method signature and delegate for the <i>MessageCommandCollectionChanged</i> event
    public class MessageCommandCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// creates a new instance of MessageCommandCollectionChangedEventArgs
        /// </summary>
        /// <param name="changedItem">the MessageCommand that has been modified / added / removed</param>
        /// <param name="modification">the CollectionItemModification</param>
        public MessageCommandCollectionChangedEventArgs(MessageCommand changedItem, CollectionItemModification modification)
		{
			this.changedItem = changedItem;
			this.modification = modification;
		}

        //Members
        private MessageCommand changedItem;
        /// <summary>
        /// the modified / added / removed MessageCommand
        /// </summary>
        public MessageCommand ChangedItem
		{
			get { return changedItem; }
		}

        private CollectionItemModification modification;
        /// <summary>
        /// the CollectionItemModification that has occured
        /// </summary>
        public CollectionItemModification Modification
		{
			get { return modification; }
		}
    }

}
