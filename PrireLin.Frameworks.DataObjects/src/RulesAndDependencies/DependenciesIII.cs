/*
 * Concrete dependency attributes and the dependencies they create. The attributes override Create
 * to configure the object that the base has built, after the base has resolved its arguments. Each
 * dependency states its preconditions in PerformDbCChecks, decides in Calculatable and
 * NeedsCalculate when to run, and in Calculate writes values, flags or writability onto its
 * DataObject. The cases are: pushing a value into a tree context, marking objects unsynchronized
 * during device writes, copying Min and Max from two arguments, forwarding value and flags, and
 * setting DA writability from argument-to-parameter comparisons.
 */
using System;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
// Extended Listening Dependency

#region UnitForwarderDependency
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Same as UnitForwarderDependency, with the base's CalculateWhenSessionModified switch turned
	/// on.
	/// </summary>
	public class UnitForwarderWhenSessionModifiedDependency : UnitForwarderDependency
	{
		protected override bool CalculateWhenSessionModified
		{
			get { return true; }
		}
	}
}
#endregion UnitForwarderDependency

#region ContextInformation
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple= false)]
	public class ContextInformationAttribute : DependencyAttribute
	{
		/// <summary>
		/// Context key; when it is null, Create uses the data object's Tag instead.
		/// </summary>
		private string _key;

		public ContextInformationAttribute()
			: base( typeof( ContextInformationDepdendency))
		{
		}

		public ContextInformationAttribute( string key)
			: base( typeof( ContextInformationDepdendency))
		{
			_key = key;
		}

		/// <summary>
		/// The base is DependencyAttribute(Type), which passes no paths, so base.Create resolves no
		/// arguments; this override then sets Key and makes Tree the decorated object's direct
		/// parent.
		/// </summary>
		public override ConstraintAndDependencyBase Create( PrireLin.Frameworks.DataObjects.Framework.IAttribute dataObject, PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode tree)
		{
			ContextInformationDepdendency d = base.Create( dataObject, tree) as ContextInformationDepdendency;
			if ( _key != null)
				d.Key = _key;
			else
				d.Key = dataObject.Tag;

			// If the parent is not an IDataObjectTreeNode, Tree is null and PerformDbCChecks fails
			// on "No treenode!".
			d.Tree = dataObject.Parent as PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode;
			return d;
		}
	}

	/// <summary>
	/// Listens to its own data object, because ExtendedListeningDependencyBase returns true for
	/// CalculateWhenDataObjectFires. On each value change it writes the current value into Tree's
	/// context under Key.
	/// </summary>
	internal sealed class ContextInformationDepdendency : ExtendedListeningDependencyBase
	{
		private string _key;
		private IDataObjectTreeNode _tree;

		public string Key
		{
			get{ return _key;}
			set{ _key = value;}
		}

		public IDataObjectTreeNode Tree
		{
			get{ return _tree;}
			set{ _tree = value;}
		}

		public override void PerformDbCChecks()
		{
			// Only real data objects are allowed; attributes are rejected.
			DbC.Require( this, DataObject.IsDataObject, "Dependency cannot be applied to attributes");
			DbC.Require( this, Tree != null, "No treenode!");
			DbC.Require( this, Key != null, "No key!");
		}

		public override void Calculate( object sender)
		{
			_tree.SetContext( _key, DataObject.VariantValue);
		}

		/// <summary>
		/// Filters out notifications without a value change, such as changes to flags alone.
		/// </summary>
		protected override bool NeedsCalculate( object sender, IPublishingReasons reason, object argument)
		{
			return reason.ValueChanged;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple= false)]
	public sealed class ToplevelContextInformationAttribute : ContextInformationAttribute
	{
		public ToplevelContextInformationAttribute()
		{
		}

		public ToplevelContextInformationAttribute( string key)
			:base( key)
		{
		}

		/// <summary>
		/// base.Create has already set Key and made Tree the direct parent. This override walks up
		/// through Parent until a node has no parent and uses that root instead. For a chain A→B→C
		/// with the object under C, p starts at C, moves to B and stops at A. The direct parent
		/// must be a tree node, or p is null inside the loop.
		/// </summary>
		public override ConstraintAndDependencyBase Create( PrireLin.Frameworks.DataObjects.Framework.IAttribute dataObject, PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode tree)
		{
			ContextInformationDepdendency d = base.Create( dataObject, tree) as ContextInformationDepdendency;
			IDataObjectTreeNode p = dataObject.Parent as IDataObjectTreeNode;
			while( p.Parent != null)
			{
				p = p.Parent;
			}

			d.Tree = p;
			return d;
		}
	}
}
#endregion ContextInformation

#region ParameterDependencyAttribute
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple= false)]
	public class ParameterDependencyAttribute : DependencyAttribute
	{
		/// <summary>
		/// Stays null with the single-argument constructor; Create hands it to AdditionalParameters
		/// unchanged.
		/// </summary>
		protected internal object[] _parameters;

		public ParameterDependencyAttribute( Type dependencyType)
			:base( dependencyType)
		{
		}

		/// <summary>
		/// Parameters are paired with the argument paths by position, as
		/// XIfArgumentsAndParametersYDependencyBase requires.
		/// </summary>
		public ParameterDependencyAttribute( Type dependencyType, object[] dependencyParameters, params string[] dependencyArguments)
			:base( dependencyType, dependencyArguments)
		{
			_parameters = dependencyParameters;
		}


		public ParameterDependencyAttribute( Type dependencyType, EConstraintDependencyUsage usage, 
			object[] dependencyParameters, params string[] dependencyArguments)
			: base(dependencyType, usage, dependencyArguments)
		{
			_parameters = dependencyParameters;
		}

		/// <summary>
		/// The arguments of an attribute list written as the data object paths followed by as many
		/// parameters, e.g. ("A", "B", 0, 0): the paths.
		/// </summary>
		protected static string[] ArgumentsOf(object[] argumentsAndParameters)
		{
			CheckArgumentsAndParameters(argumentsAndParameters);
			// Takes the first half as paths: ("A", "B", 0, 0) passes the check and gives {"A",
			// "B"}.
			string[] arguments = new string[argumentsAndParameters.Length / 2];
			for (int i = 0; i < arguments.Length; i++)
				arguments[i] = (string)argumentsAndParameters[i];
			return arguments;
		}

		/// <summary>
		/// The parameters of an attribute list written as the data object paths followed by as many
		/// parameters, e.g. ("A", "B", 0, 0): the values that the paths are compared with.
		/// </summary>
		protected static object[] ParametersOf(object[] argumentsAndParameters)
		{
			CheckArgumentsAndParameters(argumentsAndParameters);
			object[] parameters = new object[argumentsAndParameters.Length / 2];
			// Copies the second half: for ("A", "B", 0, 0), parameters.Length is 2, so copying
			// starts at index 2 and gives {0, 0}.
			Array.Copy(argumentsAndParameters, parameters.Length, parameters, 0, parameters.Length);
			return parameters;
		}

		private static void CheckArgumentsAndParameters(object[] argumentsAndParameters)
		{
			// A null list or one with an odd length throws ArgumentException; an empty list passes
			// and gives two empty arrays.
			if (argumentsAndParameters == null || argumentsAndParameters.Length % 2 != 0)
				throw new ArgumentException("Each data object path needs one parameter.", "argumentsAndParameters");
			// Only the first half must be strings; the parameter half may hold any value, strings
			// included.
			for (int i = 0; i < argumentsAndParameters.Length / 2; i++)
				if (!(argumentsAndParameters[i] is string))
					throw new ArgumentException("The data object paths come first: " + argumentsAndParameters[i], "argumentsAndParameters");
		}


		public override ConstraintAndDependencyBase Create( PrireLin.Frameworks.DataObjects.Framework.IAttribute dataObject, PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode tree)
		{
			// base.Create resolves the arguments and sets the target. The parameters are attached
			// only if the created dependency is a ParameterDependencyBase; otherwise DbC.Fail is
			// called.
			ConstraintAndDependencyBase d = base.Create( dataObject, tree);
			ParameterDependencyBase pb = d as ParameterDependencyBase;
			if ( pb != null)
				pb.AdditionalParameters = _parameters;
			else
				DbC.Fail( this, "Assigned dependency has wrong type! 'ParameterDependencyAttributeBase' can only handle dependencies from type 'ParameterDependencyBase'!");

			return d;
		}
	}
}
#endregion ParameterDependencyAttribute

#region Base dependency classes
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Holds the parameters taken from ParameterDependencyAttribute; the value is null when the
	/// attribute was built without any.
	/// </summary>
	public abstract class ParameterDependencyBase : ArgumentListeningDependencyBase
	{
		public Object[] AdditionalParameters
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Returning true makes derived dependencies calculate when their own data object fires.
	/// </summary>
	public abstract class ExtendedListeningDependencyBase : DependencyBase
	{
		protected internal override bool CalculateWhenDataObjectFires
		{
			get { return true;}
		}
	}
}
#endregion Base dependency classes

#region NotSourceSynchronizedWhenWrittenDependency
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	public class NotSourceSynchronizedWhenWrittenDependency : ExtendedListeningDependencyBase
	{
		public override void PerformDbCChecks()
		{
			// The target must have the device as its storage target.
			DbC.Require( this, ((IDataObjectFlagsWritable)DataObject).StorageTargetIsDevice, "NotSourceSynchronizedWhenWrittenDependency can only be applied to dataobjects with storage target device");
		}

		public override void Calculate( object sender)
		{
			// ORs IsWriteCommandActive over all arguments, so one active write is enough. Each
			// argument's Flags must be castable to IDeviceState.
			bool isWriteCommandActive = false;
			foreach( IAttribute i in Arguments)
				isWriteCommandActive |= ((IDeviceState)i.Flags).IsWriteCommandActive;

			// Only ever clears source synchronization, on the record for record objects and on the
			// object itself otherwise; nothing here sets it back.
			if( isWriteCommandActive)
			{
				if( DataObject is IRecordDataObjectBase)
					(DataObject as IRecordDataObjectBase).RecordIsSourceSynchronized = false;
				else
					((IDataObjectStateWritable)DataObject).IsSourceSynchronized = false;
			}
		}

		protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
		{
			// Only flag changes trigger this dependency, because write-command state is read from
			// the arguments' flags.
			return reason.FlagsChanged;
		}
	}
}
#endregion NotSourceSynchronizedWhenWrittenDependency

#region MinMaxSetterDependency
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Arguments[0] feeds the target's "Min" attribute and Arguments[1] its "Max".
	/// </summary>
	public class MinMaxSetterDependency : ArgumentListeningDependencyBase
	{
		public override void PerformDbCChecks()
		{
			DbC.Require( this, Arguments.Length == 2, "MinMaxRangeDependency requires two arguments");
			DbC.Require( this, this.DataObject is Numeric, "MinMaxRangeDependency can only be applied to Numeric derived objects");
			// Either argument may be null, but not both; each non-null one must have exactly the
			// target's runtime type.
			DbC.Require( this, Arguments[ 0] != null || Arguments[ 1] != null, "MinMaxRangeDependency: At least argument must not be null!");
			Type t = this.DataObject.GetType();
			DbC.Require( this, Arguments[ 0] == null || Arguments[ 0].GetType() == t, "MinMaxRangeDependency can only be used with Numeric derived objects");
			DbC.Require( this, Arguments[ 1] == null || Arguments[ 1].GetType() == t, "MinMaxRangeDependency can only be used with Numeric derived objects");
		}

		public override bool Calculatable()
		{
			// Waits until every non-null argument is source synchronized.
			foreach( IAttribute i in Arguments)
				if( i != null && !((IDataObjectStateWritable)i).IsSourceSynchronized)
					return false;

			return true;
		}

		public override void Calculate( object sender)
		{
			Numeric argument0 = Arguments[0] as Numeric;
			Numeric argument1 = Arguments[1] as Numeric;
			Numeric arg = DataObject as Numeric;

			if( argument0 != null)
				arg.GetAttributeDataObject( "Min").VariantValue = argument0.CopyVariantValue;

			if( argument1 != null)
				arg.GetAttributeDataObject( "Max").VariantValue = argument1.CopyVariantValue;		
		}
	}
}
#endregion MinMaxSetterDependency

#region VariantValueAndFlagsForwarder
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Copies the first argument's value onto the target in a single SetVariantValueAndFlags call,
	/// and, if asked, derives the target's NotSourceSynchronized and NotApplicable flags from all
	/// the arguments.
	/// </summary>
	public class VariantValueAndFlagsForwarder : ParameterDependencyBase
	{
		/// <summary>
		/// Bit flags, so both can be combined as SourceSynchronized | NotApplicable (0x03).
		/// </summary>
		[Flags]
		public enum ForwardFlags  : int
		{
			None = 0x00,
			SourceSynchronized = 0x01,
			NotApplicable = 0x02,
		}
		
		public override void PerformDbCChecks()
		{
			DbC.Require( this, Arguments.Length >= 1, "VariantValueAndFlagsForwarder requires at least one argument - the source object");
			DbC.Require( this, DataObject.VariantValue.GetType() == Arguments[ 0].VariantValue.GetType(), "Source and destination data object must have same type");
			DbC.Require( this, DataObject.Writable, "Destination data object must be writeable");
			DbC.Require( this, DataObject is IDataObjectBase, "Destination data object must be IDataObjectBase");

			// AdditionalParameters may be null, empty, or hold exactly one ForwardFlags value.
			if( AdditionalParameters != null)
			{
				if( AdditionalParameters.Length == 1)
					DbC.Require( this, AdditionalParameters[ 0] is ForwardFlags, "Additional argument has to be of type ForwardFlags.");
				else if( AdditionalParameters.Length != 0)
					DbC.Fail( this, "At max one additional argument is expected.");
			}
		}

		public override bool Calculatable()
		{
			// When NotApplicable forwarding is requested, calculation always proceeds and
			// base.Calculatable is bypassed.
			if( AdditionalParameters != null && AdditionalParameters.Length == 1 && ( ((ForwardFlags) AdditionalParameters[ 0]) & ForwardFlags.NotApplicable) != 0)
				return true;

			return base.Calculatable();
		}

		/// <summary>
		/// Derived implementations can use this method for some adjusting before the actual
		/// setting of value and flags. The value and the flags to set and flags to reset can be
		/// modified by reference.
		/// </summary>
		protected virtual void BeforeSettingValueAndFlags( ref CoDIAValue value, ref EDataObjectFlags flagsToSet, ref EDataObjectFlags flagsToReset)
		{
		}

		public override void Calculate( object sender)
		{
			EDataObjectFlags flagsToSetOnDestination = EDataObjectFlags.None;
			// SessionModified is always reset on the target, whatever the options.
			EDataObjectFlags flagsToResetOnDestination = EDataObjectFlags.SessionModified;

			// Flags are forwarded only with exactly one parameter that is not None.
			if( AdditionalParameters != null && AdditionalParameters.Length == 1 && ( ((ForwardFlags) AdditionalParameters[ 0]) != ForwardFlags.None))
			{
				bool allSourceSynchronized = true;
				// Despite its name, this becomes true when any argument is not applicable. With
				// two sources, one of them not applicable and both flags requested, the target
				// gets NotApplicable set, and NotSourceSynchronized is set only if some source is
				// unsynchronized.
				bool allNotApplicable = false;
				for( int i = 0; i < Arguments.Length; i++)
				{
					allSourceSynchronized &= ((IDataObjectStateWritable)Arguments[ i]).IsSourceSynchronized;
					allNotApplicable |= ((IDataObjectStateWritable)Arguments[ i]).IsNotApplicable;
				}

				// Pass synchronized flag
				if( ( ((ForwardFlags) AdditionalParameters[ 0]) & ForwardFlags.SourceSynchronized) != 0)
				{
					if( !allSourceSynchronized)
						flagsToSetOnDestination |= EDataObjectFlags.NotSourceSynchronized;
					else
						flagsToResetOnDestination |= EDataObjectFlags.NotSourceSynchronized;
				}

				// Pass NotApplicable flag
				if( ( ((ForwardFlags) AdditionalParameters[ 0]) & ForwardFlags.NotApplicable) != 0)
				{
					if( allNotApplicable)
						flagsToSetOnDestination |= EDataObjectFlags.NotApplicable;
					else
						flagsToResetOnDestination |= EDataObjectFlags.NotApplicable;
				}
			}

            // Only the first argument supplies the value; the hook may replace it or change the
            // flag masks before they are applied.
            CoDIAValue newValue = Arguments[0].VariantValue;
            BeforeSettingValueAndFlags( ref newValue, ref flagsToSetOnDestination, ref flagsToResetOnDestination);
			
			(DataObject as IDataObjectBase).SetVariantValueAndFlags( newValue, flagsToSetOnDestination, flagsToResetOnDestination);
		}
	}
}
#endregion VariantValueAndFlagsForwarder

#region XIfArgumentsAndParametersYDependencyBase
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Compares each applicable Arguments[i] with AdditionalParameters[i] and hands the summary to
	/// SetTargetObjectAttributes.
	/// </summary>
	public abstract class XIfArgumentsAndParametersYDependencyBase : ParameterDependencyBase
	{
		/// <summary>
		/// When set, Calculatable blocks only on arguments that are applicable and insecure.
		/// </summary>
		public bool IgnoreNotApplicableParameters = false;
		/// <summary>
		/// Backs CalculateWhenDataObjectFires, so recalculation on the target's own firing is
		/// chosen for each instance.
		/// </summary>
		public bool CalcWhenDataObjectFires = false;

		protected enum ComparisonResult
		{
			/// <summary>
			/// AllEqual also results when every argument is not applicable, because count and equal
			/// are then both 0.
			/// </summary>
			AllEqual,		// All parameters are equal
			NotEqual,		// At least on is different
			NoneEqual,		// None is equal
		}

		public override void PerformDbCChecks()
		{
			DbC.Require( this, Arguments.Length > 0, "At least one dataobject is required to calculate NotApplicable state");
			// AdditionalParameters must be non-null here, since its Length is read.
			DbC.Require( this, AdditionalParameters.Length == Arguments.Length, "Size of additional parameters has to be equal to size of arguments.");
		}

		protected internal override bool CalculateWhenDataObjectFires
		{
			get { return CalcWhenDataObjectFires; }
		}
	
		protected abstract void SetTargetObjectAttributes( ComparisonResult comparisonResult, int equal, int count);

		public override bool Calculatable()
		{
			if( IgnoreNotApplicableParameters)
			{
				foreach( IAttribute i in Arguments)
					if( i != null && !((IDataObjectStateWritable)i).IsNotApplicable && ((IDataObjectState)i).IsInsecure)
						return false;

				return true;
			}
			else
				return base.Calculatable();
		}

		public sealed override void Calculate( object sender)
		{
			int count = 0;
			int equal = 0;

			for( int i=0; i<Arguments.Length; i++)
			{
				// Arguments that are not applicable are skipped entirely and count neither as
				// matches nor as mismatches.
				if( !((IDataObjectStateWritable)Arguments[ i]).IsNotApplicable)
				{
					count++;

					// Uses Equals on boxed values, so a parameter of a different boxed type, such
					// as int 0 against long 0, compares unequal.
					if( Arguments[ i].VariantValue.BoxedValue.Equals( AdditionalParameters[ i]))
						equal++;
				}
			}

			// Create a ComparisonResult
			ComparisonResult result;
			// Three arguments, one of them not applicable and one of the others matching, give
			// count 2 and equal 1, so the result is NotEqual. AllEqual is tested first, so count 0
			// counts as AllEqual.
			if( equal == count)
				result = ComparisonResult.AllEqual;
			else if( equal == 0)
				result = ComparisonResult.NoneEqual;
			else
				result = ComparisonResult.NotEqual;

			SetTargetObjectAttributes( result, equal, count);
		}
	}


	/// <summary>
	/// Writable only when every applicable argument matches its parameter; records set
	/// RecordIsDAWritable instead of IsDAWritable.
	/// </summary>
	internal class DAWritableIfArgumentsAndParametersEqualDependency : XIfArgumentsAndParametersYDependencyBase
	{
		protected override void SetTargetObjectAttributes(ComparisonResult comparisonResult, int equal, int count)
		{
			if( ((IDataObjectParent)DataObject).IsRecord)
				(DataObject as IRecordDataObjectBase).RecordIsDAWritable = (comparisonResult == ComparisonResult.AllEqual);
			else
				((IDataObjectStateWritable)DataObject).IsDAWritable = (comparisonResult == ComparisonResult.AllEqual);
		}
	}

	/// <summary>
	/// Writable only when no applicable argument matches; the all-not-applicable case gives
	/// AllEqual and so is not writable.
	/// </summary>
	internal class DAWritableIfArgumentsAndParametersUnequalDependency : XIfArgumentsAndParametersYDependencyBase
	{
		protected override void SetTargetObjectAttributes(ComparisonResult comparisonResult, int equal, int count)
		{
			if( ((IDataObjectParent)DataObject).IsRecord)
				(DataObject as IRecordDataObjectBase).RecordIsDAWritable = (comparisonResult == ComparisonResult.NoneEqual);
			else
				((IDataObjectStateWritable)DataObject).IsDAWritable = (comparisonResult == ComparisonResult.NoneEqual);
		}
	}

	/// <summary>
	/// Writable unless the result is NoneEqual, meaning at least one match or no applicable
	/// arguments at all.
	/// </summary>
	internal class DAWritableIfArgumentsAndParametersAnyEqualDependency : XIfArgumentsAndParametersYDependencyBase
	{
		protected override void SetTargetObjectAttributes(ComparisonResult comparisonResult, int equal, int count)
		{
			if( ((IDataObjectParent)DataObject).IsRecord)
				(DataObject as IRecordDataObjectBase).RecordIsDAWritable = !(comparisonResult == ComparisonResult.NoneEqual);
			else
				((IDataObjectStateWritable)DataObject).IsDAWritable = !(comparisonResult == ComparisonResult.NoneEqual);
		}
	}

	/// <summary>
	/// Writable unless the result is AllEqual, so the all-not-applicable case makes the target not
	/// writable.
	/// </summary>
	internal class DAWritableIfArgumentsAndParametersAnyUnequalDependency : XIfArgumentsAndParametersYDependencyBase
	{
		protected override void SetTargetObjectAttributes(ComparisonResult comparisonResult, int equal, int count)
		{
			if( ((IDataObjectParent)DataObject).IsRecord)
				(DataObject as IRecordDataObjectBase).RecordIsDAWritable = !(comparisonResult == ComparisonResult.AllEqual);
			else
				((IDataObjectStateWritable)DataObject).IsDAWritable = !(comparisonResult == ComparisonResult.AllEqual);
		}
	}
}
#endregion XIfArgumentsAndParametersYDependencyBase
