/*
 * Loads and saves the update manager's XML data files, and walks a tree of items to fetch nested
 * files from servers. A file read from disk or downloaded over HTTP is parsed into an XmlDocument,
 * optionally checked against the type's XSD, deserialized with XmlSerializer, and then handed its
 * child nodes through LoadData. When a certificate is supplied, it is used afterwards to verify
 * the document's XML signature. FactoryLoadSubStructureFromServer calls FactoryLoadFromServer for
 * each child item, attaches the loaded items under that child and collects per-item errors. Saving
 * runs the other way: serialize, pass the root to SaveData, set the namespace, write the file,
 * then sign it.
 */
using PWID.Classes;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using SOLRIREL.UpdateManager.Serializer.Classes.General;
using SOLRIREL.UpdateManager.Serializer.Classes.Exceptions;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    /// <summary>
    /// Subclasses supply their supported child element types through the constructor and override
    /// DefaultNamespace and XsdFile; this base holds the file name and version that every file kind
    /// shares.
    /// </summary>
    public abstract class clsDataFileBase : clsDataItemBase
    {
        public const string CFILEEXTENSION = ".pwupd";
        /// <summary>
        /// The constructor writes this into every new instance, and FactoryLoadFromServer compares
        /// the downloaded file's version attribute against it.
        /// </summary>
        public const string CFILEVERSION = "1";
        internal const string CELEMENT_NAME = "PWUPDATEMANAGER";

        /// <summary>
        /// static function to create new objects from defined clsDataFileBase inherited classes
        /// </summary>
        /// <typeparam name="T">Type to create an object from</typeparam>
        /// <param name="xmldoc">Xml document defining the file</param>
        /// <param name="validatexml">Flag to enable xml validation</param>
        public static T FactoryLoadFromFile<T>(XmlDocument xmldoc, bool validatexml = true) where T : clsDataFileBase
        {
            T dataFile = default(T);
            // This extra instance exists only to read the virtual DefaultNamespace, which needs an
            // object; T must therefore have a public parameterless constructor, as the shown
            // subclasses do.
            T genobject = (T)Activator.CreateInstance(typeof(T));
            // Only the root element's markup is validated and deserialized, so the XML declaration
            // and any nodes outside the root are not part of this string.
            string xmlstring = xmldoc.DocumentElement.OuterXml;

            if (validatexml)
            {
                // XSD validation
                List<string> errors = clsXsdValidate.FactoryValidateXml<T>(xmlstring, false);
                // Every message is logged before the throw, and the exception carries the full
                // list along with the count and the first message.
                if (errors.Count > 0)
                {
                    foreach (string message in errors)
                    {
                        PWDebug.ShowData(enumDebugType.DETAIL, message);
                    }
                    throw new clsXSDValidationException("XSD Validation failed (" + errors.Count + " Errors, First error: " + errors[0], errors);
                }
            }
            string defaultNamespace = genobject.DefaultNamespace;
            // XML Deserialisation
            using (StringReader stringreader = new StringReader(xmlstring))
            {
                // The serializer expects the root in this namespace, so a root element in any
                // other namespace makes Deserialize throw.
                XmlSerializer xmlser = new XmlSerializer(typeof(T), defaultNamespace);
                dataFile = xmlser.Deserialize(stringreader) as T;
            }

            // Deserialisation of known types
            string rootElementName = typeof(T).Name;
            // The element name comes from XmlRoot, with the class name as fallback; the shown file
            // classes set it to PWUPDATEMANAGER, so that is the node searched for below.
            foreach (object attribute in typeof(T).GetCustomAttributes(typeof(XmlRootAttribute), true))
            {
                XmlRootAttribute xmlroot = attribute as XmlRootAttribute;
                if (xmlroot != null)
                {
                    rootElementName = xmlroot.ElementName;
                    break;
                }
            }
            // Only top-level nodes are searched, and the first whose Name equals the root name
            // exactly has all its child nodes passed to LoadData; when the document preserves
            // whitespace, those include whitespace nodes too.
            foreach (XmlNode element in xmldoc.ChildNodes)
            {
                if (element.Name == rootElementName)
                {
                    foreach (XmlNode child in element.ChildNodes)
                    {
                        dataFile.LoadData(child, defaultNamespace);
                    }
                    break;
                }
            }
            return dataFile;
        }

        /// <summary>
        /// Loads a data file from disk. The file itself is XSD-checked first, so the in-memory load
        /// below passes false to avoid validating twice; unlike FactoryLoadFromServer, the
        /// FileVersion attribute is not compared here.
        /// </summary>
        public static T FactoryLoadFromFile<T>(string filename, clsCertificate certificate = null, bool validatexml = true) where T : clsDataFileBase
        {
            T dataFile = default(T);
            PWDebug.ShowData(enumDebugType.DETAIL, "BEGIN READ FILE <" + filename + ">");
            if (validatexml)
            {
                // XSD validation
                List<string> errors = clsXsdValidate.FactoryValidateXmlFile<T>(filename);
                if (errors.Count > 0)
                {
                    foreach (string message in errors)
                    {
                        PWDebug.ShowData(enumDebugType.DETAIL, message);
                    }
                    throw new clsXSDValidationException("XSD Validation failed (" + errors.Count + " Errors, First error: " + errors[0], errors);
                }
            }
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, external DTDs and entities that the file references are not
                // fetched while loading.
                xmldoc.XmlResolver = null;
                // Whitespace is kept exactly as in the file, so the document handed to VerifyXml
                // below keeps its original text layout.
                xmldoc.PreserveWhitespace = true;
                xmldoc.Load(filename);
                dataFile = FactoryLoadFromFile<T>(xmldoc, false);
                // Set after deserialization because Filename is XmlIgnore and never comes from the
                // XML; it keeps the path exactly as passed in.
                dataFile.Filename = filename;

                // Verification runs only after the object is built, and a failure throws before
                // the return, so a caller that gives a certificate never receives an unverified
                // file.
                if (certificate != null)
                {
                    Exception verifyexception = new clsXmlSign(certificate.RSAPublicKey, certificate.RSAPrivateKey).VerifyXml(xmldoc);
                    if (verifyexception != null)
                    {
                        throw verifyexception;
                    }
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(ex);
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, so every BEGIN line gets a matching DONE line in
                // the debug output.
                PWDebug.ShowData(enumDebugType.DETAIL, "DONE READ FILE <" + filename + ">");
            }
            return dataFile;
        }

        /// <summary>
        /// static function to load file from server
        /// </summary>
        public static T FactoryLoadFromServer<T>(string address, clsCertificate certificate = null, bool validatexml = true) where T : clsDataFileBase
        {
            T dataFile = default(T);
            // Holds the failure, if any, so the END log line in finally can report it; it stays
            // null on success.
            Exception execption = null;
            PWDebug.ShowData(enumDebugType.DETAIL, "BEGIN LOAD SERVERDESC <" + address + ">");
            clsLog.DoLog("START Read serverdesc (" + address + ")", null);
            try
            {
                Dictionary<string, object> headers = new Dictionary<string, object>();
                // Every request carries this User-Agent header; the response body is used below as
                // the XML text.
                headers["User-Agent"] = "QuaneVel Updateservice";
                clsHttpRequestResult result = clsHttpHelper.Request(new Uri(address), "GET", null, null, null, headers, null);
                // Transport errors come back inside the result rather than as a thrown exception,
                // so they are rethrown here to reach the common catch.
                if (result.Exception != null)
                {
                    throw result.Exception;
                }
                // When a local log folder is configured, the raw response is also saved there
                // before it is parsed.
                if (!string.IsNullOrEmpty(Statics.LocalFileLogPath))
                {
                    // Any failure while writing this copy is swallowed, so logging cannot stop the
                    // load.
                    try
                    {
                        string path = address.Replace("/", "_");
                        string invalidchars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                        Regex withoutinvalidchars = new Regex(string.Format("[{0}]", Regex.Escape(invalidchars)));
                        path = withoutinvalidchars.Replace(path, "_");

                        File.WriteAllText(Path.Combine(Statics.LocalFileLogPath, path), result.Response);
                    }
                    catch { }
                }

                XmlDocument xmldoc = null;
                try
                {
                    xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.PreserveWhitespace = true;

                    xmldoc.LoadXml(result.Response);
                }
                catch (Exception ex)
                {
                    // Parse errors are wrapped so the message shows they came from reading the
                    // downloaded text.
                    throw new QuaneVelException("XML loader error: " + ex.Message, ex);
                }
                // Unlike the disk path, the downloaded text has not been validated yet, so the
                // caller's validatexml flag is passed through.
                dataFile = FactoryLoadFromFile<T>(xmldoc, validatexml);
                dataFile.Filename = Path.GetFileName(address);
                // The constructor presets FileVersion to "1", so a downloaded file without the
                // attribute still passes; only an explicit different value such as "2" is
                // rejected.
                if (dataFile.FileVersion != CFILEVERSION)
                {
                    throw new Exception("File <" + address + "> could not be loaded. Error: Invalid FileVersion (Expected: " + CFILEVERSION + " Found: " + dataFile.FileVersion + ")");
                }
                if (certificate != null)
                {
                    Exception verifyexception = new clsXmlSign(certificate.RSAPublicKey, certificate.RSAPrivateKey).VerifyXml(xmldoc);
                    if (verifyexception != null)
                    {
                        throw verifyexception;
                    }
                }

            }
            catch (Exception ex)
            {
                execption = ex;
                PWDebug.ShowData(ex);
                throw ex;
            }
            finally
            {
                PWDebug.ShowData(enumDebugType.DETAIL, "DONE LOAD SERVERDESC <" + address + ">");
                // The END line is logged with the captured exception, or with null after a
                // successful load.
                clsLog.DoLog("END Read serverdesc ", execption);
            }
            return dataFile;
        }

        /// <summary>
        /// For each child of type DataItem under file, downloads the file that the child's
        /// clsDataItemFile entry points to and adds the downloaded items under that child. Load
        /// failures are collected as error entries instead of being thrown, so the returned list is
        /// empty when every child loaded.
        /// </summary>
        public static List<QuaneVelUpdateManagerError> FactoryLoadSubStructureFromServer<DataItem, DataFile>(clsDataItemBase file, IQuaneVelWindow1 wnd = null, float progress = 0, float progressrange = 100, bool deletetitemswitherror = true, clsCertificate certificate = null)
            where DataItem : clsDataItemBase
            where DataFile : clsDataFileBase
        {
            List<QuaneVelUpdateManagerError> retval = new List<QuaneVelUpdateManagerError>();
            Exception e1 = null;

            IList<DataItem> items = file.GetItems<DataItem>();
            // A server item brings its own certificate; if that certificate cannot be built, the
            // error is recorded once and none of the children are read.
            if (file is clsDataItemServer)
            {
                clsDataItemServer dataserver = file as clsDataItemServer;
                certificate = new clsCertificate(dataserver.Certificate);
                if (certificate.Exception != null)
                {
                    e1 = new clsServerException(dataserver.Caption, certificate.Exception);

                    if (dataserver.File != null)
                    {
                        retval.Add(new QuaneVelUpdateManagerError(DateTime.Now, dataserver.Vendor, dataserver.Caption, dataserver.File.Address, certificate.Exception));
                    }
                    else
                    {
                        retval.Add(new QuaneVelUpdateManagerError(DateTime.Now, dataserver.Vendor, dataserver.Caption, "", certificate.Exception));
                    }
                }
            }
            if (e1 == null)
            {
                foreach (DataItem item in items)
                {
                    DataFile itemdata = default(DataFile);
                    string caption = "ID: " + item.Id;
                    // Cleared for each item so that one child's failure does not mark the next
                    // child as failed.
                    e1 = null;

                    clsDataItemServer of = null;
                    if (item is clsDataItemServer)
                    {
                        of = item as clsDataItemServer;
                        caption = of.Caption;
                        // A child server item replaces the certificate, and the variable is not
                        // reset afterwards, so later non-server children use the last certificate
                        // built here.
                        certificate = new clsCertificate(of.Certificate);
                        if (certificate.Exception != null)
                        {
                            e1 = new clsServerException(of.Caption, certificate.Exception);

                            if (of.File != null)
                            {
                                retval.Add(new QuaneVelUpdateManagerError(DateTime.Now, of.Vendor, of.Caption, of.File.Address, certificate.Exception));
                            }
                            else
                            {
                                retval.Add(new QuaneVelUpdateManagerError(DateTime.Now, of.Vendor, of.Caption, "", certificate.Exception));
                            }
                        }
                    }
                    // Logged even when the certificate failed, so the START line carries that
                    // error.
                    clsLog.DoLog("START Read data from server <" + caption + ">", e1);
                    if (e1 == null)
                    {
                        // Names the stage reached, so the wrapping clsServerException shows
                        // whether the failure came before or during the download.
                        string msg1 = "Start";
                        clsDataItemFile serverfile = null;
                        try
                        {
                            serverfile = item.GetItem<clsDataItemFile>(true);
                            clsLog.DoLog("START Read file (" + serverfile.Address + ")");
                            if (wnd != null)
                            {
                                Uri servername = new Uri(serverfile.Address);
                                if (progressrange > 0)
                                {
                                    // Advances progress by an equal share per child before
                                    // reporting it: progress 0, range 100 and 4 children give 25,
                                    // 50, 75 and 100. Progress only moves when a window is given.
                                    progress += (progressrange / items.Count);
                                }
                                wnd.BeginProgress(progress, "Read information from " + servername.Host, null, null);
                                // The cancellation exception is thrown inside the try, so it is
                                // caught below and recorded as this child's error like any other
                                // failure.
                                if (wnd.ProgressCancellationToken.IsCancellationRequested)
                                {
                                    throw new QuaneVelExceptionUserCancel();
                                }
                            }
                            msg1 = "Load data";

                            // The true flag always enables XSD validation for the downloaded
                            // sub-file, whatever the caller passed.
                            itemdata = FactoryLoadFromServer<DataFile>(serverfile.Address, certificate, true);
                        }
                        catch (Exception e2)
                        {
                            // The vendor and caption for the error entry come from a server item
                            // or a download item when the child is one of those, and stay empty
                            // otherwise.
                            e1 = new clsServerException(msg1, e2);
                            string vendor = "";
                            string caption2 = "";
                            if (of != null)
                            {
                                vendor = of.Vendor;
                                caption2 = of.Caption;
                            } else if (item is clsDataItemDownloadItem)
                            {
                                clsDataItemDownloadItem downl = item as clsDataItemDownloadItem;
                                vendor = downl.Vendor;
                                caption2 = downl.Caption;
                            }
                            // The address is known only if the clsDataItemFile lookup itself
                            // succeeded.
                            if(serverfile!=null)
                                retval.Add(new QuaneVelUpdateManagerError(DateTime.Now, vendor, caption2, serverfile.Address, e2));
                            else
                                retval.Add(new QuaneVelUpdateManagerError(DateTime.Now, vendor, caption2, "", e2));

                        }
                        clsLog.DoLog("END Read file", e1);
                    }
                    // The outcome is stored on the child's local state, with e1 null when the
                    // download succeeded.
                    item.GetItem<clsDataItemLocalState>(true).SetException(e1);
                    clsLog.DoLog("STOP Read data from server");
                    if (e1 == null)
                    {
                        foreach (clsDataItemBase itm in itemdata.ItemList)
                        {
                            // set LastUpdateString if clsDataItemServer does not define a new one
                            if (String.IsNullOrEmpty(itm.LastUpdateString))
                            {
                                // A downloaded item without its own LastUpdateString takes the one
                                // from the child it is being attached to.
                                itm.LastUpdateString = item.LastUpdateString;
                            }
                            item.AddItem(itm);
                        }
                    }
                    else
                    {
                        PWDebug.ShowData(enumDebugType.WARNING, "Item <" + item.GetItem<clsDataItemFile>(true).Address + "> Error: " + e1.Message);
                        // Failed children are removed from file only when the flag is set;
                        // otherwise they stay, with the error kept in their local state.
                        if (deletetitemswitherror)
                        {
                            file.DeleteItem(item);
                        }
                    }
                }
            }
            return retval;
        }


        /// <summary>
        /// class constructor, registering the debug descriptor type
        /// </summary>
        static clsDataFileBase()
        {
            // Registers this type under the "UpdateManager" debug descriptor once, before the
            // class is first used.
            PWDebug.AddDescriptorType(MethodBase.GetCurrentMethod().DeclaringType, "UpdateManager");
        }

        /// <summary>
        /// class constructor
        /// used by inherited classes to fill callers SupportedTypeList
        /// </summary>
        /// <param name="supportedtypelist"></param>
        public clsDataFileBase(Dictionary<string, clsSupportedType> supportedtypelist) : base(supportedtypelist)
        {
            // New instances start at the current version; during deserialization the XML attribute
            // overwrites it only if present.
            this.FileVersion = CFILEVERSION;
        }

        /// <summary>
        /// Not part of the XML; set by the loaders or by SaveDataToFile, and may be a path relative
        /// to the local cache folder.
        /// </summary>
        [XmlIgnore()] [System.ComponentModel.DefaultValue("")]
        public string Filename { get; set; }
        /// <summary>
        /// A null namespace means the root is read and written without an xmlns; the shown
        /// subclasses return their own urn.
        /// </summary>
        [XmlIgnore]
        internal virtual string DefaultNamespace { get { return null; } }
        [XmlIgnore]
        internal virtual string XsdFile { get { return null; } }
        [XmlIgnore]
        internal virtual string RootElementName { get { return CELEMENT_NAME; } }

        /// <summary>
        /// Serialized as an attribute on the root element.
        /// </summary>
        [XmlAttribute()]
        public virtual string FileVersion { get; set; }


        /// <summary>
        /// Saves to Filename, resolving a relative name against the cache: "a.pwupd" with cache
        /// path "C:\cache" becomes "C:\cache\a.pwupd", while a full path is used as is. Throws if
        /// Filename is empty, or if it is relative and no cache path is set.
        /// </summary>
        public void SaveDataToFile(bool generalfileflag, RSA rsa = null)
        {
            if (String.IsNullOrEmpty(this.Filename))
            {
                throw new FileNotFoundException("clsDataFileBase.Filename not initialized");
            }
            String filename = this.Filename;
            if (!clsFile.IsFullPath(filename))
            {
                if (String.IsNullOrEmpty(Statics.LocalCachePath))
                {
                    throw new FileNotFoundException("Statics.LocalCachePath not initialized");
                }
                filename = Path.Combine(Statics.LocalCachePath, this.Filename);
            }
            SaveDataToFile(filename, generalfileflag, rsa);
        }

        /// <summary>
        /// Serializes this object into a new document and writes it to filename, then optionally
        /// signs the file and opens its access rights.
        /// </summary>
        public virtual void SaveDataToFile(string filename, bool generalfileflag = false, RSA rsaprivatekey = null)
        {
            // Only an empty Filename is filled in, so saving a copy to another path leaves
            // Filename unchanged.
            if (String.IsNullOrEmpty(this.Filename))
            {
                this.Filename = Path.GetFullPath(filename);
            }
            XmlDocument xmldoc = new XmlDocument();
            XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmldoc.InsertBefore(xmldecl, xmldoc.DocumentElement);
            using (XmlWriter writer = xmldoc.CreateNavigator().AppendChild())
            {
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                // The serializer writes straight into the document through a navigator; the
                // namespace set holding one empty name stops it from adding xsi and xsd
                // declarations to the root.
                serializer.Serialize(writer, this
                    , new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName() }));
                // Closing the writer commits the nodes into the document before SaveData reads
                // them.
                writer.Close();
            }
            // The root element is the last child because the declaration was inserted first;
            // SaveData receives it only after the serializer output is complete.
            SaveData(xmldoc.ChildNodes[xmldoc.ChildNodes.Count - 1]);
            // The namespace is added as a plain xmlns attribute after serialization; once the file
            // is saved and read back, the root and its unprefixed descendants are in that
            // namespace, as the loader expects.
            if (!String.IsNullOrEmpty(DefaultNamespace))
            {
                xmldoc.DocumentElement.SetAttribute("xmlns", DefaultNamespace);
            }
            xmldoc.Save(filename);

            // Signing works on the saved file, so it must follow Save; only the private key is
            // passed because nothing is verified here.
            if (rsaprivatekey != null)
            {
                Exception signexception = new clsXmlSign(null, rsaprivatekey).SignXml(filename);
                if (signexception != null) { throw signexception; }
            }

            // When generalfileflag is set, the file's permissions are opened through
            // clsFile.AllowAllAccess after writing.
            if (generalfileflag)
            {
                clsFile.AllowAllAccess(filename);
            }

        }

    }
}
