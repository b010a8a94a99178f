using System;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.UserInteraction.MessagingService;

using PrireLin.Frameworks.BaseModules.ProtocolSpecific;
using PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager;
using PrireLin.Frameworks.DataObjects.Communication;
using Zenlavex.Components.DeviceModel.Structure;

namespace Zenlavex.Components.DeviceModel
{
	/// <summary>
	/// Device model for ZENLAVEX Interface Unit
	/// </summary>
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService( "HostData", typeof( BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService( "Messaging", typeof( BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.DynamicRequiredService( "ParametersAdapter", typeof( PrireLin.Services.Application.StartStopServerService.IStartStopServerServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService( "FunctionManager", typeof( BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.DynamicRequiredService( "Communication", typeof( PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.DynamicRequiredService( "Communication", typeof( PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService( "FunctionManager", typeof( BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService( "Licensing", typeof( PrireLin.Services.Application.Licensing.LicensingService.ILicensingServer ) )]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService( "Licensing", typeof( BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer ) )]
	public class StaticMainPort : ObtanorDeviceModelStaticMainPortBase
	{
		private enum ELastDeviceIdentError
		{
			None,
			DeviceType
		}

		private ELastDeviceIdentError _lastDeviceIdentError = ELastDeviceIdentError.None;


		/// <summary>
		/// Creates the main port with the type of the online device model.
		/// </summary>
		public StaticMainPort()
			: base( typeof( Zenlavex.Components.DeviceModel.Structure.SystemOnlineDeviceModel ) )
		{
		}


		/// <summary>
		/// Offline device model
		/// </summary>
		public new SystemOfflineDeviceModel Dataset
		{
			get
			{
				return base.Dataset as SystemOfflineDeviceModel;
			}

		}

		/// <summary>
		/// Online device model
		/// </summary>
		public new SystemOnlineDeviceModel OnlineDeviceModel
		{
			get
			{
				return base.OnlineDeviceModel as SystemOnlineDeviceModel;
			}
		}


		/// <summary>
		/// Called from base. This function is to be implemented by derived classes
		/// to perform the class specific initialization.
		/// All dataset manipulations, internal variable initializations, service requests or exports shall take place here..
		/// </summary>
		protected override void Initialize()
		{
			this.ModuleDataset.DatasetManager.PersistenceManager.PreCoDIAPersistenceLoadEvent +=
				new PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.DataObjectPersistenceManager.PreCoDIAPersistenceLoader( LoadPreCoDIAPersistence );
		}


		/// <summary>
		/// Called from base to do the service registration.
		/// This function is used when the configuration information is read in.
		/// </summary>
		/// <param name="requiredServices"></param>
		protected override void InitializeServicesRequest( BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices )
		{
			base.InitializeServicesResponse();
		}


		/// <summary>
		/// Load data from persistence pro starts.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="encodingVersion"></param>
		/// <param name="encodingFormat"></param>
		private void LoadPreCoDIAPersistence( byte[] data, int encodingVersion, int encodingFormat )
		{
			System.IO.MemoryStream memstream = new System.IO.MemoryStream( data );
			System.Collections.Hashtable persData = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter() { Binder = new PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.DataObjectPersistenceManager.PreCoDIAPersistenceBinder() }.Deserialize( memstream ) as System.Collections.Hashtable;
			memstream.Close();

			this.Dataset.Treenode.Decorating = true;
			OldPersistenceLoader.Load( this.Dataset, persData );
			this.Dataset.Treenode.Decorating = false;
		}

		
		/// <summary>
		/// Perform File Persistence Extensions
		/// </summary>
		public override void OnPersistenceSet()
		{
			base.OnPersistenceSet();

			// after the license info is set this can be done
			this.Dataset.EnvironmentInformation.HelpFileName.Value = new BrinoLin.BasicDataTypes.LocalizedStringValue( "Sk3DeviceModel.Strings", "HELPFILE", "711458fd-c5bf-4076-9617-37bfe8848358", "TDOCT-0835_ENG.pdf", "Filename of help file" );
		}


		/// <summary>
		/// Activates the online/offline communcation processing of the module.
		/// React on further activation calls with a progress error message.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_ActivateModule( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_ActivateModule_Proxy_81543D07 );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_ActivateModule_Proxy_81543D07( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ActivateModule_Impl_81543D07( context );

						
		}


		private void Sequence_ActivateModule_Impl_81543D07( SequenceContext context )
		{
			


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				

			}


			// call last step
			if ( context.ExecutionPosition <= 0 )
			{
				

			}


			if ( context.ExecutionPosition > 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

			if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			// exit sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		


		/// <summary>
		/// Deactivates the module.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_DeactivateModule( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_DeactivateModule_Proxy_666CFBF7 );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_DeactivateModule_Proxy_666CFBF7( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_DeactivateModule_Impl_666CFBF7( context );

						
		}


		private void Sequence_DeactivateModule_Impl_666CFBF7( SequenceContext context )
		{
			


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				

			}


			// call last step
			if ( context.ExecutionPosition <= 0 )
			{
				

			}


			if ( context.ExecutionPosition > 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

			if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			// exit sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		

		/// <summary>
		/// Sequence activates Online Services.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_ActivateOnlineServices( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_ActivateOnlineServices_Proxy_B4EA1D1C );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_ActivateOnlineServices_Proxy_B4EA1D1C( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ActivateOnlineServices_Impl_B4EA1D1C( context );
					
		}


		private void Sequence_ActivateOnlineServices_Impl_B4EA1D1C( SequenceContext context )
		{
			


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				

			}


			// call last step
			if ( context.ExecutionPosition <= 0 )
			{
			}


			if ( context.ExecutionPosition > 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

			if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			#region eigener Code
			
			OnlineDeviceModel.Logbook.Initialize( base.SequenceDomain, base.ExplicitDataObjectCommunicationServer );
		
			#endregion


			// exit sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		


		/// <summary>
		/// Sequence deactivates Online Services.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_DeactivateOnlineServices( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_DeactivateOnlineServices_Proxy_828F2922 );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_DeactivateOnlineServices_Proxy_828F2922( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_DeactivateOnlineServices_Impl_828F2922( context );
					
		}


		private void Sequence_DeactivateOnlineServices_Impl_828F2922( SequenceContext context )
		{
			


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				

			}


			// call last step
			if ( context.ExecutionPosition <= 0 )
			{
			}


			if ( context.ExecutionPosition > 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

			if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			// exit sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		

		/// <summary>
		/// Sequence activates Offline Services.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_ActivateOfflineServices( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_ActivateOfflineServices_Proxy_34C42192 );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_ActivateOfflineServices_Proxy_34C42192( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ActivateOfflineServices_Impl_34C42192( context );

						
		}


		private void Sequence_ActivateOfflineServices_Impl_34C42192( SequenceContext context )
		{
			


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				

			}


			// call last step
			if ( context.ExecutionPosition <= 0 )
			{
				

			}


			if ( context.ExecutionPosition > 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

			if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			// exit sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		


		/// <summary>
		/// Sequence deactivates OfflineServices.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_DeactivateOfflineServices( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_DeactivateOfflineServices_Proxy_2FC26BA0 );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_DeactivateOfflineServices_Proxy_2FC26BA0( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_DeactivateOfflineServices_Impl_2FC26BA0( context );

						
		}


		private void Sequence_DeactivateOfflineServices_Impl_2FC26BA0( SequenceContext context )
		{
			


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				

			}


			// call last step
			if ( context.ExecutionPosition <= 0 )
			{
				

			}


			if ( context.ExecutionPosition > 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

			if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			// exit sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		


		/// <summary>
		/// Sequence DeviceIdentification.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// </list>
		/// </param>
		/// <param name="explicitComm">Explicit explicitComm of the connection that shall be identified.</param>
		/// <param name="numberOfOpenConnections">If this is the first connection that is established including establish connection 
		///                                   the message DeviceModel_DeviceIdentificationStarted() is sent. Later when all connections are established the 
		///                                   result DeviceModel_DeviceIdentificationFinished(bool, deviceName) is sent. This way the DeviceModel can implement features like
		///                                   one message box with device name for all opended connections of a device (commubox). However
		///                                   it might be necessary to show different message box for each subnode so this is not mandatory.</param>
		///<param name="parameters">Communication parameters to use.</param>
		public override void Sequence_DeviceIdentification( SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_DeviceIdentification_Proxy_4EB40570 );

			object[] sequenceParameters = 
										{
											explicitComm,
											numberOfOpenConnections,
											parameters
										};


			CoRoutine.ExecuteSequence( context, sequenceParameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_DeviceIdentification_Proxy_4EB40570( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_DeviceIdentification_Impl_4EB40570( context, (PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer)parameters[0],(int)parameters[1],(BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters)parameters[2] );

						
		}


		private void Sequence_DeviceIdentification_Impl_4EB40570( SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters )
		{
			CoDIAException ex = default ( CoDIAException );
			PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] identDataobjects = default ( PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] );
			object[] parts = default ( object[] );
			bool wrongDeviceType = false;


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				parts = (object[])( context.PopObject() );
				identDataobjects = (PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])( context.PopObject() );
				ex = (CoDIAException)( context.PopObject() );

			}


			if ( context.ExecutionPosition == 2 )
			{
				// continued after the error message
				if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
					System.Diagnostics.Debugger.Break();
				wrongDeviceType = true;
			}
			else
			{
				// call last step
				if ( context.ExecutionPosition != 1 )
				{
					if ( context.ExecutionPosition > 2 )
						throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

					if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
						System.Diagnostics.Debugger.Break();
					ex = new DeviceIdentificationFailedException();
					identDataobjects = new PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] { OnlineDeviceModel.IdentificationMaintenance.DEVICE_NAME, OnlineDeviceModel.Sk3DeviceInformation.REVISION };
					explicitComm.Sequence_ReadMultipleDataObjectsRequest( context.NewChild(), 0, identDataobjects );
					context.Yield();
					if ( context.WaitForResponse( 1 ) )
					{
						// return label
						context.PushObject( ex );
						context.PushObject( identDataobjects );
						context.PushObject( parts );
						context.SequenceParameters[0] = explicitComm;
						context.SequenceParameters[1] = numberOfOpenConnections;
						context.SequenceParameters[2] = parameters;
						return;
					}
					context.BreakAfterYield = true;
				}

				if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
					System.Diagnostics.Debugger.Break();
				if ( context.ExecutionResult.IsSuccessful() )
				{
					if (OnlineDeviceModel.IdentificationMaintenance.DEVICE_NAME.Value.StartsWith("HD2-GTR-4PA") || OnlineDeviceModel.IdentificationMaintenance.DEVICE_NAME.Value.StartsWith("HD2-GTB-2PA"))
					{
						ex = CoDIAException.Success;
						_lastDeviceIdentError = ELastDeviceIdentError.None;
					}
					else if (_lastDeviceIdentError != ELastDeviceIdentError.DeviceType)
					{
						parts = new object[] { OnlineDeviceModel.IdentificationMaintenance.DEVICE_NAME.Value };
						this.MessagingServer.ShowErrorMessageRequest( context.RequestIdentifier,
					                                                  new BrinoLin.BasicDataTypes.LocalizedStringValue( "Sk3DeviceModel.Strings", "ErrorIdentifyingDeviceTitle", "C0257442-7054-43a4-88F6-C13929BC1CC1", "Error identifying device", "Title of error message box stating that device identification failed (product type)" ),
					                                                  new BrinoLin.BasicDataTypes.LocalizedStringValue( "Sk3DeviceModel.Strings", "DeviceIdent_WrongProduct", "00000000-0003-0000-0006-000000000001", "The detected product is not supported by this application: {0}", "Error message of device model when product code is incorrect during device identification", parts )
					                                                );
						context.Yield();
						if ( context.WaitForResponse( 2 ) )
						{
							// return label
							context.PushObject( ex );
							context.PushObject( identDataobjects );
							context.PushObject( parts );
							context.SequenceParameters[0] = explicitComm;
							context.SequenceParameters[1] = numberOfOpenConnections;
							context.SequenceParameters[2] = parameters;
							return;
						}
						context.BreakAfterYield = true;

						if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
							System.Diagnostics.Debugger.Break();
						wrongDeviceType = true;
					}
					else
					{
						wrongDeviceType = true;
					}
				}
			}

			#region eigener Code

			if ( wrongDeviceType )
				_lastDeviceIdentError = ELastDeviceIdentError.DeviceType;

			#endregion

			context.SetSequenceResult( ex );
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}


		


		/// <summary>
		/// Returns if the data object is member of the online offline download
		/// check.
		/// </summary>
		/// <param name="changedDataobject">Dataobject that is to check.</param>
		/// <returns>True when the dataobject changes lead to a lossing of qualification
		/// about in sync.</returns>
		protected override bool HasOfflineDatasetChangedSinceLastUpDownload( PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase changedDataobject )
		{
			if ( changedDataobject == this.Dataset.ObtanorAddress.Address )
				return false;
			return true;
		}


		/// <summary>
		/// Determines whether the device has changed parameters that has not been up- or downloaded 
		/// at the moment.
		/// Is called when the device data state command button is pressed.
		/// </summary>
		/// The paramter context describes the the sequence. 
		/// <param name="context"> Provides context and call specific data for the 
		///                        asyn sequence execution, with following content:
		/// <list type="bullet">
		/// <item>
		///	      <term><c>context.ExecutionState</c></term>
		///       <description>Indicates whether the sequence is pending or
		///                    finished.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.ExecutionResult</c></term>
		/// 	  <description>Indicates whether the sequence has successfully 
		/// 	               finished so far.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SequenceResultParameters</c></term>
		/// 	  <description>Result parameters that this sequence is delivering.
		/// </description>
		/// </item>
		/// </item>
		/// <item>
		///       <term><c>context.SequenceParameters</c></term>
		///       <description>Gives access to the call specific 
		///                    parameter array.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.Yield()</c></term>
		/// 	  <description>Suspends execution of the sequence, must immediately be followed by 
		///                    a <c>break</c> statement. The sequence will be continued as soon as 
		///                    a protocol response has arrived, upon which the sequence will be continued
		///                    in the statment immediately following the <c>context.Yield()</c> statement
		///                    The <c>context</c> contains the information which response has arrived.</description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.WaitForResponse(id)</c></term>
		/// 	  <description>
		///       Usually called in a statement following the <c>context.Yield()</c> statement.
		///       The function will return <c>true</c> if the specified response <c>id</c> was the one that continued the sequence.
		///       The function will return <c>false</c> otherwise.
		///     </description>
		/// </item>
		/// <item>
		/// 	  <term><c>context.SetSequenceResult()</c></term>
		/// 	  <description>
		///       Called to notifiy the core that the sequence has executed successfully or with an error.
		///       It is needed in order to wakeup the context that has called the function.
		///       The sequence result parameters are to be specified. However these depend on the specific
		///       implementation of the device model.
		/// 	  </description>
		/// </item>
		/// </list>
		/// </param>
		protected override void Sequence_IsDeviceDataChanged( SequenceContext context )
		{
			if ( context == null )
				context = new SequenceContext();
			else if ( context.IsDisposed() )
				throw new System.ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( this.Sequence_IsDeviceDataChanged_Proxy_5C07C4FC );

			object[] parameters = 
										{
											
										};


			CoRoutine.ExecuteSequence( context, parameters );
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_IsDeviceDataChanged_Proxy_5C07C4FC( SequenceContext context )
		{
			object[] parameters = context.SequenceParameters;
			Sequence_IsDeviceDataChanged_Impl_5C07C4FC( context );

						
		}


		private void Sequence_IsDeviceDataChanged_Impl_5C07C4FC( SequenceContext context )
		{
			object[] oParams = default ( object[] );
			object[] o = default ( object[] );
			object[] parts = default ( object[] );
			bool stRevRead = true;


			if ( context.ExecutionPosition < 0 )
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

			// delete all temp data
			if ( context.ExecutionPosition != 0 )
			{
				parts = (object[])( context.PopObject() );
				o = (object[])( context.PopObject() );
				oParams = (object[])( context.PopObject() );

			}


			// call last step
			if ( context.ExecutionPosition != 1 )
			{
				if ( context.ExecutionPosition > 1 )
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

				if ( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
					System.Diagnostics.Debugger.Break();
				#region eigener Code

				stRevRead = this.Dataset.CommunicationInformation.ConnectionState.Value == PrireLin.DataTypes.EConnectionState.CONNECTED;
				if ( stRevRead )
				{
					// read the static revision
					base.ExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(context.NewChild(), OnlineDeviceModel.IdentificationMaintenance.ST_REV );
					context.Yield();
					if ( context.WaitForResponse( 1 ) )
					{
						// return label
						context.PushObject( oParams );
						context.PushObject( o );
						context.PushObject( parts );
						return;
					}
					context.BreakAfterYield = true;

				}
				#endregion
			}

			if ( stRevRead && BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				System.Diagnostics.Debugger.Break();
			#region eigener Code

			if ( stRevRead && context.ExecutionResult.IsSuccessful() )
			{
				if ( this.OnlineDeviceModel.IdentificationMaintenance.ST_REV.Value == 0)
					context.SetSequenceResult( CoDIAException.Success, EDeviceDataState.Nothing );
				else if ( this.OnlineDeviceModel.IdentificationMaintenance.ST_REV.Value != this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value )
					context.SetSequenceResult( CoDIAException.Success, EDeviceDataState.UploadRequired );
				else
					context.SetSequenceResult( CoDIAException.Success, EDeviceDataState.Nothing );
			}
			else
				context.SetSequenceResult( CoDIAException.Success, EDeviceDataState.Nothing );
			#endregion
				 


			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					
		}


		


	}
}
