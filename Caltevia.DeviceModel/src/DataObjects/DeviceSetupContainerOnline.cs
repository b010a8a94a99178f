/*
 * Reads the device's mode values and per-transducer sensor settings into this container's editable
 * values, and writes them back to the device, each as a resumable two-step sequence. Initialize
 * stores the communication server and sequence domain and hooks the port's connect and disconnect
 * events, and Decorate attaches the InitializeValues and WriteValues commands to handlers.
 * Initialize must have run before either command fires, because the handlers pass the stored
 * domain to a new SequenceContext and the sequences use the stored server. Each sequence builds a
 * list of session data objects and sends one request. If it has to wait, it saves its locals on
 * the context stack and returns; it then resumes at ExecutionPosition 1 to handle the response and
 * finish the command.
 */
using PrireLin.Frameworks.DataObjects.Communication;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using Caltevia.DeviceModel.Structure;
using System;
using System.Linq;

namespace Caltevia.DeviceModel.DataObjects
{
	public class DeviceSetupContainerOnline : DeviceSetupContainer
	{
		#region Data Elements
		/// <summary>
		/// Command whose execution loads the device values into this container; its
		/// IsSourceSynchronized flag follows the port's connection state.
		/// </summary>
		[DAWritable, VirtualDeviceParameterAttribute, NoConstraints]
		public CommandDataObject InitializeValues;
		
		/// <summary>
		/// Taken from the init data; both sequences send their read or write requests through it.
		/// </summary>
		private IExplicitDataObjectCommunicationServer _explicitCommServer = null;

		/// <summary>
		/// Taken from the init data and given to every SequenceContext that the command handlers
		/// create.
		/// </summary>
		private string _sequenceDomain;
		#endregion// Data Elements

		#region Initialization
		public override void Initialize(IDictionary initData)
		{
			// The base initialization runs first, before the entries specific to this class are
			// read.
			base.Initialize(initData);

			// The "as" casts give null when an entry holds another type; the DbC check below then
			// rejects a null server or domain.
			_explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
			_sequenceDomain = initData["SequenceDomain"] as string;

			// The port is not covered by the DbC check, and its result is used directly, so the
			// init data must hold an OnlinePortBase under this key.
			var port = initData["CurrentPort"] as OnlinePortBase;
			port.ConnectedIndication += new EventHandler(OnlineGuiPort_ConnectedIndication);
			port.DisconnectedIndication += new EventHandler(OnlineGuiPort_DisconnectedIndication);

			// The check runs after the port events are hooked, so a failure here leaves those
			// subscriptions in place.
			DbC.RequireMemberNotNull(this, _explicitCommServer, _sequenceDomain);
		}

		public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
		{
			// The base decoration runs before the command events are attached.
			base.Decorate(name, forceInternal, initializationFinished, isSession);

			// The handlers are added with +=, so each Decorate call adds one more subscription to
			// each command.
			InitializeValues.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(InitializeValues_ExecuteCommandEvent);
			WriteValues.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(WriteValues_ExecuteCommandEvent);
		}
		#endregion //Initialization

		private void OnlineGuiPort_ConnectedIndication(object sender, EventArgs e)
		{
			// While the port is connected, InitializeValues is flagged as synchronized with its
			// source.
			InitializeValues.IsSourceSynchronized = true;
		}

		private void OnlineGuiPort_DisconnectedIndication(object sender, EventArgs e)
		{
			// After a disconnect the flag is cleared again.
			InitializeValues.IsSourceSynchronized = false;
		}

		#region Command Handling
		private void InitializeValues_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
		{
			// Every execution starts a new context, so nothing carries over from an earlier run of
			// the sequence.
			var context = new SequenceContext(_sequenceDomain);
			Sequence_InitializeValues(context, e.Command);
		}


		private void WriteValues_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
		{
			// The write command follows the same pattern: a new context, with the command passed
			// through to the sequence.
			var context = new SequenceContext(_sequenceDomain);
			Sequence_WriteValues(context, e.Command);
		}
		#endregion //Command Handling

		#region CoRoutines

		/// <summary>
		/// Coroutine body that is entered once at position 0 and, if it had to wait, again at
		/// position 1. A negative position means the sequence never started, and a position above 1
		/// means it already finished; both throw. The locals are declared here because a resumed
		/// call must rebuild them from the context stack.
		/// </summary>
		private void Sequence_InitializeValues_Impl_DAE248B2(SequenceContext context, CommandDataObject command) {
			Structure.SystemOnlineSession dodaSession = null;
			List<IDataObjectBase> dodaReadList = null;
			int inx = 0;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 0)
			{
				// The pops run in reverse of the pushes below: inx was pushed last, so it comes
				// off first.
				inx = (int)context.PopObject();
				dodaReadList = (List<IDataObjectBase>)context.PopObject();
				dodaSession = (Structure.SystemOnlineSession)context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// The cast gives null if the session container is not a SystemOnlineSession, and
				// the next lines would then fail on dodaSession.
				dodaSession = ((IDataObjectTreeNode)_datasetSessionManager.SessionManager.Session).Container as Structure.SystemOnlineSession;

				// The list holds two physical-block values plus five per transducer block; with
				// four blocks that is 2 + 4 × 5 = 22 objects.
				dodaReadList = new List<IDataObjectBase>();
				dodaReadList.Add(dodaSession.PhysicalBlock.CALTEVIA_MODE);
				dodaReadList.Add(dodaSession.PhysicalBlock.IDENT_NUMBER_SELECTOR);
				for (inx = 0; inx < dodaSession.VCTransducerBlock.Length; inx++)
				{
				  	dodaReadList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_BI_MODE);
				  	dodaReadList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_MODE);
				  	dodaReadList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_ON_TIME);
				  	dodaReadList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_A_MODE);
				  	dodaReadList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_B_MODE);
				}
				// The request runs on a child context. If WaitForResponse returns true, the state
				// is saved and the method returns until the response arrives. Otherwise
				// BreakAfterYield is set and execution falls straight through to the response
				// handling.
				_explicitCommServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0x32f, dodaReadList.ToArray()); context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(dodaSession);
					context.PushObject(dodaReadList);
					// After the loop inx equals VCTransducerBlock.Length; it is saved only so that
					// the resumed call restores every local.
					context.PushObject(inx);
					// The command goes back into slot 0, where the proxy reads it when the
					// sequence resumes.
					context.SequenceParameters[0] = command;
					return;
				}
				context.BreakAfterYield = true;
			}

			// Handle sequence response
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// The response is only checked for its type; its success is not checked before the
			// values are copied.
			DbC.AssertResponseType(GetType(), context, typeof(ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse));

			// Freeze all Sessions so that no changes are pushed to the real device
			_datasetSessionManager.SessionManager.Freeze();

			// Set defaults in Session
			ResetValuesToDefaults();

			// Set values to Session. The data will be read from device.
			CALTEVIA_MODE.SetVariantValueAndFlags(new I32Value(((I32DataObject)dodaSession.PhysicalBlock.CALTEVIA_MODE).Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			IDENT_NUMBER_SELECTOR.SetVariantValueAndFlags(new I32Value(((I32DataObject)dodaSession.PhysicalBlock.IDENT_NUMBER_SELECTOR).Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			// Block k feeds channels 3k+1 to 3k+3: SENSOR_MODE sets channel 3k+1 enabled,
			// SENSOR_A_MODE sets 3k+2 and SENSOR_B_MODE sets 3k+3. For example, block 2's
			// SENSOR_A_MODE sets BI_Channel8_Enabled. Fixed indexes 0 to 3 require at least four
			// transducer blocks.
			BI_Channel2_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[0].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel3_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[0].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel5_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[1].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel6_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[1].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel8_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[2].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel9_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[2].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel11_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[3].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel12_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[3].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			// Each block's SENSOR_ON_TIME goes to the on-time value of the first channel in its
			// group of three (1, 4, 7, 10).
			BI_Channel1_SensorOnTime.SetVariantValueAndFlags(new I32Value(dodaSession.VCTransducerBlock[0].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel4_SensorOnTime.SetVariantValueAndFlags(new I32Value(dodaSession.VCTransducerBlock[1].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel7_SensorOnTime.SetVariantValueAndFlags(new I32Value(dodaSession.VCTransducerBlock[2].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel10_SensorOnTime.SetVariantValueAndFlags(new I32Value(dodaSession.VCTransducerBlock[3].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel1_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[0].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel4_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[1].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel7_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[2].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			BI_Channel10_Enabled.SetVariantValueAndFlags(new BooleanValue(dodaSession.VCTransducerBlock[3].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
			// Only block 0's BI mode is loaded, as channel 1's mode.
			BI_Channel1_Mode.SetVariantValueAndFlags(new I32Value((int)dodaSession.VCTransducerBlock[0].SENSOR_BI_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);

			// This runs after every value has been set from the device data.
			ResetSessionModified();

			// The command reports success once the type assertion passes.
			command.ExecutionFinishedWithSuccess();


			// Marking the context Finished makes any further call at a position above 1 throw.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// SequenceFunction takes only the context, so the proxy takes the command from
		/// SequenceParameters[0]. That slot is filled from the array given to ExecuteSequence, or
		/// from the save step before the sequence waited.
		/// </summary>
		[SequenceImplementationFoundAttribute]
		private void Sequence_InitializeValues_Proxy_DAE248B2(SequenceContext context) {
			var parameters = context.SequenceParameters;
			Sequence_InitializeValues_Impl_DAE248B2(context, (CommandDataObject)parameters[0]);
		}

		/// <summary>
		/// A null context is replaced with a new one, and a disposed context throws. The proxy is
		/// registered before execution starts, so a resumed run finds the same body.
		/// </summary>
		public void Sequence_InitializeValues(SequenceContext context, CommandDataObject command) {
			var function = new SequenceFunction(Sequence_InitializeValues_Proxy_DAE248B2);
			if((object)context == default(SequenceContext)) context = new SequenceContext();
			if(context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, new object[] { command });
		}

		/// <summary>
		/// Same two-step structure as the read sequence, with five locals saved across the wait.
		/// </summary>
		private void Sequence_WriteValues_Impl_486773E6(SequenceContext context, CommandDataObject command) {
			Structure.SystemOnlineSession dodaSession = null;
			List<IDataObjectBase> dodaWriteList = null;
			int inx = 0;
			ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse response = null;
			string[] errorMessages = null;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 0)
			{
				// Pops run in reverse of the five pushes below, so errorMessages comes off first
				// and dodaSession last.
				errorMessages = (string[])context.PopObject();
				response = (ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse)context.PopObject();
				inx = (int)context.PopObject();
				dodaWriteList = (List<IDataObjectBase>)context.PopObject();
				dodaSession = (Structure.SystemOnlineSession)context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				dodaSession = ((IDataObjectTreeNode)_datasetSessionManager.SessionManager.Session).Container as Structure.SystemOnlineSession;

				((I32DataObject)dodaSession.PhysicalBlock.CALTEVIA_MODE).Value = ((I32DataObject)CALTEVIA_MODE).Value;
				((I32DataObject)dodaSession.PhysicalBlock.IDENT_NUMBER_SELECTOR).Value = ((I32DataObject)IDENT_NUMBER_SELECTOR).Value;

				// The editable channel values are copied to the device session only when CALTEVIA_MODE
				// is 1. In any other mode the sensor parameters in the session are left as they
				// were.
				if (((I32DataObject)CALTEVIA_MODE).Value == 1)
				{
				   	// This is the reverse of the load mapping: channels 3k+1, 3k+2 and 3k+3 go to
				   	// block k's SENSOR_MODE, SENSOR_A_MODE and SENSOR_B_MODE.
				   	dodaSession.VCTransducerBlock[0].SENSOR_MODE.Value = BI_Channel1_Enabled.Value;
				   	dodaSession.VCTransducerBlock[0].SENSOR_A_MODE.Value = BI_Channel2_Enabled.Value;
				   	dodaSession.VCTransducerBlock[0].SENSOR_B_MODE.Value = BI_Channel3_Enabled.Value;
				   	dodaSession.VCTransducerBlock[1].SENSOR_MODE.Value = BI_Channel4_Enabled.Value;
				   	dodaSession.VCTransducerBlock[1].SENSOR_A_MODE.Value = BI_Channel5_Enabled.Value;
				   	dodaSession.VCTransducerBlock[1].SENSOR_B_MODE.Value = BI_Channel6_Enabled.Value;
				   	dodaSession.VCTransducerBlock[2].SENSOR_MODE.Value = BI_Channel7_Enabled.Value;
				   	dodaSession.VCTransducerBlock[2].SENSOR_A_MODE.Value = BI_Channel8_Enabled.Value;
				   	dodaSession.VCTransducerBlock[2].SENSOR_B_MODE.Value = BI_Channel9_Enabled.Value;
				   	dodaSession.VCTransducerBlock[3].SENSOR_MODE.Value = BI_Channel10_Enabled.Value;
				   	dodaSession.VCTransducerBlock[3].SENSOR_A_MODE.Value = BI_Channel11_Enabled.Value;
				   	dodaSession.VCTransducerBlock[3].SENSOR_B_MODE.Value = BI_Channel12_Enabled.Value;

				   	// Channel 1's integer mode is cast to EBiMode without a range check.
				   	dodaSession.VCTransducerBlock[0].SENSOR_BI_MODE.Value = (EBiMode)((I32DataObject)BI_Channel1_Mode).Value;
				   	// The integer on-time is narrowed to UInt16. In C#'s default unchecked
				   	// context, 70000 becomes 70000 − 65536 = 4464.
				   	dodaSession.VCTransducerBlock[0].SENSOR_ON_TIME.Value = (UInt16)((I32DataObject)BI_Channel1_SensorOnTime).Value;
				   	dodaSession.VCTransducerBlock[1].SENSOR_ON_TIME.Value = (UInt16)((I32DataObject)BI_Channel4_SensorOnTime).Value;
				   	dodaSession.VCTransducerBlock[2].SENSOR_ON_TIME.Value = (UInt16)((I32DataObject)BI_Channel7_SensorOnTime).Value;
				   	dodaSession.VCTransducerBlock[3].SENSOR_ON_TIME.Value = (UInt16)((I32DataObject)BI_Channel10_SensorOnTime).Value;
				}

				// Unfreeze reverses the Freeze done when the values were loaded. Apply runs only
				// after the session values above have been assigned.
				_datasetSessionManager.SessionManager.Unfreeze();
				_datasetSessionManager.SessionManager.Apply();

				// The write list always starts with the two physical-block values.
				dodaWriteList = new List<IDataObjectBase>();
				dodaWriteList.Add(dodaSession.PhysicalBlock.CALTEVIA_MODE);
				dodaWriteList.Add(dodaSession.PhysicalBlock.IDENT_NUMBER_SELECTOR);

				// This uses the same CALTEVIA_MODE test as the copy above. The write list then matches
				// what was copied: in any other mode, only the two physical-block values are sent.
				if (((I32DataObject)CALTEVIA_MODE).Value == 1)
				{
					// With four blocks this adds 20 objects, for a total of 22. This matches the
					// read list, although each block's entries are added in a different order from
					// the read list.
					for (inx = 0; inx < dodaSession.VCTransducerBlock.Length; inx++)
					{
					  	dodaWriteList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_BI_MODE);
					  	dodaWriteList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_MODE);
					  	dodaWriteList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_ON_TIME);
					  	dodaWriteList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_A_MODE);
					  	dodaWriteList.Add(dodaSession.VCTransducerBlock[inx].SENSOR_B_MODE);
					}
				}
				// The write request follows the same wait pattern as the read request, with its
				// own request code.
				_explicitCommServer.Sequence_WriteMultipleDataObjectsRequest(context.NewChild(), 0x330, dodaWriteList.ToArray()); context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(dodaSession);
					context.PushObject(dodaWriteList);
					context.PushObject(inx);
					// The response and errorMessages are still null here; they are pushed only so
					// that the pop order stays fixed.
					context.PushObject(response);
					context.PushObject(errorMessages);
					context.SequenceParameters[0] = command;
					return;
				}
				context.BreakAfterYield = true;
			}

			// Handle sequence response
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// The result is taken from the context after the resume or the fall-through.
			response = context.GetResult<ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse>();
			if (!response.IsSuccessful())
			{
			    // On failure, the response code is logged and its message becomes the command's
			    // only error message.
			    Log.Warn(this, "'DeviceSetupContainer.Sequence_WriteValues' failed", context.ExecutionResult.ResponseCode);
			    errorMessages = new string[] { context.ExecutionResult.ResponseCode.Message };
			    command.ExecutionFinishedWithError(errorMessages);
			}
			else
			{
			    // A successful response completes the command without an error list.
			    command.ExecutionFinishedWithSuccess();
			}

			// Marking the context Finished makes any further call at a position above 1 throw.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Like the read proxy, this takes the command from slot 0 of the sequence parameters.
		/// </summary>
		[SequenceImplementationFoundAttribute]
		private void Sequence_WriteValues_Proxy_486773E6(SequenceContext context) {
			var parameters = context.SequenceParameters;
			Sequence_WriteValues_Impl_486773E6(context, (CommandDataObject)parameters[0]);
		}

		/// <summary>
		/// Same entry logic as Sequence_InitializeValues: a null context is replaced, a disposed
		/// one throws, and then the proxy is registered and run.
		/// </summary>
		public void Sequence_WriteValues(SequenceContext context, CommandDataObject command) {
			var function = new SequenceFunction(Sequence_WriteValues_Proxy_486773E6);
			if((object)context == default(SequenceContext)) context = new SequenceContext();
			if(context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, new object[] { command });
		}
		#endregion// CoRoutines

	}
}
