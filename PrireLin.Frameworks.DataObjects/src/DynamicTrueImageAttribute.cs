/*
 * Class or field attribute that builds a localized image value from namespace and id, with an
 * optional uuid and meta info, and hands it to the dynamic value initializer base under the name
 * TrueImage.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicTrueImageAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicTrueImageAttribute(string ns, string id)
			: base("TrueImage", new LocalizedImageValue(ns, id))
		{ }

		public DynamicTrueImageAttribute(string ns, string id, string uuid)
			: base("TrueImage", new LocalizedImageValue(ns, id, uuid))
		{ }

		public DynamicTrueImageAttribute(string ns, string id, string uuid, string metaInfo)
			: base("TrueImage", new LocalizedImageValue(ns, id, uuid, metaInfo))
		{ }
	}
}
