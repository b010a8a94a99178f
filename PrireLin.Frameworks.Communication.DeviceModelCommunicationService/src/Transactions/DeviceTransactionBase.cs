/*
 * Pairs a TransactionEntry with a TransactionRequestBase so both travel together, and offers a
 * static helper that turns an array of such pairs into an array of cloned requests. The
 * parameterless constructor leaves both parts null until Initialize is called, while the other
 * constructor delegates to Initialize.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{
	public class DeviceTransactionBase
	{
		#region variables

		private TransactionEntry _commRequest;

		private TransactionRequestBase _transactionRequest;

		#endregion

		#region properties

		public TransactionEntry CommRequest
		{
			get { return _commRequest; }
		}

		public TransactionRequestBase TransactionRequest
		{
			get { return _transactionRequest; }
		}

		#endregion

		#region constructors

		public DeviceTransactionBase()
		{
		}

		public DeviceTransactionBase(TransactionEntry commRequest, TransactionRequestBase transactionRequest)
		{
			Initialize(commRequest, transactionRequest);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Overwrites both fields on every call, so an instance can be reinitialized; null
		/// arguments are stored as given.
		/// </summary>
		public void Initialize(TransactionEntry commRequest, TransactionRequestBase transactionRequest)
		{
			_commRequest = commRequest;
			_transactionRequest = transactionRequest;
		}

        public static TransactionRequestBase[] GetTransactionRequests(DeviceTransactionBase[] deviceTransactions)
        {
            int transactionLength = deviceTransactions.Length;

            TransactionRequestBase[] transactionRequests = new TransactionRequestBase[transactionLength];

            for (int i = 0; i < transactionLength; i++)
            { //1 Fehlerfall ausschließen
                // Each element's request is checked before Clone is called on it.
                DbC.Assert(typeof(DeviceTransactionBase),
                           deviceTransactions[i].TransactionRequest != null,
                            "GetTransactionRequests: at least one TransactionRequest is null",
                            null);
                // The output keeps the input's order and length, so three transactions give three
                // cloned requests at indices 0 to 2; the "as" cast leaves null in any slot whose
                // clone is not a TransactionRequestBase.
                transactionRequests[i] = deviceTransactions[i].TransactionRequest.Clone() as TransactionRequestBase;
            }

            return transactionRequests;
        }

		#endregion

		#region Base methods

		override public string ToString()
		{
			// Unset parts print as "null" instead of calling ToString on them.
			return "DeviceTransactionBase("
				+ "CommRequest: " + (_commRequest != null ? _commRequest.ToString() : "null")
				+ "; TransactionRequest: " + (_transactionRequest != null ? _transactionRequest.ToString() : "null")
				+ ")";
		}

		#endregion
	}



}
