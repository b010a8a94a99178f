using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
	#region serializable parameter wrappers

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the ConnectRequestResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class ConnectRequestResponseData : FdtCommunicationTranslationCommResponseData
	{
		/// <summary>
		/// This always passes an empty communication reference to the base, because a connect has
		/// no established reference yet.
		/// </summary>
		public ConnectRequestResponseData(OpenRequestParameters parameters) : base(string.Empty)
		{
			RequestParameters = parameters;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// The request parameters are added before the base fields, unlike the close parameter
			// classes, which add the base fields first; keep this order stable.
			customHashFields.Add(RequestParameters);
			base.OnGetHashData (customHashFields);
		}

		public readonly OpenRequestParameters RequestParameters;
	}

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the DisconnectRequestResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class DisconnectRequestResponseData : FdtCommunicationTranslationCommResponseData
	{
		/// <summary>
		/// Create an instance
		/// </summary>
		/// <param name="commReference">The channel the communication
		/// service is connected to</param>
		/// <param name="parameters">The serializable data that describes the
		/// request</param>
		public DisconnectRequestResponseData(string commReference, CloseRequestParameters parameters) : base(commReference)
		{
			// The parameters are stored without a null check; a null value is added to the hash
			// data as null.
			_requestParameters = parameters;
		}

		/// <summary>
		/// Returns the serializable request parameters this 
		/// wrapper holds.
		/// </summary>
		public CloseRequestParameters RequestParameters
		{
			get { return _requestParameters; }
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Own fields precede base fields here, matching the other translation-response
			// wrappers.
			customHashFields.Add(_requestParameters);
			base.OnGetHashData (customHashFields);
		}

		/// <summary>
		/// Holds the serializable data that describes the
		/// request
		/// </summary>
		private readonly CloseRequestParameters _requestParameters;
	}

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the TransactionRequestResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class TransactionRequestResponseData : FdtCommunicationTranslationCommResponseData
	{
		/// <summary>
		/// Create an instance
		/// </summary>
		/// <param name="commReference">The channel the communication
		/// service is connected to</param>
		/// <param name="parameters">The serializable data that describes the
		/// request</param>
		public TransactionRequestResponseData(string commReference, ConnectionParametersBase parameters) : base(commReference)
		{
			// The transaction parameters are kept as the base type; callers cast them to the
			// concrete connection parameters they sent.
			_requestParameters = parameters;
		}

		/// <summary>
		/// Returns the serializable request parameters this 
		/// wrapper holds.
		/// </summary>
		public ConnectionParametersBase RequestParameters
		{
			get { return _requestParameters; }
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Same ordering rule as the other wrappers: request parameters first, then base data.
			customHashFields.Add(_requestParameters);
			base.OnGetHashData (customHashFields);
		}

		/// <summary>
		/// Holds the serializable data that describes the
		/// request
		/// </summary>
		private readonly ConnectionParametersBase _requestParameters;
	}

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the AbortRequestResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class AbortResponseData : FdtCommunicationTranslationCommResponseData
	{
		/// <summary>
		/// Create an instance
		/// </summary>
		/// <param name="commReference">The channel the communication
		/// service is connected to</param>
		/// <param name="parameters">The serializable data that describes the
		/// request</param>
		public AbortResponseData(string commReference, AbortRequestParameters parameters) : base(commReference)
		{
			// The abort parameters are stored as given, under the communication reference passed
			// to the base constructor.
			_requestParameters = parameters;
		}

		/// <summary>
		/// Returns the serializable request parameters this 
		/// wrapper holds.
		/// </summary>
		public AbortRequestParameters RequestParameters
		{
			get { return _requestParameters; }
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Request parameters are hashed before the base fields, as with the other response
			// wrappers.
			customHashFields.Add(_requestParameters);
			base.OnGetHashData (customHashFields);
		}

		/// <summary>
		/// Holds the serializable data that describes the
		/// request
		/// </summary>
		private readonly AbortRequestParameters _requestParameters;
	}

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the OnConnectResponseResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class OnConnectResponseResponseData : FdtCommunicationTranslationDeviceResponseData
	{
		/// <summary>
		/// This is the error path: the reference is set to empty because no connection was
		/// established.
		/// </summary>
		public OnConnectResponseResponseData(CoDIAException exception, OpenResponseParameters parameters) : base(exception)
		{
			_ResponseParameters = parameters;
			_CommunicationReference = string.Empty;
		}

		/// <summary>
		/// This is the success path, which uses the parameterless base constructor and so carries
		/// no exception.
		/// </summary>
		public OnConnectResponseResponseData(OpenResponseParameters parameters, string communicationReference)
		{
			_ResponseParameters = parameters;
			_CommunicationReference = communicationReference;
		}

		public OpenResponseParameters ResponseParameters
		{
			get { return _ResponseParameters; }
		}

		public string CommunicationReference
		{
			get { return _CommunicationReference; }
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// The parameters are hashed, then the reference, then the base fields; an error-path
			// instance therefore contributes an empty reference.
			customHashFields.Add(ResponseParameters);
			customHashFields.Add(CommunicationReference);
			base.OnGetHashData (customHashFields);
		}

		private readonly OpenResponseParameters _ResponseParameters;
		private readonly string _CommunicationReference;
	}

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the OnDisconnectResponseResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class OnDisconnectResponseResponseData : FdtCommunicationTranslationDeviceResponseData
	{
		/// <summary>
		/// This is the error path; no communication reference exists in this type, unlike the
		/// connect and transaction wrappers.
		/// </summary>
		public OnDisconnectResponseResponseData(CoDIAException exception, CloseResponseParameters parameters) : base(exception)
		{
			this._responseParameters = parameters;
		}

		/// <summary>
		/// This is the success path, with no exception passed to the base.
		/// </summary>
		public OnDisconnectResponseResponseData(CloseResponseParameters parameters)
		{
			this._responseParameters = parameters;
		}

		public CloseResponseParameters ResponseParameters
		{
			get { return _responseParameters; }
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Only the response parameters are added before the base fields.
			customHashFields.Add(ResponseParameters);
			base.OnGetHashData (customHashFields);
		}

		private readonly CloseResponseParameters _responseParameters;
	}

	/// <summary>
	/// class that wraps the serializable parameters needed to process the request started
	/// with the OnTransactionResponseResponse method of the client part of this service.
	/// </summary>
	[Serializable]
	public class OnTransactionResponseResponseData : FdtCommunicationTranslationDeviceResponseData
	{
		/// <summary>
		/// Construct a method call object for an exception that occurred in the functional subsystem.
		/// </summary>
		/// <param name="exception">actual reason why the method call failed.</param>
		/// <param name="parameters">method parameters</param>
		public OnTransactionResponseResponseData(CoDIAException exception, ConnectionParametersBase parameters) : base(exception)
		{
			// This is the error path: the reference is forced to empty, matching the connect
			// failure case.
			_responseParameters = parameters;
			_CommunicationReference = string.Empty;
		}

		/// <summary>
		/// The success path keeps the reference the adapter supplied, without any check.
		/// </summary>
		public OnTransactionResponseResponseData(ConnectionParametersBase parameters, string communicationReference)
		{
			_responseParameters = parameters;
			_CommunicationReference = communicationReference;
		}

		public string CommunicationReference
		{
			get { return _CommunicationReference; }
		}

		public ConnectionParametersBase ResponseParameters
		{
			get { return _responseParameters; }
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// The order is parameters, then reference, then base fields, the same as
			// OnConnectResponseResponseData.
			customHashFields.Add(ResponseParameters);
			customHashFields.Add(CommunicationReference);
			base.OnGetHashData (customHashFields);
		}

		private readonly ConnectionParametersBase _responseParameters;
		private readonly string _CommunicationReference;
	}

	#endregion serializable parameter wrappers
}

namespace BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService
{
	using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;

	/// <summary>
	/// Wrapper class necessary to hide the MethodCall structures from clients of the service.
	/// </summary>
	public static class FdtCommunicationTranslationClientData
	{
		/// <summary>
		/// class containing the data needed to process the request started
		/// with the ConnectRequestResponse method of the client part of this service.
		/// </summary>
		public class ConnectRequestResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly ConnectRequestResponseData Parameters;

			/// <summary>
			/// This pairs the request id and result with the payload so the waiting sequence
			/// receives all three in one object.
			/// </summary>
			public ConnectRequestResponse(int requestId, CoDIAException result, ConnectRequestResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}

		/// <summary>
		/// class containing the data needed to process the request started
		/// with the DisconnectRequestResponse method of the client part of this service.
		/// </summary>
		public class DisconnectRequestResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly DisconnectRequestResponseData Parameters;

			/// <summary>
			/// The parameters are kept as given; a null result together with the payload means
			/// success.
			/// </summary>
			public DisconnectRequestResponse(int requestId, CoDIAException result, DisconnectRequestResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}

		/// <summary>
		/// class containing the data needed to process the request started
		/// with the TransactionRequestResponse method of the client part of this service.
		/// </summary>
		public class TransactionRequestResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly TransactionRequestResponseData Parameters;

			/// <summary>
			/// This wraps the transaction reply for handing to the coroutine that issued the
			/// request.
			/// </summary>
			public TransactionRequestResponse(int requestId, CoDIAException result, TransactionRequestResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}

		/// <summary>
		/// class containing the data needed to process the request started
		/// with the AbortRequestResponse method of the client part of this service.
		/// </summary>
		public class AbortResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly AbortResponseData Parameters;

			/// <summary>
			/// The abort reply is wrapped the same way as the others, so the resuming sequence
			/// handles a single data shape.
			/// </summary>
			public AbortResponse(int requestId, CoDIAException result, AbortResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}

		/// <summary>
		/// class containing the data needed to process the request started
		/// with the OnConnectResponseResponse method of the client part of this service.
		/// </summary>
		public class OnConnectResponseResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly OnConnectResponseResponseData Parameters;

			/// <summary>
			/// The result here is separate from any exception held inside the parameters; both may
			/// need checking.
			/// </summary>
			public OnConnectResponseResponse(int requestId, CoDIAException result, OnConnectResponseResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}

		/// <summary>
		/// class containing the data needed to process the request started
		/// with the OnDisconnectResponseResponse method of the client part of this service.
		/// </summary>
		public class OnDisconnectResponseResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly OnDisconnectResponseResponseData Parameters;

			/// <summary>
			/// This carries the disconnect reply, with the request id taken from the base.
			/// </summary>
			public OnDisconnectResponseResponse(int requestId, CoDIAException result, OnDisconnectResponseResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}

		/// <summary>
		/// class containing the data needed to process the request started
		/// with the OnTransactionResponseResponse method of the client part of this service.
		/// </summary>
		public class OnTransactionResponseResponse : BrinoLin.Services.Implementation.Clients.ServiceClientBaseData
		{
			/// <summary>
			/// the serializable parameters needed to process the request
			/// </summary>
			public readonly OnTransactionResponseResponseData Parameters;

			/// <summary>
			/// This carries the transaction reply; the payload reference is empty on the error
			/// path.
			/// </summary>
			public OnTransactionResponseResponse(int requestId, CoDIAException result, OnTransactionResponseResponseData parameters) : base(requestId, result)
			{
				Parameters = parameters;
			}
		}
	}
}
