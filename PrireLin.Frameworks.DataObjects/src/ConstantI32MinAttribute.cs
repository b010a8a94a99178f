/*
 * Attribute, at most one per field or class, that passes the name "Min" and the int value, wrapped
 * in an I32Value, to the base initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantI32MinAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantI32MinAttribute(int value) : base("Min", new I32Value(value))
		{
		}
	}
}
