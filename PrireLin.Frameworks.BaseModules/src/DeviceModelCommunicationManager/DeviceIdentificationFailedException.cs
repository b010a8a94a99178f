/*
 * Defines the CoDIAException subtype raised when a device has invalid identification, with the
 * usual constructors and serialization support.
 */
using System;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
    /// <summary>
    /// Thrown, if device has invalid identification.
    /// </summary>
    [Serializable]
    public class DeviceIdentificationFailedException : CoDIAException
    {
        public DeviceIdentificationFailedException() : base()
        { }

        public DeviceIdentificationFailedException(String msg)
            : base(msg)
        { }

        /// <summary>
        /// Uses the fixed message "Device identification failed" and wraps the given cause.
        /// </summary>
        public DeviceIdentificationFailedException(Exception inner)
            : base("Device identification failed", inner)
        { }

        public DeviceIdentificationFailedException(String msg, Exception inner)
            : base(msg, inner)
        { }

        // Needed for serialization
        protected DeviceIdentificationFailedException(
          System.Runtime.Serialization.SerializationInfo si,
          System.Runtime.Serialization.StreamingContext sc)
            : base(si, sc)
        { }
    }
}
