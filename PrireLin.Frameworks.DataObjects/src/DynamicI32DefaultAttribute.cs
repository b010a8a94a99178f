/*
 * Attribute, at most one per field or class, that passes the int value, wrapped in an I32Value, to
 * the dynamic default initializer base.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class DynamicI32DefaultAttribute : DynamicDefaultInitializerAttributeBase
	{
		public DynamicI32DefaultAttribute(int value) : base(new I32Value(value))
		{
		}
	}
}
