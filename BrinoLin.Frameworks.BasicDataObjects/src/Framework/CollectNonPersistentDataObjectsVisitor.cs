using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
  /// <summary>
  /// The signature of this visitor describes the nature of objects that
  /// it collects when being applied to BasicDataObjects.
  /// </summary>
  public class CollectNonPersistentDataObjectsVisitor: CollectorVisitorBase
  {
    #region Construction, initialization and destruction
    public 
      CollectNonPersistentDataObjectsVisitor(): base()
    {
    }

    #endregion

    #region CollectorVisitorBase Members

    /// <summary>
    /// Collects objects not marked for persistence. The cast throws if the object does not
    /// implement IBasicDataObjectFlagsWritable.
    /// </summary>
    protected override bool CheckDataObject( IBasicDataObjectBase dataObject )
    {
      return (! ((IBasicDataObjectFlagsWritable)dataObject).IncludeInPersistence);
    }

    #endregion
  }
}
