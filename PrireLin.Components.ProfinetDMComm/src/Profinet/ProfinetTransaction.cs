/*
 * Base class for Profinet device transactions. It pairs a transaction entry with a Profinet
 * request and leaves each subclass to turn a Profinet response into values. Its static helper
 * reads the addressing parameters (API, slot, subslot, index and maximum read length) from the
 * transaction's command entries or from its context, and reads a MayFail flag from the context.
 */
using System;
using System.Globalization;
using System.Linq;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Components.ProfinetDMComm.Profinet
{
    public abstract class ProfinetTransaction : DeviceTransactionBase, IProtocolTransaction<ProfinetResponse>
    {

        #region Properties

        /// <summary>
        /// Gets or sets the id of this transaction
        /// </summary>
        public int RequestId
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        protected ProfinetTransaction(TransactionEntry t, ProfinetRequest req)
            : base(t, req)
        { }

        #endregion

        #region Methods

        #region Get Transaction Params

        /// <summary>
        /// Walks the command entries in order, so if a parameter appears more than once, or in both
        /// its literal and FromContext forms, the last entry wins. Names that match no case are
        /// ignored.
        /// </summary>
        protected static void GetTransactionParams(TransactionEntry t, out uint api, out ushort slot, out ushort subslot, out ushort index, out ushort maxReadLength, out bool mayFail)
        {
            // Defaults for parameters that no command entry names: all addressing values are zero,
            // mayFail is false and the read limit is 1000.
            api = 0;
            slot = 0;
            subslot = 0;
            index = 0;
            mayFail = false;
            maxReadLength = 1000;

            for (int c = 0; c < t.Transaction.Command.Length; c++)
            {
                switch (t.Transaction.Command[c].name)
                {
                    case "api":
                        // Literal values are parsed with the invariant culture. A value outside
                        // the target type's range makes Convert throw an OverflowException.
                        api = Convert.ToUInt32(t.Transaction.Command[c].value, CultureInfo.InvariantCulture);
                        break;
                    case "apiFromContext":
                        // FromContext forms read a fixed context key and cast its value, so that
                        // key must be present and hold a value the cast accepts.
                        api = (uint)t.TransactionContext["ProfinetApi"];
                        break;
                    case "slot":
                        slot = Convert.ToUInt16(t.Transaction.Command[c].value, CultureInfo.InvariantCulture);
                        break;
                    case "slotFromContext":
                        slot = (ushort)t.TransactionContext["ProfinetSlot"];
                        break;
                    case "subslot":
                        subslot = Convert.ToUInt16(t.Transaction.Command[c].value, CultureInfo.InvariantCulture);
                        break;
                    case "subslotFromContext":
                        subslot = (ushort)t.TransactionContext["ProfinetSubslot"];
                        break;
                    case "index":
                        index = Convert.ToUInt16(t.Transaction.Command[c].value, CultureInfo.InvariantCulture);
                        break;
                    case "indexFromContext":
                        index = (ushort)t.TransactionContext["ProfinetIndex"];
                        break;
                    case "maxReadLength":
                        maxReadLength = Convert.ToUInt16(t.Transaction.Command[c].value, CultureInfo.InvariantCulture);
                        break;
                    case "maxReadLengthFromContext":
                        maxReadLength = (UInt16)t.TransactionContext["ProfinetMaxReadLength"];
                        break;
                }
            }

            // MayFail is read only when the key exists; otherwise it stays false.
            if (t.TransactionContext.Contains("MayFail"))
                mayFail = (bool)t.TransactionContext["MayFail"];
        }

        #endregion

        #region Get Response Values

        /// <summary>
        /// Each concrete transaction implements this to turn a Profinet response into the values it
        /// returns.
        /// </summary>
        public abstract CoDIAValue[] GetResponseValues(ProfinetResponse profinetResponse);

        #endregion

        #endregion

    }
}
