/*
 * Extends the online physical block with three commands. RestartDevice and ResetToFactoryDefaults
 * assign a fixed value to FACTORY_RESET and report success at once. ResetBusAddress runs a
 * resumable sequence: it reads SET_ADDRRESS_SUPPORTED, fails the command if that is false, and
 * otherwise writes the U16 value 2712 to FACTORY_RESET through the explicit communication server.
 * Initialize must run before any command fires, because the handlers use the server and sequence
 * domain it stores; Decorate attaches the handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace RalveZo.DeviceModel.DataObjects
{
    public class PhysicalBlockOnlineDeviceModel: PhysicalBlockOnline
    {
        private IExplicitDataObjectCommunicationServer _explicitCommServer;
        private string _sequenceDomain;

        /// <summary>
        /// The enumeration accepts 2506, 1 and 3, with 2506 as its default; both simple command
        /// handlers below write one of these values.
        /// </summary>
        [ConstantDeviceFilter (0, typeof(PrireLin.Frameworks.DataObjects.Filters.U16ToI32))]
        [ConstantContextEntry("MayFail", true)]
        [ConstantEnumerationDefault(2506)]
        [ConstantEnumerationEnum(typeof(EFactoryReset), new int[] {
				                                         2506,
				                                         1,
				                                         3 })]
        [DeviceParameterWritable]
        [FireEventOnEveryWriteAccess]
        [NoConstraints]
        public NonExtendableEnumerationDataObject FACTORY_RESET;

        [NoConstraints ]
        public CommandDataObject RestartDevice;

        [NoConstraints ]
        public CommandDataObject ResetToFactoryDefaults;

        [NoConstraints ]
        public CommandDataObject ResetBusAddress;

	
        public override void Initialize(IDictionary initData)
        {
            base.Initialize(initData);
            // The `as` casts leave a field null if its entry is missing or of another type.
            _explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer; 
            _sequenceDomain = initData["SequenceDomain"] as string; 
        }
		
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            RestartDevice.ExecuteCommandEvent += RestartDevice_ExecuteCommandEvent;
            ResetToFactoryDefaults.ExecuteCommandEvent += ResetToFactoryDefaults_ExecuteCommandEvent;
            ResetBusAddress.ExecuteCommandEvent += ResetBusAddress_ExecuteCommandEvent;
        }

        void ResetToFactoryDefaults_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            FACTORY_RESET.Value = 1;  
            e.Command.ExecutionFinishedWithSuccess();                        
        }
		
        void RestartDevice_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            FACTORY_RESET.Value = 2506;   
            e.Command.ExecutionFinishedWithSuccess();            
        }
		
        void ResetBusAddress_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            // Each run gets a fresh context in the stored domain, so nothing carries over from an
            // earlier run.
            var context = new SequenceContext(_sequenceDomain);
            Sequence_ExecuteOnline(context, e.Command);
        }

        public void Sequence_ExecuteOnline(SequenceContext context, CommandDataObject command)
        {
			// A null context becomes a new context without a domain; a disposed context cannot be
			// restarted and throws instead.
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_ExecuteOnline_Proxy_BFFBDB36;
			// The command travels as sequence parameter 0; the proxy later reads it back from
			// there.
			CoRoutine.ExecuteSequence(context, new object[] { command });
        }
		
		/// <summary>
		/// A step machine driven by context.ExecutionPosition: 0 starts the read, 1 checks the read
		/// result and starts the write, 2 confirms the write; any position above 2 throws. A step
		/// whose response is still pending saves its locals and returns, and the next entry resumes
		/// at the step given to WaitForResponse.
		/// </summary>
		void Sequence_ExecuteOnline_Impl_BFFBDB36(SequenceContext context, CommandDataObject command)
		{
			IDataObjectBase[] dataObjects = null;
			CoDIAValue[] values = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition != 0)
			{
				// Popped in reverse of the push order in SuspendSequence, since values went on
				// last; position 0 has nothing saved.
				values = (CoDIAValue[])context.PopObject();
				dataObjects = (IDataObjectBase[])context.PopObject();
			}
			int position = context.ExecutionPosition;
			if (position > 2) throw new ExecutionFinishedException();
			if (position == 0)
			{
				if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				_explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), SET_ADDRRESS_SUPPORTED);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					SuspendSequence(context, command, dataObjects, values);
					return;
				}
				context.BreakAfterYield = true;
				// Falls straight into step 1 when the read did not suspend.
				position = 1;
			}
			if (position == 1)
			{
				if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(typeof(PhysicalBlockOnlineDeviceModel), context, typeof(ExplicitDataObjectCommunicationClientData.ReadDataObjectResponse));
				// An unsupported address setting ends the sequence with an error and writes
				// nothing.
				if (!SET_ADDRRESS_SUPPORTED.Value)
				{
					command.ExecutionFinishedWithError();
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				// The assignments inside the call keep the arrays in the locals, so
				// SuspendSequence can save them.
				_explicitCommServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 0, dataObjects = new IDataObjectBase[] { FACTORY_RESET }, values = new CoDIAValue[] { new U16Value((ushort)2712) });
				context.Yield();
				if (context.WaitForResponse(2))
				{
					SuspendSequence(context, command, dataObjects, values);
					return;
				}
				context.BreakAfterYield = true;
			}
			if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			DbC.AssertResponseType(typeof(PhysicalBlockOnlineDeviceModel), context, typeof(ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse));
			command.ExecutionFinishedWithSuccess();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		private void SuspendSequence(SequenceContext context, CommandDataObject command, IDataObjectBase[] dataObjects, CoDIAValue[] values)
		{
			context.PushObject(dataObjects);
			context.PushObject(values);
			
			// Storing the command again lets the proxy hand it back to the implementation when the
			// sequence resumes.
			context.SequenceParameters[0] = command;
		}

		
		[SequenceImplementationFoundAttribute]
		private void Sequence_ExecuteOnline_Proxy_BFFBDB36(SequenceContext context)
		{
			Object[] sequenceParameters = context.SequenceParameters;
			Sequence_ExecuteOnline_Impl_BFFBDB36(context, (CommandDataObject)sequenceParameters[0]);
		}
    }
}
