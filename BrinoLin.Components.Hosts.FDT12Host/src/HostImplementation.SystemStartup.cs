using System.Collections;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
using BrinoLin.Components.Hosts.FDT12Host.HostPersistency;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host
{
	internal sealed partial class HostImplementation
	{
		/// <summary>
		/// Starts the device application: the data are set first (the persisted data, decoded from
		/// the host's format when they are in the framework's format, or the defaults of a new
		/// instance), then the application is set up with this host's business object factory as
		/// the initialization data of the host module of the application's configuration.
		/// </summary>
		private void Sequence_performSystemStartup_Impl_8FA6B771(SequenceContext context, string configPath, bool createFromPersistency, byte[] persistentData, bool isCoDIAFormat)
		{
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// Position 0 sets the data, position 1 sets up the application, position 2 is the end.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition == 2)
					goto ExecutionPositionLabel_2;
				if (context.ExecutionPosition > 2)
					throw new ExecutionFinishedException();

				ProcessAutomaticBreak(context);

				if (createFromPersistency)
				{
					IHostPersistencyEncoder encoder = isCoDIAFormat
						? (IHostPersistencyEncoder)new HostPersistencyEncoder(persistentData)
						: new NoEncoder(persistentData);
					byte[] data;
					int encodingVersion;
					int encodingFormat;
					DbC.Assert(this, encoder.Decode(out data, out encodingVersion, out encodingFormat), "The persistent data could not be decoded.");
					this._DeviceApplicationServer.SetPersistentDataRequest(context.RequestIdentifier, data, encodingVersion, encodingFormat);
				}
				else
				{
					this._DeviceApplicationServer.SetDefaultDataRequest(context.RequestIdentifier);
				}

				context.Yield();
				if (context.WaitForResponse(1))
					return;
				context.BreakAfterYield = true;
			}

			ProcessAutomaticBreak(context);

			DbC.AssertResponseSuccess(this, context, "The data of the device application could not be set");

			this._DeviceApplicationServer.InitializeApplicationRequest(context.RequestIdentifier, GetHostModuleName(configPath), this._DTMBusinessObjectFactory);

			context.Yield();
			if (context.WaitForResponse(2))
				return;
			context.BreakAfterYield = true;

			ExecutionPositionLabel_2:

			ProcessAutomaticBreak(context);

			DbC.AssertResponseSuccess(this, context, "The device application could not be set up");

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// The module that the application's configuration marks as the host module: it is the
		/// border module, which gets the business object factory as its initialization data.
		/// </summary>
		private string GetHostModuleName(string configPath)
		{
			using (AssemblyResolver resolver = new AssemblyResolver(new string[] { configPath, this._HostRuntimeInformation.HostPaths.FrameworkPath }))
			{
				CModuleInformation moduleInformation = new CModuleInformation(resolver, this._HostRuntimeInformation.DeviceTypeId,
					this._HostRuntimeInformation.DtmReference.SystemTag, configPath, this._HostRuntimeInformation.HostPaths.FrameworkPath, new Hashtable());
				return moduleInformation.GetHostModuleName();
			}
		}
	}
}
