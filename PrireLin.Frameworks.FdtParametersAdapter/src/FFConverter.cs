/*
 * Maps Fieldbus Foundation H1 settings between the module dataset and the UserDefinedBus section
 * of an FDT DtmDevice document. The constructor caches nodes from an H1 management template.
 * GetParameters writes the dataset's Address and PDTag into those cached nodes and copies the
 * whole ListOfH1NmaVfds subtree into the output. SetParameters reads both values back from the
 * same paths in an incoming document and also stores the tag. The template is modified in place,
 * so each export overwrites the values the previous one left in it.
 */
using System;
using System.Xml;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	/// <summary>
	/// This parameter adapter is dedicated to Fieldbus Foundation.
	/// </summary>
	public class FFConverter : IParametersAdapter
	{
		private readonly IBasicDataObjectTreeNode _dataset;
		private readonly ExtendedXmlDocument _h1ManagementTemplate;
		private readonly XmlNode _h1NmaVfds;
		private readonly XmlElement _thisNode;
		private readonly XmlElement _pdtag;

		public FFConverter(IModuleDataset dataset, ExtendedXmlDocument h1ManagementTemplate)
		{
			_dataset = (dataset as TransactionalDataObjectContainerDatasetBase).DataObjectContainer.Treenode;
			_h1ManagementTemplate = h1ManagementTemplate;
			// The prefixes must be registered before the lookups below, which depend on them.
			h1ManagementTemplate.NamespaceManager.AddNamespace("h1MIB", "x-schema:FdtFFH1ManagementSchema.xml");
			h1ManagementTemplate.NamespaceManager.AddNamespace("fftypes", "x-schema:FdtFFDataTypesSchema.xml");
			_h1NmaVfds = _h1ManagementTemplate.SelectSingleNode("h1MIB:ListOfH1NmaVfds");
			_thisNode = _h1ManagementTemplate.SelectSingleNode("h1MIB:ListOfH1NmaVfds/h1MIB:H1NmaVfd/h1MIB:NMIB/h1MIB:DlmeBasic/h1MIB:DlmeBasicInfo/h1MIB:ThisNode") as XmlElement;
			_pdtag = _h1ManagementTemplate.SelectSingleNode("h1MIB:ListOfH1NmaVfds/h1MIB:H1NmaVfd/h1MIB:SMIB/h1MIB:AddressAssignment/fftypes:PdTag") as XmlElement;
		}

		public virtual void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
		{
			XmlElement busInformationNode = DtmParameters.AppendBusInformation(dtmDeviceNode);
			XmlElement userDefinedBus = DtmParameters.AppendUserDefinedBus(busInformationNode);

			string getTag = _dataset.FindDataObject("Tag").VariantValue.ToString();

			var pdTag = _dataset.FindDataObject("PDTag").VariantValue.ToString();

			// Address must hold a U8Value, otherwise the as-cast yields null and this throws; for
			// example, address 17 becomes thisNode="17".
			_thisNode.SetAttribute("thisNode", (_dataset.FindDataObject("Address").VariantValue as U8Value).Value.ToString());
			_pdtag.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", pdTag);
			// The template subtree, now holding the current address and PD tag, replaces whatever
			// the user-defined bus contained.
			userDefinedBus.InnerXml = _h1NmaVfds.OuterXml;

			tag = getTag;
		}

		public virtual CoDIAException SetParameters(FdtXmlDocument doc, string tag)
		{
			XmlElement exportedVariablesNode = doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:ExportedVariables") as XmlElement;
			DbC.Assert(this, exportedVariablesNode == null, "This converter does not support exported variables");

			// The incoming document's namespace manager also needs the H1 prefixes before the
			// lookups below.
			doc.NamespaceManager.AddNamespace("h1MIB", "x-schema:FdtFFH1ManagementSchema.xml");
			doc.NamespaceManager.AddNamespace("fftypes", "x-schema:FdtFFDataTypesSchema.xml");
			XmlElement thisNode = doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:BusInformation/default:UserDefinedBus/h1MIB:ListOfH1NmaVfds/h1MIB:H1NmaVfd/h1MIB:NMIB/h1MIB:DlmeBasic/h1MIB:DlmeBasicInfo/h1MIB:ThisNode") as XmlElement;
			// Convert.ToByte throws unless the text is a number from 0 to 255, and a missing path
			// leaves thisNode null. Either failure leaves the method with Address unchanged, but a
			// later failure comes after Address was already written.
			_dataset.FindDataObject("Address").VariantValue = new U8Value(Convert.ToByte(thisNode.GetAttribute("thisNode")));
			XmlElement pdtagNode = doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:BusInformation/default:UserDefinedBus/h1MIB:ListOfH1NmaVfds/h1MIB:H1NmaVfd/h1MIB:SMIB/h1MIB:AddressAssignment/fftypes:PdTag") as XmlElement;
			var pdTag = pdtagNode.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");
			_dataset.FindDataObject("PDTag").VariantValue = new StringValue(pdTag);
			_dataset.FindDataObject("Tag").VariantValue = new StringValue(tag);

			return CoDIAException.Success;
		}
	}
}
