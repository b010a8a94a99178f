using System;
using System.Configuration;
using System.IO;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// The network file server under which the file and folder dialogs look for their start
	/// folder. It is read from the application setting "PrireLin.ShellControls.NetworkFileServer"
	/// (appSettings of the program's .config); without it, the dialogs start below the user's
	/// documents folder on this machine.
	/// </summary>
	internal static class DialogStartFolder
	{
		internal const string SettingName = "PrireLin.ShellControls.NetworkFileServer";

		/// <summary>
		/// The server folder, ending with a directory separator, so that a folder name can be
		/// appended to it.
		/// </summary>
		internal static string NetworkFileServer
		{
			get
			{
				string folder = ConfigurationManager.AppSettings[SettingName];
				if (string.IsNullOrEmpty(folder))
					folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()) && !folder.EndsWith("\\"))
					folder += Path.DirectorySeparatorChar;
				return folder;
			}
		}
	}
}
