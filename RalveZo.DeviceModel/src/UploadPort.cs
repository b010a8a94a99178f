using PrireLin.Frameworks.DataObjects.Communication;
using System;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using RalveZo.DeviceModel.Structure;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using RalveZo.DeviceModel.DataObjects;


namespace RalveZo.DeviceModel
{
	[ProvidedService(typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer), typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient))]
	[RequiredService("DataSync", typeof(BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer))]
	public class UploadPort : UploadPortBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UploadPort" /> class.
		/// </summary>
		public UploadPort()
			: base(new SystemOnlineSession())
		{
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		protected override void Initialize()
		{

		}

		/// <summary>
		/// Initializes the services request.
		/// </summary>
		/// <param name="requiredServices">The required services.</param>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			this.InitializeServicesResponse();
		}

		/// <summary>
		/// Returns null when the base dataset is not a SystemOfflineDeviceModel. The storing step
		/// after a successful read then throws.
		/// </summary>
		private SystemOfflineDeviceModel Dataset { get { return base.Dataset as SystemOfflineDeviceModel; } }



		/// <summary>
		/// The Sequence function post upload hook.
		/// </summary>
		/// <param name="context">The sequence context.</param>
		private
		void
		Sequence_PostUploadHook_Impl(
			BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			// Re-entrant sequence step. The context's ExecutionPosition tells whether this is the
			// first run (0) or the resumption after the read (1). The read array survives the
			// yield only through the context's object stack.
			IDataObjectBase[] dataObjects = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			// On resumption the array pushed before yielding must be popped here, or the stack
			// stays unbalanced.
			if (context.ExecutionPosition != 0)
				dataObjects = (IDataObjectBase[])context.PopObject();

			// Position 0 sends the read request. Any position above 1 means the sequence has
			// already run past its end.
			if (context.ExecutionPosition != 1)
			{
				// if the sequence reaches the following position, the code is broken
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

				// Get explicit communication server - needed to request requested data from network  
				IExplicitDataObjectCommunicationServer explCommunicationServer =
					base.ExplicitDataObjectCommunicationServer;

				// represents the upload sequence context (= direct read access to the connected field device)
				SequenceContext uploadContext = context.NewChild();

				// request static device information, which is mandatory to check for consistency between online and offline device data
				dataObjects = new IDataObjectBase[] {
										( this.SessionDataObjectContainer as SystemOnlineSession).PhysicalBlock.IM_STATIC_REVISION
									  , (this.SessionDataObjectContainer as SystemOnlineSession).PhysicalBlock.DEVICE_SER_NUM};
				// The static revision and serial number are read together in one request on a
				// child context. That way both stored values come from the same read.
				explCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(uploadContext, 0, dataObjects);
				context.Yield();
				// While a response is pending, the array is pushed and the method returns. The
				// sequence later resumes at position 1 and pops the array.
				if (context.WaitForResponse(1))
				{
					context.PushObject(dataObjects);
					return;
				}
				// When the response is already there, the method falls through and stores the
				// values in this same run.
				context.BreakAfterYield = true;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

			// The offline dataset is updated only after a successful read. A failed read leaves
			// the last revision and serial unchanged.
			if (context.ExecutionResult.IsSuccessful())
			{
				// These stored values are what later online/offline consistency checks compare
				// against.
				this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value =
					(this.SessionDataObjectContainer as SystemOnlineSession).PhysicalBlock.IM_STATIC_REVISION.Value;
				this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value =
					(this.SessionDataObjectContainer as SystemOnlineSession).PhysicalBlock.DEVICE_SER_NUM.Value;
			}

			// Marks the sequence finished. A context passed to this hook again must be re-created
			// or set to null.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Stopped;
		}

		[SequenceImplementationFound]
		private
		void
		Sequence_PostUploadHook_Proxy(
			BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			// The hook takes no parameters, so the sequence parameters are read here but not used.
			object[] _pars = context.SequenceParameters;
			Sequence_PostUploadHook_Impl(context);
		}

		/// <summary>
		/// Sequence function executed after the upload. Stores the static revision and the serial number
		/// read from the device in the offline dataset.
		/// </summary>
		/// <param name="context">The sequence context.</param>
		protected
		override
		void
		Sequence_PostUploadHook(
			BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			SequenceFunction sequenceFunction =
				new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(
					Sequence_PostUploadHook_Proxy);
			// A null context starts a fresh sequence. A disposed context from a finished run is
			// rejected instead of being reused.
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new System.ObjectDisposedException(
					"SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;

			// The hook has no parameters, so an empty parameter array is passed.
			object[] __Params = new object[0];

			CoRoutine.ExecuteSequence(context, __Params);
		}

	}
}
