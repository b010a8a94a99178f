using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using ReadDeviceParametersResponse = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse;
using GetConnectionStateResponse = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.GetConnectionStateResponse;

namespace PrireLin.Frameworks.Communication.Profinet
{
    /// <summary>
    /// Scans the PA segments (FAP slots) of a PROFINET-to-PA gateway: Sequence_ScanFap reads the live list of
    /// one segment, Sequence_ScanDevice reads the identification (I&amp;M0/I&amp;M1) the gateway holds for one
    /// PA device. Both read through the gateway's device model communication ("Area" FAP records).
    /// </summary>
    public class PAScanningSupport
    {
        #region Scan results and errors

        /// <summary>
        /// A PA device found on a segment: channel (segment, zero based), bus address and ident number,
        /// with what a device scan adds (null where unknown).
        /// </summary>
        public class ScanResultBase
        {
            public uint Channel { get; private set; }
            public ushort Address { get; private set; }
            public ushort Ident { get; private set; }

            public string Tag { get; set; }
            public string DeviceIdOrOrderId { get; set; }
            public ushort? ManufacturerId { get; set; }

            public ScanResultBase(uint channel, ushort address, ushort ident)
            {
                Channel = channel;
                Address = address;
                Ident = ident;
            }
        }

        /// <summary>
        /// A device that answers but has no I&amp;M data.
        /// </summary>
        public class ScanResultPa : ScanResultBase
        {
            public ScanResultPa(uint channel, ushort address, ushort ident) : base(channel, address, ident) { }
        }

        /// <summary>
        /// A device with I&amp;M0 (and possibly I&amp;M1) data.
        /// </summary>
        public class ScanResultIam : ScanResultBase
        {
            public string SerialNumber { get; set; }
            public string HardwareRevision { get; set; }
            public string SoftwareRevision { get; set; }
            public ushort RevisionCounter { get; set; }
            public ushort ProfileId { get; set; }
            public ushort ProfileSpecificType { get; set; }
            public string ImVersion { get; set; }
            public ushort ImSupported { get; set; }

            public ScanResultIam(uint channel, ushort address, ushort ident) : base(channel, address, ident) { }
        }

        /// <summary>The device or gateway answered with an error.</summary>
        public class CommunicationErrorException : CoDIAException
        {
            public CommunicationErrorException(Exception innerException) : base("PA scan: communication error", innerException) { }
        }

        /// <summary>The answer could not be read.</summary>
        public class InvalidDataException : CoDIAException
        {
            public InvalidDataException() : base("PA scan: invalid data") { }
        }

        /// <summary>The connection to the gateway is lost; a channel scan stops.</summary>
        public class NoConnectionException : CoDIAException
        {
            public NoConnectionException(Exception innerException) : base("PA scan: no connection", innerException) { }
        }

        #endregion

        /// <summary>Index of the gateway's cached identification record of a PA device: 0x2200 + address.</summary>
        private const ushort DeviceIdentDataIndexBase = 0x2200;

        /// <summary>Size of the cached identification record up to and including I&amp;M1.</summary>
        private const int DeviceIdentDataMinSize = 4 + 8 + 40 + 2 + 54 + 2 + 54;

        private class ScanState
        {
            public CoDIAException Error;
        }

        #region Sequence_ScanFap

        /// <summary>
        /// Reads the live list of one PA segment. Result: one List&lt;ScanResultBase&gt; of the devices present.
        /// </summary>
        public void Sequence_ScanFap(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ConnectionHandle pnioHandle, uint slot, uint channel)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_ScanFap_Proxy;
            CoRoutine.ExecuteSequence(context, pnioComm, pnioHandle, slot, channel);
        }

        [SequenceImplementationFound]
        private void Sequence_ScanFap_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_ScanFap_Impl(context, (IDeviceModelCommunicationServer)p[0], (ConnectionHandle)p[1], (uint)p[2], (uint)p[3]);
        }

        private void Sequence_ScanFap_Impl(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ConnectionHandle pnioHandle, uint slot, uint channel)
        {
            PrireLin.DataTypes.ContextDictionary parameterContext = new PrireLin.DataTypes.ContextDictionary();
            parameterContext.Add("Area", "FAP");
            parameterContext.Add("ProfinetSlot", (ushort)slot);
            parameterContext.Add("MayFail", true);
            DeviceParameterDescription[] parameters = { new DeviceParameterDescription("LiveList", parameterContext, 0) };

            RunRead(context, pnioComm, pnioHandle, parameters, delegate(byte[] data)
            {
                List<ScanResultBase> found = ParseLiveList(data, channel);
                if (found == null)
                    return null;
                return new object[] { found };
            });
        }

        /// <summary>
        /// Live list record: 4 header bytes, then one little-endian 32 bit entry per bus address, ident number
        /// in the low word, state in the high word (a device is present when one of the bits 0x183 is set).
        /// </summary>
        private static List<ScanResultBase> ParseLiveList(byte[] data, uint channel)
        {
            if (data == null || data.Length < 4 || data.Length % 4 != 0)
                return null;
            List<ScanResultBase> found = new List<ScanResultBase>();
            EndianBinaryReader reader = new EndianBinaryReader(new MemoryStream(data), Endianness.LittleEndian);
            reader.ReadBytes(4);
            ushort address = 0;
            while (reader.BytesLeft >= 4)
            {
                uint entry = reader.ReadUInt32();
                ushort ident = (ushort)(entry & 0xFFFF);
                uint status = (entry >> 16) & 0xFFFF;
                if ((status & 0x183) != 0)
                    found.Add(new ScanResultPa(channel, address, ident));
                address++;
            }
            return found;
        }

        #endregion

        #region Sequence_ScanDevice

        /// <summary>
        /// Reads the identification of one found device. Result: one ScanResultBase (ScanResultIam when the
        /// device has I&amp;M0, else ScanResultPa). A lost connection gives NoConnectionException.
        /// </summary>
        public void Sequence_ScanDevice(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ITransactionManagementServer obtanorComm, ConnectionHandle pnioHandle, string channelIdentifier, ScanResultBase device)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_ScanDevice_Proxy;
            CoRoutine.ExecuteSequence(context, pnioComm, obtanorComm, pnioHandle, channelIdentifier, device);
        }

        [SequenceImplementationFound]
        private void Sequence_ScanDevice_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_ScanDevice_Impl(context, (IDeviceModelCommunicationServer)p[0], (ConnectionHandle)p[2], (ScanResultBase)p[4]);
        }

        private void Sequence_ScanDevice_Impl(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ConnectionHandle pnioHandle, ScanResultBase device)
        {
            PrireLin.DataTypes.ContextDictionary parameterContext = new PrireLin.DataTypes.ContextDictionary();
            parameterContext.Add("MayFail", true);
            parameterContext.Add("Area", "FAP");
            parameterContext.Add("ProfinetSlot", (ushort)(device.Channel + 1));
            parameterContext.Add("ProfinetIndex", (ushort)(DeviceIdentDataIndexBase + device.Address));
            DeviceParameterDescription[] parameters = { new DeviceParameterDescription("DeviceIdentData", parameterContext, 0) };

            RunRead(context, pnioComm, pnioHandle, parameters, delegate(byte[] data)
            {
                ScanResultBase result = ParseDeviceIdentData(data, device);
                if (result == null)
                    return null;
                return new object[] { result };
            });
        }

        /// <summary>
        /// Cached identification record: version 1, reserved, profile specific type 1 (4 bytes), channel,
        /// address, state, source, physical block slot and index (8 bytes), ten ident numbers with two reserved
        /// bytes each (40 bytes), then blocks of (block id, length) headers: 0 = I&amp;M0, 1 = I&amp;M1 (54 bytes each).
        /// </summary>
        private static ScanResultBase ParseDeviceIdentData(byte[] data, ScanResultBase device)
        {
            if (data == null || data.Length < DeviceIdentDataMinSize)
                return null;
            EndianBinaryReader reader = new EndianBinaryReader(new MemoryStream(data), Endianness.Big);
            byte version = reader.ReadByte();
            reader.ReadByte();
            ushort profileSpecificType = reader.ReadUInt16();
            if (version != 1 || profileSpecificType != 1)
                return null;
            reader.ReadBytes(8 + 40);

            ObtanorIamSupport.IM0 im0 = null;
            ObtanorIamSupport.IM1 im1 = null;
            if (reader.ReadByte() == 0 && reader.ReadByte() == ObtanorIamSupport.IM0.MinSize)
                im0 = new ObtanorIamSupport.IM0(reader, false);
            else
                reader.BaseStream.Position = 4 + 8 + 40 + 2 + 54;
            if (reader.ReadByte() == 1 && reader.ReadByte() == ObtanorIamSupport.IM1.MinSize)
                im1 = new ObtanorIamSupport.IM1(reader, false);

            if (im0 == null || !im0.IsSupported)
                return new ScanResultPa(device.Channel, device.Address, device.Ident);

            ScanResultIam iam = new ScanResultIam(device.Channel, device.Address, device.Ident);
            iam.ManufacturerId = im0.ManufacturerId;
            iam.DeviceIdOrOrderId = im0.OrderId;
            iam.SerialNumber = im0.SerialNumber;
            iam.HardwareRevision = im0.HardwareRevision.ToString(System.Globalization.CultureInfo.InvariantCulture);
            iam.SoftwareRevision = im0.SoftwareRevision;
            iam.RevisionCounter = im0.RevisionCounter;
            iam.ProfileId = im0.ProfileId;
            iam.ProfileSpecificType = im0.ProfileSpecificType;
            iam.ImVersion = im0.ImVersion;
            iam.ImSupported = im0.ImSupported;
            if (im1 != null && im1.IsSupported)
                iam.Tag = im1.TagFunction;
            return iam;
        }

        #endregion

        #region Common read step

        /// <summary>
        /// Reads one byte array parameter and turns it into the sequence result through evaluate (null means
        /// invalid data). A failed read asks for the connection state: a lost connection gives
        /// NoConnectionException, any other failure CommunicationErrorException.
        /// Positions: 0 start, 1 read answered, 2 connection state answered.
        /// </summary>
        private static void RunRead(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ConnectionHandle pnioHandle, DeviceParameterDescription[] parameters, Func<byte[], object[]> evaluate)
        {
            int position = context.ExecutionPosition;
            if (position < 0)
                throw new ExecutionNotStartedException();
            if (position > 2)
                throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

            ScanState state = position == 0 ? new ScanState() : (ScanState)context.PopObject();

            if (position == 0)
            {
                pnioComm.ReadDeviceParametersRequest(context.RequestIdentifier, pnioHandle, 0, parameters);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(state);
                    return;
                }
                context.BreakAfterYield = true;
                position = 1;
            }

            if (position == 1)
            {
                ReadDeviceParametersResponse response = context.GetResult<ReadDeviceParametersResponse>();
                CoDIAException error = response.ResponseCode;
                if (response.IsSuccessful() && response.DeviceParameters != null && response.DeviceParameters.Length > 0)
                {
                    DeviceParameterValue value = response.DeviceParameters[0];
                    if (value.Result == null || value.Result == CoDIAException.Success)
                    {
                        ByteArrayValue bytes = value.Data as ByteArrayValue;
                        object[] result = bytes == null ? null : evaluate(bytes.Value);
                        if (result == null)
                            context.SetSequenceResult(new InvalidDataException());
                        else
                            context.SetSequenceResult(CoDIAException.Success, result);
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                    error = value.Result;
                }

                state.Error = error;
                pnioComm.GetConnectionStateRequest(context.RequestIdentifier, pnioHandle);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(state);
                    return;
                }
                context.BreakAfterYield = true;
            }

            GetConnectionStateResponse connectionState = context.GetResult<GetConnectionStateResponse>();
            if (!connectionState.IsSuccessful() || connectionState.State == EGetConnectionState.NotConnected)
                context.SetSequenceResult(new NoConnectionException(state.Error));
            else
                context.SetSequenceResult(new CommunicationErrorException(state.Error));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion
    }
}
