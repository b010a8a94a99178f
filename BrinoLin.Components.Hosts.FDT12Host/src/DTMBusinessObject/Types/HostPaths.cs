using System.IO;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Localization;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
	/// <summary>
	/// Works out folder locations for the framework, the device applications root, a single device
	/// application and its resources; every folder path ends with a directory separator.
	/// </summary>
	public sealed class HostPaths
	{
		#region Private members

		/// <summary>
		/// The debug device application folder.
		/// </summary>
		private const string DebugDeviceApplicationFolder = "DeviceApplications";
		/// <summary>
		/// Name of the resources folder within the device application
		/// </summary>
		public const string DeviceApplicationResourcesFolder			= "Resources";
		/// <summary>
		/// Path of the shared data within the device application
		/// </summary>
		public const string DeviceApplicationSharedDataFolder			= "SharedData";
		/// <summary>
		/// Path of the shared code within the device application
		/// </summary>
		public const string DeviceApplicationSharedModulesFolder		= "Shared";

		private string	_DeviceApplicationPath; 

		private string	_DeviceApplicationName;

		private string	_ResourcesPath;

		#endregion

		#region Public members

		/// <summary>
		/// Path of the framework application.
		/// </summary>
		public readonly string FrameworkPath;

		/// <summary>
		/// Path of the shared data within the framework
		/// </summary>
		public readonly string SharedDataPath;
		/// <summary>
		/// Set to "&lt;framework&gt;\&lt;progId&gt;\" when that folder exists, otherwise to
		/// "&lt;framework&gt;\DeviceApplications\".
		/// </summary>
		public readonly string DeviceApplicationsRoot;

		#endregion

		public HostPaths(string frameworkPath, string progId)
		{
			this.FrameworkPath = frameworkPath;
			// Shared data is placed in the framework folder itself, not in the SharedData
			// subfolder.
			this.SharedDataPath = frameworkPath;
			DeviceApplicationsRoot = Path.Combine(frameworkPath, progId) + Path.DirectorySeparatorChar;
			
			if (!Directory.Exists(DeviceApplicationsRoot))
			{
				DeviceApplicationsRoot = Path.Combine(frameworkPath, HostPaths.DebugDeviceApplicationFolder) + Path.DirectorySeparatorChar;
			}
		}

		#region Properties.

		/// <summary>
		/// Gets the device application path.
		/// </summary>
		/// <value>The device application path.</value>
		public string DeviceApplicationPath
		{
			get
			{
				return this._DeviceApplicationPath;
			}
		}

		/// <summary>
		/// Gets the name of the device application.
		/// </summary>
		/// <value>The name of the device application.</value>
		public string DeviceApplicationName
		{
			get
			{
				return this._DeviceApplicationName;
			}
		}

		/// <summary>
		/// Gets the resources path.
		/// </summary>
		/// <value>The resources path.</value>
		public string ResourcesPath
		{
			get
			{
				return this._ResourcesPath;
			}
		}
		/// <summary>
		/// Initializes the specified device application folder.
		/// </summary>
		/// <param name="deviceApplicationFolder">The device application folder.</param>
		public void Initialize(string deviceApplicationFolder)
		{
			// Example: root "C:\F\DeviceApplications\" and folder "Dev1" give
			// "C:\F\DeviceApplications\Dev1\" and resources
			// "C:\F\DeviceApplications\Dev1\Resources\".
			this._DeviceApplicationPath = this.DeviceApplicationsRoot;

			this._DeviceApplicationPath		+= deviceApplicationFolder;
			this._DeviceApplicationPath		 = this._DeviceApplicationPath + Path.DirectorySeparatorChar;
			this._DeviceApplicationName		 = deviceApplicationFolder;
			this._ResourcesPath = this._DeviceApplicationPath;
			this._ResourcesPath += DeviceApplicationResourcesFolder;
			this._ResourcesPath = this._ResourcesPath + Path.DirectorySeparatorChar;
		}
		#endregion
	}
}
