/*
 * Exposes a set of device parameters as attributed data object fields and runs a "locate device"
 * blink loop as a coroutine sequence. Initialize takes three services from initData. Decorate
 * subscribes to LocateDevice and LocateTimeout only in a session. ChangedIndication then starts or
 * stops the locate sequences. The locate loop writes 2 to Command and then waits a derived period,
 * over and over, until _currentLocateContext no longer refers to its own context or LocateDevice
 * loses source synchronization. Stopping writes 3 to Command, and closing the port stops any
 * running loop. _currentLocateContext is the one piece of state that the loop, the stop sequence,
 * the port-close sequence and the event handler share.
 */
using System;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using BrinoLin.BasicDataTypes;
using System.Collections;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using BrinoLin.Infrastructure;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PnpbDtm.DeviceModel.Firmware;
using PnpbDtm.Shared;

namespace PnpbDtm.DeviceModel.Structure
{
    [TreenodeCommContext("Area", "DAP")]
    public class Dap : DataObjectContainerBase, ISyncSubscriber
    {
        public Dap()
        {

        }

        /// <summary>
        /// Runs the base initialization first, then reads its three services from initData by key.
        /// All of these must be present before any sequence in this class is started.
        /// </summary>
        public override void Initialize(IDictionary initData)
        {
            base.Initialize(initData);

            _explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
            _sequenceDomain     = initData["SequenceDomain"] as String;
            _moduleTimerServer  = initData["ModuleTimerServer"] as IModuleTimerServer;

            // Each `as` cast above gives null for an entry of the wrong type, so a misconfigured
            // initData fails here rather than later inside a running sequence.
            DbC.RequireMemberNotNull(this, _explicitCommServer, _sequenceDomain, _moduleTimerServer);
        }

        /// <summary>
        /// The base decoration runs first, so the data object fields are set up before they are
        /// used below.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            Command.BypassSessionManagement = true; // data object is only available within a session, no need to synchonize the data object value

            // Add a subscription to DAP specific data objects
            if (isSession)
            {
                // Without these subscriptions ChangedIndication is never called, so outside a
                // session no locate sequence can start or stop.
                LocateDevice.AddListeningSubscriber(this);
                LocateTimeout.AddUsingSubscriber(this);
            }
        }

        /// <summary>
        /// Public entry point, using the same wrapper pattern as Sequence_LocateDevice and
        /// Sequence_StopLocating. A null context gets a fresh SequenceContext, and a disposed one
        /// is rejected. The proxy is then stored on the context and executed.
        /// </summary>
        public void Sequence_PortClosed(SequenceContext context)
        {
            if ((object) context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_PortClosed_Proxy;
            CoRoutine.ExecuteSequence(context, new object[] {});
        }

        [SequenceImplementationFound]
        private void Sequence_PortClosed_Proxy(SequenceContext context)
        {
            // Position 0 is the first entry and position 1 is the re-entry after the stop
            // request's response. Any later position means the sequence has already finished.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            // Stop locating when communication stack is closed (M=OFF)
            if (context.ExecutionPosition == 0 && null != _currentLocateContext)
            {
                // If the source has been sychronized the local parameter value is the last known value configured in the device.
                if (LocateDevice.IsSourceSynchronized)
                {
                    // Sequence_StopLocating clears _currentLocateContext itself, so a running
                    // locate loop exits at its next check even before the stop write completes.
                    Sequence_StopLocating(context.NewChild());
                    context.Yield();
                    // Waits at position 1 for the stop's response; one that has already arrived
                    // goes straight on to finishing.
                    if (context.WaitForResponse(1)) return;
                    // On re-entry at position 1 the position-0 block is skipped, so the sequence
                    // goes straight to Finished.
                    context.BreakAfterYield = true;
                }
                else
                {
                    // Nothing is written to the device here. Clearing the field is enough to make
                    // the loop end, because the loop's first check compares its context with this
                    // field.
                    _currentLocateContext = null;
                }
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Called when a changed indication is produced by any data object that this object subscribes to.
        /// </summary>
        /// <param name="sender">The object that produced the changed indication.</param>
        /// <param name="reason">Reasons why the indication was produced.</param>
        /// <param name="argument">An implementation specific object that contains additional information about the changed indication</param>
        public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
        {
            // Only real value changes of LocateDevice act. An indication for another reason is
            // ignored.
            if (sender == LocateDevice)
            {
                if (!reason.ValueChanged) return;

                if (LocateDevice.Value)
                {
                    // The field is assigned before the sequence starts because the loop's first
                    // check requires its context to equal _currentLocateContext. Replacing the
                    // field also makes any earlier loop end at its next check, so only one loop
                    // keeps blinking.
                    _currentLocateContext = new SequenceContext(_sequenceDomain);
                    Sequence_LocateDevice(_currentLocateContext);
                }
                else
                {
                    // If the source has been sychronized the local parameter value is the last known value configured in the device.
                    if (LocateDevice.IsSourceSynchronized)
                    {
                        // A fresh context from the stored domain is used because this handler has
                        // no sequence context of its own.
                        var context = new SequenceContext(_sequenceDomain);
                        Sequence_StopLocating(context);
                    }
                }
            }
            else if (sender == LocateTimeout)
            {
                // timeout changed -> nothing to do here, the delayed request in Sequence_LocateDevice is just using a new value
            }
            else
            {
                // Only the two subscribed objects are expected, so any other sender is a contract
                // failure.
                DbC.Fail(this, "Got changed indication for unexpected object!");
            }
        }

        private void Sequence_LocateDevice(SequenceContext context)
        {
            if ((object) context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_LocateDevice_Proxy;
            CoRoutine.ExecuteSequence(context, new object[] {});
        }

        [SequenceImplementationFound]
        private void Sequence_LocateDevice_Proxy(SequenceContext context)
        {
            // Locals are rebuilt on every entry. Only locateTimeout is carried between entries, on
            // the context's object stack.
            uint locateTimeout = 0; IDataObjectBase[] dobAccess; CoDIAValue[] dobValue;
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // The blink period is kept on the context across each wait (SAVE_STATE).
            if (context.ExecutionPosition != 0) locateTimeout = (uint) context.PopObject();
            if (context.ExecutionPosition == 1) goto Position1;
            if (context.ExecutionPosition == 2) goto Position2;
            if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();

            // The period is 80% of LocateTimeout in milliseconds, clamped to 1000..5000. For
            // example, 3000 gives 2400, 500 gives 400 which is raised to 1000, and 10000 gives
            // 8000 which is cut to 5000. It is computed only at position 0 and kept for the whole
            // run.
            locateTimeout = Math.Max((uint)1000, Convert.ToUInt32(LocateTimeout.Value * 0.8));
            locateTimeout = Math.Min(locateTimeout, (uint)5000);

            // Blink until the source is not synchronized anymore (i.e.: communication stack is closed and connection is TP-MC)
            LOCATE_LOOP:
            if (context != _currentLocateContext || !LocateDevice.IsSourceSynchronized)
            {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                return;
            }
            // One round writes 2 to Command as a child request.
            dobAccess = new IDataObjectBase[] { Command };
            dobValue = new CoDIAValue[] { new U32Value(2) };
            _explicitCommServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 
                815, dobAccess, dobValue);
            context.Yield();
            // When WaitForResponse returns true, the period is saved before leaving so that the
            // pop at the top finds it on re-entry at position 1.
            if (context.WaitForResponse(1)) goto SAVE_STATE;
            context.BreakAfterYield = true;

            // Position 1 is reached once the write has answered. The response must be a
            // write-multiple-objects response.
            Position1:
            DbC.AssertResponseType(this, context, typeof (ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse));

            // The delay is keyed by this context's request identifier, so the timer's response
            // resumes the sequence at position 2.
            _moduleTimerServer.DelayRequest(context.RequestIdentifier, TimeSpan.FromMilliseconds(locateTimeout));
            context.Yield();
            if (context.WaitForResponse(2)) goto SAVE_STATE;
            context.BreakAfterYield = true;

            // Each round is therefore: check the exit condition, write 2, wait for the write, then
            // wait for the period.
            Position2:
            goto LOCATE_LOOP;

            // This is reached only when suspending, so the period survives until the next entry.
            SAVE_STATE:
            context.PushObject(locateTimeout);
        }

        /// <summary>
        /// Same wrapper pattern as Sequence_PortClosed, driving Sequence_StopLocating_Proxy.
        /// </summary>
        private void Sequence_StopLocating(SequenceContext context)
        {
            if ((object) context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_StopLocating_Proxy;
            CoRoutine.ExecuteSequence(context, new object[] {});
        }

        [SequenceImplementationFound]
        private void Sequence_StopLocating_Proxy(SequenceContext context)
        {
            IDataObjectBase[] dobAccess; CoDIAValue[] dobValue;
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition == 1) goto Position1;
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            // The field is cleared before the write so that the running locate loop stops at its
            // next check regardless of when the write completes.
            _currentLocateContext = null;

            // Stop locating by writing '3' to command.
            dobAccess = new IDataObjectBase[] { Command };
            dobValue = new CoDIAValue[] { new U32Value(3) };
            _explicitCommServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 
                816, dobAccess, dobValue);
            context.Yield();
            // On re-entry at position 1 the response is checked and the sequence finishes.
            if (context.WaitForResponse(1)) return;
            context.BreakAfterYield = true;

            Position1:
            DbC.AssertResponseType(this, context, typeof (ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse));

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// A one-way filter on MrpDomain, applied after ByteArrayToASCIIString. It shows "---" in
        /// place of a null or empty domain, and Reverse fails the contract, so values only pass in
        /// the Forward direction.
        /// </summary>
        private class MrpDomainEmptyReplacementFilter : FilterBase
        {
            private const string EmptyMrpDomainString = "---";

            public override CoDIAValue Forward(CoDIAValue value)
            {
                // The input is expected to be a StringValue, as InputType declares. A non-empty
                // string passes through unchanged.
                if (string.IsNullOrEmpty((value as StringValue).Value))
                {
                    return new StringValue(EmptyMrpDomainString);
                }

                return value;
            }

            public override CoDIAValue Reverse(CoDIAValue value)
            {
                DbC.Fail(this, "Not implemented");

                return null;
            }

            public override Type InputType
            {
                get { return typeof (StringValue); }
            }

            public override Type OutputType
            {
                get { return typeof (StringValue); }
            }
        }

        [ConstantLocalizedStringDefault("PnpbDtm.DeviceModel.Strings", "Dap.FixedManufacturer.Value", "26d63c4d-32b2-4dbd-bd02-5eb4d7e55076", "Dordevel+Quadalio", "DAP parameter")]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.FixedManufacturer.Label", "fe6b3c44-85c7-4fa6-af7f-1a49707919d6", "Manufacturer", "DAP parameter")]
        [VirtualDeviceParameter]
        [SessionOnlyDataObject]
        [NoConstraints]
        [SourceSynchronizedForwarder("MountingPosition")]
        public LocalizedStringDataObject FixedManufacturer;

        /// <summary>
        /// Derives SummaryStatus from its single argument, Diagnosis. The argument's source
        /// synchronization is mirrored onto the result.
        /// </summary>
        class SystemSummaryStatusDependency : ArgumentListeningDependencyBase
        {
            public override void PerformDbCChecks()
            {
            }

            public override void Calculate(object sender)
            {
                // A synchronized Diagnosis bit value is mapped through
                // ESystemDiagnosisHelper.GetDiagSeverity. Otherwise the status falls back to
                // default(ENamurStatus) and is marked unsynchronized.
                if (((IDataObjectStateWritable) Arguments[0]).IsSourceSynchronized)
                {
                    (DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = 
                        ESystemDiagnosisHelper.GetDiagSeverity((ESystemDiagnosis) (Arguments[0] as BitEnumerationDataObject).Value);
                    DataObject.IsSourceSynchronized = true;
                }
                else
                {
                    (DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = default(ENamurStatus);
                    DataObject.IsSourceSynchronized = false;
                }
            }
        }

        /// <summary>
        /// Computed locally from Diagnosis through SystemSummaryStatusDependency.
        /// </summary>
        [VirtualDeviceParameter]
        [Dependency(typeof (SystemSummaryStatusDependency), "Diagnosis")]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.SummaryStatus.Label", "a342e579-48c5-4500-95ad-c46039c306d9", "Summary status", "DAP parameter")]
        [ConstantHelp("PnpbDtm.DeviceModel.Strings", "Dap.SummaryStatus.Help", "7d1f9c9a-10ad-431f-872b-36a1e5dc9373", "Summarized system diagnosis status", "DAP parameter")]
        [NoConstraints()]
        public GenericNonExtendableEnumerationDataObject<ENamurStatus> SummaryStatus;

        public ProfinetIaM IaM;

        /// <summary>
        /// The device filters apply in index order: bytes become an ASCII string, and that string
        /// then goes through NameOfStationProtocolToUserFilter.
        /// </summary>
        [NoConstraints]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(NameOfStationProtocolToUserFilter))]
        [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.NameOfStation", "796fcccd-712e-410a-8673-f9d3f4e9c614", "Name of Station", "na")]
        [DeviceParameter]
        public StringDataObject PnioTag;

        /// <summary>
        /// Built from two IaM0 values with the format "{0}.{1}". For example, a SoftwareRevision of
        /// "1.2" and a RevisionCounter of "3" give "1.2.3".
        /// </summary>
        [VirtualDeviceParameter()]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.CombinedFirmwareRevision", "2f9387a5-2721-459a-8338-dd56f7b3b937",
            "Software revision", "DAP parameter")]
        [ParameterDependency(typeof (StringFormatParameterDependency),
            new object[] { "{0}.{1}" },
            new string[] { "IaM.IaM0.SoftwareRevision", "IaM.IaM0.RevisionCounter" })]
        [SessionOnlyDataObject]
        [NoConstraints]
        public StringDataObject CombinedFirmwareRevision;

        /// <summary>
        /// The device's U8 value is converted to I32 to select an EMountingInfo entry. The default
        /// entry is 1, and the value is never refreshed from the device.
        /// </summary>
        [DynamicEnumerationEnum(typeof (EMountingInfo))]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.MountingPosition", "7a2e0c9a-2421-4969-b93b-8e58de1a8c46",
            "Motherboard", "DAP parameter")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantEnumerationDefault(1)]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Never)]
        [DeviceParameter]
        public EnumerationDataObject MountingPosition;

        [DeviceParameter]
        public NetworkSettingsContainer NetworkSettings;

        public NtpSettingsContainer NtpSettings;

        [DynamicEnumerationEnum(typeof(ERedundancyInfo))]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.RedundancyInfo", "6fd72ec7-be1c-40a7-84f5-450ac8bc30f1", "PNIO redundancy",
            "DAP parameter")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantEnumerationDefault(1)]
        [DeviceParameter]
        [NoConstraints]
        public EnumerationDataObject RedundancyInfo;

        [ConstantDeviceFilter(typeof (XmlToIoConnectionsFilter))]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.IoConnections", "fe29f911-fedf-440c-8dac-6402bd488a3b", "IO connections", "DAP parameter")]
        [DeviceParameter]
        [NoConstraints]
        public LocalizedStringDataObject IoConnections;

        [ConstantDeviceFilter(typeof (XmlToNeighborListFilter))]
        [DeviceParameter]
        [NoConstraints]
        public GenericListDataObject<LldpNeighborInfo> LldpInfo;

        /// <summary>
        /// An empty domain from the device is shown as "---" by MrpDomainEmptyReplacementFilter.
        /// </summary>
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.MrpDomain", "651eda82-9e84-44c1-8357-295bea798fd9", "MRP domain",
            "DAP parameter")]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(MrpDomainEmptyReplacementFilter))]
        [DeviceParameter]
        [NoConstraints]
        public StringDataObject MrpDomain;

        [DynamicBitEnumerationEnum(typeof(ESystemDiagnosis))]
        [DeviceParameter]
        [NoConstraints]
        public BitEnumerationDataObject Diagnosis;

        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.AdmAlarmObserverEnabled", "63e9c9cf-80a5-49be-8cf7-668d2d8bdabf", "Alarm monitoring", "DAP parameter")]
        [ConstantDeviceFilter(0, typeof(U8ToBoolean))]
        [DeviceParameter]
        [NoConstraints]
        public BooleanDataObject AdmAlarmObserverEnabled;

        /// <summary>
        /// A write of true starts the locate loop and a write of false stops it, through
        /// ChangedIndication. Its source synchronization also decides whether the loop keeps
        /// running.
        /// </summary>
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.LocateDevice", "3a5175be-9c1a-4aaa-bf3d-f4ffd36271d0", "Locate device",
            "DAP parameter")]
        [NoConstraints]
        [VirtualDeviceParameter]
        [DAWritable(FreezeSessionBeforeWrite = false)]
        [SessionOnlyDataObject]
        [SourceSynchronizedForwarder("LocateTimeout")]
        public BooleanDataObject LocateDevice;

        /// <summary>
        /// Read only at the start of each locate run to derive the blink period in milliseconds. It
        /// is never refreshed from the device.
        /// </summary>
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.LocateTimeout", "fd45e720-c072-4034-95d9-bdef38578f2b", "Timeout for \"Locate device\"",
            "DAP parameter")]
        [DeviceParameter]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Never)]
        public U32DataObject LocateTimeout;

        /// <summary>
        /// Written by the locate loop (value 2) and the stop sequence (value 3).
        /// </summary>
        [DeviceParameterWritable]
        [NoConstraints]
        // Do not store the last value as it is write only and as it is storange in non volatile memory (like other settings)
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Never)]
        public U32DataObject Command;

        /// <summary>
        /// Needed because ChangedIndication has no incoming context to create new sequence contexts
        /// from.
        /// </summary>
        private string _sequenceDomain;   // To create new sequence contexts in an event handler: need to know the sequence domain
        private IExplicitDataObjectCommunicationServer _explicitCommServer;
        private IModuleTimerServer _moduleTimerServer;

        /// <summary>
        /// Compared by reference. A loop whose own context is no longer this value ends at its next
        /// check.
        /// </summary>
        private SequenceContext _currentLocateContext;  // Indicates if the device is currently in locating mode (null if not locating).
    }
}
