using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    /// <summary>
    /// Strongly-typed collection of message templates.
    /// </summary>
    public class MessageTemplateCollection : System.Collections.CollectionBase
    {
        /// <summary> fires when the content of the collection changed </summary>
        public event MessageTemplateCollectionChangedEventHandler CollectionChanged;

        /// <summary>fires the changed event </summary>
        /// <param name="template"></param>
        /// <param name="modification"></param>
        protected virtual void OnCollectionChanged(IMessageTemplate template, CollectionItemModification modification)
        {
            // Builds the event arguments on each change; subclasses may override either overload.
            OnCollectionChanged(new MessageTemplateCollectionChangedEventArgs(template, modification));
        }

        /// <summary>fires the changed event </summary>
        /// <param name="e"></param>
        protected virtual void OnCollectionChanged(MessageTemplateCollectionChangedEventArgs e)
        {
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, e);
            }
        }

        #region Properties
        /// <summary>
        /// Define if list is fixed
        /// </summary>
        public virtual bool IsFixed
        {
            get { return false; }
        }

        /// <summary>
        /// Define if list is ReadOnly
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return false; }
        }
        #endregion Properties

        #region Indexers
        /// <summary>
        /// Get item
        /// </summary>
        public virtual IMessageTemplate this[int index]
        {
            get { return ((IMessageTemplate)(List[index])); }
            set { List[index] = value; }
        }
        #endregion Indexers

        #region Others (Functions)

        #region Read Operation
        /// <summary>
        /// Get index of item
        /// </summary>
        public virtual int IndexOf(IMessageTemplate message)
        {
            return List.IndexOf(message);
        }

        /// <summary>
        /// Exits item
        /// </summary>
        public virtual bool Contains(IMessageTemplate message)
        {
            return List.Contains(message);
        }
        #endregion Read Operation

        #region Modification Operation
        /// <summary>
        /// Add item
        /// </summary>
        public virtual int Add(IMessageTemplate message)
        {
            return List.Add(message);
        }

        /// <summary>
        /// Add array of items
        /// </summary>
        public virtual void AddRange(MessageTemplateCollection collection)
        {
            // Add range to inner list
            this.InnerList.AddRange(collection);

            // Fire event
            foreach (IMessageTemplate message in collection)
            {
                OnCollectionChanged(message, CollectionItemModification.Added);
            }
        }

        /// <summary>
        /// Add array of items
        /// </summary>
        public virtual void AddRange(IMessageTemplate[] collection)
        {
            // Add range to inner list
            this.InnerList.AddRange(collection);

            // Fire event
            foreach (IMessageTemplate message in collection)
            {
                OnCollectionChanged(message, CollectionItemModification.Added);
            }
        }

        /// <summary>
        /// Insert item
        /// </summary>
        public virtual void Insert(int index, IMessageTemplate message)
        {
            List.Insert(index, message);
        }

        /// <summary>
        /// Remove item
        /// </summary>
        public virtual void Remove(IMessageTemplate message)
        {
            List.Remove(message);
        }

        /// <summary>
        /// Remove item
        /// </summary>
        public virtual Boolean TryRemove(IMessageTemplate message)
        {
            // Contains and Remove both search the list, so the first matching item is the one
            // removed.
            if (List.Contains(message))
            {
                List.Remove(message);
                return true;
            }
            else
                return false;
        }
        #endregion Modification Operation

        #region Copy Operation
        /// <summary>
        /// Copy colleection to array
        /// </summary>
        public virtual void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }
        #endregion Copy Operation

        #region CollectionBase Overrides
        /// <summary>
        /// insert complete
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnCollectionChanged(((IMessageTemplate)(value)), CollectionItemModification.Added);
        }

        /// <summary>
        /// remove complete
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnCollectionChanged(((IMessageTemplate)(value)), CollectionItemModification.Removed);
        }

        /// <summary>
        /// Set Complete
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            // Replacing an item is reported as a removal of the old value followed by an addition
            // of the new one.
            OnCollectionChanged(((IMessageTemplate)(oldValue)), CollectionItemModification.Removed);
            OnCollectionChanged(((IMessageTemplate)(newValue)), CollectionItemModification.Added);
        }

        /// <summary>
        /// Holds removal events captured in OnClear until OnClearComplete raises them.
        /// </summary>
        MessageTemplateCollectionChangedEventArgs[] pendingEventArgs;
        /// <summary>
        /// on clear
        /// </summary>
        protected override void OnClear()
        {
            // The items are still in the list here, so they are captured now; after the clear they
            // are gone.
            base.OnClear();

            // Save all items to be deleted in the list, because they are not anymore in the list available...
            pendingEventArgs = new MessageTemplateCollectionChangedEventArgs[List.Count];
            for (int index = 0; index < List.Count; index++)
            {
                IMessageTemplate message = (List[index] as IMessageTemplate);
                pendingEventArgs[index] = new MessageTemplateCollectionChangedEventArgs(message, CollectionItemModification.Removed);
            }
        }

        /// <summary>
        /// on clear complete
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();

            // Fire pending remove events
            if (this.CollectionChanged != null)
            {
                // Events are raised only after the list is empty, so handlers see the cleared
                // state.
                foreach (MessageTemplateCollectionChangedEventArgs e in this.pendingEventArgs)
                {
                    this.CollectionChanged(this, e);
                }
            }

            // Clear event list
            this.pendingEventArgs = null;
        }
        #endregion CollectionBase Overrides

        #endregion Others (Functions)
    }
}
