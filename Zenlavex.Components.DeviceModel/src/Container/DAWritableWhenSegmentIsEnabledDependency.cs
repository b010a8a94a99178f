namespace Zenlavex.Components.DeviceModel.Container
{
  using BrinoLin.Infrastructure.DesignByContract;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.Framework;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

  /// <summary>
  /// A segment parameter may be written only while its segment is activated: segment i (0 to 3,
  /// the index of the segment container in the model) is activated when the number of activated
  /// segments (the argument) is greater than i.
  /// </summary>
  class DAWritableWhenSegmentIsEnabledDependency : ArgumentListeningDependencyBase
  {
    public override void PerformDbCChecks()
    {
      DbC.Require(this, this.Arguments.Length == 1 && this.Arguments[0] is EnumerationDataObjectBase, "DAWritableWhenSegmentIsEnabledDependency requires the number of activated segments as its argument");
    }

    public override void Calculate(object sender)
    {
      int enabledSegments = ((EnumerationDataObjectBase)this.Arguments[0]).Value;
      ((IDataObjectStateWritable)this.DataObject).IsDAWritable = SegmentIndex() < enabledSegments;
    }

    private int SegmentIndex()
    {
      IDataObjectParent segment = this.DataObject.Parent;
      if (segment != null)
      {
        // the segment containers are named "Segment[0]" to "Segment[3]"
        string name = segment.Name;
        int open = name.LastIndexOf('[');
        int index;
        if (open >= 0 && int.TryParse(name.Substring(open + 1).TrimEnd(']'), out index))
          return index;
      }
      return 0;
    }
  }
}
