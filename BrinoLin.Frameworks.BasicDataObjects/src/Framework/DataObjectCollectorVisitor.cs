/*
 * Visitor that gathers visited data objects by testing their flags against two optional masks. It
 * keeps an object whose flags share a bit with the set mask and share no bit with the unset mask.
 * A null mask drops its test, so with both masks null every visited object is kept. Descent and
 * ascent are ignored, and objects build up across visits.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
	///<summary>
	/// Visitor collecting all visited BasicDataObjects whose flags
  /// match the given set mask and do not match the given unset mask.
	///</summary>
  public class DataObjectCollectorVisitor: IDataObjectVisitor
  {
    #region Construction, initialization and destruction
    
    public
      DataObjectCollectorVisitor( IBasicDataObjectFlagsValue setFlagsMask
      , IBasicDataObjectFlagsValue unsetFlagsMask )
    {
      _setFlagsMask      = setFlagsMask;
      _unsetFlagsMask    = unsetFlagsMask;

      _collectedDataObjects = new ArrayList();
    }

    #endregion

    #region IDataObjectVisitor Members

    void IDataObjectVisitor.VisitDataObject( IBasicDataObjectBase dataObject )
    {
      // Example: with set mask DAWritable and unset mask NotApplicable, an object flagged
      // DAWritable is kept. One flagged DAWritable plus NotApplicable is rejected by the second
      // test, and one flagged None is rejected here.
      if( _setFlagsMask != null && !dataObject.Flags.TestBinaryAnd( _setFlagsMask ) )
      {
        return;
      }

      if( _unsetFlagsMask != null && dataObject.Flags.TestBinaryAnd( _unsetFlagsMask ) )
      {
        return;
      }

      _collectedDataObjects.Add( dataObject );
    }

    void IDataObjectVisitor.DescendHierarchy( IBasicDataObjectTreeNode descendingTo )
    {
    }

    void IDataObjectVisitor.AscendHierarchy( IBasicDataObjectTreeNode ascendingFrom )
    {
    }

    #endregion

    #region Newly added members

    /// <summary>
    /// Copies the list into a new array, so later visits do not change an array already returned.
    /// </summary>
    public IBasicDataObjectBase[] GetDataObjects()
    {
      IBasicDataObjectBase[] colDataObjects = new IBasicDataObjectBase[ _collectedDataObjects.Count ];

      _collectedDataObjects.CopyTo( colDataObjects, 0 );

      return colDataObjects;
    }

    #endregion

    #region Protected Members

    private IBasicDataObjectFlagsValue _setFlagsMask, _unsetFlagsMask;

    #endregion

    #region Protected Members and Methods

    private ArrayList _collectedDataObjects;

    #endregion

  }
}
