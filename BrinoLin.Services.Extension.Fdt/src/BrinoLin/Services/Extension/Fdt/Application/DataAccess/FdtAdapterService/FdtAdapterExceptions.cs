using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
 
namespace BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService
{
  /// <summary>
  /// Extended <see cref="BaseServicesException"/>
  /// that represents the base service exception in view of service FDT adapter.
  /// </summary>
  [System.Serializable]
  public abstract class FdtAdapterException : BaseServicesException
  {
    /// <summary>
    /// Constructor with default message.
    /// </summary>
    protected FdtAdapterException() : base("An error occurred during the service call.")
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message"> The exception message.</param>
    protected FdtAdapterException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    protected FdtAdapterException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected FdtAdapterException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="FdtAdapterException"/>
  /// that represents the invalid parameter exception.
  /// </summary>
  [System.Serializable]
  public class InvalidParameterException : FdtAdapterException
  {
    /// <summary>
    /// Handlers that catch FdtAdapterException also get this type. It does not derive from
    /// TopologyManagementException, so a handler written only for that branch will not see it. The
    /// parameterless constructor and the one taking only an inner exception both pass "Invalid
    /// parameter." as the message. The string overloads replace that text entirely instead of
    /// adding to it.
    /// </summary>
    private const string ExceptionMessage = "Invalid parameter.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public InvalidParameterException(): base("Invalid parameter.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public InvalidParameterException(System.Exception innerException) :
      base("Invalid parameter.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public InvalidParameterException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidParameterException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected InvalidParameterException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }

  /// <summary>
  /// Extended <see cref="FdtAdapterException"/>
  /// that represents the invalid document exception.
  /// </summary>
  [System.Serializable]
  public class InvalidDocumentException : FdtAdapterException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Invalid
    /// document." as the message. The Serializable attribute and the protected serialization
    /// constructor let the exception be rebuilt after crossing a serialization boundary. A derived
    /// type that adds state has to read it back in that constructor and write it in GetObjectData,
    /// or the state is lost.
    /// </summary>
    private const string ExceptionMessage = "Invalid document.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public InvalidDocumentException(): base("Invalid document.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDocumentException(System.Exception innerException) :
      base("Invalid document.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public InvalidDocumentException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDocumentException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected InvalidDocumentException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
