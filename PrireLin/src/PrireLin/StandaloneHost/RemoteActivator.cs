/*
 * Lets callers in other application domains or processes reach a host's GUI and server controls
 * through .NET remoting. Each remote call raises a matching static event. Because the events are
 * static, the handlers the host attaches serve every instance that remoting creates. Methods that
 * return a value pass back whatever the handler returns.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;

using log4net;
using PrireLin.DataTypes;
using PrireLin.Services.Application.StartStopServerService;

namespace PrireLin.StandaloneHost
{
	public class RemoteActivator : MarshalByRefObject
	{
		/// <summary>
		/// Returning null gives the remoted object an infinite lease, so its proxy does not expire
		/// while clients are idle.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public delegate void SaveLoadDelegate(string filename);
		public static event SaveLoadDelegate OnLoad;
		public void Load(string fileName)
		{
			OnLoad(fileName);
		}

		public static event SaveLoadDelegate OnSave;
		public void Save(string fileName)
		{
			OnSave(fileName);
		}

		public delegate string[] GetOpenGuiListDelegate();
		public static event GetOpenGuiListDelegate OnGetOpenGuiList;
		/// <summary>
		/// If more than one handler is attached, the multicast delegate returns only the last
		/// handler's array.
		/// </summary>
		public string[] GetOpenGuiList()
		{
			return OnGetOpenGuiList();
		}

		public delegate void BringGuiToFrontDelegate(string name);
		public static event BringGuiToFrontDelegate OnBringGuiToFront;
		public void BringGuiToFront(string name)
		{
			OnBringGuiToFront(name);
		}

		public delegate void CommAllowedDelegate(bool allowed);
		public static event CommAllowedDelegate OnSetCommAllowed;
		public void SetCommunicationAllowed(bool allowed)
		{
			OnSetCommAllowed(allowed);
		}

		public delegate void ExecuteFunctionDelegate(string name);
		public static event ExecuteFunctionDelegate OnExecuteFunction;
		public void ExecuteFunction(string name)
		{
			OnExecuteFunction(name);
		}

		public delegate void CloseVisibleGuiDelegate();
		public static event CloseVisibleGuiDelegate OnCloseVisibleGui;
		public void CloseVisibleGui()
		{
			OnCloseVisibleGui();
		}

		public string GetEnvironmentVersion()
		{
			// Reports the runtime version of the process that hosts this object, which can differ
			// from the remote caller's.
			return Environment.Version.ToString();
		}

		public delegate int OnGetProgressDelegate();
		public static event OnGetProgressDelegate OnGetProgress;
		public int GetProgress()
		{
			return OnGetProgress();
		}

		public delegate bool SetLanguageDelegate(int lcid);
		public static event SetLanguageDelegate OnSetLanguage;
		public bool SetLanguage(int lcid)
		{
			return OnSetLanguage(lcid);
		}

		public delegate void OnFatalErrorDelegate();
		public static event OnFatalErrorDelegate OnProvokeFatalError;
		public void ProvokeFatalError()
		{
			OnProvokeFatalError();
		}

		public delegate void OnSetUserCapsDelegate(EUserCapabilities caps);
		public static event OnSetUserCapsDelegate OnSetUserCapabilities;
		public void SetUserCapabilities(EUserCapabilities caps)
		{
			OnSetUserCapabilities(caps);
		}
	}
}
