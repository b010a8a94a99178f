/*
 * Parameter reference inside a transaction, named by an XML attribute and linked to its
 * DeviceParameter after loading.
 */
using System;
using System.Xml.Serialization;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	public class Parameter : System.ICloneable
	{
		[XmlAttribute]
		public string name;
		
		/// <summary>
		/// Given in Model.DataTypeMapping - not DataTypeDictionary.
		/// </summary>
		[XmlIgnore]
		public DeviceParameter deviceParameter;

		public object Clone()
		{
			// MemberwiseClone is shallow, so the copy shares the same deviceParameter object.
			return this.MemberwiseClone();
		}

		public override string ToString()
		{
			return name;
		}
	}
}
