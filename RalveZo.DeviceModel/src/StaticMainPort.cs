/*
 * Implements the static main port of the RalveZo device model: lifecycle sequences, device
 * identification, device-data change detection and a fix-up for tag values from old project files.
 * The framework drives each sequence through a public or protected wrapper, which packs the
 * arguments and passes a proxy to CoRoutine.ExecuteSequence; the proxy unpacks them and calls the
 * implementation. The implementations run as resumable steps keyed on context.ExecutionPosition
 * and keep state across a yield on the context's object stack. Identification reads DEVICE_ID and
 * SOFTWARE_REVISION and sets CommandRevision from the revision. Loading a project with encoding
 * version 0 first records the old TAG_DESC values, which ChangedIndication later restores.
 */
using DeviceModelCommunicationManager = PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.DataTypes;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.BaseModules.ProtocolSpecific;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel
{
  /// <summary>
  /// Framework communication device module implementing the RalveZo device model's static part.
  /// </summary>
  [RequiredService("Licensing", typeof(PrireLin.Services.Application.Licensing.LicensingService.ILicensingServer))]
  [RequiredService("FunctionManager", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
  [RequiredService("FunctionManager", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
  [RequiredService("HostData", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
  [DynamicRequiredService("ParametersAdapter", typeof(PrireLin.Services.Application.StartStopServerService.IStartStopServerServer))]
  [RequiredService("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))]
  [DynamicRequiredService("Communication", typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer))]
  [RequiredService("Licensing", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
  [DynamicRequiredService("Communication", typeof(IDeviceParameterMonitoringServer))]
  public class StaticMainPort : ObtanorDeviceModelStaticMainPortBase, ISyncSubscriber
  {
    #region Public Properties

    /// <summary>
    /// Typed view of the base dataset; the `as` cast yields null rather than throwing if the base
    /// holds another type.
    /// </summary>
    public new SystemOfflineDeviceModel Dataset
    {
      get { return base.Dataset as SystemOfflineDeviceModel; }
    }

    /// <summary>
    /// Typed view of the base online model; null if the base object is not a
    /// SystemOnlineDeviceModel.
    /// </summary>
    public new SystemOnlineDeviceModel OnlineDeviceModel
    {
      get { return base.OnlineDeviceModel as SystemOnlineDeviceModel; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Hands the base the online model type, the same type that OnlineDeviceModel casts to.
    /// </summary>
    public StaticMainPort()
      : base(typeof(SystemOnlineDeviceModel))
    {
    }

    #endregion

    #region Private Types

    /// <summary>
    /// Records why the last device identification failed, so the same error message box is not
    /// shown again on each retry.
    /// </summary>
    private enum ELastDeviceIdentError
    {
      None,
      DeviceType
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// Set to DeviceType after every failed identification and reset to None on a match; it is left
    /// alone when the read itself fails.
    /// </summary>
    private ELastDeviceIdentError _lastDeviceIdentError;

    /// <summary>
    /// Maps each AI block's TAG_DESC object to the text stored for it in an old-format project
    /// file; built only when a version-0 file is loaded.
    /// </summary>
    private Dictionary<StringDataObject, string> _channelTags;

    #endregion

    #region Framework Device Module Initialization

    /// <summary>
    /// Calls the base first, then subscribes so that old-format files can be inspected before they
    /// are loaded.
    /// </summary>
    protected override void InitializeInternal()
    {
      base.InitializeInternal();
      ModuleDataset.DatasetManager.PersistenceManager.PreOldPersistenceLoadEvent += new DataObjectPersistenceManager.OldPersistenceLoadDelegate(PersistenceManager_PreOldPersistenceLoadEvent);
    }

    protected override void Initialize()
    {
    }

    /// <summary>
    /// Reports the services as initialized at once, without reading anything from requiredServices.
    /// </summary>
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      InitializeServicesResponse();
    }

    #endregion

    #region Sequences

    #region Sequence Helpers

    /// <summary>
    /// Breaks into an attached debugger only when the coroutine diagnostics report an automatic
    /// breakpoint for this context.
    /// </summary>
    private static void BreakOnAutomaticBreakpoint(SequenceContext context)
    {
      if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        System.Diagnostics.Debugger.Break();
    }

    /// <summary>
    /// Body shared by the sequences that do no work. Position 0 is the only valid entry and ends in
    /// Finished with no result set; a negative position throws ExecutionNotStartedException, and a
    /// position above 0 throws ExecutionFinishedException after the state has already been set to
    /// Running.
    /// </summary>
    private static void ExecuteEmptySequence(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition > 0)
        throw new ExecutionFinishedException();
      BreakOnAutomaticBreakpoint(context);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Stores the result exception and any extra return values, then marks the sequence Finished;
    /// every non-yielding exit below ends here.
    /// </summary>
    private static void CompleteSequence(SequenceContext context, CoDIAException result, params object[] results)
    {
      context.SetSequenceResult(result, results);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    #endregion

    #region Sequence ActivateModule

    private void Sequence_ActivateModule_Impl_C938DD4F(SequenceContext context)
    {
      ExecuteEmptySequence(context);
    }
    [SequenceImplementationFound]
    private void Sequence_ActivateModule_Proxy_C938DD4F(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_ActivateModule_Impl_C938DD4F(context);
    }
    /// <summary>
    /// Wrapper shape shared by every sequence in this class: a null context is replaced by a new
    /// one, a disposed context throws, and the proxy is registered before CoRoutine.ExecuteSequence
    /// runs it. The parameter array must match the index order the proxy unpacks; this sequence
    /// takes none.
    /// </summary>
    protected override void Sequence_ActivateModule(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_ActivateModule_Proxy_C938DD4F);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence DeactivateModule

    private void Sequence_DeactivateModule_Impl_09430855(SequenceContext context)
    {
      ExecuteEmptySequence(context);
    }
    [SequenceImplementationFound]
    private void Sequence_DeactivateModule_Proxy_09430855(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_DeactivateModule_Impl_09430855(context);
    }
    /// <summary>
    /// Same wrapper shape as ActivateModule, with no parameters; the body is the empty sequence.
    /// </summary>
    protected override void Sequence_DeactivateModule(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_DeactivateModule_Proxy_09430855);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence ActivateOnlineServices

    private void Sequence_ActivateOnlineServices_Impl_9BA75D8D(SequenceContext context)
    {
      ExecuteEmptySequence(context);
    }
    [SequenceImplementationFound]
    private void Sequence_ActivateOnlineServices_Proxy_9BA75D8D(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_ActivateOnlineServices_Impl_9BA75D8D(context);
    }
    /// <summary>
    /// Same wrapper shape as ActivateModule, with no parameters; the body is the empty sequence.
    /// </summary>
    protected override void Sequence_ActivateOnlineServices(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_ActivateOnlineServices_Proxy_9BA75D8D);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence DeactivateOnlineServices

    private void Sequence_DeactivateOnlineServices_Impl_660EB380(SequenceContext context)
    {
      ExecuteEmptySequence(context);
    }
    [SequenceImplementationFound]
    private void Sequence_DeactivateOnlineServices_Proxy_660EB380(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_DeactivateOnlineServices_Impl_660EB380(context);
    }
    /// <summary>
    /// Same wrapper shape as ActivateModule, with no parameters; the body is the empty sequence.
    /// </summary>
    protected override void Sequence_DeactivateOnlineServices(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_DeactivateOnlineServices_Proxy_660EB380);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence ActivateOfflineServices

    private void Sequence_ActivateOfflineServices_Impl_446215CE(SequenceContext context)
    {
      ExecuteEmptySequence(context);
    }
    [SequenceImplementationFound]
    private void Sequence_ActivateOfflineServices_Proxy_446215CE(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_ActivateOfflineServices_Impl_446215CE(context);
    }
    /// <summary>
    /// Same wrapper shape as ActivateModule, with no parameters; the body is the empty sequence.
    /// </summary>
    protected override void Sequence_ActivateOfflineServices(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_ActivateOfflineServices_Proxy_446215CE);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence DeactivateOfflineServices

    private void Sequence_DeactivateOfflineServices_Impl_CEFFB2BA(SequenceContext context)
    {
      ExecuteEmptySequence(context);
    }
    [SequenceImplementationFound]
    private void Sequence_DeactivateOfflineServices_Proxy_CEFFB2BA(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_DeactivateOfflineServices_Impl_CEFFB2BA(context);
    }
    /// <summary>
    /// Same wrapper shape as ActivateModule, with no parameters; the body is the empty sequence.
    /// </summary>
    protected override void Sequence_DeactivateOfflineServices(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_DeactivateOfflineServices_Proxy_CEFFB2BA);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence DeviceIdentification

    /// <summary>
    /// Resumable in three steps. Position 0 starts the read, position 1 evaluates it, and position
    /// 2 follows the error message box. The result is first set to
    /// DeviceIdentificationFailedException and is replaced by Success only when the read device ID
    /// matches the static one.
    /// </summary>
    private void Sequence_DeviceIdentification_Impl_7FA1B5D3(SequenceContext context,IExplicitDataObjectCommunicationServer explicitComm,int numberOfOpenConnections,OpenRequestParameters parameters)
    {
      CoDIAException result = null;
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      // On any resume, this pops the result that was pushed just before the yield, so a failure or
      // success from an earlier step survives.
      if (context.ExecutionPosition != 0)
        result = (CoDIAException)context.PopObject();

      // Resuming after the message box goes straight to recording the DeviceType error and
      // completing with the failure result.
      if (context.ExecutionPosition == 2)
      {
        BreakOnAutomaticBreakpoint(context);
      }
      else
      {
        if (context.ExecutionPosition != 1)
        {
          if (context.ExecutionPosition > 2)
            throw new ExecutionFinishedException();
          BreakOnAutomaticBreakpoint(context);
          result = new DeviceModelCommunicationManager.DeviceIdentificationFailedException();
          explicitComm.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, new IDataObjectBase[]
          {
            OnlineDeviceModel.PhysicalBlock.DEVICE_ID,
            OnlineDeviceModel.PhysicalBlock.SOFTWARE_REVISION
          });
          context.Yield();
          // When WaitForResponse(1) is true, the pending result is saved and the method returns;
          // the next entry at position 1 pops it and continues at the read check. Otherwise
          // execution continues straight on.
          if (context.WaitForResponse(1))
          {
            context.PushObject(result);
            return;
          }
          context.BreakAfterYield = true;
        }

        BreakOnAutomaticBreakpoint(context);
        // A failed read completes with the identification-failed exception and does not change
        // _lastDeviceIdentError, so a later mismatch still shows its message.
        if (!context.ExecutionResult.IsSuccessful())
        {
          CompleteSequence(context, result);
          return;
        }

        if (OnlineDeviceModel.PhysicalBlock.DEVICE_ID.Value == OnlineDeviceModel.PhysicalBlock.DeviceId_Static.Value)
        {
          result = CoDIAException.Success;
          _lastDeviceIdentError = ELastDeviceIdentError.None;
          Regex revisionPattern = new Regex(@"\d+\.\d+\.\d+\.\d+");
          try
          {
            Match revisionMatch = revisionPattern.Match(OnlineDeviceModel.PhysicalBlock.SOFTWARE_REVISION.Value);
            if (revisionMatch.Success)
            {
              Version softwareRevision = new Version(revisionMatch.Value);
              // CommandRevision is set only at or above the threshold. Below it, or when no
              // four-part number is found, the value already held is kept.
              if (softwareRevision >= RalveZoConst.VirtualCommandRevision1Version)
                OnlineDeviceModel.PhysicalBlock.CommandRevision.Value = RalveZoConst.VirtualCommandRevision.VCR1;
            }
          }
          catch
          {
          }
          // Marked as synchronized even when the parsing above threw and was swallowed, for
          // example on a null revision string or a component too large for Version.
          OnlineDeviceModel.PhysicalBlock.CommandRevision.IsSourceSynchronized = true;
          CompleteSequence(context, result);
          return;
        }

        // The message box is skipped when the previous identification also failed on device type,
        // so repeated retries with the wrong product raise it only once until a match resets the
        // flag.
        if (_lastDeviceIdentError != ELastDeviceIdentError.DeviceType)
        {
          MessagingServer.ShowErrorMessageRequest(
            context.RequestIdentifier,
            new LocalizedStringValue("RalveZo.DeviceModel.Strings", "DeviceIdentification.Error.Messageboxtitle", "59dd100f-ae06-4df1-92c6-974c3697fe64", "Error identifying device", "Title of error message box stating that device identification failed (Device ID)", new object[0]),
            new LocalizedStringValue("RalveZo.DeviceModel.Strings", "DeviceIdentification.Error.Messageboxtext", "00000000-0003-0000-0032-000000000001", "The detected product is not supported by this application: {0}", "Error message of device model when product code is incorrect during device identification", new object[] { OnlineDeviceModel.PhysicalBlock.DEVICE_ID.Value }));
          context.Yield();
          // Same yield pattern as the read: the failure result is pushed, and the next entry at
          // position 2 pops it.
          if (context.WaitForResponse(2))
          {
            context.PushObject(result);
            return;
          }
          context.BreakAfterYield = true;
          BreakOnAutomaticBreakpoint(context);
        }
      }

      // Both mismatch paths end here, with or without a message shown, and complete with the
      // failure exception held in result.
      _lastDeviceIdentError = ELastDeviceIdentError.DeviceType;
      CompleteSequence(context, result);
    }
    [SequenceImplementationFound]
    private void Sequence_DeviceIdentification_Proxy_7FA1B5D3(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      // Indices 0 to 2 match the order of the array built in Sequence_DeviceIdentification.
      Sequence_DeviceIdentification_Impl_7FA1B5D3(context,(IExplicitDataObjectCommunicationServer)_parameters[0],(int)_parameters[1],(OpenRequestParameters)_parameters[2]);
    }
    public override void Sequence_DeviceIdentification(SequenceContext context,IExplicitDataObjectCommunicationServer explicitComm,int numberOfOpenConnections,OpenRequestParameters parameters)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_DeviceIdentification_Proxy_7FA1B5D3);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      object[] _parameters = new object[]{explicitComm,numberOfOpenConnections,parameters};
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion

    #region Sequence IsDeviceDataChanged

    /// <summary>
    /// Compares by reference, so only a change to the Obtanor address object itself is ignored; a
    /// change to any other data object counts as a change since the last upload or download.
    /// </summary>
    protected override bool HasOfflineDatasetChangedSinceLastUpDownload(IDataObjectBase changedDataobject)
    {
      if (changedDataobject == Dataset.ObtanorAddress.Address)
        return false;

      return true;
    }

    /// <summary>
    /// Always completes with Success and returns the state as the single extra result. The state is
    /// Nothing when the device is offline or the read fails.
    /// </summary>
    private void Sequence_IsDeviceDataChanged_Impl_7CDDFAE2(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
          throw new ExecutionFinishedException();
        BreakOnAutomaticBreakpoint(context);
        if (Dataset.CommunicationInformation.ConnectionState.Value != EConnectionState.Connected)
        {
          CompleteSequence(context, CoDIAException.Success, DeviceModelStaticMainPortBase.EDeviceDataState.Nothing);
          return;
        }
        // Uses the module's own explicit server, unlike DeviceIdentification, which uses the
        // server passed in as a parameter.
        ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, new IDataObjectBase[]
        {
          OnlineDeviceModel.PhysicalBlock.IM_STATIC_REVISION,
          OnlineDeviceModel.PhysicalBlock.DEVICE_SER_NUM
        });
        context.Yield();
        // No result is pushed before this return, because nothing before the yield needs to
        // survive it; the entry at position 1 starts at the evaluation below.
        if (context.WaitForResponse(1))
          return;
        context.BreakAfterYield = true;
      }

      BreakOnAutomaticBreakpoint(context);
      DeviceModelStaticMainPortBase.EDeviceDataState dataState = DeviceModelStaticMainPortBase.EDeviceDataState.Nothing;
      if (context.ExecutionResult.IsSuccessful())
      {
        string lastSerial = Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value;
        // A static revision of 0 together with no stored serial or a different serial means
        // download. For example, revision 0, stored "A" and device "B" gives DownloadRequired.
        // Otherwise a revision different from the stored one means upload: revision 5 with stored
        // 4 gives UploadRequired. Revision 0 with the same serial falls through to that
        // comparison.
        if (OnlineDeviceModel.PhysicalBlock.IM_STATIC_REVISION.Value == 0 &&
            (string.IsNullOrEmpty(lastSerial) || OnlineDeviceModel.PhysicalBlock.DEVICE_SER_NUM.Value != lastSerial))
          dataState = DeviceModelStaticMainPortBase.EDeviceDataState.DownloadRequired;
        else if (OnlineDeviceModel.PhysicalBlock.IM_STATIC_REVISION.Value != Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value)
          dataState = DeviceModelStaticMainPortBase.EDeviceDataState.UploadRequired;
      }
      CompleteSequence(context, CoDIAException.Success, dataState);
    }
    [SequenceImplementationFound]
    private void Sequence_IsDeviceDataChanged_Proxy_7CDDFAE2(SequenceContext context) {
      object[] _parameters = context.SequenceParameters;
      Sequence_IsDeviceDataChanged_Impl_7CDDFAE2(context);
    }
    protected override void Sequence_IsDeviceDataChanged(SequenceContext context)
    {
      SequenceFunction _function = new SequenceFunction(Sequence_IsDeviceDataChanged_Proxy_7CDDFAE2);
      if(context == null)
        context = new SequenceContext();
      if(context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = _function;
      // No parameters; the state comes back through the context's sequence result.
      object[] _parameters = new object[0];
      CoRoutine.ExecuteSequence(context, _parameters);
    }
    #endregion
    #endregion

    #region Auto Generated

    /// <summary>
    /// Sets the help file name after the base persistence setup, from a localized string whose last
    /// arguments are the default value and the translator note.
    /// </summary>
    public override void OnPersistenceSet()
    {
      base.OnPersistenceSet();
      Dataset.EnvironmentInformation.HelpFileName.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "HELPFILE", "e5f21439-c3a1-4a62-b899-9a5c16c40885", "tdoct3545__eng.pdf", "Filename of help file");
    }

    #region Optional SubElement Initialization Workarounds

    /// <summary>
    /// Runs before an old-format file is loaded; the fix-up applies only to encoding version 0, and
    /// _channelTags is rebuilt on each such load.
    /// </summary>
    void PersistenceManager_PreOldPersistenceLoadEvent(System.Xml.XmlDocument doc, int encodingVersion)
    {
      #region LOAD OLD CHANNEL TAG VALUES FOR SOME WORKAROUND RULE
      if (encodingVersion == 0)
      {
        _channelTags = new Dictionary<StringDataObject, string>();
        // Covers indices 0 to AIFunctionBlockCount - 1 and queries each block's TAG_DESC element
        // by its SubTree names in the file.
        for (int i = 0; i < RalveZoConst.AIFunctionBlockCount; i++)
        {
          System.Xml.XmlNode tagNode = doc.SelectSingleNode(
            String.Format(
              "/CoDIAPersistence/SubTree[@Name='AIFunctionBlock[{0}]']/SubTree[@Name='StdBlockParameters']/DataObject[@Name='TAG_DESC']", 
              i));
          // Blocks with no stored tag are neither recorded nor subscribed, so ChangedIndication
          // never sees them.
          if (tagNode != null)
          {
            // Dictionary.Add throws if the same TAG_DESC object is added twice in one load.
            _channelTags.Add(Dataset.AIFunctionBlock[i].StdBlockParameters.TAG_DESC, tagNode.InnerText);
            // The subscription lets ChangedIndication compare the value written into this object
            // later with the recorded old text.
            Dataset.AIFunctionBlock[i].StdBlockParameters.TAG_DESC.AddListeningSubscriber(this);
          }
        }
      }
      #endregion
    }

    #endregion

    #region OLD TAG VALUE WORKAROUND RULE

    #region ISyncSubscriber Members

    /// <summary>
    /// Unsubscribes first, so this runs at most once per subscription. Then, if the tag's new value
    /// contains "Channel " followed by a digit anywhere, it writes back the recorded old text. For
    /// example, "Channel 3" becomes "Pump inlet" if that was the stored value, while "Pump 3" is
    /// left unchanged.
    /// </summary>
    public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
    {
      ((ISyncPublisher)(sender as IAttribute)).RemoveListeningSubscriber(this);
      // A sender that is not a StringDataObject, or one with no recorded value, is unsubscribed
      // but not changed.
      StringDataObject tagObject = sender as StringDataObject;
      string oldTagValue;
      if ((tagObject != null) &&
          (_channelTags.TryGetValue(tagObject, out oldTagValue)) &&
          (Regex.IsMatch(tagObject.Value, @"Channel \d")))
        tagObject.Value = oldTagValue;
    }

    #endregion

    #endregion
    #endregion
  }
}
