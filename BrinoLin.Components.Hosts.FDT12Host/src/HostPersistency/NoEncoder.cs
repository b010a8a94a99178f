/*
 * Decoder for data stored without encoding: Decode returns the stored array as it is, reports
 * version 0 and format 0, and always succeeds.
 */
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
    internal class NoEncoder : IHostPersistencyEncoder
    {
        private readonly byte[] _Data;

        public NoEncoder(byte[] data)
        {
            _Data = data;
        }

        public bool Decode(out byte[] data, out Int32 encodingVersion, out System.Int32 encodingFormat)
        {
            data = _Data;
            encodingVersion = 0;
            encodingFormat = 0;
            return true;
        }
    }
}
