/*
 * Keeps ISyncSubscriber objects in a HybridDictionary with each subscriber as both key and value.
 * Lookup and removal go by key, and enumeration yields the subscribers themselves rather than
 * dictionary entries, in the dictionary's order. Clone builds a new list that shares the same
 * subscriber objects, so the copy can be walked while the original changes. ReadOnly is only
 * stored and read back; no operation here checks it.
 */
using System;
using System.Collections;
using System.Collections.Specialized;


namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
  public sealed class SyncSubscriberList: IEnumerable, ICloneable
  {
    #region Instance construction

    public SyncSubscriberList()
    {
    }

    #endregion

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return Clone();
    }

    public SyncSubscriberList Clone()
    {
      // The clone starts with ReadOnly false whatever this list's setting is.
      SyncSubscriberList clonedList = new SyncSubscriberList();

      foreach (DictionaryEntry entry in _list)
      {
        clonedList._list[ entry.Key ] = entry.Value;
      }

      return clonedList;
    }

    #endregion

    #region Public list interface
    
    public bool ReadOnly
    {
      get { return _readOnly; }
      set { _readOnly = value; }
    }

    public int Count
    {
      get { return _list.Count; }
    }

    public void Add( ISyncSubscriber element )
    {
      // The dictionary throws on a duplicate subscriber and on a null one.
      _list.Add( element, element );
    }

    public void Remove( ISyncSubscriber element )
    {
      // Removing a subscriber that is not present does nothing.
      _list.Remove( element );
    }

    #endregion
    
    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      // The wrapper makes foreach see each entry's value, which is the subscriber.
      SyncSubscriberListEnumerator listEnumerator = new SyncSubscriberListEnumerator( _list.GetEnumerator() );

      return listEnumerator;
    }

    #endregion

    #region Private inner class

    private class SyncSubscriberListEnumerator : IEnumerator
    {
      public 
        SyncSubscriberListEnumerator( IEnumerator internalEnumerator )
      {
        _internalEnumerator = internalEnumerator;
      }

      public bool MoveNext()
      {
        return _internalEnumerator.MoveNext();
      }

      public void Reset()
      {
        _internalEnumerator.Reset();
      }

      public object Current
      {
        // Unwraps the DictionaryEntry; its Key is the same object as its Value.
        get { return ((DictionaryEntry)_internalEnumerator.Current).Value; }
      }

      private IEnumerator _internalEnumerator;
    }

    #endregion

    #region Private members - the list

    /// <summary>
    /// A key lookup, which for this list means the subscriber itself.
    /// </summary>
    public bool Contains( object item )
    {
      return (_list.Contains( item ));
    }

    #endregion

    #region Private members and methods

    private bool _readOnly;
    private HybridDictionary _list = new HybridDictionary();
    #endregion

  }
}
