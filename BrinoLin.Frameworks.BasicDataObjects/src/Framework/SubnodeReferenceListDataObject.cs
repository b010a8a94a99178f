/*
 * Presents a navigation node's subnodes as a list of references. Each read of VariantValue builds
 * a fresh list from the full qualified names of the subnodes, in enumeration order.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
  /// <summary>
  /// List of reference DOs.
  /// </summary>
  /// <version major="0" minor="1" />
  internal class SubnodeReferenceListDataObject: DataObjectNavigationDataObjectBase
  {
    #region Instance construction

    public SubnodeReferenceListDataObject( IBasicDataObjectNavigation tree )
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

        // Sized from NumberOfSubnodes before Subnodes is enumerated, so that count must match the
        // number of enumerated items or the loop overruns or leaves trailing nulls.
        DataObjectReferenceValue[] refVals =
          new DataObjectReferenceValue[ Tree.NumberOfSubnodes ];

        foreach( IBasicDataObjectNavigation childTreeObject in Tree.Subnodes )
        {
          refVals[ i ] = childTreeObject.FullQualifiedName;

          i++;
        }

        return new DataObjectReferenceListValue( refVals );
      }
    }

    #endregion
  }
}
