using System;
using System.Runtime.Serialization;

namespace BrinoLin.Infrastructure.Exceptions.ApplicationModule
{
  /// <summary>
  /// This exception indicates an error during a service call.
  /// </summary>
  [Serializable]
  public abstract class BaseServicesException : ApplicationModuleException
  {
    /// <summary>
    /// Default exception message.
    /// </summary>
    protected const string DefaultMessage = "An error occurred during the service call.";

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseServicesException"/> class.
    /// </summary>
    protected BaseServicesException() : base(DefaultMessage)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseServicesException"/> class with a specified
    /// error message.
    /// </summary>
    /// <param name="message">Error message.</param>
    protected BaseServicesException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseServicesException"/> class with a specified error message and a
    /// reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">Error message.</param>
    /// <param name="innerException">Specific exception.</param>
    protected BaseServicesException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseServicesException"/> class with serialized data.
    /// </summary>
    /// <param name="info">
    ///   The <see cref="System.Runtime.Serialization.SerializationInfo"/> that
    ///   holds the serialized object data about the exception being thrown.
    /// </param>
    /// <param name="context">
    ///   The <see cref="System.Runtime.Serialization.StreamingContext"/> that
    ///   contains contextual information about the source or destination.
    /// </param>
    protected BaseServicesException(
      SerializationInfo info,
      StreamingContext context) : base(info, context)
    {
    }
  }
}
