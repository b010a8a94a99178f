using System;
using System.Data;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Default initialization attribute for integers with 32 bit precision.
	/// Integers in BrinoLin do have construction-time implicit bounds,
	/// so 0 &lt;= 32-Bit integer &lt;= 0xffffffff. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class U32DefaultAttribute : BasicDefaultInitializerAttributeBase
	{
		public U32DefaultAttribute(uint value):base(new BrinoLin.BasicDataTypes.U32Value(value)){
		}
	}
}
