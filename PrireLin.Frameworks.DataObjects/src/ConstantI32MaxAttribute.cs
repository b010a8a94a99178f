/*
 * Attribute, at most one per field or class, that passes the name "Max" and the int value, wrapped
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
	public sealed class ConstantI32MaxAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantI32MaxAttribute(int value) : base("Max", new I32Value(value))
		{
		}
	}
}
