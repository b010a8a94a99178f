using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
 
namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService
{
  /// <summary>
  /// Extended <see cref="BaseServicesException"/>
  /// that represents the topology management service exception.
  /// </summary>
  [System.Serializable]
  public abstract class TopologyManagementException : BaseServicesException
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    protected TopologyManagementException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    protected TopologyManagementException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected TopologyManagementException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the invalid channel exception.
  /// </summary>
  [System.Serializable]
  public class InvalidChannelException : TopologyManagementException
  {
    /// <summary>
    /// TopologyManagementException has no parameterless constructor, so every derived type has to
    /// pass a message up. This one passes "Invalid channel found." when the caller gives none.
    /// Handlers for TopologyManagementException catch this type, but handlers for
    /// FdtAdapterException do not, because the two bases are separate branches under
    /// BaseServicesException.
    /// </summary>
    private const string ExceptionMessage = "Invalid channel found.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public InvalidChannelException() : base("Invalid channel found.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public InvalidChannelException(System.Exception innerException) :
      base("Invalid channel found.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public InvalidChannelException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidChannelException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected InvalidChannelException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the invalid DTM reference exception.
  /// </summary>
  [System.Serializable]
  public class InvalidDtmReferenceException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Invalid
    /// DTM reference found." as the message. A caller-supplied message replaces it. This type and
    /// InvalidDtmInstanceException are siblings, so catching one never catches the other. A handler
    /// that must treat both alike has to catch each, or catch TopologyManagementException.
    /// </summary>
    private const string ExceptionMessage = "Invalid DTM reference found.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public InvalidDtmReferenceException(): base("Invalid DTM reference found.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDtmReferenceException(System.Exception innerException) :
      base("Invalid DTM reference found.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public InvalidDtmReferenceException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDtmReferenceException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected InvalidDtmReferenceException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents an unexpected FDT error exception.
  /// </summary>
  [System.Serializable]
  public class UnexpectedFdtErrorException : TopologyManagementException
  {
    /// <summary>
    /// Use the inner-exception overloads when wrapping a failure from an FDT call, so the original
    /// exception and its stack trace stay reachable through InnerException. The parameterless
    /// constructor and the one taking only an inner exception both pass "Unexpected error occurred
    /// during FDT call." as the message, and a caller-supplied message replaces it.
    /// </summary>
    private const string ExceptionMessage = "Unexpected error occurred during FDT call.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public UnexpectedFdtErrorException(): base("Unexpected error occurred during FDT call.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public UnexpectedFdtErrorException(System.Exception innerException) :
      base("Unexpected error occurred during FDT call.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public UnexpectedFdtErrorException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public UnexpectedFdtErrorException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected UnexpectedFdtErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the unknown DTM type exception.
  /// </summary>
  [System.Serializable]
  public class UnknownDtmTypeException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Unknown
    /// DTM type found." as the message, and a caller-supplied message replaces it. The
    /// serialization constructor is protected, so only the runtime's deserialization and derived
    /// types can reach it. Any new subclass needs its own constructor with the same signature to
    /// stay deserializable.
    /// </summary>
    private const string ExceptionMessage = "Unknown DTM type found.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public UnknownDtmTypeException(): base("Unknown DTM type found.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public UnknownDtmTypeException(System.Exception innerException) :
      base("Unknown DTM type found.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public UnknownDtmTypeException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public UnknownDtmTypeException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected UnknownDtmTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the XML validation error exception.
  /// </summary>
  [System.Serializable]
  public class XmlValidationErrorException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass
    /// "Validation of Xml document failed." as the message. When the validator's own error is
    /// available, pass it as the inner exception so the failing detail is kept. A plain message
    /// string carries no structured information beyond its text.
    /// </summary>
    private const string ExceptionMessage = "Validation of Xml document failed.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public XmlValidationErrorException(): base("Validation of Xml document failed.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public XmlValidationErrorException(System.Exception innerException) :
      base("Validation of Xml document failed.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public XmlValidationErrorException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public XmlValidationErrorException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected XmlValidationErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the invalid DTM instance exception.
  /// </summary>
  [System.Serializable]
  public class InvalidDtmInstanceException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Invalid
    /// DTM instance found." as the message, and a caller-supplied message replaces it. Neither this
    /// type nor InvalidDtmReferenceException derives from the other. Catch clauses for the two can
    /// therefore appear in either order without one hiding the other.
    /// </summary>
    private const string ExceptionMessage = "Invalid DTM instance found.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public InvalidDtmInstanceException(): base("Invalid DTM instance found.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDtmInstanceException(System.Exception innerException) :
      base("Invalid DTM instance found.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public InvalidDtmInstanceException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDtmInstanceException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected InvalidDtmInstanceException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the cannot set parameters exception.
  /// </summary>
  [System.Serializable]
  public class CannotSetParametersException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Cannot
    /// set parameters." as the message. This type belongs to the topology branch and is unrelated
    /// to InvalidParameterException in the FDT adapter branch. A handler for one will not catch the
    /// other, even though both concern parameters.
    /// </summary>
    private const string ExceptionMessage = "Cannot set parameters.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CannotSetParametersException(): base("Cannot set parameters.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public CannotSetParametersException(System.Exception innerException) :
      base("Cannot set parameters.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public CannotSetParametersException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public CannotSetParametersException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected CannotSetParametersException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the cannot allocate DTM instance exception.
  /// </summary>
  [System.Serializable]
  public class CannotAllocateDtmInstanceException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Cannot
    /// allocate DTM instance." as the message, and a caller-supplied message replaces it. This type
    /// is separate from CannotReleaseDtmInstanceException. Code that must react to both allocation
    /// and release failures has to catch each, or catch TopologyManagementException.
    /// </summary>
    private const string ExceptionMessage = "Cannot allocate DTM instance.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CannotAllocateDtmInstanceException(): base("Cannot allocate DTM instance.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public CannotAllocateDtmInstanceException(System.Exception innerException) :
      base("Cannot allocate DTM instance.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public CannotAllocateDtmInstanceException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public CannotAllocateDtmInstanceException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected CannotAllocateDtmInstanceException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
 
  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the cannot release DTM instance exception.
  /// </summary>
  [System.Serializable]
  public class CannotReleaseDtmInstanceException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Cannot
    /// release DTM instance." as the message. The Serializable attribute must stay on every class
    /// in this hierarchy, because a derived type without it cannot be serialized even when its base
    /// can.
    /// </summary>
    private const string ExceptionMessage = "Cannot release DTM instance.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CannotReleaseDtmInstanceException(): base("Cannot release DTM instance.")
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public CannotReleaseDtmInstanceException(System.Exception innerException) :
      base("Cannot release DTM instance.", innerException)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public CannotReleaseDtmInstanceException(string message) : base(message)
    {
    }
 
    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public CannotReleaseDtmInstanceException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }
 
    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected CannotReleaseDtmInstanceException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }

  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the Dtm instance doesn't support specified
  /// function for direct call exception.
  /// </summary>
  [System.Serializable]
  public class FunctionIsNotSupportedException : TopologyManagementException
  {
    /// <summary>
    /// This type covers a DTM instance that rejects one specific function.
    /// DirectCallNotSupportedException covers an instance that rejects direct calls altogether. The
    /// two are siblings under TopologyManagementException, so neither catches the other. The
    /// parameterless constructor and the one taking only an inner exception both pass "The Dtm
    /// instance doesn't support specified function for direct call." as the message.
    /// </summary>
    private const string ExceptionMessage = "The Dtm instance doesn't support specified function for direct call.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public FunctionIsNotSupportedException() : base(
      "The Dtm instance doesn't support specified function for direct call.")
    {
    }

    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public FunctionIsNotSupportedException(System.Exception innerException) :
      base("The Dtm instance doesn't support specified function for direct call.",
        innerException)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public FunctionIsNotSupportedException(string message) : base(message)
    {
    }

    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public FunctionIsNotSupportedException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }

    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected FunctionIsNotSupportedException(SerializationInfo info,
      StreamingContext context) : base(info, context)
    {
    }
  }

  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the Dtm instance doesn't support direct calls exception.
  /// </summary>
  [System.Serializable]
  public class DirectCallNotSupportedException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "The Dtm
    /// instance doesn't support direct calls." as the message, and a caller-supplied message
    /// replaces it. Because this type and FunctionIsNotSupportedException share only
    /// TopologyManagementException as a base, catching one leaves the other to propagate.
    /// </summary>
    private const string ExceptionMessage = "The Dtm instance doesn't support direct calls.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DirectCallNotSupportedException() : base(
      "The Dtm instance doesn't support direct calls.")
    {
    }

    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public DirectCallNotSupportedException(System.Exception innerException) :
      base("The Dtm instance doesn't support direct calls.",
        innerException)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public DirectCallNotSupportedException(string message) : base(message)
    {
    }

    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public DirectCallNotSupportedException(string message, System.Exception innerException) :
      base(message, innerException)
    {
    }

    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected DirectCallNotSupportedException(SerializationInfo info,
      StreamingContext context) : base(info, context)
    {
    }
  }

  /// <summary>
  /// Extended <see cref="TopologyManagementException"/>
  /// that represents the invalid function parameters exception.
  /// </summary>
  [System.Serializable]
  public class InvalidDirectCallParametersException : TopologyManagementException
  {
    /// <summary>
    /// The parameterless constructor and the one taking only an inner exception both pass "Invalid
    /// function parameters." as the message. This type is distinct from InvalidParameterException
    /// in the FDT adapter branch and from CannotSetParametersException in this branch. Each needs
    /// its own catch unless the handler targets a common base.
    /// </summary>
    private const string ExceptionMessage = "Invalid function parameters.";

    /// <summary>
    /// Default constructor.
    /// </summary>
    public InvalidDirectCallParametersException(): base("Invalid function parameters.")
    {
    }

    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDirectCallParametersException(System.Exception innerException) :
      base("Invalid function parameters.", innerException)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public InvalidDirectCallParametersException(string message) : base(message)
    {
    }

    /// <summary>
    /// Constructor with inner exception.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidDirectCallParametersException(string message,
      System.Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Special serialization constructor.
    /// </summary>
    /// <param name="info">An object that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that specify the source and destination of a given serialized stream, and provide an additional user-defined context.</param>
    protected InvalidDirectCallParametersException(SerializationInfo info,
      StreamingContext context) : base(info, context)
    {
    }
  }
}
