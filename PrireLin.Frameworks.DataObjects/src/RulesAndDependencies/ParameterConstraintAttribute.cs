/*
 * Constraint attribute that carries an array of extra parameters in addition to the constraint
 * type and the optional usage and argument names. Create lets the base attribute build the
 * constraint and then hands it the stored parameters as AdditionalParameters. This works only for
 * constraints derived from ParameterConstraintBase; any other type leads to a contract failure.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// This attribute is used to make constraints, that require additional data (extra in contrast to argument data)
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ParameterConstraintAttribute : PrireLin.Frameworks.DataObjects.RulesAndDependencies.ConstraintAttribute
    {
        /// <summary>
        /// This overload leaves _parameters null, so the constraint receives null as
        /// AdditionalParameters.
        /// </summary>
        public ParameterConstraintAttribute(Type constraintType)
            : base(constraintType)
        {
        }
        public ParameterConstraintAttribute(Type constraintType, object[] constraintParameters)
            : base(constraintType)
        {
            _parameters = constraintParameters;
        }
        public ParameterConstraintAttribute(Type constraintType, object[] constraintParameters, params string[] constraintArguments)
            : base (constraintType, constraintArguments)
        {
            _parameters = constraintParameters;
        }
        public ParameterConstraintAttribute(Type constraintType, EConstraintDependencyUsage usage, object[] constraintParameters, params string[] constraintArguments)
            : base(constraintType, usage, constraintArguments)
        {
            _parameters = constraintParameters;
        }
        protected internal object[] _parameters;
        public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
        {
            ConstraintAndDependencyBase con = base.Create(dataObject, tree);
            if (con is ParameterConstraintBase)
                (con as ParameterConstraintBase).AdditionalParameters = _parameters;
            else
                DbC.Fail(this, "Assigned constraint has wrong type! " +
                    "'ParameterConstraintAttribute' can only handle constraints from type 'ParameterConstraintBase'!");
            // If DbC.Fail returns, the constraint is still returned, but without its parameters.
            return con;
        }
    }
}
