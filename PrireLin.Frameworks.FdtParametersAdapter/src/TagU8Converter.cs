/*
 * Copies a module dataset's "Address" and "Tag" data objects to and from FDT XML parameter
 * documents. The constructor caches the dataset's tree node. GetParameters writes the address
 * under a new BusInformation element and hands the tag back through its out parameter.
 * SetParameters reads the slaveAddress attribute back and stores both values into the dataset.
 */
using System;
using System.Xml;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
    public class TagU8Converter : IParametersAdapter
    {
        #region Members

        private readonly IBasicDataObjectTreeNode _dataset;

        #endregion // Members


        #region Constructors

        public TagU8Converter(IModuleDataset dataset)
        {
            // Requires the dataset to derive from TransactionalDataObjectContainerDatasetBase; any
            // other implementation throws InvalidCastException here.
            _dataset = ((TransactionalDataObjectContainerDatasetBase)dataset).DataObjectContainer.Treenode;
        }

        #endregion // Constructors


        #region Methods

        #region Virtual Methods

        /// <summary>
        /// Subclasses override this to change the format string passed to AppendSlaveAddress with
        /// the address.
        /// </summary>
        protected virtual string GetAddressFormatString()
        {
            return "{0}";
        }

        #endregion


        #region IParametersAdapter Members

        public virtual void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
        {
            XmlElement busInformationNode = DtmParameters.AppendBusInformation(dtmDeviceNode);

            // "Address" must hold a U8Value; otherwise the as cast gives null and reading Value
            // throws.
            DtmParameters.AppendSlaveAddress(busInformationNode, (_dataset.FindDataObject("Address").VariantValue as U8Value).Value, GetAddressFormatString());

            tag = _dataset.FindDataObject("Tag").VariantValue.ToString();
        }

        public virtual CoDIAException SetParameters(FdtXmlDocument doc, string tag)
        {
            XmlElement slaveAddressNode =
                doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:BusInformation/default:SlaveAddress") as XmlElement;
            DbC.Assert(this, slaveAddressNode != null, "SlaveAddress element is missing", null);

            // Convert.ToByte parses the text, so "17" gives 17, while values above 255 throw
            // OverflowException.
            byte slaveAddress = Convert.ToByte(slaveAddressNode.GetAttribute("slaveAddress"));

            // Address is written before Tag, so if the Tag step throws, the new address stays
            // stored.
            _dataset.FindDataObject("Address").VariantValue = new U8Value(slaveAddress);
            _dataset.FindDataObject("Tag").VariantValue = new StringValue(tag);

            return CoDIAException.Success;
        }

        #endregion // IParametersAdapter Members

        #endregion // Methods
    }
}
