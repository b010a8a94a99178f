using System;
using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
/// <summary>
/// This attribute indicates that parameters given in the constructor should be read from the device after this DO is written. This should be done after values might be changed by the device itself,
/// whether manually or by periodically controlling it.
/// </summary>
[AttributeUsage(AttributeTargets.Class|AttributeTargets.Field, AllowMultiple=false)]
public sealed class ReadParametersAfterWriteAttribute : DependencyAttribute
{
	/// <summary>
	/// Names the parameters that are read back after a write; they are handled by
	/// ReadParametersAfterWriteDependency.
	/// </summary>
	public ReadParametersAfterWriteAttribute(params string[] parameterNames)
		: base(typeof(ReadParametersAfterWriteDependency), parameterNames) { }

	public override void ApplyToDataObject(IDataObjectBase dataObject)
	{
		// Applies the dependency first, then adds the ReadParametersAfterWrite instance attribute
		// that marks the object.
		base.ApplyToDataObject(dataObject);
		((IDataObjectManagement)dataObject).CreateInstanceAttribute("ReadParametersAfterWrite");
	}

}
}
