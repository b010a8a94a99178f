using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// Base class for Constraint and Dependency objects.
    /// </summary>
    /// <remarks>
    /// Usually you will derive your classes from either <see cref="DependencyBase{T}"/> or <see cref="ArgumentListeningDependencyBase{T,P}"/>.
    /// It is not expected, that you derive your specialized classes directly from this class.
    /// </remarks>
    abstract public class ConstraintAndDependencyBase: ISyncSubscriber
    {
        private IAttribute _dataObject;
        /// <summary>
        /// Rules on one target form a circular singly linked list through _next. Walks stop when
        /// they come back to the starting element.
        /// </summary>
        private ConstraintAndDependencyBase _next;
        /// <summary>
        /// This is the nesting depth of Calculate on this instance. Once it passes 30, the next
        /// call fails and reports a dependency cycle.
        /// </summary>
        private int _checkRecursion;

        /// <summary>
        /// Perform additional autonomous design by contract checks.
        /// </summary>
        /// <remarks>
        /// In DEBUG mode, you should call preconditions building up your class from here
        /// (eg. constructor pre/post conditions.
        /// These checks are considered even after constructor has returned). Use the following example
        /// as a pattern for your implementation.
        /// <code>
        /// public sealed override void PerformDbCChecks()
        /// {
        ///     // ...check your files here...
        /// }
        /// </code>
        /// </remarks>
        [Conditional("DEBUG")]
        public abstract void PerformDbCChecks();

        /// <summary>
        /// Must be implemented by specialized classes to set the <c>Is</c> flag calculatable.
        /// </summary>
        internal abstract void SetCalculatable(IAttribute target, bool calculatable);

        /// <summary>
        /// Is called internally (avoid infinite recursion if recursive dependency/constraint definitions
        /// are found (A depends on B, B deopends on A). To implement a dependency or constraint, DO NOT overrride this method. Override 
        /// the <see cref="ConstraintAndDependencyBase.Calculate"/> method.
        /// </summary>
        /// <param name="startingPoint">The item of the constraint or dependecy chain that was fired by the signal</param>
        /// <param name="sender">Who has actually sent the signal</param>
        /// <param name="reason">See remarks for <see cref="PublishingReasons"/>.</param>
        /// <param name="argument">See remarks for <see cref="PublishingReasons"/>.</param>
        protected internal abstract void CalculateInternal(ConstraintAndDependencyBase startingPoint, object sender, IPublishingReasons reason, object argument);

        /// <summary>
        /// For internal purposes only
        /// </summary>
        /// <param name="dataObject"></param>
        internal void SetTargetObject(IAttribute dataObject)
        {
            _dataObject = dataObject;
        }

        /// <summary>
        /// Array of argument data objects for this dependency/constraint.
        /// </summary>
        public IAttribute[] Arguments { get; set; }

        /// <summary>
        /// Attribute data object this ConstraintAndDependency is attached to.
        /// </summary>
        /// <remarks>
        /// The attribute data object is the one that uses the rule or dependency. In UML terms this is the dependent object.
        /// </remarks>
        public IAttribute DataObject
        {
            get
            {
                return _dataObject;
            }
        }

        /// <summary>
        /// Add and fill the <see cref="Arguments"/> array. Must be implemented by derived classes.
        /// </summary>
        public virtual void AddArguments()
        {
        }

        /// <summary>
        /// This will be called from the base class. Normally you will override the non virtua <see cref="Calculate"/> method.
        /// </summary>
        /// <returns>Returns <c>true</c> when the value can be calculated, and <c>false</c> when not.</returns>
        public virtual bool Calculatable()
        {
            // Any null entry in Arguments is skipped, so missing optional arguments never make the
            // rule incalculable. A null Arguments array throws.
            foreach (IAttribute arg in Arguments)
            {
                // avoid null mistakes
                if ((arg != null) && (arg.IsInsecure == true))
                    // one data object is insecure
                    return false;
            }
            // all data objects are secure
            return true;
        }


        /// <summary>
        /// Get or set the next dependency in a chain of dependencies. This is used for low level management.
        /// </summary>
        internal ConstraintAndDependencyBase Next
        {
            get
            {
                return _next;
            }
            set
            {
                // A link can only be set once. It must be cleared to null before it is relinked,
                // which stops an element from sitting in two chains.
                BrinoLin.Infrastructure.DesignByContract.DbC.Require(this, _next == null || value == null, "You can only queue this element once");
                _next = value;
            }
        }

        /// <summary>
        /// This method calculates the target attribute data object value from the source object(s).
        /// </summary>
        internal void ForceCalculate()
        {
            // This forces the whole calculation, with no sender and a combined reason of value and
            // flags changed.
            Calculate(null, PublishingReasons.CreateValueChangedFlagsChanged, null);
        }


        /// <summary>
        /// Returns <c>true</c> when all dependencies can be calculated. <c>false</c> when not.
        /// </summary>
        /// <param name="startingPoint">The object to return to in the callee</param>
        /// <returns><c>true</c> when all dependencies can be calculated. <c>false</c> when not.</returns>
        private bool CheckAllCalculatable(ConstraintAndDependencyBase startingPoint)
        {
            if (Calculatable() == false)
                return false;
            // The chain is circular, so the recursion ends when it returns to startingPoint. If
            // the chain is not closed, Next becomes null and the call throws.
            if (Next == startingPoint)
                return true;
            return Next.CheckAllCalculatable(startingPoint);
        }


        /// <summary>
        /// Calculate attribute value according to the dependecy object
        /// </summary>
        /// <param name="sender">Who has actually sent the signal</param>
        /// <param name="reason">See remarks for <see cref="PublishingReasons"/>.</param>
        /// <param name="argument">See remarks for <see cref="PublishingReasons"/>.</param>
        private void Calculate(object sender, IPublishingReasons reason, object argument)
        {
            // The check runs before the increment, so up to 31 nested calls are allowed. The
            // counter is only decremented on a normal return, so an exception thrown by
            // CalculateInternal leaves it raised.
            if (_checkRecursion > 30)
                DbC.Fail(this, "Dependency/Constraint recursion detected on data object: " + DataObject.FullQualifiedName);
            _checkRecursion++;

            // The calculatable flag of a record is not touched, even if some of its children are incalculable.
            // It can thus not be irritatingly marked as red cross in GUI
            if (DataObject.IsRecord == false)
            {
                // The target is calculatable only if every rule in its chain is calculatable, not
                // just this one.
                if (CheckAllCalculatable(this))
                    SetCalculatable(DataObject, true);
                else
                    SetCalculatable(DataObject, false);
            }

            // The calculatable flag is updated before CalculateInternal runs, so the calculation
            // sees the new state.
            CalculateInternal(this, sender, reason, argument);

            _checkRecursion--;
        }

        /// <summary>
        /// Low level callback that is called when a dependent object fires a sync event.
        /// </summary>
        /// <param name="sender">Who has actually sent the signal</param>
        /// <param name="reason">See remarks for <see cref="PublishingReasons"/>.</param>
        /// <param name="argument">See remarks for <see cref="PublishingReasons"/>.</param>
        public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
        {
            Calculate(sender, reason, argument);

            // Refresh causes only propagate when the target itself fired. Argument signals only
            // trigger recalculation.
            if (sender == DataObject)
            {
                if (reason.PropagateAddRootRefreshCause)
                    AddAttributeRefreshCause(argument as IAttribute, this);
                if (reason.PropagateRemoveRootRefreshCause)
                    RemoveAttributeRefreshCause(argument as IAttribute, this);
            }
        }

        private void AddAttributeRefreshCause(IAttribute argument, ConstraintAndDependencyBase startingPoint)
        {
            foreach (IAttribute arg in Arguments)
            {
                // avoid null mistakes
                if (arg != null)
                    arg.AddRefreshCause(argument);
            }

            // avoid full cylce check as CheckAllCalculatable
            if (Next != startingPoint)
                Next.AddAttributeRefreshCause(argument, startingPoint);
        }

        private void RemoveAttributeRefreshCause(IAttribute argument, ConstraintAndDependencyBase startingPoint)
        {
            foreach (IAttribute arg in Arguments)
            {
                // avoid null mistakes
                if (arg != null)
                    arg.RemoveRefreshCause(argument);
            }

            // avoid full cylce check as CheckAllCalculatable
            if (Next != startingPoint)
                Next.RemoveAttributeRefreshCause(argument, startingPoint);
        }
    }
}
