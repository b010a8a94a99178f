/*
 * Opens help: the online page when a background check has found it reachable, otherwise the local
 * HTML file under the install path's help folder, otherwise an error message. CheckOnlineHelp must
 * start before ShowHelp can choose the online page. The flag it sets is only ever turned on, never
 * reset.
 */
using System;
using System.IO;
using System.Net;

namespace QuaneVel
{
	public class clsHelp
	{
		private const string CHELPPAGE = "https://onlinehelp.example/";
		private const string CLICENCEINFO = "PW6-Licences.pdf";
		private const string CLOCALHELPFILE = "help";

		private static bool m_OnlineHelpAvailable = false;

		public clsHelp()
		{
		}

		public static void CheckOnlineHelp()
		{
			// Runs in the background, so ShowHelp calls made before the request finishes use the
			// local file. Any exception, including a WebException for an error status, leaves the
			// flag false.
			IxmeLix5.AsyncResultFactory.StartAction((state) =>
			{
				try
				{
					var url = new Uri(CHELPPAGE + modGlobalVariables.MainLanguage.Helpfile);
					var httpRequest = (HttpWebRequest)WebRequest.Create(url);

					if (((HttpWebResponse)httpRequest.GetResponse()).StatusCode == HttpStatusCode.OK)
					{
						m_OnlineHelpAvailable = true;
					}
				}
				catch (Exception ex)
				{
					// Not available
				}
			});
		}
		public static void ShowHelp()
		{
			if (m_OnlineHelpAvailable)
			{
				System.Diagnostics.Process.Start(CHELPPAGE + modGlobalVariables.MainLanguage.Helpfile);
			}
			else
			{
				if (CheckHelp())
				{
					// Forward slashes in Helpfile become backslashes, so "de/start" maps to
					// help\de\start.html under the install path.
					var localHelpFilePath = Path.Combine(modGlobalVariables.QuaneVelSystemInformation.Path, CLOCALHELPFILE, modGlobalVariables.MainLanguage.Helpfile.Replace("/", "\\")) + ".html";
					System.Diagnostics.Process.Start(Path.Combine(modGlobalVariables.QuaneVelSystemInformation.Path, localHelpFilePath));
				}
			}
		}

		public static void ShowLicenceInfo()
		{
			System.Diagnostics.Process.Start(Path.Combine(modGlobalVariables.QuaneVelSystemInformation.Path, CLICENCEINFO));
		}

		/// <summary>
		/// Shows MSG_NOHELP_INSTALLED when the local help file is missing; the caller only gets false.
		/// </summary>
		public static bool CheckHelp()
		{
			bool result = true;
			// Builds the same local path as ShowHelp, so both check and open the same file.
			var localHelpFilePath = Path.Combine(modGlobalVariables.QuaneVelSystemInformation.Path, CLOCALHELPFILE, modGlobalVariables.MainLanguage.Helpfile.Replace("/", "\\")) + ".html";
			if (!File.Exists(localHelpFilePath))
			{
				modMessage.ShowMessage(modMessage.MSG_NOHELP_INSTALLED, PWID.Enumerations.QuaneVelEnumMessageTypes.Error);
				result = false;
			}
			return result;
		}
	}
}
