/*
 * Generic bases for listening dependencies. They use design-by-contract failures to check the type
 * of the object they are attached to and the number, nullness and types of their arguments. The
 * one-parameter base only checks that DataObject is a T and exposes it as TargetObject. Each
 * further level adds one typed argument accessor and overrides PerformDbCChecks() to pass its own
 * argument count to PerformDbCChecks(int). The overrides of that method first call the base
 * version and then check the type at their own argument position.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    public abstract class ExtendedListeningDependencyBase<T> : ExtendedListeningDependencyBase where T : DataObjectBase
    {
        protected T TargetObject
        {
            get
            {
                return DataObject as T;
            }
        }

        public override void PerformDbCChecks()
        {
            if (!(DataObject is T))
                DbC.Fail(this, "'" + GetType().Name + "' can only be applied to '" + typeof(T).Name + "'");
        }
    }
    public abstract class ExtendedListeningDependencyBase<T, P> : ExtendedListeningDependencyBase<T> 
        where T : DataObjectBase 
        where P : DataObjectBase
    {
        /// <summary>
        /// Uses 'as', so it returns null both when the argument is missing and when it is not a P.
        /// </summary>
        protected P Argument1
        {
            get
            {
                if (Arguments.Length < 1)
                    return null;
                return Arguments[0] as P;
            }
        }

        /// <summary>
        /// The default of -1 means every argument is required; a subclass returns a smaller count
        /// to allow trailing arguments to be left out.
        /// </summary>
        protected virtual int RequiredArgumentsCount()
        {
            return -1;
        }
        /// <summary>
        /// Argument numbers are 1-based, matching how the null check below calls this method.
        /// </summary>
        protected virtual bool IsOptionalArgument(int argumentNumber)
        {
            return false;
        }

        protected virtual void PerformDbCChecks(int argumentCount)
        {
            // Example with argumentCount 3 and RequiredArgumentsCount 2: four arguments fail,
            // three pass, two pass and one fails. With the default of -1, any count other than
            // exactly 3 fails.
            if (Arguments.Length > argumentCount ||
                (Arguments.Length < argumentCount && ((RequiredArgumentsCount() < 0) || (Arguments.Length < RequiredArgumentsCount()))))
            {
                DbC.Fail(this, "'" + GetType().Name + "' requires " + argumentCount + " argument(s)");
            }
            for (int i = 0; i < Arguments.Length; i++)
            {
                // A null is allowed only at a position that a subclass declares optional.
                if (Arguments[i] == null && !IsOptionalArgument(i + 1))
                    DbC.Fail(this, "'" + GetType().Name + "': Argument " + (i + 1) + " is 'null' but not declared as optional!");
            }
            // Null entries skip the type check, so a null that was accepted as optional is not
            // reported here.
            if (Arguments.Length >= 1 && Arguments[0] != null && !(Arguments[0] is P))
                DbC.Fail(this, "'" + GetType().Name + "': First argument has to be of type '"
                    + (typeof(P)).Name + "' but is '" + (Arguments[0] == null ? "null" : Arguments[0].GetType().Name) + "'");
        }
        public override void PerformDbCChecks()
        {
            PerformDbCChecks(1);
        }
    }
    public abstract class ExtendedListeningDependencyBase<T, P1, P2> : ExtendedListeningDependencyBase<T, P1>
        where T : DataObjectBase
        where P1 : DataObjectBase
        where P2 : DataObjectBase
    {
        protected override void PerformDbCChecks(int argumentCount)
        {
            base.PerformDbCChecks(argumentCount);
            // Only the type of argument 2 is checked here; the count, null and first-argument
            // rules come from the base call.
            if (Arguments.Length >= 2 && Arguments[1] != null && !(Arguments[1] is P2))
                DbC.Fail(this, "'" + GetType().Name + "': Second argument has to be of type '"
                    + (typeof(P2)).Name + "' but is '" + (Arguments[1] == null ? "null" : Arguments[1].GetType().Name) + "'");
        }
        public override void PerformDbCChecks()
        {
            PerformDbCChecks(2);
        }

        protected P2 Argument2
        {
            get
            {
                if (Arguments.Length < 2)
                    return null;
                return Arguments[1] as P2;
            }
        }
    }
    public abstract class ExtendedListeningDependencyBase<T, P1, P2, P3> : ExtendedListeningDependencyBase<T, P1, P2>
        where T : DataObjectBase
        where P1 : DataObjectBase
        where P2 : DataObjectBase
        where P3 : DataObjectBase
    {
        protected override void PerformDbCChecks(int argumentCount)
        {
            base.PerformDbCChecks(argumentCount);
            if (Arguments.Length >= 3 && Arguments[2] != null && !(Arguments[2] is P3))
                DbC.Fail(this, "'" + GetType().Name + "': Third argument has to be of type '"
                    + (typeof(P3)).Name + "' but is '" + (Arguments[2] == null ? "null" : Arguments[2].GetType().Name) + "'");
        }
        public override void PerformDbCChecks()
        {
            PerformDbCChecks(3);
        }

        protected P3 Argument3
        {
            get
            {
                if (Arguments.Length < 3)
                    return null;
                return Arguments[2] as P3;
            }
        }
    }
}
