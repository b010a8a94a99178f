using System;
using System.Runtime.Serialization;

namespace BrinoLin.Infrastructure.Exceptions
{
  /// <summary>
  /// This exception indicates an error coming from application module.
  /// </summary>
  [Serializable]
  public class ApplicationModuleException : CoDIAException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationModuleException"/> class.
    /// </summary>
    public ApplicationModuleException() : base()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationModuleException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">A message that describes the error</param>
    public ApplicationModuleException(string message) : base(message)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationModuleException"/> class with a specified error message and a reference to the inner exception that is the
    /// cause
    /// of this exception.
    /// </summary>
    /// <param name="message">A message that describes the error</param>
    /// <param name="innerException">The exception that is the cause of the current exception. If the innerException
    /// parameter is not a null reference, the current exception is raised in a catch block that handles the inner
    /// exception. </param>
    public ApplicationModuleException(String message, Exception innerException) : base(message, innerException)
    {
    }
    /// <summary>
    /// Constructor for serialization. Must be implemented in derived classes if they
    /// contain additional
    /// elements as well.
    /// </summary>
    /// <param name="info">The collection to serialize</param>
    /// <param name="context">The destination for this serialization</param>
    protected ApplicationModuleException(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
    }
  }
}
