/*
 * Holds one XML-serializable name/value attribute pair, shallow-copied by Clone and printed as
 * "name=value".
 */
using System;
using System.Xml.Serialization;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	public class Property : ICloneable
	{
		[XmlAttribute] public string name;
		[XmlAttribute] public string value;

        public object Clone()
        {
            return MemberwiseClone();
        }


		public override string ToString()
		{
			return name + "=" + value;
		}
	}
}
