/*
 * Builds a list of LLDP neighbor entries from a device value. The bytes are turned into a string
 * by ByteArrayToUnicodeString and parsed as XML. Each /LldpInfo/Neighbor element with a byte-sized
 * localPort attribute and an Addr child becomes one LldpNeighborInfo. Empty input gives an empty
 * list, and an exception while parsing is logged instead of thrown. Reverse fails by contract, so
 * only Forward is usable.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;
using PrireLin.DataTypes;
using PnpbDtm.Shared;

namespace PnpbDtm.DeviceModel.Firmware
{
    public sealed class XmlToNeighborListFilter : FilterBase
    {
        /// <summary>
        /// One converter instance serves every Forward call, turning the raw bytes into the string
        /// that is parsed as XML.
        /// </summary>
        private readonly ByteArrayToUnicodeString deviceValueConverter = new ByteArrayToUnicodeString();

        public override CoDIAValue Forward(CoDIAValue value)
        {
            List<LldpNeighborInfo> retVal = new List<LldpNeighborInfo>();

            ByteArrayValue byteArrayValue = value as ByteArrayValue;
            DbC.Require(this, byteArrayValue != null,
                              "Forward: Input object type incorrect");

            // A null or zero-length array skips parsing entirely and yields an empty list rather
            // than an error.
            if (byteArrayValue.Value != null && byteArrayValue.Value.Length > 0)
            {
                var inputValueString = deviceValueConverter.Forward(byteArrayValue) as StringValue;
                DbC.Require(this, inputValueString != null,
                                  "Forward: Input object type incorrect");

                if (inputValueString.Value.Length > 0)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        // With the resolver set to null, XmlDocument does not fetch external
                        // resources such as DTDs referenced by the input.
                        doc.XmlResolver = null;

                        doc.LoadXml(inputValueString.Value);
                        // The path is absolute, so Neighbor elements count only when they are
                        // direct children of a root element named LldpInfo.
                        XmlNodeList neighborNodes = doc.SelectNodes("/LldpInfo/Neighbor");
                        foreach (XmlNode nightborNode in neighborNodes)
                        {
                            byte localPort;
                            string addr = "";
                            string name = "";
                            string desc = "";
                            string portName = "";
                            string portDesc = "";

                            XmlAttribute localPortAttr = nightborNode.Attributes["localPort"];
                            // A neighbor is dropped without any log entry if it has no localPort
                            // or if the value is not a number from 0 to 255, for example "300" or
                            // "x".
                            if (localPortAttr != null && byte.TryParse(localPortAttr.Value, out localPort))
                            {
                                // Addr is required, and without it the neighbor is not added. The
                                // other children below are optional and default to empty strings.
                                var node = nightborNode.SelectSingleNode("Addr");
                                if (node != null)
                                {
                                    XmlAttribute addrTypeAttr = node.Attributes["type"];
                                    // Only the exact attribute value "Type" gets the prefix. Any
                                    // other type value, or none at all, keeps the address text
                                    // unchanged.
                                    if (addrTypeAttr != null && addrTypeAttr.Value == "Type")
                                        addr = "Unknown address type: " + node.InnerText;
                                    else
                                        addr = node.InnerText;

                                    node = nightborNode.SelectSingleNode("Name");
                                    if (node != null)
                                      name = node.InnerText;

                                    node = nightborNode.SelectSingleNode("Desc");
                                    if (node != null)
                                      desc = node.InnerText;

                                    node = nightborNode.SelectSingleNode("PortName");
                                    if (node != null)
                                      portName = node.InnerText;

                                    node = nightborNode.SelectSingleNode("PortDesc");
                                    if (node != null)
                                      portDesc = node.InnerText;

                                    // Example: a Neighbor with localPort "2", Addr text "a" and
                                    // Name text "n" yields (2, "a", "n", "", "", "").
                                    retVal.Add(new LldpNeighborInfo(localPort, addr, name, desc, portName, portDesc));
                                }
                            }
                        }
                    }
                    catch(Exception ex) {
                      // The error is logged and swallowed. Entries added before it stay in the
                      // returned list, so the caller gets whatever was collected, which is empty
                      // if loading the XML itself failed.
                      Log.Error(this, "Exception while parsing LLDP Neighbor info!", ex);
                    }
                }
            }

            return new GenericListValue<LldpNeighborInfo>(retVal);
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            DbC.Fail(this, "Not implemented");
            return null;
        }

        public override Type InputType
        {
            get { return typeof(ByteArrayValue); }
        }

        public override Type OutputType
        {
            get { return typeof(GenericListValue<LldpNeighborInfo>); }
        }
    }
}
