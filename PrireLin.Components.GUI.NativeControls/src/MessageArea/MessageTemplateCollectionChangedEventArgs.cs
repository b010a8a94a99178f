using System;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    /// <summary>
    /// inherit from EventArgs to represent event args
    /// </summary>
    public class MessageTemplateCollectionChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Changed Message
        /// </summary>
        private IMessageTemplate changedItem;
        /// <summary>
        /// Set once in the constructor; the arguments cannot change after the event is raised.
        /// </summary>
        private CollectionItemModification modification;

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageTemplateCollectionChangedEventArgs(IMessageTemplate changedItem, CollectionItemModification modification)
        {
            this.changedItem = changedItem;
            this.modification = modification;
        }

        /// <summary>
        /// Changed Message
        /// </summary>
        public IMessageTemplate ChangedItem
        {
            get { return this.changedItem; }
        }

        /// <summary>
        /// Modification type.
        /// </summary>
        public CollectionItemModification Modification
        {
            get { return this.modification; }
        }
    }
}
