using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
    /// <summary>
    /// Base class of the errors reported by a device model communication server (e.g. a transaction
    /// result that could not be converted).
    /// </summary>
    [Serializable]
    public abstract class DeviceModelCommunicationException : BaseServicesException
    {
        protected DeviceModelCommunicationException()
        {
        }

        protected DeviceModelCommunicationException(string message)
            : base(message)
        {
        }

        protected DeviceModelCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DeviceModelCommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
