using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
  /// <summary>
  /// Implements the methods required from a statemachine contribution client.
  /// </summary>
  public interface IPortConnectClient
  {
    /// <summary>
    /// called as a response
    /// </summary>
    void PortInitializeResponse(int RequestId, CoDIAException Response);

    /// <summary>
    /// called as a response
    /// </summary>
    void PortActivateResponse(int RequestId, CoDIAException Response);

    /// <summary>
    /// called as a response
    /// </summary>
    void PortDeactivateResponse(int RequestId, CoDIAException Response);

    /// <summary>
    /// called as a request
    /// </summary>
    event StateChangeRequestDelegate PortActivateRequest;

    /// <summary>
    /// called as a request
    /// </summary>
    event StateChangeRequestDelegate PortDeactivateRequest;
  }
  
  /// <summary>
  /// Implements the functionality needed by a derived class
  /// to get connected to the internals of this class.
  /// The methods and properties are not intended for usage
  /// by external entities.
  /// </summary>
  public interface IPortConnectContribution : IPortConnectClient
  {
    /// <summary>
    ///   The Sequence_PortActivateContribute method is executed after
    ///   the derived class has performed all it's internal actions
    ///   for a port activate in its own PortActivate method and no more internal actions
    ///   are needed. Any code in the method execution will not finish
    ///   before the sequence is complete.
    ///   This can be useful when the PortActivate method of the derived
    ///   class has started an asynchronous operation and this method is
    ///   used to continue after that operation has completed.
    /// </summary>
    void Sequence_PortActivateContribute(SequenceContext context);

    /// <summary>
    ///   The Sequence_PortDeactivateContribute method is executed after
    ///   the derived class has performed all it's internal actions
    ///   for a port deactivate in its own PortDeactivate method and no more internal actions
    ///   are needed. Any code in the method execution will not finish
    ///   before the sequence is complete.
    ///   This can be useful when the PortDeactivate method of the derived
    ///   class has started an asynchronous operation and this method is
    ///   used to continue after that operation has completed.
    /// </summary>
    void Sequence_PortDeactivateContribute(SequenceContext context);
  }
}
