using System;
using System.Xml;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.Framework.Publishing;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.FdtParametersAdapter.Obtanor
{
	/// <summary>
	/// Standard implementation of the <see cref="IParametersAdapter"/>
	/// </summary>
	public class ObtanorSlaveAdapter : IParametersAdapter
	{
		#region Instance
		private readonly StringDataObject _tag;
		private readonly U8DataObject _address;
		private readonly ByteArrayDataObject _slaveBusParameterSet;
		private readonly BooleanDataObject _communicationAllowed;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataset">Dataset including requested dataObjects</param>
		public ObtanorSlaveAdapter(IModuleDataset dataset)
		{
			// Throws if the dataset is not a TransactionalDataObjectContainerDatasetBase, because
			// the cast result is dereferenced directly.
			IBasicDataObjectTreeNode node = (dataset as TransactionalDataObjectContainerDatasetBase).DataObjectContainer.Treenode;

			_tag = node.FindDataObject("Tag") as StringDataObject;
			_address = node.FindDataObject("Address") as U8DataObject;
			_slaveBusParameterSet = node.FindDataObject("SlaveBusParameterSet") as ByteArrayDataObject;
			// CommunicationAllowed is optional and is not asserted, since SetParameters accepts a
			// null value for it.
			_communicationAllowed = node.FindDataObject("CommunicationAllowed") as BooleanDataObject;

			DbC.Assert(this, _tag != null, "Unable to find tag in dataset");
			DbC.Assert(this, _address != null, "Unable to find address in dataset");
			DbC.Assert(this, _slaveBusParameterSet != null, "Unable to find slaveBusParameterSet in dataset");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tag">Tag DataObject</param>
		/// <param name="address">Address DataObject</param>
		/// <param name="slaveBusParameterSet">SlaveBusParameterSet DataObject</param>
		/// <param name="communicationAllowed">Boolean DataObject marking if device is used by master</param>
		public ObtanorSlaveAdapter(StringDataObject tag, U8DataObject address, ByteArrayDataObject slaveBusParameterSet, BooleanDataObject communicationAllowed = null)
		{
			_tag = tag;
			_address = address;
			_slaveBusParameterSet = slaveBusParameterSet;
			_communicationAllowed = communicationAllowed;
		}
		#endregion

		#region Implementation of IFdtParameterAdapter
		/// <summary>
		/// Extracts data from the DataObjects and writes them to FDT DTMDevice element
		/// </summary>
		/// <param name="doc">XmlDocument that is reorganized and will include data after operation completed</param>
		/// <param name="dtmDeviceNode">FDT DTMDevice element</param>
		/// <param name="tag">DTM device tag</param>
		public virtual void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
		{
			XmlElement busInformationNode = DtmParameters.AppendBusInformation(dtmDeviceNode);
			// The address and the whole slave bus parameter set are written as the MasterSlaveBus
			// bus information.
			DtmParameters.AppendMasterSlaveBus(busInformationNode, _address.Value, _slaveBusParameterSet.Value);
			tag = _tag.Value;
		}

		/// <summary>
		/// Writes Data from FDT DTMDevice element to DataObjects
		/// </summary>
		/// <param name="doc">FDT <see cref="FdtXmlDocument"/></param>
		/// <param name="tag">DTM device tag</param>
		/// <returns>Returns success if it was posible to modify all fields properly</returns>
		public virtual CoDIAException SetParameters(FdtXmlDocument doc, string tag)
		{
			XmlElement exportedVariables = doc.SelectSingleNode(DtmParameters.XmlXPathes.FDT_DtmDevice_ExportedVariables) as XmlElement;
			// Documents that carry exported variables are rejected by assertion.
			DbC.Assert(this, exportedVariables == null, "This converter does not support exported variables");

			XmlElement busInformation_masterSlaveBus = doc.SelectSingleNode(DtmParameters.XmlXPathes.FDT_DtmDevice_BusInformation_MasterSlaveBus) as XmlElement;
			DbC.Assert(this, busInformation_masterSlaveBus != null, "MasterSlaveBus element is missing");

			// An empty or missing busMasterConfigurationPart yields no bytes, and then the stored
			// bus parameter set is kept unchanged.
			byte[] slaveBusParameterSetData = Conversions.Hex2Bytes(busInformation_masterSlaveBus.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busMasterConfigurationPart));
			if (slaveBusParameterSetData.Length > 0)
			{
				SlaveBusParameterSet slaveBusParameterSet = SlaveBusParameterSet.FromBinaryData(slaveBusParameterSetData);
				// Data that does not parse as a SlaveBusParameterSet is rejected before anything
				// is written, so tag and address stay unchanged.
				if (slaveBusParameterSet == null)
					return new CoDIAException("Malformed 'busMasterConfigurationPart' attribute received in 'SetParameters' call!");

				// check if communication is already allowed via master
				if (_communicationAllowed != null && _communicationAllowed.Value == true)
				{
					// if it is, is device parametrization continhing?
					byte[] originalData = this._slaveBusParameterSet.Value;
					// While communication is allowed, the received bytes must equal the stored set
					// byte for byte; a different length or any differing byte is refused.
					if (slaveBusParameterSetData.Length == originalData.Length)
					{
						// if it is, we need to check that BusParameterSet is not changed
						for (int i = 0; i < slaveBusParameterSetData.Length; i++)
						{
							if (slaveBusParameterSetData[i] != originalData[i])
								return new CoDIAException("'busMasterConfigurationPart' attribute received in 'SetParameters' call must not be changed when DTM is in state CommunicationSet or higher!");
						}
					}
					else
						return new CoDIAException("'busMasterConfigurationPart' attribute received in 'SetParameters' call must not be changed when DTM is in state CommunicationSet or higher!");
				}
				
				// The stored set is reparsed so only Standard_Prm_Data is replaced and its other
				// parts survive; if the stored set is invalid it is only logged and left as is.
				SlaveBusParameterSet slaveBusParameterSetActual = SlaveBusParameterSet.FromBinaryData(this._slaveBusParameterSet.Value);
				if (slaveBusParameterSetActual == null)
				{
					Log.Error(this, "SlaveBusParameterSet in FdtAdapter dataset not valid when procressing SetParameters call!");
				}
				else
				{
					// copy only the standard parameter data
					slaveBusParameterSetActual.Standard_Prm_Data = slaveBusParameterSet.Standard_Prm_Data;
					this._slaveBusParameterSet.Value = slaveBusParameterSetActual.GetBinaryData();
				}
			}

			// Convert.ToByte throws for a missing, non-numeric or above-255 busAddress; the tag is
			// written only after it succeeds.
			_address.Value = System.Convert.ToByte(busInformation_masterSlaveBus.GetAttribute("busAddress"));
			_tag.Value = tag;

			return CoDIAException.Success;
		}
		#endregion
	}
}
