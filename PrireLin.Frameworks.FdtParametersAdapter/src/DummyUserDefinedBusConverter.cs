/*
 * Fallback IParametersAdapter that maps only the Tag data object between the module dataset and an
 * FDT DtmDevice document. GetParameters adds bus information with an empty user-defined bus and
 * returns the current tag. SetParameters stores the incoming tag. Exported variables pass through
 * two virtual hooks: by default, export adds nothing and incoming variables are ignored with a
 * warning, so subclasses can override them.
 */
using System.Xml;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	/// <summary>
	/// This parameters adapter is a fallback if no pre-configured one is found.
	/// </summary>
	public class DummyUserDefinedBusConverter : IParametersAdapter
	{
		private readonly IBasicDataObjectTreeNode _dataset;

		public DummyUserDefinedBusConverter(IModuleDataset dataset)
		{
			// The dataset must be a TransactionalDataObjectContainerDatasetBase; any other type
			// makes the as-cast null and this line throw.
			_dataset = (dataset as TransactionalDataObjectContainerDatasetBase).DataObjectContainer.Treenode;
		}

		public virtual void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
		{
			XmlElement busInformationNode = DtmParameters.AppendBusInformation(dtmDeviceNode);
			XmlElement userDefinedBus = DtmParameters.AppendUserDefinedBus(busInformationNode);
			AppendExportedVariables(dtmDeviceNode);
			tag = _dataset.FindDataObject("Tag").VariantValue.ToString();
		}

		public virtual CoDIAException SetParameters(FdtXmlDocument doc, string tag)
		{
			XmlElement exportedVariablesNode = doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:ExportedVariables") as XmlElement;
			//if exportedVariablesNode is not null. We have channel variables to read and to put them to _dataset
			if (exportedVariablesNode != null)
				SetExportedVariables(doc);

			_dataset.FindDataObject("Tag").VariantValue = new StringValue(tag);

			return CoDIAException.Success;
		}

		protected virtual void SetExportedVariables(FdtXmlDocument doc)
		{
			Log.Warn(this, "Set parameters document contains exported variables - ignored.");
		}

		protected virtual void AppendExportedVariables(XmlElement dtmDeviceNode)
		{
		}
	}
}
