/*
 * Holds Observer objects and keeps each one's Parent pointing at the collection that holds it,
 * using the CollectionBase insert, remove and clear hooks. An observer added here is first taken
 * out of any collection it was in, and it takes the collection's owner if it has none. Enable,
 * Disable, SuspendUpdates, ResumeUpdates, Release and Refresh forward the same call to every
 * observer in list order, so a container control can drive all its observers at once.
 */
using System;
using System.Collections;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Collection of observer objects.
    /// </summary>
    public class ObserverCollection : CollectionBase
    {
        private object owner;
        private object tag;

        public ObserverCollection()
        {
        }
        
        /// <summary>
        /// InnerList.AddRange skips the OnInsert hook, so copied observers keep their Parent and
        /// Owner, and Parent still names the source collection.
        /// </summary>
        public ObserverCollection(ObserverCollection coll)
        {
            this.InnerList.AddRange(coll);
        }

        ///Container controls are those that contain multiple observers.
        public ObserverCollection(object owner)
        {
            this.owner = owner;
        }

        /// Use the next constructor with container controls to pre-create named
        /// observers for each subscription needed by the control.
        public ObserverCollection(object owner, int observerCount) : this(owner)
        {       
            // Each new Observer is built with the owner and added through Add, so OnInsert sets
            // its Parent. A count of zero or less adds none.
            for (int i = 0; i < observerCount; ++i)
            {
                this.Add(new Observer(owner));
            }
        }

        /// <summary>
        /// Arbitrary data used to keep track of the owner of
        /// the observer collection.
        /// 
        /// For example: parameter groups use this collection
        /// to track contained parameters.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Retrieve an observer in the collection.
        /// </summary>
        public Observer this[int index]
        {
            get
            {
                // An index out of range returns null instead of throwing, so callers must check
                // the result.
                if (index >= 0 &&
                    index < Count)
                {
                    return (Observer) List[index];
                }
                else
                {
                    return null;
                }
            }
        }

        public bool Contains(Observer observer)
        {
            return (List.Contains(observer));
        }
        
        public int IndexOf(Observer observer)
        {
            return List.IndexOf(observer);
        }

        public int Add(Observer observer)
        {
            return List.Add(observer);
        }

        public void Remove(Observer observer)
        {
            int observerIndex = List.IndexOf(observer);

            // Removing an observer that is not present does nothing. RemoveAt runs OnRemove, which
            // clears the observer's Parent.
            if (observerIndex > -1)
            {
                List.RemoveAt(observerIndex);
            }
        }

        /// <summary>
        /// Removes by position and returns the removed observer, or null when the index is out of
        /// range.
        /// </summary>
        private Observer Remove(int observerIndex)
        {
            if (observerIndex >= 0 &&
                observerIndex < List.Count)
            {
                Observer observer = (Observer) List[observerIndex];
                List.RemoveAt(observerIndex);

                return observer;
            }
            else
            {
                return null;
            }
        }

        protected override void OnInsert(int index, object value)
        {
            Observer observer = value as Observer;
            
            // Removing the observer from its old collection first keeps it in only one collection.
            // Adding an observer that is already here removes its earlier entry, so after Add it
            // appears once, at the end.
            if (observer.Parent != null)
            {
                observer.Parent.Remove(observer);
            }
            
            observer.Parent = this;
            
            // An owner already set on the observer is kept; only a null owner is replaced by this
            // collection's owner.
            if (observer.Owner == null)
            {
                observer.Owner = owner;
            }
        }

        /// <summary>
        /// Runs before the entry leaves the list and detaches the observer so it no longer reports
        /// this collection as its Parent.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            Observer observer = value as Observer;

            observer.Parent = null;
        }
        
        /// <summary>
        /// CollectionBase calls this before emptying the list, so each observer can still be
        /// reached here to clear its Parent.
        /// </summary>
        protected override void OnClear()
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = (Observer) List[i];

                observer.Parent = null;
            }
        }

        public void Enable()
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = List[i] as Observer;
                observer.Enabled = true;
            }
        }

        public void Disable()
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = List[i] as Observer;
                observer.Enabled = false;
            }
        }

        public void SuspendUpdates()
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = List[i] as Observer;

                observer.SuspendUpdates();
            }
        }

        /// <summary>
        /// The same triggerRefresh value is passed to every observer.
        /// </summary>
        public void ResumeUpdates(bool triggerRefresh)
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = List[i] as Observer;
                
                observer.ResumeUpdates(triggerRefresh);
            }
        }

        public void Release()
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = List[i] as Observer;

                observer.Release();
            }
        }

        public void Refresh()
        {
            for (int i = 0; i < List.Count; ++i)
            {
                Observer observer = List[i] as Observer;

                observer.Refresh();
            }
        }
    }
}
