/*
 * Declares a dependency, as an attribute on a class or field, that sets the target's
 * IsSourceSynchronized to the AND of its arguments' states; the attribute's Create builds the
 * dependency and copies IgnoreApplicableState into it. The dependency recalculates only on flag
 * changes and, with that option, skips arguments that are not applicable when deciding whether it
 * can calculate. Small attributes give U8 defaults, Min, Max and AbsMin, and a unit label taken
 * from an enum entry. A further dependency moves a session-modified, not-applicable value back
 * inside its Min and Max.
 */
using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Services.Units;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// This rule propagate the source synchronized state of many dataobjects using an AND
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class SourceSynchronizedForwarderAttribute : DependencyAttribute
	{
        /// <summary>
        /// Set as a named argument on the attribute; Create copies it into each dependency it
        /// builds.
        /// </summary>
        public bool IgnoreApplicableState;

		public SourceSynchronizedForwarderAttribute(params string[] argumentDataObjects)
			: base(typeof(SourceSynchronizedForwarderDependency), argumentDataObjects)
		{
		}
		public SourceSynchronizedForwarderAttribute(EConstraintDependencyUsage usage, params string[] argumentDataObjects)
			: base(typeof(SourceSynchronizedForwarderDependency), usage, argumentDataObjects)
		{
		}
        /// <summary>
        /// Relies on base.Create building the type passed to the base constructor. If it returns
        /// anything else, the as cast gives null and the next line throws.
        /// </summary>
        public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
        {
            SourceSynchronizedForwarderDependency C = base.Create(dataObject, tree) as SourceSynchronizedForwarderDependency;
            C.IgnoreApplicableState = IgnoreApplicableState;
            return C;
        }

	}

	/// <summary>
	/// This rule propagate the source synchronized state of many dataobjects using an AND
	/// </summary>
	public class SourceSynchronizedForwarderDependency : ArgumentListeningDependencyBase
	{
        public bool IgnoreApplicableState;

		/// <summary>
		/// An empty argument list is rejected. Without it, Calculate would always yield true.
		/// </summary>
		public override void PerformDbCChecks()
		{
			DbC.Require(this, this.Arguments.Length > 0, "At least one dataobject is required to calculate IsSourceSynchronized state");
		}

        /// <summary>
        /// With IgnoreApplicableState, only an argument that is both applicable and insecure blocks
        /// calculation; null and non-applicable arguments are skipped. Example: A not applicable
        /// and insecure, B applicable and secure gives true; make A applicable and the result is
        /// false. Otherwise the base rules decide.
        /// </summary>
        public override bool Calculatable()
        {
            if (IgnoreApplicableState)
            {
                foreach (IAttribute arg in Arguments)
                {
                    if ((arg != null) && (arg.IsApplicable) && (arg.IsInsecure))
                    {
                        return false;
                    }
                }
                return true;
            }
            return base.Calculatable();
        }

		/// <summary>
		/// Starts at true and ANDs each argument's state, so one unsynchronized argument makes it
		/// false: true, false, true gives false. Record arguments are read through
		/// IRecordDataObjectBase. A record target receives the result in RecordIsSourceSynchronized
		/// instead of IsSourceSynchronized.
		/// </summary>
		public override void Calculate(object sender)
		{
			IDataObjectStateWritable dataObject = DataObject as IDataObjectStateWritable;
			bool result = true;
			
			foreach (IAttribute arg in Arguments)
			{
				if( arg is IRecordDataObjectBase )
					result &= (arg as IRecordDataObjectBase).IsSourceSynchronized;
				else
					result &= arg.IsSourceSynchronized;
			}
			if (((IDataObjectParent)dataObject).IsRecord)
			{
				(dataObject as IRecordDataObjectBase).RecordIsSourceSynchronized = result;
			}
			else
			{
				dataObject.IsSourceSynchronized = result;
			}
		}

        /// <summary>
        /// Value changes alone do not trigger recalculation; only a reason with FlagsChanged does.
        /// </summary>
        protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
        {
            return reason.FlagsChanged;
        }
	}
}


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class ConstantUnitAttribute : ConstantValueInitializerAttributeBase
	{
		/// <summary>
		/// Sets the "Unit" value to the label of the given enum entry; the second constructor takes
		/// any enum type plus an integer entry.
		/// </summary>
		public ConstantUnitAttribute(UnitEnum unit)
			: base("Unit", new LocalizedStringValue(PrireLin.Infrastructure.Helper.EnumAttributeExtractor.GetEnumEntryLabel(unit)))
		{
		}
		public ConstantUnitAttribute(Type enumUnit, int unit)
			: base("Unit",  new LocalizedStringValue(PrireLin.Infrastructure.Helper.EnumAttributeExtractor.GetEnumEntryLabel(enumUnit, unit)))
		{
		}
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class ConstantU8DefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
		/// <summary>
		/// Wraps the byte in a U8Value as the default value.
		/// </summary>
		public ConstantU8DefaultAttribute(byte value)
			: base(new U8Value(value))
		{
		}
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class DynamicU8DefaultAttribute : DynamicDefaultInitializerAttributeBase
	{
		public DynamicU8DefaultAttribute(byte value)
			: base(new U8Value(value))
		{
		}
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class DynamicU8MinAttribute : DynamicValueInitializerAttributeBase
	{
		/// <summary>
		/// Supplies "Min"; the next two attributes supply "Max" and "AbsMin" the same way.
		/// </summary>
		public DynamicU8MinAttribute(byte value)
			: base("Min", new U8Value(value))
		{
		}
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class DynamicU8MaxAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicU8MaxAttribute(byte value)
			: base("Max", new U8Value(value))
		{
		}
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, 
		AllowMultiple = false)]
	public sealed class ConstantU8AbsMinAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantU8AbsMinAttribute(byte value)
			: base("AbsMin", new U8Value(value))
		{
		}
	}
}
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Acts only on a value that has been modified in the session while not applicable.
	/// </summary>
	public class EnsureValidValueWhenNotApplicable : ExtendedListeningDependencyBase
	{
		public override void PerformDbCChecks()
		{
			// nothing to do
		}
        /// <summary>
        /// DataObject must be a DataObjectBase and its value must implement IComparable. Min is
        /// checked first, and a value below it returns at once; otherwise a value above Max is set
        /// to Max. Example: Min 0, Max 10, value 12 becomes 10; value 5 is left alone. A missing
        /// Min or Max skips that side.
        /// </summary>
        public override void Calculate(object sender)
        {
			DataObjectBase valueProviderNa = DataObject as DataObjectBase;

			if (valueProviderNa.IsSessionModified && valueProviderNa.IsNotApplicable)
			{
				DataObjectBase min = valueProviderNa.GetAttributeDataObject("Min") as DataObjectBase;
				DataObjectBase max = valueProviderNa.GetAttributeDataObject("Max") as DataObjectBase;

				System.IComparable variant = valueProviderNa.VariantValue as System.IComparable;
				DbC.Assert(this, variant != null, "Dependency cannot applied to DataObjects not implementing IComparable!");

				if ((min != null) && (variant.CompareTo(min.VariantValue) < 0))
				{
					valueProviderNa.VariantValue = min.CopyVariantValue;
					return;
				}

				if ((max != null) && (variant.CompareTo(max.VariantValue) > 0))
				{
					valueProviderNa.VariantValue = max.CopyVariantValue;
				}
			}
		}
    }
}
