/*
 * Pairs a descriptor with a reference count that starts at 1 and is changed atomically through
 * Interlocked.
 */
using System;
using System.Threading;

using PWID.Interfaces;

namespace IxmeLix5
{
    class clsTraceObject
    {
        private Int64 m_ReferenceCount;
        public readonly IQuaneVelDescriptor Descriptor;

        public clsTraceObject(IQuaneVelDescriptor desc)
        {
            m_ReferenceCount = 1;
            Descriptor = null;

            Descriptor = desc;
        }

        public void IncReferenceCount()
        {
            Interlocked.Increment(ref m_ReferenceCount);
        }

        public Int64 DecReferenceCount()
        {
            // Returns the new count, so a caller can act when it reaches zero.
            return Interlocked.Decrement(ref m_ReferenceCount);
        }

      
    }
}
