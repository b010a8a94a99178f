/*
 * Holds the per-device-type triple the DTM chooses between, plus the parameter class of the HART
 * converter. That class lets the converter report itself in its parameter XML with the device type
 * and device data of the single child on its first channel. It fetches the child through the
 * container's topology interface and releases it afterwards. Address changes made to the converter
 * are pushed down into that child's slaveAddress.
 */
using System;
using System.Collections.Generic;
using Jigfdt.Fdt100;
using QuaneVel;
using PWFdt12BaseDtm.Classes.ExtensionMethods;
using PWFdt12BaseDtm.Classes.Fdt12;
using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12DpcDtm.Classes
{
	/// <summary>
	/// Immutable after construction: the device type to publish, the parameter object to return and
	/// the connection class to instantiate.
	/// </summary>
	class PWFdt12DpcDtmDescription
	{
		public PWFdt12DpcDtmDescription(PWDtmDeviceType devicetype, PWDtmParameterBase parameter, Type connectiontype)
		{
			DeviceType = devicetype;
			Parameter = parameter;
			ConnectionType = connectiontype;
		}

		public Type ConnectionType { get; private set; }
		public PWDtmDeviceType DeviceType { get; private set; }
		public PWDtmParameterBase Parameter { get; private set; }
	}

	class PWFdt12DpcParameterHart : PWDtmParameterBase
	{
		public PWFdt12DpcParameterHart(PWDtmBase dtm)
			: base(dtm)
		{
            // The address starts at 0 until SetAddress sets another value.
            DtmAddress = "0";
		}

		public override void AddXml(System.Xml.XmlWriter xw)
		{
			// Assumes at least one channel exists; only the first child tag of that channel is
			// used, matching the one-child rule of the channel class.
			var tagList = ((PWDtmFdtChannelCommBase)Dtm.FdtChannelCollection.ChannelList[0]).GetChildSystemTagList();
			var done = false;
			if (tagList.Count > 0)
			{
				var tag = tagList[0];
				var comptopo = Dtm.FdtContainer as IFdtTopology;
				if (comptopo != null)
				{
					var dtm = comptopo.GetDtmForSystemTag(tag);
					if (dtm != null)
					{
						try
						{
							var dn = dtm as IDtmParameter;

							var doc = new XmlHelper(PWDtmXmlBase.NamespaceList);
							doc.XmlStream = dn.GetParameters("FDT");
							// These attributes go on the element the caller has open, so they must
							// be written before any child element.
							if (IsTransient)
							{
								xw.WriteAttributeString("storageState", "x-schema:FDTDataTypesSchema.xml", "transient");
							}
							else
							{
								xw.WriteAttributeString("storageState", "x-schema:FDTDataTypesSchema.xml", "persistent");
							}
							xw.WriteAttributeString("dataSetState", "x-schema:FDTDataTypesSchema.xml", DatasetState.GetDescription());
							// If the child reports a DtmDeviceType, its selected attributes and
							// subelements are copied; otherwise the converter's own device type is
							// written.
							var element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType") as System.Xml.XmlElement;
							if (element != null)
							{
								xw.WriteStartElement("DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");
								var atts = new List<string> { "nodeId", "readAccess", "writeAccess", "manufacturerId", "deviceTypeId", "subDeviceType", "deviceTypeInformation", "deviceTypeInformationPath", "classificationId", "dtmDevTypeID", "dtmDevTypeIDVersion" };
								foreach (var a in atts)
								{
									var val = XmlHelper.GetAttributeValue(element, a);
									if (!string.IsNullOrEmpty(val))
									{
										xw.WriteAttributeString(a, val);
									}
								}
								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:VersionInformation") as System.Xml.XmlElement;
								element.WriteTo(xw);

								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:SupportedLanguages") as System.Xml.XmlElement;
								element.WriteTo(xw);

								// Bus
								xw.WriteStartElement("BusCategories", "x-schema:FDTDataTypesSchema.xml");
								// Only the converter's own SLAVE categories are listed, so for the
								// HART type only HART appears, not HART FSK.
								foreach (PWDtmBusCategory bc in Dtm.DeviceType.BuscategoryList)
								{
									if ((bc.CommunicationType & enumDtmCommunicationType.SLAVE) == enumDtmCommunicationType.SLAVE)
									{
										bc.AddXml(xw);
									}
								}
								xw.WriteEndElement();

								var list = doc.SelectNodes("//x:FDT/fdt:DtmDeviceType/fdt:DeviceIcon");
								if (list != null)
								{
									foreach (var n in list)
									{
										element = n as System.Xml.XmlElement;
										element.WriteTo(xw);
									}
								}

								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:DtmDocuments") as System.Xml.XmlElement;
								if (element != null)
								{
									element.WriteTo(xw);
								}

								list = doc.SelectNodes("//x:FDT/fdt:DtmDeviceType/fdt:DeviceBitmap");
								if (list != null)
								{
									foreach (var n in list)
									{
										element = n as System.Xml.XmlElement;
										element.WriteTo(xw);
									}
								}

								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:ClassificationIds") as System.Xml.XmlElement;
								if (element != null)
								{
									element.WriteTo(xw);
								}

								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:DataSetFormats") as System.Xml.XmlElement;
								if (element != null)
								{
									element.WriteTo(xw);
								}

								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:DeviceTypeVariants") as System.Xml.XmlElement;
								if (element != null)
								{
									element.WriteTo(xw);
								}
								element = doc.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:DeviceTypeVariant") as System.Xml.XmlElement;
								if (element != null)
								{
									element.WriteTo(xw);
								}
								xw.WriteEndElement();
							}
							else
							{
								Dtm.DeviceType.AddXml(xw, true);
							}

							#region "DtmDevice"
							// The DtmDevice element mixes sources: its attributes,
							// InternalTopology and ExportedVariables come from the child, while
							// the channel references and bus address come from the converter.
							xw.WriteStartElement("DtmDevice");
							element = doc.SelectSingleNode("//x:FDT/x:DtmDevice") as System.Xml.XmlElement;
							var atts2 = new List<string>();
							atts2.Add("nodeId");
							atts2.Add("readAccess");
							atts2.Add("writeAccess");
							atts2.Add("tag");
							atts2.Add("redundant");
							foreach (var a in atts2)
							{
								var val = XmlHelper.GetAttributeValue(element, a);
								if (!string.IsNullOrEmpty(val))
								{
									xw.WriteAttributeString(a, val);
								}
							}

							// channel reference
							if (Dtm.FdtChannelCollection.Count > 0)
							{
								xw.WriteStartElement("ChannelReferences", "x-schema:FDTDataTypesSchema.xml");
								foreach (PWDtmFdtChannelBase p in Dtm.FdtChannelCollection.ChannelList)
								{
									xw.WriteStartElement("ChannelReference", "x-schema:FDTDataTypesSchema.xml");
									xw.WriteAttributeString("idref", p.Name);
									xw.WriteEndElement();
								}
								xw.WriteEndElement();
							}
							AddAddressXml(xw);
							element = doc.SelectSingleNode("//x:FDT/x:DtmDevice/x:InternalTopology") as System.Xml.XmlElement;
							if (element != null)
							{
								element.WriteTo(xw);
							}
							element = doc.SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables") as System.Xml.XmlElement;
							if (element != null)
							{
								element.WriteTo(xw);
							}
							xw.WriteEndElement();
							#endregion
							// Reached only when the whole XML was written; on an exception the
							// release still runs and base.AddXml is not called.
							done = true;
						}
						catch (System.Exception ex)
						{
							throw ex;
						}
						finally
						{
							comptopo.ReleaseDtmForSystemTag(tag);
						}
					}
				}
			}

			// With no child, no topology interface or no child DTM, the converter writes its own
			// parameters.
			if (!done)
			{
				base.AddXml(xw);
			}
		}

		protected override void SetAddress(XmlHelper xml)
		{
			// The old address is kept to detect a change. For example, moving from 0 to 3 reads
			// the child's parameters, replaces slaveAddress with 3 and calls SetParameters, while
			// an unchanged address touches nothing.
			string addressold = DtmAddress;
			base.SetAddress(xml);
			if (addressold != DtmAddress)
			{
				// set the address in the embedded dtm
				var tagList = ((PWDtmFdtChannelCommBase)Dtm.FdtChannelCollection.ChannelList[0]).GetChildSystemTagList();
				if (tagList.Count > 0)
				{
					var tag = tagList[0];
					var comptopo = Dtm.FdtContainer as IFdtTopology;
					if (comptopo != null)
					{
						var dtm = comptopo.GetDtmForSystemTag(tag);
						if (dtm != null)
						{
							try
							{
								var dn = dtm as IDtmParameter;

								var doc = new XmlHelper(PWDtmXmlBase.NamespaceList);
								doc.XmlStream = dn.GetParameters("FDT");
								var node = doc.SelectSingleNode("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress/@slaveAddress");
								// If the child has no slaveAddress attribute, node is null and
								// nothing is written to the child.
								if (node != null && node.Value != null)
								{
									node.Value = DtmAddress;
									dn.SetParameters("FDT", doc.DocumentElement.OuterXml);
								}
							}
							catch (System.Exception ex)
							{
								throw ex;
							}
							finally
							{
								// The child DTM is released even if reading or writing its
								// parameters throws.
								comptopo.ReleaseDtmForSystemTag(tag);
							}
						}
					}
				}
			}
		}
	}
}
