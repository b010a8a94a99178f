/*
 * Rewrites a generic connect request into a HART one before it reaches the base channel. The
 * attributes of the incoming frame's ConnectRequest are read and short addressing is required. A
 * new frame in the HART communication schema is then built and forwarded under the HART protocol
 * id instead of the caller's.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.Fdt12;
using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12DpcDtm.Classes
{
	[ComVisible(false)]
	public class PWFdt12DpcChannelHartFsk : PWFdt12DpcChannel
	{
		public PWFdt12DpcChannelHartFsk(PWDtmBase dtm, string name, string protocolid, params string[] protocolidlist)
			: base(dtm, name, protocolid, protocolidlist)
		{
		}

		#region "Methods"

		/// <summary>
		/// Only the first ConnectRequest child of the root FDT node is read; if either node is
		/// absent, addressingmode stays empty and the check below throws.
		/// </summary>
		protected override bool InternalConnectRequest(IFdtCommunicationEvents callBack, string invokeid, string protocolid, string fieldbusframe)
		{
			XmlHelper xml = new XmlHelper(PWDtmXmlBase.NamespaceList);
			xml.XmlStream = fieldbusframe;

			string addressingmode = "";
			string shortaddress = "";
			string shorttag = "";
			string preamblecount = "";
			string primarymaster = "";
			XmlNode FDT = xml.SelectSingleNode("FDT");
			if (FDT != null)
			{
				foreach (var n in FDT.ChildNodes)
				{
					var element = n as XmlElement;
					if (element != null && element.Name == "ConnectRequest")
					{
						addressingmode = XmlHelper.GetAttributeValue(element, "addressingMode"); // mandatory
						shortaddress = XmlHelper.GetAttributeValue(element, "shortAddress");
						shorttag = XmlHelper.GetAttributeValue(element, "shortTag");
						preamblecount = XmlHelper.GetAttributeValue(element, "preambleCount");
						primarymaster = XmlHelper.GetAttributeValue(element, "primaryMaster");
						break;
					}
				}
			}

			if (addressingmode != "shortAddress")
			{
				throw new System.Exception("Addressingmode <" + addressingmode + "> not supported");
			}

			XmlWriterSettings xwSettings = new XmlWriterSettings();
			xwSettings.Indent = true;
			xwSettings.ConformanceLevel = ConformanceLevel.Document;
			using (var sw = new StringWriter())
			{
				using (XmlWriter xw = XmlTextWriter.Create(sw, xwSettings))
				{
					// The fdt prefix declared next maps the data types schema, so the tag
					// attribute written in that namespace comes out as fdt:tag.
					xw.WriteStartElement("FDT", "x-schema:FDTHARTCommunicationSchema.xml");
					xw.WriteAttributeString("xmlns", "x-schema:FDTHARTCommunicationSchema.xml");
					xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", "x-schema:FDTDataTypesSchema.xml");
					xw.WriteStartElement("ConnectRequest");
					xw.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", shorttag);
					// preambleCount and primaryMaster are copied only when the incoming request
					// carried a non-empty value; shortTag and shortAddress are always written,
					// even when they are empty.
					if (!string.IsNullOrEmpty(preamblecount))
					{
						xw.WriteAttributeString("preambleCount", preamblecount);
					}
					if (!string.IsNullOrEmpty(primarymaster))
					{
						xw.WriteAttributeString("primaryMaster", primarymaster);
					}
					xw.WriteStartElement("ShortAddress");
					xw.WriteAttributeString("shortAddress", shortaddress);
					xw.WriteEndElement();
					xw.WriteEndElement();
					xw.WriteEndElement();
				}
				fieldbusframe = sw.ToString();
			}

			// The rebuilt frame replaces both the caller's frame and the caller's protocol id.
			return base.InternalConnectRequest(callBack, invokeid, PWFdt12DpcDtm.CPROTID_HART, fieldbusframe);
		}

		#endregion
	}
}
