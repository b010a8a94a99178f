/*
 * Class or field attribute that builds a localized image value from a resource namespace and id,
 * optionally with a uuid and meta info, and hands it to the constant value initializer base under
 * the name FalseImage.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ConstantFalseImageAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantFalseImageAttribute(string ns, string id)
			: base("FalseImage", new LocalizedImageValue(ns, id))
		{ }

		public ConstantFalseImageAttribute(string ns, string id, string uuid)
			: base("FalseImage", new LocalizedImageValue(ns, id, uuid))
		{ }

		public ConstantFalseImageAttribute(string ns, string id, string uuid, string metaInfo)
			: base("FalseImage", new LocalizedImageValue(ns, id, uuid, metaInfo))
		{ }
	}
}
