/*
 * Plain dependency attribute. Each constructor ends in the three-argument one, which defaults
 * usage to Both and the arguments to an empty array. It passes the fixed name "Dependency" to the
 * base, so applying it creates a "Dependency" attribute data object on the template, and Create is
 * inherited unchanged.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// A not extended DependencyAttribtue used for instantiation of generic dependencis.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public class DependencyAttribute : ConstraintAndDependencyAttributeBase
	{
		#region Constructors
		/// <summary>
		/// With no paths, Create resolves nothing and the dependency gets an empty Arguments array.
		/// </summary>
		public DependencyAttribute( Type dependencyType)
			: this( dependencyType, EConstraintDependencyUsage.Both, new string[ 0])
		{
		}

		public DependencyAttribute( Type dependencyType, params string[] dependencyArguments)
			: this( dependencyType, EConstraintDependencyUsage.Both, dependencyArguments)
		{
		}


		public DependencyAttribute( Type dependencyType, EConstraintDependencyUsage usage, params string[] dependencyArguments)
			: base("Dependency", dependencyType, usage, dependencyArguments)
		{
		}
		#endregion Constructors

	}
}
