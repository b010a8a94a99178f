/*
 * Declares a method-only attribute that records an asynchronous call type and a thread mode, both
 * fixed at construction and exposed through read-only properties.
 */
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AsynchronousAttribute : Attribute
    {
        private readonly ThreadModes _ThreadMode;
        private readonly AsynchronousCallType _AsynchronousCallType;

        /// <summary>
        /// When no thread mode is given, ThreadModes.Default is stored, so the two constructors
        /// differ only in that value.
        /// </summary>
        public AsynchronousAttribute(AsynchronousCallType asynchronousCallType)
        {
            _AsynchronousCallType = asynchronousCallType;
            _ThreadMode = ThreadModes.Default;
        }

        public AsynchronousAttribute(AsynchronousCallType asynchronousCallType, ThreadModes mode)
        {
            _AsynchronousCallType = asynchronousCallType;
            _ThreadMode = mode;
        }

        public AsynchronousCallType AsynchronousCallType
        {
            get { return _AsynchronousCallType; }
        }

        public ThreadModes ThreadMode
        {
            get { return _ThreadMode; }
        }
    }
}
