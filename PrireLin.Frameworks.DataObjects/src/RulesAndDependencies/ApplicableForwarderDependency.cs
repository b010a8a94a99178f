/*
 * Lets a dataobject take its not-applicable state from other dataobjects. The attribute names the
 * argument dataobjects and the dependency type to create. On each recalculation the dependency
 * combines the arguments' not-applicable states and writes the result to its target.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public sealed class ApplicableForwarderAttribute : DependencyAttribute
	{
		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="argumentDataObjects">Dataobject-arguments dependency uses</param>
		public ApplicableForwarderAttribute(params string[] argumentDataObjects)
			: base(typeof(ApplicableForwarderDependency), argumentDataObjects)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="usage">the usage of the constraint</param>
		/// <param name="argumentDataObjects">Dataobject-arguments dependency uses</param>
		public ApplicableForwarderAttribute(EConstraintDependencyUsage usage, params string[] argumentDataObjects)
			: base(typeof(ApplicableForwarderDependency), usage, argumentDataObjects)
		{
		}
		#endregion
	}

	public class ApplicableForwarderDependency : ArgumentListeningDependencyBase
	{
		#region DependencyBase Members

		public override void PerformDbCChecks()
		{
			// With no arguments the loop in Calculate would not run and the target would always be
			// marked applicable.
			DbC.Require(this, Arguments.Length > 0, "At least one dataobject is required to calculate NotApplicable state");
		}

		public override bool Calculatable()
		{
			return true;
		}

		public override void Calculate(System.Object sender)
		{
			// target argument with parents check
			IDataObjectBase target = this.DataObject as IDataObjectBase;

			// Starts at false and is ORed with each argument, so the target is not applicable if
			// any argument is. For example, argument states false, true give true, and all false
			// gives false.
			Boolean aNewApplicableState = false;

			// Compare arguments with each other
			foreach (IAttribute argument in Arguments)
			{
				// Record arguments contribute their record-level state. Any other argument is cast
				// to IDataObjectStateWritable, so it must implement that interface.
				if (argument is IRecordDataObjectBase)
					aNewApplicableState = aNewApplicableState | ((IRecordDataObjectBase)argument).RecordIsNotApplicable;
				else
					aNewApplicableState = aNewApplicableState | ((IDataObjectStateWritable)argument).IsNotApplicable;
			}

			// set new status if changed
			if (target.IsRecord)
			{
				(target as IRecordDataObjectBase).RecordIsNotApplicable = aNewApplicableState;
			}
			else
			{
				((IDataObjectStateWritable)target).IsNotApplicable = aNewApplicableState;
			}
		}

		protected override bool NeedsCalculate(System.Object sender, IPublishingReasons reason, System.Object argument)
		{
			// The result depends only on the arguments' state flags, so a change to a value alone
			// does not trigger recalculation.
			return reason.FlagsChanged;
		}
		#endregion
	}
}
