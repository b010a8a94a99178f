using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  #region Dependency attribute classes

  /// <summary>
  /// Attribute to be put either on a RecordDataObject class or a RecordDataObject attribute
  /// directly which sets the RecordDataObject DAWritable when the two arguments passed to the target
  /// have the same hashcode (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Maps to <see cref="DynamicIfArgumentsAndParametersEqualDependency"/>
  /// </para>
  /// <para>
  /// To avoid freezing over all records the flag <see cref="IgnoreNotApplicableParameters"/> is
  /// necessary.<br/>
  /// If in one case the records needs to be DAWritable when we have arguments with the same
  /// hashcodes and all other cases with not all parameters need to get timestamps this
  /// flag must be set to true. This leads at runtime
  /// to constraint un- and re-registrations which of course leads to a decreased performance.
  /// </para>
  /// </remarks>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DAWritableIfArgumentsAndParametersEqualAttribute : ParameterDependencyAttribute
  {
    /// <summary>
    /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
    /// </summary>
    public DAWritableIfArgumentsAndParametersEqualAttribute(params object[] argumentsAndParameters)
       : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
    {
    }

    public DAWritableIfArgumentsAndParametersEqualAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
       : base(typeof(DAWritableIfArgumentsAndParametersEqualDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
    {
    }

    /// <summary>
    /// The data object paths and their parameters given as two lists.
    /// </summary>
    public DAWritableIfArgumentsAndParametersEqualAttribute(EConstraintDependencyUsage usage, string[] arguments, object[] parameters)
       : base(typeof(DAWritableIfArgumentsAndParametersEqualDependency), usage, parameters, arguments)
    {
    }

    #region Properties

    /// <summary>
    /// Forwarded to the created dependency.
    /// </summary>
    public bool IgnoreNotApplicableParameters { get; set; }

    /// <summary>
    /// Initial DAWritable state of the target.
    /// </summary>
    public bool IsInitiallyDAWritable { get; set; }

    /// <summary>
    /// Freeze the session before writing the target.
    /// </summary>
    public bool FreezeSessionBeforeWrite { get; set; }

    #endregion

    #region Recoded methods from base class

    /// <summary>
    /// <seealso cref="ParameterDependencyAttribute.Create"/>
    /// </summary>
    public override ConstraintAndDependencyBase Create (IAttribute dataObject, IDataObjectTreeNode tree)
    {
      // Records hold writability in RecordIsDAWritable, while plain objects use the per-object
      // flags. The dependency created next handles only plain objects.
      if (dataObject.IsRecord)
        ((dataObject as IRecordDataObjectBase)).RecordIsDAWritable = IsInitiallyDAWritable;
      else
      {
        // The target is made freezable up front, so the initial state stays consistent until the
        // dependency first evaluates.
        dataObject.IsFreezable = true;
        dataObject.FreezeBeforeWrite = FreezeSessionBeforeWrite;
        dataObject.IsDAWritable = IsInitiallyDAWritable;
      }
      // base.Create must return an XIfArgumentsAndParametersYDependencyBase. Any other type gives
      // null here, and the next line would then fail.
      XIfArgumentsAndParametersYDependencyBase zeroDependency = 
        base.Create (dataObject, tree) as XIfArgumentsAndParametersYDependencyBase;
      // The flag can only be forwarded after the dependency exists, so this must come after
      // base.Create.
      zeroDependency.IgnoreNotApplicableParameters = IgnoreNotApplicableParameters;
      return zeroDependency;
    }
    #endregion

  } // End DAWritableIfArgumentsAndParametersEqualAttribute


  /// <summary>
  /// Attribute to be put either on a RecordDataObject class or a RecordDataObject attribute
  /// directly which sets the RecordDataObject DAWritable when the two arguments passed to the target
  /// have <b>not</b> the same hashcode 
  /// (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Maps to <see cref="DynamicIfArgumentsAndParametersUnequalDependency"/>
  /// </para>
  /// <para>
  /// To avoid freezing over all records the flag <see cref="IgnoreNotApplicableParameters"/> is
  /// necessary.<br/>
  /// If in one case the records needs to be DAWritable when we have arguments with the same
  /// hashcodes and all other cases with not all parameters need to get timestamps this
  /// flag must be set to true. This leads at runtime
  /// to constraint un- and re-registrations which of course leads to a decreased performance.
  /// </para>
  /// </remarks>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DAWritableIfArgumentsAndParametersUnequalAttribute : ParameterDependencyAttribute
  {
    /// <summary>
    /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
    /// </summary>
    public DAWritableIfArgumentsAndParametersUnequalAttribute(params object[] argumentsAndParameters)
       : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
    {
    }

    public DAWritableIfArgumentsAndParametersUnequalAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
       : base(typeof(DAWritableIfArgumentsAndParametersUnequalDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
    {
    }

    #region Properties

    /// <summary>
    /// Forwarded to the created dependency.
    /// </summary>
    public bool IgnoreNotApplicableParameters { get; set; }

    /// <summary>
    /// Initial DAWritable state of the target.
    /// </summary>
    public bool IsInitiallyDAWritable { get; set; }

    /// <summary>
    /// Freeze the session before writing the target.
    /// </summary>
    public bool FreezeSessionBeforeWrite { get; set; }

    #endregion

    #region Recoded methods from base class

    /// <summary>
    /// <seealso cref="ParameterDependencyAttribute.Create"/>
    /// </summary>
    public override ConstraintAndDependencyBase Create (IAttribute dataObject, IDataObjectTreeNode tree)
    {
      // Records hold writability in RecordIsDAWritable, while plain objects use the per-object
      // flags.
      if (dataObject.IsRecord)
        ((dataObject as IRecordDataObjectBase)).RecordIsDAWritable = IsInitiallyDAWritable;
      else
      {
        // The target is made freezable until the dependency first evaluates.
        dataObject.IsFreezable = true;
        dataObject.FreezeBeforeWrite = FreezeSessionBeforeWrite;
        dataObject.IsDAWritable = IsInitiallyDAWritable;
      }
      // The result must be an XIfArgumentsAndParametersYDependencyBase, or the next line fails on
      // null.
      XIfArgumentsAndParametersYDependencyBase zeroDependency = 
        base.Create (dataObject, tree) as XIfArgumentsAndParametersYDependencyBase;
      zeroDependency.IgnoreNotApplicableParameters = IgnoreNotApplicableParameters;
      return zeroDependency;
    }
    #endregion

  } // End DAWritableIfArgumentsAndParametersUnequalAttribute


  /// <summary>
  /// Attribute to be put either on a RecordDataObject class or a RecordDataObject attribute
  /// directly which sets the RecordDataObject DAWritable when <i>at least one</i> arguments 
  /// passed to the target
  /// has the same hashcode (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Maps to <see cref="DynamicIfArgumentsAndParametersAnyEqualDependency"/>
  /// </para>
  /// <para>
  /// To avoid freezing over all records the flag <see cref="IgnoreNotApplicableParameters"/> is
  /// necessary.<br/>
  /// If in one case the records needs to be DAWritable when we have arguments with the same
  /// hashcodes and all other cases with not all parameters need to get timestamps this
  /// flag must be set to true. This leads at runtime
  /// to constraint un- and re-registrations which of course leads to a decreased performance.
  /// </para>
  /// </remarks>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DAWritableIfArgumentsAndParametersAnyEqualAttribute : ParameterDependencyAttribute
  {
    /// <summary>
    /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
    /// </summary>
    public DAWritableIfArgumentsAndParametersAnyEqualAttribute(params object[] argumentsAndParameters)
       : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
    {
    }

    public DAWritableIfArgumentsAndParametersAnyEqualAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
       : base(typeof(DAWritableIfArgumentsAndParametersAnyEqualDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
    {
    }

    #region Properties

    /// <summary>
    /// Forwarded to the created dependency.
    /// </summary>
    public bool IgnoreNotApplicableParameters { get; set; }

    /// <summary>
    /// Initial DAWritable state of the target.
    /// </summary>
    public bool IsInitiallyDAWritable { get; set; }

    /// <summary>
    /// Freeze the session before writing the target.
    /// </summary>
    public bool FreezeSessionBeforeWrite { get; set; }

    #endregion

    #region Recoded methods from base class

    /// <summary>
    /// <seealso cref="ParameterDependencyAttribute.Create"/>
    /// </summary>
    public override ConstraintAndDependencyBase Create (IAttribute dataObject, IDataObjectTreeNode tree)
    {
      // Records hold writability in RecordIsDAWritable, while plain objects use the per-object
      // flags.
      if (dataObject.IsRecord)
        ((dataObject as IRecordDataObjectBase)).RecordIsDAWritable = IsInitiallyDAWritable;
      else
      {
        // The target is made freezable until the dependency first evaluates.
        dataObject.IsFreezable = true;
        dataObject.FreezeBeforeWrite = FreezeSessionBeforeWrite;
        dataObject.IsDAWritable = IsInitiallyDAWritable;
      }
      // The result must be an XIfArgumentsAndParametersYDependencyBase, or the next line fails on
      // null.
      XIfArgumentsAndParametersYDependencyBase zeroDependency = 
        base.Create (dataObject, tree) as XIfArgumentsAndParametersYDependencyBase;
      zeroDependency.IgnoreNotApplicableParameters = IgnoreNotApplicableParameters;
      return zeroDependency;
    }
    #endregion

  } // End DAWritableIfArgumentsAndParametersAnyEqualAttribute


  /// <summary>
  /// Attribute to be put either on a RecordDataObject class or a RecordDataObject attribute
  /// directly which sets the RecordDataObject DAWritable when <i>at least one</i> arguments 
  /// passed to the target
  /// has <i>not</i> the same hashcode 
  /// (implementation of the <see cref="object.GetHashCode()"/> method.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Maps to <see cref="DynamicIfArgumentsAndParametersAnyUnequalDependency"/>
  /// </para>
  /// <para>
  /// To avoid freezing over all records the flag <see cref="IgnoreNotApplicableParameters"/> is
  /// necessary.<br/>
  /// If in one case the records needs to be DAWritable when we have arguments with the same
  /// hashcodes and all other cases with not all parameters need to get timestamps this
  /// flag must be set to true. This leads at runtime
  /// to constraint un- and re-registrations which of course leads to a decreased performance.
  /// </para>
  /// </remarks>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DAWritableIfArgumentsAndParametersAnyUnequalAttribute : ParameterDependencyAttribute
  {
    /// <summary>
    /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
    /// </summary>
    public DAWritableIfArgumentsAndParametersAnyUnequalAttribute(params object[] argumentsAndParameters)
       : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
    {
    }

    public DAWritableIfArgumentsAndParametersAnyUnequalAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
       : base(typeof(DAWritableIfArgumentsAndParametersAnyUnequalDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
    {
    }

    #region Properties

    /// <summary>
    /// Forwarded to the created dependency.
    /// </summary>
    public bool IgnoreNotApplicableParameters { get; set; }

    /// <summary>
    /// Initial DAWritable state of the target.
    /// </summary>
    public bool IsInitiallyDAWritable { get; set; }

    /// <summary>
    /// Freeze the session before writing the target.
    /// </summary>
    public bool FreezeSessionBeforeWrite { get; set; }

    #endregion

    #region Recoded methods from base class

    /// <summary>
    /// <seealso cref="ParameterDependencyAttribute.Create"/>
    /// </summary>
    public override ConstraintAndDependencyBase Create (IAttribute dataObject, IDataObjectTreeNode tree)
    {
      // Records hold writability in RecordIsDAWritable, while plain objects use the per-object
      // flags.
      if (dataObject.IsRecord)
        ((dataObject as IRecordDataObjectBase)).RecordIsDAWritable = IsInitiallyDAWritable;
      else
      {
        // The target is made freezable until the dependency first evaluates.
        dataObject.IsFreezable = true;
        dataObject.FreezeBeforeWrite = FreezeSessionBeforeWrite;
        dataObject.IsDAWritable = IsInitiallyDAWritable;
      }
      // The result must be an XIfArgumentsAndParametersYDependencyBase, or the next line fails on
      // null.
      XIfArgumentsAndParametersYDependencyBase zeroDependency = 
        base.Create (dataObject, tree) as XIfArgumentsAndParametersYDependencyBase;
      zeroDependency.IgnoreNotApplicableParameters = IgnoreNotApplicableParameters;
      return zeroDependency;
    }
    #endregion

  } // End DAWritableIfArgumentsAndParametersAnyUnequalAttribute

  #endregion

} // End namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
