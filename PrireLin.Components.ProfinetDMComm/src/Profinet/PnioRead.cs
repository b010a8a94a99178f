/*
 * Reads a PROFINET record for a device model transaction and decodes the returned bytes into one
 * value per transaction parameter. The request is built from the entry's addressing data before
 * the base constructor runs. When a ProfinetReadResponse arrives, GetResponseValues walks the
 * parameters in order. Each parameter's converter reads its bytes from a running offset into the
 * response data.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PrireLin.Components.ProfinetDMComm.Profinet
{
    public sealed class PnioRead : ProfinetTransaction
    {
        public PnioRead(TransactionEntry t, UInt32 reference) : base(t, CreateRequest(t, reference))
        {
        }

        /// <summary>
        /// Static because it runs as the base constructor argument, so it can use only the entry
        /// and the reference; the read length is the size obtained from the entry, widened to uint.
        /// </summary>
        static ProfinetRequest CreateRequest(TransactionEntry t, uint reference)
        {
            uint pnioApi;
            ushort slotNum;
            ushort subslotNum;
            ushort appRelIndex;
            ushort size;
            bool fromDevice;
            GetTransactionParams(t, out pnioApi, out slotNum, out subslotNum, out appRelIndex, out size, out fromDevice);

            return new ProfinetReadRequest(reference, fromDevice, pnioApi, slotNum, subslotNum, appRelIndex, (uint) size);
        }

        /// <summary>
        /// GetResponseValues calls the corresponding PROFINET Parser's methods
        /// </summary>
        /// <returns>Response Values</returns>
        public override CoDIAValue[] GetResponseValues(ProfinetResponse profinetResponse)
        {
            // The cast uses as, so decoding relies on a read transaction always receiving a
            // ProfinetReadResponse.
            var readResponse = (profinetResponse as ProfinetReadResponse);
            CoDIAValue[] parameterValues = new CoDIAValue[CommRequest.Transaction.Parameters.Length];

            // Running byte position in the response; a first converter reporting 4 bytes puts the
            // second parameter at offset 4, so parameter order must match the record's byte
            // layout.
            int profinetResponseOffset = 0;

            for (int j = 0; j < CommRequest.Transaction.Parameters.Length; j++)
            {
                System.Type profinetType = CommRequest.Transaction.Parameters[j].deviceParameter._parameterclass.Tdatatype;
                System.Type profinetConversion = CommRequest.Transaction.Parameters[j].deviceParameter._parameterclass.Tconversionclass;
                // The converter is looked up in ConverterAllocationCache by the parameter's
                // conversion class type.
                IConvertDatatype conversionClass = ConverterAllocationCache.GetDatatypeConverter(profinetConversion);

                DbC.Assert(this, conversionClass != null, "Error creating IConvertDatatype instance.");
                // The converter must decode from the parameter's declared type, otherwise the
                // bytes would be read in the wrong format.
                DbC.Assert(this, profinetType == conversionClass.GetSourceType(), "type mismatch!");

                int convertedLength;
                // The element count tells the converter how many elements to decode, so an array
                // parameter consumes several element widths.
                int elementcount = CommRequest.Transaction.Parameters[j].deviceParameter._parameterclass.elementcount;
                parameterValues[j] = conversionClass.FromByteArray(readResponse.Data, profinetResponseOffset,
                                                              (elementcount), out convertedLength);
                // Advance by what the converter actually consumed, so the next parameter starts
                // right after this one.
                profinetResponseOffset += convertedLength;
            }
            return parameterValues;
        }
    }
}
