// Stand-in for the FDT container runtime (OEMFDTContainer): the stored form (version 4.00) of a
// DTM instance's engineering data and of a topology node, as the frame writes it when it converts
// older projects, and bus addresses of FDT 1.2 DTMs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace OEMFDTContainer.Runtime
{
    /// <summary>A bus address of an FDT 1.2 DTM: the address string or the bus information XML.</summary>
    public class BusAddress
    {
        public BusAddress()
        {
        }

        public BusAddress(string busAddressString, string busInformationXml)
        {
            this.BusAddressString = busAddressString;
            this.BusInformationXml = busInformationXml;
        }

        public string BusAddressString { get; set; }
        public string BusInformationXml { get; set; }
    }
}

namespace OEMFDTContainer.Runtime.Persistence.Version400
{
    /// <summary>Kind of a topology node.</summary>
    public enum TopologyNodeType
    {
        Device,
        Channel
    }

    /// <summary>Serializes the engineering data records as XML text.</summary>
    public abstract class EngineeringDataBase
    {
        public string Serialize()
        {
            var serializer = new XmlSerializer(GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml) where T : EngineeringDataBase
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }

    /// <summary>Engineering data of one DTM instance.</summary>
    public class DtmEngineeringData : EngineeringDataBase
    {
        public string DtmId { get; set; }
        public string XmlParameterTag { get; set; }
        public BusAddress[] BusAddressesFdt1 { get; set; }

        /// <summary>Id and ProgId of the device type (kept as the catalogue entry's identity).</summary>
        public string DeviceTypeId { get; set; }
        public string DeviceTypeProgId { get; set; }
        public string OriginalDeviceTypeId { get; set; }

        [XmlIgnore]
        public ITypeInfoProvider DeviceTypeInfo
        {
            get { return null; }
            set
            {
                this.DeviceTypeId = value?.Entry.Id.ToString();
                this.DeviceTypeProgId = value?.Entry.ProgId;
            }
        }

        [XmlIgnore]
        public ITypeInfoProvider OriginalDeviceTypeInfo
        {
            get { return null; }
            set { this.OriginalDeviceTypeId = value?.Entry.Id.ToString(); }
        }
    }

    /// <summary>Engineering data of the project: its root nodes.</summary>
    public class ProjectEngineeringData : EngineeringDataBase
    {
        public List<string> RootNodes { get; set; } = new List<string>();
    }

    /// <summary>Engineering data of one topology node.</summary>
    public class TopologyNodeEngineeringData : EngineeringDataBase
    {
        public TopologyNodeEngineeringData()
        {
        }

        public TopologyNodeEngineeringData(string nodeId)
        {
            this.NodeId = nodeId;
        }

        public string NodeId { get; set; }
        public TopologyNodeType Type { get; set; }
        public List<string> ParentNodes { get; set; } = new List<string>();
        public List<string> ChildNodes { get; set; } = new List<string>();
        public List<string> ChannelIDs { get; set; } = new List<string>();
        public List<string> ChannelLabels { get; set; } = new List<string>();
    }
}
