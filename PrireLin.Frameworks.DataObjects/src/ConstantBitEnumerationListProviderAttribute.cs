/*
 * Attribute that creates an instance of listType and stores its GetList result under
 * "BitEnumerationList". listType needs a public parameterless constructor and must implement
 * IBitEnumerationListProvider, otherwise constructing the attribute throws.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantBitEnumerationListProviderAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantBitEnumerationListProviderAttribute(Type listType)	: 
			base("BitEnumerationList", new BitEnumerationListValue( (Activator.CreateInstance(listType) as IBitEnumerationListProvider).GetList() ))
		{
		}
	}
}
