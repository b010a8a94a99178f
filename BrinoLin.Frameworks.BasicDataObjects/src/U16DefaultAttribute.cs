using System;
using System.Data;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Default initialization attribute for integers with 16 bit precision.
	/// Integers in BrinoLin do have construction-time implicit bounds,
	/// so 0 &lt;= 16-Bit integer &lt;= 0xffff. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class U16DefaultAttribute : BasicDefaultInitializerAttributeBase
	{
		public U16DefaultAttribute(ushort value):base(new BrinoLin.BasicDataTypes.U16Value(value)){
		}
	}
}
