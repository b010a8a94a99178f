/*
 * Attribute, at most one per field or class, that builds a bit-enumeration list from enum types
 * while the attribute is constructed and passes it to the base initializer under the name
 * "BitEnumerationList". Each constructor calls EnumListGenerator.CreateBitEnumerationList with one
 * enum type or with a base and an extension enum type, and some constructors also pass a
 * visibleMask.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantBitEnumerationEnumAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantBitEnumerationEnumAttribute(Type enumType)	: 
				base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(enumType)))
		{
		}

		public ConstantBitEnumerationEnumAttribute(Type enumType, uint visibleMask)	: 
			base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(enumType, visibleMask)))
		{
		}

		/// <summary>
		/// Passes null as the mask, so this overload reaches the same generator method as the
		/// three-argument overload.
		/// </summary>
		public ConstantBitEnumerationEnumAttribute(Type baseEnumType, Type extEnumType) :
			base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(baseEnumType, extEnumType, null)))
		{
		}

		public ConstantBitEnumerationEnumAttribute(Type baseEnumType, Type extEnumType, uint visibleMask) :
			base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(baseEnumType, extEnumType, visibleMask)))
		{
		}
	}
}
