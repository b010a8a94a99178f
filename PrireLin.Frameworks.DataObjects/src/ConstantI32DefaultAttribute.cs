/*
 * Attribute, at most one per field or class, that passes the int value, wrapped in an I32Value, to
 * the base default initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantI32DefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
		public ConstantI32DefaultAttribute(int value) : base(new I32Value(value))
		{
		}
	}
}
