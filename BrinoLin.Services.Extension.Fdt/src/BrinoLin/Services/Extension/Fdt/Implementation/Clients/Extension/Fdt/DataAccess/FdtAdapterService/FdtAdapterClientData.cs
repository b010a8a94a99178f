using System;

using BrinoLin.Services.Implementation.Clients;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Extension.Fdt.Implementation.Clients.Extension.Fdt.DataAccess.FdtAdapterService
{
	#region FdtAdapterClientData

	/// <summary>
	/// This class provides the data containers for DataAccess-FdtParameter.
	/// </summary>
	public sealed class FdtAdapterClientData
	{
		/// <summary>
		/// The private constructor keeps this class a pure container for the nested response types.
		/// </summary>
		private FdtAdapterClientData()
		{
			// prevent instantiation!
		}

		#region FdtAdapterResponseBase

		/// <summary>
		/// This base class provides common members for all responses containing FdtParameters as XML.
		/// </summary>
		public abstract class FdtAdapterResponseBase : ServiceClientBaseData
		{
			/// <summary>
			/// Initializes a new instance of FdtAdapterResponseBase and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned FdtParameters as XML.</param>
			protected FdtAdapterResponseBase(int requestId, CoDIAException result, string xmlDocument)
				: base (requestId, result)
			{
				// The XML is stored as a string, not parsed; it may be null when the response
				// carries an exception in result.
				XmlDocument = xmlDocument;
			}

			/// <summary>
			/// The Returned FdtParameters as XML-Document.
			/// </summary>
			public readonly string XmlDocument;
		}
		#endregion

		#region GetParametersResponse
		
		/// <summary>
		/// This Response contains the FdtParameters returned from DataAccess.
		/// </summary>
		public class GetParametersResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of GetParametersResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned FdtParameters as XML.</param>
			/// <param name="tag">The Tag which represents which FdtParameters have been provided.</param>
			public GetParametersResponse(int requestId, CoDIAException result, string xmlDocument, string tag)
				: base(requestId, result, xmlDocument)
			{
				// Tag is a public writable field here, unlike the readonly Tag of
				// SetParametersResponse.
				this.Tag = tag;
			}
			/// <summary>
			/// The Tag which represents which FdtParameters have been provided.
			/// </summary>
			public string Tag;
		}
		#endregion

		#region SetParametersResponse
		
		/// <summary>
		/// This Response contains the data provided from DataAccess, after SetParameters has been called.
		/// </summary>
		public class SetParametersResponse : ServiceClientBaseData
		{
			/// <summary>
			/// Initializes a new instance of SetParametersResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="tag">The Tag which represents which FdtParameters have been provided.</param>
			public SetParametersResponse(int requestId, CoDIAException result, string tag)
				: base(requestId, result)
			{
				// Tag is set once here and cannot change afterwards.
				Tag = tag;
			}
			/// <summary>
			/// The Tag which represents which FdtParameters have been provided.
			/// </summary>
			public readonly string Tag;
		}
		#endregion

		#region GetChannelParameterResponse

		/// <summary>
		/// This Response contains the FdtParameters returned from DataAccess in response to a
		/// GetChannelParameter.
		/// </summary>
		public class GetChannelParameterResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of GetChannelParameterResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned FdtChannelParameters as XML.</param>
			public GetChannelParameterResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region SetChannelParameterResponse

		/// <summary>
		/// This Response contains the data provided from DataAccess, after SetChannelParameter has been called.
		/// </summary>
		public class SetChannelParameterResponse : ServiceClientBaseData
		{
			/// <summary>
			/// Initializes a new instance of SetChannelParameterResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			public SetChannelParameterResponse(int requestId, CoDIAException result)
				: base(requestId, result)
			{
			}
		}
		#endregion

		#region IDtmSingleInstanceDataAccessGetItemListResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to a
		/// GetItemList of IDtmSingleInstanceDataAccess.
		/// </summary>
		public class IDtmSingleInstanceDataAccessGetItemListResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmSingleInstanceDataAccessGetItemListResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmSingleInstanceDataAccessGetItemListResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region IDtmSingleInstanceDataAccessReadResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to a
		/// Read of IDtmSingleInstanceDataAccess.
		/// </summary>
		public class IDtmSingleInstanceDataAccessReadResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmSingleInstanceDataAccessReadResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmSingleInstanceDataAccessReadResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region IDtmSingleInstanceDataAccessWriteResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to a
		/// Write of IDtmSingleInstanceDataAccess.
		/// </summary>
		public class IDtmSingleInstanceDataAccessWriteResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmSingleInstanceDataAccessWriteResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmSingleInstanceDataAccessWriteResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region IDtmSingleDeviceDataAccessItemListResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to an
		/// ItemList request of IDtmSingleDeviceDataAccess.
		/// </summary>
		public class IDtmSingleDeviceDataAccessItemListResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmSingleDeviceDataAccessItemListResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmSingleDeviceDataAccessItemListResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region IDtmSingleDeviceDataAccessReadResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to a
		/// Read of IDtmSingleDeviceDataAccess.
		/// </summary>
		public class IDtmSingleDeviceDataAccessReadResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmSingleDeviceDataAccessReadResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmSingleDeviceDataAccessReadResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region IDtmSingleDeviceDataAccessWriteResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to a
		/// Write of IDtmSingleDeviceDataAccess.
		/// </summary>
		public class IDtmSingleDeviceDataAccessWriteResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmSingleDeviceDataAccessWriteResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmSingleDeviceDataAccessWriteResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion

		#region IDtmOnlineDiagnosisGetDeviceStatusResponse

		/// <summary>
		/// This Response contains the XML returned from DataAccess in response to a
		/// GetDeviceStatus of IDtmOnlineDiagnosis.
		/// </summary>
		public class IDtmOnlineDiagnosisGetDeviceStatusResponse : FdtAdapterResponseBase
		{
			/// <summary>
			/// Initializes a new instance of IDtmOnlineDiagnosisGetDeviceStatusResponse and initializes all fields with given values.
			/// </summary>
			/// <param name="requestId">The ID of the request which corresponds to this Response.</param>
			/// <param name="result">The Exception if any has occured. Otherwise null.</param>
			/// <param name="xmlDocument">The returned XML document.</param>
			public IDtmOnlineDiagnosisGetDeviceStatusResponse(int requestId, CoDIAException result, string xmlDocument)
				: base(requestId, result, xmlDocument)
			{
			}
		}
		#endregion


	}
	#endregion
}
