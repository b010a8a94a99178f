/*
 * Keeps the list of downloadable update packages, and the device catalogue built from them, in
 * step with an update server description. The constructor restores cached state from the local
 * cache folder: per-DTM persistent data from the catalogue file, and the last saved server
 * description. DoRefresh, started by BeginRefresh or by the cyclic update thread, fetches a new
 * description with its sub-files and passes it to SetServer. SetServer keeps or deletes cached
 * downloads, rebuilds both lists and saves the file. Download and install requests follow the
 * Begin/End pattern through AsyncResultFactory, and catalogue changes flow into a persistent data
 * map that Dispose saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.ObjectModel;
using Microsoft.Win32;

using PWID.Interfaces;
using PWID.Intern.Interfaces;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Classes;

using IxmeLix;
using IxmeLix5;
using IxmeLix5.Resources;
using SOLRIREL.UpdateManager.Classes;
using SOLRIREL.UpdateManager.Serializer;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using SOLRIREL.UpdateManager.Serializer.Classes.General;
using PWID.Exceptions;
using System.Threading;
using System.Security.Cryptography;
using IxmeLix.Language.Classes;
using System.Reflection;

namespace SOLRIREL.UpdateManager
{
    /// <summary>
    /// Acts as update manager, catalogue and device at once. UpdateCatalogue returns the instance
    /// itself, so the catalogue interface and the update interfaces share one set of lists and
    /// locks.
    /// </summary>
    public class clsPWUpdateManager: clsPWBase, IQuaneVelCatalogue, IQuaneVelNodePersistentData, IQuaneVelDevice, IQuaneVelDescriptor, IQuaneVelDeviceInt, IQuaneVelUpdateManager2, IQuaneVelUpdateManager
    {
        #region static constructor

        /// <summary>
        /// Milliseconds used in two places: how long an install or node creation waits for the
        /// action lock before giving up, and how often the cyclic update thread wakes up.
        /// </summary>
        const int CLOCKTIMEOUT = 1000;
        /// <summary>
        /// File name, under the local cache folder, of the XML catalogue that holds persistent data
        /// per device id. The constructor reads it and SaveCatalogue writes it.
        /// </summary>
        const string CQUANEVEL_UPDATECATALOGUE_FILE = "QUANEVELUPDATE.CAT";
        /// <summary>
        /// At load, a catalogue file whose version value differs from this one is ignored entirely.
        /// Changing this value therefore drops all stored persistent data on the next start.
        /// </summary>
        const string CCATALOGUE_VERSION = "1";
        const string CCAT_ROOT = "QuaneVelUpdateCatalogue";
        const string CCAT_MAIN = "QuaneVel";
        const string CCAT_VERSION = "Version";
        const string CCAT_CREATORVERSION = "CreatorVersion";
        const string CCAT_CREATOR = "Creator";
        const string CXML_DEVICEOBJECTID = "DeviceObjectId";
        /// <summary>
        /// Taken when m_Server and the two lists are replaced, when the update thread is started or
        /// stopped, and around StateProgressChanged subscriptions.
        /// </summary>
        object m_LockObject = new object();
        /// <summary>
        /// Serialises installs. ActionInstall holds it for the whole install, while
        /// ActionCreateNode takes it only briefly to record its name. A caller that cannot get it
        /// within CLOCKTIMEOUT fails with an already-running exception.
        /// </summary>
        object m_ActionLockObject = new object();
        /// <summary>
        /// Name of the last action that took the action lock, used in the already-running message
        /// shown to a competing caller.
        /// </summary>
        string m_LockedAction = "";

        PWID.Interfaces.IQuaneVelKernel m_SOLRIREL;
        List<SOLRIREL.UpdateManager.Classes.clsUpdatePackage> m_UpdatePackageList = new List<SOLRIREL.UpdateManager.Classes.clsUpdatePackage>();
        clsDataFileServer m_Server;
        /// <summary>
        /// One catalogue item per catalogue node of every device-type component. Each item is
        /// subscribed to m_DlgtChangedEvent while it is in this list.
        /// </summary>
        List<IQuaneVelCatalogueNode> m_CatalogueItemList = new List<IQuaneVelCatalogueNode>();
        string m_LocalCachePath = "";
        /// <summary>
        /// Downloaders keyed by the download item's LocalFileId, created on the first start, pause
        /// or discard request. Later requests for the same package therefore reach the same
        /// downloader. Access goes through a lock on the dictionary itself.
        /// </summary>
        Dictionary<string, clsDownloader> m_DownloaderList = new Dictionary<string, clsDownloader>();
        /// <summary>
        /// Persistent data per DTM id, shared by all catalogue items with that DTM id. Locked on
        /// itself when CatalogueItem_ChangedEvent changes it and when SaveCatalogue writes it.
        /// </summary>
        Dictionary<string, string> m_PersistentDataList = new Dictionary<string, string>();
        /// <summary>
        /// Default server address; the constructor replaces it with the registry value when one is
        /// set.
        /// </summary>
        string m_ServerAddress = "https://update-server.example/dictionary/quanevel.pwupd";
        /// <summary>
        /// Backing delegate of the explicitly implemented StateProgressChanged event.
        /// TriggerStateProgressChange raises it with the package as sender.
        /// </summary>
        EventHandler<QuaneVelEventBaseArgs> m_StateProgressChanged;
        EventHandler<QuaneVelEventProjectNodeArgs> m_CreatedNodeEvent;
        /// <summary>
        /// Certificate from the embedded resource, passed to every server load in DoRefresh. It
        /// stays null when the resource is missing or cannot be parsed.
        /// </summary>
        clsCertificate m_Certificate;
        Exception m_CertificateException;

        /// <summary>
        /// Cyclic refresh thread and its auto-reset event, with the interval in seconds. The thread
        /// and event are created together in ActionStartCyclicRefresh and cleared together in
        /// StopUpdateThread.
        /// </summary>
        Thread m_UpdateThread;
        EventWaitHandle m_UpdateThreadEvent;
        int m_UpdateThreadInterval;

        /// <summary>
        /// Error and time of the last refresh that failed for a reason other than user cancel. The
        /// next refresh that ends without an error clears both.
        /// </summary>
        Exception m_ServerError = null;
        DateTime? m_ServerErrorDate = null;
        /// <summary>
        /// Duration in milliseconds of the last DoRefresh; it reads 0 while a refresh runs.
        /// </summary>
        double m_LastUpdateSpan = 0;
        /// <summary>
        /// Per-source errors of the last refresh. DoRefresh replaces the list object each time
        /// rather than clearing it.
        /// </summary>
        List<QuaneVelUpdateManagerError> m_ErrorList = new List<QuaneVelUpdateManagerError>();
        Language m_MainLanguage;
        EventHandler<QuaneVelEventBaseArgs> m_DlgtChangedEvent;
        /// <summary>
        /// Set when a catalogue item reports a change; only then does Dispose rewrite the catalogue
        /// file.
        /// </summary>
        bool m_CatalogueChanged = false;
        /// <summary>
        /// Registers this type with the debug descriptor table once, before the first instance or
        /// static member is used.
        /// </summary>
        static clsPWUpdateManager()
        {
            PWDebug.AddDescriptorType(MethodBase.GetCurrentMethod().DeclaringType, "UpdateManager");
        }
        #endregion

        /// <summary>
        /// Reads settings from the machine registry, loads the certificate and sets shared paths in
        /// Statics, then rebuilds state from the cache folder. The catalogue file must be read
        /// before the server file. Catalogue items built from the server file take their persistent
        /// data from m_PersistentDataList, which the catalogue file fills.
        /// </summary>
        public clsPWUpdateManager(IQuaneVelKernel solrirel)
        {
            string certificatststr = null;
            m_SOLRIREL = solrirel;
            // The language object starts with a fixed default and is then switched to the language
            // of the user interface.
            m_MainLanguage = new Language(m_SOLRIREL.UserInterface.SystemInformation.Path, "SOLRIREL.UPDATEMANAGERLNG", "PWHLPGER.CHM", "Deutsch", 1031, null);
            m_MainLanguage.SetLanguageLCID(m_SOLRIREL.UserInterface.Language);
            m_DlgtChangedEvent = new EventHandler<QuaneVelEventBaseArgs>(CatalogueItem_ChangedEvent);
            // An empty log file value leaves logging off; any other value starts the log at that
            // path.
            string LogFile = clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, m_SOLRIREL.UserInterface.SystemInformation.LocalMachineRegistryPath, "SOLRIREL", "UpdateManagerLogFile", "").ToString();
            m_ServerAddress = clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, m_SOLRIREL.UserInterface.SystemInformation.LocalMachineRegistryPath, "SOLRIREL", "UpdateManagerServerAddress", m_ServerAddress).ToString();
            if(!string.IsNullOrEmpty(LogFile))
            {
                clsLog.StartLog(LogFile);
            }
            try
            {
                // Certificate loading errors never leave the constructor. They are kept in
                // m_CertificateException, and m_Certificate stays null.
                using(Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SOLRIREL.UpdateManager.Resources.quanevel.crt"))
                {
                    if(stream != null)
                    {
                        using(StreamReader sr = new StreamReader(stream))
                        {
                            certificatststr = sr.ReadToEnd();
                        }
                    }
                }
                if(!string.IsNullOrEmpty(certificatststr))
                {
                    m_Certificate = new clsCertificate(certificatststr);
                }
                else
                {
                    m_CertificateException = new Exception("QuaneVel certificate not found.");
                }
            }
            catch(Exception ex)
            {
                m_CertificateException = ex;
            }
            // This folder holds all cached files, the catalogue file and the server description.
            // Statics exposes it to other classes.
            m_LocalCachePath = Path.Combine(m_SOLRIREL.UserInterface.SystemInformation.CommonAppSettingsPath, "UpdateManager");
            Statics.LocalCachePath = m_LocalCachePath;
            Statics.XsdPath = Path.Combine(m_SOLRIREL.UserInterface.SystemInformation.Path, "XmlSchemas");
            // An optional folder for file logs is used only if it exists. An empty value, or a
            // failed existence check, leaves Statics.LocalFileLogPath unchanged.
            string RegLocalFileLogPath = clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, m_SOLRIREL.UserInterface.SystemInformation.LocalMachineRegistryPath, "SOLRIREL", "UpdateManagerFileLogPath", "").ToString();
            if(!string.IsNullOrEmpty(RegLocalFileLogPath))
            {
                try
                {
                    if(Directory.Exists(RegLocalFileLogPath) == false)
                    {
                        RegLocalFileLogPath = "";
                    }
                }
                catch
                {
                    RegLocalFileLogPath = "";
                }
                if(!string.IsNullOrEmpty(RegLocalFileLogPath))
                {
                    Statics.LocalFileLogPath = RegLocalFileLogPath;
                }
            }
            // A catalogue file that fails to load, or that has another version, is treated as
            // absent. The constructor then continues with an empty persistent data map.
            string filename = Path.Combine(m_LocalCachePath, CQUANEVEL_UPDATECATALOGUE_FILE);
            if(File.Exists(filename))
            {
                clsXml xmldoc = new clsXml();
                try
                {
                    xmldoc.Load(filename);
                }
                catch
                {
                    xmldoc = null;
                }
                if(xmldoc != null)
                {
                    if(xmldoc.GetInformation("QuaneVelUpdateCatalogue/QuaneVel/Version", null, "") != CCATALOGUE_VERSION)
                    {
                        xmldoc = null;
                    }
                }
                if(xmldoc != null)
                {
                    // Walks every child element of Nodes, reading the device id and the data of
                    // its NodeData element. These are the element and attribute names
                    // SaveCatalogue writes.
                    var nodes = xmldoc.GetFirstElement("QuaneVelUpdateCatalogue/Nodes");
                    var nodedata = xmldoc.GetFirstChildElement(nodes);
                    while(nodedata != null)
                    {
                        string id = xmldoc.GetInformationByElement(nodedata, CXML_DEVICEOBJECTID, "");
                        var nodefirst = xmldoc.GetFirstElement("NodeData", nodedata);
                        string data = xmldoc.GetInformation("Data", nodefirst, "");
                        // Assignment by index means a repeated device id keeps the data of the
                        // last node read.
                        m_PersistentDataList[id] = data;
                        nodedata = xmldoc.GetNextElement(nodedata);
                    }
                }
            }

            // The last server description saved by SetServer. If it is absent, the package and
            // catalogue lists stay empty until the first refresh.
            filename = Path.Combine(m_LocalCachePath, "quanevel.pwupd");
            if(File.Exists(filename))
            {
                try
                {
                    m_Server = clsDataFileBase.FactoryLoadFromFile<clsDataFileServer>(filename, null);
                }
                catch
                {
                    m_Server = null;
                    try
                    {
                        // A file that fails to load is renamed with an .error suffix so it is not
                        // loaded again. If the rename fails, for example because an .error file
                        // already exists, the bad file stays and the error is ignored.
                        File.Move(filename, filename + ".error");
                    }
                    catch
                    {
                    }
                }
                if(m_Server != null)
                {
                    // Download items of all servers are gathered first and then turned into
                    // packages; SetServer repeats the same walk.
                    IList<clsDataItemServer> serveritems = m_Server.GetItems<clsDataItemServer>();
                    List<clsDataItemDownloadItem> downloaditems = new List<clsDataItemDownloadItem>();
                    foreach(clsDataItemServer item in serveritems)
                    {
                        downloaditems.AddRange(item.GetItems<clsDataItemDownloadItem>());
                    }
                    foreach(clsDataItemDownloadItem downloaditem in downloaditems)
                    {
                        clsUpdatePackage item = new clsUpdatePackage(this, downloaditem);
                        m_UpdatePackageList.Add(item);
                        clsDataItemComponent component = downloaditem.InstallItem.Component;
                        // Only components of the device node type contribute catalogue items. A
                        // component with two DTMs, each holding three catalogue nodes, yields six
                        // items that all share one package.
                        if(component.Type == QuaneVelEnumUpdateInfoType.QUANEVELDEVICETYPENODE)
                        {
                            IList<clsDataItemDtm> dtmlist = component.GetItems<clsDataItemDtm>();
                            foreach(clsDataItemDtm Dtmitem in dtmlist)
                            {
                                IList<clsDataItemCatalogueNode> cataloguelist = Dtmitem.GetItems<clsDataItemCatalogueNode>();
                                foreach(clsDataItemCatalogueNode cataloguenode in cataloguelist)
                                {
                                    string persistentdata = "";
                                    // Persistent data is looked up by DTM id, so every catalogue
                                    // node of the same DTM starts with the same data.
                                    if(m_PersistentDataList.ContainsKey(Dtmitem.DTMId))
                                    {
                                        persistentdata = m_PersistentDataList[Dtmitem.DTMId];
                                    }
                                    // Items restored at startup get a new GUID each time; only
                                    // SetServer carries ids over from the previous list.
                                    clsCatalogueItem catalogueitem = new clsCatalogueItem(m_SOLRIREL, clsGuid.GetGuid(false), item, Dtmitem, cataloguenode, persistentdata);
                                    catalogueitem.ChangedEvent += m_DlgtChangedEvent;
                                    m_CatalogueItemList.Add(catalogueitem);
                                }
                            }
                        }
                    }
                }
            }
            // Sets the HTTP log writer from a value under the settings key; an empty value is
            // passed on unchanged.
            clsHttpHelper.SetLogWriter(clsRegistry.GetRegValue(m_SOLRIREL.UserInterface.SystemInformation.KeySettings, "", "", "UpdateManagerHttpLog", "").ToString());
        }
        /// <summary>
        /// m_SOLRIREL is cleared while the downloader dictionary is locked, and the downloaders are
        /// disposed and removed there. Catalogue settings are written only if a node reported a
        /// change.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if(disposing)
            {
                // The thread is stopped first so no refresh can call SetServer while the lists are
                // being torn down.
                StopUpdateThread();
                lock(m_DownloaderList)
                {
                    m_SOLRIREL = null;
                    foreach(KeyValuePair<string, clsDownloader> pair in m_DownloaderList)
                    {
                        pair.Value.Dispose();
                    }
                    m_DownloaderList.Clear();
                }
                // Handlers are removed so catalogue items that outlive the manager no longer call
                // into it.
                foreach(IQuaneVelCatalogueNode node in m_CatalogueItemList)
                {
                    node.ChangedEvent -= m_DlgtChangedEvent;
                }
                if(m_CatalogueChanged)
                {
                    SaveCatalogue();
                }
            }
            return base.Dispose(disposing);
        }
        /// <summary>
        /// Changes only the language of this manager's own texts.
        /// </summary>
        public void SetLanguage(int lcid)
        {
            m_MainLanguage.SetLanguageLCID(lcid);
        }
        /// <summary>
        /// Rewrites the catalogue file from scratch: a version element, then one numbered node per
        /// entry of m_PersistentDataList. It then clears m_CatalogueChanged. An empty map still
        /// produces a file with an empty Nodes element.
        /// </summary>
        private void SaveCatalogue()
        {
            PWDebug.TraceIn();
            string filename = Path.Combine(m_LocalCachePath, CQUANEVEL_UPDATECATALOGUE_FILE);

            using(XmlTextWriter XMLWriter = new XmlTextWriter(filename, null))
            {
                XMLWriter.Formatting = Formatting.Indented;
                XMLWriter.Indentation = 2;
                XmlDocument catxml = new XmlDocument();
                XmlElement root = catxml.CreateElement(CCAT_ROOT);
                catxml.AppendChild(root);
                XmlElement maindata = catxml.CreateElement(CCAT_MAIN);
                XmlAttribute attr = catxml.CreateAttribute(CCAT_VERSION);
                attr.Value = CCATALOGUE_VERSION;
                maindata.Attributes.Append(attr);
                root.AppendChild(maindata);
                XmlElement nodes = catxml.CreateElement("Nodes");
                root.AppendChild(nodes);
                // Locked so CatalogueItem_ChangedEvent cannot change the map during the loop;
                // changing a dictionary while it is enumerated throws.
                lock(m_PersistentDataList)
                {
                    int nr = 1;
                    foreach(KeyValuePair<string, string> pair in m_PersistentDataList)
                    {
                        // Element names only number the entries, starting at 1. The constructor
                        // ignores these names and reads whatever children Nodes has.
                        maindata = catxml.CreateElement("Node" + nr.ToString());
                        nodes.AppendChild(maindata);
                        nr++;
                        attr = catxml.CreateAttribute(CXML_DEVICEOBJECTID);
                        attr.Value = pair.Key;
                        maindata.Attributes.Append(attr);
                        XmlElement nodedata = catxml.CreateElement("NodeData");
                        attr = catxml.CreateAttribute("Data");
                        attr.Value = pair.Value;
                        nodedata.Attributes.Append(attr);
                        maindata.AppendChild(nodedata);
                    }
                }
                catxml.Save(XMLWriter);
                XMLWriter.Close();
            }
            clsFile.AllowAllAccess(filename);

            m_CatalogueChanged = false;
            PWDebug.TraceOut();

        }
        /// <summary>
        /// Saves the current server description under the same lock SetServer uses to replace it,
        /// so a save and a replacement cannot run at the same time.
        /// </summary>
        internal void SaveServerFile()
        {
            lock(m_LockObject)
            {
                if(m_Server != null)
                {
                    m_Server.SaveDataToFile(true, null);
                }
            }
        }
        /// <summary>
        /// Replaces the server description and rebuilds the package and catalogue lists. It first
        /// decides which cached download files of the old description stay valid. Old downloads are
        /// matched to new ones by server Id and download Id. A match keeps its LocalFileId only if
        /// both sides have update times and the new one is not later. UpdateInfoChanged is raised
        /// afterwards, outside the lock.
        /// </summary>
        private void SetServer(clsDataFileServer server, bool saveflag = false)
        {
            lock(m_LockObject)
            {
                if(m_Server != null)
                {
                    IList<clsDataItemServer> serveritemsold = m_Server.GetItems<clsDataItemServer>();
                    IList<clsDataItemServer> serveritems = server.GetItems<clsDataItemServer>();
                    List<string> removeids = new List<string>();
                    foreach(clsDataItemServer newServer in serveritems)
                    {
                        foreach(clsDataItemServer oldServer in serveritemsold)
                        {
                            // An old server entry with no new entry of the same Id is never
                            // matched, so its cached files are neither reused nor deleted.
                            if(newServer.Id == oldServer.Id)
                            {
                                // If the new server entry's local state records an error, all
                                // download files of the matching old server are marked for
                                // deletion. No download Ids are carried over for that server.
                                if(newServer.GetItem<clsDataItemLocalState>(true).LastError != "")
                                {
                                    foreach(clsDataItemDownloadItem dowitem in oldServer.GetItems<clsDataItemDownloadItem>())
                                    {
                                        removeids.Add(dowitem.LocalFileId);
                                    }
                                    continue;
                                }
                                var newDownloads = newServer.GetItems<clsDataItemDownloadItem>();
                                foreach(clsDataItemDownloadItem oldDownload in oldServer.GetItems<clsDataItemDownloadItem>())
                                {
                                    bool foundit = false;
                                    foreach(clsDataItemDownloadItem newDownload in newDownloads)
                                    {
                                        if(newDownload.Id == oldDownload.Id)
                                        {
                                            // Each break that leaves foundit false sends the old
                                            // file id to deletion. This happens when either side
                                            // lacks an update string, a parsed date is missing, or
                                            // the new date is later than the old one.
                                            if(string.IsNullOrEmpty(newDownload.LastUpdateString) || string.IsNullOrEmpty(oldDownload.LastUpdateString))
                                            {
                                                break;
                                            }
                                            DateTime? newDate = newDownload.LastUpdate;
                                            DateTime? oldDate = oldDownload.LastUpdate;

                                            if(!newDate.HasValue || !oldDate.HasValue || newDate.GetValueOrDefault() > oldDate.GetValueOrDefault())
                                            {
                                                break;
                                            }
                                            // Example: the old and new download report the same
                                            // update time, so the new item takes the old
                                            // LocalFileId and the cached file is kept. If the new
                                            // time is one day later, the loop breaks earlier, the
                                            // old id is queued and its files are deleted below.
                                            newDownload.LocalFileId = oldDownload.LocalFileId;
                                            foundit = true;
                                            break;
                                        }
                                    }
                                    // An old download with no new download of the same Id also has
                                    // its files removed.
                                    if(!foundit)
                                    {
                                        removeids.Add(oldDownload.LocalFileId);
                                    }
                                }
                            }
                        }
                    }
                    foreach(string id in removeids)
                    {
                        // Deletes every cache file whose name is the id followed by a dot and any
                        // extension. A file that cannot be deleted is skipped.
                        foreach(string fileitem in Directory.EnumerateFiles(m_LocalCachePath, id + ".*"))
                        {
                            try
                            {
                                File.Delete(fileitem);
                            }
                            catch
                            {
                            }
                        }
                    }

                }
                IList<clsDataItemServer> serveritems2 = server.GetItems<clsDataItemServer>();
                List<clsDataItemDownloadItem> downloaditems = new List<clsDataItemDownloadItem>();
                foreach(clsDataItemServer item in serveritems2)
                {
                    downloaditems.AddRange(item.GetItems<clsDataItemDownloadItem>());
                }
                // From here on the new description is current. The lists are rebuilt from it while
                // m_LockObject is still held.
                m_Server = server;

                m_UpdatePackageList.Clear();
                // A copy of the old items is kept so they can be unsubscribed and their ids looked
                // up while the list itself is cleared and refilled.
                List<IQuaneVelCatalogueNode> oldcatalogeitems = new List<IQuaneVelCatalogueNode>(m_CatalogueItemList);
                foreach(IQuaneVelCatalogueNode node in oldcatalogeitems)
                {
                    node.ChangedEvent -= m_DlgtChangedEvent;
                }
                m_CatalogueItemList.Clear();
                foreach(clsDataItemDownloadItem downloaditem in downloaditems)
                {
                    clsUpdatePackage item = new clsUpdatePackage(this, downloaditem);
                    m_UpdatePackageList.Add(item);
                    clsDataItemComponent component = downloaditem.InstallItem.Component;
                    if(component.Type == QuaneVelEnumUpdateInfoType.QUANEVELDEVICETYPENODE)
                    {
                        IList<clsDataItemDtm> dtmlist = component.GetItems<clsDataItemDtm>();
                        foreach(clsDataItemDtm Dtmitem in dtmlist)
                        {
                            IList<clsDataItemCatalogueNode> cataloguelist = Dtmitem.GetItems<clsDataItemCatalogueNode>();
                            foreach(clsDataItemCatalogueNode cataloguenode in cataloguelist)
                            {
                                string lastid = "";
                                // A new catalogue node takes the Id of an old item with the same
                                // DTM id and name, so node ids stay stable across refreshes.
                                // Without a match it gets a new GUID.
                                foreach(IQuaneVelCatalogueNode oldNode in oldcatalogeitems)
                                {
                                    if(cataloguenode.DTMId == oldNode.DTMId && cataloguenode.Name == oldNode.Name)
                                    {
                                        lastid = oldNode.Id;
                                        break;
                                    }
                                }
                                if(string.IsNullOrEmpty(lastid))
                                {
                                    lastid = clsGuid.GetGuid(false);
                                }
                                string persistentdata = "";
                                if(m_PersistentDataList.ContainsKey(Dtmitem.DTMId))
                                {
                                    persistentdata = m_PersistentDataList[Dtmitem.DTMId];
                                }
                                clsCatalogueItem catalogueitem = new clsCatalogueItem(m_SOLRIREL, lastid, item, Dtmitem, cataloguenode, persistentdata);
                                catalogueitem.ChangedEvent += m_DlgtChangedEvent;
                                m_CatalogueItemList.Add(catalogueitem);
                            }
                        }
                    }
                }
                // DoRefresh passes true, so each hand-over is written to the server file that the
                // constructor reads on the next start.
                if(saveflag)
                {
                    m_Server.SaveDataToFile(true, null);
                }
            }
            // Raised after the lock is released, so handlers that read the catalogue, which takes
            // m_LockObject, do not run inside it.
            EventHandler<QuaneVelEventBaseArgs> handler = this.UpdateInfoChanged;
            if(handler != null)
            {
                handler(this, new QuaneVelEventBaseArgs());
            }

        }
        /// <summary>
        /// Called with a package whose state or progress changed; the package, not the manager, is
        /// the sender.
        /// </summary>
        internal void TriggerStateProgressChange(clsUpdatePackage item)
        {
            EventHandler<QuaneVelEventBaseArgs> handler = m_StateProgressChanged;
            if(handler != null)
            {
                handler(item, new QuaneVelEventBaseArgs());
            }
        }
        public string LocalCachePath
        {
            get
            {
                return m_LocalCachePath;
            }
        }
        /// <summary>
        /// Becomes null once Dispose has run.
        /// </summary>
        internal IQuaneVelKernel SOLRIREL
        {
            get
            {
                return m_SOLRIREL;
            }
        }
        internal Language MainLanguage
        {
            get
            {
                return m_MainLanguage;
            }
        }

        #region IQuaneVelUpdateManager: Members
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.UpdatePackageList instead", false)]
        ReadOnlyCollection<IQuaneVelUpdateInfo> IQuaneVelUpdateManager.Collection
        {
            get
            {
                throw new NotImplementedException("No longer supported in QuaneVel 6.2");
            }
        }
        ReadOnlyCollection<IQuaneVelUpdatePackage> IQuaneVelUpdateManager2.UpdatePackageList
        {
            get
            {
                // Returns a new snapshot on each call, so a later refresh does not change a
                // collection a caller already holds.
                return new ReadOnlyCollection<IQuaneVelUpdatePackage>(m_UpdatePackageList.ToArray().Cast<IQuaneVelUpdatePackage>().ToList());
            }
        }
        /// <summary>
        /// Runs on the worker that AsyncResultFactory starts. It finds or creates the downloader
        /// for the package's LocalFileId and asks it to discard. The async result completes with
        /// true, or with the exception, which is also shown.
        /// </summary>
        private void ActionDiscardDownload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<IQuaneVelUpdatePackage> parameter = (ActionParameterResult1<IQuaneVelUpdatePackage>)state;
                AsyncResult<bool> async = (AsyncResult<bool>)parameter.AsyncResult;
                Exception exception = null;
                IQuaneVelUpdatePackage packageinfo = parameter.Result1;
                bool result = false;
                try
                {
                    clsUpdatePackage package = packageinfo as clsUpdatePackage;
                    if(package == null)
                    {
                        throw new Exception("ActionStartResumeDownload invalid IQuaneVelUpdatePackage package.");
                    }
                    // The cache folder may not exist yet, for example before the first refresh, so
                    // it is created before a downloader is made.
                    if(Directory.Exists(m_LocalCachePath) == false)
                    {
                        Directory.CreateDirectory(m_LocalCachePath);
                    }
                    clsDownloader dlitem = null;
                    // Lookup and insertion happen in one lock, so two requests for the same
                    // package cannot create two downloaders for one file id.
                    lock(m_DownloaderList)
                    {
                        if(m_DownloaderList.ContainsKey(package.DownloadItem.LocalFileId))
                        {
                            dlitem = m_DownloaderList[package.DownloadItem.LocalFileId];
                        }
                        else
                        {
                            dlitem = new clsDownloader(package);
                            m_DownloaderList.Add(package.DownloadItem.LocalFileId, dlitem);
                        }
                    }
                    if(dlitem != null)
                    {
                        dlitem.DiscardDownload();
                    }
                    result = true;
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                if(exception != null)
                {
                    PWDebug.ShowException(exception);
                    async.SetAsCompleted(exception, false);
                }
                else
                {
                    async.SetAsCompleted(result, false);
                }
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginDiscardPackageDownload", false)]
        public IAsyncResult BeginDiscardPackageDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, Object state)
        {
            throw new NotImplementedException("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginDiscardPackageDownload");
        }
        /// <summary>
        /// Starts ActionDiscardDownload on a worker; EndDiscardPackageDownload yields true when the
        /// downloader accepted the request.
        /// </summary>
        public IAsyncResult BeginDiscardPackageDownload(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelUpdatePackage>(new AsyncResult<bool>(callback, state), "", package),
                ActionDiscardDownload);
        }
        public bool EndDiscardPackageDownload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Returns the list from the last finished refresh. A refresh in progress builds a new list
        /// and swaps it in at the end.
        /// </summary>
        public IList<QuaneVelUpdateManagerError> ErrorList
        {
            get
            {
                return m_ErrorList;
            }
        }


        public event EventHandler<QuaneVelEventBaseArgs> UpdateInfoChanged;

        [Obsolete("No longer supported in QuaneVel 6.2", false)]
        IQuaneVelUpdateInfo IQuaneVelUpdateManager.GetUpdateInfo(IQuaneVelDescriptor sourceobject)
        {
            throw new NotImplementedException("No longer supported in QuaneVel 6.2");
        }
        [Obsolete("No longer supported in QuaneVel 6.2", false)]
        public IQuaneVelUpdateInfo GetUpdateInfo(QuaneVelEnumUpdateInfoType infotype, string id)
        {
            throw new NotImplementedException("No longer supported in QuaneVel 6.2");
        }
        /// <summary>
        /// Installs one package while holding the action lock. With verbose set, a failure is also
        /// shown to the user. In every case the async result completes with the exception or with
        /// null.
        /// </summary>
        private void ActionInstall(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult2<IQuaneVelUpdatePackage, bool> parameter = (ActionParameterResult2<IQuaneVelUpdatePackage, bool>)state;
                AsyncResultNoResult async = (AsyncResultNoResult)parameter.AsyncResult;
                Exception exception = null;
                clsUpdatePackage packageinfo = parameter.Result1 as clsUpdatePackage;
                bool verbose = parameter.Result2;
                if(packageinfo == null)
                {
                    exception = new QuaneVelException("Invalid IQuaneVelUpdatePackage object");
                }
                else if(Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT))
                {
                    // The name is recorded before the install so a competing call can report which
                    // action blocks it. The installer is disposed even if Start throws.
                    m_LockedAction = "Install <" + packageinfo.Name + ">";
                    try
                    {
                        using(clsInstaller install = new clsInstaller(packageinfo))
                        {
                            install.Start(verbose);
                        }
                    }
                    catch(Exception ex)
                    {
                        exception = ex;
                    }
                    // Reached whether the install succeeded or threw, because the exception was
                    // caught above, so the lock is always released here.
                    Monitor.Exit(m_ActionLockObject);
                }
                else
                {
                    // Another action held the lock for more than CLOCKTIMEOUT milliseconds.
                    exception = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                }
                if(exception != null)
                {
                    async.SetAsCompleted(exception, false);
                    if(verbose)
                    {
                        PWDebug.ShowException(exception);
                    }
                }
                else
                {
                    async.SetAsCompleted(null, false);
                }
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginInstall", false)]
        public IAsyncResult BeginInstall(IQuaneVelUpdateInfo package, AsyncCallback callback, Object state)
        {
            throw new NotImplementedException("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginInstall");
        }
        /// <summary>
        /// This overload installs without verbose output; errors reach the caller only through
        /// EndInstall.
        /// </summary>
        public IAsyncResult BeginInstall(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<IQuaneVelUpdatePackage, bool>(new AsyncResultNoResult(callback, state), "", package, false),
                ActionInstall);
        } public IAsyncResult BeginInstall(IQuaneVelUpdatePackage package, bool verbose, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<IQuaneVelUpdatePackage, bool>(new AsyncResultNoResult(callback, state), "", package, verbose),
                ActionInstall);
        }
        public void EndInstall(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        public event EventHandler<QuaneVelEventBaseArgs> LastUpdateChanged;

        /// <summary>
        /// Read from the local state item of the current server description; null until a
        /// description exists.
        /// </summary>
        public DateTime? LastUpdate
        {
            get
            {
                DateTime? lastupdate = null;
                if(m_Server != null)
                {
                    clsDataItemLocalState data = m_Server.GetItem<clsDataItemLocalState>(true);
                    if(data != null)
                    {
                        lastupdate = data.LastUpdate;
                    }
                }
                return lastupdate;
            }
        }

        public double LastUpdateSpan
        {
            get
            {
                return m_LastUpdateSpan;
            }
        }
        public Exception ServerError
        {
            get
            {
                return m_ServerError;
            }
        }
        public DateTime? ServerErrorDate
        {
            get
            {
                return m_ServerErrorDate;
            }
        }
        /// <summary>
        /// Error text stored in the local state of the current description. DoRefresh fills it
        /// through SetException when loading the sub-files fails. Empty when there is no
        /// description.
        /// </summary>
        public string LastUpdateError
        {
            get
            {
                string error = "";
                if(m_Server != null)
                {
                    clsDataItemLocalState data = m_Server.GetItem<clsDataItemLocalState>(true);
                    if(data != null)
                    {
                        error = data.LastError;
                    }
                }
                return error;
            }
        }

        /// <summary>
        /// Uses the same lookup as discard, but the pause call itself runs inside the dictionary
        /// lock. It therefore cannot overlap with Dispose disposing the downloaders.
        /// </summary>
        private void ActionPauseDownload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<IQuaneVelUpdatePackage> parameter = (ActionParameterResult1<IQuaneVelUpdatePackage>)state;
                AsyncResult<bool> async = (AsyncResult<bool>)parameter.AsyncResult;
                Exception exception = null;
                IQuaneVelUpdatePackage packageinfo = parameter.Result1;
                bool result = false;
                try
                {
                    clsUpdatePackage package = packageinfo as clsUpdatePackage;
                    if(package == null)
                    {
                        throw new Exception("ActionPauseDownload invalid IQuaneVelUpdatePackage package.");
                    }
                    clsDownloader dlitem = null;
                    lock(m_DownloaderList)
                    {
                        if(m_DownloaderList.ContainsKey(package.DownloadItem.LocalFileId))
                        {
                            dlitem = m_DownloaderList[package.DownloadItem.LocalFileId];
                        }
                        else
                        {
                            dlitem = new clsDownloader(package);
                            m_DownloaderList.Add(package.DownloadItem.LocalFileId, dlitem);
                        }
                        dlitem.PauseDownload();
                    }
                    result = true;
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                if(exception != null)
                {
                    PWDebug.ShowException(exception);
                    async.SetAsCompleted(exception, false);
                }
                else
                {
                    async.SetAsCompleted(result, false);
                }
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginPauseDownload", false)]
        public IAsyncResult BeginPauseDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, Object state)
        {
            throw new NotImplementedException("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginPauseDownload");
        }
        public IAsyncResult BeginPauseDownload(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelUpdatePackage>(new AsyncResult<bool>(callback, state), "", package),
                ActionPauseDownload);
        }
        public bool EndPauseDownload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }
        /// <summary>
        /// Runs a refresh on this worker, inside a progress window when verbose is set. Errors are
        /// shown and passed to the async result; success completes it with null.
        /// </summary>
        private void ActionRefresh(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<bool> parameter = (ActionParameterResult1<bool>)state;
                AsyncResult<bool> async = (AsyncResult<bool>)parameter.AsyncResult;
                Exception exception = null;
                bool verbose = parameter.Result1;
                try
                {
                    if(verbose)
                    {
                        // DoRefresh becomes the progress window's callback and receives the window
                        // through its event arguments.
                        IAsyncResult show = m_SOLRIREL.UserInterface.BeginShowProgressWindow(clsGuid.GetGuid(false), this, "Refresh Updatelist", DoRefresh, null, null);
                        if(show == null)
                        {
                            exception = new Exception("Failed to show progress window");
                        }
                        else
                            m_SOLRIREL.UserInterface.EndShowProgressWindow(show);

                    }
                    else
                    {
                        // Passing this as source makes DoRefresh show a refresh error itself,
                        // since there is no window for a message box.
                        DoRefresh(this, null);
                    }
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                if(exception != null)
                {
                    PWDebug.ShowException(exception);
                    async.SetAsCompleted(exception, false);
                }
                else
                {
                    async.SetAsCompleted(null, false);
                }
                PWDebug.TraceOut();
            }
            catch(Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
        /// <summary>
        /// Loads the server description, then the sub-files of each server, and hands the result to
        /// SetServer. Progress starts at 10, moves through the next 40 points during the first
        /// sub-structure load, then rises in equal integer shares per server. Errors from single
        /// sources go into a new error list that replaces m_ErrorList at the end. One overall
        /// error, other than user cancel, becomes ServerError.
        /// </summary>
        private void DoRefresh(object source, QuaneVelEventWindowArgs e)
        {
            Exception exception = null;
            IQuaneVelWindow1 window = null;
            List<QuaneVelUpdateManagerError> errorlist = new List<QuaneVelUpdateManagerError>();
            clsPerformanceTime timing = new clsPerformanceTime();
            clsLog.DoLog("START UPDATE");
            // Reset so LastUpdateSpan reads 0 while a refresh is running.
            m_LastUpdateSpan = 0;
            timing.SetStart();
            try
            {
                float status = 0;
                if(e != null)
                {
                    window = (IQuaneVelWindow1)e.Window;
                }
                if(Directory.Exists(m_LocalCachePath) == false)
                {
                    Directory.CreateDirectory(m_LocalCachePath);
                }
                clsDataFileServer serverfile = null;
                string addresst = m_ServerAddress;
                if(window != null)
                {
                    // Progress and cancellation are checked only when a window is present. The
                    // cyclic thread passes no window and cannot be cancelled this way.
                    status += 10;
                    window.BeginProgress(status, "Load Information file from QuaneVel server", null, null);
                    if(window.ProgressCancellationToken.IsCancellationRequested)
                    {
                        exception = new QuaneVelExceptionUserCancel();
                    }
                }
                if(exception == null)
                {
                    clsLog.DoLog("START Read QuaneVel-Server description(" + addresst + ")");
                    try
                    {
                        serverfile = clsDataFileBase.FactoryLoadFromServer<clsDataFileServer>(addresst, m_Certificate, false);
                        // An empty FileVersion is accepted; any value other than 1 rejects the
                        // description. The error message names the required version when the file
                        // states one.
                        if(!string.IsNullOrEmpty(serverfile.FileVersion) && serverfile.FileVersion != "1")
                        {
                            string rqp = serverfile.RquiredQuaneVelVersion;
                            if(string.IsNullOrEmpty(rqp))
                            {
                                rqp = " a new version";
                            }
                            else
                            {
                                rqp = " version " + rqp;
                            }
                            exception = new Exception("Your version of QuaneVel is not compatible with the update manager serverfile. Please install" + rqp + " of QuaneVel.");
                            serverfile = null;
                        }
                    }
                    catch(Exception ex)
                    {
                        serverfile = null;
                        // A failed download or parse of the description is recorded twice: as the
                        // overall error and as an entry for the server in the error list. Nothing
                        // is handed to SetServer.
                        exception = new Exception("Failed to load: <" + addresst + "> Error: " + ex.Message);
                        errorlist.Add(new QuaneVelUpdateManagerError(DateTime.Now, CCAT_MAIN, "QuaneVel server", addresst, ex));
                    }
                    clsLog.DoLog("END Read QuaneVel-Server description", exception);
                }
                if(serverfile != null)
                {
                    Exception localexxception = null;
                    clsLog.DoLog("START load substructure");
                    try
                    {
                        // Loads the download-item sub-files of every server entry, moving progress
                        // within the next 40 points. Per-source failures come back as a list
                        // rather than as an exception.
                        List<QuaneVelUpdateManagerError> errorlist2 = clsDataFileBase.FactoryLoadSubStructureFromServer<clsDataItemServer, clsDataFileDownloadItem>(serverfile, window, status, 40, true, null);
                        if(errorlist2 != null && errorlist2.Count > 0)
                        {
                            errorlist.AddRange(errorlist2);
                        }
                        status += 40;

                        IList<clsDataItemServer> serveritems = serverfile.GetItems<clsDataItemServer>();
                        foreach(clsDataItemServer item in serveritems)
                        {
                            // Integer division: with three servers each adds 16, so progress goes
                            // 66, 82, 98. An empty list means the loop body never runs, so there
                            // is no division by zero.
                            status += 50 / serveritems.Count;
                            // The host of each server's file address is used only for the progress
                            // message. A malformed address throws and is caught below as an
                            // application error.
                            Uri addr = new Uri(item.GetItem<clsDataItemFile>(true).Address);
                            string message = "Read information from " + addr.Host;
                            if(window != null)
                            {
                                window.BeginProgress(status, message, null, null);
                                if(window.ProgressCancellationToken.IsCancellationRequested)
                                {
                                    exception = new QuaneVelExceptionUserCancel();
                                    break;
                                }
                            }
                            // Loads the install-item sub-files of this server's download items
                            // without progress reporting.
                            List<QuaneVelUpdateManagerError> subitemlist = clsDataFileBase.FactoryLoadSubStructureFromServer<clsDataItemDownloadItem, clsDataFileInstallItem>(item, null, 0, 100, true, null);
                            if(subitemlist != null && subitemlist.Count > 0)
                            {
                                errorlist.AddRange(subitemlist);
                            }
                        }
                    }
                    catch(QuaneVelExceptionUserCancel ex)
                    {
                        // A cancel stops the loop, but the partly loaded description below is
                        // still stored and handed to SetServer.
                        exception = ex;
                    }
                    catch(Exception ex)
                    {
                        errorlist.Add(new QuaneVelUpdateManagerError(DateTime.Now, CCAT_MAIN, "QuaneVel application", "", ex));
                        PWDebug.ShowData(ex);
                        localexxception = ex;
                    }
                    // Any other failure is written into the description's local state, which is
                    // what LastUpdateError later reports.
                    var local = serverfile.GetItem<clsDataItemLocalState>(true);
                    local.SetException(localexxception);
                    // Saving with true lets the new description survive a restart even when some
                    // sub-files failed.
                    SetServer(serverfile, true);
                    clsLog.DoLog("END load substructure");
                }
            }
            catch(Exception ex)
            {
                PWDebug.ShowData(ex);
                errorlist.Add(new QuaneVelUpdateManagerError(DateTime.Now, CCAT_MAIN, "QuaneVel application", "", ex));
                exception = ex;
            }
            try
            {
                // Elapsed time is taken before the user is notified, so a message box does not
                // count toward LastUpdateSpan.
                m_LastUpdateSpan = timing.TimeElapstMS;
            }
            catch
            {
            }
            clsLog.DoLog("END UPDATE");
            clsLog.StopLog();
            // A user cancel neither sets ServerError nor shows a message; like a success, it
            // clears both error fields.
            if(exception != null && !(exception is QuaneVelExceptionUserCancel))
            {
                m_ServerError = exception;
                m_ServerErrorDate = DateTime.Now;
                // With a window, the error is shown in a message box. Without one it is shown only
                // when a source was given, so refreshes from the cyclic thread, which passes null,
                // stay silent.
                if(e != null)
                {
                    IAsyncResult show = m_SOLRIREL.UserInterface.BeginShowMessageBox(clsGuid.GetGuid(false), this, exception.Message, "Read Update information", QuaneVelEnumMessageTypes.TERROR, null, null);
                    if(show != null)
                    {
                        m_SOLRIREL.UserInterface.EndShowMessageBox(show);
                    }
                }
                else
                {
                    if(source != null)
                    {
                        PWDebug.ShowException(exception);
                    }
                }
                // UpdateInfoChanged is raised here because on this path SetServer, which raises it
                // otherwise, may not have run.
                EventHandler<QuaneVelEventBaseArgs> handler = this.UpdateInfoChanged;
                if(handler != null)
                {
                    handler(this, new QuaneVelEventBaseArgs());
                }
            }
            else
            {
                m_ServerError = null;
                m_ServerErrorDate = null;
            }
            // Replaced as a whole object, so a caller holding the previous ErrorList keeps the old
            // entries.
            m_ErrorList = errorlist;
            if(window != null)
            {
                // Closes the progress window that ran this refresh.
                window.BeginUnload(clsGuid.GetGuid(false), null, null);
            }
        }
        public IAsyncResult BeginRefresh(bool verbose, AsyncCallback callback, Object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<bool>(new AsyncResult<bool>(callback, state), "", verbose),
                ActionRefresh);
        }
        public bool EndRefresh(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Finds or creates the downloader for the package, then starts or resumes it outside the
        /// dictionary lock. The async result completes with true or with the exception.
        /// </summary>
        private void ActionStartResumeDownload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<IQuaneVelUpdatePackage> parameter = (ActionParameterResult1<IQuaneVelUpdatePackage>)state;
                AsyncResult<bool> async = (AsyncResult<bool>)parameter.AsyncResult;
                Exception exception = null;
                clsUpdatePackage package = parameter.Result1 as clsUpdatePackage;
                bool result = false;
                try
                {
                    if(package == null)
                    {
                        throw new Exception("ActionStartResumeDownload invalid IQuaneVelUpdatePackage package.");
                    }
                    if(Directory.Exists(m_LocalCachePath) == false)
                    {
                        Directory.CreateDirectory(m_LocalCachePath);
                    }
                    clsDownloader dlitem = null;
                    lock(m_DownloaderList)
                    {
                        if(m_DownloaderList.ContainsKey(package.DownloadItem.LocalFileId))
                        {
                            dlitem = m_DownloaderList[package.DownloadItem.LocalFileId];
                        }
                        else
                        {
                            dlitem = new clsDownloader(package);
                            m_DownloaderList.Add(package.DownloadItem.LocalFileId, dlitem);
                        }
                    }
                    dlitem.StartResumeDownload();
                    result = true;
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                if(exception != null)
                {
                    PWDebug.ShowException(exception);
                    async.SetAsCompleted(exception, false);
                }
                else
                {
                    async.SetAsCompleted(result, false);
                }
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginStartResumeDownload", false)]
        public IAsyncResult BeginStartResumeDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, Object state)
        {
            throw new NotImplementedException("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginStartResumeDownload");
        }
        public IAsyncResult BeginStartResumeDownload(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelUpdatePackage>(new AsyncResult<bool>(callback, state), "", package),
                ActionStartResumeDownload);
        }
        public bool EndStartResumeDownload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Subscriptions are changed under m_LockObject. TriggerStateProgressChange copies the
        /// delegate before invoking it, so a concurrent unsubscribe cannot lead to a call on null.
        /// </summary>
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelUpdateManager.StateProgressChanged
        {
            add
            {
                lock(m_LockObject)
                {
                    m_StateProgressChanged += value;
                }
            }
            remove
            {
                lock(m_LockObject)
                {
                    m_StateProgressChanged -= value;
                }
            }
        }
        #endregion
        #region IQuaneVelUpdateManager: Memebers
        /// <summary>
        /// The manager itself implements the catalogue, so this returns the same object.
        /// </summary>
        public IQuaneVelCatalogue UpdateCatalogue
        {
            get
            {
                return this;
            }
        }
        #endregion
        #region IQuaneVelUpdateManager2 Members
        /// <summary>
        /// Body of the cyclic refresh thread. It refreshes once right after start, then wakes every
        /// CLOCKTIMEOUT milliseconds to check the interval. A signal on m_UpdateThreadEvent forces
        /// an immediate refresh. Exceptions other than a thread abort are ignored so the loop keeps
        /// running.
        /// </summary>
        private void UpdateThread_Executor()
        {
            bool firstrun = true;
            clsPerformanceTime timing = new clsPerformanceTime();
            timing.SetStart();

            while(true)
            {
                try
                {
                    bool refreshflag = false;
                    if(firstrun)
                    {
                        firstrun = false;
                        refreshflag = true;
                    }
                    else if(!m_UpdateThreadEvent.WaitOne(CLOCKTIMEOUT))
                    {
                        // Example: with an interval of 600, a timeout wake-up triggers a refresh
                        // once more than 600 seconds have passed since the last refresh finished.
                        refreshflag = ((timing.TimeElapstMS) / 1000 > m_UpdateThreadInterval);
                    }
                    else
                    {
                        refreshflag = true;
                    }
                    if(refreshflag)
                    {
                        DoRefresh(null, null);
                        // The timer restarts after DoRefresh returns, so the interval counts from
                        // the end of a refresh, not its start.
                        timing.SetStart();
                    }
                }
                catch(ThreadAbortException)
                {
                    // StopUpdateThread aborts the thread, and this abort is the only way out of
                    // the loop.
                    break;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Starts the cyclic refresh thread unless one exists; a second start fails with an
        /// already-running exception. The async result completes with the exception or with null.
        /// </summary>
        private void ActionStartCyclicRefresh(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<int> parameter = (ActionParameterResult1<int>)state;
                AsyncResultNoResult async = (AsyncResultNoResult)parameter.AsyncResult;
                Exception exception = null;
                int timeout = parameter.Result1;
                try
                {
                    lock(m_LockObject)
                    {
                        if(m_UpdateThread == null)
                        {
                            // A negative interval becomes the default of 600 seconds. Zero is
                            // kept, and then every timeout wake-up, about once a second,
                            // refreshes.
                            if(timeout < 0)
                            {
                                timeout = 600;
                            }
                            m_UpdateThreadInterval = timeout;
                            // Auto-reset, so one signal causes one refresh and the event returns
                            // to unsignalled.
                            m_UpdateThreadEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                            m_UpdateThread = new Thread(UpdateThread_Executor);
                            m_UpdateThread.Start();
                        }
                        else
                        {
                            exception = new QuaneVelExceptionFunctionAlreadyRunning("CyclicRefresh already active");
                        }
                    }
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                if(exception != null)
                {
                    PWDebug.ShowException(exception);
                }
                async.SetAsCompleted(exception, false);
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        IAsyncResult IQuaneVelUpdateManager2.BeginStartCyclicRefresh(int interval, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<int>(new AsyncResultNoResult(callback, state), "", interval),
                ActionStartCyclicRefresh);
        }
        void IQuaneVelUpdateManager2.EndStartCyclicRefresh(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        /// <summary>
        /// Aborts a running thread, closes its event and clears both fields under m_LockObject, so
        /// a later start creates a fresh pair. When there is no thread it does nothing.
        /// </summary>
        private void StopUpdateThread()
        {
            lock(m_LockObject)
            {
                if(m_UpdateThread != null)
                {
                    if(m_UpdateThread.IsAlive)
                    {
                        m_UpdateThread.Abort();

                    }
                    // Closed even when the thread had already ended.
                    m_UpdateThreadEvent.Close();
                    m_UpdateThreadEvent = null;
                    m_UpdateThread = null;
                }
            }
        }

        /// <summary>
        /// Stops the cyclic refresh; when none is running, the call still completes without error.
        /// </summary>
        private void ActionStopCyclicRefresh(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameter parameter = (ActionParameter)state;
                AsyncResultNoResult async = (AsyncResultNoResult)parameter.AsyncResult;
                Exception exception = null;
                try
                {
                    StopUpdateThread();
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                if(exception != null)
                {
                    PWDebug.ShowException(exception);
                }
                async.SetAsCompleted(exception, false);
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        IAsyncResult IQuaneVelUpdateManager2.BeginStopCyclicRefresh(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResultNoResult(callback, state), ""),
                ActionStopCyclicRefresh);
        }
        void IQuaneVelUpdateManager2.EndStopCyclicRefresh(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }
        #endregion


        #region IQuaneVelCatalogue: Members
        /// <summary>
        /// The lock covers only the creation of the wrapper. AsReadOnly returns a live view of
        /// m_CatalogueItemList, so a later SetServer changes what the caller sees.
        /// </summary>
        ReadOnlyCollection<IQuaneVelCatalogueNode> IQuaneVelCatalogue.Collection
        {
            get
            {
                ReadOnlyCollection<IQuaneVelCatalogueNode> lst = null;
                lock(m_LockObject)
                {
                    lst = m_CatalogueItemList.AsReadOnly();
                }
                return lst;
            }

        }
        #endregion

        #region IQuaneVelNodePersistentData: Members
        IAsyncResult IQuaneVelNodePersistentData.BeginGetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        string IQuaneVelNodePersistentData.EndGetPersistentData(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventActionPersistentDataArgs> IQuaneVelNodePersistentData.GetPersistentDataEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }

        IAsyncResult IQuaneVelNodePersistentData.BeginSetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelNodePersistentData.EndSetPersistentData(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelNodePersistentData.SetPersistentDataEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        #region IQuaneVelDeviceInt: Members
        /// <summary>
        /// Shows the add window for the given catalogue node as a modal window. Once it returns,
        /// the async result completes with the user-cancel exception, or with the exception the
        /// window call threw.
        /// </summary>
        private void ActionCreateNode(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool> parameter = (ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool>)state;
                AsyncResult<IQuaneVelProjectNode> async = (AsyncResult<IQuaneVelProjectNode>)parameter.AsyncResult;
                Exception exception = null;
                bool autocreate = false;
                if(Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT))
                {
                    m_LockedAction = "Create node";
                    // The action lock is held only to record the name, so node creation does not
                    // block an install. An install in progress still makes this wait up to
                    // CLOCKTIMEOUT and then fail.
                    Monitor.Exit(m_ActionLockObject);
                    try
                    {
                        AsyncActionHelper.ShowModalWindow(m_SOLRIREL.UserInterface, parameter.Result2, QuaneVelEnumUserinterfaceType.TWB_xWindow_Add, "", null);
                        exception = new QuaneVelExceptionUserCancel();
                    }
                    catch(Exception ex)
                    {
                        exception = ex;
                    }

                }
                else
                {
                    exception = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                }
                if(exception != null)
                {
                    async.SetAsCompleted(exception, false);
                }
                else if(!autocreate)
                {
                    async.SetAsCompleted(null, false);
                }
                PWDebug.TraceOut();
            }
            catch(Exception ex1)
            {
                PWDebug.ShowException(ex1);
            }
        }
        IAsyncResult IQuaneVelDeviceInt.BeginCreateNode(IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, bool triggersetdeviceaddress, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool>(new AsyncResult<IQuaneVelProjectNode>(callback, state), "", parent, cataloguenode, triggersetdeviceaddress),
                ActionCreateNode);
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNode(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }
        /// <summary>
        /// Subscriptions lock on the instance itself, not on m_LockObject.
        /// </summary>
        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelDeviceInt.CreatedNodeEvent
        {
            add
            {
                lock(this)
                {
                    m_CreatedNodeEvent += value;
                }
            }
            remove
            {
                lock(this)
                {
                    m_CreatedNodeEvent -= value;
                }
            }
        }

        bool IQuaneVelDeviceInt.CatalogueUpdateRequired
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        IAsyncResult IQuaneVelDeviceInt.BeginCatalogueLoadFinished(AsyncCallback callback, object state, List<IQuaneVelCatalogueNode> catalogue)
        {
            throw new NotImplementedException();
        }

        void IQuaneVelDeviceInt.EndCatalogueLoadFinished(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCatalogueScanFinished(AsyncCallback callback, object state, bool success)
        {
            throw new NotImplementedException();
        }

        void IQuaneVelDeviceInt.EndCatalogueScanFinished(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateCatalogueNodeFromBlob(string data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelCatalogueNode IQuaneVelDeviceInt.EndCreateCatalogueNodeFromBlob(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateNodeFromBlob(IQuaneVelProjectNode parentnode, IQuaneVelPersistentDataItem data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNodeFromBlob(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateNodeFromClipboard(IQuaneVelProjectNode parentnode, IQuaneVelClipboardNode clipnode, bool rootnode, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNodeFromClipboard(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreatePersistentObjectFromPW4Data(IQuaneVelPersistentDataItem dataitem, string id, string parentid, string parentdtmid, string parentchannelname, ReadOnlyCollection<string> childrendtmids, string data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndCreatePersistentObjectFromPW4Data(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelDeviceInt.DeletedNodeEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginDeleteNode(IQuaneVelProjectNode node, bool deletepermanent, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndDeleteNode(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginDestroyProject(bool force, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndDestroyProject(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginExchangeProjectNode(IQuaneVelProjectNode prjnod, IQuaneVelCatalogueNode cataloguenod, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndExchangeProjectNode(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginGetCatalogueNodes(CancellationToken canceltoken, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        ReadOnlyCollection<IQuaneVelCatalogueNode> IQuaneVelDeviceInt.EndGetCatalogueNodes(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndInitialise(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        int IQuaneVelDeviceInt.Language
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginMoveNode(IQuaneVelProjectNode node, IQuaneVelProjectNode newparentnode, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndMoveNode(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> IQuaneVelDeviceInt.MovedNodeEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginRegisterType(Type type, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndRegisterType(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndSetLanguage(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginTerminate(AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        void IQuaneVelDeviceInt.EndTerminate(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IQuaneVelDevice Members

        IAsyncResult IQuaneVelDevice.BeginGetMenu(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        ReadOnlyCollection<QuaneVelMenuItem> IQuaneVelDevice.EndGetMenu(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDevice.BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        string IQuaneVelDevice.EndStartApplication(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        #endregion


        /// <summary>
        /// Keeps m_PersistentDataList in step with a catalogue item's data. Non-empty data replaces
        /// the entry for the item's DTM id; empty or null data removes it. Items sharing a DTM id
        /// therefore share one entry, and the last to change wins.
        /// </summary>
        private void CatalogueItem_ChangedEvent(object sender, QuaneVelEventBaseArgs e)
        {
            clsCatalogueItem item = sender as clsCatalogueItem;
            if(item != null)
            {
                lock(m_PersistentDataList)
                {
                    string data = item.GetPersistentData();
                    if(!string.IsNullOrEmpty(data))
                    {
                        m_PersistentDataList[item.DTMId] = data;
                    }
                    else
                    {
                        if(m_PersistentDataList.ContainsKey(item.DTMId))
                        {
                            m_PersistentDataList.Remove(item.DTMId);
                        }
                    }
                }
                // Set after any change notification from an item, even when the data is the same
                // as before, so Dispose then rewrites the file.
                m_CatalogueChanged = true;
            }
        }
    }
}
