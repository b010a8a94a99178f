/*
 * Attribute that creates an instance of listType and passes its GetList result under
 * "BitEnumerationList" to the dynamic initializer base. listType needs a public parameterless
 * constructor and must implement IBitEnumerationListProvider, otherwise construction throws.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class DynamicBitEnumerationListProviderAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicBitEnumerationListProviderAttribute(Type listType) :
			base("BitEnumerationList", new BitEnumerationListValue((Activator.CreateInstance(listType) as IBitEnumerationListProvider).GetList() ))
		{
		}
	}
}
