/*
 * Gathers the answers for one client request that may be served by several transactions. The
 * constructor creates one waiting slot per requested parameter. AddTransaction is called once per
 * transaction taking part. Each transaction then calls Response with its values, which fill the
 * matching slots by name and context, and the first failing exception is kept. When the number of
 * responses reaches the number of transactions, the slots are checked and Fire is called once.
 * Every earlier response calls FireProgress instead. Subclasses decide what firing means and read
 * the gathered state through the protected properties.
 */
using System;
using System.Collections.Generic;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions
{
	/// <summary>
	/// Manages common functions for read and write requests.
	/// </summary>
	public abstract class ParameterRequestDescription
	{
		/// <summary>
		/// Set after the final Fire so that any later Response trips the assertion.
		/// </summary>
		private bool _fired;
		/// <summary>
		/// Stays Success until the first failing response, which then sticks even if later
		/// responses succeed.
		/// </summary>
		private CoDIAException _exception = CoDIAException.Success;
		private readonly int _requestId;
		/// <summary>
		/// Counts AddTransaction calls. It must reach its final value before the first Response
		/// arrives, or Fire would run early.
		/// </summary>
		private int _transactionCount;
		private int _responseCount;

		private readonly IDeviceModelCommunicationClient _client;
		/// <summary>
		/// Parallel to _waitingValues, with the same index per requested parameter. A slot moves
		/// from waiting to response when answered.
		/// </summary>
		private readonly DeviceParameterValue[] _responseValues;
		private readonly DeviceParameterValue[] _waitingValues;

		private readonly ConnectionHandle _handle;
		private readonly int _clientRef;

		/// <summary>
		/// Parameters are enumerated once here. Each slot keeps the description's ClientId, which
		/// later replaces whatever id the responding transaction supplies.
		/// </summary>
		protected ParameterRequestDescription(IEnumerable<DeviceParameterDescription> parameters, 
			IDeviceModelCommunicationClient client,
			int requestId, ConnectionHandle handle, int clientRef)
		{
			DbC.RequireParameterNotNull(this, client);
			List<DeviceParameterValue> waitingValues = new List<DeviceParameterValue>();

			foreach (DeviceParameterDescription pd in parameters)
			{
				waitingValues.Add(new DeviceParameterValue(pd.DeviceParameterName, 
					pd.Context, 
					pd.ClientId, 
					null));
			}

			_waitingValues = waitingValues.ToArray();
			_responseValues = new DeviceParameterValue[_waitingValues.Length];

			_client = client;
			_requestId = requestId;
			_handle = handle;
			_clientRef = clientRef;
		}

		#region Responses
		public void Response(DeviceParameterValue[] responseValues, CoDIAException ex)
		{
			// Any Response after Fire is a contract violation.
			DbC.Assert(this, !_fired, "can't fire twice!");
			foreach (DeviceParameterValue pv in responseValues)
			{
				for (int i = 0; i < _waitingValues.Length; i++)
				{
					DeviceParameterValue pd = _waitingValues[i];
					// Answered slots are null, so they are skipped. If the request names the same
					// parameter and context twice, successive response values fill those slots in
					// order. A response value matching no open slot is simply dropped.
					if (pd != null && 
						pd.DeviceParameterName == pv.DeviceParameterName &&
						pd.Context == pv.Context)
					{
						DbC.Assert(this, _responseValues[i] == null, "Already got a response for this DeviceParameter!");
						_waitingValues[i] = null;

						// A clone of the data is stored rather than the sender's object.
						if (pv.Data != null)
						{
							// The name, context and ClientId come from the waiting slot, not from
							// the response. Only the data and result come from pv.
							_responseValues[i] = new DeviceParameterValue(pd.DeviceParameterName, pd.Context, pd.ClientId, pv.Data.Clone() as BrinoLin.BasicDataTypes.CoDIAValue, pv.Result);
						}
						else
						{
							_responseValues[i] = new DeviceParameterValue(pd.DeviceParameterName, pd.Context, pd.ClientId, null, pv.Result);
						}

						break; // basically equivalent to foo.Remove(pv)
					}
				}
			}
			// Only the first failure is recorded. A later success cannot reset it.
			if (!ex.IsSuccess() && _exception.IsSuccess())
			{
				_exception = ex;
			}

			_responseCount++;

			// Example: with two transactions, the first Response calls FireProgress with 1 of 2
			// and the second calls Fire. If no transaction was added, the counts never match and
			// Fire is never reached.
			if (_responseCount == _transactionCount)
			{
				CheckBeforeFiring();
				Fire();
				_fired = true;
			}
			else
			{
				FireProgress();
			}
		}

		#region Transactions
		public void AddTransaction()
		{
			_transactionCount++;
		}
		#endregion

		#endregion

		protected abstract void Fire();
		protected abstract void FireProgress();

		/// <summary>
		/// Before firing, every waiting slot must have been cleared and every response slot filled.
		/// </summary>
		private void CheckBeforeFiring()
		{
			foreach (DeviceParameterValue waiting in _waitingValues)
			{
				DbC.Assert(this, waiting == null, "Not all DeviceParameters received a response!");
			}
			foreach (DeviceParameterValue response in _responseValues)
			{
				DbC.Assert(this, response != null, "Not all DeviceParameters received a response!");
			}
		}

		#region Properties
		protected int RequestId
		{
			get { return _requestId; }
		}

		protected int TransactionCount
		{
			get { return _transactionCount; }
		}

		protected int ResponseCount
		{
			get { return _responseCount; }
		}

		protected CoDIAException Exception
		{
			get { return _exception; }
		}

		protected DeviceParameterValue[] ResponseValues
		{
			get { return _responseValues; }
		}

		protected ConnectionHandle Handle
		{
			get { return _handle; }
		}

		protected int ClientRef
		{
			get { return _clientRef; }
		}

		public IDeviceModelCommunicationClient Client
		{
			get { return _client; }
		}
		#endregion
	}
}
