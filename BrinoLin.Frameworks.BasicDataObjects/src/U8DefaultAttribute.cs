using System;
using System.Data;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Default initialization attribute for integers with 8 bit precision.
	/// Integers in BrinoLin do have construction-time implicit bounds,
	/// so 0 &lt;= 8-Bit integer &lt;= 0xff. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class U8DefaultAttribute : BasicDefaultInitializerAttributeBase
	{
		/// <summary>
		/// The byte parameter lets the compiler enforce 0 to 0xff; an argument of 256 does not
		/// compile.
		/// </summary>
		public U8DefaultAttribute(byte value):base(new BrinoLin.BasicDataTypes.U8Value(value)){
		}
	}
}
