/*
 * Wraps one catalogue node as a grid row view model. The constructor derives an install state from
 * the node's update package, and the properties turn node data into display text plus sort keys
 * joined with "_". MatchSearchText and MatchColumn test a row against the filters that
 * FactorySearchItems applies. SetUpdateCatalogueNode pairs the row with a node from the update
 * catalogue and raises the state to InstalledUpdateAvailable when that node is newer. ShowPopup
 * offers info, install or update entries, whose handlers confirm, download if needed and start
 * installation through the update manager.
 */
using IxmeLix.WPF.Interfaces;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxmeLix.WPF.Classes.ViewModel
{
	public partial class clsVMCatalogueNodeItem : clsVMGridRowItemBase
	{

		//---------------------------------------------------------------------
		// Constructor and Destructor
		//---------------------------------------------------------------------

		private enumCatalogueNodeInstallState m_InstallState = enumCatalogueNodeInstallState.InCloud;

		/// <summary>
		/// A catalogue node that does not implement IQuaneVelCatalogueNode4 leaves CatalogueNode
		/// null, and most properties then throw.
		/// </summary>
		public clsVMCatalogueNodeItem(PWID.Interfaces.IQuaneVelCatalogueNode catnode, IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemui, bool isuseradministrator)
		{
			this.CatalogueNode = catnode as PWID.Interfaces.IQuaneVelCatalogueNode4;
			this.CatalogueItemUI = catalogueitemui;

			// Set on the field, so no change notification is raised; IsChecked starts equal to the
			// node's Visible flag, which SaveVisible later compares against.
			m_IsChecked = catnode.Visible;
			// A node without IQuaneVelCatalogueNode3, or without a package, counts as Installed. A
			// package whose install state is Never or UserDependent gives NotInstalled when
			// downloaded and InCloud otherwise. Any other package install state leaves the field's
			// InCloud default.
			if (catnode is PWID.Interfaces.IQuaneVelCatalogueNode3)
			{
				var updatepackage = ((PWID.Interfaces.IQuaneVelCatalogueNode3)catnode).UpdatePackage;
				if (updatepackage == null)
				{
					// kein Updatepaket zugewiesen, also Gerät bereits installiert ohne Update
					m_InstallState = enumCatalogueNodeInstallState.Installed;
				}
				else
				{
					if ((updatepackage.InstallState == PWID.Enumerations.QuaneVelEnumUpdateInfoInstallState.Never) ||
						(updatepackage.InstallState == PWID.Enumerations.QuaneVelEnumUpdateInfoInstallState.UserDependent))
					{
						if (updatepackage.DownloadState == PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Downloaded)
						{
							m_InstallState = enumCatalogueNodeInstallState.NotInstalled;
						}
						else
						{
							m_InstallState = enumCatalogueNodeInstallState.InCloud;
						}
					}
				}
			}
			else
			{
				// offenbar keine Update-Daten verfügbar, also Gerät bereits installiert ohne Update
				m_InstallState = enumCatalogueNodeInstallState.Installed;
			}

			// Rows are read-only for users who are not administrators.
			this.IsReadOnly = !isuseradministrator;
		}

		//---------------------------------------------------------------------
		// Properties
		//---------------------------------------------------------------------

		public IxmeLix.WPF.Interfaces.ICatalogueItemUI CatalogueItemUI
		{
			get;
			private set;
		}

		public PWID.Interfaces.IQuaneVelCatalogueNode4 CatalogueNode
		{
			get;
			private set;
		}

		public PWID.Interfaces.IQuaneVelCatalogueNode4 UpdateCatalogueNode
		{
			get;
			private set;
		}

		//---------------------------------------------------------------------
		// Property Proxies
		//---------------------------------------------------------------------

		public string Caption
		{
			get { return this.CatalogueNode.Name; }
		}

		private ImageSource m_ImageSource;
		public ImageSource DeviceIcon
		{
			get
			{
				if ((m_ImageSource == null) && (this.CatalogueNode.Icon != null))
				{
					// Converted once from the node's icon handle and cached; Freeze makes the
					// bitmap read-only so WPF can use it from any thread. Without an icon, null is
					// returned and the conversion is tried again on the next read.
					m_ImageSource = Imaging.CreateBitmapSourceFromHIcon(this.CatalogueNode.Icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
					m_ImageSource.Freeze();
				}
				return m_ImageSource;
			}
		}

		public enumCatalogueNodeInstallState InstallState
		{
			get
			{
				return m_InstallState;
			}
			set
			{
				if (m_InstallState != value)
				{
					m_InstallState = value;
					// InstallStateText is derived from the state, so its bindings are notified as
					// well.
					OnPropertyChanged(nameof(InstallState));
					OnPropertyChanged(nameof(InstallStateText));
				}
			}
		}

		public string InstallStateText
		{
			get
			{
				string result = "";
				if (this.CatalogueItemUI != null)
				{
					// Without a UI the text is empty; otherwise the key is
					// "CatalogueNodeInstallState" plus the state name, with the NotInstalled text
					// as fallback.
					result = this.CatalogueItemUI.GetString(IxmeLix5.ToolFunctions.ParseEnum("CatalogueNodeInstallState" + m_InstallState.ToString(), IxmeLix.WPF.Interfaces.enumCatalogueItemText.CatalogueNodeInstallStateNotInstalled));
				}
				return result;
			}
		}

		public string InstallStateSortValue
		{
			// Sort keys put the column value first and the node name after "_", so rows with equal
			// values order by name; here the state's numeric value leads.
			get { return ((int)this.InstallState) + "_" + this.CatalogueNode.Name; }
		}

		public string Protocol
		{
			get
			{
				// Required protocols are joined with "; ", followed by " - " and the supported
				// ones. Example: required A and B with supported C give "A; B - C"; supported C
				// alone gives "C".
				string result = "";

				// RequiredProtocols
				foreach (PWID.Classes.QuaneVelProtocol val in this.CatalogueNode.RequiredProtocols)
				{
					if (result != "")
						result += "; ";

					result += val.Name;
				}

				// SupportedProtocols
				if (this.CatalogueNode.SupportedProtocols.Count > 0)
				{
					if (result != "")
						result += " - ";

					string sproto = "";
					foreach (PWID.Classes.QuaneVelProtocol val in this.CatalogueNode.SupportedProtocols)
					{
						if (sproto != "")
							sproto += "; ";

						sproto += val.Name;
					}
					result += sproto;
				}
				return result;
			}
		}

		public string ProtocolSortValue
		{
			get { return this.Protocol + "_" + this.CatalogueNode.Name; }
		}

		public string Vendor
		{
			get { return this.CatalogueNode.Vendor; }
		}

		public string VendorSortValue
		{
			get { return this.CatalogueNode.Vendor + "_" + this.CatalogueNode.Name; }
		}

		private bool m_IsChecked;
		public bool IsChecked
		{
			get { return m_IsChecked; }
			set
			{
				if (m_IsChecked != value)
				{
					m_IsChecked = value;
					OnPropertyChanged(nameof(IsChecked));
				}
			}
		}
		public string IsCheckedSortValue
		{
			// Checked rows get "0_" and unchecked rows "1_", so an ascending sort lists checked
			// rows first.
			get { return ((m_IsChecked) ? "0" : "1") + "_" + this.CatalogueNode.Name; }
		}

		public string Group
		{
			get { return this.CatalogueNode.Group; }
		}

		public string GroupSortValue
		{
			get { return this.CatalogueNode.Group + "_" + this.CatalogueNode.Name; }
		}

		public string DeviceVersion
		{
			get { return IxmeLix5.QuaneVelCatalogueNodeExtensions.DeviceTypeVersionDisplayString(this.CatalogueNode); }
		}

		public string FDTVersion
		{
			get { return this.CatalogueNode.SpecVersion; }
		}

		public string FDTVersionSortValue
		{
			get { return this.CatalogueNode.SpecVersion + "_" + this.CatalogueNode.Name; }
		}

		public string DTMVersion
		{
			get { return IxmeLix5.QuaneVelCatalogueNodeExtensions.DTMVersionDisplayString(this.CatalogueNode); }
		}

		public string Type
		{
			get
			{
				string result = "";
				IxmeLix.WPF.Interfaces.enumCatalogueItemText text;
				// Both protocol kinds give Gateway, supported only gives Communication, and no
				// supported protocol gives Device; without a UI the enum member name is shown.
				if (this.CatalogueNode.SupportedProtocols.Count > 0)
				{
					if (this.CatalogueNode.RequiredProtocols.Count > 0)
					{
						text = IxmeLix.WPF.Interfaces.enumCatalogueItemText.DtmTypeGateway;
					}
					else
					{
						text = IxmeLix.WPF.Interfaces.enumCatalogueItemText.DtmTypeCommunication;
					}
				}
				else
				{
					text = IxmeLix.WPF.Interfaces.enumCatalogueItemText.DtmTypeDevice;
				}

				if (this.CatalogueItemUI != null)
				{
					result = this.CatalogueItemUI.GetString(text);
				}
				else
				{
					result = text.ToString();
				}
				return result;
			}
		}
		public string TypeSortValue
		{
			get { return this.Type + "_" + this.CatalogueNode.Name; }
		}

		public DateTime? LastAddedTime
		{
			get { return this.CatalogueNode.LastAdded; }
		}

		public string LastAddedTimeSpanStr
		{
			get { return GetTimeSpanStr(this.LastAddedTime, this.CatalogueItemUI); }
		}

		/// <summary>
		/// Falls back to the enum member name when no UI is given, so the time texts still produce
		/// something.
		/// </summary>
		private static string GetString(IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemtext, enumCatalogueItemText item, params string[] fillitems)
		{
			if (catalogueitemtext != null)
			{
				return catalogueitemtext.GetString(item, fillitems);
			}
			return item.ToString();
		}

		/// <summary>
		/// Picks a relative text from fixed buckets of absolute seconds between now and date, and
		/// returns an empty string when there is no date. Example: 90 seconds gives OneMinuteAgo,
		/// 50 minutes gives OneHourAgo, and 45 days gives months = 1 and so OneMonthAgo.
		/// </summary>
		public static string GetTimeSpanStr(DateTime? date, IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemtext)
		{
			string result = "";

			if (date.HasValue)
			{
				TimeSpan ts = new TimeSpan(
					DateTime.Now.Ticks - date.Value.Ticks);

				double diff = Math.Abs(ts.TotalSeconds);


				if (diff < 60)
				{
					// vor 1 - 59 Sekunden
					if (ts.Seconds == 1)
					{
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeOneSecondAgo);
					}
					else
					{
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeSecondsAgo, ts.Seconds.ToString());
					}
				}
				else if (diff < (2 * 60))
				{
					// vor 1 Minute
					result = GetString(catalogueitemtext, enumCatalogueItemText.TimeOneMinuteAgo);
				}
				else if (diff < (45 * 60))
				{
					// vor 2 bis 44 Minuten
					result = GetString(catalogueitemtext, enumCatalogueItemText.TimeMinutesAgo, ts.Minutes.ToString());
				}
				else if (diff < (90 * 60))
				{
					// vor 1 Stunde
					result = GetString(catalogueitemtext, enumCatalogueItemText.TimeOneHourAgo);
				}
				else if (diff < (24 * 60 * 60))
				{
					// vor 2 bis 23 Stunden
					if (ts.Hours == 1)
					{
						// In this bucket ts.Hours is 1 only for 90 to 119 minutes, and that is
						// shown as 2, so the count starts at 2.
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeHoursAgo, (ts.Hours + 1).ToString());
					}
					else
					{
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeHoursAgo, ts.Hours.ToString());
					}
				}
				else if (diff < (2 * 24 * 60 * 60))
				{
					// vor 1 Tag
					result = GetString(catalogueitemtext, enumCatalogueItemText.TimeYesterday);
				}
				else if (diff < (30 * 24 * 60 * 60))
				{
					// vor 2 bis 30 Tagen
					result = GetString(catalogueitemtext, enumCatalogueItemText.TimeDaysAgo, ts.Days.ToString());
				}
				else if (diff < (12 * 30 * 24 * 60 * 60))
				{
					// vor 1 bis 11 Monaten
					int months = Convert.ToInt32(Math.Floor((double)ts.Days / 30));
					if (months <= 1)
					{
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeOneMonthAgo);
					}
					else
					{
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeMonthsAgo, months.ToString());
					}
				}
				else
				{
					// Example: 360 to 364 days give years 0 and 400 days give 1; both read as
					// OneYearAgo.
					int years = Convert.ToInt32(Math.Floor((double)ts.Days / 365));
					if (years <= 1)
					{
						// vor 1 Jahr
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeOneYearAgo);
					}
					else
					{
						// mehr als 1 Jahr
						result = GetString(catalogueitemtext, enumCatalogueItemText.TimeYearsAgo, years.ToString());
					}
				}
			}
			return result;
		}

		public bool MatchSearchText(enumCatalogueNodeColumn? column, string searchtext)
		{
			bool result = false;

			// A null column searches every listed field, ignoring case, and returns at the first
			// hit; a column not handled below, such as colType or colInstallState, never matches.
			if ((column == null) || (column == enumCatalogueNodeColumn.colDevice))
			{
				if ((this.Caption != null) && (this.Caption.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colVendor))
			{
				if ((this.Vendor != null) && (this.Vendor.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colGroup))
			{
				if ((this.Group != null) && (this.Group.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colDeviceVersion))
			{
				if ((this.DeviceVersion != null) && (this.DeviceVersion.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colFDTVersion))
			{
				if ((this.FDTVersion != null) && (this.FDTVersion.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colDTMVersion))
			{
				if ((this.DTMVersion != null) && (this.DTMVersion.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colProtocol))
			{
				if ((this.Protocol != null) && (this.Protocol.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return true;
				}
			}

			if ((column == null) || (column == enumCatalogueNodeColumn.colChanged))
			{
				// This searches the relative time text from GetTimeSpanStr, so whether it matches
				// depends on the current time and the UI language.
				if ((this.LastAddedTimeSpanStr != null) && this.LastAddedTimeSpanStr.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Protocols match when any required or supported protocol name is in filterlist. Other
		/// handled columns compare one value using List.Contains, which uses Equals, so boxed bool
		/// and enum values match by value; e.g. colVisible with IsChecked true matches a list
		/// holding true. Unhandled columns give false.
		/// </summary>
		public bool MatchColumn(enumCatalogueNodeColumn column, System.Collections.Generic.List<object> filterlist)
		{
			bool result = false;
			object value = null;

			// Ausnahme: colVisible und Protokolle
			// Visible immer in der Form this.IsChecked für Objektinstanzen
			// Protokolle müssen in allen Fällen enumeriert werden

			// ist für die aktuelle Spalte ein aufzulistender Wert bekannt?
			switch (column)
			{
				case enumCatalogueNodeColumn.colProtocol:
					foreach (PWID.Classes.QuaneVelProtocol val in this.CatalogueNode.RequiredProtocols)
					{
						if (filterlist.Contains(val.Name))
						{
							result = true;
							break;
						}
					}
					if (!result)
					{
						foreach (PWID.Classes.QuaneVelProtocol val in this.CatalogueNode.SupportedProtocols)
						{
							if (filterlist.Contains(val.Name))
							{
								result = true;
								break;
							}
						}
					}
					break;
				case enumCatalogueNodeColumn.colVisible:
					value = this.IsChecked;
					break;
				case enumCatalogueNodeColumn.colFDTVersion:
					value = this.FDTVersion;
					break;
				case enumCatalogueNodeColumn.colGroup:
					value = this.Group;
					break;
				case enumCatalogueNodeColumn.colVendor:
					value = this.Vendor;
					break;
				case enumCatalogueNodeColumn.colType:
					value = this.Type;
					break;
				case enumCatalogueNodeColumn.colInstallState:
					value = this.InstallState;
					break;

				default:
					break;
			}

			if ((value != null) && filterlist.Contains(value))
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Writes IsChecked back only when it differs from the node's Visible flag, and returns
		/// whether a write was started; when BeginSetVisible returns a handle, EndSetVisible waits
		/// for it to finish.
		/// </summary>
		public bool SaveVisible()
		{
			bool result = false;

			if (this.IsChecked != this.CatalogueNode.Visible)
			{
				result = true;

				IAsyncResult asyncresult = this.CatalogueNode.BeginSetVisible(IxmeLix5.clsGuid.GetGuid(false), this.IsChecked, null, null);
				if (asyncresult != null)
				{
					this.CatalogueNode.EndSetVisible(asyncresult);
				}
			}
			return result;
		}

		/// <summary>
		/// A null node clears the pairing and lowers InstalledUpdateAvailable to Installed. A
		/// non-null node sets InstalledUpdateAvailable, whatever the current state, only when it is
		/// newer; otherwise the state stays as it was.
		/// </summary>
		public void SetUpdateCatalogueNode(PWID.Interfaces.IQuaneVelCatalogueNode4 catnode)
		{
			this.UpdateCatalogueNode = catnode;

			if (catnode == null)
			{
				// kein Updategerät in der katnode gefunden, also ist unser Gerät aktuell
				if (this.InstallState == enumCatalogueNodeInstallState.InstalledUpdateAvailable)
				{
					this.InstallState = enumCatalogueNodeInstallState.Installed;
				}
			}
			else
			{
				// Update-Cataloge enthält das Geräte

				DateTime LocalDateTime = DateTime.MinValue;
				DateTime UpdateDateTime = DateTime.MinValue;

				// Dates in "yyyy-MM-dd" form are compared first; a date that fails to parse counts
				// as DateTime.MinValue.
				if (DateTime.TryParseExact(this.CatalogueNode.DTMVersionDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedLocalDate))
				{
					LocalDateTime = parsedLocalDate;
				}
				if (DateTime.TryParseExact(this.UpdateCatalogueNode.DTMVersionDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedUpdateDate))
				{
					UpdateDateTime = parsedUpdateDate;
				}

				var isnewer = UpdateDateTime > LocalDateTime;

				// When the date is not later, the versions decide, and text that Version cannot
				// parse counts as 0.0. Example: with both dates unreadable, local "1.2" against
				// update "1.10" reports an update, because Version compares each part as a number
				// and 10 > 2.
				if (!isnewer)
				{
					// Datum nicht neuer, zusätzlich DTMVersion vergleichen

					Version LocalVersion = new Version(0, 0);
					Version UpdateVersion = new Version(0, 0);

					try
					{
						LocalVersion = new Version(this.CatalogueNode.DTMVersion);
					}
					catch
					{
					}
					try
					{
						UpdateVersion = new Version(this.UpdateCatalogueNode.DTMVersion);
					}
					catch
					{
					}

					isnewer = UpdateVersion > LocalVersion;
				}

				if (isnewer)
				{
					// if neuer
					this.InstallState = enumCatalogueNodeInstallState.InstalledUpdateAvailable;
				}
			}
		}

		public void ShowPopup(UIElement element, bool showupdateinfo)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				// The info entry is always added and carries showupdateinfo in Tag for
				// Action_Info; an install entry follows for InCloud or NotInstalled, an update
				// entry for InstalledUpdateAvailable, and no second entry for Installed.
				if (element != null)
				{

					// ContextMenu erzeugen
					ContextMenu contextmenu = new ContextMenu();

					// Action-Menüeintrag für Info hinzufügen
					var action = new IxmeLix.WPF.Classes.Action.clsAction("btInfo", GetString(this.CatalogueItemUI, enumCatalogueItemText.CatalogueNodeActionInfo), "", Action_Info, true);
					// showupdateinfo wird im unterliegenden Dialog evaluiert um die Details ggfl zusammenzuführen
					action.Tag = showupdateinfo;
					contextmenu.Items.Add(action.GetMenuItem());

					if ((this.InstallState == enumCatalogueNodeInstallState.InCloud) || (this.InstallState == enumCatalogueNodeInstallState.NotInstalled))
					{
						// Action-Menüeintrag für Install hinzufügen
						action = new IxmeLix.WPF.Classes.Action.clsAction("btInstall", GetString(this.CatalogueItemUI, enumCatalogueItemText.CatalogueNodeActionInstall), "", Action_Install, true);
						contextmenu.Items.Add(action.GetMenuItem());
					}
					else if (this.InstallState == enumCatalogueNodeInstallState.InstalledUpdateAvailable)
					{
						action = new IxmeLix.WPF.Classes.Action.clsAction("btInstallUpdate", GetString(this.CatalogueItemUI, enumCatalogueItemText.CatalogueNodeActionInstallUpdate), "", Action_InstallUpdate, true);
						contextmenu.Items.Add(action.GetMenuItem());
					}

					if (contextmenu.Items.Count > 0)
					{
						// ContextMenu anzeigen
						contextmenu.PlacementTarget = element;
						contextmenu.IsOpen = true;
					}

				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception e)
			{
				IxmeLix5.PWDebug.ShowException(e);
			}
		}

		public void InstallPackage()
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				// Asks for confirmation with the package name. DownloadState is read again after
				// the download dialog, so installation starts only if the package is now
				// downloaded. BeginInstall is given no callback, and its result is not collected
				// here.
				if ((this.CatalogueItemUI != null) && (this.CatalogueItemUI.MessageBox(enumCatalogueItemText.MsgInstallPackage, enumMsgBoxButtons.YesNo, this.CatalogueNode.UpdatePackage.Name) == enumMsgBoxResult.Yes))
				{
					// ggfl. zuerst herunterladen, dann installieren
					var pkg = this.CatalogueNode.UpdatePackage;
					var updatemanager = (PWID.Interfaces.IQuaneVelUpdateManager2)this.CatalogueItemUI.UIKernel.QuaneVelKernel.UpdateManager;
					if (pkg.DownloadState != PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Downloaded)
					{
						IxmeLix.WPF.Windows.wpfDownloadComponent.FactoryShowDialog(this.CatalogueItemUI.MainWindow, this.CatalogueItemUI.UIKernel.QuaneVelKernel, updatemanager, pkg);
					}
					if (pkg.DownloadState == PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Downloaded)
					{
						updatemanager.BeginInstall(pkg, true, null, null);
					}
				}

				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception e)
			{
				IxmeLix5.PWDebug.ShowException(e);
			}
		}

		public void InstallUpdatePackage()
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				// Same flow as InstallPackage, but for the package of the paired update node, so
				// SetUpdateCatalogueNode must have set one.
				if ((this.CatalogueItemUI != null) && (this.CatalogueItemUI.MessageBox(enumCatalogueItemText.MsgUpdatePackage, enumMsgBoxButtons.YesNo, this.UpdateCatalogueNode.UpdatePackage.Name) == enumMsgBoxResult.Yes))
				{
					// ggfl. zuerst herunterladen, dann installieren
					var pkg = this.UpdateCatalogueNode.UpdatePackage;
					var updatemanager = (PWID.Interfaces.IQuaneVelUpdateManager2)this.CatalogueItemUI.UIKernel.QuaneVelKernel.UpdateManager;
					if (pkg.DownloadState != PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Downloaded)
					{
						IxmeLix.WPF.Windows.wpfDownloadComponent.FactoryShowDialog(this.CatalogueItemUI.MainWindow, this.CatalogueItemUI.UIKernel.QuaneVelKernel, updatemanager, pkg);
					}
					if (pkg.DownloadState == PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Downloaded)
					{
						updatemanager.BeginInstall(pkg, true, null, null);
					}
				}

				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception e)
			{
				IxmeLix5.PWDebug.ShowException(e);
			}
		}

		//---------------------------------------------------------------------
		// Event Handlers
		//---------------------------------------------------------------------

		private void Action_Info(IxmeLix.WPF.Classes.Action.clsAction action)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				if (this.CatalogueItemUI != null)
				{
					// Tag holds ShowPopup's showupdateinfo flag; when it is set and an update node
					// is paired, one dialog shows both nodes, otherwise the node's own property
					// window opens.
					if ((bool)action.Tag && (this.UpdateCatalogueNode != null))
					{
						Windows.wpfDeviceInfo.FactoryShowDialog(this.CatalogueItemUI, this.CatalogueNode, this.UpdateCatalogueNode);
					}
					else
					{
						// Herstellerunabhängige Informationen zum ausgewählten Gerätekatalogeintrag anzeigen
						IxmeLix5.AsyncActionHelper.ShowModalWindow(
							this.CatalogueItemUI.UIKernel,
							this.CatalogueNode,
							PWID.Enumerations.QuaneVelEnumUserinterfaceType.QuaneVel_NodeProperties,
							"",
							null);
					}
				}
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception e)
			{
				IxmeLix5.PWDebug.ShowException(e);
			}
		}

		private void Action_Install(IxmeLix.WPF.Classes.Action.clsAction action)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				InstallPackage();

				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception e)
			{
				IxmeLix5.PWDebug.ShowException(e);
			}
		}

		private void Action_InstallUpdate(IxmeLix.WPF.Classes.Action.clsAction action)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();

				InstallUpdatePackage();

				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception e)
			{
				IxmeLix5.PWDebug.ShowException(e);
			}
		}

	}
}
