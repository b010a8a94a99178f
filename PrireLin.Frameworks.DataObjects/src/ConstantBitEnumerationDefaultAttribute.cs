/*
 * Attribute, at most one per field or class, that passes the unsigned 32-bit value, wrapped in a
 * U32Value, to the base default initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantBitEnumerationDefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
		public ConstantBitEnumerationDefaultAttribute(UInt32 value) : base(new U32Value(value))
		{
		}
	}
}
