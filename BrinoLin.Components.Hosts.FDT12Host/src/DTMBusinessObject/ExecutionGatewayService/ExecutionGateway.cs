/*
 * Passes each execution notification to the signal connector supplied at construction, so callers
 * of the gateway service reach the DTM state machine without holding the connector themselves.
 * Both the connector and each call's runtime information must be non-null.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Implementation;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.ExecutionGatewayService
{
  public sealed class ExecutionGateway : ServiceBase, IExecutionGatewayServer
  {
    public ExecutionGateway (ISignalConnector dtmStateMachineConnector)
    {
      DbC.RequireParameterNotNull(this, dtmStateMachineConnector);
      _DTMStateMachineConnector = dtmStateMachineConnector;
    }

    public void ExecuteNotification (int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      DbC.RequireParameterNotNull(this, callRuntimeInformation);
      _DTMStateMachineConnector.Execute(callIdentifier, callRuntimeInformation);
    }

    #region Private Member

    private ISignalConnector _DTMStateMachineConnector;

    #endregion
  }
}
