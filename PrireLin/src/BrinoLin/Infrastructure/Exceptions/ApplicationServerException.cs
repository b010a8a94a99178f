using System;
using System.Runtime.Serialization;

namespace BrinoLin.Infrastructure.Exceptions
{
  /// <summary>
  /// This exception indicates an error coming from the device application server (a failed lifetime
  /// request, a failed state change of its modules, a fatal failure of the server).
  /// </summary>
  [Serializable]
  public class ApplicationServerException : CoDIAException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationServerException"/> class.
    /// </summary>
    public ApplicationServerException() : base()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationServerException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">A message that describes the error</param>
    public ApplicationServerException(string message) : base(message)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationServerException"/> class with a specified error message and
    /// the exception (or failed result) that is the cause of this exception.
    /// </summary>
    /// <param name="message">A message that describes the error</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public ApplicationServerException(String message, Exception innerException) : base(message, innerException)
    {
    }
    /// <summary>
    /// Constructor for serialization.
    /// </summary>
    /// <param name="info">The collection to serialize</param>
    /// <param name="context">The destination for this serialization</param>
    protected ApplicationServerException(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
    }
  }
}
