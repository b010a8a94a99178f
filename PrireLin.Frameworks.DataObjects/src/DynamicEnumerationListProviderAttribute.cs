/*
 * Attribute that creates an instance of listType and passes its GetList result under
 * "EnumerationList" to the dynamic initializer base. listType needs a public parameterless
 * constructor and must implement IEnumerationListProvider, otherwise construction throws.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class DynamicEnumerationListProviderAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicEnumerationListProviderAttribute(Type listType)	: 
			base("EnumerationList", new EnumerationListValue( (Activator.CreateInstance(listType) as IEnumerationListProvider).GetList() ))
		{
		}
	}
}
