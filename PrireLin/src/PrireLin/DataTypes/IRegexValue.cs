using System.Text.RegularExpressions;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// The <c>IRegexValue</c> interface describes the methods that are common to basic data types which contain a regex member as container value.
	/// </summary>
	public interface IRegexValue
	{
		/// <summary>
		/// Returns the value of a <see cref="Regex"/> basic data value.
		/// </summary>
		Regex Value { get; }
	}
}
