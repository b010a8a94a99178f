/*
 * Validates a string data object against its own "ValidationRegex", "MinLength" and "MaxLength"
 * attributes. AddArguments registers these as the constraint's three arguments, and
 * PerformDbCChecks requires them. Calculate reads the same settings through StringDataObject
 * properties. The derived class applies the check only once the value has been modified in the
 * session.
 */
using System.Text.RegularExpressions;

using BrinoLin.Infrastructure.Localization;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// Constraint that checks a uncertain string for matching against an regex string from an attribute
    ///
    /// The arguments to this constraint should be
    ///   - The Regex string that the contents should match
    ///   - The minimum and the maximum length
    /// </summary>
    public class StringRegexValidationMatchConstraint : ConstraintBase
    {
        public override void PerformDbCChecks()
        {
            // Requires exactly the three arguments added by AddArguments, so AddArguments must
            // have run first.
            BrinoLin.Infrastructure.DesignByContract.DbC.Require(this, this.Arguments.Length == 3, "StringRegexValidationMatchConstraint does not take arguments besides the ones added in AddArguments()");
            BrinoLin.Infrastructure.DesignByContract.DbC.Require(this, this.DataObject is StringDataObject, "StringRegexValidationMatchConstraint can only be applied to StringDataObjects");
        }

        public override void AddArguments()
        {
            IAttribute[] arguments = new IAttribute[3];
            arguments[0] = DataObject.GetAttributeDataObject("ValidationRegex");
            arguments[1] = DataObject.GetAttributeDataObject("MinLength");
            arguments[2] = DataObject.GetAttributeDataObject("MaxLength");
            this.Arguments = arguments;
        }

        /// <summary>
        /// The first regex match must be exactly Length characters long, so with Length 5 a
        /// 3-character match fails. A negative MinLength or MaxLength leaves that bound unchecked.
        /// </summary>
        public override bool Calculate()
        {
            StringDataObject dataObject = this.DataObject as StringDataObject;

            int length = dataObject.Length;

            Match m = dataObject.ValidationRegex.Match(dataObject.Value);
            bool result = (m.Success && m.Length == length);

            int minLength = dataObject.MinLength;
            if (minLength >= 0)
            {
                result = result && (length >= minLength);
            }

            int maxLength = dataObject.MaxLength;
            if (maxLength >= 0)
            {
                result = result && (length <= maxLength);
            }

            return result;
        }
    }

    public class StringRegexValidationMatchWhenSessionModifiedConstraint : StringRegexValidationMatchConstraint
    {
        public override bool Calculate()
        {

            // Values not modified in the session pass, whatever their content.
            if (((IDataObjectStateWritable)DataObject).IsSessionModified)
            {
                return base.Calculate();
            }

            return true;
        }
    }
}
