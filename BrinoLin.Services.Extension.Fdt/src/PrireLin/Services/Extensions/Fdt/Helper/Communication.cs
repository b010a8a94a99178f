#region Using Directives

using System;
using System.Xml;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application;
using BrinoLin.Services.Extension.Fdt.Topology;

#endregion Using Directives

namespace PrireLin.Services.Extensions.Fdt.Helper
{
	/// <summary>
	/// This class contains with helper functions for dealing with FDT CommunicationErrors.
	/// </summary>
	public static class Communication
	{
		/// <summary>
		/// Creates a communication data element.
		/// </summary>
		/// <param name="doc">XmlDocument factory.</param>
		/// <param name="parent">Parent XmlElement.</param>
		/// <param name="data">A byte array.</param>
		public static void CreateCommunicationData(XmlDocument doc, XmlElement parent, byte[] data)
		{
			// Elements are created under the "fdt" prefix with the schema namespace used in the
			// "fdt:" XPath queries.
			XmlElement commData = doc.CreateElement("fdt", "CommunicationData", "x-schema:FDTDataTypesSchema.xml");

			parent.AppendChild(commData);

			// The attribute is set after the element is appended; the order does not affect the
			// result.
			commData.SetAttribute("byteArray", Conversions.Bytes2Hex(data));
		}


		/// <summary>
		/// Creates a communication error element.
		/// </summary>
		/// <param name="doc">XmlDocument factory.</param>
		/// <param name="parent">Parent XmlElement.</param>
		/// <param name="tag">Tag of the message element.</param>
		public static void CreateCommunicationError(XmlDocument doc, XmlElement parent, string tag,
			string communicationError, string descriptor = null, byte[] errorCode = null)
		{
			ECommunicationError ece;

			// A string that isn't an enum name is kept as text: the code becomes dtmSpecific and
			// the string is prepended to the descriptor. With "linkDown" and "retry", for example,
			// the descriptor becomes "linkDown; retry".
			if (String.IsNullOrEmpty(communicationError))
				ece = ECommunicationError.dtmSpecific;
			else if (Enum.IsDefined(typeof(ECommunicationError), communicationError))
				ece = (ECommunicationError)Enum.Parse(typeof (ECommunicationError), communicationError);
			else
			{
				ece = ECommunicationError.dtmSpecific;

				if (String.IsNullOrEmpty(descriptor))
					descriptor = communicationError;
				else
					descriptor = communicationError + "; " + descriptor;
			}

			CreateCommunicationError(doc, parent, tag, ece, descriptor, errorCode);
		}


		/// <summary>
		/// Creates a communication error element.
		/// </summary>
		/// <param name="doc">XmlDocument factory.</param>
		/// <param name="parent">Parent XmlElement.</param>
		/// <param name="tag">Tag of the message element.</param>
		public static void CreateCommunicationError(XmlDocument doc, XmlElement parent, string tag,
			ECommunicationError communicationError, string descriptor = null, byte[] errorCode = null)
		{
			XmlElement commError = doc.CreateElement("fdt", "CommunicationError", "x-schema:FDTDataTypesSchema.xml");
			// Appends the error element under the given parent.
			parent.AppendChild(commError);

			commError.SetAttribute("communicationError", communicationError.ToString());
			// SetAttribute needs a non-null tag; callers pass "" when there is none.
			commError.SetAttribute("tag", tag);

			// The descriptor attribute is left out only when it is null. An empty string is still
			// written.
			if (descriptor != null)
				commError.SetAttribute("descriptor", descriptor);

			if (errorCode != null)
				commError.SetAttribute("errorCode", Conversions.Bytes2Hex(errorCode));
		}


		/// <summary>
		/// Converts the byte array from a communication error element to a UInt
		/// </summary>
		public static uint CommunicationErrorToUint(byte[] commError)
		{
			uint code = 0;
			if (commError != null)
				foreach (byte b in commError)
				{
					// Bytes are read big-endian. {0x01, 0x02} gives 0x0102 = 258. With more than 4
					// bytes the leading ones shift out, so only the last 4 count. Null or empty
					// input gives 0.
					code <<= 8;
					code |= b;
				}

			return code;
		}


		/// <summary>
		/// Gets the error code of a communication error element.
		/// </summary>
		public static byte[] GetCommunicationError(XmlElement node)
		{
			if (node != null)
			{
				if (node.HasAttribute("errorCode"))
				{
					string data = node.GetAttribute("errorCode");

					// An empty errorCode attribute is treated as absent and returns null rather
					// than an empty array.
					if (data.Length > 0)
						return Conversions.Hex2Bytes(data);
				}
			}

			return null;
		}


		/// <summary>
		/// Gets the descriptor of a communication error element.
		/// </summary>
		public static string GetCommunicationErrorDescriptor(XmlElement node)
		{
			if (node != null)
			{
				if (node.HasAttribute("descriptor"))
				{
					return node.GetAttribute("descriptor");
				}
			}

			return null;
		}


		/// <summary>
		/// Gets an error code as a 32bit unsigned integer value. 
		/// </summary>
		public static uint GetCommunicationErrorUInt(XmlElement node)
		{
			return CommunicationErrorToUint(GetCommunicationError(node));
		}


		/// <summary>
		/// Gets the Communication Data element of parent element
		/// </summary>
		public static byte[] GetCommunicationData(FdtXmlDocument doc, XmlElement parent)
		{
			// The XPath is relative to parent, and the "fdt" prefix is resolved through the
			// document's NamespaceManager.
			XmlElement commData = (parent.SelectSingleNode("fdt:CommunicationData", doc.NamespaceManager) as XmlElement);

			if (commData != null)
				return Conversions.Hex2Bytes(commData.GetAttribute("byteArray"));

			// A missing element returns an empty array, never null.
			return new byte[0];
		}


		/// <summary>
		/// Enumeration of possible communication errors.
		/// </summary>
		public enum ECommunicationError
		{
			/// <summary>
			/// Communication channel was aborted unexspectedly.
			/// </summary>
			abort,
			/// <summary>
			/// The called namespace is registered but busy.
			/// </summary>
			busy,

			/// <summary>
			/// Called communication reference is not the current one.
			/// </summary>
			invalidCommunicationReference,

			/// <summary>
			/// The targeted device is not connected.
			/// </summary>
			noConnection,

			/// <summary>
			/// The device is not able to do several tasks at a time.
			/// </summary>
			noParallelServices,

			/// <summary>
			/// No Request is pending.
			/// </summary>
			noPendingRequest,

			/// <summary>
			/// The device performed an unknown communication error.
			/// </summary>
			unknownError,

			/// <summary>
			/// If used with Close() it denotes that a request was pending.
			/// </summary>
			timeout,

			/// <summary>
			/// An unknown device/application error occured.
			/// </summary>
			dtmSpecific,

			/// <summary>
			/// The requested transaction is not available via this DTM.
			/// </summary>
			notSupportedFeature,

			/// <summary>
			/// The device has not received any message within its sequenceTime.
			/// </summary>
			sequenceTimeExpired
		}
	}
}
