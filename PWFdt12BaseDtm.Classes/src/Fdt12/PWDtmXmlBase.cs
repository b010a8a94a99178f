/*
 * Base for types that write themselves into FDT XML. It holds the schema namespace URIs as
 * constants and a shared namespace list, built once by the static constructor, that maps the
 * prefix fdt to the data-types schema. AddXml writes nothing unless it is overridden.
 */
using PWFdt12BaseDtm.Classes.General;
using System.Collections.Generic;
using System.Xml;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	public abstract class PWDtmXmlBase : BaseClass
	{
		//Schema
		public const string CXMLINFORMATION = "x-schema:DTMInformationSchema.xml";
		public const string CXMLPARAMETER = "x-schema:DTMParameterSchema.xml";
		public const string CXMLDATATYPES = "x-schema:FDTDataTypesSchema.xml";
		public const string CXMLAPPLICATION = "x-schema:FDTApplicationIdSchema.xml";
		public const string CXMLCHANNELPARAMETER = "x-schema:FDTBasicChannelParameterSchema.xml";
		public const string CXMLDTMROTOCOLS = "x-schema:DTMProtocolsSchema.xml";

		static PWDtmXmlBase()
		{
			NamespaceList = new List<XmlNamespaceDescription>();
			NamespaceList.Add(new XmlNamespaceDescription("fdt", CXMLDATATYPES));
		}
		public static List<XmlNamespaceDescription> NamespaceList { get; private set; }

		public virtual void AddXml(XmlWriter xw)
		{
		}
	}
}
