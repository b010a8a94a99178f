/*
 * Extends the offline physical block with device-connected behaviour: attributed fields declare
 * the block's device parameters and commands, and the methods turn command executions and one
 * change notification into device reads and writes. Initialize sets up one of two modes from
 * initData: a session mode holding a session manager, or a device mode holding a communication
 * server, sequence domain and main port. Decorate then wires the matching handlers. Lock commands
 * change WRITE_LOCKING and apply the session, and two device commands set FACTORY_RESET.Value
 * directly. Resetting the bus address and refreshing cyclic objects run as resumable sequences
 * whose _Impl methods jump on ExecutionPosition to carry on after each awaited response.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Filters;
using Caltevia.DeviceModel.Structure;
using Caltevia.DeviceModel;
using DataAccessServiceProvider = PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using CommunicationContext = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// Decorate subscribes each non-session instance to TEMP_WRITE_LOCK, and ChangedIndication
    /// requires that record type as its sender.
    /// </summary>
    public class PhysicalBlockOnline : PhysicalBlockOffline, ISyncSubscriber
    {
        /// <summary>
        /// Shared target of all three device commands: RestartDevice stores 2506, which is also the
        /// declared default, and ResetToFactoryDefaults stores 1. ResetBusAddress instead writes
        /// 2712 through the communication server, and only after SET_ADDRESS_SUPPORTED reads as
        /// true.
        /// </summary>
        [NoConstraints]
		[DeviceParameterWritable(),FireEventOnEveryWriteAccess]
		[ConstantDeviceFilter(0,typeof(U16ToI32))]
        [ConstantEnumerationDefault(2506)]
        [ConstantEnumerationEnum(typeof(EFactoryReset), 2506, 1, 3)]
        [ConstantContextEntry(CommunicationContext.EContextEntry.MayFail,true)]
        [ConstantLabel("FACTORY_RESET")]
        public NonExtendableEnumerationDataObject FACTORY_RESET;

        /// <summary>
        /// The lock commands can only run while the connection state is Connected; the same rule
        /// applies to the device commands below.
        /// </summary>
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "$.CommunicationInformation.ConnectionState", PrireLin.DataTypes.EConnectionState.Connected)]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.ActivateWriteLock.Caption", "00c6c326-2bf0-48e2-91a1-1ae7810a3690", "Activate Write Lock", "Text shown on command button which activates the software write lock in device")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.ActivateWriteLock.Help", "198629d4-606f-473b-a488-6d9ceab8f31b", "Activates the Write Lock in device", "Help shown for command button which activates the software write lock in device")]
        [SessionOnlyDataObject]
        [NoConstraints]
        public SessionFreezingCommandDataObject ActivateWriteLock;

        /// <summary>
        /// Counterpart of ActivateWriteLock: its handler stores false in WRITE_LOCKING. Both lock
        /// commands get handlers only when Decorate runs with isSession set.
        /// </summary>
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "$.CommunicationInformation.ConnectionState", PrireLin.DataTypes.EConnectionState.Connected)]
        [NoConstraints]
        [SessionOnlyDataObject]
        public SessionFreezingCommandDataObject DeactivateWriteLock;

        /// <summary>
        /// Gets its handler only for non-session instances; the handler stores 2506 in
        /// FACTORY_RESET and reports success at once, without waiting for a device reply.
        /// </summary>
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.RestartDevice.Help", "66dd2cde-d9f1-4982-b090-1755cd0725c7", "Restarts the device", "Help shown for command button which restarts the device")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.RestartDevice.Caption", "5ca568b4-9f65-4678-a221-13fda9b74d06", "Restart device", "Text shown on command button which restarts the device")]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "$.CommunicationInformation.ConnectionState", PrireLin.DataTypes.EConnectionState.Connected)]
        [NoConstraints]
        public CommandDataObject RestartDevice;

        /// <summary>
        /// The handler stores 1 in FACTORY_RESET and reports success immediately, like
        /// RestartDevice.
        /// </summary>
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.ResetToFactoryDefaults.Help", "bfa7df86-3bd5-434b-b07a-0919fb552998", "Resets to factory defaults", "Help shown for command button which resets the device to factory defaults")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.ResetToFactoryDefaults.Caption", "0ab3b884-6d2a-4a20-a910-76651998c220", "Reset to factory defaults", "Text shown on command button which resets the device to factory defaults")]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "$.CommunicationInformation.ConnectionState", PrireLin.DataTypes.EConnectionState.Connected)]
        [NoConstraints]
        public CommandDataObject ResetToFactoryDefaults;

        /// <summary>
        /// Unlike the other two device commands, its handler runs a sequence and can finish with an
        /// error, which happens when the device reports SET_ADDRESS_SUPPORTED as false.
        /// </summary>
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.ResetBusAddress.Help", "b49c6b42-5a81-4a08-b664-63f75cccb707", "Reset bus address", "Help shown for command button which resets the bus address to defaults")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.ResetBusAddress.Caption", "8f4d8e35-69b6-4655-bd83-30f37580aee9", "Reset bus address", "Text shown on command button which resets the bus address to defaults")]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "$.CommunicationInformation.ConnectionState", PrireLin.DataTypes.EConnectionState.Connected)]
        [NoConstraints]
        public CommandDataObject ResetBusAddress;



        #region DataVCRecords

        /// <summary>
        /// Written only by the two lock command handlers, inside the session. The device value
        /// passes through a U16ToBoolean filter built with the arguments 0 and 2457, and it is
        /// refreshed cyclically.
        /// </summary>
        [NoConstraints]
        [ConstantDeviceFilter(0,typeof(U16ToBoolean),0,2457)]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [DAWritable()]
        [ConstantLabel("WRITE_LOCKING")]
        [DeviceParameterWritable()]
        public BooleanDataObject WRITE_LOCKING;

        #endregion

        #region VC4: PHYSICAL BLOCK

        /// <summary>
        /// Device bytes become a 32-bit value and then a set of EDiagnosis_PAProfile flags,
        /// starting with no flags set; DIAGNOSIS_MASK uses the same conversion.
        /// </summary>
        [DeviceParameter()]
        [ConstantDeviceFilter(typeof(ByteArrayToU32))]
        [NoConstraints]
        [ConstantBitEnumerationDefault(0)]
        [ConstantLabel("DIAGNOSIS")]
        public GenericNonExtendableBitEnumerationDataObject<EDiagnosis_PAProfile> DIAGNOSIS;


        [DeviceParameter()]
        [NoConstraints]
        [ConstantLabel("DIAGNOSIS_EXTENSION")]
        public ByteArrayDataObject DIAGNOSIS_EXTENSION;




        [DeviceParameter()]
        [ConstantDeviceFilter(typeof(ByteArrayToU32))]
        [NoConstraints]
        [ConstantBitEnumerationDefault(0)]
        [ConstantLabel("DIAGNOSIS_MASK")]
        public GenericNonExtendableBitEnumerationDataObject<EDiagnosis_PAProfile> DIAGNOSIS_MASK;


        [DeviceParameter()]
        [NoConstraints]
        [ConstantLabel("DIAGNOSIS_MASK_EXTENSION")]
        public ByteArrayDataObject DIAGNOSIS_MASK_EXTENSION;




        /// <summary>
        /// Device bytes are read as ASCII text and then padded or trimmed on the right to a length
        /// of 32. The serial number, device ID and revision strings use the same two filter stages
        /// with a length of 16.
        /// </summary>
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [DeviceParameter()]
        [ConstantDeviceFilter(0,typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1,typeof(StringPadAndTrimRight),32)]
        [NoConstraints]
        [ConstantLabel("DEVICE_CERTIFICATION")]
        public StringDataObject DEVICE_CERTIFICATION;

        [NoConstraints()]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [ConstantDeviceFilter(0,typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1,typeof(StringPadAndTrimRight),16)]
        [DeviceParameter()]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_ID.Label", "9b40de2c-b706-4934-a1f0-268dfafb02b8", "Device ID", "Label of Physical Block 'DEVICE_ID' field")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_ID.Help", "40562be7-1dad-49a6-b536-6d198e693b7f", "Device ID", "Help for Physical Block 'DEVICE_ID' field")]
        public StringDataObject DEVICE_ID;

        [DeviceParameter()]
        [NoConstraints]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        public U16DataObject DEVICE_MAN_ID;

        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_SER_NUM.Help", "a0ed014c-1fc1-4cfe-a92b-d9d380d132b6", "Device Serial number", "Help for Physical Block 'DEVICE_SER_NUM' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_SER_NUM.Label", "15ca7627-c191-49cf-be19-6cc645cc6a57", "Serial number", "Label of Physical Block 'DEVICE_SER_NUM' field")]
        [DeviceParameter(),NoConstraints()]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [ConstantDeviceFilter(0,typeof(ByteArrayToASCIIString)),ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        public StringDataObject DEVICE_SER_NUM;

        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.SOFTWARE_REVISION.Help", "fbaf9af7-f8b6-4789-a1cd-4a221b7816cc", "Software revision", "Help for Physical Block 'SOFTWARE_REVISION' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.SOFTWARE_REVISION.Label", "d1fa6982-df27-4e39-9c89-2749dd2fdab6", "Software revision", "Label of Physical Block 'SOFTWARE_REVISION' field")]
        [NoConstraints,DeviceParameter()]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [ConstantDeviceFilter(0,typeof(ByteArrayToASCIIString)),ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        public StringDataObject SOFTWARE_REVISION;

        [DeviceParameter,NoConstraints]
        [ConstantDeviceFilter(0,typeof(ByteArrayToASCIIString)),ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        public StringDataObject HARDWARE_REVISION;

        [DeviceParameter()]
        [NoConstraints()]
        [ConstantLabel("IM_REV")]
        public U16DataObject IM_REV;

        /// <summary>
        /// Re-read from the device at the start of every ResetBusAddress sequence. Its value,
        /// converted from a single byte, decides whether the reset is written or the command fails.
        /// </summary>
        [NoConstraints()]
        [ConstantDeviceFilter(typeof(U8ToBoolean))]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType, CommunicationContext.RefreshType.Cyclic)]
        [DeviceParameter()]
        [ConstantLabel("SET_ADDRESS_SUPPORTED")]
        public BooleanDataObject SET_ADDRESS_SUPPORTED;

        [DeviceParameter,NoConstraints]
        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [ConstantLabel("DTM_COMM_PROFILE_REV")]
        public U16DataObject DTM_COMM_PROFILE_REV;

        [ConstantContextEntry(CommunicationContext.EContextEntry.RefreshType,CommunicationContext.RefreshType.Cyclic)]
        [DeviceParameter()]
        public DS_68_DataRecord FEATURE;
        #endregion

        #region TransDiag


        /// <summary>
        /// Bound to the device parameter named DEV_STATUS, not to the field name.
        /// </summary>
        [DeviceParameter("DEV_STATUS")]
        public NE107StatusRecord NE107_STATUS_ARRAY;
        #endregion
         
        /// <summary>
        /// A one-byte device value is widened to I32 and shown as an EWriteProtection entry, with 0
        /// as the default.
        /// </summary>
        [ConstantLabel("HW_WRITE_PROTECTION")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DeviceParameter()]
        [ConstantEnumerationEnum(typeof(EWriteProtection))]
        [ConstantEnumerationDefault(0)]
        [NoConstraints()]
        public NonExtendableEnumerationDataObject HW_WRITE_PROTECTION;

        /// <summary>
        /// Initialize sets this only when initData has no SessionManager. Both sequences send their
        /// device requests through it.
        /// </summary>
        private IExplicitDataObjectCommunicationServer _explicitCommServer;
        /// <summary>
        /// Given to each SequenceContext that ChangedIndication and the ResetBusAddress handler
        /// create. The public sequence methods fall back to a context with no domain when they are
        /// passed null.
        /// </summary>
        private string _sequenceDomain;
        /// <summary>
        /// Set only in session mode; both lock handlers unfreeze and apply through it.
        /// </summary>
        private DataAccessServiceProvider.IDatasetSessionManager _sessionManager;
        /// <summary>
        /// Used only to reach the transducer blocks of the online device model when a write-lock
        /// change calls for refreshing their sensor settings.
        /// </summary>
        private IDeviceModelStaticMainPort _mainPort;

        #region Methods

        #region ChangedIndication for Cyclic Data Objects
        /// <summary>
        /// Reacts to a change of the TEMP_WRITE_LOCK record by building a list of objects whose
        /// device values may now differ, then starting a sequence that reads them all back in one
        /// request.
        /// </summary>
        public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
        {
            TEMP_WRITE_LOCK_VirtRecord item = sender as TEMP_WRITE_LOCK_VirtRecord;
            DbC.Require(this, item != null, "Invalid sender object!");
            // The refresh happens only when the value really changed, the record is synchronized
            // with its source, and bit 0 is set; any other notification is ignored.
            if(reason.ValueChanged && item.IsSourceSynchronized && item.BitfieldBits[0].Value)
            {
                List<IDataObjectBase> objects = new List<IDataObjectBase>();

                // These two block-level objects are re-read on every accepted notification.
                objects.Add(this.CALTEVIA_MODE);
                objects.Add(this.COND_STATUS_DIAG);

                // With bit 1 also set, the list grows by eight sensor objects for each of four
                // transducer blocks: 2 + 4 × 8 = 34 objects, against 2 when only bit 0 is set.
                if (item.BitfieldBits[1].Value)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // The main port's online model is cast to SystemOnlineDeviceModel to reach
                        // VCTransducerBlock entries 0 through 3.
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_BI_MODE);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_MODE);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_ON_TIME);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_WIRE_CHECK);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_A_MODE);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_A_WIRE_CHECK);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_B_MODE);
                        objects.Add((this._mainPort.OnlineDeviceModel as SystemOnlineDeviceModel).VCTransducerBlock[i].SENSOR_B_WIRE_CHECK);
                    }
                }

                // Each accepted notification starts its own sequence with a new context in this
                // object's domain.
                SequenceContext context = new SequenceContext(this._sequenceDomain);
                this.Sequence_UpdateCyclicObjects(context, objects.ToArray());
            }
        }


        /// <summary>
        /// Starts the refresh sequence. A null context is replaced by a new one, and a disposed
        /// context is rejected, because it belongs to a finished run.
        /// </summary>
        public void Sequence_UpdateCyclicObjects(SequenceContext context, IDataObjectBase[] objectsToUpdate)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is registered as the step function, so each time the coroutine runner
            // resumes the sequence it goes through the proxy.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_UpdateCyclicObjects_Proxy);
            // The array is passed as a single object, so it lands whole in SequenceParameters[0],
            // where the proxy casts it back.
            CoRoutine.ExecuteSequence(context, (Object)objectsToUpdate);
        }

        /// <summary>
        /// Recovers the object list saved in the context and runs the next step of the sequence.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_UpdateCyclicObjects_Proxy(SequenceContext context)
        {
            Sequence_UpdateCyclicObjects_Impl(context, (IDataObjectBase[])context.SequenceParameters[0]);
        }

        /// <summary>
        /// Resumable body with two stages. Position 0 issues the read, and position 1 only marks
        /// the sequence Finished. A negative position means the sequence was never started, and a
        /// position above 1 means it already ended; both throw.
        /// </summary>
        private void Sequence_UpdateCyclicObjects_Impl(SequenceContext context, IDataObjectBase[] objectsToUpdate)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition == 1)
                goto Position1;
            if (context.ExecutionPosition > 1)
                throw new ExecutionFinishedException();

            // The read runs in a child context, so its response is awaited by this sequence.
            _explicitCommServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, objectsToUpdate);
            context.Yield();
            // When WaitForResponse(1) returns false, BreakAfterYield is set and control moves
            // straight to Position1 in this same call. Otherwise the method stores its state and
            // returns, and a later resume with position 1 lands at Position1.
            if (!context.WaitForResponse(1))
            {
                context.BreakAfterYield = true;
                goto Position1;
            }
            goto SAVE_STATE;

            Position1:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

            // Writes the argument back into the context so that the proxy can pass it in again
            // when the sequence resumes.
            SAVE_STATE:
            context.SequenceParameters[0] = objectsToUpdate;
        }
        #endregion


        /// <summary>
        /// Chooses the instance's mode from initData. Each branch checks that the members it needs
        /// are non-null, so a missing entry fails here and not later in a handler.
        /// </summary>
        public override void Initialize(IDictionary initData)
        {
            base.Initialize(initData);

            // A SessionManager entry selects session mode; the device-mode members then stay null,
            // and device-mode members are what the device commands and sequences depend on.
            if (initData["SessionManager"] != null)
            {
                this._sessionManager = initData["SessionManager"] as DataAccessServiceProvider.IDatasetSessionManager;
                DbC.RequireMemberNotNull(this, this._sessionManager);
            }
            else
            {
                this._explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
                this._sequenceDomain = initData["SequenceDomain"] as string;
                this._mainPort = initData["MainPort"] as IDeviceModelStaticMainPort;

                DbC.RequireMemberNotNull(this, this._explicitCommServer, this._sequenceDomain, this._mainPort);
            }
        }

        /// <summary>
        /// Wires command handlers that match the mode Initialize chose. Session instances handle
        /// the lock commands, because those use _sessionManager. Other instances handle the device
        /// commands and the TEMP_WRITE_LOCK subscription, which use the communication server, the
        /// sequence domain and the main port.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            if (isSession)
            {
                this.ActivateWriteLock.ExecuteCommandEvent += ActivateWriteLock_ExecuteCommandEvent;
                this.DeactivateWriteLock.ExecuteCommandEvent += DeactivateWriteLock_ExecuteCommandEvent;
            }
            else
            {
                this.RestartDevice.ExecuteCommandEvent += RestartDevice_ExecuteCommandEvent;
                this.ResetToFactoryDefaults.ExecuteCommandEvent += ResetToFactoryDefaults_ExecuteCommandEvent;
                this.ResetBusAddress.ExecuteCommandEvent += ResetBusAddress_ExecuteCommandEvent;

                // Registers this object so that TEMP_WRITE_LOCK changes reach ChangedIndication.
                this.TEMP_WRITE_LOCK.AddUsingSubscriber(this);
            }
        }

        /// <summary>
        /// Stores true in WRITE_LOCKING, then applies the session and reports success right away,
        /// without checking any result of Apply.
        /// </summary>
        private void ActivateWriteLock_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            this.WRITE_LOCKING.Value = true;

            // A frozen session is unfrozen before Apply is called; an unfrozen one goes straight
            // to Apply.
            if (this._sessionManager.SessionManager.Frozen)
                this._sessionManager.SessionManager.Unfreeze();
            this._sessionManager.SessionManager.Apply();
            e.Command.ExecutionFinishedWithSuccess();
        }

        private void DeactivateWriteLock_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            this.WRITE_LOCKING.Value = false;

            if (this._sessionManager.SessionManager.Frozen)
                this._sessionManager.SessionManager.Unfreeze();
            this._sessionManager.SessionManager.Apply();
            e.Command.ExecutionFinishedWithSuccess();
        }

        /// <summary>
        /// Stores 1 in FACTORY_RESET and completes the command at once.
        /// </summary>
        private void ResetToFactoryDefaults_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            this.FACTORY_RESET.Value = 1;
            e.Command.ExecutionFinishedWithSuccess();
        }

        /// <summary>
        /// Stores 2506 in FACTORY_RESET and completes the command at once.
        /// </summary>
        private void RestartDevice_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            this.FACTORY_RESET.Value = 2506;
            e.Command.ExecutionFinishedWithSuccess();
        }

        /// <summary>
        /// Does not complete the command itself. The command is handed to the sequence, which
        /// reports success or error once the device has answered.
        /// </summary>
        private void ResetBusAddress_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            SequenceContext context = new SequenceContext(this._sequenceDomain);
            
            this.Sequence_ExecuteOnline(context, e.Command);
        }

        /// <summary>
        /// Starts the bus-address reset sequence, with the same null and disposed context handling
        /// as Sequence_UpdateCyclicObjects. The command travels as SequenceParameters[0].
        /// </summary>
        public void Sequence_ExecuteOnline(SequenceContext context, CommandDataObject command)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ExecuteOnline_Proxy);
            CoRoutine.ExecuteSequence(context, (Object)command);
        }

        /// <summary>
        /// Recovers the command from the context and runs the next step.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_ExecuteOnline_Proxy(SequenceContext context)
        {
            Sequence_ExecuteOnline_Impl(context, (CommandDataObject)context.SequenceParameters[0]);
        }

        /// <summary>
        /// Three stages. Position 0 reads SET_ADDRESS_SUPPORTED, position 1 checks it and writes
        /// the reset value, and position 2 confirms the write. Positions above 2 throw, because the
        /// sequence has already ended.
        /// </summary>
        private void Sequence_ExecuteOnline_Impl(SequenceContext context, CommandDataObject command)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition == 1)
                goto Position1;
            if (context.ExecutionPosition == 2)
                goto Position2;
            if (context.ExecutionPosition > 2)
                throw new ExecutionFinishedException();

            // Reads the flag from the device first, so the decision rests on a current value
            // rather than an older cached one.
            this._explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), this.SET_ADDRESS_SUPPORTED);
            context.Yield();
            if (!context.WaitForResponse(1))
            {
                context.BreakAfterYield = true;
                goto Position1;
            }
            goto SAVE_STATE;

            // Checks that the response received is a read response before the flag value is used.
            Position1:
            DbC.AssertResponseType(typeof(PhysicalBlockOnline), context, typeof(ExplicitDataObjectCommunicationClientData.ReadDataObjectResponse));

            if (this.SET_ADDRESS_SUPPORTED.Value)
            {
                // Writes 2712 to FACTORY_RESET as a U16 value through the communication server;
                // the FACTORY_RESET.Value property is left unchanged.
                this._explicitCommServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 0, new IDataObjectBase[] { this.FACTORY_RESET },
                                                                  new CoDIAValue[] { new U16Value((ushort)2712) });
                context.Yield();
                if (!context.WaitForResponse(2))
                {
                    context.BreakAfterYield = true;
                    goto Position2;
                }
                goto SAVE_STATE;
            }
            else
            {
                // When the flag is false, the command is reported as failed and the sequence ends
                // without writing anything.
                command.ExecutionFinishedWithError();
                goto END;
            }

            // Checks that the response received is a write response, then reports success and
            // falls through to END.
            Position2:
            DbC.AssertResponseType(typeof(PhysicalBlockOnline), context, typeof(ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse));
            command.ExecutionFinishedWithSuccess();

            // Both the error path and the success path end here, marking the sequence Finished.
            END:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

            // Saves the command so that the proxy can pass it in again when the sequence resumes
            // after its response.
            SAVE_STATE:
            context.SequenceParameters[0] = command;
        }

        #endregion

    }
}
