/*
 * Holds the seven button captions and four icon images that SimpleMessageBox uses, all as plain
 * settable properties so callers can supply their own. DefaultLocalization fills a fresh instance
 * with English captions and with images read from a resource embedded in the executing assembly.
 */
using System;
using System.Reflection;
using System.Drawing;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// Loading and the attributes of the localization of the SimpleMessageBox.
	/// </summary>
	public class SimpleMessageBoxLocalization
	{
		#region Localized members
		/// <summary>
		/// Button captions, read by SimpleMessageBox according to the chosen MessageBoxButtons.
		/// </summary>
		private string buttonTextOk;
		private string buttonTextCancel;
		private string buttonTextYes;
		private string buttonTextNo;
		private string buttonTextRetry;
		private string buttonTextAbort;
		private string buttonTextIgnore;

		public string ButtonTextOk			{ get { return this.buttonTextOk;		} set { this.buttonTextOk = value; } }
		public string ButtonTextCancel		{ get { return this.buttonTextCancel;	} set { this.buttonTextCancel = value; } }
		public string ButtonTextYes			{ get { return this.buttonTextYes;		} set { this.buttonTextYes = value; } }
		public string ButtonTextNo			{ get { return this.buttonTextNo;		} set { this.buttonTextNo = value; } }
		public string ButtonTextRetry		{ get { return this.buttonTextRetry;	} set { this.buttonTextRetry = value; } }
		public string ButtonTextAbort		{ get { return this.buttonTextAbort;	} set { this.buttonTextAbort = value; } }
		public string ButtonTextIgnore		{ get { return this.buttonTextIgnore;	} set { this.buttonTextIgnore = value; } }

		/// <summary>
		/// Icon images; SimpleMessageBox shows ImageExclamation for MessageBoxIcon.Warning.
		/// </summary>
		private Bitmap imageError;
		private Bitmap imageExclamation;
		private Bitmap imageQuestion;
		private Bitmap imageInformation;

		public Bitmap ImageError			{ get { return this.imageError;			} set { this.imageError = value; } }
		public Bitmap ImageExclamation		{ get { return this.imageExclamation;	} set { this.imageExclamation = value; } }
		public Bitmap ImageQuestion			{ get { return this.imageQuestion;		} set { this.imageQuestion = value; } }
		public Bitmap ImageInformation		{ get { return this.imageInformation;	} set { this.imageInformation = value; } }
		#endregion Localized members


		#region Default localization
		/// <summary>
		/// Returns a new instance on each call, so its values can be changed without affecting
		/// later defaults.
		/// </summary>
		public static SimpleMessageBoxLocalization DefaultLocalization()
		{
			SimpleMessageBoxLocalization localization = new SimpleMessageBoxLocalization();

			System.Resources.ResourceManager rm = null;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			// The full resource name carries the assembly's namespace prefix, so the loop matches
			// only the ending, and the first match wins.
			string[] names = executingAssembly.GetManifestResourceNames();
			for (int i=0; i<names.Length; i++)
			{
				if ( names[i].EndsWith( "ModalDialogFramework.DefaultImages.resources" ) )
				{
					// Removing the last 10 characters drops ".resources", because ResourceManager
					// takes the base name without that extension.
					rm = new System.Resources.ResourceManager( names[i].Remove(names[i].Length-10, 10), executingAssembly);
					break;
				}
			}

			// The "as" cast leaves an image null when the stored object is not a Bitmap.
			localization.imageExclamation = rm.GetObject("Messagebox.Exclamation") as Bitmap;
			localization.imageInformation = rm.GetObject("Messagebox.Information") as Bitmap;
			localization.imageQuestion = rm.GetObject("Messagebox.Question") as Bitmap;
			localization.imageError = rm.GetObject("Messagebox.Error") as Bitmap;

			// Fixed English captions; only the images come from resources.
			localization.buttonTextOk = "OK";
			localization.buttonTextCancel = "Cancel";
			localization.buttonTextYes = "Yes";
			localization.buttonTextNo = "No";
			localization.buttonTextIgnore = "Ignore";
			localization.buttonTextRetry = "Retry";
			localization.buttonTextAbort = "Abort";

			return localization;
		}
		#endregion Default localization
	}
}
