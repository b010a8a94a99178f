/*
 * Base for string validation attributes: it checks the length limits, compiles the pattern once
 * and keeps both for derived attributes.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using System.Text.RegularExpressions;



namespace PrireLin.Frameworks.DataObjects
{
	public abstract class StringValidationRegexAttributeBase : DataObjectDecoratorAttributeBase
	{
		protected Regex _regex;
		protected int _minLength;
		protected int _maxLength;

		protected StringValidationRegexAttributeBase(string regex, RegexOptions options, int minLength, int maxLength)
		{
			// Lengths must both be negative or both non-negative, with the minimum not above the
			// maximum. (-1, -1) and (0, 5) pass, (2, -1) fails the first check and (-1, 5) fails
			// the third.
			DbC.Require(
				this,
				(minLength <= maxLength),
				"Minimum string length must be <= maximum string length");
			DbC.Require(
				this,
				(minLength < 0) || (maxLength >= 0),
				"If you specify a min length, you need to specify a max length, too");
			DbC.Require(
				this,
				(maxLength < 0) || (minLength >= 0),
				"If you specify a max length, you need to specify a min length, too");

			this._regex = new Regex(regex, options);
			this._maxLength = maxLength;
			this._minLength = minLength;
		}
	}
}
