using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
	///<summary>
	/// Implementation of <see cref="IDataObjectVisitor"/> that sets each
  /// visited DataObject to its default value.
  ///</summary>
  public class SetDefaultVisitor: IDataObjectVisitor
  {
    #region IDataObjectVisitor Members

    /// <summary>
    /// The reset goes through the VariantValue setter like any other assignment. Hierarchy steps
    /// are ignored, so every visited object is reset.
    /// </summary>
    void IDataObjectVisitor.VisitDataObject(IBasicDataObjectBase dataObject)
    {
      dataObject.VariantValue = dataObject.DefaultValue;
    }

    void IDataObjectVisitor.DescendHierarchy(IBasicDataObjectTreeNode descendingTo)
    {
    }

    void IDataObjectVisitor.AscendHierarchy(IBasicDataObjectTreeNode ascendingFrom)
    {
    }

    #endregion
  }
}
