using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Attribute for specifying the expected (formal) argument of a dependent value.
  /// </summary>
  /// <example>
  /// This description specifies an (external) dependency of some algorithm that needs a height (Z) to work:
  /// <code>[ Dependency(typeof(TrueFalseDescription), "Z", ParameterCreationType.Exists) ]</code>
  /// </example>
  /// <remarks>
  /// This class has been derived, but does not make use of all functionality, in order to be able to easily integrate later versions of the CoDIA framework
  /// </remarks>
  [AttributeUsage(AttributeTargets.Field, AllowMultiple=true)]
  public class DependencyAttribute : ConstraintAndDependencyAttributeBase
  {
    /// <summary>
    /// Default constructor using empty constraint arguments. For argument list see <see cref="ConstraintAndDependencyAttributeBase.ConstraintAndDependencyAttributeBase(string,System.Type,string[])"/>
    /// </summary>
    public DependencyAttribute(Type dependencyType)
      : base ("Dependencies", dependencyType)
    {}

    /// <summary>
    /// Directly specifies all values, allows for specifying any number of arguments. For argument list see <see cref="ConstraintAndDependencyAttributeBase.ConstraintAndDependencyAttributeBase(string,System.Type,string[])"/>
    /// </summary>
    public DependencyAttribute(Type dependencyType, params string[] dependencyArg)
      : base ("Dependencies", dependencyType, dependencyArg)
    {}

    /// <summary>
    /// Directly specifies all values, allows for any single composite value as argument. For argument list see <see cref="ConstraintAndDependencyAttributeBase.ConstraintAndDependencyAttributeBase(string,System.Type,EConstraintDependencyUsage,string[])"/>
    /// </summary>
    public DependencyAttribute(Type constraintType, EConstraintDependencyUsage usage, params string[] constraintArg)
      : base("Dependencies", constraintType, usage, constraintArg)
    {}

    /// <summary>
    /// Constructor using empty constraint arguments. For argument list see <see cref="ConstraintAndDependencyAttributeBase.ConstraintAndDependencyAttributeBase(string,System.Type,EConstraintDependencyUsage,string[])"/>
    /// </summary>
    public DependencyAttribute(Type constraintType, EConstraintDependencyUsage usage)
      : base("Dependencies", constraintType, usage)
    {}

    /// <summary>
    /// overloaded for reasons of backwards compatibility
    /// </summary>
    /// <param name="dataObject"></param>
    public override void ApplyToDataObject(IDataObjectBase dataObject)
    {
      // do the commit as usual (modulo adding new dependencies, not replacing)
      base.ApplyToDataObject (dataObject);

      // but add this dependency instead of remembering it as the only one
      ObjectArrayDataObject depArray = (dataObject.Template).GetAttributeDataObject(_name) as ObjectArrayDataObject;
      // Grows the array by one so each field attribute appends, keeping earlier dependencies
      // instead of replacing them; e.g. two attributes give length 2.
      DependencyAttribute[] newValue = new DependencyAttribute[depArray.Value.Length + 1];
      // The existing entries keep their order; the new one always goes last.
      depArray.Value.CopyTo(newValue, 0);
      newValue[newValue.Length-1] = this;
      // A new value object is assigned instead of editing the array in place, so the template gets
      // the whole grown array set at once.
      depArray.InitialVariantValue = new ObjectArrayValue (newValue);
    }
  }
}
