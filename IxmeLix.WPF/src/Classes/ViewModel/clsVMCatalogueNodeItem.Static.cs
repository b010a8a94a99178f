/*
 * Builds and filters the catalogue rows shown in a grid. FactoryGetCatalogueList creates row view
 * models from the kernel catalogue and merges in the update manager's catalogue. A static
 * timestamp, shared by all callers, limits later merges to times when the update manager has
 * changed. FactoryShowColumnPopup opens a per-column context menu whose actions change the filter
 * state held in clsFilterSettings and then call its SearchItems. GetFilterList builds and caches a
 * column's selectable values. FactorySearchItems applies every filter to a row list, writes a
 * summary, and posts UpdateFilterSettings to the GUI thread to show or hide each column's filter
 * button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Interfaces;

namespace IxmeLix.WPF.Classes.ViewModel
{
	public partial class clsVMCatalogueNodeItem
	{
		/// <summary>
		/// Static, so one value is shared by all calls: once any call has merged a given
		/// LastUpdate, later calls that pass an existing list skip the merge until the value
		/// changes again.
		/// </summary>
		private static DateTime? m_UpdateManagerLastUpdate;

		/// <summary>
		/// With cataloguelist null, builds a fresh list from the kernel catalogue and merges the
		/// update catalogue whenever an update manager exists. With an existing list, edits that
		/// list in place and merges only when LastUpdate differs from the stored value. The caller
		/// always gets a new list holding the same item objects.
		/// </summary>
		public static List<clsVMCatalogueNodeItem> FactoryGetCatalogueList(IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemui, bool isuseradministrator, List<clsVMCatalogueNodeItem> cataloguelist = null)
		{
			bool isFirstCall = (cataloguelist == null);

			if (cataloguelist == null)
			{
				cataloguelist = new List<clsVMCatalogueNodeItem>();
				foreach (PWID.Interfaces.IQuaneVelCatalogueNode catnode in catalogueitemui.UIKernel.QuaneVelKernel.Catalogue.Collection)
				{
					cataloguelist.Add(new clsVMCatalogueNodeItem(catnode, catalogueitemui, isuseradministrator));
				}
			}

			var updatemanager = catalogueitemui.UIKernel.QuaneVelKernel.UpdateManager;
			if (updatemanager != null)
			{
				// isFirstCall forces the merge even when LastUpdate equals the stored value, since
				// a freshly built list has no rows paired with update nodes yet.
				if (isFirstCall || (m_UpdateManagerLastUpdate != updatemanager.LastUpdate))
				{
					// UpdateManager-Catalog aktualisiert

					if (!isFirstCall)
					{
						// Für den ersten Aufruf ist ein Prüfung der zugeordneten Catalogeitems nicht nötig
						for (int i = cataloguelist.Count - 1; i >= 0; i--)
						{
							// Walking from the end keeps the indexes of entries not yet visited
							// valid while RemoveAt shifts later ones; rows whose node type is Dtm
							// are dropped before the update catalogue is merged again.
							if (cataloguelist[i].CatalogueNode.ObjectTyp == PWID.Enumerations.QuaneVelEnumObjectTyp.Dtm)
							{
								cataloguelist.RemoveAt(i);
							}
						}
					}

					m_UpdateManagerLastUpdate = updatemanager.LastUpdate;

					foreach (PWID.Interfaces.IQuaneVelCatalogueNode catnode in updatemanager.UpdateCatalogue.Collection)
					{
						bool isnew = true;
						foreach (clsVMCatalogueNodeItem catnodeitem in cataloguelist)
						{
							// An update node pairs with a row when the DTM ids are equal and
							// either its Name or its AlternativeName equals the row's name; only
							// the first such row is paired.
							if (catnode.DTMId == catnodeitem.CatalogueNode.DTMId)
							{
								// The cast assumes every update catalogue node implements
								// IQuaneVelCatalogueNode4; any other node makes the cast throw.
								if ((catnode.Name == catnodeitem.CatalogueNode.Name) ||
									(((PWID.Interfaces.IQuaneVelCatalogueNode4)catnode).AlternativeName == catnodeitem.CatalogueNode.Name))
								{
									catnodeitem.SetUpdateCatalogueNode((PWID.Interfaces.IQuaneVelCatalogueNode4)catnode);
									isnew = false;
									break;
								}
							}
						}

						// An update node with no matching row becomes a row of its own.
						if (isnew)
						{
							cataloguelist.Add(new clsVMCatalogueNodeItem(catnode, catalogueitemui, isuseradministrator));
						}
					}
				}
			}

			return new List<clsVMCatalogueNodeItem>(cataloguelist);
		}

		/// <summary>
		/// Opens a menu under element for one column: reset filter, ascending and descending sort,
		/// and select or unselect all when the column is colVisible and the user is catalogue
		/// admin. It then offers one checkable entry per value for up to 10 values, a
		/// value-selection dialog for more than 10, or a free-text dialog when the column has no
		/// values.
		/// </summary>
		public static void FactoryShowColumnPopup(IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemui, IxmeLix.WPF.Classes.Data.clsFilterSettings filtersettings, UIElement element, IxmeLix.WPF.Classes.GridControl.EnhancedDataGrid grid, IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn columnindex)
		{

			// Callback-Funktion definieren
			Action<IxmeLix.WPF.Classes.Action.clsAction> Action = null;

			// Fetched first because its count decides the filter style; the list is cached in
			// filtersettings, so the UseAsFilter flags toggled here persist between popups.
			SortedList<string, clsColumnFilterItem> filterlist = GetFilterList(catalogueitemui, filtersettings, columnindex);

			// ContextMenu erzeugen
			var contextmenu = new ContextMenu();

			// The Action variable is reassigned for every entry, but each clsAction receives the
			// delegate value current at construction, so later assignments leave earlier entries
			// unchanged.
			Action = (action) =>
			{
				// zuvor gesetzten Filter Löschen
				if (filtersettings.ColumnFilterItemList.ContainsKey(columnindex))
				{
					foreach(var pair in filtersettings.ColumnFilterItemList[columnindex])
					{
						pair.Value.UseAsFilter = false;
					}
				}

				// A reset clears only one of the two: when a match list exists for the column, a
				// search text for the same column stays in place.
				if (filtersettings.ColumnFilterItemMatchList.ContainsKey(columnindex))
				{
					filtersettings.ColumnFilterItemMatchList.Remove(columnindex);
				}
				else if (filtersettings.ColumnSearchTextList.ContainsKey(columnindex))
				{
					filtersettings.ColumnSearchTextList.Remove(columnindex);
				}

				filtersettings.SearchItems();
			};
			// ContextMenu-Eintrag hinzufügen
			contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupResetFilter), Action).GetMenuItem());
			contextmenu.Items.Add(new System.Windows.Controls.Separator());

			Action = (action) =>
			{
				// ContextMenu-Eintrag ausgewählt, Sortieren aufsteigend
				var column = grid.GetColumn(columnindex.ToString());
				if (column != null)
				{
					grid.SetSort(column, System.ComponentModel.ListSortDirection.Ascending);
				}
			};
			// ContextMenu-Eintrag hinzufügen
			contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupAscending), Action).GetMenuItem());

			Action = (action) =>
			{
				// ContextMenu-Eintrag ausgewählt, Sortieren absteigend
				var column = grid.GetColumn(columnindex.ToString());
				if (column != null)
				{
					grid.SetSort(column, System.ComponentModel.ListSortDirection.Descending);
				}
			};
			// ContextMenu-Eintrag hinzufügen
			contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupDescending), Action).GetMenuItem());

			// These entries only change IsChecked on the rows; SaveVisible is what writes the flag
			// back to a node.
			if ((columnindex == IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colVisible) && filtersettings.IsCatalogueAdmin)
			{
				contextmenu.Items.Add(new System.Windows.Controls.Separator());

				Action = (action) =>
				{
					// alle Visible-Controls auf CheckBox setzen auswählen
					foreach (clsVMCatalogueNodeItem catnodeitem in filtersettings.CatalogueList)
					{
						catnodeitem.IsChecked = true;
					}
				};
				contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupSelectAll), Action).GetMenuItem());

				Action = (action) =>
				{
					// alle Visible-Controls auf CheckBox auf | deaktivieren
					foreach (clsVMCatalogueNodeItem catnodeitem in filtersettings.CatalogueList)
					{
						catnodeitem.IsChecked = false;
					}
				};
				contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupUnselectAll), Action).GetMenuItem());

			}

			contextmenu.Items.Add(new System.Windows.Controls.Separator());

			if ((filterlist != null) && (filterlist.Count > 0))
			{

				// nur wenige Werte im Filter, diese als Menüeinträge darstellen
				if (filterlist.Count <= 10)
				{
					foreach (var pair in filterlist)
					{
						// Each toggle flips one value, then rebuilds the column's match list from
						// every value still marked, adding AlternateCompareValue where set;
						// foreach gives each lambda its own pair. Example: for a non-admin,
						// checking InCloud puts both InCloud and InstalledUpdateAvailable in the
						// list, so rows in either state pass.
						Action = (action) =>
						{
							pair.Value.UseAsFilter = !pair.Value.UseAsFilter;

							List<object> anclist = new List<object>();
							foreach (var pl in filterlist)
							{
								if (pl.Value.UseAsFilter)
								{
									clsColumnFilterItem fi = pl.Value;

									anclist.Add(fi.CompareValue);
									if (fi.AlternateCompareValue != null)
									{
										anclist.Add(fi.AlternateCompareValue);
									}
								}
							}

							// An empty list left in ColumnFilterItemMatchList would make
							// MatchColumn fail for every row, so it is removed and the column
							// stops filtering.
							if (anclist.Count > 0)
							{
								filtersettings.ColumnFilterItemMatchList[columnindex] = anclist;
							}
							else if (filtersettings.ColumnFilterItemMatchList.ContainsKey(columnindex))
							{
								filtersettings.ColumnFilterItemMatchList.Remove(columnindex);
							}

							filtersettings.SearchItems();
						};

						var context = new IxmeLix.WPF.Classes.Action.clsAction(pair.Value.Value, pair.Value.Value, pair.Value.ImageName, Action, true).GetMenuItem();
						context.IsChecked = pair.Value.UseAsFilter;
						contextmenu.Items.Add(context);
					}
				}
				else
				{
					// viele Werte im Filter, Suchdialog darstellen
					Action = (action) =>
					{
						// The new list holds the same item objects as filterlist, so UseAsFilter
						// changes made through the dialog are what the loop below reads.
						var selobjects = new List<IxmeLix.WPF.Classes.Data.clsColumnFilterItem>(filterlist.Values);
						// The text key is "Catalogue" plus the column name, e.g. colVendor gives
						// "CataloguecolVendor", with NotDefined passed to ParseEnum as the
						// fallback.
						string caption = catalogueitemui.GetString(IxmeLix5.ToolFunctions.ParseEnum("Catalogue" + columnindex.ToString(), IxmeLix.WPF.Interfaces.enumCatalogueItemText.NotDefined));
						if (Windows.wndGetSearchFilterSelection.FactoryShowDialog(
							catalogueitemui.UIKernel, System.Windows.Window.GetWindow(element), caption, selobjects))
						{
							List<object> anclist = new List<object>();

							foreach (var pair in filterlist)
							{
								if (pair.Value.UseAsFilter)
								{
									clsColumnFilterItem fi = pair.Value;

									anclist.Add(fi.CompareValue);
									if (fi.AlternateCompareValue != null)
									{
										anclist.Add(fi.AlternateCompareValue);
									}
								}
							}

							if (anclist.Count > 0)
							{
								filtersettings.ColumnFilterItemMatchList[columnindex] = anclist;
							}
							else if (filtersettings.ColumnFilterItemMatchList.ContainsKey(columnindex))
							{
								filtersettings.ColumnFilterItemMatchList.Remove(columnindex);
							}

							filtersettings.SearchItems();
						}
					};
					contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupSetSearchFilter), Action).GetMenuItem());
				}
			}
			else
			{
				// keine Werte im Filter, Dialog für Suchtext darstellen
				Action = (action) =>
				{
					// Prefills the dialog with the column's current text; confirming an empty text
					// removes the column's text filter instead of storing an empty one.
					var searchtext = "";
					if (filtersettings.ColumnSearchTextList.ContainsKey(columnindex))
					{
						searchtext = filtersettings.ColumnSearchTextList[columnindex];
					}
					string caption = catalogueitemui.GetString(IxmeLix5.ToolFunctions.ParseEnum("Catalogue" + columnindex.ToString(), IxmeLix.WPF.Interfaces.enumCatalogueItemText.NotDefined));
					if (Windows.wndGetSearchText.FactoryShowDialog(System.Windows.Window.GetWindow(element), caption, ref searchtext))
					{
						if (searchtext != "")
						{
							filtersettings.ColumnSearchTextList[columnindex] = searchtext;
						}
						else
						{
							if (filtersettings.ColumnSearchTextList.ContainsKey(columnindex))
							{
								filtersettings.ColumnSearchTextList.Remove(columnindex);
							}
						}

						filtersettings.SearchItems();
					}
				};
				contextmenu.Items.Add(new IxmeLix.WPF.Classes.Action.clsAction(catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.ColumnPopupSetSearchFilter), Action).GetMenuItem());
			}

			// ContextMenu anzeigen
			contextmenu.PlacementTarget = element;
			contextmenu.IsOpen = true;
		}

		/// <summary>
		/// Returns the column's value list cached in ColumnFilterItemList, or builds and caches it.
		/// The SortedList is keyed by caption or value, so menu entries come out in text order.
		/// Values already present in the column's match list start out marked UseAsFilter. Once
		/// cached, the list is reused until its entry is removed from ColumnFilterItemList.
		/// </summary>
		private static SortedList<string, clsColumnFilterItem> GetFilterList(IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemui, IxmeLix.WPF.Classes.Data.clsFilterSettings filtersettings, IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn columnindex)
		{
			SortedList<string, clsColumnFilterItem> result = null;

			if (filtersettings.ColumnFilterItemList.ContainsKey(columnindex))
			{
				result = filtersettings.ColumnFilterItemList[columnindex];
			}
			else
			{
				// Auflistung der Einträge der Spalte erzeugen
				result = new SortedList<string, clsColumnFilterItem>();

				clsColumnFilterItem fi = null;

				List<object> matchlist = null;
				if (filtersettings.ColumnFilterItemMatchList.ContainsKey(columnindex))
				{
					matchlist = filtersettings.ColumnFilterItemMatchList[columnindex];
				}

				switch (columnindex)
				{

					case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colVisible:
						{
							// Das Visible-Flag kann derzeit nur unterschieden werden in Ja/Nein
							{
								string caption = catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.Selected);
								fi = new clsColumnFilterItem(caption, true);

								if (matchlist != null && matchlist.Contains("Selected"))
								{
									fi.UseAsFilter = true;
								}
								result.Add(caption, fi);

							}

							{
								string caption = catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.NotSelected);
								fi = new clsColumnFilterItem(caption, false);

								if (matchlist != null && matchlist.Contains("Not selected"))
								{
									fi.UseAsFilter = true;
								}
								result.Add(caption, fi);
							}
						}
						break;

					case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colInstallState:
						// Alle möglichen Filter-Werte (Status) manuell hinzufügen
						foreach (var value in (enumCatalogueNodeInstallState[])Enum.GetValues(typeof(enumCatalogueNodeInstallState)))
						{
							// Non-admins get no InstalledUpdateAvailable entry; their InCloud
							// entry carries that state as its alternate value instead.
							if (filtersettings.IsCatalogueAdmin || (value != enumCatalogueNodeInstallState.InstalledUpdateAvailable))
							{

								// The text key is "CatalogueNodeInstallState" plus the state name,
								// with the NotInstalled text as fallback; the image name is
								// "ImageDtm" plus the state name, e.g. ImageDtmInCloud.
								string caption = catalogueitemui.GetString(IxmeLix5.ToolFunctions.ParseEnum("CatalogueNodeInstallState" + value.ToString(), IxmeLix.WPF.Interfaces.enumCatalogueItemText.CatalogueNodeInstallStateNotInstalled));

								if ((!filtersettings.IsCatalogueAdmin) && (value == enumCatalogueNodeInstallState.InCloud))
								{
									fi = new clsColumnFilterItem(caption, value, $"ImageDtm{value}", enumCatalogueNodeInstallState.InstalledUpdateAvailable);
								}
								else
								{
									fi = new clsColumnFilterItem(caption, value, $"ImageDtm{value}");
								}

								if (matchlist != null && matchlist.Contains(caption))
								{
									fi.UseAsFilter = true;
								}
								result.Add(caption, fi);
							}
						}
						break;

					default:
						// Other columns collect the distinct values found on the rows of
						// GetCatalogueList; ContainsKey guards every Add because SortedList.Add
						// throws on a duplicate key.
						foreach (var item in catalogueitemui.GetCatalogueList())
						{
							switch (columnindex)
							{

								case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colProtocol:
									// RequiredProtocols
									foreach (PWID.Classes.QuaneVelProtocol val in item.CatalogueNode.RequiredProtocols)
									{
										if (!result.ContainsKey(val.Name))
										{
											// durchsuchbare Werte erzeugen (AlternateCompareValue ist im Fall von Protocols null)
											fi = new clsColumnFilterItem(val.Name);
											if (matchlist != null && matchlist.Contains(val.Name))
											{
												fi.UseAsFilter = true;
											}
											result.Add(val.Name, fi);
										}
									}
									// SupportedProtocols
									foreach (PWID.Classes.QuaneVelProtocol val in item.CatalogueNode.SupportedProtocols)
									{
										if (!result.ContainsKey(val.Name))
										{
											// durchsuchbare Werte erzeugen (AlternateCompareValue ist im Fall von Protocols null)
											fi = new clsColumnFilterItem(val.Name);
											if (matchlist != null && matchlist.Contains(val.Name))
											{
												fi.UseAsFilter = true;
											}
											result.Add(val.Name, fi);
										}
									}
									break;

								case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colVendor:
									if (!result.ContainsKey(item.Vendor))
									{
										// AlternateCompareValue ist im Fall von Vendors null
										fi = new clsColumnFilterItem(item.Vendor);
										if (matchlist != null && matchlist.Contains(item.Vendor))
										{
											fi.UseAsFilter = true;
										}
										result.Add(item.Vendor, fi);
									}
									break;

								case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colGroup:
									if (!result.ContainsKey(item.Group))
									{
										// AlternateCompareValue ist im Fall von Groups null
										fi = new clsColumnFilterItem(item.Group);
										if (matchlist != null && matchlist.Contains(item.Group))
										{
											fi.UseAsFilter = true;
										}
										result.Add(item.Group, fi);
									}
									break;

								case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colFDTVersion:
									if (!result.ContainsKey(item.FDTVersion))
									{
										// AlternateCompareValue ist im Fall von FDTVersion null
										fi = new clsColumnFilterItem(item.FDTVersion);
										if (matchlist != null && matchlist.Contains(item.FDTVersion))
										{
											fi.UseAsFilter = true;
										}
										result.Add(item.FDTVersion, fi);
									}
									break;

								case IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn.colType:
									if (!result.ContainsKey(item.Type))
									{
										// AlternateCompareValue ist im Fall von Types null
										fi = new clsColumnFilterItem(item.Type);
										if (matchlist != null && matchlist.Contains(item.Type))
										{
											fi.UseAsFilter = true;
										}
										result.Add(item.Type, fi);
									}
									break;
							}
						}
						break;
				}

				filtersettings.ColumnFilterItemList[columnindex] = result;

			}

			return result;
		}

		/// <summary>
		/// Filters catlist, reports progress to search, writes a summary to AdditionalInfo, and
		/// returns the matching rows, or null when a background search was cancelled. A row must
		/// pass every stage in turn: update package, free text, each column text, and each column
		/// match list.
		/// </summary>
		public static List<clsVMCatalogueNodeItem> FactorySearchItems(IxmeLix.WPF.Interfaces.ICatalogueItemUI catalogueitemui, IxmeLix.WPF.Classes.Data.clsFilterSettings filtersettings, IxmeLix.WPF.Interfaces.ISearchCatalogue search, PWID.Interfaces.IQuaneVelUpdatePackage updatepackage, List<clsVMCatalogueNodeItem> catlist, bool backgroundsearch)
		{
			List<clsVMCatalogueNodeItem> result = null;

			search.Progress = 1;


			bool cancle = false;

			// Progress runs from 11 to 100 across the rows: progressstart is 1 + 10, and
			// progressend is the remaining 89. Example: with 4 rows, the second gives 11 +
			// (int)(0.5 * 89) = 55.
			int progressstart = ((int)search.Progress) + 10;
			float progressend = 100 - progressstart; //bis 100%


			int index = 0;

			List<clsVMCatalogueNodeItem> matchlist = new List<clsVMCatalogueNodeItem>();
			foreach (clsVMCatalogueNodeItem item in catlist)
			{
				// Cancellation is polled only in background mode, once per row; a cancelled search
				// leaves AdditionalInfo as it was and returns null.
				if (backgroundsearch)
				{
					cancle = filtersettings.SearchHelper.BackgroundSearchCancled;
					if (cancle)
					{
						break;
					}
				}

				index++;
				int progressvalue = progressstart + (int)(((float)index / catlist.Count) * progressend);
				if (progressvalue > search.Progress)
				{
					search.Progress = progressvalue;
				}

				// With an update package, a row passes when its update node or its own node
				// belongs to that package, compared by Id; without one, every row passes this
				// stage.
				bool ismatch = (updatepackage != null)
					? ((item.UpdateCatalogueNode != null) && (item.UpdateCatalogueNode.UpdatePackage.Id == updatepackage.Id))
					|| ((item.CatalogueNode?.UpdatePackage != null) && (item.CatalogueNode.UpdatePackage.Id == updatepackage.Id))
					: (true);

				if (ismatch)
				{
					if (!string.IsNullOrEmpty(filtersettings.SearchText))
					{
						// freier Text für Suche
						ismatch = item.MatchSearchText(null, filtersettings.SearchText);
					}
				}

				if (ismatch)
				{
					// Every column text must be found; the first miss rejects the row.
					foreach (var pair in filtersettings.ColumnSearchTextList)
					{
						// Texte für spaltenbasierte Suche
						ismatch = item.MatchSearchText(pair.Key, pair.Value);
						if (!ismatch)
						{
							break;
						}
					}
				}

				if (ismatch)
				{
					// Values within one match list are alternatives, but every column's list must
					// be satisfied, and the first failing column rejects the row.
					foreach (var pair in filtersettings.ColumnFilterItemMatchList)
					{
						// Listen für spaltenbasierte Suche
						ismatch = item.MatchColumn(pair.Key, pair.Value);
						if (!ismatch)
						{
							break;
						}
					}
				}

				if (ismatch)
				{
					matchlist.Add(item);
				}

			}

			if (!cancle)
			{
				// With no rows at all the summary reads "nothing found"; with no active filter it
				// gives the plain count; otherwise it lists each active filter and wraps the list
				// in SearchSummary.
				if (catlist.Count == 0)
				{
					filtersettings.AdditionalInfo = catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.SearchNothingFound);
				}
				else if (string.IsNullOrEmpty(filtersettings.SearchText) &&
					(filtersettings.ColumnFilterItemMatchList.Count == 0) &&
					(filtersettings.ColumnSearchTextList.Count == 0))
				{
					filtersettings.AdditionalInfo = catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.SearchItemsFound, matchlist.Count.ToString());
				}
				else
				{
					filtersettings.AdditionalInfo = "";

					if (!string.IsNullOrEmpty(filtersettings.SearchText))
					{
						// The first part gets a leading space and later parts get "; ", because
						// the check tests whether AdditionalInfo is still empty.
						filtersettings.AdditionalInfo += ((filtersettings.AdditionalInfo != "")? "; " : " ") + catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.SearchText, filtersettings.SearchText) + " ";
					}

					foreach (var pair1 in filtersettings.ColumnFilterItemMatchList)
					{
						string captionitem = "";

						// This may build and cache the column's value list if no popup has done so
						// yet; each value whose CompareValue equals an entry of the match list
						// adds its caption.
						foreach (var pair2 in GetFilterList(catalogueitemui, filtersettings, pair1.Key))
						{
							foreach (var value in pair1.Value)
							{
								if (pair2.Value.CompareValue == value)
								{
									captionitem += (captionitem != "" ? ", " : "") + pair2.Key;
								}
							}
						}
						if (captionitem != "")
						{
							captionitem = catalogueitemui.GetString(IxmeLix5.ToolFunctions.ParseEnum("Catalogue" + pair1.Key.ToString(), IxmeLix.WPF.Interfaces.enumCatalogueItemText.NotDefined)) + " <" + captionitem + ">";

						}

						filtersettings.AdditionalInfo += ((filtersettings.AdditionalInfo != "") ? "; " : " ") + captionitem;
					}

					foreach (var pair in filtersettings.ColumnSearchTextList)
					{
						filtersettings.AdditionalInfo += ((filtersettings.AdditionalInfo != "") ? "; " : " ") + catalogueitemui.GetString(IxmeLix5.ToolFunctions.ParseEnum("Catalogue" + pair.Key.ToString(), IxmeLix.WPF.Interfaces.enumCatalogueItemText.NotDefined)) + " <" + pair.Value + ">";
					}

					// The joined filter text becomes the third fill value, after the match count
					// and the total row count.
					filtersettings.AdditionalInfo = catalogueitemui.GetString(IxmeLix.WPF.Interfaces.enumCatalogueItemText.SearchSummary, matchlist.Count.ToString(), catlist.Count.ToString(), filtersettings.AdditionalInfo);
				}

				result = matchlist;
			}

			search.Progress = 100;
			search.Progress = 0;

			// Header buttons are WPF elements, so their update is queued to the GUI thread with
			// BeginInvoke rather than run on the searching thread; this call does not wait for it.
			catalogueitemui.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<clsFilterSettings, ISearchCatalogue>(UpdateFilterSettings), filtersettings, search);


			return result;
		}

		/// <summary>
		/// Checks each enum column that exists in the grid, matching grid columns whose
		/// DataGridUtil name equals the member name. The header's btSearchFilter button is shown
		/// when the column has a non-empty match list or search text, and collapsed otherwise.
		/// </summary>
		private static void UpdateFilterSettings(clsFilterSettings filtersettings, ISearchCatalogue search)
		{
			// Button zur Anzeige von Such- und Filteroptionen je Spalte ggfl. ein- oder ausblenden
			var grid = search.DataGrid;
			if (grid != null)
			{
				// jede Spalte einzeln zum finden des richtigen Datenobjekts durchsuchen
				foreach (IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn eColumn in (IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn[])Enum.GetValues(typeof(IxmeLix.WPF.Interfaces.enumCatalogueNodeColumn)))
				{
					DataGridColumn column = null;
					foreach (var c in search.DataGrid.Columns)
					{
						// columnNode.Name = enumCatalogueNodeColumn
						if (IxmeLix.WPF.Classes.GridControl.DataGridUtil.GetName(c) == eColumn.ToString())
						{
							column = c;
							break;
						}
					}

					if (column != null)
					{
						bool found = false;

						// ermittle Vorkommen des entsprechenden Filters
						foreach (var MatchValuePair in filtersettings.ColumnFilterItemMatchList)
						{
							if (MatchValuePair.Key == eColumn)
							{
								if (MatchValuePair.Value.Count > 0)
								{
									found = true;
									break;
								}
							}
						}

						if (!found)
						{
							foreach (var SearchPair in filtersettings.ColumnSearchTextList)
							{
								if (SearchPair.Key == eColumn)
								{
									if (!string.IsNullOrEmpty(SearchPair.Value))
									{
										found = true;
										break;
									}
								}
							}
						}

						// Button im Spaltenkopf suchen und Sichtbarkeit entsprechend setzen
						DataGridColumnHeader columnheader = IxmeLix.WPF.Classes.GridControl.DataGridUtil.GetColumnHeaderFromColumn(grid, column);
						if (columnheader != null)
						{
							var button = IxmeLix.WPF.Classes.GridControl.DataGridUtil.FindChild<System.Windows.Controls.Button>(columnheader, "btSearchFilter");
							if (button != null)
							{
								button.Visibility = found ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
							}
						}

					}
				}
			}
		}

	}

}
