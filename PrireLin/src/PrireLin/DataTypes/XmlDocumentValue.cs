/*
 * Keeps an XML document as its markup text, so the stored value stays a plain string, and parses
 * that text again on each read of Value.
 */
using System;
using System.ComponentModel;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{

	[Serializable]
	public class XmlDocumentValue : GenericValueBase<string>, IPersistenceSerializer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
		public XmlDocumentValue() : base(string.Empty)
		{
		}

		public XmlDocumentValue(XmlDocument value)
			: base(value.OuterXml)
		{
		}

		public XmlDocumentValue(string value)
			: base(value)
		{
		}

		private static readonly XmlDocument DefaultValue = new XmlDocument();
		public static readonly XmlDocumentValue DefaultInstance = new XmlDocumentValue(DefaultValue);

		public XmlDocument Value
		{
			get 
			{
				// Each read builds a new document, so edits to the returned document never change
				// the stored text, and empty text yields an empty document.
				XmlDocument xmlDocument = new XmlDocument();
				// With a null resolver, LoadXml does not fetch external DTDs or entities.
				xmlDocument.XmlResolver = null;
				if(!string.IsNullOrEmpty(base.Value))
					xmlDocument.LoadXml(base.Value);
				return xmlDocument;
			}
		}

		public string StringValue
		{
			get { return base.Value; }
		}

		public void Serialize(XmlElement e)
		{
			// InnerText stores the markup escaped as text, and reading InnerText back in
			// Deserialize returns the same string.
			e.InnerText = StringValue;
		}

		public object Deserialize(XmlElement e)
		{
			// Empty inner text maps to the empty default document, whose OuterXml is also empty.
			return !string.IsNullOrEmpty(e.InnerText) ? new XmlDocumentValue(e.InnerText) : new XmlDocumentValue(DefaultValue);
		}
	}
}
