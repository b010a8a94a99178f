using BrinoLin.BasicDataTypes;
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Use this attribute to define a constraint for a data object.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
  public class ConstraintAttribute : ConstraintAndDependencyAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConstraintAttribute"/> class.
    /// </summary>
    /// <param name="constraintType">The constraint.</param>
    public ConstraintAttribute(Type constraintType) : base("Constraints", constraintType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstraintAttribute"/> class.
    /// </summary>
    /// <param name="constraintType">The constraint.</param>
    /// <param name="constraintArg">The constraint arg.</param>
    public ConstraintAttribute(Type constraintType, params string[] constraintArg)
      : base("Constraints", constraintType, constraintArg)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstraintAttribute"/> class.
    /// </summary>
    /// <param name="constraintType">The constraint.</param>
    /// <param name="usage">The Dependency Usage.</param>
    public ConstraintAttribute(Type constraintType, EConstraintDependencyUsage usage)
      : this(constraintType, usage, new string[0]) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstraintAttribute"/> class.
    /// </summary>
    /// <param name="constraintType">The constraint.</param>
    /// <param name="usage">The Dependency Usage.</param>
    /// <param name="constraintArg">The constraint arg.</param>
    public ConstraintAttribute(Type constraintType, EConstraintDependencyUsage usage, params string[] constraintArg)
      : base("Constraints", constraintType, usage, constraintArg) {}

    /// <summary>
    /// Applies this attribute to the given data object.
    /// </summary>
    /// <param name="dataObject">The data object.</param>
    public override void ApplyToDataObject(IDataObjectBase dataObject)
    {
      // The base class runs first. The array is then read back by _name ("Constraints"), so this
      // code expects the base step to have left an ObjectArrayDataObject under that name.
      base.ApplyToDataObject(dataObject);

      // The 'as' cast gives null if the attribute is missing or has another type. The next line
      // then throws a NullReferenceException.
      ObjectArrayDataObject arr = dataObject.Template.GetAttributeDataObject(_name) as ObjectArrayDataObject;
      // The array is grown by one and copied rather than changed in place. With two constraints
      // already stored, newarr has length 3 and this attribute goes into index 2, after the
      // earlier ones.
      ConstraintAttribute[] newarr = new ConstraintAttribute[arr.Value.Length + 1];
      arr.Value.CopyTo(newarr, 0);
      newarr[arr.Value.Length] = this;
      // Assigning a new array value replaces the old list. Because AllowMultiple is true, each
      // ConstraintAttribute on a field adds itself once in the order it is applied.
      arr.InitialVariantValue = new ObjectArrayValue(newarr);
    }

    /// <summary>
    /// Called if the attribute was not applied to the dataobject because of usage limitations that prevents applying it.
    /// </summary>
    /// <param name="dataObject">The data object.</param>
    internal override void NotAppliedToDataObjectDueToUsageLimitation(IDataObjectBase dataObject)
    {
      // When usage limits block the constraint, the object is marked as satisfied so an unapplied
      // constraint cannot leave it flagged as failing.
      base.NotAppliedToDataObjectDueToUsageLimitation(dataObject);
      ((IDataObjectStateWritable)dataObject).AreConstraintsSatisfied = true;
    }
  }
}
