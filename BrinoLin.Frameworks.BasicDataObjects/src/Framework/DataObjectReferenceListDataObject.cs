/*
 * Presents the data objects of a navigation tree node as a list of references. Each read of
 * VariantValue builds a fresh reference list from the full qualified names of the node's data
 * objects, in enumeration order.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
  /// <summary>
  /// List of reference DOs.
  /// </summary>
  /// <version major="0" minor="1" />
  internal class DataObjectReferenceListDataObject : DataObjectNavigationDataObjectBase
	{
    #region Instance construction

    public DataObjectReferenceListDataObject( IBasicDataObjectNavigation tree )
      : base( tree )
    {
    }

    #endregion

    #region IBasicObject Members - ValueType and its implementation

    public override BrinoLinValue VariantValue
    {
      get
      {
        int i = 0;

        // The array is sized from NumberOfDataObjects before DataObjects is enumerated, so the two
        // must agree. Extra enumerated items would run past the array, and missing ones would
        // leave null entries at the end.
        DataObjectReferenceValue[] refVals =
          new DataObjectReferenceValue[ Tree.NumberOfDataObjects ];

        foreach( IBasicDataObjectName childTreeObject in Tree.DataObjects )
        {
          // The name is stored directly as a DataObjectReferenceValue element.
          refVals[ i ] = childTreeObject.FullQualifiedName;

          i++;
        }

        return new DataObjectReferenceListValue( refVals );
      }
    }

    #endregion
  }
}
