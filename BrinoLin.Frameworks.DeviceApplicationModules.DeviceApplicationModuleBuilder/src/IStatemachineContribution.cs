using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Infrastructure.Threading;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder {
  /// <summary>
  /// newState is a plain int; IsModuleInState compares against the same numbering.
  /// </summary>
  public delegate void StateChangedDelegate(int newState);

  /// <summary>
  /// Each request carries an id that must be echoed in the matching response call.
  /// </summary>
  public delegate void StateChangeRequestDelegate(int RequestId);

  /// <summary>
  /// Couples the module state machine with its contributors: each request event is answered by its
  /// paired response method with the same id.
  /// </summary>
  public interface IStatemachineContribution {
    /// <summary>
    /// called as an event
    /// </summary>
    event StateChangedDelegate ModuleStateChangedNotification;

    /// <summary>
    /// Returns the current state the module is in.
    /// </summary>
    /// <returns></returns>
    int GetCurrentModuleState();

    /// <summary>
    /// Checks whether the module is in a specific state.
    /// </summary>
    /// <param name="State"></param>
    /// <returns></returns>
    bool IsModuleInState(int State);

    event StateChangeRequestDelegate ModuleActivateRequest;

    /// <summary>
    /// A null Response presumably signals success, and an exception reports the failure.
    /// </summary>
    void ModuleActivateResponse(int RequestId, CoDIAException Response);

    event StateChangeRequestDelegate ModuleDeactivateRequest;

    void ModuleDeactivateResponse(int RequestId, CoDIAException Response);

    event StateChangeRequestDelegate ModuleReleasePortsRequest;

    void ModuleReleasePortsResponse(int RequestId, CoDIAException Response);

    event StateChangeRequestDelegate ModuleStopRequest;

    void ModuleStopResponse(int RequestId, CoDIAException Response);

    /// <summary>
    /// Registered worker threads are tracked by the module; remove them when they finish.
    /// </summary>
    void AddModuleWorkerThread(IModuleWorkerThread moduleWorkerThread);

    void RemoveModuleWorkerThread(IModuleWorkerThread moduleWorkerThread);
  }
}
