/*
 * Attribute, at most one per field or class, that passes the name "AbsMin" and the Int16 value,
 * wrapped in an I16Value, to the dynamic base initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class DynamicI16AbsMinAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicI16AbsMinAttribute(Int16 value) : base("AbsMin", new I16Value(value))
		{
		}
	}
}
