using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;

using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host
{

	/// <summary>
	/// Provides methods used by <c>FDT12Host</c> to administrate all components of the DD application.
	/// This class creates all necessary components required by the external FDT12 host.
	/// </summary>
	internal sealed class ApplicationLifetimeManager
	{
		/// <summary>
		/// Provides an <b>AssemblyResolver</b> instance for the <b>ApplicationLifetimeManager</b> class.
		/// </summary>
		public AssemblyResolver AssemblyResolver
		{
			get { return _assemblyResolver; }
		}

		#region Private Fields

		/// <summary>
		/// Static, so every manager instance in the process shares this resolver and its search
		/// paths; each constructor and each initializeComponents call appends to the same list.
		/// </summary>
		private static readonly AssemblyResolver _assemblyResolver = new AssemblyResolver(new string[0]);

		/// <summary>
		/// <c>DTMBusinessObject.Module.DTMBusinessObjectFactory</c> is the implementor of the operations provided by the external interface.
		/// </summary>
		private DTMBusinessObjectFactory _dtmBusinessObjectFactory;
		
		

        /// <summary>
        /// Provides the entry point for requesting a DTM application from an external host.
        /// All external requests are dispatched through this component and maps all the global methods 
        /// in <c>FDT12Host</c>.
        /// </summary>
        private IApplicationLifetimeServer _deviceApplicationServer;
		
		/// <summary>
		/// Provides runtime information about the execution of the external host.
		/// </summary>
		private readonly HostRuntimeInformation _hostRuntimeInformation;

		private HostImplementation _hostImplementation;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationLifetimeManager"/> class.
		/// </summary>
		/// <param name="hostRuntimeInformation"></param>
		public ApplicationLifetimeManager(HostRuntimeInformation hostRuntimeInformation)
		{
			if (hostRuntimeInformation == null)
				throw new ArgumentNullException("hostRuntimeInformation", "Value cannot be null.");

			_hostRuntimeInformation = hostRuntimeInformation;

			HostPaths paths = hostRuntimeInformation.HostPaths;

			_assemblyResolver.AppendSearchPath(paths.FrameworkPath);
		
		}

	
		#region Internal Methods
		
		/// <summary>
		/// Initializes the DTM Application Server and all required components and data needed by the 
		/// external host.
		/// </summary>
		/// <param name="moduleAliases"></param>
		/// <param name="hostConnector"></param>
		/// <param name="engine"></param>
		/// <param name="CoDIAInvoke"></param>
		/// <returns>The result of starting the DAS server.</returns>
		public bool InitializeDASServer(IDictionary moduleAliases, FDT12HostConnector hostConnector, ExecutionEngine engine, ISynchronizeInvoke CoDIAInvoke)
		{
			#region Runtime FDT12 host initialization

			// Must run first: it creates _hostImplementation, which is null until then and again
			// after TerminateDASServer.
			initializeComponents(hostConnector, engine, CoDIAInvoke);

			// Initialize the hosting application
			return _hostImplementation.StartDASServer(moduleAliases, hostConnector);

			#endregion
		}

		/// <summary>
		/// Requires InitializeDASServer to have run; unlike InitializeApplication, exceptions are
		/// not caught here and reach the caller.
		/// </summary>
		public bool InitializeApplicationFromPersistency(byte[] data, bool isCoDIAFormat)
		{
			
			#region Runtime FDT12 host initialization

			return _hostImplementation.InitializeApplicationFromPersistency(_hostRuntimeInformation.HostPaths.DeviceApplicationPath, data, isCoDIAFormat);

			#endregion
		}

		/// <summary>
		/// Requires InitializeDASServer to have run; exceptions reach the caller.
		/// </summary>
		public byte[] GetPersistentData()
		{
			#region Runtime FDT12 host processing

			return _hostImplementation.GetPersistentData();
			
			#endregion
		}

		public bool InitializeApplication()
		{
			bool result = false;

			try
			{
				_hostImplementation.InitializeApplication(_hostRuntimeInformation.HostPaths.DeviceApplicationPath);

				result = true;
			}
            catch (Exception exception)
			{
				// Failures are handed to the shared exceptions handler and reported as false
				// instead of being thrown.
				_hostRuntimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), exception, true, false);
			}

			return result;

		}

		

		public bool TerminateApplication()
		{
			bool result = false;

			try
			{
				_hostImplementation.TerminateApplication();
				result = true;
			}
            catch (Exception exception)
            {
                _hostRuntimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), exception, true, false);
            }

			return result;
		}

		/// <summary>
		/// Exceptions from the server shutdown propagate and skip releaseComponents, leaving the
		/// components in place.
		/// </summary>
		public bool TerminateDASServer()
		{
			bool result = false;

			result = _hostImplementation.TerminateDASServer();

			// Drops the components only after the server reports its result; later calls other
			// than InitializeDASServer will then fail on a null _hostImplementation.
			releaseComponents();

			return result;
		}

		public void AddAvailableDeviceApplications(XmlDocument doc, XmlElement dtmDeviceTypesNode)
		{
			// Static call, so it works without InitializeDASServer having run.
			HostImplementation.AddAvailableDeviceApplications(_assemblyResolver, _hostRuntimeInformation, doc, dtmDeviceTypesNode);
		}


		public object[] GetControlInformation(int controlModuleHandle, string moduleName)
		{
			object[] result = null;
			result = _hostImplementation.GetControlInformation(controlModuleHandle, moduleName);		
			
			return result;
		}

		public string[] GetSearchPaths()
		{
			return _assemblyResolver.SearchPaths;
		}
		#endregion
	
		#region Runtime methods used ONLY in the context of FDT12 specific DTM Host module

		#region Component initialization and release

		/// <summary>
		/// Releases the components created by <c>initializeComponents</c>.
		/// </summary>
		private void releaseComponents()
		{
			// Only drops the references; nothing here disposes the objects.
			_dtmBusinessObjectFactory = null;
			_deviceApplicationServer = null;
		    _hostImplementation = null;
		}

		/// <summary>
		/// Performs all the external host implementation and initializes the <c>IApplicationLifetimeServer</c> 
		/// interface that provides the entry point of for the external hosts.
		/// </summary>
		private void initializeComponents(FDT12HostConnector hostConnector, ExecutionEngine engine, ISynchronizeInvoke CoDIAInvoke)
		{
			// The FDT system tag is the default application id; it also goes unchanged into
			// initInfo as FdtSystemTag below.
			string appId = _hostRuntimeInformation.DtmReference.SystemTag;

			// Only for the "dtmInspector" frame is the id prefixed with a fresh GUID, so each
			// start gets a distinct id even when the system tag repeats, e.g. "<guid>-Tag1".
			if (_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName == "dtmInspector")
			{
                appId = Guid.NewGuid().ToString() + "-" + appId;
			}

			// OrderedDictionary keeps insertion order, so the server receives the entries in the
			// order written here.
			IDictionary initInfo = new OrderedDictionary();

			//CoDIA Enviroment information
			initInfo["TechnicalEnvironmentName"] = _hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName;
			initInfo["ApplicationEnvironmentName"] = _hostRuntimeInformation.FrameApplicationInformation.ApplicationFrameName;
			initInfo["EnvironmentVersion"] = _hostRuntimeInformation.FrameApplicationInformation.Version.ToString();

			initInfo["SharedDataPath"] = _hostRuntimeInformation.HostPaths.SharedDataPath;

			//insert FDT specific information
			initInfo["FdtSystemTag"] = _hostRuntimeInformation.DtmReference.SystemTag;

			initInfo["DeviceTypeInfo_DeviceVersion"] = _hostRuntimeInformation.DeviceTypeInformation.DeviceVersion;
			initInfo["DeviceTypeInfo_DeviceName"] = _hostRuntimeInformation.DeviceTypeInformation.DeviceName;
			initInfo["DeviceTypeInfo_DeviceVendor"] = _hostRuntimeInformation.DeviceTypeInformation.DeviceVendor;
			// Fixed invariant format so the date string does not vary with the user's culture,
			// e.g. 2014-03-07 becomes "2014-03-07".
			initInfo["DeviceTypeInfo_DeviceDate"] = _hostRuntimeInformation.DeviceTypeInformation.DeviceDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

			// The device application path must be on the search path before the server is created,
			// since the factory receives this resolver.
			_assemblyResolver.AppendSearchPath(_hostRuntimeInformation.HostPaths.DeviceApplicationPath);


			_deviceApplicationServer = DeviceApplicationServer.Factory.Create(_assemblyResolver, 
				_hostRuntimeInformation.DeviceTypeId, 
				appId, 
				_hostRuntimeInformation.HostPaths.DeviceApplicationPath,
				_hostRuntimeInformation.HostPaths.FrameworkPath, 
				_hostRuntimeInformation.HostPaths.ResourcesPath, 
				initInfo,
				CoDIAInvoke);


			// Published on the runtime information before the factory and host implementation are
			// built, which both receive that object.
			_hostRuntimeInformation.ApplicationInitializationServer = _deviceApplicationServer;

			_dtmBusinessObjectFactory = new DTMBusinessObjectFactory(_hostRuntimeInformation, hostConnector);

			_hostImplementation = new HostImplementation(_hostRuntimeInformation, _deviceApplicationServer, engine, _dtmBusinessObjectFactory);



		}

		#endregion

		#endregion

	}
}
