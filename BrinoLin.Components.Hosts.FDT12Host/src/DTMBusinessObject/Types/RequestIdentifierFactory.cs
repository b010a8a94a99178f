/*
 * Hands out request identifiers that count up from 1 on each Create call.
 */
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    public sealed class RequestIdentifierFactory
    {
        static object _SyncRoot = new object();

        int _iRequestId = 0;

        public int Create()
        {
            // The lock object is static, so calls on all instances are serialized, although each
            // instance keeps its own counter.
            lock (_SyncRoot)
            {
                // At int.MaxValue, the next call logs a warning and returns 0, and the call after
                // that returns 1.
                if (_iRequestId < int.MaxValue)
                {
                    ++_iRequestId;
                }
                else
                {
                    _iRequestId = 0;
                    Log.Warn( this, "Request identifier counter is overflowed. Reset to zero.");
                }

                return _iRequestId;
            }
        }
    }
}
