/*
 * Method-only attribute that records a thread mode, fixed at construction and read through
 * ThreadMode.
 */
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SynchronousAttribute : Attribute
    {
        private readonly ThreadModes _ThreadMode;

        /// <summary>
        /// Without an argument the thread mode falls back to ThreadModes.Default.
        /// </summary>
        public SynchronousAttribute()
        {
            _ThreadMode = ThreadModes.Default;
        }

        public SynchronousAttribute(ThreadModes mode)
        {
            _ThreadMode = mode;
        }

        public ThreadModes ThreadMode
        {
            get { return _ThreadMode; }
        }
    }
}
