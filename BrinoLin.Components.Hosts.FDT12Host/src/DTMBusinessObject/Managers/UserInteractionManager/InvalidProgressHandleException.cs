using System;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Application.UserInteraction.ProgressInformationService
{
    /// <summary>
    /// The progress handle is not known (not opened, or already closed) or its value is above 100.
    /// </summary>
    [Serializable]
    public class InvalidProgressHandleException : BaseServicesException
    {
        private const string ExceptionMessage = "Invalid progress handle.";

        public InvalidProgressHandleException()
            : base(ExceptionMessage)
        {
        }

        public InvalidProgressHandleException(string message)
            : base(message)
        {
        }

        public InvalidProgressHandleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
