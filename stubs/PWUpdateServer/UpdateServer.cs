// Stand-in for the maker's update server, which can't be had. It makes, from the subfolders of a
// folder, the files that the update manager (SOLRIREL.UpdateManager) reads from an update server,
// with the update manager's own serializer (019), and serves them over HTTP on a loopback port:
//   dictionary/quanevel.pwupd   the server description (one SERVER: its download file and certificate)
//   download.pwupd              the download list: one DOWNLOADITEM a package
//   packages/<name>.pwupd       a package's install description (version, component, install file)
//   packages/<name>.zip         the package: the files of the subfolder <name>
// Every description is signed with the stand-in's key (standin.pfx, made for it); its certificate
// is the one the kernel embeds. A package folder may hold version.txt (its version, else 1.0.0)
// and catalogue.xml (DTM elements with their CATALOGUENODEs: the package is then a DTM, whose
// catalogue nodes the update manager offers); neither goes into the package. HEAD requests and
// ranges ("bytes=N-") are answered, so downloads can be paused and resumed.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using IxmeLix5;
using PWID.Enumerations;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace PWUpdateServer
{
    /// <summary>
    /// Start writes every served file into the output folder before it opens the listener: each
    /// subfolder becomes a fresh zip, an install description dated by the newest write time of the
    /// packed files, and one item of the download list, after which the download list and the
    /// server description are signed with m_SigningKey. A background thread takes requests from
    /// m_Listener and hands each to a thread-pool worker. The worker maps the URL path into the
    /// output folder, answering 404 outside it or for an absent file, starts at the range offset,
    /// and sleeps ChunkDelay before each 64 KiB write. Dispose closes the listener, which ends that
    /// loop.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        public const string CCATALOGUEPATH = "dictionary/quanevel.pwupd";
        private const string CVERSIONFILE = "version.txt";
        private const string CDTMFILE = "catalogue.xml";

        private readonly string m_PackageFolder;
        private readonly string m_OutputFolder;
        private readonly string m_Prefix;
        private readonly X509Certificate2 m_Certificate;
        private readonly RSA m_SigningKey;
        private HttpListener m_Listener;
        private Thread m_Thread;

        /// <summary>
        /// certificate: the one named in the server description (default: the stand-in's);
        /// signingkey: the key the descriptions are signed with (default: the certificate's).
        /// </summary>
        public UpdateServer(string packagefolder, string outputfolder, int port, X509Certificate2 certificate = null, RSA signingkey = null)
        {
            m_PackageFolder = packagefolder;
            m_OutputFolder = outputfolder;
            m_Prefix = "http://127.0.0.1:" + port + "/";
            m_Certificate = certificate ?? LoadStandInCertificate();
            m_SigningKey = signingkey ?? m_Certificate.GetRSAPrivateKey();
        }

        /// <summary>
        /// Milliseconds the server waits before each 64 KiB it sends (a slow line).
        /// </summary>
        public int ChunkDelay { get; set; }

        public string CatalogueAddress { get { return m_Prefix + CCATALOGUEPATH; } }

        public static X509Certificate2 LoadStandInCertificate()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PWUpdateServer.standin.pfx"))
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return new X509Certificate2(ms.ToArray(), "", X509KeyStorageFlags.Exportable);
            }
        }

        /// <summary>
        /// Makes the files from the package folder and starts serving them.
        /// </summary>
        public void Start()
        {
            MakeFiles();
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(m_Prefix);
            m_Listener.Start();
            m_Thread = new Thread(Listen) { IsBackground = true, Name = "PWUpdateServer" };
            m_Thread.Start();
        }

        public void Dispose()
        {
            if (m_Listener != null)
            {
                m_Listener.Close();
                m_Listener = null;
            }
        }

        private void MakeFiles()
        {
            string packages = Path.Combine(m_OutputFolder, "packages");
            Directory.CreateDirectory(packages);
            Directory.CreateDirectory(Path.Combine(m_OutputFolder, "dictionary"));

            clsDataFileDownloadItem downloadfile = new clsDataFileDownloadItem();
            foreach (string folder in Directory.GetDirectories(m_PackageFolder).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(folder);
                string zip = Path.Combine(packages, name + ".zip");
                DateTime changed = DateTime.MinValue;
                if (File.Exists(zip))
                {
                    File.Delete(zip);
                }
                using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                {
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        string entry = file.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
                        if (entry == CVERSIONFILE || entry == CDTMFILE)
                        {
                            continue;
                        }
                        archive.CreateEntryFromFile(file, entry);
                        DateTime time = File.GetLastWriteTimeUtc(file);
                        changed = time > changed ? time : changed;
                    }
                }

                clsDataFileInstallItem installfile = new clsDataFileInstallItem();
                clsDataItemInstallItem installitem = installfile.InstallItem;
                installitem.Id = name;
                installitem.Caption = name;
                installitem.Vendor = "Update server stand-in";
                string versionfile = Path.Combine(folder, CVERSIONFILE);
                installitem.Version.Version = File.Exists(versionfile) ? File.ReadAllLines(versionfile).FirstOrDefault() ?? "" : "1.0.0";
                installitem.Version.DateString = changed.ToString("yyyy-MM-dd");
                clsDataItemComponent component = installitem.Component;
                component.Id = name;
                component.Type = QuaneVelEnumUpdateInfoType.ID_OTHER;
                string dtmfile = Path.Combine(folder, CDTMFILE);
                if (File.Exists(dtmfile))
                {
                    component.Type = QuaneVelEnumUpdateInfoType.QUANEVELDEVICETYPENODE;
                    XmlDocument dtms = new XmlDocument();
                    dtms.Load(dtmfile);
                    foreach (XmlNode node in dtms.DocumentElement.ChildNodes)
                    {
                        component.LoadData(node, null);
                    }
                }
                installitem.Install.FileType = enumInstallFileType.ZIP;
                installitem.Install.File.Address = m_Prefix + "packages/" + name + ".zip";
                installitem.Install.File.FileHash = clsFile.GetFileHash(zip);
                installitem.GetItem<clsDataItemDescription>(true).GetItem<clsDataItemText>(true).Text = "Package " + name + " of the update server stand-in.";
                Save(installfile, Path.Combine(packages, name + clsDataFileBase.CFILEEXTENSION));

                clsDataItemDownloadItem download = new clsDataItemDownloadItem();
                download.Id = name;
                download.Caption = name;
                download.Vendor = installitem.Vendor;
                download.LastUpdateString = changed.ToString("o");
                download.GetItem<clsDataItemFile>(true).Address = m_Prefix + "packages/" + name + clsDataFileBase.CFILEEXTENSION;
                downloadfile.AddItem(download);
            }
            Save(downloadfile, Path.Combine(m_OutputFolder, "download" + clsDataFileBase.CFILEEXTENSION));

            clsDataFileServer serverfile = new clsDataFileServer();
            clsDataItemServer server = new clsDataItemServer();
            server.Id = "UPDATESERVERSTANDIN";
            server.Caption = "Update server stand-in";
            server.Vendor = "Update server stand-in";
            server.Certificate = "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(m_Certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----";
            server.GetItem<clsDataItemFile>(true).Address = m_Prefix + "download" + clsDataFileBase.CFILEEXTENSION;
            serverfile.AddItem(server);
            Save(serverfile, Path.Combine(m_OutputFolder, CCATALOGUEPATH.Replace('/', Path.DirectorySeparatorChar)));
        }

        private void Save(clsDataFileBase file, string filename)
        {
            file.SaveDataToFile(filename, false, m_SigningKey);
        }

        private void Listen()
        {
            HttpListener listener = m_Listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(Serve, context);
            }
        }

        private void Serve(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            HttpListenerResponse response = context.Response;
            try
            {
                string file = Path.GetFullPath(Path.Combine(m_OutputFolder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                if (!file.StartsWith(Path.GetFullPath(m_OutputFolder), StringComparison.Ordinal) || !File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }
                using (FileStream stream = File.OpenRead(file))
                {
                    long from = 0;
                    string range = context.Request.Headers["Range"];
                    if (!string.IsNullOrEmpty(range) && range.StartsWith("bytes=") && long.TryParse(range.Substring(6).TrimEnd('-'), out from) && from < stream.Length)
                    {
                        response.StatusCode = 206;
                        response.AddHeader("Content-Range", "bytes " + from + "-" + (stream.Length - 1) + "/" + stream.Length);
                    }
                    else
                    {
                        from = 0;
                    }
                    response.ContentLength64 = stream.Length - from;
                    if (context.Request.HttpMethod == "HEAD")
                    {
                        return;
                    }
                    stream.Position = from;
                    byte[] buffer = new byte[65536];
                    int count;
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (ChunkDelay > 0)
                        {
                            Thread.Sleep(ChunkDelay);
                        }
                        response.OutputStream.Write(buffer, 0, count);
                        response.OutputStream.Flush();
                    }
                }
            }
            catch
            {
                // the client went away (a paused download)
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch
                {
                }
            }
        }
    }
}
