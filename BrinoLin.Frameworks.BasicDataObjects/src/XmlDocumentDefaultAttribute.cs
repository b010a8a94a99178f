using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Attribute for defining default initializer values for xml document data objects.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class XmlDocumentDefaultAttribute : BasicDefaultInitializerAttributeBase
	{
		/// <summary>
		/// The value object is built whenever the attribute is read through reflection, so any
		/// failure surfaces then, not at compile time.
		/// </summary>
		public XmlDocumentDefaultAttribute(string value):base(new PrireLin.DataTypes.XmlDocumentValue(value)){
		}
	}
}
