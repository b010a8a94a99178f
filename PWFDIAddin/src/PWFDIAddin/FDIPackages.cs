/*
 * Backs the package-management grid. It reads the installed FDI packages into a full list and
 * marks those whose package id matches a default package file, then exposes a filtered copy as
 * PackageList. Filtering runs through a search helper passed in via ISearch, so PackageList stays
 * empty until a helper is set and searches. The add and remove commands call the package helper,
 * report failures through the addin's error message, reload the list when something changed, and
 * set a flag. The close action uses that flag to ask the addin for one catalog rescan.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using IxmeLix.WPF.Classes.ViewModel;
using System.Windows.Input;
using IxmeLix.WPF.Classes.General;
using System.Windows.Controls;
using System.Windows.Threading;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix5;
using IxmeLix.FDI.Classes;
using IxmeLix.FDI.Classes.Data;
using IxmeLix.WPF.Interfaces;
using PWFDIAddin.Classes;
using System.Windows;
using System.Windows.Forms;
using IxmeLix.FDI.Classes.FDIPackage;
using clsFDIPackageDeviceType = IxmeLix.FDI.Classes.Data.clsFDIPackageDeviceType;

namespace PWFDIAddin
{
    public class FDIPackages : clsVMGridBase, ISearch
    {
        private clsPWFDIAddin m_Addin = null;
        /// <summary>
        /// Each search replaces this collection instead of editing it, so a reference kept from an
        /// earlier read of PackageList can be out of date.
        /// </summary>
        private ObservableCollection<clsFDIPackageItem> m_PackageList = new ObservableCollection<clsFDIPackageItem>();
        /// <summary>
        /// All installed packages; PackageList shows those that match the search text.
        /// </summary>
        private List<clsFDIPackageItem> m_PackageListAll = new List<clsFDIPackageItem>();
        private clsFDIPackageItem m_selectedItem = null;

        /// <summary>
        /// Set by any add or remove that changed at least one package and cleared only after the
        /// close action has started the catalog rescan, so several changes in one session lead to a
        /// single rescan.
        /// </summary>
        private bool m_triggerCatalogUpdate = false;

        /// <summary>
        /// The empty default matches every item, because IndexOf with an empty string returns 0.
        /// </summary>
        private string m_SearchText = "";

        #region ctor/init
        public FDIPackages(clsPWFDIAddin addin)
        {
            m_Addin = addin;
            CommandRemovePackage = new clsCommand(this.CommandRemovePackage_Action);
            CommandAddPackage = new clsCommand(this.CommandAddPackage_Action);
            CommandCloseUI = new clsCommand(this.CommandCloseUI_Action);
            IsSorted = true;
            // Fills m_PackageListAll right away, but the SearchItems call inside does nothing yet
            // because no search helper is set at construction.
            UpdateList();
        }
        #endregion
        #region Backing fields

        private IxmeLix.WPF.Classes.General.clsSearchHelper m_SearchHelper;

        /// <summary>
        /// The helper is disposed only on an explicit dispose, but the reference is dropped in both
        /// cases so later SearchItems calls do nothing.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_SearchHelper != null)
                    m_SearchHelper.Dispose();
            }
            m_SearchHelper = null;
            return base.Dispose(disposing);
        }
        #endregion
        #region Properties

        public ObservableCollection<PWFDIAddin.Classes.clsFDIPackageItem> PackageList
        {
            get { return m_PackageList; }
        }
        /// <summary>
        /// ListViewItem
        /// </summary>
        public PWFDIAddin.Classes.clsFDIPackageItem SelectedItem
        {
            get { return m_selectedItem; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set { m_selectedItem = value; OnPropertyChanged(nameof(SelectedItem)); }
        }

        #endregion
        /// <summary>
        /// Rebuilds m_PackageListAll from the installed packages and then starts a search so the
        /// shown list follows. If listing fails, or the result has no device list, both lists keep
        /// their earlier contents.
        /// </summary>
        private void UpdateList()
        {
            clsFDIPackageListResult res = null;

            try
            {
                res = clsFDIPackageHelper.FactoryListFDIPackages();
            }
            catch (Exception ex)
            {
                // The exception is only shown; res stays null, so the rest of the method is
                // skipped.
                PWDebug.ShowException(ex, "Read installed FDI packages");
            }

            if (res != null)
            {
                if (res.DeviceList != null)
                {
                    List<clsFDIPackageCatalog> defPackageList = new List<clsFDIPackageCatalog>();
                    try
                    {
                        // The installer is built from the host system path and supplies the
                        // default package files, whose catalogs are read only to compare package
                        // ids.
                        using (clsQuaneVelDefaultFDIPackageInstaller pkgInstaller = new clsQuaneVelDefaultFDIPackageInstaller(this.m_Addin.UIKernel.SystemInformation.Path))
                        {
                            foreach (string f in pkgInstaller.FileList)
                            {
                                defPackageList.Add(clsFDIPackageHelper.FactoryGetPackageCatalog(f));

                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failure partway leaves the catalogs read so far in the list, so
                        // packages after the failure are not marked as default.
                        PWDebug.ShowException(ex, "Read default FDI packages");
                    }

                    // Cleared only once a fresh device list is in hand, so a failed read never
                    // leaves an empty list behind.
                    m_PackageListAll.Clear();

                    foreach (clsFDIPackageDeviceType d in res.DeviceList)
                    {
                        // check if it is default package
                        bool defPkg = false;
                        foreach (clsFDIPackageCatalog pkg in defPackageList)
                        {
                            // are they synchronized
                            if (string.Compare(pkg.PackageId, d.PackageId, true) == 0)
                            {
                                defPkg = true;
                                break;
                            }
                        }

                        // New items start unchecked, so every reload clears earlier check marks.
                        // Null fields from the device become empty strings, which keeps the search
                        // texts non-null.
                        m_PackageListAll.Add(new clsFDIPackageItem()
                        {
                            DefaultPackage = defPkg,
                            PackageLocation = d.PackageLocation ?? "",
                            PackageId = d.PackageId ?? "",
                            PackageVersion = d.PackageVersion ?? "",
                            PackageName = (d.ManufacturerName ?? "") + "." + d.DeviceTypeName,
                            ManufacturerName = d.ManufacturerName ?? "",
                            ManufacturerCode = d.ManufacturerCode ?? "",
                            DeviceTypeGuid = d.DeviceTypeGuid ?? "",
                            DeviceTypeName = d.DeviceTypeName ?? "",
                            DeviceTypeCode = d.DeviceTypeCode ?? "",
                            DeviceTypeCommunicationProtocols = d.DeviceTypeCommunicationProtocols ?? "",
                            DeviceTypeRevisionList = d.DeviceTypeRevisionList ?? "",
                        });

                    }

                    // For example, 12 packages give "12 Packages available.".
                    AdditionalInfo = string.Format("{0} Packages available.", m_PackageListAll.Count.ToString());
                    SearchItems();
                }
            }
        }

        #region Commands

        private string m_AdditionalInfo = "";
        public string AdditionalInfo
        {
            get { return m_AdditionalInfo; }
            private set
            {
                if (m_AdditionalInfo != value)
                {
                    m_AdditionalInfo = value;
                    OnPropertyChanged(nameof(AdditionalInfo));
                }
            }
        }


        /// <summary>
        /// Delete Package(s)
        /// </summary>
        public ICommand CommandRemovePackage { get; private set; }
        /// <summary>
        /// Add Package(s)
        /// </summary>
        public ICommand CommandAddPackage { get; private set; }

        public ICommand CommandCloseUI { get; private set; }

        /// <summary>
        /// Removes every checked package that is currently shown, in one call keyed by
        /// DeviceTypeGuid. It collects all failures into one error message and reloads the list
        /// only if something was removed.
        /// </summary>
        private void CommandRemovePackage_Action()
        {
            try
            {
                PWDebug.TraceIn();

                Dictionary<string, clsFDIPackageItem> selectedPackageDict = new Dictionary<string, clsFDIPackageItem>();
                List<string> packageToRemove = new List<string>();
                lock (m_PackageList)
                {
                    // Reads the filtered list, so a package that is checked but hidden by the
                    // current search text is not removed.
                    foreach (clsFDIPackageItem f in m_PackageList)
                    {
                        if (f.IsChecked)
                        {
                            // A second checked item with the same DeviceTypeGuid makes Add throw,
                            // which ends the command in the outer catch before anything is
                            // removed.
                            selectedPackageDict.Add(f.DeviceTypeGuid, f);
                            packageToRemove.Add(f.DeviceTypeGuid);
                        }
                    }

                }

                bool removedPackages = false;

                if (selectedPackageDict.Count > 0)
                {

                    clsFDIPackageRemoveResult res = clsFDIPackageHelper.FactoryRemoveFDIPackage(packageToRemove.ToArray());

                    if (res.RemovedList != null)
                        if (res.RemovedList.Count > 0)
                        {
                            // Only a removal that actually happened sets the rescan flag; a
                            // request where every package failed does not.
                            m_triggerCatalogUpdate = true;
                            removedPackages = true; 
                        }

                    // Successful and failed removals can happen together, so the reload below can
                    // still run after an error is reported.
                    if (res.Exception != null || (res.FailList != null && res.FailList.Count > 0))
                    {
                        string errstr = "One or more packages coult not be removed.\n";
                        if (res.Exception != null)
                            errstr += $"\nException: {res.Exception.Message}";

                        if (res.FailList != null)
                        {
                            foreach (clsFDIPackageRemoveFailDetails f in res.FailList)
                            {
                                // Maps a failed GUID back to the package name of the checked item;
                                // a GUID that was not among them is shown as it is.
                                string pkginfo = selectedPackageDict.ContainsKey(f.EddGuid) ? selectedPackageDict[f.EddGuid].PackageName : f.EddGuid;
                                errstr += $"\nPackage \"{pkginfo}\" could not be removed. Error: {f.ErrorDescription}";
                            }
                        }

                        m_Addin.TriggerErrorMessage(errstr);
                    }
                }

                // Runs after any error message, so the grid shows the packages that remain, with
                // all check marks cleared.
                if (removedPackages)
                    UpdateList();

                PWDebug.TraceOut();


            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Asks for one or more .fdix files and adds each one separately, so one failing file does
        /// not stop the others. Errors are gathered and then reported as one message per failed
        /// file, and the list is reloaded if any device was added.
        /// </summary>
        private void CommandAddPackage_Action()
        {
            try
            {
                PWDebug.TraceIn();

                // Ausnahmefehler beim Speichern der Liste sammeln
                List<Tuple<clsFDIPackageAddResult, string>> exceptionItemList = new List<Tuple<clsFDIPackageAddResult, string>>();
                bool addedPackages = false;

                using (var fileDialog = new System.Windows.Forms.OpenFileDialog())
                {
                    fileDialog.Filter = "FDI Packages (*.fdix)|*.fdix|All files (*.*)|*.*";
                    fileDialog.FilterIndex = 1;
                    fileDialog.RestoreDirectory = true;
                    fileDialog.Multiselect = true;

                    // Cancelling the dialog adds nothing and reloads nothing.
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        foreach (String fdiPackagePath in fileDialog.FileNames)
                        {
                            clsFDIPackageAddResult res = clsFDIPackageHelper.FactoryAddFDIPackage(fdiPackagePath);

                            if (res.AddedDeviceList != null)
                                if (res.AddedDeviceList.Count > 0)
                                {
                                    m_triggerCatalogUpdate = true;
                                    addedPackages = true;
                                }

                            if (res.Exception != null || (res.FailList != null && res.FailList.Count > 0))
                            {
                                // Keeps the file path with the result so the error message can
                                // name the file, since the result alone is not used for that.
                                exceptionItemList.Add(new Tuple<clsFDIPackageAddResult, string>(res, fdiPackagePath));
                            }
                        }




                        if (exceptionItemList.Count > 0)
                        {
                            foreach (Tuple<clsFDIPackageAddResult, string> f in exceptionItemList)
                            {
                                // Only the file name is shown, for example "pkg.fdix" from a full
                                // path.
                                string pkgname = System.IO.Path.GetFileName(f.Item2);

                                string errstr = $"Package \"{pkgname}\" could not be added.\n Error:";
                                if (f.Item1.Exception != null)
                                    errstr += $" {f.Item1.Exception.Message}";
                                // Each non-empty fail description is added after "Error:"; a
                                // failure with no exception and only empty descriptions ends up
                                // with "Error:" alone.
                                if (f.Item1.FailList != null && f.Item1.FailList.Count > 0)
                                {
                                    foreach (clsFDIPackageAddFailDetails p in f.Item1.FailList)
                                    {
                                        if (!string.IsNullOrEmpty(p.ErrorDescription))
                                            errstr += $" {p.ErrorDescription}";
                                    }
                                }
                                m_Addin.TriggerErrorMessage(errstr);
                            }
                        }
                    }

                    // Reloading rebuilds every item, so the new packages appear under the current
                    // search text.
                    if (addedPackages)
                        UpdateList();

                    PWDebug.TraceOut();
                }

            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Called by the hosting control when it unloads. It starts the catalog rescan only if an
        /// add or remove changed something in this session.
        /// </summary>
        internal void CommandCloseUI_Action()
        {
            try
            {
                PWDebug.TraceIn();

                if (m_triggerCatalogUpdate)
                {
                    m_Addin.TriggerCatalogUpdate();
                    // Reset only after TriggerCatalogUpdate returns; if that call throws, the flag
                    // stays set.
                    m_triggerCatalogUpdate = false;
                }

                PWDebug.TraceOut();


            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
        #endregion
        #region Internal Searchmethods


        /// <summary>
        /// Resets the search criteria to their defaults
        /// </summary>
        private void ResetSearch(bool startnewsearch = true)
        {
            // The setter only notifies and raises SearchTextChanged; the list is filtered again
            // only through the SearchItems call below.
            SearchText = "";
            if (startnewsearch)
                SearchItems();
        }

        #endregion
        #region ISearch implementation


        bool ISearch.IsResetAllButtonVisible
        {
            get { return true; }
        }

        void ISearch.ResetAllFilters()
        {
            // Clears the text without starting a search itself.
            ResetSearch(startnewsearch: false);
        }

        /// <summary>
        /// Shows the packages one of whose shown texts holds the search text, in any case; an
        /// empty text shows all.
        /// </summary>
        void ISearch.SearchItems(bool backgroundsearch)
        {
            //Used if you wish to have a reset in background in some cases;
            ObservableCollection<clsFDIPackageItem> tmplist = new ObservableCollection<clsFDIPackageItem>();
            // Goes through the full list each time, so a search never depends on the result of the
            // one before it.
            foreach (clsFDIPackageItem item in m_PackageListAll)
            {
                // A background search that a foreground search took over leaves the shown list.
                if (backgroundsearch && m_SearchHelper.BackgroundSearchCancled)
                {
                    return;
                }

                // These are the texts a match is searched in; DisplayDeviceTypeName includes the
                // default suffix, so a search for "default" also finds default packages.
                string[] texts = { item.DisplayDeviceTypeName, item.ManufacturerName, item.DeviceTypeRevisionList, item.DeviceTypeCommunicationProtocols, item.PackageVersion, item.PackageId };
                // Matching ignores case; for example, search text "hart" finds an item whose
                // protocols text is "HART".
                if (texts.Any(text => text != null && text.IndexOf(m_SearchText, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    tmplist.Add(item);
                }
            }

            // The list is replaced, not edited in place: background searches run on the search
            // helper's thread, and the binding learns of the new list through PackageList.
            m_PackageList = tmplist;
            OnPropertyChanged(nameof(PackageList));
        }

        void ISearch.SetSearchHelper(clsSearchHelper searchhelper)
        {
            m_SearchHelper = searchhelper;
            // Searches right away, which is how the list loaded in the constructor first reaches
            // PackageList.
            SearchItems();
        }

        public void SearchItems()
        {
            // Does nothing while no search helper is set, including after Dispose.
            if (m_SearchHelper != null)
            {
                m_SearchHelper.SearchItems();
            }
        }


        /// <summary>
        /// Defaults to an empty string (not null) to ease using with textboxes
        /// </summary>
        public string SearchText
        {
            get { return m_SearchText; }
            set
            {
                // Only a real change notifies, so setting the same text again raises neither
                // event.
                if (m_SearchText != value)
                {
                    m_SearchText = value;
                    OnPropertyChanged(nameof(SearchText));
                    SearchTextChanged?.Invoke(this, new EventArgs());
                }
            }

        }
        #endregion



        #region progress tracking

        /// <summary>
        /// Always reads 0, and assigned values are discarded.
        /// </summary>
        public float Progress
        {
            get { return 0; }
            set { }
        }
        #endregion

        /// <summary>
        /// Raised by the SearchText setter after PropertyChanged, only when the text really
        /// changes.
        /// </summary>
        public event EventHandler SearchTextChanged;
    }
    }
