using System;
using System.Runtime.Serialization;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    /// <summary>
    /// The parameters given with a request do not describe what the request needs (for a context
    /// change: old and new parameters that do not match).
    /// </summary>
    [Serializable]
    public class NoParametersGivenException : DeviceModelCommunicationException
    {
        public NoParametersGivenException(String msg)
            : base(msg)
        { }

        protected NoParametersGivenException(SerializationInfo si, StreamingContext sc)
            : base(si, sc)
        { }
    }
}
