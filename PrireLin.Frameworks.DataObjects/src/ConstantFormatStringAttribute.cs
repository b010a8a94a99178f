using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects {

	/// <summary>
	/// Use it to define a format string defining this data object displaying specificities
	/// The string is compliant with ToString methods
	/// </summary>
	/// <example>
	/// [ConstantFormatString("0x{0:X08}")]
	/// -> Expressing as a Hexadecimal number
	/// </example>
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Field, AllowMultiple=false)]
	public sealed class ConstantFormatStringAttribute : ConstantValueInitializerAttributeBase
	{ 
		//------------------------------------
        public ConstantFormatStringAttribute(string value)
            : base("FormatString", new StringValue(value))
        {	
        }
	}
}
