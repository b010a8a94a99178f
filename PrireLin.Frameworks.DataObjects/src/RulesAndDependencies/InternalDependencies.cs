using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Dependency to make RecordDataObject DAWritable when the two passed arguments have the same
  /// hashcode (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  class DynamicIfArgumentsAndParametersEqualDependency : XIfArgumentsAndParametersYDependencyBase
  {
    #region Recoded from base class

    /// <summary>
    /// This dependency can only be used on dataObjects which are no RecordDataObjects
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // The attribute's Create handles records through RecordIsDAWritable. This dependency writes
      // the per-object flags, so it rejects records.
      DbC.Require (this, !DataObject.IsRecord, "This dependency cannot be used on RecordDataObjects!");
    }

    /// <summary>
    /// <seealso cref="XIfArgumentsAndParametersYDependencyBase.SetTargetObjectAttributes"/>
    /// </summary>
    protected override void SetTargetObjectAttributes (ComparisonResult comparisonResult, int equal, int count)
    {
      // All arguments equal makes the target DA-writable and lifts freezing. Any other result
      // makes it frozen and not writable.
      bool result = (comparisonResult == ComparisonResult.AllEqual);
      // IsFreezable, FreezeBeforeWrite and IsDAWritable are always set together from the same
      // result, so they never disagree.
      DataObject.IsFreezable = !result;
      DataObject.FreezeBeforeWrite = !result;
      DataObject.IsDAWritable = !result;
    }

    #endregion

  } // End DynamicIfArgumentsAndParametersEqualDependency


  #region Similar to base class

  /// <summary>
  /// Dependency to make RecordDataObject DAWritable when the two passed arguments have <b>not</b> the same
  /// hashcode (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  class DynamicIfArgumentsAndParametersUnequalDependency : XIfArgumentsAndParametersYDependencyBase
  {
    #region Recoded from base class

    /// <summary>
    /// This dependency can only be used on dataObjects which are no RecordDataObjects
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // Records are excluded here for the same reason as in the equal dependency.
      DbC.Require (this, !DataObject.IsRecord, "This dependency cannot be used on RecordDataObjects!");
    }

    /// <summary>
    /// <seealso cref="XIfArgumentsAndParametersYDependencyBase.SetTargetObjectAttributes"/>
    /// </summary>
    protected override void SetTargetObjectAttributes (ComparisonResult comparisonResult, int equal, int count)
    {
      // Only NoneEqual enables writing. A partial match keeps the target frozen and not writable.
      bool result = (comparisonResult == ComparisonResult.NoneEqual);
      DataObject.IsFreezable = !result;
      DataObject.FreezeBeforeWrite = !result;
      DataObject.IsDAWritable = !result;
    }

    #endregion

  } // End DynamicIfArgumentsAndParametersUnequalDependency


  /// <summary>
  /// Dependency to make RecordDataObject DAWritable when <b>at least one</b> of the two arguments
  /// has the same
  /// hashcode (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  class DynamicIfArgumentsAndParametersAnyEqualDependency : XIfArgumentsAndParametersYDependencyBase
  {
    #region Recoded from base class

    /// <summary>
    /// This dependency can only be used on dataObjects which are no RecordDataObjects
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // Records are rejected here for the same reason as in the equal dependency.
      DbC.Require (this, !DataObject.IsRecord, "This dependency cannot be used on RecordDataObjects!");
    }

    /// <summary>
    /// <seealso cref="XIfArgumentsAndParametersYDependencyBase.SetTargetObjectAttributes"/>
    /// </summary>
    protected override void SetTargetObjectAttributes (ComparisonResult comparisonResult, int equal, int count)
    {
      // Any result except NoneEqual enables writing, so even a single matching argument is enough.
      bool result = (comparisonResult != ComparisonResult.NoneEqual);
      DataObject.IsFreezable = !result;
      DataObject.FreezeBeforeWrite = !result;
      DataObject.IsDAWritable = !result;
    }

    #endregion

  } // End DynamicIfArgumentsAndParametersAnyEqualDependency


  /// <summary>
  /// Dependency to make RecordDataObject DAWritable when <b>at least one</b> of the two arguments
  /// has <b>not</b> the same
  /// hashcode (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  class DynamicIfArgumentsAndParametersAnyUnequalDependency : XIfArgumentsAndParametersYDependencyBase
  {
    #region Recoded from base class

    /// <summary>
    /// This dependency can only be used on dataObjects which are no RecordDataObjects
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // Records are rejected here for the same reason as in the equal dependency.
      DbC.Require (this, !DataObject.IsRecord, "This dependency cannot be used on RecordDataObjects!");
    }

    /// <summary>
    /// <seealso cref="XIfArgumentsAndParametersYDependencyBase.SetTargetObjectAttributes"/>
    /// </summary>
    protected override void SetTargetObjectAttributes (ComparisonResult comparisonResult, int equal, int count)
    {
      // Any result except AllEqual enables writing, so a single mismatching argument is enough.
      bool result = (comparisonResult != ComparisonResult.AllEqual);
      DataObject.IsFreezable = !result;
      DataObject.FreezeBeforeWrite = !result;
      DataObject.IsDAWritable = !result;
    }

    #endregion

  } // End DynamicIfArgumentsAndParametersAnyUnequalDependency


  #endregion

} // End namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
