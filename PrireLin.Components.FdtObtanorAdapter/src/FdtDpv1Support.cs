/*
 * Loads three XML schemas from embedded resources into one shared, cached collection, and creates
 * documents and elements in the DPV1 communication namespace. GetSchemas loads the data-types
 * schema first, then the parameter and DPV1 schemas, passing the latter two a resolver over the
 * assembly's Resources namespace. A lock guards the one-time load. The document and element
 * helpers build nodes in the namespace the DPV1 schema is registered under.
 */
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;



namespace PrireLin.Components.FdtObtanorAdapter
{
	public class FdtDpv1Support
	{
		public const string DPV1_NAMESPACE = "x-schema:FDTObtanorDPV1CommunicationSchema.xml";
		public const string FDT_OBTANOR_PHYSICAL_PA_ID = "036D1590-387B-11D4-86E1-00E0987270B9";
		public const string FDT_OBTANOR_PHYSICAL_RS485_ID = "036D1591-387B-11D4-86E1-00E0987270B9";
		
		/// <summary>
		/// Filled by the static initializer; the null check in GetSchemas makes every later call
		/// return this same collection.
		/// </summary>
		static XmlSchemaCollection _schemas = GetSchemas();
		public static XmlSchemaCollection GetSchemas()
		{	
			lock(typeof(FdtDpv1Support))
			{
				if(_schemas == null)
				{
					PrireLin.Infrastructure.Helper.EmbeddedResourceXmlResolver xmlResolver = new PrireLin.Infrastructure.Helper.EmbeddedResourceXmlResolver();
					xmlResolver.AddSource(Assembly.GetAssembly(typeof(FdtObtanorCommDocumentManager)), "PrireLin.Components.FdtObtanorAdapter.Resources");

					_schemas = new XmlSchemaCollection();
         
					XmlTextReader xmlDataTypesReader = new XmlTextReader(
						BrinoLin.Infrastructure.Localization.ResourceManager.GetEmbeddedResourceFromAssembly(typeof(FdtObtanorCommDocumentManager), "PrireLin.Components.FdtObtanorAdapter.Resources.FDTDataTypesSchema.xml"));
					// With DTD processing prohibited, a schema resource containing a DTD throws
					// when read instead of being parsed.
					xmlDataTypesReader.ProhibitDtd = true;
					_schemas.Add("x-schema:FDTDataTypesSchema.xml", xmlDataTypesReader);

					XmlTextReader xmlDTMParameterReader = new XmlTextReader(
						BrinoLin.Infrastructure.Localization.ResourceManager.GetEmbeddedResourceFromAssembly(typeof(FdtObtanorCommDocumentManager), "PrireLin.Components.FdtObtanorAdapter.Resources.DTMParameterSchema.xml"));
					xmlDTMParameterReader.ProhibitDtd = true;
					_schemas.Add("x-schema:DTMParameterSchema.xml", xmlDTMParameterReader, xmlResolver);

					XmlTextReader xmlDPV1Reader = new XmlTextReader(
						BrinoLin.Infrastructure.Localization.ResourceManager.GetEmbeddedResourceFromAssembly(typeof(FdtObtanorCommDocumentManager), "PrireLin.Components.FdtObtanorAdapter.Resources.FDTObtanorDPV1CommunicationSchema.xml"));
					xmlDPV1Reader.ProhibitDtd = true;
					_schemas.Add(DPV1_NAMESPACE, xmlDPV1Reader, xmlResolver);
				}
			}
			return _schemas;
		}

		public static XmlDocument CreateBaseDocument()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
			// Because the root is created in the DPV1 namespace without a prefix, that namespace
			// becomes the document's default on output.
			XmlElement rootElement = doc.CreateNode(XmlNodeType.Element, "FDT", DPV1_NAMESPACE) as XmlElement;
			doc.AppendChild(rootElement);
			
			// Declares the fdt prefix for the data-types namespace so descendant nodes can refer
			// to it.
			XmlAttribute xmlns = doc.CreateAttribute("xmlns:fdt");
			xmlns.Value = "x-schema:FDTDataTypesSchema.xml";
			rootElement.Attributes.Append(xmlns);

			return doc;
		}
		

		public static XmlElement CreateBaseXmlElement(XmlDocument doc, string name)
		{
			// Matches the root's default namespace, so elements appended under a base document
			// need no extra namespace declaration.
			return doc.CreateElement(name, DPV1_NAMESPACE);
		}
	}
}
