using System.Collections.Generic;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  /// <summary>
  /// Data object tree visitor which collects data objects featuring a certain custom property
  /// </summary>
  /// <design>
  ///   <hlr-ref ref="3-1-375"/>
  /// </design>
  /// <design>
  ///   <realizes>3bbb0f33-d730-417a-853b-a291f88c3ed8</realizes>
  /// </design>
  public class CustomPropertiesCollectorVisitor : IDataObjectVisitor
  {
    private readonly string _key;
    /// <summary>
    /// Each visit adds to this list and duplicates are not filtered, so a visitor reused for a
    /// second walk returns the matches of both walks.
    /// </summary>
    private readonly List<IDataObjectBase> _result = new List<IDataObjectBase>();

    /// <summary>
    /// Create a new instance
    /// </summary>
    /// <param name="key">Identifier of the custom property to be searched for</param>
    /// <design>
    ///   <usage internal-from="FFOfflineBlock" type="Normal"/>
    /// </design>
    public CustomPropertiesCollectorVisitor(string key)
    {
      // The key is fixed for the visitor's lifetime.
      _key = key;
    }

    /// <summary>
    /// Get the list of data objects found
    /// </summary>
    /// <design>
    ///   <usage internal-from="FFOfflineBlock" type="Normal"/>
    /// </design>
    public IDataObjectBase[] Result { get { return _result.ToArray(); } }

    /// <inheritdoc/>
    public void AscendHierarchy(IDataObjectTreeNode ascendingFrom)
    { }

    /// <inheritdoc/>
    public void VisitDataObject(IDataObjectBase dataObject)
    {
      // Only the presence of the property matters here; its value is not examined. The ascend and
      // descend calls do nothing, so nesting depth does not change the result.
      if (dataObject.GetCustomProperty(_key) != null)
        _result.Add(dataObject);
    }

    /// <inheritdoc/>
    public void DescendHierarchy(IDataObjectTreeNode descendingTo)
    { }
  }
}
