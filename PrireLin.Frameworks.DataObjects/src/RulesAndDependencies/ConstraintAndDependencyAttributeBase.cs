/*
 * Base of constraint and dependency attributes. It keeps the rule type to instantiate, the usage
 * and the argument paths as DataObjectReferenceValue, and Create turns these into a live rule by
 * instantiating the type, resolving each path in the tree and setting the target. As a
 * ConstantInitializerAttributeBase, applying it also creates an attribute data object with the
 * given name on the template.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	public abstract class ConstraintAndDependencyAttributeBase : ConstantInitializerAttributeBase
	{
		// Members
		protected internal DataObjectReferenceValue[] _arguments;
		protected internal Type _constraintOrDependencyType;
		/// <summary>
		/// The params-only constructor defaults this to EConstraintDependencyUsage.Both.
		/// </summary>
		public EConstraintDependencyUsage Usage;

		// Constructor
		protected ConstraintAndDependencyAttributeBase( string attributeName, Type constraintOrDependencyType, params string[] arguments)
			: this( attributeName, constraintOrDependencyType, EConstraintDependencyUsage.Both, arguments)
		{
		}

		protected ConstraintAndDependencyAttributeBase( string attributeName, Type constraintOrDependencyType, EConstraintDependencyUsage usage, params string[] arguments)
			:base( attributeName)
		{
			_constraintOrDependencyType = constraintOrDependencyType;

			// i keeps _arguments in the order of the given paths: ("A", "B") yields references to
			// A at index 0 and B at index 1, and Create resolves them in that same order.
			int i = 0;
			_arguments = new DataObjectReferenceValue[ arguments.Length];
			this.Usage = usage;

			foreach( string s in arguments)
			{
				_arguments[ i] = new DataObjectReferenceValue( s);
				i++;
			}
		}

		/// <summary>
		/// Returns false here; subclasses override it to mark themselves as attribute dependencies.
		/// </summary>
		internal virtual bool IsAttributeDependency()
		{
			return false;
		}

		public virtual ConstraintAndDependencyBase Create( PrireLin.Frameworks.DataObjects.Framework.IAttribute dataObject, PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode tree)
		{
			// Activator needs a public parameterless constructor on the type; the 'as' cast yields
			// null if the type does not derive from ConstraintAndDependencyBase.
			ConstraintAndDependencyBase cd = Activator.CreateInstance( _constraintOrDependencyType) as ConstraintAndDependencyBase;

			// The source objects are created from the _arguments field. 
			PrireLin.Frameworks.DataObjects.Framework.IAttribute[] arguments = new IAttribute[ _arguments.Length];
			for( int i=0; i<_arguments.Length; i++)
			{
				// A path that cannot be found ends in DbC.Fail, naming the target's full qualified
				// name and the missing path.
				arguments[ i] = ((IDataObjectNavigation)tree).FindDataObject( _arguments[ i]);
				if( arguments[ i] == null)
					DbC.Fail( this, "Dependency/Constraint on data object \"" + ((IDataObjectName)dataObject).FullQualifiedName + "\": Unable to find argument data object: " + _arguments[ i]);
			}
			// Arguments are set before SetTargetObject is called.
			cd.Arguments = arguments;

			cd.SetTargetObject( dataObject);
			return cd;
		}

		/// <summary>
		/// Called when the dependency declaration was not used, because of usage limitation for this dependency.
		/// </summary>
		/// <param name="dataObject">DataObject invoking the dependency.</param>
		internal virtual void NotAppliedToDataObjectDueToUsageLimitation( IDataObjectBase dataObject)
		{
		}
	}
}
