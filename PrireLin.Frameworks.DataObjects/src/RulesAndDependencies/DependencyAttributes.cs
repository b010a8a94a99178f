using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Creates an Instance of a dependency
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class NonExistingArgumentTolerantDependencyAttribute : DependencyAttribute
	{
		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dependencyType">Type of the dependency</param>
		/// <param name="dependencyArg">Names of the dependencies arguments</param>
		public NonExistingArgumentTolerantDependencyAttribute(System.Type dependencyType, params string[] dependencyArg) : base(dependencyType, dependencyArg)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dependencyType">Type of the dependency</param>
		/// <param name="usage">EConstraintDependencyUsage to use</param>
		/// <param name="constraintArg">Names of the constraint arguments</param>
		public NonExistingArgumentTolerantDependencyAttribute(System.Type dependencyType, EConstraintDependencyUsage usage, params string[] constraintArg) : base(dependencyType, usage, constraintArg)
		{
		}
		#endregion
		#region Creation
		/// <summary>
		/// Dependency instance must be casted manually, as creation is separated from attachment
		/// </summary>
		/// <param name="dataObject">Target of the dependency</param>
		/// <param name="tree">Dataobject tree to build upon</param>
		/// <returns>The dependency</returns>
		public override PrireLin.Frameworks.DataObjects.RulesAndDependencies.ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
		{
			// dependency creation
			DependencyBase dependency = System.Activator.CreateInstance(_constraintOrDependencyType) as DependencyBase;
			// Activator returns an object of the wrong type as null through the "as" cast; this
			// assert is the only guard before the dereference below.
			DbC.Assert(this, null != dependency, "This is not a type inheriting from DependencyBase");

			IAttribute[] constraintOrDependencyArguments = new IAttribute[_arguments.Length];

			for (int j = 0; j < _arguments.Length; j++)
			{
				// Null or empty argument names become null slots, so argument positions stay
				// aligned with the attribute's name list.
				if (null != _arguments[j] && _arguments[j].Length > 0)
				{
					// tolerant against non-existing dataobjects
					constraintOrDependencyArguments[j] = tree.FindDataObject(_arguments[j]);
				}
				else
				{
					constraintOrDependencyArguments[j] = null;
				}
			}

			// Arguments are assigned before the target is set, in case target attachment reads
			// them.
			dependency.Arguments = constraintOrDependencyArguments;
			dependency.SetTargetObject(dataObject);
			return dependency;
		}
		#endregion
	}

	/// <summary>
	/// A dependency listening on changes of two other dataobjects
	/// </summary>
	public abstract class ArgumentListeningDependencyBase<T,P1,P2> : ArgumentListeningDependencyBase<T,P1>
		where T:PrireLin.Frameworks.DataObjects.Framework.DataObjectBase
		where P1:PrireLin.Frameworks.DataObjects.Framework.DataObjectBase
		where P2:PrireLin.Frameworks.DataObjects.Framework.DataObjectBase
	{
		#region Protected
		/// <summary>
		/// Overload in subclass calling PerformDbCChecks(2) to test for two given arguments
		/// </summary>
		protected override void PerformDbCChecks(int argumentCount)
		{
			base.PerformDbCChecks(argumentCount);

			// A null second argument passes this check; only a non-null argument of the wrong type
			// fails.
			if (Arguments.Length >= 2 && Arguments[1] != null && !(Arguments[1] is P2))
			{
				DbC.Fail(this, "'" + this.GetType().Name + "': " + "Second argument has to be of type '" + typeof(P2).Name + "' but is '" + (Arguments[1] == null ? "null" : Arguments[1].GetType().Name) + "'");
			}
		}

		/// <summary>
		/// Sets dependency argument count from attribute parameter to two
		/// </summary>
		public override void PerformDbCChecks()
		{
			PerformDbCChecks(2);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Casts second argument into expected type
		/// </summary>
		protected P2 Argument2
		{
			get
			{
				// Returns null both when the argument is missing and when it is not a P2, so
				// callers cannot tell the two apart.
				return Arguments.Length < 2 ? null : Arguments[1] as P2;
			}
		}
		#endregion
	}

	/// <summary>
	/// Builds a composite format pattern from integer and decimal digit counts, e.g. 3 and 2 give
	/// "{0:000.00}", and writes it to the target's FormatString attribute.
	/// </summary>
	public class FormatStringBuilderDependency : ArgumentListeningDependencyBase<PrireLin.Frameworks.DataObjects.Framework.DataObjectBase, Integer, Integer>
	{
		/// <summary>
		/// Both arguments are optional to allow ComparisionDepencies just depending of one of the dataobjects
		/// </summary>
		/// <param name="argumentNumber"></param>
		/// <returns></returns>
		protected override bool IsOptionalArgument(int argumentNumber)
		{
			return true;
		}

		#region Publicly Called
		/// <summary>
		/// This dependency is always calculateable, because it has no real preconditions
		/// </summary>
		/// <returns></returns>
		public override bool Calculatable()
		{
			return true;
		}

		public override void Calculate(System.Object sender)
		{
			Integer Argument1 = this.Argument1;
			Integer Argument2 = this.Argument2;

			if ((Argument1 != null && Argument1.IsSessionModified) ||
				(Argument2 != null && Argument2.IsSessionModified))
			{
			  // While either digit count is a session modification, the format string is left
			  // unchanged.
			  return; // omit session modification
			}

			string aFormatString = "{0:";
			if (Argument1 == null)
			{
				// With no integer-digit argument, at least one integer digit is forced.
				aFormatString += "0";
			}
			else
			{
				// A count of 0 yields "{0:.##}"-style patterns with no forced integer digit; a
				// negative count makes the string constructor throw.
				aFormatString += new string('0', System.Convert.ToInt32(Argument1.VariantValue.BoxedValue));
			}
			if (Argument2 == null)
			{
				// With no decimal argument, at most one optional decimal digit is shown, e.g.
				// "{0:0.#}".
				aFormatString += ".#";
			}
			else
			{
				aFormatString += "." + new String('0', System.Convert.ToInt32(Argument2.VariantValue.BoxedValue));
			}
			aFormatString += "}";
            TargetObject.GetAttributeDataObject("FormatString").VariantValue = new StringValue(aFormatString);
		}
		#endregion
	}
}
