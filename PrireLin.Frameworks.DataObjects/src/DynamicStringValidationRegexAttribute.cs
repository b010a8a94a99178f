/*
 * Class or field attribute that compiles a validation pattern and optional length limits in its
 * base. When applied, it creates instance attributes on the data object: ValidationRegex always,
 * plus MinLength and MaxLength when lengths were given.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using System.Text.RegularExpressions;


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicStringValidationRegexAttribute : StringValidationRegexAttributeBase
	{
		public DynamicStringValidationRegexAttribute(string regex)
			: this(regex, RegexOptions.None, -1, -1)
		{
		}

		public DynamicStringValidationRegexAttribute(string regex, int minimumLength, int maximumLength)
			: this(regex, RegexOptions.None, minimumLength, maximumLength)
		{
		}

		public DynamicStringValidationRegexAttribute(string regex, RegexOptions options)
			: this(regex, options, -1, -1)
		{
		}

		public DynamicStringValidationRegexAttribute(string regex, RegexOptions options, int minimumLength, int maximumLength)
			: base(regex, options, minimumLength, maximumLength)
		{ }

		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			IDataObjectManagement managedThis = dataObject as IDataObjectManagement;

			IAttribute attribute = managedThis.CreateInstanceAttribute("ValidationRegex");
			attribute.InitialVariantValue = new RegexValue(this._regex);

			// A minimum of -1, as the constructors without lengths pass, skips both length
			// attributes. Otherwise MinLength and MaxLength are created together, so (regex, 2,
			// 10) yields ValidationRegex, MinLength 2 and MaxLength 10.
			if (this._minLength != -1)
			{
				attribute = managedThis.CreateInstanceAttribute("MinLength");
				attribute.InitialVariantValue = new I32Value(this._minLength);
				attribute = managedThis.CreateInstanceAttribute("MaxLength");
				attribute.InitialVariantValue = new I32Value(this._maxLength);
			}
		}
	}
}
