using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.ObtanorDMComm.Obtanor
{
    /// <summary>
    /// Base class for all Obtanor transactions.
    /// </summary>
    public abstract class ObtanorTransaction : DeviceTransactionBase, IProtocolTransaction<ObtanorResponse>
    {
        private int _requestId;

        /// <summary>
        /// Get the obtanor response values for a given obtanor response.
        /// </summary>
        /// <param name="obtanorResponse">the obtanor response data</param>
        /// <returns>the values that apply for this transaction</returns>
        public abstract CoDIAValue[] GetResponseValues(ObtanorResponse obtanorResponse);

        /// <summary>
        /// Gets or sets the identifier of the request.
        /// </summary>
        /// <value>The identifier of the request.</value>
        public int RequestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }

        protected ObtanorTransaction(TransactionEntry t, ObtanorRequest req) : base(t,req)
        {
        }

        /// <summary>
        /// Gets the transaction parameters.
        /// </summary>
        /// <param name="t">The transaction entry.</param>
        /// <param name="slot">The slot.</param>
        /// <param name="index">The index.</param>
        /// <param name="mayFail">if set to <c>true</c> [may fail].</param>
        protected static void GetTransactionParams(TransactionEntry t, out byte slot, out byte index, out bool mayFail)
        {
            slot = 0;
            index = 0;
            mayFail = false;
            // Commands are applied in order, so a later slot or index command overrides an earlier
            // one. Settings with no command keep the default of 0.
            for (int a = 0; a < t.Transaction.Command.Length; a++)
            {
                switch (t.Transaction.Command[a].name)
                {
                    case "slot":
                        // Throws if the text is not a number from 0 to 255.
                        slot = Convert.ToByte(t.Transaction.Command[a].value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "slotFromContext":
                        // The context value must be a boxed int; unboxing it straight to byte
                        // would throw. In an unchecked context the cast keeps only the low 8 bits,
                        // so 300 becomes 44.
                        slot = (byte)(int)t.TransactionContext["ObtanorSlot"];
                        break;
                    case "index":
                        index = Convert.ToByte(t.Transaction.Command[a].value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "indexFromContext":
                        index = (byte)(int)t.TransactionContext["ObtanorIndex"];
                        break;
                    case "indexWithOffsetFromContext":
                        index = Convert.ToByte(t.Transaction.Command[a].value, System.Globalization.CultureInfo.InvariantCulture);
                        // In an unchecked context the sum wraps past 255, so 250 plus 10 gives 4.
                        index += (byte)(int)(t.TransactionContext["ObtanorIndexOffset"]);
                        break;
                }
            }
            // "May fail" is read only from the context, never from the commands.
            if (t.TransactionContext.Contains("MayFail")) mayFail = (bool)t.TransactionContext["MayFail"];
        }
    }
}
