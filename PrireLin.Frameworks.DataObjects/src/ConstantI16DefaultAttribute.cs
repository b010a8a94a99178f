/*
 * Attribute, at most one per field or class, that passes the Int16 value, wrapped in an I16Value,
 * to the base default initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantI16DefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
		public ConstantI16DefaultAttribute(Int16 value) : base(new I16Value(value))
		{
		}
	}
}
