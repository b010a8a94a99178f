/*
 * Holds identification information for one protocol, either as XML text (FDT12_XML) or as an
 * object serialized with DataContractSerializer (FDT2_COLLECTION). It also keeps the names of the
 * types used, so they can be resolved later by Type.GetType.
 */
using PWID.Classes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemDeviceTypeInformation : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "DEVICETYPEINFORMATION";

        public clsDataItemDeviceTypeInformation()
        {
            // Data is XmlIgnore, so it is registered here as a raw property instead.
            AddRawProperty("Data", null, null);
            // Stays UNKNOWN when the constructor receives null data.
            this.DeviceTypeInformationType = enumDeviceTypeInformationType.UNKNOWN;
        }

        public clsDataItemDeviceTypeInformation(string protocolid, object data)
            : this()
        {
            this.ProtocolId = protocolid;
            if (data != null)
            {
                // A string is stored as XML text with type FDT12_XML; any other object goes
                // through the data contract path below.
                if (data is string)
                {
                    DeviceTypeInformationType = enumDeviceTypeInformationType.FDT12_XML;
                    Data = GetXmlStartElement((string)data);
                }
                else
                {
                    string serialiseddata = null;
                    // Known types for the serializer are the object's own type plus each distinct
                    // runtime type of its elements when it is enumerable, so elements of derived
                    // types can be written. A List<object> holding two strings and an int gives
                    // List<object>, String and Int32.
                    List<Type> typelist = new List<Type>();
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (StreamReader reader = new StreamReader(ms))
                        {
                            // Add type to type list
                            IEnumerable enumdata = data as IEnumerable;

                            typelist.Add(data.GetType());

                            if (enumdata != null)
                            {
                                foreach (var enumdataobject in enumdata)
                                {
                                    Type addtype = enumdataobject.GetType();
                                    if (!typelist.Contains(addtype))
                                    {
                                        typelist.Add(addtype);
                                    }
                                }
                            }
                            DataContractSerializer ser = new DataContractSerializer(data.GetType(), typelist);
                            ser.WriteObject(ms, data);
                            // The reader shares the stream, so the stream is rewound to read back
                            // what WriteObject just wrote; disposing the reader also disposes the
                            // stream.
                            ms.Position = 0;
                            serialiseddata = reader.ReadToEnd();
                        }
                    }
                    DeviceTypeInformationType = enumDeviceTypeInformationType.FDT2_COLLECTION;
                    Data = GetXmlStartElement(serialiseddata);
                    TypeList = new List<string>();
                    foreach (Type type in typelist)
                    {
                        // Type.ToString gives names such as "System.Int32" or
                        // "System.Collections.Generic.List`1[System.Object]".
                        TypeList.Add(type.ToString());
                    }

                }
            }
        }

        public object GetData()
        {
            object retval = null;
            switch (DeviceTypeInformationType)
            {
                case enumDeviceTypeInformationType.FDT12_XML:
                    // For FDT12_XML, the stored XML text is returned as is.
                    retval = Data;
                    break;
                case enumDeviceTypeInformationType.FDT2_COLLECTION:
                    List<Type> typelist = new List<Type>();
                    if (TypeList != null)
                    {
                        foreach (string type in TypeList)
                        {
                            typelist.Add(Type.GetType(type));
                        }
                    }
                    break;
            }
            return retval;
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string ProtocolId { get; set; }

        /// <summary>
        /// Written as the enum member name, and always present because it has no DefaultValue.
        /// </summary>
        [XmlAttribute()]
        public enumDeviceTypeInformationType DeviceTypeInformationType { get; set; }

        /// <summary>
        /// Each entry becomes its own Type element directly under this item, with no wrapping list
        /// element.
        /// </summary>
        [XmlElement(ElementName = "Type")]
        public List<string> TypeList { get; set; }

        [XmlIgnore]
        public string Data { get; set; }
    }
}
