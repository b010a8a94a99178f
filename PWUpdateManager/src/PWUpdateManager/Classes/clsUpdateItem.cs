using System;
using System.Windows.Input;
using IxmeLix5;
using PWID;
using PWID.Enumerations;
using PWID.Interfaces;

using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Classes.General;

namespace PWUpdateManager.Classes
{
	/// <summary>
	/// Implements one item information (UI) about versions.
	/// </summary>
	public class clsUpdateItem : clsVMBase
		{
		/// <summary>
		/// Kernel used to reach the update manager for the pause, start/resume and restart
		/// commands.
		/// </summary>
		private IQuaneVelUIKernel m_UiKernel;
		/// <summary>
		/// While set, DownloadState reports ID_PREPARE_ACTION whatever state the package itself
		/// has.
		/// </summary>
		private bool m_StartActionActive;
		private object m_LockObject = new object();

		/// <summary>
		/// Initializes new VM item.
		/// </summary>
		/// <param name="updateinfo">update item with informations</param>
		/// <param name="uikernel">UI QuaneVel kernel </param>
		public clsUpdateItem(IQuaneVelUpdatePackage updateinfo, IQuaneVelUIKernel uikernel)
		{
			// assign kernel
			this.UpdatePackage = updateinfo;
			// The About enabled state must be known before the first TriggerProgressUpdate,
			// because the UI binds to it.
			m_UiKernel = uikernel;

			// check version information
			this.IsAboutDialogEnabled = !string.IsNullOrEmpty(this.UpdatePackage.VersionLink);

			// update UI
			this.TriggerProgressUpdate();

			// register commands
			this.CommandAbout = new clsCommand(this.CommandAbout_Action);
			// The commands are created without a can-execute check; the enabled state comes from
			// the Is...Enabled properties set in TriggerProgressUpdate.
			this.CommandPauseDownload = new clsCommand(this.CommandPauseDownload_Action);
			this.CommandStartResumeDownload = new clsCommand(this.CommandStartResumeDownload_Action);
			this.CommandRestartDownload = new clsCommand(this.CommandRestartDownload_Action);
		}

		/// <summary>
		/// Match search string in column
		/// </summary>
		/// <param name="column"></param>
		/// <param name="searchtext"></param>
		/// <returns></returns>
		public bool MatchSearchText(enumUpdateColumn? column, string searchtext)
		{
			bool ret = false;
			// A null column searches every column; the first column that matches returns at once.
			if (!column.HasValue || column.Value == enumUpdateColumn.ColumnComponent)
				if (this.InfoTypeStr != null &&  this.InfoTypeStr.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// A null searchtext makes IndexOf throw ArgumentNullException; an empty one
					// matches every non-null value.
					return true;
				}
			if (!column.HasValue || column.Value == enumUpdateColumn.ColumnVendor)
				if (this.UpdatePackage.Vendor != null && this.UpdatePackage.Vendor.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			if (!column.HasValue || column.Value == enumUpdateColumn.ColumnProduct)
				if (this.UpdatePackage.Name != null && this.UpdatePackage.Name.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			if (!column.HasValue || column.Value == enumUpdateColumn.ColumnDescription)
				if (this.UpdatePackage.VersionDescription != null && this.UpdatePackage.VersionDescription.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			if (!column.HasValue || column.Value == enumUpdateColumn.ColumnVersion)
				if (this.InfoVersionStr != null && this.InfoVersionStr.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			if (!column.HasValue || column.Value == enumUpdateColumn.ColumnInstalledVersion)
				if (this.UpdatePackage.LocalVersion != null && this.UpdatePackage.LocalVersion.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// This is the last column checked, so setting ret here has the same effect as
					// returning.
					ret = true;
				}

			return ret;
		}

		/// <summary>
		/// trigger property change notification events
		/// </summary>
		public void TriggerProgressUpdate()
		{
			// set progress message
			this.OnPropertyChanged("DownloadStateStr");

			// Any state not handled below, including ID_PREPARE_ACTION, leaves all three buttons
			// disabled.
			bool isrestartenabled = false;
			bool isstartenabled = false;	// start / resume download
			bool ispausedenabled = false;

			// set property status according to current state
			switch (this.DownloadState)
			{
			// A package that is already local can only be downloaded again by restarting; it
			// cannot be started or paused.
			case enumDownloadState.ID_AVAILABLE:
				ispausedenabled = false;
				isrestartenabled = true;
				break;

			case enumDownloadState.ID_DOWNLOADING:
				ispausedenabled = true;
				isstartenabled = false;
				isrestartenabled = true;
				break;

			case enumDownloadState.ID_NOT_DOWNLOADED:
				isstartenabled = true;
				break;

			case enumDownloadState.ID_PAUSED:
				isstartenabled = true;
				isrestartenabled = true;
				break;

			case enumDownloadState.ID_PREPARE_ACTION:
				break;
			}

			// notify buttons start / pause download
			if (this.IsRestartDownloadEnabled != isrestartenabled)
			{
				// The property changes and the event is raised only on a real change, so repeated
				// progress ticks do not flood the UI with button updates.
				this.IsRestartDownloadEnabled = isrestartenabled;
				this.OnPropertyChanged("IsRestartDownloadEnabled");
			}

			// notify buttons start / pause download
			if (this.IsStartDownloadEnabled != isstartenabled)
			{
				this.IsStartDownloadEnabled = isstartenabled;
				this.OnPropertyChanged("IsStartDownloadEnabled");
			}

			if (this.IsPauseDownloadEnabled != ispausedenabled)
			{
				this.IsPauseDownloadEnabled = ispausedenabled;
				this.OnPropertyChanged("IsPauseDownloadEnabled");
			}
		}

		/// <summary>
		/// Gets command to open dialogue About with item version informations.
		/// </summary>
		public ICommand CommandAbout { get; private set; }

		/// <summary>
		/// Gets command to pause download.
		/// </summary>
		public ICommand CommandPauseDownload { get; private set; }

		/// <summary>
		/// Gets command to restart download.
		/// </summary>
		public ICommand CommandRestartDownload { get; private set; }

		/// <summary>
		/// Gets command to start resume download.
		/// </summary>
		public ICommand CommandStartResumeDownload { get; private set; }

		/// <summary>
		/// Get download state.
		/// </summary>
		public enumDownloadState DownloadState
		{
			get
			{
				enumDownloadState ret = (enumDownloadState)this.UpdatePackage.DownloadState;
				// The prepare flag takes priority over the package state, so all buttons are
				// disabled until the caller clears StartActionActive and calls
				// TriggerProgressUpdate again.
				if (m_StartActionActive) ret = enumDownloadState.ID_PREPARE_ACTION;
				return ret;
			}
		}
		/// <summary>
		/// Gets download state as string.
		/// </summary>
		public string DownloadStateStr
		{
			get
			{
				// An unknown state gives an empty text, to which any error text is still added.
				string ret = "";
				switch (this.DownloadState)
				{
				case enumDownloadState.ID_AVAILABLE:
					ret = "local available";
					break;

				case enumDownloadState.ID_DOWNLOADING:
					// Progress is rounded to a whole number, e.g. 42.6 shows as "downloading (43%
					// downloaded)".
					ret = "downloading (" + this.UpdatePackage.DownloadProgress.ToString("0") + "% downloaded)";
					break;

				case enumDownloadState.ID_NOT_DOWNLOADED:
					ret = "not available";
					break;

				case enumDownloadState.ID_PAUSED:
					ret = "paused (" + this.UpdatePackage.DownloadProgress.ToString("0") + "% downloaded)";
					break;

				case enumDownloadState.ID_PREPARE_ACTION:
					ret = "prepare action";
					break;
				}

				// The error text is added to any state, e.g. "paused (10% downloaded) / Error:
				// ...".
				if (!string.IsNullOrEmpty(this.UpdatePackage.Error))
					ret += " / Error: " + this.UpdatePackage.Error;

				return ret;
			}
		}

		/// <summary>
		/// Gets update info type as string.
		/// </summary>
		public string InfoTypeStr
		{
			get
			{
				string ret = "";
				QuaneVelEnumUpdateInfoType infotype = this.UpdatePackage.UpdateInfoType;
				switch (infotype)
				{
				case QuaneVelEnumUpdateInfoType.InfoManufacturer:
					ret = "DTM";
					break;

				case QuaneVelEnumUpdateInfoType.InfoProductOwner:
					ret = "Vendor";
					break;

				case QuaneVelEnumUpdateInfoType.InfoOther:
					ret = "Other";
					break;

				default:
					// Unmapped types show the enum member name, which the search matches as well.
					ret = this.UpdatePackage.UpdateInfoType.ToString();
					break;
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets version information as string.
		/// </summary>
		public string InfoVersionStr
		{
			get
			{
				string ret = "";
				if (this.UpdatePackage.InstallVersion != null)
					ret = this.UpdatePackage.InstallVersion.ToString();
				// Example: version 1.2 with date 5 March 2021 gives "1.2 / 2021-03-05"; with only
				// a date there is no leading separator.
				if (this.UpdatePackage.InstallVersionDate != null && this.UpdatePackage.InstallVersionDate.HasValue)
				{
					if (ret != "") ret += " / ";
					ret += this.UpdatePackage.InstallVersionDate.Value.ToString("yyyy-MM-dd");
				}

				return ret;
			}
		}

		/// <summary>
		/// Gets enabled state for dialog about.
		/// </summary>
		public bool IsAboutDialogEnabled { get; private set; }

		/// <summary>
		/// Gets enabled state for pause download button.
		/// </summary>
		public bool IsPauseDownloadEnabled { get; private set; }

		/// <summary>
		/// Gets enabled state for restart download button.
		/// </summary>
		public bool IsRestartDownloadEnabled { get; private set; }

		/// <summary>
		/// Gets enabled state for start resume download button.
		/// </summary>
		public bool IsStartDownloadEnabled { get; private set; }

		/// <summary>
		/// Start action flag.
		/// </summary>
		public bool StartActionActive
		{
			// Setting this raises no notification; TriggerProgressUpdate must be called afterwards
			// to refresh the text and buttons.
			set { m_StartActionActive = value; }
			get { return m_StartActionActive; }
		}

		/// <summary>
		/// Gets QuaneVel update package information.
		/// </summary>
		public IQuaneVelUpdatePackage UpdatePackage { get; private set; }

		#region command handler

		/// <summary>
		/// Commands about dialog to open.
		/// </summary>
		/// <param name="parameter"></param>
		private void CommandAbout_Action(object parameter)
		{
			try
			{
				PWDebug.TraceIn();

				// open link
				Uri link;
				// Only absolute http or https links are opened; other schemes and malformed links
				// are silently ignored so shell execute cannot start local files.
				if (Uri.TryCreate(this.UpdatePackage.VersionLink, UriKind.Absolute, out link)
					&& (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
				{
					SOLRIREL.UpdateManager.Classes.General.clsProcessTools.RunShellExecute(link.AbsoluteUri);
				}

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}

		/// <summary>
		/// Commands pausing of download process.
		/// </summary>
		/// <param name="parameter"></param>
		private void CommandPauseDownload_Action(object parameter)
		{
			try
			{
				PWDebug.TraceIn();

				// pause download process
				((IQuaneVelUpdateManager2)m_UiKernel.QuaneVelKernel.UpdateManager).BeginPauseDownload(this.UpdatePackage, null, null);

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}

		/// <summary>
		/// Commands restarting of download process.
		/// </summary>
		/// <param name="parameter"></param>
		private void CommandRestartDownload_Action(object parameter)
		{
			try
			{
				PWDebug.TraceIn();

				// discard download and restart download process
				IAsyncResult res = ((IQuaneVelUpdateManager2)m_UiKernel.QuaneVelKernel.UpdateManager).BeginDiscardPackageDownload(this.UpdatePackage, null, null);
				if (res != null)
				{
					// The discard call waits here, so the command blocks until the discard
					// finishes; the download restarts only if it reports success.
					if (m_UiKernel.QuaneVelKernel.UpdateManager.EndDiscardPackageDownload(res))
					{
						// started discarding of download
						res = ((IQuaneVelUpdateManager2)m_UiKernel.QuaneVelKernel.UpdateManager).BeginStartResumeDownload(this.UpdatePackage, null, null);
					}
				}

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}

		/// <summary>
		/// Commands starting / resuming of download process.
		/// </summary>
		/// <param name="parameter"></param>
		private void CommandStartResumeDownload_Action(object parameter)
		{
			try
			{
				PWDebug.TraceIn();

				// start download process
				((IQuaneVelUpdateManager2)m_UiKernel.QuaneVelKernel.UpdateManager).BeginStartResumeDownload(this.UpdatePackage, null, null);

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}
		#endregion

	}
}
