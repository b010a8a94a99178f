/*
 * Attribute, at most one per field or class, that passes the name "AbsMax" and the int value,
 * wrapped in an I32Value, to the base initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantI32AbsMaxAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantI32AbsMaxAttribute(int value) : base("AbsMax", new I32Value(value))
		{
		}
	}
}
