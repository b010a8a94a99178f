/*
 * Holds the session-only details of one slave device, together with a summary of its diagnosis and
 * a command that assigns it a new bus address. Two summary bit enumerations are derived from
 * diagnosis members of SlaveDiag by a nested listening dependency. Initialize must run before the
 * command is used, because it stores the sequence domain, the main port and the communication
 * server that the command needs. When the command fires in a session, the argument is validated
 * and an asynchronous sequence is started. That sequence writes a SetSlaveAddress datagram as a
 * device parameter, suspends until the write response arrives, and then ends the command with
 * success or an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using PrireLin.DataTypes;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PnpbDtm.Shared;
using WriteDeviceParametersResponse = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.WriteDeviceParametersResponse;

namespace PnpbDtm.DeviceModel.Structure {
   public class SlaveDetails : DataObjectContainerBase {
      [VirtualDeviceParameter]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Address", "398875e6-0f37-445b-9cb9-dff3a2e1522e", "Device address", "FAP parameter")]
      [NoConstraints]
      [SessionOnlyDataObject]
      public U8DataObject Address;
      [VirtualDeviceParameter]
      [NoConstraints]
      [SessionOnlyDataObject]
      public U16DataObject IdentNumber;
      /// <summary>
      /// Kept in step with IdentNumber as four uppercase hex digits, so for example 4660 is shown
      /// as "0x1234".
      /// </summary>
      [VirtualDeviceParameter]
      [ParameterDependency(typeof(StringFormatParameterDependency), new object[] { "0x{0:X4}" }, new string[] { "IdentNumber" })]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.IdentNumberHexString", "27a6e89a-96ae-4081-ac76-87993d4e29e9", "Ident number", "FAP parameter")]
      [NoConstraints]
      [SessionOnlyDataObject]
      public StringDataObject IdentNumberHexString;

      [VirtualDeviceParameter]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Tag", "5f264d66-7a47-48b4-9961-2a7582f322ab", "Tag", "FAP parameter")]
      [NoConstraints]
      [SessionOnlyDataObject]
      public LocalizedStringDataObject Tag;

      [VirtualDeviceParameter]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.Manufacturer.Label", "52bc1956-3131-4691-8701-1657814df083", "Manufacturer", "FAP parameter")]
      [IsNotApplicable]
      [NoConstraints]
      [SessionOnlyDataObject]
      public LocalizedStringDataObject Manufacturer;
      [VirtualDeviceParameter]
      [IsNotApplicable]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.DeviceID", "e923c614-a667-40c1-9894-544115796e91", "Device ID", "FAP parameter")]
      [NoConstraints]
      [SessionOnlyDataObject]
      public LocalizedStringDataObject DeviceIdOrderId;

      /// <summary>
      /// Source of the diagnosis members that the two summary objects below listen to.
      /// </summary>
      [DeviceParameter]
      public SlaveDiagRecord SlaveDiag;

      /// <summary>
      /// Its ExecuteCommandEvent is handled by SetSlaveAddress_ExecuteCommandEvent, which is hooked
      /// up only for session instances in Decorate.
      /// </summary>
      [VirtualDeviceParameter]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.SetSlaveAddress", "1ec6c5bf-5be5-4d4d-ade4-abcf0510eabf", "Send 'Set address' command", "FAP parameter")]
      [SourceSynchronizedForwarder("Address")]
      [NoApplyOnWrite, NoConstraints, DAWritable]
      [SessionOnlyDataObject]
      public CommandDataObject SetSlaveAddress;

      /// <summary>
      /// Bit 0 is set by DiagStatusSummaryDependency only while all four listed SlaveDiag members
      /// are zero and no other bit of this object is set. Otherwise bit 0 is cleared.
      /// </summary>
      [VirtualDeviceParameter]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.CustomPnDiagnosis_Status", "54c0e0a1-0da2-42ff-b16e-db421d040637", "PnDiagnosis status", "FAP parameter as summary of all profile specific diagnosis entries")]
      [ConstantBitEnumerationEnum(typeof(ECustomDeviceStatus))]
      [Dependency(typeof(DiagStatusSummaryDependency), "SlaveDiag.StationStatus1_Status",
                                                       "SlaveDiag.StationStatus2",
                                                       "SlaveDiag.StationStatus3",
                                                       "SlaveDiag.PAProfileDiagnosis_Status")]
      [ConstantBitEnumerationDefault((UInt32)0)]
      [NoConstraints]
      [IsNotApplicable]
      [SessionOnlyDataObject]
      public NonExtendableBitEnumerationDataObject CustomPnDiagnosis_Status;
      
      [VirtualDeviceParameter]
      [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Fap.SlaveDetails.CustomPnDiagnosis_Diag", "88b0dbdc-f5ab-411f-a953-66018f035eac", "PnDiagnosis diag", "FAP parameter as summary of all profile specific diagnosis entries")]
      [ConstantBitEnumerationEnum(typeof(ECustomDeviceDiag))]
      [Dependency(typeof(DiagStatusSummaryDependency), "SlaveDiag.StationStatus1_Diag",
                                                       "SlaveDiag.PAProfileDiagnosis_Diag")]
      [ConstantBitEnumerationDefault((UInt32)0)]
      [NoConstraints]
      [IsNotApplicable]
      [SessionOnlyDataObject]
      public NonExtendableBitEnumerationDataObject CustomPnDiagnosis_Diag;

      /// <summary>
      /// Listens to bit enumeration arguments and keeps bit 0 of its target as an "everything
      /// clear" marker. The target is marked applicable only while its value is nonzero.
      /// </summary>
      private class DiagStatusSummaryDependency : ExtendedListeningDependencyBase {
         public override void PerformDbCChecks() {
            foreach (IAttribute arg in base.Arguments) {
               DbC.Assert(this, arg is BitEnumerationDataObjectBase, "Only 'BitEnumerationDataObjectBase's are allowed as arguments!");
            }
            DbC.Assert(this, base.DataObject is BitEnumerationDataObjectBase, "Only 'BitEnumerationDataObjectBase' is allowed as target object!");
         }

         public override bool Calculatable() {
            return true;
         }

         /// <summary>
         /// Any publishing reason other than a value change is ignored, so flag-only changes cause
         /// no recalculation.
         /// </summary>
         protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument) {
            return reason.ValueChanged;
         }

         /// <summary>
         /// Trace: if every argument is 0 and the target is 0, the target becomes 1 and is
         /// applicable. If an argument is 4 and the target is 1, bit 0 is cleared, so the target
         /// becomes 0 and is not applicable. If the target is 6, bits other than bit 0 already
         /// count as a displayed error, so it stays 6.
         /// </summary>
         public override void Calculate(object sender) {
            BitEnumerationDataObjectBase customStatusDataObject = base.DataObject as BitEnumerationDataObjectBase;

            bool isAnyOtherStatusErrorDisplayed = false;
            foreach (BitEnumerationDataObjectBase item in base.Arguments) {
               if (item.Value != 0) {
                  isAnyOtherStatusErrorDisplayed = true;
                  break;
               }
            }

            // Bits of the target other than bit 0 also block the marker, so bit 0 is never set
            // alongside them.
            isAnyOtherStatusErrorDisplayed |= ((customStatusDataObject.Value & ~1u) != 0);

            if (isAnyOtherStatusErrorDisplayed) {
               if ((customStatusDataObject.Value & 1u) != 0) {
                  customStatusDataObject.Value = customStatusDataObject.Value & ~1u;
               }
            } else {
               if ((customStatusDataObject.Value & 1u) == 0) {
                  customStatusDataObject.Value = 1u;
               }
            }
            // The value can only be zero when some argument or other bit is nonzero, and then the
            // object is hidden as not applicable.
            customStatusDataObject.IsApplicable = (customStatusDataObject.Value != 0);
         }
      }

      /// <summary>
      /// These three are set in Initialize and used by the address command and its sequence.
      /// </summary>
      private string _sequenceDomain;
      private StaticMainPort _staticMainPort;
      private IDeviceModelCommunicationServer _dmCommServer;

      public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession) {
         base.Decorate(name, forceInternal, initializationFinished, isSession);
         // Only the session instance reacts to the command, so a non-session instance never sends
         // datagrams.
         if (isSession) {
            this.SetSlaveAddress.ExecuteCommandEvent += this.SetSlaveAddress_ExecuteCommandEvent;
         }
      }

      /// <summary>
      /// Requires the init data to hold "SequenceDomain" as a string and "MainPort" as a
      /// StaticMainPort. A wrong type becomes null through the as-casts and fails the not-null
      /// contract.
      /// </summary>
      public override void Initialize(IDictionary initData) {
         base.Initialize(initData);
         _sequenceDomain = initData["SequenceDomain"] as string;
         _staticMainPort = initData["MainPort"] as StaticMainPort;
         DbC.RequireMemberNotNull(this, _sequenceDomain, _staticMainPort);
         _dmCommServer = _staticMainPort.GetMergingDeviceModelParentCommunication(new DeviceModelCommunicationClient());
         DbC.RequireMemberNotNull(this, _dmCommServer);
      }


      /// <summary>
      /// Expects an argument of the form "address;locked", such as "5;true". A null or empty
      /// argument, "2;true" (below 3), "127;false" (above 126), "5;yes" or "5" alone all end the
      /// command with the error "argument".
      /// </summary>
      private void SetSlaveAddress_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e) {
         if (string.IsNullOrEmpty(e.Argument)) {
            e.Command.ExecutionFinishedWithError("argument");
            return;
         }
         string[] arguments = e.Argument.Split(';');
         UInt32 newAddr = 0;
         bool newAddrLocked = false;
         if (arguments.Length != 2 || !UInt32.TryParse(arguments[0], out newAddr) || newAddr < 3 || newAddr > 126 || !bool.TryParse(arguments[1], out newAddrLocked)) {
            e.Command.ExecutionFinishedWithError("argument");
            return;
         }
         // The current IdentNumber and Address are passed as the identity and old address of the
         // slave being readdressed.
         SequenceContext context = new SequenceContext(_sequenceDomain);
         Sequence_SetSlaveAddress(context, e.Command, this.IdentNumber.Value, this.Address.Value, newAddr, newAddrLocked);
      }

      // Set slave address in NRT configuration mode
      private void Sequence_SetSlaveAddress_Impl_CE85104E(SequenceContext context, CommandDataObject sender, ushort identNumber, uint oldAddress, uint newAddress, bool newAddressLocked) {
         // The context's ExecutionPosition selects the entry point. A negative value means the
         // sequence was never started, 0 is the first run, 1 resumes after the response, and
         // anything above 1 means it has already finished.
         WriteDeviceParametersResponse response = default(WriteDeviceParametersResponse);
         if (context.ExecutionPosition < 0) {
            throw new ExecutionNotStartedException();
         }
         context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

         string[] dummyError = null; // for C#4.0 compatibility
         byte[] setslaveaddressgramms;
         IDictionary devcontext;
         byte[] svalue;
         DeviceParameterValue[] value;
         // When resuming, the locals are popped in the exact reverse of the push order used before
         // suspending. The two lists must stay mirrored, or the casts fail or values land in the
         // wrong variables.
         if (context.ExecutionPosition != 0) {
            dummyError = (string[])context.PopObject();
            value = (DeviceParameterValue[])context.PopObject();
            svalue = (byte[])context.PopObject();
            response = (WriteDeviceParametersResponse)context.PopObject();
            devcontext = (IDictionary)context.PopObject();
            setslaveaddressgramms = (byte[])context.PopObject();
         }
         // Position 0 builds and sends the request. Position 1 skips straight to reading the
         // result.
         if (context.ExecutionPosition != 1) {
            if (context.ExecutionPosition > 1) {
               throw new ExecutionFinishedException();
            }
            // Breakpoint to debug SequenceFunction (from the first statement to the last)
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
               System.Diagnostics.Debugger.Break();
            }
            // Datagram layout as built here: the command byte follows three zero bytes, then come
            // the old and new address bytes, the ident number as high byte then low byte, and a
            // lock flag of 1 or 0. Addresses are cast to byte, which is lossless because the
            // handler limits new addresses to 3..126.
            svalue = new byte[] {
               (byte)(0x00),
               (byte)(0x00),
               (byte)(0x00),
               (byte)(0x01), // set slave-address command
               (byte)oldAddress,
               (byte)newAddress,
               BitShifter.HiByte(identNumber),
               BitShifter.LoByte(identNumber),
               (byte)(newAddressLocked ? 1 : 0),
               (byte)(0x00)}; // Command datagram
            setslaveaddressgramms = svalue;
            devcontext = new ContextDictionary();
            // The cast unboxes the stored object, so the context entry must hold exactly a ushort
            // or an InvalidCastException is thrown.
            devcontext.Add("ProfinetSlot", ((ushort)Context["ProfinetSlot"]));
            devcontext.Add("Area", Context["Area"]);
            // Profinet device responds always only with the error frame
            devcontext.Add("MayFail", true);
            value = new DeviceParameterValue[] {
               new DeviceParameterValue("SetSlaveAddress", devcontext, 0, new ByteArrayValue(setslaveaddressgramms))};
            // Sends the request under the context's request identifier, so the later result can be
            // read from the context.
            _dmCommServer.WriteDeviceParametersRequest(context.RequestIdentifier, _staticMainPort.DeviceModelCommunicationManager.ConnectionHandle, 0, value);
            context.Yield();
            // If WaitForResponse(1) returns true, the locals and all five call arguments are saved
            // on the context and the method returns. Its next call at position 1 restores them and
            // continues below. The parameter order 0 to 4 must match the casts in the proxy.
            if (context.WaitForResponse(1)) {
               context.PushObject(setslaveaddressgramms);
               context.PushObject(devcontext);
               context.PushObject(response);
               context.PushObject(svalue);
               context.PushObject(value);
               context.PushObject(dummyError);
               context.SequenceParameters[0] = sender;
               context.SequenceParameters[1] = identNumber;
               context.SequenceParameters[2] = oldAddress;
               context.SequenceParameters[3] = newAddress;
               context.SequenceParameters[4] = newAddressLocked;
               return;
            }
            // When no wait is needed, the result is read in this same call instead of after a
            // resume.
            context.BreakAfterYield = true;
         }
         if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
            System.Diagnostics.Debugger.Break();
         }
         response = context.GetResult<WriteDeviceParametersResponse>();
         // Success needs both a successful transaction and a successful result for the single
         // written parameter. Anything else logs the response code and ends the command with the
         // error "transaction".
         if (response.IsSuccessful() && response.DeviceParameters[0].Result.IsSuccess()) {
            sender.ExecutionFinishedWithSuccess();
         }
         else {
            Log.Warn(this, "Transaction write 'SetSlaveAddress' failed: " + response.ResponseCode);
            sender.ExecutionFinishedWithError("transaction");
         }
         // After this point, a further call at position 1 is not expected. Positions above 1 throw
         // ExecutionFinishedException.
         context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      }

      /// <summary>
      /// Entry point that the coroutine runner calls. It unpacks SequenceParameters with casts that
      /// must match the types stored before suspending: CommandDataObject, ushort, uint, uint,
      /// bool.
      /// </summary>
      [SequenceImplementationFoundAttribute]
      private void Sequence_SetSlaveAddress_Proxy_CE85104E(SequenceContext context) {
         object[] parameters = context.SequenceParameters;
         Sequence_SetSlaveAddress_Impl_CE85104E(context, ((CommandDataObject)(parameters[0])), ((ushort)(parameters[1])), ((uint)(parameters[2])), ((uint)(parameters[3])), ((bool)(parameters[4])));
      }

      /// <summary>
      /// Starts the sequence: a null context is replaced by a new one, a disposed context throws,
      /// and the proxy is registered as the function that CoRoutine.ExecuteSequence runs with the
      /// given arguments.
      /// </summary>
      private void Sequence_SetSlaveAddress(SequenceContext context, CommandDataObject sender, ushort identNumber, uint oldAddress, uint newAddress, bool newAddressLocked) {
         SequenceFunction sequence = Sequence_SetSlaveAddress_Proxy_CE85104E;
         if ((context == null)) {
            context = new SequenceContext();
         }
         if (context.IsDisposed()) {
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
         }
         context.ContextInformation.SequenceFunction = sequence;
         CoRoutine.ExecuteSequence(context, sender, identNumber, oldAddress, newAddress, newAddressLocked);
      }

   }
}
