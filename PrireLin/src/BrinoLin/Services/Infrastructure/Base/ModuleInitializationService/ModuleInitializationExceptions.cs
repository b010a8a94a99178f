using System;
using System.Runtime.Serialization;

namespace BrinoLin.Services.Infrastructure.Base.ModuleInitializationService
{
  /// <summary>
  /// Base exception thrown when the module could not be initialized.
  /// </summary>
  [Serializable]
  public abstract class ModuleInitializationException : BrinoLin.Infrastructure.Exceptions.ApplicationModule.BaseServicesException
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    protected ModuleInitializationException(string message) : base(message) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    protected ModuleInitializationException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Constructor used for serialization.
    /// </summary>
    /// <param name="info">Serialized object data about the exception being thrown.</param>
    /// <param name="context">Contextual information about the source or destination.</param>
    protected ModuleInitializationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }

  /// <summary>
  /// This exception is thrown if the specified module cannot be initialized.
  /// </summary>
  [Serializable]
  public class CannotInitializeModuleException : ModuleInitializationException
  {
    /// <summary>
    /// Exception message.
    /// </summary>
    private const string ExceptionMessage = "The specified module cannot be initialized.";

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotInitializeModuleException() : base(ExceptionMessage) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotInitializeModuleException(Exception innerException) : base(ExceptionMessage, innerException) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotInitializeModuleException(string message) : base(message) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotInitializeModuleException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Constructor used for serialization.
    /// </summary>
    /// <param name="info">Serialized object data about the exception being thrown.</param>
    /// <param name="context">Contextual information about the source or destination.</param>
    protected CannotInitializeModuleException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }

  /// <summary>
  /// This exception is thrown if the specified module cannot be activated.
  /// </summary>
  [Serializable]
  public class CannotActivateModuleException : ModuleInitializationException
  {
    /// <summary>
    /// Exception message.
    /// </summary>
    private const string ExceptionMessage = "The specified module cannot be activated.";

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotActivateModuleException() : base(ExceptionMessage) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotActivateModuleException(Exception innerException) : base(ExceptionMessage, innerException) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotActivateModuleException(string message) : base(message) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotActivateModuleException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Constructor used for serialization.
    /// </summary>
    /// <param name="info">Serialized object data about the exception being thrown.</param>
    /// <param name="context">Contextual information about the source or destination.</param>
    protected CannotActivateModuleException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }

  /// <summary>
  /// This exception is thrown if the specified module cannot be deactivated.
  /// </summary>
  [Serializable]
  public class CannotDeactivateModuleException : ModuleInitializationException
  {
    /// <summary>
    /// Exception message.
    /// </summary>
    private const string ExceptionMessage = "The specified module cannot be deactivated.";

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotDeactivateModuleException() : base(ExceptionMessage) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotDeactivateModuleException(Exception innerException) : base(ExceptionMessage, innerException) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotDeactivateModuleException(string message) : base(message) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotDeactivateModuleException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Constructor used for serialization.
    /// </summary>
    /// <param name="info">Serialized object data about the exception being thrown.</param>
    /// <param name="context">Contextual information about the source or destination.</param>
    protected CannotDeactivateModuleException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }

  /// <summary>
  /// This exception is thrown if the specified module cannot be stopped.
  /// </summary>
  [Serializable]
  public class CannotStopModuleException : ModuleInitializationException
  {
    /// <summary>
    /// Exception message.
    /// </summary>
    private const string ExceptionMessage = "The specified module cannot be stopped.";

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotStopModuleException() : base(ExceptionMessage) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotStopModuleException(Exception innerException) : base(ExceptionMessage, innerException) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotStopModuleException(string message) : base(message) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CannotStopModuleException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Constructor used for serialization.
    /// </summary>
    /// <param name="info">Serialized object data about the exception being thrown.</param>
    /// <param name="context">Contextual information about the source or destination.</param>
    protected CannotStopModuleException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}
