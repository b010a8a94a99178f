using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	/// <summary>
	/// Base for all publishers within the data object hierarchy (those objects that, once instantiated, invoke their subscribers whenever this is required by their internal workings).
	/// </summary>
	public abstract class SyncPublisherBase : ISyncPublisher
	{
    #region ISyncPublisher Member
    
    /// <summary>
    /// Copy-on-write list of using subscribers; null whenever it would be empty, so a fresh list is
    /// created on the first add.
    /// </summary>
    private SyncSubscriberList _usingSubscribers = null;

    /// <summary>
    /// Listening subscribers are kept apart from using ones and are always notified after them
    /// within one FireSubscriber call.
    /// </summary>
    private SyncSubscriberList _listeningSubscribers = null;
    
    /// <summary>
    /// A subscriber may add or remove subscribers from inside ChangedIndication; the read-only
    /// counter makes such edits go to a clone, so the loop never sees its list change.
    /// </summary>
    public virtual void FireSubscriber(IPublishingReasons reason, object argument)
    {
      LogTrace.Method.Enter(this, "FireSubscriber", reason, argument);

      // process using subscribers
      if (_usingSubscribers != null)
      {
        // make copy of reference, so that setting _usingSubscribers to null within the calls does not disturb
        SyncSubscriberList usingSubscribers = _usingSubscribers;
        // make subscribers read-only to avoid problem of sudden disappearance of subscribers
        _usingSubscribers.SetReadOnly();
        // fire
        foreach (ISyncSubscriber subscriber in usingSubscribers)
          subscriber.ChangedIndication(this, reason, argument);
        // release read-only flag, but only if still the same object (other wise _usingSubscribers was set to null whereupon it became invalid
        if (_usingSubscribers == usingSubscribers)
          _usingSubscribers.ReleaseReadOnly();
      }
      
      // process listening subscribers
      if (_listeningSubscribers != null)
      {
        // make copy of reference, so that setting _listeningSubscribers to null within the calls does not disturb
        SyncSubscriberList listeningSubscribers = _listeningSubscribers;
        // make subscribers read-only to avoid problem of sudden disappearance of subscribers
        _listeningSubscribers.SetReadOnly();
        // fire
        foreach (ISyncSubscriber subscriber in listeningSubscribers)
          subscriber.ChangedIndication(this, reason, argument);
        // release read-only flag, but only if still the same object (other wise _listeningSubscribers was set to null whereupon it became invalid)
        if (_listeningSubscribers == listeningSubscribers)
          _listeningSubscribers.ReleaseReadOnly();
      }
    }
		
		/// <summary>
		/// Precondition: a listening list must exist; with no listening subscriber the field is
		/// null and the ReadOnly check would throw.
		/// </summary>
		public virtual void RemoveListeningSubscriber(ISyncSubscriber subscriber)
		{
			DbC.Require(this, subscriber != null, "No subscriber object specified");
			// if read-only, prepare for write-operations by cloning the object
			if (_listeningSubscribers.ReadOnly)
				_listeningSubscribers = _listeningSubscribers.Clone();
			// If this runs during notification, the clone is edited and the loop keeps walking the
			// old list, so the removed subscriber is still called in that pass.
			_listeningSubscribers.Remove(subscriber);
			// set to null in case no objects are more subscribers
      if (_listeningSubscribers.Count == 0)
        _listeningSubscribers = null;
		}

    /// <summary>
    /// Adding during notification also goes to a clone, so the new subscriber is first called on
    /// the next FireSubscriber, not the running one.
    /// </summary>
    public virtual void AddListeningSubscriber(ISyncSubscriber subscriber)
		{
      DbC.Require(this, subscriber != null, "No subscriber object specified");
      if (_listeningSubscribers == null)
				_listeningSubscribers = new SyncSubscriberList();
			// if read-only, prepare for write-operations by cloning the object
			if (_listeningSubscribers.ReadOnly)
				_listeningSubscribers = _listeningSubscribers.Clone();
			_listeningSubscribers.Add(subscriber);
		}

		/// <summary>
		/// Fires to all subscribers, not just the new one, so every using and listening subscriber
		/// gets ValueChanged and FlagsChanged at once.
		/// </summary>
		public void AddListeningSubscriberFireUpdate (ISyncSubscriber subscriber)
		{
			AddListeningSubscriber(subscriber);
			FireSubscriber(PublishingReasons.CreateValueChangedFlagsChanged, EDataObjectFlags.None);
		}

		/// <summary>
		/// Same as the listening variant: the update reaches every subscriber, including ones
		/// already up to date.
		/// </summary>
		public void AddUsingSubscriberFireUpdate(ISyncSubscriber subscriber)
		{
			AddUsingSubscriber(subscriber);
			FireSubscriber(PublishingReasons.CreateValueChangedFlagsChanged, EDataObjectFlags.None);
		}

		public int NumberOfListeningSubscribers
		{
			get
			{
				return _listeningSubscribers == null ? 0 : _listeningSubscribers.Count;
			}
		}

		/// <summary>
		/// The same subscriber added twice is stored twice and so notified twice per fire; Remove
		/// takes out only one entry.
		/// </summary>
		public virtual void AddUsingSubscriber(ISyncSubscriber subscriber)
		{
			DbC.Require(this, subscriber != null, "No subscriber object specified");
			if (_usingSubscribers == null)
				_usingSubscribers = new SyncSubscriberList();
			// if read-only, prepare for write-operations by cloning the list
			if (_usingSubscribers.ReadOnly)
				_usingSubscribers = _usingSubscribers.Clone();
			_usingSubscribers.Add(subscriber);
		}

    /// <summary>
    /// Precondition: a using list must exist; with none the field is null and the ReadOnly check
    /// would throw.
    /// </summary>
    public virtual void RemoveUsingSubscriber(ISyncSubscriber subscriber)
    {
      DbC.Require(this, subscriber != null, "No subscriber object specified");
      // if read-only, prepare for write-operations by cloning the object
      if (_usingSubscribers.ReadOnly)
        _usingSubscribers = _usingSubscribers.Clone();
      _usingSubscribers.Remove(subscriber);
      // set to null in case no objects are more subscribers
      if (_usingSubscribers.Count == 0)
        _usingSubscribers = null;
    }
    
    public int NumberOfUsingSubscribers
    {
      get
      {
        return _usingSubscribers == null ? 0 : _usingSubscribers.Count;
      }
    }

    #endregion
	}

	/// <summary>
	/// Wrapper around ArrayList, enabling a read-only marking of the list.
	/// Used for the list of subscribers to a publisher.
	/// </summary>
	internal sealed class SyncSubscriberList : ICloneable, IEnumerable
	{
		// note that there is some overhead in this class, which could in principle be avoided, if accesses to the elements in _plst were avoided by direct access from SyncPublisherBase. However, it was decided NOT to do this for several reasons:
		// * higher efficiency is only valid for specific class
		// * safety in the code could be compromised
		// * C# does not provide s.th. like a friend setting
		// * inlining of these functions hopefully takes place anyway, reducing overhead to a minimum

		#region Read-only Functionality

		// make the list read-only
    internal void SetReadOnly()
    { _readOnlyCounter++; }

		// reset read-only-status
    internal void ReleaseReadOnly()
    { _readOnlyCounter--; }

		// test if read-only status is set
		internal bool ReadOnly
		{ get{ return _readOnlyCounter != 0; } }

		#endregion


		#region IList implementation

		/// <summary>
		/// Counts duplicates, so NumberOf... can exceed the number of distinct subscribers.
		/// </summary>
		public int Count
		{ get{ return _list.Count; } }

		/// <summary>
		/// Implements the ICloneable interface
		/// </summary>
		/// <remarks>
		/// A copy is made, bit the same references are chosen. Therefore the read-only status is removed.
		/// </remarks>
		object ICloneable.Clone()
		{ return this.Clone(); }

		/// <summary>
		/// Implements the ICloneable interface (only typed)
		/// </summary>
		public SyncSubscriberList Clone()
		{
			// The clone starts with counter 0, so it is writable even while the original is being
			// enumerated.
			SyncSubscriberList clone = new SyncSubscriberList();
			clone._list.AddRange(_list);
			return clone;
		}

		/// <summary>
		/// Adds an element to the end of the list.
		/// </summary>
		/// <param name="element">the element to add</param>
		public void Add(ISyncSubscriber element)
		{ _list.Add (element); }

		/// <summary>
		/// Removes the specified element from the list.
		/// </summary>
		/// <param name="element">The element to remove.</param>
		public void Remove(ISyncSubscriber element)
		{ _list.Remove(element); }

		/// <summary>
		/// Wrapping hides the ArrayList so callers cannot cast the enumerator back and reach the
		/// list.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{ return new SyncSubscriberListEnumerator(_list.GetEnumerator()); }
		
		public bool Contains(Object item)
		{ return _list.Contains(item); }


		#region SyncSubscriberListEnumerator

		private class SyncSubscriberListEnumerator : IEnumerator
		{
			public SyncSubscriberListEnumerator(IEnumerator internalEnumerator)
			{ _internalEnumerator = internalEnumerator; }

			public bool MoveNext()
			{ return _internalEnumerator.MoveNext(); }

			public void Reset()
			{ _internalEnumerator.Reset(); }

			public Object Current
			{ get{ return _internalEnumerator.Current; } }

			private readonly IEnumerator _internalEnumerator;
		}

		#endregion
		

		/// <summary>
		/// Internal list implementation.</summary>
		private readonly ArrayList _list = new ArrayList();
		/// <summary>
		/// A counter rather than a bool so nested FireSubscriber calls on the same list each
		/// release only their own mark; e.g. two nested fires give 2, then 1, then 0.
		/// </summary>
		private int _readOnlyCounter=0;				// read-only reference management
				
		#endregion
	}
}
