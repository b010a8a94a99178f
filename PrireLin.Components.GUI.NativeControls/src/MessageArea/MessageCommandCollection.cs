/*
 * Keeps an ordered list of MessageCommand objects that can be searched by caption, and reports
 * every change through the single CollectionChanged event. A command that enters the list, either
 * through the List-based CollectionBase hooks or through AddRange, gets the collection's
 * PropertyChanged handler, and a command that leaves loses it, so property edits on contained
 * commands surface as Changed notifications. Inserts, removals and replacements are reported from
 * the completion hooks. Clearing builds its Removed arguments in pendingEventArgs before the items
 * go and raises them only after the list is empty.
 */
using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    public class MessageCommandCollection : CollectionBase
    {
        /// <summary>
        /// Holds the Removed-event arguments that OnClear builds while the items still exist, for
        /// OnClearComplete to raise; it is null outside a Clear call.
        /// </summary>
        private MessageCommandCollectionChangedEventArgs[] pendingEventArgs;

        // Properties
        public virtual bool IsFixed
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public virtual MessageCommand this[int index]
        {
            get
            {
                return (MessageCommand) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Matches by exact, case-sensitive string equality; the getter returns the first match or
        /// null, so a later command with a duplicate caption is never found this way.
        /// </summary>
        public virtual MessageCommand this[string caption]
        {
            get
            {
                foreach (MessageCommand message in List)
                {
                    if (message.Caption == caption)
                    {
                        return message;
                    }
                }
                return null;
            }
            // Replaces only the first command whose caption matches. Writing through List runs
            // OnSetComplete, which moves the subscription and raises Removed then Added. With no
            // match it throws instead of appending.
            set
            {
                for (int i = 0; i < List.Count; i++)
                {
                    if (((MessageCommand) List[i]).Caption == caption)
                    {
                        List[i] = value;
                        return;
                    }
                }
                throw new ArgumentException("Collection does not contain a command with the specified caption!");
            }
        }

        // Methods
        public virtual int Add(MessageCommand command)
        {
            // Going through List rather than InnerList runs OnInsertComplete, which subscribes and
            // raises Added; the result is the new index. A command added twice is subscribed
            // twice, so each of its property changes then raises Changed twice.
            return List.Add(command);
        }

        public virtual void AddRange(MessageCommandCollection collection)
        {
            // InnerList skips the CollectionBase hooks, so the loop below subscribes each command
            // and raises Added by hand, one event per item in source order.
            InnerList.AddRange(collection);
            foreach (MessageCommand command in collection)
            {
                command.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
                this.OnCollectionChanged(command, CollectionItemModification.Added);
            }
        }

        public virtual void AddRange(MessageCommand[] collection)
        {
            InnerList.AddRange(collection);
            foreach (MessageCommand command in collection)
            {
                command.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
                this.OnCollectionChanged(command, CollectionItemModification.Added);
            }
        }

        public virtual void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public virtual bool Contains(MessageCommand command)
        {
            return List.Contains(command);
        }

        public virtual int IndexOf(MessageCommand command)
        {
            return List.IndexOf(command);
        }

        public virtual void Insert(int index, MessageCommand command)
        {
            List.Insert(index, command);
        }

        protected override void OnClear()
        {
            base.OnClear();
            // Clear calls this hook before emptying the list, so List.Count still holds the old
            // count; for example, three commands give an array of three Removed arguments.
            this.pendingEventArgs = new MessageCommandCollectionChangedEventArgs[List.Count];
            for (int i = 0; i < List.Count; i++)
            {
                MessageCommand mc = List[i] as MessageCommand;
                this.pendingEventArgs[i] = new MessageCommandCollectionChangedEventArgs(mc, CollectionItemModification.Removed);
                mc.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
            }
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Raising the events here, after the list is empty, means handlers that query the
            // collection already see it cleared; without subscribers the buffered arguments are
            // dropped.
            if (this.CollectionChanged != null)
            {
                foreach (MessageCommandCollectionChangedEventArgs e in this.pendingEventArgs)
                {
                    this.CollectionChanged(this, e);
                }
            }
            this.pendingEventArgs = null;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            ((MessageCommand) value).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
            this.OnCollectionChanged((MessageCommand) value, CollectionItemModification.Added);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            ((MessageCommand) value).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
            this.OnCollectionChanged((MessageCommand) value, CollectionItemModification.Removed);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            ((MessageCommand) oldValue).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
            ((MessageCommand) newValue).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.MessageCommand_PropertyChanged);
            // A replacement is reported as two events: Removed for the old command first, then
            // Added for the new one.
            this.OnCollectionChanged((MessageCommand) oldValue, CollectionItemModification.Removed);
            this.OnCollectionChanged((MessageCommand) newValue, CollectionItemModification.Added);
        }

        protected virtual void OnCollectionChanged(MessageCommand command, CollectionItemModification modification)
        {
            this.OnCollectionChanged(new MessageCommandCollectionChangedEventArgs(command, modification));
        }

        protected virtual void OnCollectionChanged(MessageCommandCollectionChangedEventArgs e)
        {
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, e);
            }
        }

        public virtual void Remove(MessageCommand command)
        {
            List.Remove(command);
        }

        // Event handling
        private void MessageCommand_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change of a contained command becomes a Changed notification with that
            // command as ChangedItem.
            OnCollectionChanged(sender as MessageCommand, CollectionItemModification.Changed);
        }

        public event MessageCommandCollectionChangedEventHandler CollectionChanged;
    }


}
