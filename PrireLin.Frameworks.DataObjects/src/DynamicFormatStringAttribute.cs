using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
#region General
/// <summary>
/// This attribute sets the Format string to be used with the BitString, DWORD and so on attributes.
/// </summary>
[AttributeUsage(AttributeTargets.Class|AttributeTargets.Field, AllowMultiple=false)]
public sealed class DynamicFormatStringAttribute : DynamicValueInitializerAttributeBase
{
	//================
	// Construction
	//================
	/// <summary>
	/// Constructs a new instance of the <see cref="DynamicFormatStringAttribute"/>.
	/// </summary>
	/// <param name="value">Format string.</param>
	public DynamicFormatStringAttribute(string value) : base("FormatString", new BrinoLin.BasicDataTypes.StringValue(value)) {}
}
#endregion
}
