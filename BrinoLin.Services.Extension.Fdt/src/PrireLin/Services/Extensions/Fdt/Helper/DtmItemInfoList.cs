/*
 * Builds FDT item-list XML documents with System.Xml. CreateBaseDocument must run first: it
 * creates the XML declaration and the root "FDT" element in the DTMItemListSchema namespace. It
 * also declares the "fdt" prefix for FDTDataTypesSchema on that root. Each Append method then adds
 * one DtmItemInfoList element under doc.DocumentElement, which is null on a document that has no
 * root yet. DtmItemList.CreateBaseDocument delegates here. Calling an Append method twice adds a
 * second list, because nothing checks for an existing one.
 */
using System.Xml;


namespace PrireLin.Services.Extensions.Fdt.Helper
{
	/// <summary>
	/// Provides methods for DtmItemInfoList-object creation.
	/// </summary>
	public static class DtmItemInfoList
	{
		/// <summary>
		/// Creates a new xml document with all the necessary namespace declarations
		/// </summary>
		/// <returns>new XmlDocument object containing the preconfigured DtmItemInfoList</returns>
		public static XmlDocument CreateBaseDocument()
		{
			XmlDocument xmldoc = new XmlDocument ();
			// The declaration is appended before the root element because XmlDocument only accepts
			// an XML declaration as the first node.
			xmldoc.AppendChild (xmldoc.CreateXmlDeclaration ("1.0", "", ""));
			// No prefix is given, so the root is written with the DTMItemListSchema URI as its
			// default namespace, and unprefixed children created with the same URI need no
			// redeclaration.
			XmlElement element = xmldoc.CreateElement("FDT", "x-schema:DTMItemListSchema.xml");
			xmldoc.AppendChild (element);
			// The xmlns:fdt declaration is added by hand on the root so the "fdt" prefix used by
			// SemanticInformation and the enumerator elements is in scope for the whole document.
			XmlAttribute xmlnsAttrib = xmldoc.CreateAttribute ("xmlns:fdt");
			xmlnsAttrib.Value = "x-schema:FDTDataTypesSchema.xml";
			element.Attributes.Append (xmlnsAttrib);

			return xmldoc;
		}

		
		/// <summary>
		/// Appends an empty DtmItemInfoList element to the document
		/// </summary>
		/// <param name="doc">The document that should be extended</param>
		public static void AppendEmptyDocument(XmlDocument doc)
		{
			// Adds a list with no DtmItemInfo children.
			XmlElement itemInfoList = doc.CreateElement ("DtmItemInfoList", "x-schema:DTMItemListSchema.xml");
			doc.DocumentElement.AppendChild (itemInfoList);
		}
		
		/// <summary>
		/// Creates a preConfigured DtmItemInfoList element with definitiosn for QuaneVel DeviceStatus
		///</summary>
		///<param name="doc">The document that should be extended</param>
		public static void AppendQuaneVelDeviceStatus(XmlDocument doc)
		{
			XmlElement itemInfoList = doc.CreateElement ("DtmItemInfoList", "x-schema:DTMItemListSchema.xml");
			doc.DocumentElement.AppendChild (itemInfoList);
			XmlElement itemInfo = doc.CreateElement ("DtmItemInfo", "x-schema:DTMItemListSchema.xml");
			itemInfoList.AppendChild (itemInfo);
			// id, name and dataType are placed in the FDTDataTypesSchema namespace, while itemType
			// below is set without a namespace.
			itemInfo.SetAttribute ("id", "x-schema:FDTDataTypesSchema.xml", "1");
			itemInfo.SetAttribute ("name", "x-schema:FDTDataTypesSchema.xml", "DeviceState");
			itemInfo.SetAttribute ("dataType", "x-schema:FDTDataTypesSchema.xml", "byte");
			itemInfo.SetAttribute ("itemType", "standard");

			XmlElement smeticInfo = doc.CreateElement ("fdt", "SemanticInformation", "x-schema:FDTDataTypesSchema.xml");
			itemInfo.AppendChild (smeticInfo);
			smeticInfo.SetAttribute ("semanticId", "DeviceState");
			smeticInfo.SetAttribute ("applicationDomain", "QuaneVel");

			XmlElement itemKind = doc.CreateElement ("ItemKind", "x-schema:DTMItemListSchema.xml");
			itemInfo.AppendChild (itemKind);
			itemKind.SetAttribute ("itemKind", "diagnostic");

			XmlElement valueDescription = doc.CreateElement ("ValueDescription", "x-schema:DTMItemListSchema.xml");
			itemInfo.AppendChild (valueDescription);
			XmlElement possibleEnumerations = doc.CreateElement ("PossibleEnumerations", "x-schema:DTMItemListSchema.xml");
			valueDescription.AppendChild (possibleEnumerations);
			// The enumerator indices are not contiguous (0, 1, 3, 4, 7, 254, 255).
			// DtmItemList.NamurStatusToPWEnum returns values from this set; for example
			// ENamurStatus.Failure gives "3", which names FAILURE here.
			XmlElement enumeratorEntries = doc.CreateElement ("fdt", "EnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
			possibleEnumerations.AppendChild (enumeratorEntries);
			XmlElement enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "0");
			enumeratorEntry.SetAttribute ("name", "DIAGNOSIS_ACTIVE");
			// The variable is reused, but each CreateElement call makes a new node, so every
			// earlier entry stays attached to enumeratorEntries.
			enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "1");
			enumeratorEntry.SetAttribute ("name", "MAINTENANCE_REQUIRED");
			enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "3");
			enumeratorEntry.SetAttribute ("name", "FAILURE");
			enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "4");
			enumeratorEntry.SetAttribute ("name", "OUT_OF_SPECIFICATION");
			enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "7");
			enumeratorEntry.SetAttribute ("name", "CHECK_FUNCTION");
			enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "254");
			enumeratorEntry.SetAttribute ("name", "DIAGNOSIS_PASSIVE");
			enumeratorEntry = doc.CreateElement ("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
			enumeratorEntries.AppendChild (enumeratorEntry);
			enumeratorEntry.SetAttribute("index", "255");
			enumeratorEntry.SetAttribute ("name", "NOT_SUPPORTED");
		}
	}

}
