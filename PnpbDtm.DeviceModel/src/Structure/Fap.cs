using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin;
using PrireLin.DataTypes;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.Communication.Profinet;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Services.Units;
using PnpbDtm.DeviceModel.Firmware;
using PnpbDtm.Shared;

namespace PnpbDtm.DeviceModel.Structure
{
  /// <summary>
  /// Data model used to describe the state of OBTANOR field network.
  /// </summary>
  [TreenodeCommContext("Area", "FAP")]
  public class Fap : DataObjectContainerBase, ISyncSubscriber
  {
    //FAP signals and parameters
    /// <summary>
    /// Number of obtanor devices on all obtanor segments
    /// </summary>
    [DeviceParameter]
    [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.NumberOfDevices", "1fd4cd34-a595-48e4-81f4-054deb11881e", "Number of field devices", "FAP parameter")]
    [NoConstraints]
    public U8DataObject NumberOfDevices;

    /// <summary>
    /// Number of obtanor devices on all profinet configured segments
    /// </summary>
    [DeviceParameter]
    [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.NumberOfConfiguredSlaves", "618ff0ab-ad57-4079-98e1-d4d112fcaedd", "Number of PNIO configured devices", "FAP parameter")]
    [NoConstraints]
    public U8DataObject NumberOfConfiguredSlaves;

    /// <summary>
    /// Last PNIO cycle time [ms]
    /// </summary>
    [DeviceParameter]
    [NoConstraints]
    public U32DataObject LastCycleTime;

    /// <summary>
    /// PNIO Watchdog time [ms]
    /// </summary>
    [DeviceParameter]
    [NoConstraints]
    public U32DataObject WatchdogTime;

    /// <summary>
    /// Maximum retries in last cycle
    /// </summary>
    [DeviceParameter]
    [NoConstraints]
    public U8DataObject MaxRetriesLastCycle;

    /// <summary>
    /// Number of OBTANOR Send/Acknowledge attempts before failing communication
    /// </summary>
    [DeviceParameter]
    [NoConstraints]
    public U8DataObject RetryLimit;

    /// <summary>
    /// Combined display of LastCycleTime and WatchdogTime
    /// </summary>
    [VirtualDeviceParameter]
    [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.CombinedCycleTiming", "1eef38a7-9f5b-41a2-b603-0350ae1d0d21", "Last cycle time / WD time", "FAP parameter")]
    [ConstantUnit(UnitEnum.ms)]
    [ParameterDependency(typeof(StringFormatParameterDependency), new object[] { "{0} ms / {1}" }, new string[] { "LastCycleTime", "WatchdogTime" })]
    [SessionOnlyDataObject]
    [NoConstraints]
    public StringDataObject CycleTiming;

    /// <summary>
    /// Combined display of MaxRetriesLastCyle and RetryLimit
    /// </summary>
    [VirtualDeviceParameter]
    [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.CombinedRetryStats", "66d4f2e9-7f16-44f6-839d-48d1e77d81c5", "Last used retries / retry limit", "FAP parameter")]
    [ParameterDependency(typeof(StringFormatParameterDependency), new object[] { "{0} / {1}" }, new string[] { "MaxRetriesLastCycle", "RetryLimit" })]
    [SessionOnlyDataObject]
    [NoConstraints]
    public StringDataObject RetryStats;

    /// <summary>
    /// Aggregated FAP signal indicating diagnoses are available on at least one OBTANOR segment.
    /// </summary>
    [DeviceParameter]
    [DynamicBitEnumerationEnum(typeof(ESegmentDiagnosis))]
    [NoConstraints]
    public BitEnumerationDataObject Diagnosis;

    /// <summary>
    /// FAP live list
    /// </summary>
    [DeviceParameter]
    [ConstantDeviceFilter(typeof(ByteArrayToLiveListFilter))]
    [NoConstraints]
    public GenericListDataObject<LiveListItem> LiveList;

    //FAP signals and parameters END

    /// <summary>
    /// Calculation summarizing the device state severity.
    /// This calculation is also used to calculate visibility of panel warnings
    /// </summary>
    [VirtualDeviceParameter]
    [ConstantHelp("PnpbDtm.DeviceModel.Strings", "Fap.SummaryStatus.Help", "fe9a16dc-9591-427c-9a2b-9b2b61d3dfe2", "Summarized segment diagnosis status", "FAP parameter")]
    [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SummaryStatus.Label", "6a81b6b1-1107-4eac-9080-58ad5d01d018", "Summary status", "FAP parameter")]
    [Dependency(typeof(SegmentSummaryStatusDependency), "Diagnosis")]
    [NoConstraints]
    public GenericNonExtendableEnumerationDataObject<ENamurStatus> SummaryStatus;

    /// <summary>
    /// Slot attachments. 127 are currently required at most, but the zero index is always unused.
    /// </summary>
    [DataObjectContainerArray(127)]
    public SlaveDetails[] Slaves;

    /// <summary>
    /// Guards against starting a second background scan while one runs. It is set just before a scan
    /// is started and cleared only when Sequence_ReadSlaveData reaches its end.
    /// </summary>
    bool _readingSlaveData;
    string _sequenceDomain;
    IDeviceModelCommunicationServer _dmCommServer;
    ITransactionManagementServer _pbComm;
    IDeviceModelStaticMainPort _mainPort;

    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      base.Decorate(name, forceInternal, initializationFinished, isSession);

      // Each slot gets a ProfinetIndex of 256 plus its index. Example: slot 0 gives 256 and slot
      // 126 gives 382.
      for (int i = 0; i < Slaves.Length; i++)
        Slaves[i].Treenode.SetContext("ProfinetIndex", (ushort)(256 + i));

      // Only the session instance listens to the live list and gets slot addresses. Other
      // instances skip both.
      if (isSession)
      {
        initializationFinished.DecorationFinished += initializationFinished_DecorationFinished;
        // From here on every live list change calls ChangedIndication.
        LiveList.AddListeningSubscriber(this);
      }
    }

    void initializationFinished_DecorationFinished()
    {
      // Runs once decoration has finished. It preloads each slot's address with its own index, so
      // slot i holds address i.
      for (int i = 0; i < Slaves.Length; i++)
        Slaves[i].Address.Value = (byte)i;
    }

    /// <summary>
    /// Class for calculating the device Diagnosis status.
    /// It investigation available bits of Diagnosis object and result is
    /// supplied for 'one of the important' flags in the bitset
    /// </summary>
    private class SegmentSummaryStatusDependency : ArgumentListeningDependencyBase
    {
      /// <summary>
      /// Not used.
      /// </summary>
      public override void PerformDbCChecks()
      { }

      /// <summary>
      /// Calculate the result of dependency based on the Diagnosis bit flag
      /// </summary>
      /// <param name="sender"></param>
      public override void Calculate(object sender)
      {
        //In case the input signal is not synchronized, the DataObject can not be calculated.
        if ((Arguments[0] as IDataObjectStateWritable).IsSourceSynchronized)
        {
          //get a severity from highest set bit of the bitset
          (this.DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = ESegmentDiagnosisHelper.GetDiagSeverity((ESegmentDiagnosis)(Arguments[0] as BitEnumerationDataObject).Value);
          //flag the result as a valid
          (this.DataObject as IDataObjectStateWritable).IsSourceSynchronized = true;
        }
        else
        {
          //otherwise put the disconnected input signal on UI as unknown
          (this.DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = ENamurStatus.None;
          (this.DataObject as IDataObjectStateWritable).IsSourceSynchronized = false;
        }
      }
    }

    /// <summary>
    /// Must run before any live list change that starts a scan, because that scan uses the
    /// communication servers and the sequence domain set here.
    /// </summary>
    public override void Initialize(IDictionary initData)
    {
      base.Initialize(initData);

      _sequenceDomain = initData["SequenceDomain"] as string;
      _mainPort = initData["MainPort"] as IDeviceModelStaticMainPort;
      // Both init entries are required. A missing key or a wrong type gives null, and the check
      // fails.
      DbC.RequireMemberNotNull(this, _mainPort, _sequenceDomain);

      // Requires the main port to be a StaticMainPort. Another implementation makes the cast give
      // null.
      _dmCommServer = (_mainPort as StaticMainPort).GetMergingDeviceModelParentCommunication(new DeviceModelCommunicationClient());
      DbC.RequireMemberNotNull(this, _dmCommServer);

      // Requires the main port to be a StaticMainPort. Another implementation makes the cast give
      // null.
      _pbComm = (_mainPort as StaticMainPort).GetObtanorBridge(new TransactionManagementClient());
      // The Obtanor bridge must be available before any background scan can run.
      DbC.RequireMemberNotNull(this, _pbComm);
    }

    #region ISyncSubscriber Members

    /// <summary>
    /// Runs on every live list change. It rebuilds the slot states from the list and may start a
    /// background read of slot details.
    /// </summary>
    public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
    {
      // This subscriber listens only to LiveList.
      DbC.Assert(this, sender == this.LiveList, "Update from unexpected sender");

      //update slot addresses based on the live list
      int slaveFapIndex = 0;
      //if the LiveList contains the valid (synchronized) data
      if (this.LiveList.IsSourceSynchronized)
      {
        //get the live list
        LiveListItem[] liveList = this.LiveList.Value;
        // Walks the live list with the slot index in step. This assumes entries are sorted by
        // ascending address, with no duplicates and every address below Slaves.Length. The assert
        // below catches a duplicate or a descending address.
        int liveListIndex = 0;
        //process every address reported in the live list
        while (liveListIndex < liveList.Length)
        {
          //find the first null address in the live list and  set all EDD attachments
          //with higher address as nonsynchronized (not supported in live list, so it has to be hidden on UI)
          while (slaveFapIndex < liveList[liveListIndex].Address)
          {
            // Only slots that are still synchronized are touched, so slots already hidden are not
            // written again on every live list update.
            if (Slaves[slaveFapIndex].Address.IsSourceSynchronized)
            {
              Slaves[slaveFapIndex].Address.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].IdentNumber.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].Tag.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].Manufacturer.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].DeviceIdOrderId.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].CustomPnDiagnosis_Diag.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].CustomPnDiagnosis_Status.IsSourceSynchronized = false;
            }
            slaveFapIndex++;
          }

          //Now the first non synchronized slot has been found, we need to make sure this is
          //not because there is a hole in the live list (test the index difference)
          DbC.Assert(this, slaveFapIndex == liveList[liveListIndex].Address, "");

          //Diagnostics are treated specially, as we need to detect a diagnostic change caused by Obtanor master device switch, in order to update detailed master info
          bool hasDeviceHaveMasterChanged = !Slaves[slaveFapIndex].Address.IsSourceSynchronized || liveList[liveListIndex].IdentNo != Slaves[slaveFapIndex].IdentNumber.Value;

          //we need to update them fom live list (here, we assume no object had IsSourceSynchronized == false
          Slaves[slaveFapIndex].Address.DeviceValue = new U8Value(((byte)liveList[liveListIndex].Address));  //also clears source sync flag!
          // Runs after hasDeviceHaveMasterChanged has been computed, so that comparison still saw
          // the previous ident number.
          Slaves[slaveFapIndex].IdentNumber.DeviceValue = new U16Value(liveList[liveListIndex].IdentNo); //also clears source sync flag!
          // The diagnosis and status values are refreshed on every update, not only when the
          // device changes.
          Slaves[slaveFapIndex].CustomPnDiagnosis_Diag.DeviceValue = new U32Value((uint)(liveList[liveListIndex].CustomDeviceDiag));  //also clears source sync flag!
          Slaves[slaveFapIndex].CustomPnDiagnosis_Status.DeviceValue = new U32Value((uint)(liveList[liveListIndex].CustomDeviceStatus));  //also clears source sync flag!
          //In case of master switch, add this state to WrongPhysPlanning FAP signal
          //WrongPhysPlanning reacts on Address  EDD signal + detailed master info
          //for our own Obtanor PA master there is no tag and no order information available
          if (hasDeviceHaveMasterChanged)
          {
            if (liveList[liveListIndex].IsMaster)
            {
              // A master gets no manufacturer or order ID, and its Tag gets a fixed placeholder
              // instead of being cleared, so the background scan skips it.
              Slaves[slaveFapIndex].Manufacturer.IsApplicable = false;
              Slaves[slaveFapIndex].DeviceIdOrderId.IsApplicable = false;
              Slaves[slaveFapIndex].Tag.DeviceValue = new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Tag.PaMaster",
                                 "1f4a780d-5fd0-4525-9c17-2b29ccf8ae63", "{PA master}", "FAP parameter; Text is shown for PA master because especially our own PA masters do not support reading tag from itself on PA");
            }
            else
            {
              // Clearing Tag sync while Address stays synchronized is what marks the slot for
              // Sequence_ReadSlaveData, which scans only slots in that state.
              Slaves[slaveFapIndex].Tag.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].Manufacturer.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].Manufacturer.IsApplicable = true;
              Slaves[slaveFapIndex].DeviceIdOrderId.IsSourceSynchronized = false;
              Slaves[slaveFapIndex].DeviceIdOrderId.IsApplicable = true;

              //background read of slave data
              if (!_readingSlaveData) //only start a new job, if there isn't one currently running
              {
                // Set before the call, so a scan that ends within it clears the flag. A scan
                // started for the first changed slot also picks up every other unscanned slot as it
                // circles the array.
                _readingSlaveData = true;
                //ok, now we have a valid non-sync slot that is supposed to have detailed info.
                Sequence_ReadSlaveData(new SequenceContext(_sequenceDomain), slaveFapIndex);
              }
            }
          }

          //from slot where address is reported, continue with the next slot
          slaveFapIndex++;
          //until all lagest slot position reported in the live list is processed
          liveListIndex++;
        }
      }
      // Also runs when the live list is not synchronized. slaveFapIndex is then still 0, so every
      // slot with a synchronized address is desynchronized. After a valid list it covers only the
      // slots above the highest reported address.
      while (slaveFapIndex < Slaves.Length)
      {
        //slots not reported in a valid live list (all slots with an invalid live list)
        //are set as not synchronized, as we can not rely on their data
        if (Slaves[slaveFapIndex].Address.IsSourceSynchronized)
        {
          Slaves[slaveFapIndex].Address.IsSourceSynchronized = false;
          Slaves[slaveFapIndex].IdentNumber.IsSourceSynchronized = false;
          Slaves[slaveFapIndex].Tag.IsSourceSynchronized = false;
          Slaves[slaveFapIndex].Manufacturer.IsSourceSynchronized = false;
          Slaves[slaveFapIndex].DeviceIdOrderId.IsSourceSynchronized = false;
          Slaves[slaveFapIndex].CustomPnDiagnosis_Diag.IsSourceSynchronized = false;
          Slaves[slaveFapIndex].CustomPnDiagnosis_Status.IsSourceSynchronized = false;
        }
        slaveFapIndex++;
      }
    }
    #endregion

    /// <summary>
    /// Sequence for collecting datails on devices with the slan
    /// </summary>
    /// <param name="context">context</param>
    /// <param name="startIndex">slot number from which to start at (if no device in this slot, it iterates through the whole slave array)</param>
    private void Sequence_ReadSlaveData(SequenceContext context, int startIndex)
    {
      SequenceFunction sequenceFunction = Sequence_ReadSlaveData_Proxy;
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = sequenceFunction;
      CoRoutine.ExecuteSequence(context, new object[] { startIndex });
    }

    [SequenceImplementationFound]
    private void Sequence_ReadSlaveData_Proxy(SequenceContext context)
    {
      Sequence_ReadSlaveData_Impl(context, (int)((object[])context.SequenceParameters)[0]);
    }

    /// <summary>
    /// Position 0 starts at startIndex, position 1 resumes after a slave's scan (Sequence_ScanDevice) has
    /// answered; the locals are kept on the context across the wait.
    /// </summary>
    private void Sequence_ReadSlaveData_Impl(SequenceContext context, int startIndex)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      if (context.ExecutionPosition > 1)
        throw new ExecutionFinishedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

      PAScanningSupport paSupport;
      ushort channelNumber;
      int slaveIndex;
      bool resumed = context.ExecutionPosition == 1;
      if (resumed)
      {
        slaveIndex = (int)context.PopObject();
        startIndex = (int)context.PopObject();
        channelNumber = (ushort)context.PopObject();
        paSupport = (PAScanningSupport)context.PopObject();
      }
      else
      {
        // startIndex must be a valid slot index. The first pass visits startIndex first.
        DbC.Require(this, startIndex >= 0 && startIndex < this.Slaves.Length, ""); //note that index 0 is not used in our EDD, but nulls there won't get here (we require notsync)

        paSupport = new PAScanningSupport();

        //Get the communication channel to use for this instance
        channelNumber = (ushort)((ushort)(base.Context["ProfinetSlot"]) - 1);
        //stard with the device it at least one known device has been found (syncronized address)
        slaveIndex = startIndex;
      }

      //until we iterate over EDD objects to the start object
      while (true)
      {
        if (resumed)
        {
          resumed = false;
          ProcessSlaveData(context, slaveIndex);
          //the last scanned device becomes the new point where the iteration ends
          startIndex = slaveIndex;
        }
        //check if slot at current index has a known address but no details yet
        else if (Slaves[slaveIndex].Address.IsSourceSynchronized && !Slaves[slaveIndex].Tag.IsSourceSynchronized)
        {
          //slot is valid, try to investigate info.
          paSupport.Sequence_ScanDevice(context.NewChild(), _dmCommServer, _pbComm, _mainPort.DeviceModelCommunicationManager.ConnectionHandle, PnpbDtm.Shared.PnpbConst.Fdt.ChannelNo2ChannelIdent(channelNumber),
            new PAScanningSupport.ScanResultBase(channelNumber, (ushort)Slaves[slaveIndex].Address.Value, Slaves[slaveIndex].IdentNumber.Value));

          context.Yield();
          // When this returns true the method leaves without clearing _readingSlaveData, so no new
          // scan starts until this one runs through to its end.
          if (context.WaitForResponse(1))
          {
            context.PushObject(paSupport);
            context.PushObject(channelNumber);
            context.PushObject(startIndex);
            context.PushObject(slaveIndex);
            return;
          }
          // Set after the first wait, so the sequence breaks after later yields.
          context.BreakAfterYield = true;
          ProcessSlaveData(context, slaveIndex);
          //the last scanned device becomes the new point where the iteration ends
          startIndex = slaveIndex;
        }
        //move to the next device using low priority background communication
        slaveIndex++;
        // Wraps round to slot 0, so slots below the starting index are visited too. Slot 0 is only
        // scanned if its address is synchronized and its tag is not.
        if (slaveIndex >= this.Slaves.Length)
          slaveIndex = 0;
        //repeat until the last scanned device is reached again or the connection is lost
        if (slaveIndex == startIndex || context.ExecutionResult.ResponseCode is PAScanningSupport.NoConnectionException)
          break;
      }

      // Cleared only here. The next live list change with a changed device may then start a new
      // scan.
      _readingSlaveData = false;
      // The sequence is reported as finished successfully even when it stops on a lost connection
      // or after failed reads.
      context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedSuccessfully;
    }

    /// <summary>
    /// Takes a slave's scan result (the context's execution result) into its tag, order id and manufacturer;
    /// what could not be read is shown as unknown.
    /// </summary>
    private void ProcessSlaveData(SequenceContext context, int slaveIndex)
    {
      //process result of the sequence by turn:
      //first condition: on successful completion, get the new tag
      bool hasTag = false;
      //second conditiom: on successful completion, get new info record
      bool hasInfo = false;
      //thierd condition: on successful completion, get new manufacturer identification
      bool hasManufId = false;
      // On failure all three flags stay false, and the three fields below get "unknown".
      if (context.ExecutionResult.IsSuccessful())
      {
        // A successful Sequence_ScanDevice must answer with exactly one ScanResultBase.
        DbC.Assert(this, context.ExecutionResult.ResponseParameters.Length == 1, "Expected exactly one object as successful result of Sequence_ScanDevice!");
        PAScanningSupport.ScanResultBase scanResultBase = context.ExecutionResult.ResponseParameters[0] as PAScanningSupport.ScanResultBase;
        //Tag was requested, so should be valid (or empty if not supported by some vendors) and not null
        if (scanResultBase.Tag != null)
        {
          //Set the read tag value into the signal
          Slaves[slaveIndex].Tag.DeviceValue = new LocalizedStringValue(new UnlocalizedString(scanResultBase.Tag));
          // A null Tag means no tag was delivered. An empty tag is still shown as read.
          hasTag = true;
        }
        if (scanResultBase.DeviceIdOrOrderId != null)
        {
          //set the read device ID or order ID into the signal
          Slaves[slaveIndex].DeviceIdOrderId.DeviceValue = new LocalizedStringValue(new UnlocalizedString(scanResultBase.DeviceIdOrOrderId));
          hasInfo = true;
        }
        if (scanResultBase.ManufacturerId != null)
        {
          //decode the manufacturer number
          ObtanorHelper.ManufacturerInfo manufacturer = ObtanorHelper.GetManufacturerInfo((uint)scanResultBase.ManufacturerId);
          //when information about manufacturer is unknown, it uses the following template for displaying its ID
          if (manufacturer == null || String.IsNullOrEmpty(manufacturer.Name))
            Slaves[slaveIndex].Manufacturer.DeviceValue = new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Manufacturer.UnknownManufacturerID",
                        "37783686-4115-475c-b219-44da3005ca0c", "{{Manufacturer ID: {0}}}", "FAP parameter; {0} is replaced by ManufacturerID", scanResultBase.ManufacturerId);
          //know name is shown withtout any additional formatting
          else Slaves[slaveIndex].Manufacturer.DeviceValue = new LocalizedStringValue(new UnlocalizedString(manufacturer.Name));
          // The raw ID is shown when the helper returns no entry or an empty name.
          hasManufId = true;
        }
      }
      //whatever could not be read is displayed as unknown
      if (!hasTag)
        Slaves[slaveIndex].Tag.DeviceValue = new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Tag.NoTag",
                   "f6a7796b-6abe-46c1-bb86-8d552572216e", "{unknown}", "FAP parameter; Text is shown when reading of Tag failed and as result no information is available");
      // Failed or missing order information still gets a display value, so the field is not
      // left empty.
      if (!hasInfo)
        Slaves[slaveIndex].DeviceIdOrderId.DeviceValue = new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.OrderID.NoOrderID",
                    "00dab9d2-f29f-4612-9120-3cca48b6cb28", "{unknown}", "FAP parameter; Text is shown when reading of DeviceIdOrOrderId failed and as result no information is available");
      // Failed or missing manufacturer information still gets a display value, so the field is
      // not left empty.
      if (!hasManufId)
        Slaves[slaveIndex].Manufacturer.DeviceValue = new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Manufacturer.NoManufacturerID",
                    "7e6bd8e7-214f-40fd-ad0f-d579ec266694", "{unknown}", "FAP parameter; Text is shown when reading of ManufacturerID failed and as result no information is available");
    }
  }
}
