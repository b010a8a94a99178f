/*
 * Entry for one client request served by a single transaction, so it has exactly one client.
 * Response checks the values, then walks the transaction's parameters by index. Each one is
 * matched by name to the requested parameter descriptions, and for each match a value is built
 * from GetValue at that index, or a null value with the error. The batch is passed to the client
 * request, which counts it as one transaction response. Cloning and removing clients are not
 * supported and fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{
	/// <summary>
	/// Base class for transaction entries that support single reads and writes.
	/// 
	/// <p><b>Single req/rsp transactions:</b><br>
	/// 
	/// => never optimized:<br>
	/// - DoubleRead<br>
	/// - DoubleWrite<br>
	/// - ReadWriteRead
	/// <br><br>
	/// 
	/// => may be optimized, if full overlap<br>
	/// - ReadAfterWrite<br>
	/// - WriteAfterWrite<br>
	/// - WriteAfterRead
	/// </p>
	/// </summary>
	public abstract class SingleTransactionEntry : TransactionEntry
	{
		/// <summary>
		/// Enumerated again on every Response, so it must stay re-enumerable.
		/// </summary>
		private readonly IEnumerable<DeviceParameterDescription> _parameters;
		private readonly int _parametersLength; // could be better generated from _parameters, but would have to be
		// calculated very often (once per item access...)
		private readonly ParameterRequestDescription _clientRequest;
		public IEnumerable<DeviceParameterDescription> Parameters
		{
			get { return _parameters; }
		}

		public ParameterRequestDescription ClientRequest
		{
			get { return _clientRequest; }
		}

		protected SingleTransactionEntry(Transaction t, IDictionary context, IEnumerable<DeviceParameterDescription> parameters, 
			int parametersLen, ParameterRequestDescription clientRequest,
			TransactionDirection direction) : base (t, context, direction)
		{
			_clientRequest = clientRequest;
			_parameters = parameters;
			_parametersLength = parametersLen;
		}

		#region Misc Methods
		public override int GetClientCount()
		{
			return 1;
		}

		/// <summary>
		/// Always returns a one-element array, in line with GetClientCount.
		/// </summary>
		public IDeviceModelCommunicationClient[] GetClients()
		{
			IDeviceModelCommunicationClient[] clients = new IDeviceModelCommunicationClient[1];
			clients[0] = ClientRequest.Client;
			return clients;
		}
		#endregion

		#region Abstract/Virtual Methods
		protected abstract CoDIAValue GetValue(int index);
		#endregion

		public override TransactionEntry Clone()
		{
			DbC.Fail(this, "SingleTransactionEntry doesn't have to be cloned!");
			return null;
		}

		#region Responses
		public override void Response(CoDIAValue[] values, CoDIAException ex)
		{
			CheckResponse(values, ex);

			List<DeviceParameterValue> parameterValues = new List<DeviceParameterValue>();

			// The index follows the transaction's parameter order, which is also the order of the
			// values array, so GetValue(i) matches parameter i.
			for (int i = 0; i < Transaction.Parameters.Length; i++)
			{
				ServerImplementation.DeviceParameter dp = Transaction.Parameters[i].deviceParameter;

				// Every matching description produces its own value. Two descriptions with the
				// same name thus give two values for the same index, which the request then puts
				// in separate slots.
				foreach (DeviceParameterDescription pd in _parameters)
				{
					if (dp.name == pd.DeviceParameterName)
					{
						DeviceParameterValue pv;
						// On any failure, no value is read and each parameter carries the
						// exception as its result.
						if (ex == CoDIAException.Success)
						{
							pv = new DeviceParameterValue(pd.DeviceParameterName, 
								TransactionContext, 
								0,  
								GetValue(i));
						}
						else
						{
							pv = new DeviceParameterValue(pd.DeviceParameterName, TransactionContext, 0, null, ex);
						}

						parameterValues.Add(pv);
					}
				}                            
			}
			// Forwards the whole batch in one call, so one Response here counts as one response on
			// the request.
			_clientRequest.Response(parameterValues.ToArray(), ex);
		}
		#endregion

		public override bool RemoveParameterClient(string deviceParameterName, IDeviceParameterMonitoringClient client, int clientId)
		{
			DbC.Fail(this, "can't remove parametersClients from SingleRead/Write; deviceParameterName=" + deviceParameterName);
			return false;
		}

		/// <summary>
		/// Returns the count given at construction; for ReadTransactionEntry this is the number of
		/// requested parameters.
		/// </summary>
		public override int ActiveParameterCount()
		{
			return _parametersLength;
		}
	}
}
