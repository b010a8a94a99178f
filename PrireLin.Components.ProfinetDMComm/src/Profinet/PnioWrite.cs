/*
 * Builds a PROFINET record write for a device model transaction that carries exactly one parameter
 * value. Addressing comes from the entry in the same way as for a read. The payload is that single
 * value, serialized by the parameter's converter. A write produces no response values to decode.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PrireLin.Components.ProfinetDMComm.Profinet
{
    public sealed class PnioWrite : ProfinetTransaction
    {
        public PnioWrite(TransactionEntry t, UInt32 reference) : base(t, CreateRequest(t, reference))
        {
        }

        private static ProfinetRequest CreateRequest(TransactionEntry t, uint reference)
        {
            uint pnioApi;
            ushort slotNum;
            ushort subslotNum;
            ushort appRelIndex;
            ushort size;
            bool fromDevice;
            GetTransactionParams(t, out pnioApi, out slotNum, out subslotNum, out appRelIndex, out size, out fromDevice);

            // Only a WriteTransactionEntry carries the values to send, and the cast on the next
            // line depends on this check.
            DbC.Assert(typeof(PnioWrite), t is WriteTransactionEntry, "wrong TransactionEntry type");
            WriteTransactionEntry wte = (WriteTransactionEntry)t;

            DeviceParameterValue[] values = wte.ParameterValue;
            // The value array and the parameter list must each hold exactly one item, because only
            // values[0] and Parameters[0] are turned into the buffer.
            DbC.Assert(typeof(PnioWrite), values.Length == 1,
                    "Write only supports one value!");
            DbC.Assert(typeof(PnioWrite), t.Transaction.Parameters.Length == 1,
                "Write only supports one value!");

            System.Type profinetConversion = t.Transaction.Parameters[0].deviceParameter._parameterclass.Tconversionclass;
            IConvertDatatype conversionClass = ConverterAllocationCache.GetDatatypeConverter(profinetConversion);
            // Without a converter the value cannot be serialized, so creation stops here instead
            // of sending an empty record.
            DbC.Assert(typeof(PnioWrite), conversionClass != null, "Error creating conversion class instance.");

            // The whole record body is this one converted value, in the format defined by the
            // parameter's conversion class.
            Byte[] parameterBuffer = conversionClass.ToByteArray(values[0].Data);

            return new ProfinetWriteRequest(reference, fromDevice, pnioApi, slotNum, subslotNum, appRelIndex, parameterBuffer);
        }

        public override CoDIAValue[] GetResponseValues(ProfinetResponse profinetResponse)
        {
            // A write returns no data to decode, so any call here is treated as a contract
            // violation.
            DbC.Fail(this, "No response values for PnioWrite");
            return null;
        }
    }
}
