/*
 * Holds a DTM's tag and slave address and moves them between three forms: a keyed binary record
 * (SaveData and LoadData), FDT parameter XML built by GetParameterXml through AddXml, and incoming
 * XML read by SetParameterXml. IsTransient and DatasetState track edits. SetChanged marks the data
 * unsaved and ValidModified whenever XML input changes a value, and LoadData clears IsTransient
 * through ResetChanged. Subclasses can reshape the address handling by overriding AddAddressXml
 * and SetAddress, and can replace InternalSetParameterXml.
 */
using PWFdt12BaseDtm.Classes.ExtensionMethods;
using PWFdt12BaseDtm.Classes.General;
using IxmeLix5.Resources;
using System.IO;
using System.Xml;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	public class PWDtmParameterBase : PWDtmXmlBase
	{
		private const string CDATANAME = "PARAMETER";
		private const string CDATAVERSION = "1";

		private const string CINTERNALPREFIX = "INT_";
		private const string CPUBLICPREFIX = "PUB_";
		//own data
		private const string CDATA_ADDRESS = CINTERNALPREFIX + "ADDRESS";
		/// <summary>
		/// Declared internal, so code elsewhere in the assembly can use the same device-name key.
		/// </summary>
		internal const string CDATA_DEVICENAME = CINTERNALPREFIX + "DEVICENAME";
		private const string CDATA_TAG = CINTERNALPREFIX + "TAG";

		public PWDtmParameterBase(PWDtmBase dtm)
		{
			Dtm = dtm;
		}
		public enumDtmDatasetState DatasetState { get; protected set; }
		public string DtmAddress { get; protected set; } = "";
		public string DtmTag { get; protected set; } = "";

		/// <summary>
		/// Indicates that the Transient Data Set hold in memory is not stored on the file system.
		/// </summary>
		public bool IsTransient { get; protected set; } = true;

		public PWDtmBase Dtm { get; private set; }

		/// <summary>
		/// Add the bus information section with the slave address
		/// </summary>
		/// <param name="xw">write interface</param>
		protected virtual void AddAddressXml(XmlWriter xw)
		{
			xw.WriteStartElement("BusInformation");
			{
				xw.WriteStartElement("SlaveAddress");
				xw.WriteAttributeString("slaveAddress", DtmAddress);
				xw.WriteEndElement();//SlaveAddress
			}
			xw.WriteEndElement(); //BusInformation

		}
		/// <summary>
		/// add parameter information for XML
		/// </summary>
		/// <param name="xw">write interface</param>
		public override void AddXml(XmlWriter xw)
		{
			// Writes storageState as transient while edits are unsaved and persistent after
			// LoadData, using the fdt data-types namespace.
			if (IsTransient)
			{
				xw.WriteAttributeString("storageState", PWDtmXmlBase.CXMLDATATYPES, "transient");
			}
			else
			{
				xw.WriteAttributeString("storageState", PWDtmXmlBase.CXMLDATATYPES, "persistent");
			}
			// The state is written through GetDescription, for example ValidModified written as
			// validModified.
			xw.WriteAttributeString("dataSetState", PWDtmXmlBase.CXMLDATATYPES, DatasetState.GetDescription());

			Dtm.DeviceType.AddXml(xw, true);

			xw.WriteStartElement("DtmDevice");
			{
				//DTM tag
				xw.WriteAttributeString("tag", PWDtmXmlBase.CXMLDATATYPES, DtmTag);
				// ChannelReferences is written only when the DTM has at least one channel, and
				// each idref is that channel's Name.
				if (Dtm.FdtChannelCollection.Count > 0)
				{
					xw.WriteStartElement("ChannelReferences", PWDtmXmlBase.CXMLDATATYPES);
					foreach (PWDtmFdtChannelBase channel in Dtm.FdtChannelCollection.ChannelList)
					{
						xw.WriteStartElement("ChannelReference", PWDtmXmlBase.CXMLDATATYPES);
						xw.WriteAttributeString("idref", channel.Name);
						xw.WriteEndElement();
					}
					xw.WriteEndElement();
				}

				//address
				AddAddressXml(xw);
			}
			// Closes DtmDevice after AddAddressXml has run, so BusInformation sits inside
			// DtmDevice, which is where SetAddress's XPath looks for it.
			xw.WriteEndElement();
		}

		/// <summary>
		/// IfdtParameter GetParameter call if DTM has no other internal parameter
		/// </summary>
		/// <returns>parameter XML</returns>
		public string GetParameterXml(string parameterPath)
		{
			string parameterXml = "";
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.ConformanceLevel = ConformanceLevel.Document;
			using (StringWriter strwriter = new StringWriter())
			{
				using (XmlWriter xw = XmlWriter.Create(strwriter, settings))
				{
					xw.WriteStartElement("FDT", PWDtmXmlBase.CXMLPARAMETER);
					// Writes an attribute in the xmlns namespace, which declares the fdt prefix
					// for the data-types schema, so fdt-qualified attributes such as tag serialize
					// with that prefix.
					xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", PWDtmXmlBase.CXMLDATATYPES);
					AddXml(xw);
					xw.WriteEndElement(); //FDT
				}
				parameterXml = strwriter.ToString();
			}
			return parameterXml;
		}
		public void LoadData(PWDataReader dr)
		{
			//load own
			if (dr != null)
			{
				// A missing key falls back to an empty string.
				DtmTag = dr.GetValue<string>(CDATA_TAG, "");
				DtmAddress = dr.GetValue<string>(CDATA_ADDRESS, "");
			}
			else
			{
				// With no reader, both values are cleared.
				DtmTag = "";
				DtmAddress = "";
			}
			ResetChanged();
		}
		public void ResetChanged()
		{
			IsTransient = false;
		}
		/// <summary>
		/// Save actual data to stream
		/// </summary>
		public byte[] SaveData()
		{
			byte[] data = null;
			using (MemoryStream ms = new MemoryStream())
			{
				// The record is named PARAMETER with version 1. The device name comes from the
				// DTM, not from this object, and LoadData reads back only the tag and the address.
				using (PWDataWriter dw = new PWDataWriter(ms, CDATANAME, CDATAVERSION))
				{
					//own
					dw.AddData(CDATA_ADDRESS, DtmAddress);
					dw.AddData(CDATA_DEVICENAME, Dtm.DeviceName);
					dw.AddData(CDATA_TAG, DtmTag);
				}
				data = data = ms.ToArray();
			}

			return data;
		}

		protected virtual void SetAddress(XmlHelper xml)
		{
			XmlNode nd = xml.SelectSingleNode("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress/@slaveAddress");
			// The value changes only if the attribute exists and differs. Example: DtmAddress "5"
			// and slaveAddress="7" set DtmAddress to "7", set IsTransient, and set DatasetState to
			// ValidModified; a missing attribute leaves "5" untouched.
			if (nd != null && nd.Value != DtmAddress)
			{
				DtmAddress = nd.Value;
				SetChanged();
			}
		}
		protected void SetChanged()
		{
			IsTransient = true;
			DatasetState = enumDtmDatasetState.ValidModified;
		}
		/// <summary>
		/// Interface - read parameter from XML document
		/// </summary>
		public virtual void SetParameterXml(string parameterpath, string fdtxmldocument)
		{
			// Input is applied for administrators, OEM service users, or any level above Observer.
			// For an Observer without those rights, the call does nothing and reports nothing.
			if (Dtm.UserInfo.IsAdministrator || Dtm.UserInfo.IsOemService || Dtm.UserInfo.UserLevel != enumDtmUserLevel.Observer)
			{
				InternalSetParameterXml(parameterpath, fdtxmldocument);
			}

		}

		protected virtual void InternalSetParameterXml(string parameterpath, string fdtxmldocument)
		{
			//Used to manage the XML Data including name space imformtion
			XmlHelper xml = new XmlHelper(PWDtmXmlBase.NamespaceList);
			xml.XmlStream = fdtxmldocument;

			//tag
			XmlNode nd = xml.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag");
			// The tag is read from the fdt-qualified attribute that AddXml writes, so a round trip
			// through GetParameterXml matches and marks nothing changed.
			if (nd != null && nd.Value != DtmTag)
			{
				DtmTag = nd.Value;
				SetChanged();
			}
			//address
			SetAddress(xml);

		}


	}
}
