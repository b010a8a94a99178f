/*
 * Drives communication for one DTM through a state machine whose guards and actions are overridden
 * here. Most actions unpack the call identifier and runtime information from their argument array
 * and forward them to an action-layer method. The only state kept locally is the DTM type, which
 * GetDtmTypResponse stores from a call's return value and which the two guards then test to pick
 * transitions. Signals handed to Enqueue are passed to the base class and processed again when the
 * machine enters normal operation.
 */
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using DTMType = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration.DTMType;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
  internal class CommunicationManagerStateMachine : CommunicationManagerStateMachineBase
  {
    /// <summary>
    /// Replaces the action layer given to the constructor; later actions and CommunicationIsEnabled
    /// use the new instance.
    /// </summary>
    public CommunicationManagerActionLayer CommunicationManagerActionLayerRef
    {
      set { _actionLayer = value; }
    }

    public bool CommunicationIsEnabled
    {
      get { return _actionLayer.CommunicationIsEnabled; }
    }
    
    internal CommunicationManagerStateMachine(CommunicationManagerActionLayer actionLayer)
    {
      DbC.RequireParameterNotNull(this, actionLayer);
      _actionLayer = actionLayer;
    }

    #region  Guards

    /// <summary>
    /// Device and gateway DTMs take the same transitions here; before GetDtmTypResponse has run,
    /// both guards compare against the field's default value.
    /// </summary>
    protected override bool DeviceDTM_or_GatewayDTM (object[] args)
    {
      return ((_currentDtmType == DTMType.Device) || (_currentDtmType == DTMType.Gateway));
    }

    protected override bool CommDTM (object[] args)
    {
      return (_currentDtmType == DTMType.Communication);
    }

    #endregion

    #region Actions

    protected override void CommunicationEnabledNotification (object[] args)
    {
      _actionLayer.SetCommunication(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void CommunicationDisabledNotification (object[] args)
    {
      _actionLayer.ReleaseCommunication(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void AbortRequestRequest (object[] args)
    {
      _actionLayer.AbortRequestRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void ConnectionAbortedNotification (object[] args)
    {
      _actionLayer.ConnectionAbortedNotification(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void ConnectRequestRequest (object[] args)
    {
      _actionLayer.ConnectRequestRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void DisconnectRequestRequest (object[] args)
    {
      _actionLayer.DisconnectRequestRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void TransactionRequestRequest (object[] args)
    {
      _actionLayer.TransactionRequestRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void OnConnectResponseRequest (object[] args)
    {
      _actionLayer.OnConnectResponseRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void OnDisconnectResponseRequest (object[] args)
    {
      _actionLayer.OnDisconnectResponseRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void CloseConnectionRequest (object[] args)
    {
      _actionLayer.CloseConnectionRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void ExecuteTransactionsRequest (object[] args)
    {
      _actionLayer.ExecuteTransactionsRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void OpenConnectionRequest (object[] args)
    {
      _actionLayer.OpenConnectionRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void PrepareToReleaseCommunicationResponseSuccess (object[] args)
    {
      _actionLayer.PrepareToReleaseCommunication(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void UnprotectConnectionResponseFailed (object[] args)
    {
      _actionLayer.UnprotectConnectionResponseFailed(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void PrepareToReleaseCommunicationResponseFailed (object[] args)
    {
      _actionLayer.PrepareToReleaseCommunicationResponseFailed(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void ProtectConnectionResponseFailed(object[] args)
    {
      _actionLayer.ProtectConnectionResponseFailed(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void AbortConnectionRequest (object[] args)
    {
      _actionLayer.AbortConnectionRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void AbortConnectionResponse (object[] args)
    {
      _actionLayer.AbortConnectionResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void CloseConnectionResponse (object[] args)
    {
      _actionLayer.CloseConnectionResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    /// <summary>
    /// Hands the call identifier and runtime information to CoRoutine.ContinueSequence with
    /// BrinoLinException.Success as the result, bypassing the action layer; GetDtmTypResponse also
    /// ends here.
    /// </summary>
    protected override void ContinueSequence(object[] args)
    {
      CoRoutine.ContinueSequence(GetCallIdentifier(args), BrinoLinException.Success, GetCallRuntimeInformation(args));
    }

    protected override void ExecuteTransactionResponse (object[] args)
    {
      _actionLayer.ExecuteTransactionResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void OnAbortRequest (object[] args)
    {
      _actionLayer.OnAbortRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void OnTransactionResponseRequest (object[] args)
    {
      _actionLayer.OnTransactionResponseRequest(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void OpenConnectionResponse (object[] args)
    {
      _actionLayer.OpenConnectionResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    protected override void ActivateAction (object[] args)
    {
      _actionLayer.ActivateAction(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }
    
    protected override void  GetDtmTypResponse(object[] args)
    {
      // The response must carry exactly one destination parameter holding a DTMType; a call with
      // zero or two parameters, or with a value of another type, fails these contract checks
      // before anything is stored.
      DbC.Require(this, GetCallRuntimeInformation(args).DestinationMethodParameters.Length == 1, "Only one return value is required.");
      DbC.Require(this, GetCallRuntimeInformation(args).DestinationMethodParameters[0] is DTMType, "Return value must be type of DTMType");
      _currentDtmType = (DTMType)GetCallRuntimeInformation(args).DestinationMethodParameters[0];

      // The type is stored before the sequence continues, so guards evaluated after resumption
      // already see the new DTM type; the same args are passed on, so the same call identifier is
      // resumed.
      ContinueSequence(args);
    }
    #endregion

    /// <summary>
    /// The whole argument array, identifier and runtime information included, is handed to the base
    /// class unchanged.
    /// </summary>
    protected override void Enqueue (object[] args)
    {
      EnqueueSignal(args);
    }

    /// <summary>
    /// Entering normal operation processes the signals that Enqueue passed to the base class, so
    /// they are handled once the machine reaches this state.
    /// </summary>
    protected override void EntryNormalOperation ()
    {
      ProcessEnqueuedSignals();
    }

    /// <summary>
    /// Formats a state number for diagnostics: 3 with a matching StateID member yields a leading
    /// space, the member name, then " (3)"; a number with no StateID member prints as itself, as "
    /// 3 (3)".
    /// </summary>
    protected internal override string  StateIdAsString (int stateId)
    {
      StateID id = (StateID)stateId;
      return string.Format(" {0} ({1})", id, stateId);
    }

    #region Private Member

    private CommunicationManagerActionLayer _actionLayer;
    /// <summary>
    /// Last DTM type reported through GetDtmTypResponse; read only by the two guards.
    /// </summary>
    private DTMType _currentDtmType;

    #endregion
  }
}
