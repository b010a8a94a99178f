/*
 * Attribute that creates an instance of listType and stores its GetList result under
 * "EnumerationList". listType needs a public parameterless constructor and must implement
 * IEnumerationListProvider, otherwise constructing the attribute throws.
 */
#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false )]
	public sealed class ConstantEnumerationListProviderAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantEnumerationListProviderAttribute(Type listType)	: 
			base("EnumerationList", new EnumerationListValue( (Activator.CreateInstance(listType) as IEnumerationListProvider).GetList() ))
		{
		}
	}
}
