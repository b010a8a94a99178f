/*
 * Attribute, at most one per field or class, that passes the name "Max" and the Int16 value,
 * wrapped in an I16Value, to the base initializer.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantI16MaxAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantI16MaxAttribute(Int16 value) : base("Max", new I16Value(value))
		{
		}
	}
}
