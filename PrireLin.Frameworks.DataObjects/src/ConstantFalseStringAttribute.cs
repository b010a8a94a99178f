/*
 * Class or field attribute that builds a localized string from namespace, id, uuid, default text
 * and meta info, and hands it to the constant value initializer base under the name FalseString.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ConstantFalseStringAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantFalseStringAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
			: base("FalseString", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
		{ }
	}
}
