/*
 * Maps five network settings to and from one XML text that serves as the record's device value.
 * The getter builds a NetworkInfo element holding Mac and an Ipv4 element, which in turn holds
 * IpConfSrc, Ip, NetMask and Gateway, and turns the XML text into a device value through the
 * converter. The setter runs the same converter the other way, parses the XML and copies each
 * element it finds into the matching member's DeviceValue. Reading and writing must agree on
 * element names and nesting, because the setter looks each element up by its path.
 */
using System;
using System.Xml;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PnpbDtm.DeviceModel.Structure
{
   public class NetworkSettingsContainer : SimpleRecordDataObjectBase
   {
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NetworkSettings.MacAddress", "a34b8497-ca1b-4a48-b830-4616ddacc3a3", "MAC address", "DAP parameter")]
      [NoConstraints]
      public StringDataObject MacAddress;


      /// <summary>
      /// The value is written out as a number and read back with Int32.TryParse, so only numeric
      /// IpConfSrc text ever reaches this member.
      /// </summary>
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NetworkSettings.IpConfigurationSource", "1679810a-dcbf-4941-bcda-ec95bbba8342", "IP configuration source", "DAP parameter")]
      [NoConstraints]
      [DynamicEnumerationEnum(typeof(EIPAddrSrc))]
      public EnumerationDataObject IpConfigurationSource;


      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NetworkSettings.IpAddress", "163d8c43-efc2-4a99-a9b6-6fd7bb69767b", "IP address", "DAP parameter")]
      [NoConstraints]
      public StringDataObject IpAddress;


      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NetworkSettings.SubnetMask", "8d4d9c01-542d-4bd6-890f-fb6e5dafd4c8", "Subnet mask", "DAP parameter")]
      [NoConstraints]
      public StringDataObject SubnetMask;

      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NetworkSettings.DefaultGateway", "9bd70bba-c18f-4228-9736-c562704da3bf", "Default gateway", "DAP parameter")]
      [NoConstraints]
      public StringDataObject DefaultGateway;

      /// <summary>
      /// Shared by both accessors: the getter calls Reverse to turn XML text into the device value,
      /// and the setter calls Forward to turn a device value back into a StringValue holding the
      /// text.
      /// </summary>
      private readonly ByteArrayToUnicodeString deviceValueConverter = new ByteArrayToUnicodeString();

      /// <summary>
      /// Both accessors use these names, so a rename changes the stored format and makes older
      /// device values stop matching.
      /// </summary>
      private const string NetworkInfoElement = "NetworkInfo";
      private const string MacElement = "Mac";
      private const string Ipv4Element = "Ipv4";
      private const string IpConfSrcElement = "IpConfSrc";
      private const string IpAddressElement = "Ip";
      private const string SubnetMaskElement = "NetMask";
      private const string DefGatewayElement = "Gateway";

      /// <summary>
      /// Builds a fresh document on each read. A null string member is written as an empty element
      /// and reads back as an empty string, not null.
      /// </summary>
      public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
      {
         get
         {
            XmlDocument networkSettingsDocument = new XmlDocument();

            XmlElement networkInfoElement = networkSettingsDocument.CreateElement(NetworkInfoElement);
            networkSettingsDocument.AppendChild(networkInfoElement);

            XmlElement macElement = networkSettingsDocument.CreateElement(MacElement);
            macElement.InnerText = MacAddress.Value ?? String.Empty;
            networkInfoElement.AppendChild(macElement);

            XmlElement ipv4Element = networkSettingsDocument.CreateElement(Ipv4Element);
            networkInfoElement.AppendChild(ipv4Element);

            XmlElement ipConfigurationSourceElement = networkSettingsDocument.CreateElement(IpConfSrcElement);
            // Formatted with the invariant culture so the text does not depend on the machine's
            // regional settings.
            ipConfigurationSourceElement.InnerText = IpConfigurationSource.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            ipv4Element.AppendChild(ipConfigurationSourceElement);

            XmlElement ipAddressElement = networkSettingsDocument.CreateElement(IpAddressElement);
            ipAddressElement.InnerText = IpAddress.Value ?? String.Empty;
            ipv4Element.AppendChild(ipAddressElement);

            XmlElement subnetMaskElement = networkSettingsDocument.CreateElement(SubnetMaskElement);
            subnetMaskElement.InnerText = SubnetMask.Value ?? String.Empty;
            ipv4Element.AppendChild(subnetMaskElement);

            XmlElement defGatewayElement = networkSettingsDocument.CreateElement(DefGatewayElement);
            defGatewayElement.InnerText = DefaultGateway.Value ?? String.Empty;
            ipv4Element.AppendChild(defGatewayElement);

            // The result is the converter's reverse of the XML text, the same form the setter
            // expects to receive.
            return deviceValueConverter.Reverse(new StringValue(networkSettingsDocument.OuterXml));
         }
         set
         {
            StringValue casted = deviceValueConverter.Forward(value) as StringValue;
            // Not possible to throw an exception here because it could be called in the constructor
            // which would lead to an instance that cannot be removed!!
            DbC.Assert(this, casted != null, "Conversion from device value failed!");

            XmlDocument networkSettingsDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources that the text refers to.
            networkSettingsDocument.XmlResolver = null;
            try {
               networkSettingsDocument.LoadXml(casted.Value);
            } catch (XmlException) {
               // An empty or malformed device value leaves the members unchanged, as a missing
               // element does.
               return;
            }
            // Selects the root element only if it is named NetworkInfo. A root with any other name
            // leaves every member unchanged.
            XmlNode networkInfoElement = networkSettingsDocument.SelectSingleNode(NetworkInfoElement);

            if (networkInfoElement != null) {
               XmlNode macElement = networkInfoElement.SelectSingleNode(MacElement);
               if (macElement != null) MacAddress.DeviceValue = new StringValue(macElement.InnerText);

               // The variable now points at the Ipv4 element, so the lookups below are relative to
               // it rather than to NetworkInfo.
               networkInfoElement = networkInfoElement.SelectSingleNode(Ipv4Element);

               if (networkInfoElement != null) {

                  XmlNode ipConfigurationSourceElement = networkInfoElement.SelectSingleNode(IpConfSrcElement);
                  Int32 ipConfigurationSource;
                  // An element that is missing, or whose text is not an integer such as "abc",
                  // leaves IpConfigurationSource unchanged instead of failing.
                  if (ipConfigurationSourceElement != null && Int32.TryParse(ipConfigurationSourceElement.InnerText, out ipConfigurationSource)) IpConfigurationSource.DeviceValue = new I32Value(ipConfigurationSource);

                  XmlNode ipAddressElement = networkInfoElement.SelectSingleNode(IpAddressElement);
                  if (ipAddressElement != null) IpAddress.DeviceValue = new StringValue(ipAddressElement.InnerText);

                  XmlNode subnetMaskElement = networkInfoElement.SelectSingleNode(SubnetMaskElement);
                  if (subnetMaskElement != null) SubnetMask.DeviceValue = new StringValue(subnetMaskElement.InnerText);

                  XmlNode defGatewayElement = networkInfoElement.SelectSingleNode(DefGatewayElement);
                  if (defGatewayElement != null) DefaultGateway.DeviceValue = new StringValue(defGatewayElement.InnerText);
               }
            }
         }
      }
   }
}
