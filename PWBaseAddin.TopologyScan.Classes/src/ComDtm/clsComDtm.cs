using System.Collections.Generic;
using System.Security;
using System.Xml;
using Jigfdt.Fdt100;

namespace PWBaseAddin.TopologyScan.ComDtm
{
	/// <summary>
	/// The FDT 1.2 DTM object of a project node (IQuaneVelProjectNode.GetObjectPointer), as the topology scan
	/// uses it: the channels that can scan their bus.
	/// </summary>
	public class clsComDtm
	{
		private readonly object m_Dtm;

		public clsComDtm(object dtm)
		{
			m_Dtm = dtm;
		}

		public object Dtm => m_Dtm;

		/// <summary>The DTM's channels that offer IFdtChannelScan (FDT 1.2.1); empty when the DTM has none.</summary>
		public List<IFdtChannelScan> GetScanChannels()
		{
			var result = new List<IFdtChannelScan>();
			IDtmChannel dtmchannel = m_Dtm as IDtmChannel;
			IFdtChannelCollection channels = dtmchannel != null ? dtmchannel.GetChannels() : null;
			if (channels != null)
			{
				foreach (object channel in channels)
				{
					if (channel is IFdtChannelScan scan)
					{
						result.Add(scan);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The FDT topology scan request of a channel (FDTTopologyScanRequestSchema: a scan of the devices one level
		/// below the channel, FromSegmentPlus1, the mode a gateway's segment channel takes, on the channel's bus
		/// category): the bus category is the first one the channel names in its supported protocols
		/// or its channel parameters, else the protocol id given (the node's protocol).
		/// </summary>
		public static string GetScanRequest(IFdtChannelScan channel, string protocolid)
		{
			string buscategory = GetBusCategory((channel as IFdtCommunication)?.GetSupportedProtocols());
			if (buscategory == "")
			{
				buscategory = GetBusCategory((channel as IFdtChannel)?.GetChannelParameters("", ""));
			}
			if (buscategory == "")
			{
				buscategory = (protocolid ?? "").Trim('{', '}');
			}
			return "<FDT xmlns=\"x-schema:FDTTopologyScanRequestSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">"
				+ "<ScanMode scanMode=\"FromSegmentPlus1\" fdt:busCategory=\"" + SecurityElement.Escape(buscategory) + "\"/></FDT>";
		}

		/// <summary>The first busCategory attribute of the document; "" when there is none or no document.</summary>
		private static string GetBusCategory(string xml)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return "";
			}
			var doc = new XmlDocument();
			try
			{
				doc.LoadXml(xml);
			}
			catch (XmlException)
			{
				return "";
			}
			foreach (XmlElement element in doc.GetElementsByTagName("*"))
			{
				foreach (XmlAttribute attribute in element.Attributes)
				{
					if (attribute.LocalName == "busCategory" && attribute.Value != "")
					{
						return attribute.Value.Trim('{', '}');
					}
				}
			}
			return "";
		}
	}
}
