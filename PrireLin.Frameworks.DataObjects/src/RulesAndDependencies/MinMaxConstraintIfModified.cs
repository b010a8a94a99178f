/*
 * Applies the Min/Max check only while the data object is session-modified; values that are not
 * modified always pass.
 */
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    using PrireLin.Frameworks.DataObjects.Framework;

    public class MinMaxConstraintIfModified : MinMaxConstraint
    {
        public override bool Calculate()
        {
            if (((IDataObjectStateWritable)this.DataObject).IsSessionModified)
                return base.Calculate();
            else
                return true;
        }
    }
}
