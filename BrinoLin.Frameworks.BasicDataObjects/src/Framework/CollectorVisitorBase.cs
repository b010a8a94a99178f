/*
 * Visitor base that keeps, in visit order, each data object for which the derived CheckDataObject
 * returns true, and hands the kept objects out as an array. Descent and ascent calls do nothing,
 * so the result is flat whatever the tree depth. Nothing clears the list: objects accumulate
 * across traversals for the life of the visitor.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
  /// <summary>
  /// This implementation of the <see cref="IDataObjectVisitor"/> interface
  /// will collect all visited <see cref="IBasicDataObjectBase"/> objects.
  /// </summary>
  public abstract class CollectorVisitorBase: IDataObjectVisitor
  {
    #region CollectorVisitorBase Members

    /// <summary>
    /// Filter deciding whether a visited object is kept; it is called once per visit.
    /// </summary>
    abstract protected bool CheckDataObject( IBasicDataObjectBase dataObject );

    public IBasicDataObjectBase[] GetDataObjects()
    {
      // A new array is built on each call, so changing it does not affect the collected list, and
      // the list is not emptied.
      IBasicDataObjectBase[] dataObjects = new IBasicDataObjectBase[_collectedDataObjects.Count];

      _collectedDataObjects.CopyTo( dataObjects, 0 );

      return dataObjects;
    }

    #endregion

    #region Construction, initialization and destruction

    protected CollectorVisitorBase()
    {
    }

    #endregion

    #region IDataObjectVisitor Members

    void IDataObjectVisitor.VisitDataObject( IBasicDataObjectBase dataObject )
    {
      if (CheckDataObject( dataObject ))
      {
        _collectedDataObjects.Add( dataObject );
      }
    }

    void IDataObjectVisitor.DescendHierarchy( IBasicDataObjectTreeNode descendingTo )
    {
    }

    void IDataObjectVisitor.AscendHierarchy( IBasicDataObjectTreeNode ascendingFrom )
    {
    }

    #endregion

    private ArrayList _collectedDataObjects = new ArrayList();
  }
}
