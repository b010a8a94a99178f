/*
 * Module dataset for Profinet device data, backed by a ProfinetShadowDataset container and saved
 * with encoding version 1. Initialize registers a persistence hook that upgrades version 0
 * documents by deriving NameOfStation from Tag. Init sets the initial values of the container's
 * data objects.
 */
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using System.Xml;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	public class ProfinetDataset : TransactionalDataObjectContainerDatasetBase
	{
		private const int DatasetEncodingVersion = 1;


		public ProfinetDataset()
      : base(new ProfinetShadowDataset(), DatasetEncodingVersion)
		{
		}

      public ProfinetDataset(IBasicDataObjectContainer dataObjectContainer)
         : base(dataObjectContainer, DatasetEncodingVersion) {
      }

      /// <summary>
      /// Hides the base property with a typed view; it returns null if the container given to the
      /// constructor is not a ProfinetShadowDataset.
      /// </summary>
      public new ProfinetShadowDataset DataObjectContainer {
         get { return base.DataObjectContainer as ProfinetShadowDataset; }
      }

		public override void Initialize(string moduleName, string instanceName, IDictionary moduleConfig)
		{
			base.Initialize(moduleName, instanceName, moduleConfig);
			DatasetManager.PersistenceManager.OldPersistenceLoadHook += new DataObjectPersistenceManager.PersistenceLoadHookDelegate(PersistenceManager_OldPersistenceLoadHook);
		}

		private void PersistenceManager_OldPersistenceLoadHook(DataObjectPersistenceManager sender, XmlDocument doc, int encodingVersion)
		{
			// Only version 0 documents are changed. For example, a document with <DataObject
			// Name="Tag">pn-dev1</DataObject> and no NameOfStation gets a NameOfStation element
			// with the text pn-dev1 appended; an existing NameOfStation is kept.
			if (encodingVersion == 0)
			{
				//If there is no NameOfStation object, but a Tag in this file, copy it to NameOfStation
				XmlNode tag = doc.DocumentElement.SelectSingleNode("DataObject[@Name='Tag']");
				// Only direct DataObject children of the document element are searched.
				XmlNode nameofstation = doc.DocumentElement.SelectSingleNode("DataObject[@Name='NameOfStation']");
				if (tag != null && nameofstation == null)
				{
					XmlElement newNode = doc.CreateElement("DataObject");
					newNode.SetAttribute("Name", "NameOfStation");
					newNode.InnerText = tag.InnerText;
					doc.DocumentElement.AppendChild(newNode);
				}
			}
		}

		/// <summary>
		/// Sets initial values, not current values. dhcpSupported goes into ExtAddrSupported, and
		/// DynIpAddress, IpAddress, SubnetMask, Gateway and MacAddress are not touched here.
		/// </summary>
		public void Init(string defaultTag, string defaultNameOfStation, string deviceName, string manufacturerName, ushort manufacturerId, ushort deviceTypeId, ushort localIndex, bool dhcpSupported, string systemTag)
		{
            DataObjectContainer.Tag.InitialVariantValue = new StringValue(defaultTag);
            DataObjectContainer.NameOfStation.InitialVariantValue = new StringValue(defaultNameOfStation);
		   DataObjectContainer.DeviceTypeId.InitialVariantValue = new U16Value(deviceTypeId);
            DataObjectContainer.ManufacturerId.InitialVariantValue = new U16Value(manufacturerId);
            DataObjectContainer.LocalIndex.InitialVariantValue = new U16Value(localIndex);
            DataObjectContainer.ExtAddrSupported.InitialVariantValue = new BooleanValue(dhcpSupported);
            DataObjectContainer.SystemTag.InitialVariantValue = new StringValue(systemTag);
            DataObjectContainer.DeviceName.InitialVariantValue = new StringValue(deviceName);
            DataObjectContainer.ManufacturerName.InitialVariantValue = new StringValue(manufacturerName);
		}
	}
}
