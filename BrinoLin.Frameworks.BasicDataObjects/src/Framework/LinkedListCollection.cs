/*
 * Lets a chain of ILinkedList nodes be walked with foreach. The collection holds the first node
 * and hands out a new enumerator for each loop, and the enumerator follows Next links until it
 * reaches null.
 */
using System.Collections;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
	/// <summary>
	/// Enumerator walking a linked list - holds the root node which is used
  /// to restart each iteration.
 	/// </summary>
  /// <version major="0" minor="1" />
  public class LinkedListEnumerator: IEnumerator
  {
    public 
      LinkedListEnumerator( ILinkedList root )
    {
      _root = root;
    }

    /// <summary>
    /// Null before the first MoveNext and again after the last node.
    /// </summary>
    public ILinkedList Current 
    {
      get
      {
        return _current;
      }
    }

    #region IEnumerator Members

    void IEnumerator.Reset()
    {
      _current = null;
    }

    object IEnumerator.Current
    {
      get
      {
        return _current;
      }
    }

    bool IEnumerator.MoveNext()
    {
      // A null current means not yet started or reset, so this MoveNext returns the root; a null
      // root gives an empty walk. Past the end current is null again, so one more MoveNext starts
      // over from the root.
      if( _current == null )
      {
        _current = _root;
      }
      else
      {
        _current = _current.Next;
      }

      return !(_current == null);
    }

    #endregion

    #region Private Members
    private ILinkedList _root;
    private ILinkedList _current;
    #endregion
  }

  /// <summary>
  /// Holds only the first node; each enumeration starts fresh from it.
  /// </summary>
  public class LinkedListCollection : IEnumerable
  {
    public LinkedListCollection( ILinkedList root )
    {
      _root = root;
    }

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return new LinkedListEnumerator( _root );
    }

    #endregion

    #region Private
    private ILinkedList _root;
    #endregion
  }
}
