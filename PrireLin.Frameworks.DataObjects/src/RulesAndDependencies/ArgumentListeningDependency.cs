using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// Base class for dependency objects that shall be calculated when some of the argument data objects change.
    /// </summary>
    /// <remarks>
    /// This is the most common base class for dependencies.
    /// Typical dependencies are data object forwarder (e.g. data object value will be the same then the argument object has),
    /// enum filter (visibility of enum entries in an argument enum is calculated by its value), e.i.a.
    /// </remarks>
    abstract public class ArgumentListeningDependencyBase: DependencyBase
    {
        /// <summary>
        /// This must not return <c>true</c> on argument listening dependency base classes
        /// </summary>
        override protected internal bool CalculateWhenDataObjectFires
        {
            get
            {
                // Listening dependencies react only to argument changes. Recalculating when the
                // target fires would feed each result back into itself.
                return false;
            }
        }
    }

    /// <summary>
    /// Simple data object forwarder implementing dependency without a rule. Data object value is the same as the value of the (one and only) argument data object.
    /// </summary>
    public class VariantValueForwarder: ArgumentListeningDependencyBase
    {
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
        public override void PerformDbCChecks()
        {
            DbC.Require(this, Arguments.Length == 1, "VariantValueForwarder requires exactly one argument - the source object");
            // The exact runtime value types must match, because the target's SetVariantValue
            // rejects any other type.
            DbC.Require(this, DataObject.VariantValue.GetType() == Arguments[0].VariantValue.GetType(), "Source and destination data object must have same type");
            DbC.Require(this, DataObject.Writable, "Destination data object must be writeable");
        }


        /// <summary>
        /// Copies the value of the argument data object to the data object.
        /// </summary>
        public override void Calculate(object sender)
        {
            // The value object is shared, not copied. This relies on values being replaced on
            // write, never mutated.
            DataObject.VariantValue = Arguments[0].VariantValue;
        }
    }

    /// <summary>
    /// Base class for all argument listening dependencies that are applied to data object types with type T.
    /// </summary>
    /// <typeparam name="T">Type of the target %DataObject this extender class aims to.</typeparam>
    abstract public class ArgumentListeningDependencyBase<T>: ArgumentListeningDependencyBase
        where T: PrireLin.Frameworks.DataObjects.Framework.DataObjectBase
    {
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
        /// The derived class however must make sure to call the base class checks e.i.a.
        /// </remarks>
        public override void PerformDbCChecks()
        {
            if ((DataObject is T) == false)
                DbC.Fail(this, "'" + GetType().Name + "' can only be applied to '" + typeof(T).Name + "'");
        }

        /// <summary>
        /// Typed safe version of access to <see cref="ConstraintAndDependencyBase.DataObject"/>
        /// </summary>
        protected T TargetObject
        {
            get
            {
                return DataObject as T;
            }
        }
    }

    /// <summary>
    /// Base class for all argument listening dependencies that are applied to data object types with type T and 
    /// enforces an certain argument object type (typically the first argument).
    /// </summary>
    /// <typeparam name="T">Type of the target %DataObject this extender class aims to.</typeparam>
    /// <typeparam name="P">Typoe of first argument object of dependency</typeparam>
    abstract public class ArgumentListeningDependencyBase<T, P>: ArgumentListeningDependencyBase<T>
        where T: PrireLin.Frameworks.DataObjects.Framework.DataObjectBase
        where P: PrireLin.Frameworks.DataObjects.Framework.DataObjectBase
    {
        /// <summary>
        /// Return the number of required arguments, -1 when not checked <c>(default)</c>.
        /// </summary>
        protected virtual int RequiredArgumentsCount()
        {
            return -1;
        }

        /// <summary>
        /// Return <c>true</c> if argument ("argumentNumber" "as zero based index") is optional and can be <c>null</c>.
        /// </summary>
        protected virtual bool IsOptionalArgument(int argumentNumber)
        {
            return false;
        }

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
        /// The derived class however must make sure to call the base class checks e.i.a.
        /// </remarks>
        /// <param name="argumentCount">number of mandatory argument objects.</param>
        protected virtual void PerformDbCChecks(int argumentCount)
        {
            // Extra arguments always fail. Fewer arguments than argumentCount are only allowed
            // when RequiredArgumentsCount() is at least 0 and the count reaches it. For example,
            // with argumentCount 3 and required 2, lengths 2 and 3 pass, while 1 and 4 fail.
            if ((Arguments.Length > argumentCount) || 
                ((Arguments.Length < argumentCount) && ((RequiredArgumentsCount() < 0) || (Arguments.Length < RequiredArgumentsCount()))))
                DbC.Fail(this, "'" + GetType().Name + "' requires " + argumentCount.ToString() + " argument(s)");

            for (int i = 0; i < Arguments.Length; i++)
                if ((Arguments[i] == null) && (IsOptionalArgument(i) == false))
                    DbC.Fail(this, "'" + GetType().Name + "': Argument " + (i + 1).ToString() + " is 'null' but not declared as optional!");

            // A null first argument is not type-checked here; the null check above governs it.
            if ((Arguments.Length >= 1) && (Arguments[0] != null) && ((Arguments[0] is P) == false))
                DbC.Fail(this, "'" + GetType().Name + "': First argument has to be of type '" + typeof(P).Name + "' but is '" + (Arguments[0] == null ? "null" : Arguments[0].GetType().Name) + "'");

        }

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
        /// The derived class however must make sure to call the base class checks e.i.a.
        /// </remarks>
        public override void PerformDbCChecks()
        {
            PerformDbCChecks(1);
        }

        /// <summary>
        /// Typed safe versino of <see cref="ConstraintAndDependencyBase.Arguments"/> [0].
        /// </summary>
        protected P Argument1
        {
            get
            {
                // An empty argument list gives null instead of throwing. A first argument of the
                // wrong type also gives null, because of the 'as' cast.
                if (Arguments.Length < 1)
                    return default(P);
                return Arguments[0] as P;
            }
        }
    }
}
