namespace PrireLin.Frameworks.FdtParametersAdapter
{
	using System;
	using System.Xml;

	using PrireLin.Services.Extensions.Fdt.Helper;
	using BrinoLin.Infrastructure.Logging;
	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Infrastructure.DesignByContract;

	using BrinoLin.BasicDataTypes;
	using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
	using BrinoLin.Frameworks.BasicDataObjects.Framework;
	using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

	/// <summary>
	/// A specialized base class for parameter adapters for devices having a parameterized tag.
	/// </summary>
	/// <remarks>
	/// This implementation handles Tags for devices having a special addressing scheme. These Tags are presented as XML elements having an additional slaveAddress attribut and separate TAG element
	/// to represent all hierarchical info for devices.
	/// </remarks>
	public abstract class TagSpecialAddressConverter : IParametersAdapter
	{
		/// <summary>
		/// The dataset tree node holding the device Tag.
		/// </summary>
		private readonly IBasicDataObjectTreeNode _dataset;

		/// <summary>
		/// Gets the slave address from the specific device implementation.
		/// </summary>
		/// <returns>An unsigned integer value representing the device address.</returns>
		protected abstract U32Value GetSlaveAddress();

		/// <summary>
		/// Sets the slave address in the specific device implementation.
		/// </summary>
		/// <param name="address">An unsigned integer value representing the device address.</param>
		protected abstract void SetSlaveAddress(uint address);

		/// <summary>
		/// Initializes a new instance of the <see cref="TagSpecialAddressConverter"/> class.
		/// </summary>
		/// <param name="dataset">
		/// The dataset with configuration parameters of a device modules.
		/// </param>
		protected TagSpecialAddressConverter(IModuleDataset dataset)
		{
			// The dataset must derive from TransactionalDataObjectContainerDatasetBase. Any other
			// type makes the "as" cast yield null and this line throw NullReferenceException.
			_dataset = (dataset as TransactionalDataObjectContainerDatasetBase).DataObjectContainer.Treenode;
		}

		/// <summary>
		/// Gets the format string used to encode the slave address.
		/// </summary>
		/// <returns>
		/// Returns a format string with placeholder "{0}" such that it can applied to the slave address via the string.Format method.
		/// </returns>
		/// <remarks>
		/// Override this method in derived classes for a device specific address encoding.
		/// </remarks>
		protected virtual string GetAddressFormatString()
		{
			// The value is applied with string.Format to the address. With this default, address 5
			// is written as "5".
			return "{0}";
		}

        /// <summary>
        /// Gets the device parameters for the Fdt XML document.
        /// </summary>
        /// <param name="doc">
        /// The Fdt XML document.
        /// </param>
        /// <param name="dtmDeviceNode">The device node within the Fdt XML document.</param>        
        /// <param name="tag">Output parameter: Returns the device Tag.</param>
		/// <remarks>
		/// This method sets the slave address element of the Fdt XML document and appends the exported variables,
		/// the Tag value is returned via the output parameter.
		/// </remarks>
		public virtual void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
		{
			// The bus information with the slave address is appended before the exported
			// variables, so it precedes them under the device node.
			XmlElement busInformationNode = DtmParameters.AppendBusInformation(dtmDeviceNode);
			DtmParameters.AppendSlaveAddress(
				busInformationNode,
				GetSlaveAddress().Value,
				GetAddressFormatString());
			AppendExportedVariables(dtmDeviceNode);
			// The tag is read from the dataset's "Tag" object. It is returned through the out
			// parameter, not written into the document.
			tag = ((IBasicDataObjectNavigation)_dataset).FindDataObject("Tag").VariantValue.ToString();
		}

		/// <summary>
		/// Sets the treenode parameters given a Fdt XML document for a device description.
		/// </summary>
		/// <param name="doc">
		/// The FDT XML document to set/update the tree node parameters.
		/// </param>
		/// <param name="tag">The device Tag.</param>
        /// <remarks>
        /// This method takes the slave address element of the Fdt XML document
        /// as well as the Tag value into the device modules configuration.
        /// </remarks>
		/// <returns>
		/// Returns an CoDIAException.Success in case the parameter was set sucessfully.
		/// </returns>
		public virtual CoDIAException SetParameters(FdtXmlDocument doc, string tag)
		{
			XmlElement busInformationNode = DtmParameters.GetSlaveAddressElement(doc);
			// Checked before reading the attribute. A document without the element is reported
			// here, not as a null reference below.
			DbC.Assert(this, busInformationNode != null, "SlaveAddress element is missing");
			// Convert.ToUInt32 throws FormatException for a missing or non-numeric attribute and
			// OverflowException for values outside 0..4294967295. In those cases neither the
			// address nor the tag is taken over.
			uint address = Convert.ToUInt32(busInformationNode.GetAttribute("slaveAddress"));
			SetSlaveAddress(address);

            XmlElement exportedVariables = doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:ExportedVariables") as XmlElement;
			// Exported variables are handed on only when the document actually contains the
			// ExportedVariables element.
			if (exportedVariables != null)
			{
				SetExportedVariables(doc);
			}
			
			((IBasicDataObjectNavigation)_dataset).FindDataObject("Tag").VariantValue = new StringValue(tag);
			// The tag is stored last, after the address has been set successfully.
			return CoDIAException.Success;
		}

		/// <summary>
		/// Sets the ExportedVariables element within the parameters document.
		/// </summary>
		/// <param name="doc">
		/// The FDT XML document to set/update the tree node parameters.
		/// </param>
		/// <remarks>
		/// Default implementation ignores this.
		/// </remarks>
		protected virtual void SetExportedVariables(FdtXmlDocument doc)
		{
			// By default exported variables present in the document are dropped with only a
			// warning.
			Log.Warn(this, "Set parameters document contains exported variables - ignored.");
		}

		/// <summary>
		/// Appends the exported variables of the device's application instance to the DtmDevice node in the document
		/// to provide the Fdt (BP Doc) user interface with the offline parameter values.
		/// </summary>
		/// <param name="dtmDeviceNode">The device node within the Fdt XML document.</param>
		/// <remarks>
		/// Default implementation empty.
		/// </remarks>
		protected virtual void AppendExportedVariables(XmlElement dtmDeviceNode)
		{
		}
	}
}
