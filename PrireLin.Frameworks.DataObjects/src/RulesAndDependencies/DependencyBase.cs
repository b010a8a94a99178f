using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// Dependency is an abstract base class for dependencies
    /// </summary>
    public abstract class DependencyBase : ConstraintAndDependencyBase
    {
        /// <summary>
        /// Calculates the dependency.
        /// </summary>
        /// <param name="sender">the object that caused the calculation</param>
        public abstract void Calculate(object sender);

        /// <summary>
        /// Gets a flag telling whether to calculate when the own data object fires
        /// </summary>
        protected internal abstract bool CalculateWhenDataObjectFires
        {
            get;
        }

        /// <summary>
        /// Gets a flag telling whether to calculate only when one of the arguments fires
        /// </summary>
        protected internal virtual bool CalculateOnlyWhenDependentObjectFires
        {
            // By default only senders found in Arguments start a calculation; see
            // CalculateInternal.
            get { return true; }
        }

        /// <summary>
        /// Sets the dependencies calculatable state of the target.
        /// </summary>
        /// <param name="target">the target attribute</param>
        /// <param name="calculatable">true if calculatable</param>
        internal override void SetCalculatable(IAttribute target, bool calculatable)
        {
            IDataObjectStateWritable state = (IDataObjectStateWritable)target;
            // Writes only when the stored state differs from the wanted one, so a flag that is
            // already correct is not written again.
            if (state.DependenciesNotCalculatable == calculatable)
                state.DependenciesNotCalculatable = !calculatable;
        }

        /// <summary>
        /// Calculates this dependency if needed and continues with the next one in the chain.
        /// </summary>
        /// <param name="startingPoint">the element the chain started with</param>
        /// <param name="sender">the object that fired</param>
        /// <param name="reason">the publishing reasons</param>
        /// <param name="argument">an additional argument</param>
        protected internal override void CalculateInternal(ConstraintAndDependencyBase startingPoint, object sender, IPublishingReasons reason, object argument)
        {
            bool calculate;
            // A null sender means an explicit request, so the sender and reason checks are
            // skipped.
            if (sender == null)
                calculate = true;
            else
            {
                // A firing of the own data object counts only when CalculateWhenDataObjectFires
                // allows it.
                if (sender == (object)DataObject)
                    calculate = CalculateWhenDataObjectFires;
                else
                    calculate = !CalculateOnlyWhenDependentObjectFires || Array.IndexOf<object>(Arguments, sender) >= 0;
                // Even a matching sender is skipped unless the reason shows the value or the flags
                // changed.
                if (calculate)
                    calculate = NeedsCalculate(sender, reason, argument);
            }

            // Calculatable() is still checked, so a dependency whose inputs cannot be calculated
            // is not run even when a calculation is due.
            if (calculate && Calculatable())
                Calculate(sender);

            // The chain is circular; walking stops on reaching the element it started from. Every
            // element is visited whether or not it calculated.
            if ((object)Next != (object)startingPoint)
                Next.CalculateInternal(startingPoint, sender, reason, argument);
        }

        /// <summary>
        /// Checks whether a calculation is needed for the given reasons.
        /// </summary>
        /// <param name="sender">the object that fired</param>
        /// <param name="reason">the publishing reasons</param>
        /// <param name="argument">an additional argument</param>
        /// <returns>true if the value or the flags changed</returns>
        protected virtual bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
        {
            // A firing with an unchanged value still counts if the flags changed.
            if (!reason.ValueChanged)
                return reason.FlagsChanged;
            return true;
        }
    }
}
