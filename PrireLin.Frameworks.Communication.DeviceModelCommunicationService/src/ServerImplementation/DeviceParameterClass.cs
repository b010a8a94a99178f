using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Device Parameter class.
	/// </summary>
	public class DeviceParameterClass
	{
		//////////////////////////////////////////////////////////////////////// 
		/// <summary>
		/// name.
		/// </summary>
		[XmlAttribute] 
		public string name;

		/// <summary>
		/// datatype.
		/// </summary>
		[XmlAttribute] 
		public string datatype;

		/// <summary>
		/// access.
		/// </summary>
		[XmlAttribute]
		public string access;

		/// <summary>
		/// Marked XmlIgnore so these constants are never read from or written to the XML.
		/// </summary>
		[XmlIgnore]
		public static string AccessReadOnly="readonly";
		[XmlIgnore]
		public static string AccessReadWrite="readwrite";
		[XmlIgnore]
		public static string AccessWriteOnly="writeonly";

		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// conversionclass.
		/// </summary>
		[XmlAttribute]
		public string conversionclass;

		/// <summary>
		/// array support. n > 2 sets an array of this length to be the value,
		/// 0 sets value to be a single value.
		/// </summary>
		[XmlAttribute]
		public int elementcount;

		/// <summary>
		/// Actual device type instance to store parameter.
		/// </summary>
		[XmlIgnore] public System.Type Tdatatype;

		/// <summary>
		/// Resolved from conversionclass in Initialize; stays null when no conversionclass is
		/// given.
		/// </summary>
		[XmlIgnore] public System.Type Tconversionclass;

		/////////////////////////////////////////////////////////////////////////
		///////////////////////////// METHODS ///////////////////////////////////

		public void Initialize(IDictionary<string, Type> datatypes, IDictionary<string, Type> converters)
		{
			// The dictionary indexer throws KeyNotFoundException for an unknown name, so the
			// assert below only catches a key that is mapped to null.
			Tdatatype = datatypes[datatype];
			DbC.Assert(typeof(DeviceParameterClass), Tdatatype!=null, "Type not found: \"" + datatype + "\".");
			// The converter is optional; lookup and check run only when the attribute is present.
			if(conversionclass!=null)
			{
				Tconversionclass = converters[conversionclass];
				DbC.Assert(typeof(DeviceParameterClass), Tconversionclass!=null, "Type not found: \"" + conversionclass + "\".");
			}
			CheckAccessIsCorrect();
		}

		/// <summary>
		/// The comparison is exact and case-sensitive against the three constants; a null access
		/// fails it.
		/// </summary>
		private void CheckAccessIsCorrect()
		{
			DbC.Assert(this, access==AccessReadOnly || access==AccessReadWrite || access==AccessWriteOnly, "DeviceParameterClass.access must be set to \"readonly\", \"readwrite\" or \"writeonly\"");
		}

		public override string ToString()
		{
			string str = name + ": " + datatype;
			// A count of zero marks a single value, so no brackets are shown; for example "Speed:
			// int[4]".
			if(elementcount!=0)
			{
				str = str + "[" + elementcount + "]";
			}
			return str;
		}
	}
}
