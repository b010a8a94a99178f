/*
 * Dependency that sets the target data object's unit, chosen by the value of an enumeration
 * argument. For one value it uses the free text of a string argument; otherwise it uses whatever
 * the inherited unit-forwarding calculation produces.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Depending on the value of a EnumerationDataObject forwards the unit string or the value of a StringDataObject to a DataObjectBase.
    /// </summary>
    public class UnitWithCustomTextForwarderDependency : UnitForwarderWhenSessionModifiedDependency
    {
        #region IDependency Members

        public override void PerformDbCChecks()
        {
            // Argument order matters: the enumeration selector comes first and the custom text
            // second. Calculate relies on these checks because its as-casts are not checked again.
            DbC.Require(this, Arguments.Length == 2, "UnitWithCustomTextForwarderDependency requires two arguments");
            DbC.Require(this, DataObject is DataObjectBase, "UnitWithCustomTextForwarderDependency can only be applied to DataObjectBase");
            DbC.Require(this, Arguments[0] is EnumerationDataObjectBase, "UnitWithCustomTextForwarderDependency can only be used with EnumerationDataObjectBase");
            DbC.Require(this, Arguments[1] is StringDataObject, "UnitWithCustomTextForwarderDependency can only be used with StringDataObject");
        }

        public override void Calculate(object sender)
        {
            EnumerationDataObjectBase e = Arguments[0] as EnumerationDataObjectBase;
            StringDataObject s = Arguments[1] as StringDataObject;
            DataObjectBase t = DataObject as DataObjectBase;

            // Only the selector value 1995 switches to the custom text, which is wrapped as an
            // unlocalized string so it is used as entered; any other value falls back to the base
            // calculation.
            if (e.Value == 1995)
            {
                t.Unit = new LocalizedStringValue(new UnlocalizedString(s.Value));
            }
            else
            {
                base.Calculate(sender);
            }
        }

        #endregion
    }
}
