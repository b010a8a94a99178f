/*
 * Fetches an update package's install file over HTTP into the local cache folder and tracks it in
 * the package's local install item, which holds the state (NotLoaded, Loading, PauseLoading,
 * Loaded), the local file name, its expected size and any error. On a fresh start,
 * StartResumeDownload probes the server with a HEAD request and creates an empty .tmp file;
 * StartDownload then sends an asynchronous GET whose callback, WebRequest_Download, appends the
 * body to that file, checks its hash and renames it. PauseDownload, DiscardDownload and Dispose
 * end a running transfer through StopDownload, which aborts the request so that the callback ends
 * with a cancel error. Changes to the install item and to the current request are made under one
 * lock object, and state changes are reported through the package's TriggerStateProgressChange.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;
using PWID.Exceptions;
using PWID.Enumerations;
using IxmeLix5;
using SOLRIREL.UpdateManager.Classes.General;
using hlp = SOLRIREL.UpdateManager.Serializer.Classes.General;
using ddi = SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using dff = SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;

namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>Downloads the install file of an update package into the local cache.</summary>
    internal class clsDownloader : clsBase
    {
        #region Member Variables Properties

        private ddi.clsDataItemDownloadItem m_DownloadItem = null;
        private clsUpdatePackage m_InfoItem = null;
        private ddi.clsDataItemLocalInstallItem m_LocalInstallItem = null;
        /// <summary>
        /// The one request in flight, or null; StartDownload replaces it, and StopDownload clears
        /// it, as does the callback when the field still refers to its own request.
        /// </summary>
        private HttpWebRequest m_WebRequest = null;
        /// <summary>
        /// While true, the callback waits in 20 ms steps before it starts reading the response
        /// body; StartDownload resets it to false.
        /// </summary>
        private bool m_Paused = false;
        private string m_LocalCachePath = null;
        /// <summary>
        /// Guards the install item and m_WebRequest between the caller's thread and the
        /// asynchronous download callback.
        /// </summary>
        private object m_LockObject = new object();
        /// <summary>
        /// Address of the current download, kept for log and debug lines; StartDownload sets it
        /// outside the lock.
        /// </summary>
        private string m_Address = "";
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Takes the download item, the local install item and the cache folder from the package
        /// once; the package's UpdateManager must be a clsPWUpdateManager or the cast throws.
        /// </summary>
        public clsDownloader(clsUpdatePackage infoitem)
        {
            m_InfoItem = infoitem;
            m_DownloadItem = infoitem.DownloadItem;
            m_LocalInstallItem = infoitem.LocalInstallItem;
            m_LocalCachePath = ((clsPWUpdateManager)m_InfoItem.UpdateManager).LocalCachePath;
        }
        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                // On dispose a running download is paused rather than discarded, so the partial
                // file and the PauseLoading state stay in place for a later resume.
                this.PauseDownload();

            }
            return (base.Dispose(disposing));
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Aborts any transfer, deletes the local file and resets the install item to NotLoaded
        /// with no install data and no local file, so the next StartResumeDownload begins a fresh
        /// download; the notification is raised after the lock is released.
        /// </summary>
        public void DiscardDownload()
        {
            lock (m_LockObject)
            {
                //Delete local file
                string fn = Path.Combine(m_LocalCachePath, m_LocalInstallItem.LocalFile);
                // Ends the transfer before the file is deleted; the callback's cancel handling
                // needs the same lock, so it runs after the state is NotLoaded and leaves it
                // there.
                this.StopDownload();

                if (File.Exists(fn))
                    File.Delete(fn);

                m_LocalInstallItem.Caption = m_DownloadItem.Caption;

                m_LocalInstallItem.DeleteItems(typeof(ddi.clsDataItemInstall), null);
                m_LocalInstallItem.SetLocalFile("", 0);
                m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.NotLoaded, true);
                m_LocalInstallItem.SaveChanges();
            }
            m_InfoItem.TriggerStateProgressChange();
        }

        /// <summary>
        /// Acts only on a Loading download: the request is aborted and the item set to
        /// PauseLoading, which keeps the partial file for a resume. Any other state is left
        /// untouched and raises no notification.
        /// </summary>
        public void PauseDownload()
        {
            bool changed = false;
            lock (m_LockObject)
            {
                if (m_LocalInstallItem.State == QuaneVelEnumUpdateInfoDownloadState.Loading)
                {
                    this.StopDownload();
                    m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.PauseLoading, true);
                    m_LocalInstallItem.SaveChanges();
                    changed = true;
                }
            }
            if (changed)
                m_InfoItem.TriggerStateProgressChange();
        }

        /// <summary>
        /// Starts a fresh download or resumes a paused one, and does nothing when the item is
        /// already Loaded or Loading. The whole run holds the lock, including the blocking HEAD
        /// request, so pause and discard calls wait until it finishes.
        /// </summary>
        public void StartResumeDownload()
        {
            lock (m_LockObject)
            {
                if (m_LocalInstallItem.State != QuaneVelEnumUpdateInfoDownloadState.Loaded &&
                    m_LocalInstallItem.State != QuaneVelEnumUpdateInfoDownloadState.Loading)
                {
                    // A fresh start is needed when nothing was loaded, or when an earlier error
                    // left no local file to resume; otherwise the existing partial file is reused.
                    bool reload = false;
                    if (m_LocalInstallItem.State == QuaneVelEnumUpdateInfoDownloadState.NotLoaded)
                        reload = true;
                    else if (m_LocalInstallItem.IsErrorPending && m_LocalInstallItem.LocalFile == "")
                        reload = true;
                    if (reload)
                    {
                        // No download availiable: Reload install item
                        ddi.clsDataItemInstall currentinstallitem = m_DownloadItem.InstallItem.GetItem<ddi.clsDataItemInstall>(true);

                        // Create new local file
                        m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.Loading, true);
                        // Replaces any earlier install data with the current one from the download
                        // item, so the address, hash and authentication used below and by
                        // StartDownload come from it.
                        m_LocalInstallItem.DeleteItems(typeof(ddi.clsDataItemInstall), null);
                        m_LocalInstallItem.AddItem(currentinstallitem);

                        try
                        {

                            string authentication = null;
                            ddi.clsDataItemFile file = currentinstallitem.File;

                            // With bearer authentication, $(FILECHECKSUM) in the token template is
                            // replaced by the file's expected hash before it is sent;
                            // StartDownload builds the same header for the GET.
                            if (file.AuthenticationEnum == ddi.enumPackageDownloadAuthentication.bearer &&
                                !string.IsNullOrEmpty(file.Bearer))
                                authentication = "Bearer " + file.Bearer.Replace("$(FILECHECKSUM)", file.FileHash);

                            Dictionary<string, object> requesthead = new Dictionary<string, object>();
                            requesthead["User-Agent"] = "QuaneVel Updateservice";

                            // The HEAD request only probes the address and reads Content-Length;
                            // no body is fetched here.
                            hlp.clsHttpRequestResult requestresult = hlp.clsHttpHelper.Request(
                                    new Uri(currentinstallitem.File.Address),
                                    "HEAD",
                                    null,
                                    null,
                                    null,
                                    requesthead,
                                    authentication);
                            if (requestresult.Exception == null)
                            {

                                // Full download
                                string localfilename = m_LocalInstallItem.Id + ".tmp";

                                uint contentlength;

                                // A missing or unparsable Content-Length leaves the size at 0,
                                // which turns off progress reporting in the callback.
                                uint.TryParse(requestresult.HeaderCol.Get("Content-Length"), out contentlength);

                                // Records the .tmp name and expected size before the file exists;
                                // if creation fails, the name and size are cleared again below.
                                m_LocalInstallItem.SetLocalFile(localfilename, contentlength);

                                try
                                {
                                    localfilename = Path.Combine(m_LocalCachePath, localfilename);

                                    // FileCreate!
                                    using (File.Create(localfilename))
                                    { }
                                    clsFile.AllowAllAccess(localfilename);
                                }
                                catch (Exception ex)
                                {
                                    m_LocalInstallItem.Error = "Error creating local download file: " + ex.Message;
                                    // Clears the name so the item does not point at a file that
                                    // was never created.
                                    m_LocalInstallItem.SetLocalFile("", 0);

                                }

                            }
                            else
                            {
                                m_LocalInstallItem.SetLocalFile("", 0);
                                m_LocalInstallItem.Error = requestresult.Exception.Message;
                            }


                        }
                        catch (Exception ex)
                        {
                            m_LocalInstallItem.SetLocalFile("", 0);
                            m_LocalInstallItem.Error = ex.Message;
                        }

                    }
                    // A pending error blocks the GET: the item becomes NotLoaded if there is no
                    // local file to resume, or PauseLoading if a partial file remains, which also
                    // covers a paused item that still carries an error.
                    if (!m_LocalInstallItem.IsErrorPending)
                    {
                        m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.Loading, true);
                        // StartDownload takes the same lock again; a C# lock is re-entrant on the
                        // same thread, so this does not block.
                        this.StartDownload();
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(m_LocalInstallItem.LocalFile))
                            m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.NotLoaded, false);
                        else
                            m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.PauseLoading, false);
                    }

                    // Saved and reported while still holding the lock, unlike in PauseDownload and
                    // DiscardDownload.
                    m_LocalInstallItem.SaveChanges();
                    m_InfoItem.TriggerStateProgressChange();
                }
            }
        }

        /// <summary>
        /// Sends the GET for the file recorded in the local install item and returns at once;
        /// WebRequest_Download handles the body. An exception while building or sending the request
        /// is logged and stored as the item's error, and the state is left as the caller set it.
        /// </summary>
        private void StartDownload()
        {
            ddi.clsDataItemInstall install = m_LocalInstallItem.GetItem<ddi.clsDataItemInstall>(true);
            ddi.clsDataItemFile fileitem = install.File;

            m_Address = fileitem.Address;
            try
            {
                // Aborts any earlier request first, so it is not left running beside the new one.
                this.StopDownload();
                lock (m_LockObject)
                {
                    // Clears a pause flag left set by a caller; otherwise the callback would wait
                    // before reading.
                    m_Paused = false;

                    m_WebRequest = (HttpWebRequest)WebRequest.Create(new Uri(m_Address));
                    m_WebRequest.Method = "GET";

                    m_WebRequest.UserAgent = "QuaneVel Updateservice";

                    if (fileitem.AuthenticationEnum == ddi.enumPackageDownloadAuthentication.bearer &&
                        !string.IsNullOrEmpty(fileitem.Bearer))

                        m_WebRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + fileitem.Bearer.Replace("$(FILECHECKSUM)", fileitem.FileHash);

                    PWDebug.ShowData(0, "HTTP Request: " + m_Address + " METHOD: " + m_WebRequest.Method);
                    hlp.clsHttpHelper.WriteLog("## START     : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz")
                           + "\n## URL       : " + m_Address + " Method: GET (FILEDOWNLOAD)");
                    // A positive DonwloadSize asks the server only for the bytes from that offset
                    // to the end, e.g. 300,000 gives Range: bytes=300000-; the callback appends
                    // them because it writes at the end of the file.
                    if (m_LocalInstallItem.DonwloadSize > 0)
                        m_WebRequest.AddRange(m_LocalInstallItem.DonwloadSize);

                    // The request itself is passed as state, so the callback ends exactly this
                    // request even after m_WebRequest has been replaced.
                    m_WebRequest.BeginGetResponse(new AsyncCallback(this.WebRequest_Download), m_WebRequest);

                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(0, "HTTP Response: " + m_Address + " EXCEPTION: " + ex.Message);
                hlp.clsHttpHelper.WriteLog("## RESPONSE  :"
                            + "\n## Exception: " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));
                m_LocalInstallItem.Error = ex.Message;
            }
        }

        /// <summary>
        /// Aborts the current request, if any, and always clears the field; an exception from Abort
        /// is only logged. Abort makes the pending callback end with a WebException of status
        /// RequestCanceled.
        /// </summary>
        private void StopDownload()
        {
            lock (m_LockObject)
            {
                if (m_WebRequest != null)
                {
                    PWDebug.ShowData(0, "HTTP Abort: " + m_Address);
                    try
                    {
                        hlp.clsHttpHelper.WriteLog("## ABORT REQUEST " + m_Address);
                        m_WebRequest.Abort();
                    }
                    catch (Exception ex)
                    {
                        hlp.clsHttpHelper.WriteLog("## ABORT  :"
                         + "\n## Exception: " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));

                        PWDebug.ShowData(0, "HTTP Abort: " + m_Address + " EXCEPTION: " + ex.Message);
                        PWDebug.ShowError(null, ex.Message);
                    }

                }
                m_WebRequest = null;
            }
        }
        #endregion

        #region Properties
        /// <summary>GetSet PropertySummaryTranslation: GetSet-Property Paused</summary>
        public bool Paused
        {
            get { return (m_Paused); }
            // Setting it to true holds the callback back only before it starts reading; once the
            // read loop runs, the flag is not checked again.
            set { m_Paused = value; }
        }

        #endregion

        #region Events and Eventhandling
        #endregion

        #region Threading about Members/Properties/Methods
        /// <summary>
        /// Runs when the GET completes asynchronously. It appends the response body to the .tmp
        /// file, then, if the file's hash matches the expected one, renames it to its final name
        /// and marks it Loaded. Errors become item state under the lock, and the shared request
        /// field is cleared at the end.
        /// </summary>
        private void WebRequest_Download(IAsyncResult ar)
        {
            WebRequest webrequest = ((WebRequest)ar.AsyncState);

            PWDebug.ShowData(0, "HTTP Response: " + m_Address);

            // Names the current stage, so the exception log shows where the transfer failed.
            string action = "";

            try
            {
                // The expected size comes from the HEAD request; receivedsize counts only the
                // bytes of this response.
                long totallength = this.m_LocalInstallItem.LocalFileSize;
                long receivedsize = 0;
                int lastprogress = 0;
                string localfn = Path.Combine(m_LocalCachePath, m_LocalInstallItem.LocalFile);

                action = "EndGetResponse";
                using (HttpWebResponse response = (HttpWebResponse)webrequest.EndGetResponse(ar))
                {
                    var buffer = new byte[20000];

                    using (FileStream fs = System.IO.File.OpenWrite(localfn))
                    {
                        // OpenWrite keeps the existing content; seeking to the end makes a resumed
                        // response append after the bytes already on disk.
                        fs.Seek(0, SeekOrigin.End);

                        action = "GetResponseStream";

                        using (Stream st = response.GetResponseStream())
                        {
                            // This loop is the only place where the Paused flag is read.
                            while (m_Paused)
                            {
                                Thread.Sleep(20);
                            }
                            action = "Read";

                            int count = 0;
                            do
                            {
                                // Read outside the lock, so StopDownload's abort also ends a
                                // read that waits on a slow or stalled server.
                                count = st.Read(buffer, 0, buffer.Length);

                                if (count > 0)
                                {
                                    fs.Write(buffer, 0, count);
                                    receivedsize += count;

                                    hlp.clsHttpHelper.WriteLog("## RESPONSE FILEREAD " + m_Address
                                    + " SIZE: " + count.ToString() + " RECEIVED: " + receivedsize.ToString() + " TOTAL: " + totallength.ToString());

                                    if (totallength > 0)
                                    {
                                        // Progress in whole percent: 250,000 of 1,000,000 bytes
                                        // gives 25. A notification is raised only when this number
                                        // changes, so reads that stay within one percent step
                                        // trigger none.
                                        int progress = (int)(((float)receivedsize / totallength) * 100);
                                        if (progress != lastprogress)
                                        {
                                            lastprogress = progress;
                                            m_InfoItem.TriggerStateProgressChange();
                                        }
                                    }
                                    // Gives up the rest of the time slice after each chunk.
                                    Thread.Sleep(0);
                                }

                            } while (count > 0);
                        }
                        fs.Flush();
                        fs.Close();
                    }

                }

                lock (m_LockObject)
                {
                    // Copy new download file to cache folder 
                    string newfn = Path.Combine(m_LocalCachePath, m_LocalInstallItem.Id + Path.GetExtension(m_LocalInstallItem.GetItem<ddi.clsDataItemInstall>(true).File.Address));

                    // The final name is the item Id plus the extension of the file address; an
                    // older file of that name is removed so the move below does not fail on it.
                    if (File.Exists(newfn))
                        File.Delete(newfn);

                    // The expected hash comes from the download item's install data, while the
                    // local file name and the address come from the local install item.
                    if (clsFile.GetFileHash(localfn) == this.m_DownloadItem.InstallItem.Install.File.FileHash)
                    {
                        File.Move(localfn, newfn);
                        // The expected size is kept; only the name changes to the final one.
                        m_LocalInstallItem.SetLocalFile(System.IO.Path.GetFileName(newfn), m_LocalInstallItem.LocalFileSize);
                        m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.Loaded, true);
                    }
                    else
                    {
                        // A mismatch deletes the whole download, so the next start downloads it
                        // again from scratch.
                        File.Delete(localfn);
                        m_LocalInstallItem.SetLocalFile("", 0);
                        m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.NotLoaded, true);
                        m_LocalInstallItem.Error = "Filehash invalid";
                    }

                    m_LocalInstallItem.SaveChanges();
                }
                // Reported after the lock is released.
                m_InfoItem.TriggerStateProgressChange();
                hlp.clsHttpHelper.WriteLog("## END       : " + m_Address + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));
            }
            catch (WebException ex)
            {
                // Closes any error response the server returned, so its connection is released.
                if (ex.Response != null)
                    ex.Response.Close();
                PWDebug.ShowData(0, "HTTP Response: " + m_Address + " EXCEPTION: " + ex.Message);

                hlp.clsHttpHelper.WriteLog("## RESPONSE  FILEREAD: " + m_Address
                + "\n## Exception: (" + action + ") " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));

                lock (m_LockObject)
                {
                    // RequestCanceled comes from Abort in StopDownload, so the partial file is
                    // kept and a running download becomes paused (a discard has already reset the
                    // item to NotLoaded); any other web error resets to NotLoaded.
                    if (ex.Status == WebExceptionStatus.RequestCanceled)
                    {
                        if (m_LocalInstallItem.State == QuaneVelEnumUpdateInfoDownloadState.Loading)
                            m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.PauseLoading, true);
                    }
                    else
                    {
                        // Other web errors keep the local file name and any partial file on disk
                        // while the state returns to NotLoaded; the next start then recreates the
                        // .tmp file, and File.Create truncates what was left.
                        m_LocalInstallItem.Error = ex.Message;
                        m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.NotLoaded, true);
                    }
                    m_LocalInstallItem.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                PWDebug.ShowData(0, "HTTP Response: " + m_Address + " EXCEPTION: " + ex.Message);

                hlp.clsHttpHelper.WriteLog("## RESPONSE  FILELOAD: " + m_Address
             + "\n## Exception: (" + action + ") " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));

                lock (m_LockObject)
                {
                    // Any other failure, such as a file or hashing error, is handled like a web
                    // error that is not a cancel.
                    m_LocalInstallItem.Error = ex.Message;
                    m_LocalInstallItem.SetState(QuaneVelEnumUpdateInfoDownloadState.NotLoaded, true);
                    m_LocalInstallItem.SaveChanges();
                }
            }
            lock (m_LockObject)
            {
                // Clears the field only if it still holds this callback's request, so a newer
                // request set by StartDownload in the meantime stays in place.
                if (webrequest == m_WebRequest)
                    m_WebRequest = null;
            }
        }
        #endregion
    }
}
