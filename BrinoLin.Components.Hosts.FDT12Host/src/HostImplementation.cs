using System;
using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.ExecutionGatewayService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.HostPersistency;
using BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationLifetimeService;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ApplicationInitializationClientData;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.DataPersistencyClientData;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using System.Xml;
using System.IO;
using System.Collections;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Components.DeviceApplicationServer.ApplicationInformation;
using System.Diagnostics;


namespace BrinoLin.Components.Hosts.FDT12Host
{
	/// <summary>
	/// Implementation of the host. 
	/// </summary>
	internal sealed partial class HostImplementation
	{
		#region Private Members

		/// <summary>
		/// Queue name between Application Manager and Execution Engine
		/// </summary>
		private const string ExecutionGatewayQueueName = "PrireLin_Components_DTMBusinessObject";

		/// <summary>
		/// Message used when a finished sequence context is reused.
		/// </summary>
		private const string SequenceContextDisposedMessage = "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.";

		/// <summary>
		/// The Device Application Server.
		/// </summary>
		private readonly IApplicationLifetimeServer _DeviceApplicationServer;

		/// <summary>
		/// Host request interface
		/// </summary>
		private readonly ApplicationLifetimeClient _HostServicesClient;

		/// <summary>
		/// Information Host service 
		/// </summary>
		private readonly HostRuntimeInformation _HostRuntimeInformation;

		/// <summary>
		/// Execution Engine of the Host
		/// </summary>
		private readonly ExecutionEngine _ExecutionEngine;

		/// <summary>
		/// The factory class of DTMBusinessObject component
		/// </summary>
		private readonly DTMBusinessObjectFactory _DTMBusinessObjectFactory;

		/// <summary>
		/// Sequence domain names of the host
		/// </summary>
		private readonly HostSequenceDomainName _domain;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="HostImplementation"></see> class.
		/// </summary>
		/// <param name="hostRuntimeInformation">The host runtime information.</param>
		/// <param name="deviceApplicationServer">The device application server.</param>
		/// <param name="executionEngine">The execution engine.</param>
		/// <param name="dtmBusinessObjectFactory">The factory class of DTMBusinessObject component.</param>
		public HostImplementation(
			HostRuntimeInformation hostRuntimeInformation, 
			IApplicationLifetimeServer deviceApplicationServer, 
			ExecutionEngine executionEngine, 
			DTMBusinessObjectFactory dtmBusinessObjectFactory)
		{
			// All four dependencies are mandatory, and the members that hold them are never
			// reassigned.
			DbC.RequireParameterNotNull(this, deviceApplicationServer);
			DbC.RequireParameterNotNull(this, hostRuntimeInformation);
			DbC.RequireParameterNotNull(this, executionEngine);
			DbC.RequireParameterNotNull(this, dtmBusinessObjectFactory);

			this._ExecutionEngine = executionEngine;
			this._DeviceApplicationServer = deviceApplicationServer;

			this._HostServicesClient = new ApplicationLifetimeClient();

			// The handlers are attached before anything else can use the client, so fatal errors
			// and dirty notices from modules are not lost.
			this._HostServicesClient.FatalError += new ApplicationLifetimeClient.FatalErrorEventHandler(_HostServicesClient_FatalError);
			this._HostServicesClient.Dirty += new ApplicationLifetimeClient.DirtyEventHandler(_HostServicesClient_Dirty);

			this._HostRuntimeInformation = hostRuntimeInformation;

			this._DTMBusinessObjectFactory = dtmBusinessObjectFactory;

			// Sequence domain names are derived from the runtime information, which must already
			// be assigned by this point.
			this._domain = new HostSequenceDomainName(this._HostRuntimeInformation);
		}

		/// <summary>
		/// Returns persistent data from the persisted deviceapplication
		/// </summary>
		/// <param name="deviceApplicationPath">Path to the deviceapplication</param>
		/// <param name="data">initialization data from database</param>
		/// <param name="isCoDIAFormat">flag if the applicaion data are in codia format (true) or in host format (false)</param>
		public bool InitializeApplicationFromPersistency(string deviceApplicationPath, byte[] data, bool isCoDIAFormat)
		{
			SequenceContext initializeApplicationSequenceContext = this.BeginWaitSequenceExecution(this._domain.GetName("Persistency"));

			// Passing true selects creation from persistency. data and isCoDIAFormat only matter
			// in that case.
			Sequence_performSystemStartup(initializeApplicationSequenceContext, deviceApplicationPath, true, data, isCoDIAFormat);

			EndWaitSequenceExecution(initializeApplicationSequenceContext, "Cannot set persistent data.");
			// Any failure surfaces as an exception from EndWaitSequenceExecution, so this method
			// returns only true.
			return true;
		}


		/// <summary>
		/// Wait for end of the sequence execution
		/// </summary>
		/// <param name="context">sequence context</param>
		/// <param name="errorMessage">error message for exception</param>
		private void EndWaitSequenceExecution(SequenceContext context, string errorMessage)
		{
			// ex stays null when the execution result is null. The check below then throws even
			// without an exception, so a sequence must always set a result to count as successful.
			CoDIAException ex = null;

			this._ExecutionEngine.EndWaitSequenceExecution(context);

			//catch returned result
			if (context.ExecutionResult.Result != null)
				ex = context.ExecutionResult.ResponseCode;
			
			Exception unhandledExceptions = context.ExecutionResult.UnhandledExceptions.Catch();

			//catch exceptions
			if ((ex == null) || (!ex.IsSuccess()) || (unhandledExceptions != null))
			{
				// An unhandled exception takes precedence over the response code as the inner
				// exception. The response code is used only when nothing was thrown.
				if (unhandledExceptions == null)
					unhandledExceptions = ex;

				throw new InvalidOperationException(errorMessage, unhandledExceptions);
			}
		}

		/// <summary>
		/// Initializes the application.
		/// </summary>
		/// <param name="deviceApplicationPath">Device application path</param>
		public void InitializeApplication(string deviceApplicationPath)
		{
			SequenceContext initializeApplicationSequenceContext = this.BeginWaitSequenceExecution(this._domain.GetName("ApplicationInitialization"));

			// Passing false with null data selects a fresh initialization.
			Sequence_performSystemStartup(initializeApplicationSequenceContext, deviceApplicationPath, false, null, false);

			EndWaitSequenceExecution(initializeApplicationSequenceContext, "Cannot initialize device application.");
		}

		/// <summary>
		/// Terminates the application.
		/// </summary>
		public void TerminateApplication()
		{
			SequenceContext terminateApplicationSequenceContext = this.BeginWaitSequenceExecution(this._domain.GetName("ApplicationInitialization"));

			Sequence_performNormalSystemShutdown(terminateApplicationSequenceContext);

			EndWaitSequenceExecution(terminateApplicationSequenceContext, "Cannot terminate device application.");
		}

		/// <summary>
		/// Returns the object which implements control behavior.
		/// </summary>
		/// <param name="controlModuleHandle">Control module handle</param>
		/// <param name="moduleName">Module name</param>
		/// <returns>Control module handle, control assembly and control class</returns>
		public object[] GetControlInformation(
			int controlModuleHandle,
			string moduleName)
		{
			SequenceContext getControlInformationSequenceContext = this.BeginWaitSequenceExecution(this._domain.GetName("ApplicationInitialization"));

			Sequence_getControlInformation(getControlInformationSequenceContext, controlModuleHandle, moduleName);

			EndWaitSequenceExecution(getControlInformationSequenceContext, "Cannot obtain control information.");

			// This is the array [handle, assembly, class] set by the sequence.
			return getControlInformationSequenceContext.ExecutionResult.ResponseParameters;
		}

		/// <summary>
		/// Begins wait sequence execution (to SequenceDomain)
		/// </summary>
		/// <param name="domainIdentifier">Sequence domain identifier</param>
		/// <returns></returns>
		private SequenceContext BeginWaitSequenceExecution(string domainIdentifier)
		{
			// The context is created and registered with the execution engine before any sequence
			// runs on it. Every public operation calls this first, then its Sequence_ method, then
			// EndWaitSequenceExecution.
			SequenceContext result = new SequenceContext(domainIdentifier);
			CallRuntimeInformation runtimeInfo = new CallRuntimeInformation(InternalSignals.ExecutionEngine.Void);

			this._ExecutionEngine.BeginWaitSequenceExecution(result, runtimeInfo);

			return result;
		}

		/// <summary>
		/// Returns the persistent data from the Host.
		/// </summary>
		public byte[] GetPersistentData()
		{
			byte[] loggingHostData;

			SequenceContext exportDataSequenceContext = this.BeginWaitSequenceExecution(this._domain.GetName("Persistency"));

			Sequence_performGetPersistency(exportDataSequenceContext);

			EndWaitSequenceExecution(exportDataSequenceContext, "Cannot get persistent data.");

			//receive calling result and user parameters
			GetPersistentDataResponse response = exportDataSequenceContext.ExecutionResult.Result as GetPersistentDataResponse;

			//check - Host returns no null data
			DbC.Assert(this, response != null, "Persistency object should be not null.");
			// The host must return non-null data. A null response fails here, before encoding.
			DbC.Assert(this, response.Data != null, "Persistent data should be not null.");

			HostPersistencyEncoder encoder = new HostPersistencyEncoder(response.Data);
			// The encoder writes its output to loggingHostData. The version and format come from
			// the same response, so the encoding matches the data.
			encoder.Encode(out loggingHostData, response.DataEncodingVersion, response.DataEncodingFormat);

			//check - host encoder returns no null data
			DbC.Assert(this, loggingHostData != null, "Persistent data should be not null.");
			// An empty encoded result is treated as an error, not as "no data".
			DbC.Assert(this, loggingHostData.Length > 0, "Persistent data should be not empty.");

			return loggingHostData;
		}

		/// <summary>
		/// Adds the device types of all installed device applications to the given XML node.
		/// </summary>
		/// <param name="resolver">Assembly resolver</param>
		/// <param name="hostRuntimeInformation">The host runtime information.</param>
		/// <param name="doc">XML document receiving the device types</param>
		/// <param name="dtmDeviceTypesNode">Node the device types are added to</param>
		public static void AddAvailableDeviceApplications(AssemblyResolver resolver, HostRuntimeInformation hostRuntimeInformation, XmlDocument doc, XmlElement dtmDeviceTypesNode)
		{
			Log.Info(typeof(HostImplementation), "Getting available device applications ...");

			string deviceApplicationRoot = hostRuntimeInformation.HostPaths.DeviceApplicationsRoot;

			string[] deviceApplicationDefinitionsPaths = ApplicationInformation.GetApplicationDefinitions(deviceApplicationRoot);

			// An empty list fails this assertion, which points to an installation problem.
			DbC.Assert(
				typeof(HostImplementation),
				deviceApplicationDefinitionsPaths.Length > 0,
				"No device applications found -> install problem?"
				);

			//walk all available device applications
			//deviceApplicationDefinitionsPath e.g. DeviceApplicationDefinitions/My-Application/My-Application.codeia
			foreach (string deviceApplicationConfigurationPath in deviceApplicationDefinitionsPaths)
			{
				//deviceApplicationRoot e.g. \Program Files\Common Files\FDT\\DeviceApplications\ME1\
				string deviceApplicationRootPath = deviceApplicationConfigurationPath;
				// TrimEnd followed by appending one separator leaves exactly one trailing
				// separator, whether the input had zero or several. For example, "...\ME1\\"
				// becomes "...\ME1\".
				deviceApplicationRootPath = deviceApplicationRootPath.TrimEnd(Path.DirectorySeparatorChar);

				string deviceApplicationDirectory = deviceApplicationRootPath;

				//add Device Directory path tail
				deviceApplicationRootPath = deviceApplicationRootPath + Path.DirectorySeparatorChar;

				//e.g. deviceApplicationName == ME1
				deviceApplicationDirectory = Path.GetFileName(deviceApplicationDirectory);

				try
				{
					IDictionary deviceApplicationConfiguration = ApplicationInformation.GetApplicationInformation(resolver, deviceApplicationRootPath, hostRuntimeInformation.HostPaths.FrameworkPath);

					//use internal DTM?
					string attrValue = deviceApplicationConfiguration["IsInternalDeviceType"] as string;
					if (!string.IsNullOrEmpty(attrValue))
					{
						bool value;

						// Only a parsable "true" skips the application. "false" or an unparsable
						// value falls through, and the type is still added. An unparsable value is
						// also logged.
						if (bool.TryParse(attrValue, out value))
						{
							if (value)
							{
								//the device application is an internal DTM - return this information to caller
								continue; //to next DA
							}
						}
						else
							Log.Error(typeof(HostImplementation), String.Format("'{0}' device attribute contains invalid value!: {1}",
								"IsInternalDeviceType", attrValue));
					}

					// HostPaths and FrameApplicationInformation are shared and rewritten for each
					// application. They must be updated before DeviceTypeInformation reads them.
					hostRuntimeInformation.HostPaths.Initialize(deviceApplicationDirectory);

					hostRuntimeInformation.FrameApplicationInformation.UpdateSettingsFromModuleConfig(deviceApplicationConfiguration);

					DeviceTypeInformation deviceTypeInformation = new DeviceTypeInformation(hostRuntimeInformation, deviceApplicationDirectory, deviceApplicationConfiguration);

					deviceTypeInformation.AddDeviceTypes(doc, dtmDeviceTypesNode, hostRuntimeInformation.FrameApplicationInformation.FrameFdtVersion);
				}
				catch (Exception e)
				{
					// A failure in any single application aborts the whole enumeration, and the
					// original exception is kept as the inner exception.
					throw new HostException("Error getting Device Applications", e);
				}
			}
		}

		/// <summary>
		/// Starts the device application server and connects the execution gateway to the host connector.
		/// </summary>
		/// <param name="moduleAliases">Module aliases</param>
		/// <param name="hostConnector">Host connector receiving the execution gateway</param>
		public bool StartDASServer(IDictionary moduleAliases, FDT12HostConnector hostConnector)
		{
			SequenceContext serverStartupSequenceContext = this.BeginWaitSequenceExecution(this._domain.GetName("Persistency"));

			Sequence_performServerStartup(serverStartupSequenceContext, moduleAliases);

			EndWaitSequenceExecution(serverStartupSequenceContext, "Cannot set persistent data.");

			// The gateway has to reach the host connector before the execution engine starts, so
			// the engine never runs without a gateway.
			// Taken as its interface: under Mono a queue proxy does not pass a cast to the class.
			IExecutionGatewayServer executionGateway = serverStartupSequenceContext.ExecutionResult.ToObject() as IExecutionGatewayServer;
			hostConnector.SetExecutionGatewayServer(executionGateway);

			this._ExecutionEngine.Start();
			return true;
		}

		/// <summary>
		/// Stops the execution engine and releases the device application server.
		/// </summary>
		public bool TerminateDASServer()
		{
			// The engine is stopped first so that no queued sequence runs against a server that
			// has already been released.
			this._ExecutionEngine.Stop();
			this._DeviceApplicationServer.ReleaseNotification();
			return true;
		}

		/// <summary>
		/// Forwards a fatal error of a module to the execution engine.
		/// </summary>
		/// <param name="moduleId">Module identifier</param>
		/// <param name="fatalError">The fatal error</param>
		private void _HostServicesClient_FatalError(string moduleId, CoDIAException fatalError)
		{
			Log.Fatal(this, "Fatal error occurs in module " + moduleId, fatalError);

			CallRuntimeInformation runtimeInfo = CallRuntimeInformation.CreateAsynchronousIncoming(
				ExecutionModes.Default,
				InternalSignals.ApplicationLifetimeManager.FatalError.Request,
				null,
				AsynchronousCallType.Notification,
				false,
				new object[] { moduleId, fatalError });

			// The module id and the error are passed both directly and as the notification
			// arguments in runtimeInfo.
			this._ExecutionEngine.SetFatalError(moduleId, fatalError, runtimeInfo);
		}

		/// <summary>
		/// Forwards the dirty notification to the execution engine.
		/// </summary>
		/// <param name="additionalInfo">Additional information</param>
		private void _HostServicesClient_Dirty(string additionalInfo)
		{
			// This is a fire-and-forget notification that carries only the additional info string.
			this._ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(
				ExecutionModes.Default,
				InternalSignals.ApplicationLifetimeManager.Dirty.Request,
				null,
				AsynchronousCallType.Notification,
				false,
				new object[] { additionalInfo }));
		}

		#region Sequences

		/// <summary>
		/// Prepares the sequence context and executes the sequence function.
		/// </summary>
		/// <param name="context">sequence context, a new one is created when null</param>
		/// <param name="sequenceFunction">sequence function to execute</param>
		/// <param name="parameters">sequence parameters</param>
		private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] parameters)
		{
			// A disposed context cannot be reused. A finished context has to be replaced by a new
			// one or by null.
			if (context == null)
				context = new SequenceContext();

			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", SequenceContextDisposedMessage);

			context.ContextInformation.SequenceFunction = sequenceFunction;

			// CoRoutine runs the sequence function. The function reads its arguments back from the
			// context's SequenceParameters, so this array's order must match the casts in the
			// matching proxy.
			CoRoutine.ExecuteSequence(context, parameters);
		}

		/// <summary>
		/// Breaks into the debugger if an automatic breakpoint is set for the sequence.
		/// </summary>
		/// <param name="context">sequence context</param>
		private static void ProcessAutomaticBreak(SequenceContext context)
		{
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();
		}

		/// <summary>
		/// Initializes the device application server and creates the execution gateway.
		/// </summary>
		private void Sequence_performServerStartup_Impl_EC832792(SequenceContext context, IDictionary moduleAliases)
		{
			ExecutionGateway executionGateway = null;
			IExecutionGatewayServer executionGatewayProxy = null;
			object[] responseParameters = null;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			//resume after the response has arrived
			if (context.ExecutionPosition != 0)
			{
				// These pops mirror the pushes made before suspending, in reverse order. Position
				// 0 is the first entry and has nothing stored yet. Position 1 is the resume after
				// the response has arrived.
				responseParameters = (object[])context.PopObject();
				executionGatewayProxy = (IExecutionGatewayServer)context.PopObject();
				executionGateway = (ExecutionGateway)context.PopObject();
			}

			// Only a first entry (position 0) sends the request. A resume (position 1) skips
			// straight to evaluating the response. Any position above 1 means the sequence already
			// ran to its end.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				ProcessAutomaticBreak(context);

				this._DeviceApplicationServer.InitializeRequest(context.RequestIdentifier, this._HostServicesClient, moduleAliases);

				// Yield marks the suspension point. If WaitForResponse(1) returns true, the
				// response is still pending, so the locals are saved and the method returns. It is
				// re-entered later with ExecutionPosition 1.
				context.Yield();
				// The pushes must stay in the opposite order of the pops at the top of this
				// method, because the context stores them as a stack. A new local has to be added
				// to both lists in mirrored positions.
				if (context.WaitForResponse(1))
				{
					//save the state until the response arrives
					context.PushObject(executionGateway);
					context.PushObject(executionGatewayProxy);
					context.PushObject(responseParameters);
					context.SequenceParameters[0] = moduleAliases;
					return;
				}
				// WaitForResponse returned false, so the response is already available. Execution
				// carries on in this same call instead of suspending.
				context.BreakAfterYield = true;
			}

			ProcessAutomaticBreak(context);

			if (context.ExecutionResult.IsSuccessful())
			{
				executionGateway = new ExecutionGateway(this._DTMBusinessObjectFactory.GetSignalConnector());

				// The host queue name is the DTM system tag, an underscore, then the fixed queue
				// name.
				executionGatewayProxy = ProxyFactory.AssignHostQueue(
					executionGateway,
					typeof(ExecutionGateway),
					this._HostRuntimeInformation.DtmReference.SystemTag + "_" + ExecutionGatewayQueueName,
					this._HostServicesClient) as IExecutionGatewayServer;

				// The proxy, not the raw gateway, is returned. StartDASServer hands it to the host
				// connector.
				responseParameters = new object[] { executionGatewayProxy };
				context.SetSequenceResult(context.ExecutionResult.ResponseCode, responseParameters);
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Synchronous)]
		private void Sequence_performServerStartup_Proxy_EC832792(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// The aliases sit at index 0, as packed by Sequence_performServerStartup.
			Sequence_performServerStartup_Impl_EC832792(context, (IDictionary)parameters[0]);
		}

		private void Sequence_performServerStartup(SequenceContext context, IDictionary moduleAliases)
		{
			StartSequence(
				context,
				new SequenceFunction(Sequence_performServerStartup_Proxy_EC832792),
				new object[] { moduleAliases });
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Synchronous)]
		private void Sequence_performSystemStartup_Proxy_8FA6B771(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// The casts follow the order in Sequence_performSystemStartup's parameter array: path,
			// persistency flag, data, format flag.
			Sequence_performSystemStartup_Impl_8FA6B771(context, (string)parameters[0], (bool)parameters[1], (byte[])parameters[2], (bool)parameters[3]);
		}

		private void Sequence_performSystemStartup(SequenceContext context, string configPath, bool createFromPersistency, byte[] persistentData, bool isCoDIAFormat)
		{
			StartSequence(
				context,
				new SequenceFunction(Sequence_performSystemStartup_Proxy_8FA6B771),
				new object[] { configPath, createFromPersistency, persistentData, isCoDIAFormat });
		}

		/// <summary>
		/// Requests the control factory of a module and returns the control class and assembly.
		/// </summary>
		private void Sequence_getControlInformation_Impl_1057ED16(SequenceContext context, int controlModuleHandle, string moduleName)
		{
			GetControlFactoryResponse controlFactoryResponse = null;
			IControlFactory controlFactory = null;
			string controlClass = null;
			string controlAssembly = null;
			object[] responseParameters = null;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			//resume after the response has arrived
			if (context.ExecutionPosition != 0)
			{
				// These five pops mirror the pushes below in reverse order. Changing one list
				// without the other shifts every cast and fails at resume.
				responseParameters = (object[])context.PopObject();
				controlAssembly = (string)context.PopObject();
				controlClass = (string)context.PopObject();
				controlFactory = (IControlFactory)context.PopObject();
				controlFactoryResponse = (GetControlFactoryResponse)context.PopObject();
			}

			// A first entry (position 0) requests the control factory. A resume (position 1) goes
			// on to read the GetControlFactoryResponse from the execution result.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				ProcessAutomaticBreak(context);

				DbC.RequireMemberNotNull(this, this._DeviceApplicationServer);
				this._DeviceApplicationServer.GetControlFactoryRequest(context.RequestIdentifier, moduleName);

				context.Yield();
				// The arguments are written back into SequenceParameters so the proxy can re-read
				// them with the same types (int, string) on resume.
				if (context.WaitForResponse(1))
				{
					//save the state until the response arrives
					context.PushObject(controlFactoryResponse);
					context.PushObject(controlFactory);
					context.PushObject(controlClass);
					context.PushObject(controlAssembly);
					context.PushObject(responseParameters);
					context.SequenceParameters[0] = controlModuleHandle;
					context.SequenceParameters[1] = moduleName;
					return;
				}
				context.BreakAfterYield = true;
			}

			ProcessAutomaticBreak(context);

			// Nothing is set as the sequence result on failure. EndWaitSequenceExecution then sees
			// the failed or missing response code and throws.
			if (context.ExecutionResult.IsSuccessful())
			{
				controlFactoryResponse = context.ExecutionResult.Result as GetControlFactoryResponse;
				DbC.Assert(this, controlFactoryResponse != null, "Invalid data for GetControlFactoryResponse");

				controlFactory = controlFactoryResponse.Factory;
				DbC.Assert(this, controlFactory != null, "Cannot receive control factory from " + moduleName + " module.");

				controlClass = controlFactory.GetControlClass();
				controlAssembly = controlFactory.GetControlAssembly();

				// The order is handle, assembly, class. GetControlInformation returns this array
				// unchanged, so callers depend on these positions.
				responseParameters = new object[] { controlModuleHandle, controlAssembly, controlClass };
				context.SetSequenceResult(CoDIAException.Success, responseParameters);
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Synchronous)]
		private void Sequence_getControlInformation_Proxy_1057ED16(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Index 0 holds the handle and index 1 the module name, as packed by
			// Sequence_getControlInformation.
			Sequence_getControlInformation_Impl_1057ED16(context, (int)parameters[0], (string)parameters[1]);
		}

		private void Sequence_getControlInformation(SequenceContext context, int controlModuleHandle, string moduleName)
		{
			StartSequence(
				context,
				new SequenceFunction(Sequence_getControlInformation_Proxy_1057ED16),
				new object[] { controlModuleHandle, moduleName });
		}

		/// <summary>
		/// Releases the device application.
		/// </summary>
		private void Sequence_performNormalSystemShutdown_Impl_9E5D05AE(SequenceContext context)
		{
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// This sequence has no locals to keep, so a suspension needs no push or pop. Position
			// 0 sends the release request, and position 1 resumes to check the response.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				ProcessAutomaticBreak(context);

				this._DeviceApplicationServer.ReleaseApplicationRequest(context.RequestIdentifier);

				context.Yield();
				if (context.WaitForResponse(1))
					return;
				context.BreakAfterYield = true;
			}

			ProcessAutomaticBreak(context);

			// A failed release response fails here, after the suspension, not when the request is
			// sent.
			DbC.AssertResponseSuccess(this, context, "Device application server could not successfully shut down");

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Synchronous)]
		private void Sequence_performNormalSystemShutdown_Proxy_9E5D05AE(SequenceContext context)
		{
			Sequence_performNormalSystemShutdown_Impl_9E5D05AE(context);
		}

		private void Sequence_performNormalSystemShutdown(SequenceContext context)
		{
			StartSequence(
				context,
				new SequenceFunction(Sequence_performNormalSystemShutdown_Proxy_9E5D05AE),
				new object[0]);
		}

		/// <summary>
		/// Requests the persistent data of the device application.
		/// </summary>
		private void Sequence_performGetPersistency_Impl_23166F33(SequenceContext context)
		{
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// Position 0 sends the request and position 1 resumes. The GetPersistentDataResponse
			// is left in the execution result, and GetPersistentData reads it from there.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				ProcessAutomaticBreak(context);

				this._DeviceApplicationServer.GetPersistentDataRequest(context.RequestIdentifier);

				context.Yield();
				if (context.WaitForResponse(1))
					return;
				context.BreakAfterYield = true;
			}

			ProcessAutomaticBreak(context);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Synchronous)]
		private void Sequence_performGetPersistency_Proxy_23166F33(SequenceContext context)
		{
			Sequence_performGetPersistency_Impl_23166F33(context);
		}

		private void Sequence_performGetPersistency(SequenceContext context)
		{
			StartSequence(
				context,
				new SequenceFunction(Sequence_performGetPersistency_Proxy_23166F33),
				new object[0]);
		}

		#endregion
	}
}
