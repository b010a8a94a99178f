/*
 * Represents one device type in the catalogue, wrapping a device-type info entry from the runtime
 * frame and exposing it through several catalogue, info, persistent-data and control-information
 * interfaces. Most descriptive properties read straight from m_CCDeviceInfoEntry and return ""
 * when it is null, while the type-info provider, description, dataset formats, device variants and
 * icon are built on first use and then cached, mostly under m_LockObject. Persistent strings keyed
 * by descriptor id live in m_PersDataCol. The reader constructor fills that dictionary from
 * numbered DataId/Data pairs, and ActionGetPersistentDataInt writes it back in the same numbered
 * form. Each Begin/End pair hands a parameter object to AsyncResultFactory.StartAction, whose
 * private Action method completes the AsyncResult with a value or an exception. Visibility and
 * persistent-data changes raise m_ChangedEvent through SetChangeFlag, and SetVersionList links
 * inactive versions back to their active node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Text;

using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

using IxmeLix5;
using IxmeLix5.Resources;

using OEMFDTContainer.Runtime;

using Jigfdt.Fdt100;

using WELMELOR.Classes.Helpers;

namespace WELMELOR.Classes
{
    public partial class clsCatalogueNode : clsPWBase,
                                        IQuaneVelCatalogueNode4,
                                         IQuaneVelCatalogueNodeInfo,
                                         IQuaneVelNodePersistentData,
                                         IQuaneVelCatalogueNodeInt,
                                         IQuaneVelControlInformation
    {
        /// <summary>
        /// Raised by SetChangeFlag only when m_Changed actually flips value, not on every call that
        /// passes true or false.
        /// </summary>
        private EventHandler<QuaneVelEventBaseArgs> m_ChangedEvent;
        private EventHandler<QuaneVelEventActionBaseArgs> m_SetVisibleEvent;
        /// <summary>
        /// Raised by ActionGetPersistentData after each lookup. Its success flag means a non-empty
        /// value was found, not merely that the lookup completed.
        /// </summary>
        private EventHandler<QuaneVelEventActionPersistentDataArgs> m_GetPersistentDataEvent;
        private EventHandler<QuaneVelEventActionBaseArgs> m_SetPersistentDataEvent;
        private EventHandler<QuaneVelEventBaseArgs> m_VisibleEvent;
        private EventHandler<QuaneVelEventActionIdentificationInformationArgs> m_GetIdentificationInformationEvent;
        private clsPWDO m_PWDO;
        /// <summary>
        /// Device-type info entry behind this node. While it is null, Available is false and most
        /// string properties return "".
        /// </summary>
        private IDeviceTypeInfoEntry m_CCDeviceInfoEntry;
        /// <summary>
        /// Created lazily from m_CCDeviceInfoEntry by the TypeInfoProvider property and reused
        /// afterwards; stays null while there is no entry.
        /// </summary>
        private ITypeInfoProvider m_CCTypeInfoProvider;
        /// <summary>
        /// Dirty flag: set when visibility or persistent data changes and cleared once
        /// ActionGetPersistentDataInt has serialised the node.
        /// </summary>
        private bool m_Changed;
        private QuaneVelDatasetFormat m_CurrentDatasetFormat;
        private List<QuaneVelDatasetFormat> m_DatasetFormatCol;
        private List<QuaneVelDeviceVariant> m_DeciceVariantCol;
        private List<QuaneVelDocument> m_DocumentCol;
        private clsDtmBehavior m_DtmBehavior;
        /// <summary>
        /// Tri-state cache for upload/download support. It stays null until SetUploadDownloadFlag
        /// reaches a proxy, so a lookup that finds no project node or no proxy is retried on the
        /// next call.
        /// </summary>
        private bool? m_UploadDownloadFlag;
        private Icon m_DeviceIcon;
        /// <summary>
        /// Older versions of this device type. SetVersionList stores this list and points each
        /// entry back at this node through m_ActiveVersion.
        /// </summary>
        private List<clsCatalogueNode> m_IncativeVersionList;
        /// <summary>
        /// Non-null only on nodes that some active node listed as inactive; PrivateNode uses it to
        /// hide those nodes.
        /// </summary>
        private clsCatalogueNode m_ActiveVersion;
        /// <summary>
        /// Guards the lazily built caches and every event add/remove accessor.
        /// </summary>
        private object m_LockObject;
        /// <summary>
        /// Persistent strings keyed by descriptor id. The reader constructor and
        /// ActionSetPersistentData lock on this dictionary itself, not on m_LockObject.
        /// </summary>
        private Dictionary<string, string> m_PersDataCol;
        private bool m_Visible;
        private string m_ClassificationDomain;
        private List<QuaneVelProtocol> m_SupportedProtocollCol;
        private List<QuaneVelProtocol> m_RequiredProtocollCol;
        private List<QuaneVelClassification> m_ClassificationCol;
        /// <summary>
        /// Returned as the descriptor id and written as DeviceId when the node is serialised.
        /// </summary>
        private string m_Id;
        /// <summary>
        /// Used together with m_Name to look up LastAdded.
        /// </summary>
        private string m_DTMId;
        private string m_Name;
        private string m_Vendor;

        /*****************************************************************
                Construction and Destruction
        *****************************************************************/

        public clsCatalogueNode(clsPWDO pwdo, IDeviceTypeInfoEntry devinfoentry, string id, PWDataReader datareader)
            : this(pwdo, devinfoentry, id)
        {
            // Restores persistent entries from numbered keys starting at 1. For example, with
            // DataId1 and DataId2 present and DataId3 absent, the loop adds two entries and stops.
            lock (m_PersDataCol)
            {
                int i = 1;
                string strid = "";
                string strdata = "";
                // The loop depends on GetValue returning false for an absent key; the first gap in
                // the numbering ends the restore, so any later pairs are not read.
                while (datareader.GetValue("DataId" + i.ToString(), out strid, ""))
                {
                    // A missing Data value is stored as "". A repeated id would make
                    // Dictionary.Add throw, because Add rejects duplicate keys.
                    datareader.GetValue("Data" + i.ToString(), out strdata, "");
                    m_PersDataCol.Add(strid, strdata);
                    i = i + 1;
                }
            }
            // Nodes whose stream has no Visible entry come up visible.
            datareader.GetValue("Visible", out m_Visible, true);
        }

        /// <summary>
        /// Drops the references to runtime and collection objects, returning true if that succeeds
        /// and false if an exception is logged. Members that later dereference these fields, such
        /// as RequiredProtocols or PrivateNode, will throw.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            bool ret = false;
            try
            {
                PWDebug.TraceIn();
                m_DtmBehavior = null;
                m_PersDataCol = null;
                m_SupportedProtocollCol = null;
                m_RequiredProtocollCol = null;
                m_ClassificationCol = null;
                m_DatasetFormatCol = null;
                m_CurrentDatasetFormat = null;
                m_DeciceVariantCol = null;
                m_DocumentCol = null;
                m_DeviceIcon = null;
                m_PWDO = null;
                m_CCDeviceInfoEntry = null;
                ret = true;
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Records the dirty state and notifies listeners only on a transition. Two calls with true
        /// in a row raise ChangedEvent once; a later false raises it again.
        /// </summary>
        private void SetChangeFlag(bool newflag)
        {
            if (newflag != m_Changed)
            {
                m_Changed = newflag;
                // The delegate is copied to a local first, so an unsubscribe on another thread
                // between the null check and the call cannot null it.
                EventHandler<QuaneVelEventBaseArgs> eve = m_ChangedEvent;
                if (eve != null)
                {
                    eve(this, new QuaneVelEventBaseArgs());
                }
            }
        }

        /// <summary>
        /// Works out once whether the DTM supports upload and download. It finds the project node
        /// that references this catalogue node, asks its proxy which FDT generation it speaks, and
        /// checks for online-parameter support. Any failure counts as supported.
        /// </summary>
        private void SetUploadDownloadFlag()
        {
            if (!m_UploadDownloadFlag.HasValue)
            {
                clsProjectNode projnod = null;
                // Matches by reference, so only a project node whose CatalogueObject is this very
                // instance counts. The first match wins.
                foreach (IQuaneVelProjectNode prjnod in m_PWDO.SOLRIREL.Project.Collection)
                {
                    if (prjnod.CatalogueObject == this)
                    {
                        projnod = prjnod as clsProjectNode;
                        break;
                    }
                }
                // With no matching project node the flag stays null, which UseCaseSupported treats
                // as supported.
                if (projnod != null)
                {
                    try
                    {
                        // The wrapper is disposed on leaving the using block, so the proxy is only
                        // used inside it.
                        using (clsCCProxyWrapper proxywrapper = projnod.GetProxyWrapper())
                        {
                            IDTMProxy oemfdtproxy = proxywrapper.GetProxy();
                            // A null proxy leaves the flag null, so the check runs again on the
                            // next call.
                            if (oemfdtproxy != null)
                            {
                                // FDT 1.2.x: the DTM supports upload/download exactly when its COM
                                // object implements IDtmOnlineParameter.
                                if (oemfdtproxy is IFDT12xDTMProxy)
                                {
                                    IFDT12xDTMProxy oemfdtproxyFdt12x = oemfdtproxy as IFDT12xDTMProxy;
                                    m_UploadDownloadFlag = (oemfdtproxyFdt12x.FDTDTM is IDtmOnlineParameter);
                                }
                                else if (oemfdtproxy is IFDT2DTMProxy)
                                {
                                    IFDT2DTMProxy oemfdtproxyFdt2 = oemfdtproxy as IFDT2DTMProxy;
                                    m_UploadDownloadFlag = (oemfdtproxyFdt2.FDTDTM.OnlineOperations != null);
                                }
                                else if (oemfdtproxy is IFdt3DtmProxy)
                                {
                                    IFdt3DtmProxy oemfdtproxyFdt3 = oemfdtproxy as IFdt3DtmProxy;
                                    m_UploadDownloadFlag = (oemfdtproxyFdt3.FDTDTM.OnlineOperations != null);
                                }
                                else
                                {
                                    // unsupported FDT Version
                                    m_UploadDownloadFlag = true;
                                    PWDebug.ShowData(this, enumErrorTyp.error, "SetUploadDownloadFlag unsupported fdtproxy");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are also cached as supported, so a failed query is not
                        // repeated.
                        m_UploadDownloadFlag = true;
                        PWDebug.ShowData(this, enumErrorTyp.error, "SetUploadDownloadFlag Exception: " + ex.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Makes this node the active version of every node in the list. A null or empty list is
        /// stored as given, and InactiveVersionList then returns null or an empty collection
        /// respectively.
        /// </summary>
        internal void SetVersionList(List<clsCatalogueNode> list)
        {
            m_IncativeVersionList = list;
            if ((list != null) && (list.Count > 0))
            {
                foreach (clsCatalogueNode catnod in list)
                {
                    catnod.m_ActiveVersion = this;
                }
            }
        }

        /*****************************************************************
                Internal Properties
        *****************************************************************/

        internal IDeviceTypeInfoEntry DeviceInfoEntry
        {
            get
            {
                return m_CCDeviceInfoEntry;
            }
        }

        /// <summary>
        /// Creates the type-info provider on first use under m_LockObject, so concurrent callers
        /// get one shared instance. Without an info entry it returns null on every call.
        /// </summary>
        internal ITypeInfoProvider TypeInfoProvider
        {
            get
            {
                lock (m_LockObject)
                {
                    if ((m_CCTypeInfoProvider == null) && (m_CCDeviceInfoEntry != null))
                    {
                        m_CCTypeInfoProvider = m_PWDO.CCRuntimeFrame.RuntimeFactory.CreateTypeInfoProvider(m_CCDeviceInfoEntry);
                    }
                }
                return m_CCTypeInfoProvider;
            }
        }

        internal clsDtmBehavior DtmBehavior
        {
            get
            {
                return m_DtmBehavior;
            }
        }

        /*****************************************************************************************************
                Interface IQuaneVelCatalogueNode
        *****************************************************************************************************/


        bool IQuaneVelCatalogueNode.Changed
        {
            get
            {
                return m_Changed;
            }
        }

        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelCatalogueNode.ChangedEvent
        {
            add
            {

                lock (m_LockObject)
                {
                    m_ChangedEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_ChangedEvent -= value;
                }
            }
        }

        string m_Description = null;
        /// <summary>
        /// Builds the description once and caches it. FDT1 types take the deviceTypeInformation
        /// text from the entry's FDTXml, FDT2 types take Fdt2TypeInfo.Descriptor, and FDT3 types
        /// take Descriptor; anything else leaves "".
        /// </summary>
        public string Description
        {
            get
            {
                lock (m_LockObject)
                {
                    if (m_Description == null)
                    {
                        // The field is set to "" before any lookup. If the XML load throws, the
                        // exception escapes this call, but later calls return the cached ""
                        // instead of retrying.
                        m_Description = "";
                        if (m_CCDeviceInfoEntry != null)
                        {
                            // TypeInfoProvider takes m_LockObject again; C# locks are reentrant on
                            // the same thread, so the nested acquisition does not block here.
                            ITypeInfoProviderFdt1 typprovfdt1 = TypeInfoProvider as ITypeInfoProviderFdt1;
                            if (typprovfdt1 != null)
                            {
                                clsXml xml = new clsXml();
                                xml.LoadXml(m_CCDeviceInfoEntry.FDTXml);
                                m_Description = xml.GetInformation("deviceTypeInformation");
                            }
                            else
                            {
                                ITypeInfoProviderFdt2 typprovfdt2 = TypeInfoProvider as ITypeInfoProviderFdt2;
                                if (typprovfdt2 != null)
                                {
                                    // A missing FDT2 descriptor keeps "", so the property never
                                    // returns null once computed.
                                    if ((typprovfdt2.Fdt2TypeInfo != null) && (typprovfdt2.Fdt2TypeInfo.Descriptor != null))
                                    {
                                        m_Description = typprovfdt2.Fdt2TypeInfo.Descriptor;
                                    }
                                }
                                else
                                {
                                    ITypeInfoProviderFdt3 typprovfdt3 = TypeInfoProvider as ITypeInfoProviderFdt3;
                                    if (typprovfdt3 != null)
                                    {
                                        if (typprovfdt3.Descriptor != null)
                                        {
                                            m_Description = typprovfdt3.Descriptor;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                return m_Description;
            }
        }

        /// <summary>
        /// Only FDT1 type-info providers supply bitmaps, and the image for the not_available device
        /// state is used. Other FDT versions, and any exception raised while fetching, yield null.
        /// </summary>
        Bitmap IQuaneVelCatalogueNode.DeviceBitmap
        {
            get
            {
                Bitmap bitmap = null;
                try
                {
                    ITypeInfoProviderFdt1 typeprov = TypeInfoProvider as ITypeInfoProviderFdt1;
                    if (typeprov != null)
                    {
                        bitmap = typeprov.DeviceBitmaps.GetBitmap(DTMDeviceState.not_available);
                    }
                    else
                    {
                        bitmap = null;
                    }
                }
                catch (Exception) { }

                return bitmap;
            }
        }

        IQuaneVelDescriptor IQuaneVelCatalogueNode.DeviceObject
        {
            get
            {
                return m_PWDO;
            }
        }

        /// <summary>
        /// Returns the entry's FDTXml string, or "" when there is no entry.
        /// </summary>
        public string DeviceTypeId
        {
            get
            {
                string strid = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    strid = m_CCDeviceInfoEntry.FDTXml;
                }
                return strid;
            }
        }

        string IQuaneVelCatalogueNode.DeviceTypeVersion
        {
            get
            {
                string strver = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    strver = m_CCDeviceInfoEntry.Version;
                }
                return strver;
            }

        }
        string IQuaneVelCatalogueNode.DeviceTypeVersionDate
        {
            get
            {
                string strdat = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    strdat = m_CCDeviceInfoEntry.Date;
                }
                return strdat;
            }
        }

        /// <summary>
        /// Once an entry exists, its DTM object is dereferenced without a null check.
        /// </summary>
        public string DtmRootPath
        {
            get
            {
                string dmtrootpath = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    dmtrootpath = m_CCDeviceInfoEntry.DTM.DtmRootPath;
                }
                return dmtrootpath;
            }
        }

        string IQuaneVelCatalogueNode.DTMId
        {
            get
            {
                return m_DTMId;
            }
        }

        string IQuaneVelCatalogueNode.DTMVersion
        {
            get
            {
                string strver = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    strver = m_CCDeviceInfoEntry.DTM.Version;
                }
                return strver;
            }
        }
        string IQuaneVelCatalogueNode.DTMVersionDate
        {
            get
            {
                string strdat = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    strdat = m_CCDeviceInfoEntry.DTM.Date;
                }
                return strdat;
            }
        }

        /// <summary>
        /// Only FDT1-style DTM entries have DtmInfoXml; other entries, or no entry, give "".
        /// </summary>
        string IQuaneVelCatalogueNode.FDTDeviceType
        {
            get
            {
                string strdevtyp = "";
                if ((m_CCDeviceInfoEntry != null) && (m_CCDeviceInfoEntry.DTM is IDtmInfoEntryFdt1))
                {
                    strdevtyp = ((IDtmInfoEntryFdt1)m_CCDeviceInfoEntry.DTM).DtmInfoXml;
                    // When the entry's FDT version has major number 1, the bare fragment is
                    // wrapped in an XML declaration and an FDT root with a DtmInfo element. For
                    // any other major version the fragment is returned as stored.
                    if (!string.IsNullOrEmpty(strdevtyp) && (m_CCDeviceInfoEntry.FdtVersion.Major == 1))
                    {
                        strdevtyp = "<?xml version=\"1.0\"?>\n" +
                                    "<FDT xmlns=\"x-schema:DTMInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:fdtappid=\"x-schema:FDTApplicationIdSchema.xml\">\n" +
                                        "<DtmInfo>\n" +
                                        strdevtyp +
                                        "</DtmInfo>\n" +
                                        "</FDT>";
                    }
                }
                return strdevtyp;
            }
        }

        /// <summary>
        /// "" without an entry and "FDT" when the entry has no classifications. Otherwise only the
        /// first classification is turned into a label by m_PWDO.GetLabel, using the
        /// classificationId_ prefix.
        /// </summary>
        string IQuaneVelCatalogueNode.Group
        {
            get
            {
                string strgrp = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    strgrp = "FDT";
                    if ((m_CCDeviceInfoEntry.Classifications != null) && (m_CCDeviceInfoEntry.Classifications.Length > 0))
                    {
                        strgrp = m_PWDO.GetLabel(m_CCDeviceInfoEntry.Classifications[0].Classification, true, "classificationId_");
                    }
                }
                return strgrp;
            }
        }

        /// <summary>
        /// Resolves the icon once and caches it. Without an info entry nothing is resolved and the
        /// result stays null.
        /// </summary>
        Icon IQuaneVelCatalogueNode.Icon
        {
            get
            {
                if ((m_DeviceIcon == null) && (m_CCDeviceInfoEntry != null))
                {
                    try
                    {
                        // Errors reading the entry's own icon are ignored, so the protocol-based
                        // fallback below applies instead.
                        m_DeviceIcon = m_CCDeviceInfoEntry.DeviceIcon;
                    }
                    catch (Exception) {}

                    if (m_DeviceIcon == null)
                    {
                        // Fallback by protocol roles. A node that supports and also requires
                        // protocols gets the gateway icon. One that only supports protocols gets
                        // the dtm icon, and one that supports none gets the baseipc icon.
                        if ((m_SupportedProtocollCol != null) && (m_SupportedProtocollCol.Count > 0))
                        {
                            if ((m_RequiredProtocollCol != null) && (m_RequiredProtocollCol.Count > 0))
                            {
                                m_DeviceIcon = DtmIcons.GetIcon(enumDtmIconType.gateway);
                            }
                            else
                            {
                                m_DeviceIcon = DtmIcons.GetIcon(enumDtmIconType.dtm);
                            }
                        }
                        else
                        {
                            m_DeviceIcon = DtmIcons.GetIcon(enumDtmIconType.baseipc);
                        }
                    }
                }
                return m_DeviceIcon;
            }
        }


        /// <summary>
        /// Decides whether this node may be placed under projnod. Any protocol id the parent
        /// supports that this node requires is enough. Failing that, a protocol-converter catalogue
        /// item from FrameProtocolConverter can bridge the two when its required protocols match
        /// the parent. A null parent stands for the top level.
        /// </summary>
        public bool IsValidParentNode(IQuaneVelProjectNode2 projnod)
        {
            bool ret = false;
            if (projnod != null)
            {
                // A parent without a catalogue object is never valid.
                if (projnod.CatalogueObject != null)
                {
                    foreach (var suppProt in projnod.CatalogueObject.SupportedProtocols)
                    {
                        // Only the inner loop breaks here; ret stays true once set, so the outer
                        // check at the end stops the scan. Example: a parent supporting {A, B} and
                        // a node requiring {B} returns true at B.
                        foreach (var reqProt in m_RequiredProtocollCol)
                        {
                            if (suppProt.Id == reqProt.Id)
                            {
                                ret = true;
                                break;
                            }
                        }
                        if (ret)
                        {
                            break;
                        }
                    }
                    if (!ret)
                    {
                        // Second chance through a converter between the two device types. The
                        // converter's required protocols are compared with the parent's supported
                        // ones; this node's own required list is not consulted again.
                        IQuaneVelCatalogueNode catnod = m_PWDO.FrameProtocolConverter.GetDPCCatalogueItem(projnod.CatalogueObject, this);
                        if (catnod != null)
                        {
                            foreach (QuaneVelProtocol protcol in catnod.RequiredProtocols)
                            {
                                foreach (QuaneVelProtocol protcol2 in 
                                            projnod.CatalogueObject.SupportedProtocols)
                                {
                                    if (protcol2.Id == protcol.Id)
                                    {
                                        ret = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // At the top level a node qualifies only if it requires no protocol and supports
                // at least one, so that it can act as a root communication node.
                ret = (m_RequiredProtocollCol.Count == 0) && (m_SupportedProtocollCol.Count > 0);
            }

            return ret;
        }

        /// <summary>
        /// Worker for BeginGetPersistentData. It looks up the value stored under the descriptor's
        /// id, raises GetPersistentDataEvent, and then completes the AsyncResult with the string or
        /// the caught exception.
        /// </summary>
        private void ActionGetPersistentData(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<IQuaneVelDescriptor> actpar = (ActionParameterResult1<IQuaneVelDescriptor>)state;
                AsyncResult<string> asyncresult = (AsyncResult<string>)actpar.AsyncResult;

                Exception resulte = null;
                string strdata = "";
                try
                {
                    // An unknown id yields "" rather than an error. A null descriptor makes
                    // Result1.Id throw, and that exception is reported as the result.
                    if (!m_PersDataCol.TryGetValue(actpar.Result1.Id, out strdata))
                    {
                        strdata = "";
                    }

                }
                catch (Exception ex)
                {
                    resulte = ex;
                }

                EventHandler<QuaneVelEventActionPersistentDataArgs> eve = m_GetPersistentDataEvent;
                if (eve != null)
                {
                    // The success flag is false for a stored empty string as well as for a missing
                    // entry. The event fires before SetAsCompleted, so handlers run before the
                    // operation is marked complete.
                    eve(this, new QuaneVelEventActionPersistentDataArgs(
                                   actpar.InvokeId, !string.IsNullOrEmpty(strdata), resulte, strdata));
                }


                if (resulte != null)
                {
                    asyncresult.SetAsCompleted(resulte, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(strdata, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }

        }

        /// <summary>
        /// Packages the invoke id and descriptor with a string AsyncResult and hands them to
        /// StartAction, which runs ActionGetPersistentData.
        /// </summary>
        IAsyncResult IQuaneVelNodePersistentData.BeginGetPersistentData(string invokeid,
                                                                        IQuaneVelDescriptor Descriptor,
                                                                        AsyncCallback callback,
                                                                        object state)
        {

            return AsyncResultFactory.StartAction(
                                                new ActionParameterResult1<IQuaneVelDescriptor>(
                                                                new AsyncResult<string>(callback, state),
                                                                invokeid,
                                                                Descriptor),
                                                   ActionGetPersistentData);
        }

        /// <summary>
        /// Returns the string produced by ActionGetPersistentData, obtained through
        /// EndActionString.
        /// </summary>
        string IQuaneVelNodePersistentData.EndGetPersistentData(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        event EventHandler<QuaneVelEventActionPersistentDataArgs> IQuaneVelNodePersistentData.GetPersistentDataEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_GetPersistentDataEvent += value;
                }
            }

            remove
            {
                lock (m_LockObject)
                {
                    m_GetPersistentDataEvent -= value;
                }
            }
        }




        string IQuaneVelCatalogueNode.Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// The node is hidden from the catalogue if any one of three checks holds, evaluated in
        /// order until one is true. Its behaviour marks it private. Or it is a protocol converter
        /// while DPC project nodes are not shown. Or it is an inactive version, because
        /// m_ActiveVersion is set, while only active FDT3 versions are shown.
        /// </summary>
        bool IQuaneVelCatalogueNode.PrivateNode
        {
            get
            {
                bool priv = false;
                priv = this.m_DtmBehavior.PrivatNode;
                if (!priv)
                {
                    priv = (!m_PWDO.ShowDPCProjectNodes)
                            && m_PWDO.FrameProtocolConverter.IsProtcolConverter(this);
                }
                if (!priv)
                {
                    priv = (!m_PWDO.ShowAllFDT3DtmVersions)
                            && ((m_ActiveVersion != null));
                }
                return priv;
            }
        }

        /// <summary>
        /// Only FDT1 DTMs have a ProgId; other DTMs, or no entry, give "".
        /// </summary>
        public string ProgId
        {
            get
            {
                string progid ="";
                if (m_CCDeviceInfoEntry != null)
                {
                     IDtmInfoEntryFdt1 fdt1dtminfo = m_CCDeviceInfoEntry.DTM as IDtmInfoEntryFdt1;
                    if (fdt1dtminfo != null)
                    {
                        progid = fdt1dtminfo.ProgId;
                    }
                }
                return progid;
            }
        }

        /// <summary>
        /// Wraps the live list, so later changes to m_RequiredProtocollCol show through the
        /// returned collection.
        /// </summary>
        ReadOnlyCollection<QuaneVelProtocol> IQuaneVelCatalogueNode.RequiredProtocols
        {
            get
            {
                return m_RequiredProtocollCol.AsReadOnly();
            }
        }


        /// <summary>
        /// Worker for BeginSetPersistentData. It stores the string under the descriptor's id, marks
        /// the node changed, raises SetPersistentDataEvent, and then completes the AsyncResult with
        /// true or the caught exception.
        /// </summary>
        private void ActionSetPersistentData(Object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool result = false;
                ActionParameterResult2<IQuaneVelDescriptor, string> actpar = (ActionParameterResult2<IQuaneVelDescriptor, string>)state;
                AsyncResult<bool> asyncresult = (AsyncResult<bool>)actpar.AsyncResult;

                Exception resulte = null;
                try
                {

                    lock (m_PersDataCol)
                    {
                        // Remove-then-Add overwrites a stored value. Setting id X to "a" and then
                        // to "b" leaves one entry X = "b".
                        if (m_PersDataCol.ContainsKey(actpar.Result1.Id))
                        {
                            m_PersDataCol.Remove(actpar.Result1.Id);
                        }
                        m_PersDataCol.Add(actpar.Result1.Id, actpar.Result2);
                    }
                    // Runs after the dictionary lock is released, so ChangedEvent handlers do not
                    // run while holding that lock. If a handler throws, the value is already
                    // stored but the call still reports that exception with result false.
                    SetChangeFlag(true);
                    result = true;
                }
                catch (Exception ex)
                {
                    resulte = ex;
                }

                EventHandler<QuaneVelEventActionBaseArgs> eve = m_SetPersistentDataEvent;
                if (eve != null)
                {
                    eve(this, new QuaneVelEventActionBaseArgs(actpar.InvokeId,
                                                                  result,
                                                                  resulte));
                }


                if (resulte != null)
                {
                    asyncresult.SetAsCompleted(resulte, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }

        }

        /// <summary>
        /// Packages invoke id, descriptor and data with a bool AsyncResult and hands them to
        /// StartAction, which runs ActionSetPersistentData.
        /// </summary>
        IAsyncResult IQuaneVelNodePersistentData.BeginSetPersistentData(string invokeid,
                                                                      IQuaneVelDescriptor Descriptor,
                                                                      string data,
                                                                      AsyncCallback callback,
                                                                      object state)
        {
            return AsyncResultFactory.StartAction(
                                    new ActionParameterResult2<IQuaneVelDescriptor, string>(
                                                        new AsyncResult<bool>(callback, state),
                                                        invokeid,
                                                        Descriptor,
                                                        data),
                                       ActionSetPersistentData);
        }

        bool IQuaneVelNodePersistentData.EndSetPersistentData(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelNodePersistentData.SetPersistentDataEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_SetPersistentDataEvent += value;
                }
            }

            remove
            {
                lock (m_LockObject)
                {
                    m_SetPersistentDataEvent -= value;
                }
            }
        }

        /// <summary>
        /// The entry's FDT version formatted as text, or "" without an entry.
        /// </summary>
        string IQuaneVelCatalogueNode.SpecVersion
        {
            get
            {
                string specvers = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    specvers = m_CCDeviceInfoEntry.FdtVersion.ToString();
                }

                return specvers;
            }
        }

        ReadOnlyCollection<QuaneVelProtocol> IQuaneVelCatalogueNode.SupportedProtocols
        {
            get
            {
                return m_SupportedProtocollCol.AsReadOnly();
            }
        }

        /// <summary>
        /// No update package is offered; always null.
        /// </summary>
        public IQuaneVelUpdatePackage UpdatePackage
        {
            get { return null; }
        }

        /// <summary>
        /// Answers per use case. Upload and Download use the cached proxy check, and
        /// FrameCommunication, ShowAsGeneric and TopologyScanIdentify read the DTM behaviour. Any
        /// use case not listed is supported.
        /// </summary>
        bool IQuaneVelCatalogueNode.UseCaseSupported(QuaneVelEnumDeviceUseCase usecase)
        {
            bool useCaseSupported = false;

            try
            {
                PWDebug.TraceIn();



                switch (usecase)
                {
                    case QuaneVelEnumDeviceUseCase.Download:
                        SetUploadDownloadFlag();
                        // A flag still null, because no project node or proxy was found, counts as
                        // supported.
                        if (!m_UploadDownloadFlag.HasValue)
                        {
                            useCaseSupported = true;
                        }
                        else
                        {
                            useCaseSupported = m_UploadDownloadFlag.Value;
                        }
                        break;
                    case QuaneVelEnumDeviceUseCase.FrameCommunication:
                        useCaseSupported = m_DtmBehavior.FrameCommunication;
                        break;
                    case QuaneVelEnumDeviceUseCase.ShowAsGeneric:
                        useCaseSupported = m_DtmBehavior.IsGeneric;
                        break;
                    case QuaneVelEnumDeviceUseCase.TopologyScanIdentify:
                        useCaseSupported = m_DtmBehavior.UploadAfterTopologyScanAdd;
                        break;
                    case QuaneVelEnumDeviceUseCase.Upload:
                        SetUploadDownloadFlag();
                        if (!m_UploadDownloadFlag.HasValue)
                        {
                            useCaseSupported = true;
                        }
                        else
                        {
                            useCaseSupported = m_UploadDownloadFlag.Value;
                        }
                        break;
                    default:
                        useCaseSupported = true;
                        break;
                }


                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // An exception is logged and the method returns false. An example is a null
                // m_DtmBehavior after Dispose.
                PWDebug.ShowException(ex);
            }

            return useCaseSupported;
        }

        string IQuaneVelCatalogueNode.Vendor
        {
            get
            {
                return m_Vendor;
            }
        }


        /// <summary>
        /// Worker for BeginSetVisible. Only a real change stores the value, raises VisibleEvent and
        /// marks the node changed. Setting the current value again still succeeds and raises
        /// SetVisibleEvent.
        /// </summary>
        private void ActionSetVisible(Object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool result = false;
                ActionParameterResult1<bool> actpar = (ActionParameterResult1<bool>)state;
                AsyncResult<bool> asyncresult = (AsyncResult<bool>)actpar.AsyncResult;

                Exception resulte = null;
                try
                {

                    // VisibleEvent is raised before SetChangeFlag, so visibility listeners run
                    // first, then change listeners.
                    if (m_Visible != actpar.Result1)
                    {
                        m_Visible = actpar.Result1;
                        EventHandler<QuaneVelEventBaseArgs> viseve = m_VisibleEvent;
                        if (viseve != null)
                        {
                            viseve(this, new QuaneVelEventBaseArgs());
                        }
                        SetChangeFlag(true);
                    }


                    result = true;
                }
                catch (Exception ex)
                {
                    resulte = ex;
                }

                EventHandler<QuaneVelEventActionBaseArgs> eve = m_SetVisibleEvent;
                if (eve != null)
                {
                    eve(this, new QuaneVelEventActionBaseArgs(actpar.InvokeId,
                                                                  result,
                                                                  resulte));
                }


                if (resulte != null)
                {
                    asyncresult.SetAsCompleted(resulte, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }

        }

        /// <summary>
        /// Packages the requested visibility with a bool AsyncResult and hands it to StartAction,
        /// which runs ActionSetVisible.
        /// </summary>
        IAsyncResult IQuaneVelCatalogueNode.BeginSetVisible(string invokeid, bool visible, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<bool>(
                                                                new AsyncResult<bool>(callback, state),
                                                                "",
                                                                visible),
                                                   ActionSetVisible);
        }

        bool IQuaneVelCatalogueNode.EndSetVisible(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelCatalogueNode.SetVisibleEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_SetVisibleEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_SetVisibleEvent -= value;
                }
            }
        }


        bool IQuaneVelCatalogueNode.Visible
        {
            get
            {
                return m_Visible;
            }
        }

        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelCatalogueNode.VisibleEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_VisibleEvent += value;
                }
            }

            remove
            {
                lock (m_LockObject)
                {
                    m_VisibleEvent -= value;
                }
            }
        }

        /// <summary>
        /// True whenever an info entry is attached; most descriptive properties only return real
        /// values in that case.
        /// </summary>
        public bool Available
        {
            get
            {
                return m_CCDeviceInfoEntry != null;
            }
        }

        /// <summary>
        /// Looks up the last time a node with this DTM id and name was added; null means no date is
        /// known.
        /// </summary>
        public DateTime? LastAdded
        {
            get
            {
                return clsCatalogueNodeLastAccess.GetLastCatalogueNodeAddDate(m_PWDO, m_DTMId, m_Name);
            }
        }

        /// <summary>
        /// No alternative name is offered; always null.
        /// </summary>
        string IQuaneVelCatalogueNode4.AlternativeName
        {
            get { return null; }
        }

        /// <summary>
        /// Returns a copied snapshot, so later changes to the stored list do not show. When
        /// SetVersionList was never called or was given null, the result is null, not an empty
        /// collection.
        /// </summary>
        ReadOnlyCollection<IQuaneVelCatalogueNode4> IQuaneVelCatalogueNode4.InactiveVersionList
        {
            get
            {
                if (m_IncativeVersionList != null)
                {
                    return m_IncativeVersionList.Cast<IQuaneVelCatalogueNode4>().ToList().AsReadOnly();
                }
                return null; 
            }
        }

        /// <summary>
        /// Null on active nodes and on nodes that were never put in a version list.
        /// </summary>
        IQuaneVelCatalogueNode4 IQuaneVelCatalogueNode4.ActiveVersion
        {
            get{
                return m_ActiveVersion;
            }
        }


        /*****************************************************************************************************
                   Interface IQuaneVelCatalogueNodeInfo
        *****************************************************************************************************/


         string IQuaneVelCatalogueNodeInfo.ClassificationDomain
        {
            get
            {
                return m_ClassificationDomain;
            }
        }

        /// <summary>
        /// Wraps the live classification list, so later changes show through.
        /// </summary>
        ReadOnlyCollection<QuaneVelClassification> IQuaneVelCatalogueNodeInfo.Classifications
        {
            get
            {
                return m_ClassificationCol.AsReadOnly();
            }
        }

        QuaneVelDatasetFormat IQuaneVelCatalogueNodeInfo.CurrentDatasetFormat
        {
            get
            {
                return m_CurrentDatasetFormat;
            }
        }

        /// <summary>
        /// Builds the dataset format list once and caches it. Each supported format becomes an
        /// entry with its ID as text and its description. The full flag is true only when
        /// SupportLevel is exactly "full"; the comparison is ordinal and case-sensitive.
        /// </summary>
        ReadOnlyCollection<QuaneVelDatasetFormat> IQuaneVelCatalogueNodeInfo.DataSetFormats
        {
            get
            {
                lock (m_LockObject)
                {
                    if (m_DatasetFormatCol == null)
                    {
                        m_DatasetFormatCol = new List<QuaneVelDatasetFormat>();
                        // Without an info entry the cached list stays empty and is not rebuilt
                        // while the field is non-null.
                        if (m_CCDeviceInfoEntry != null)
                        {
                            foreach (ISupportedDataSetFormatEntry supdatset in
                                        m_CCDeviceInfoEntry.SupportedDataSetFormatInfos)
                            {
                                m_DatasetFormatCol.Add(new QuaneVelDatasetFormat(
                                                              supdatset.ID.ToString(),
                                                              supdatset.Description,
                                                              supdatset.SupportLevel == "full"));
                            }
                        }
                    }
                }
                return m_DatasetFormatCol.AsReadOnly();
            }
        }

        /// <summary>
        /// Builds the variant list once from FDT1 type info. For other FDT versions, or when no
        /// variants exist, an empty list is cached instead.
        /// </summary>
        public ReadOnlyCollection<QuaneVelDeviceVariant> DeviceVariants
        {
            get
            {
                lock (m_LockObject)
                {
                    if (m_DeciceVariantCol == null)
                    {
                        ITypeInfoProviderFdt1 typfdt1 = TypeInfoProvider as ITypeInfoProviderFdt1;
                        m_DeciceVariantCol = new List<QuaneVelDeviceVariant>();
                        if ((typfdt1 != null) && (typfdt1.Fdt12XDeviceTypeVariants != null))
                        {

                            foreach (IDeviceTypeVariantFdt1 devvarfdt1 in typfdt1.Fdt12XDeviceTypeVariants)
                            {
                                m_DeciceVariantCol.Add(new QuaneVelDeviceVariant(devvarfdt1.Variant,
                                                                  devvarfdt1.VariantInfo,
                                                                  devvarfdt1.OrderCode));
                            }
                        }
                    }
                }
                return m_DeciceVariantCol.AsReadOnly();
            }
        }

        /// <summary>
        /// Rebuilt on every call, unlike the other lists. Each call replaces m_DocumentCol, so a
        /// collection returned earlier keeps its old contents.
        /// </summary>
        ReadOnlyCollection<QuaneVelDocument> IQuaneVelCatalogueNodeInfo.Documents
        {
            get
            {
                lock (m_LockObject)
                {
                    m_DocumentCol = new List<QuaneVelDocument>();
                    // Calling TypeInfoProvider creates m_CCTypeInfoProvider if needed, which is
                    // why the loop can then read the field directly.
                    if ((m_CCDeviceInfoEntry != null) && (TypeInfoProvider != null))
                    {
                        foreach (IHelpInfo helpinfo in m_CCTypeInfoProvider.HelpInfos)
                        {
                            // One document per help entry, classification undefined, with its LCID
                            // converted to a 64-bit number through Convert.ToInt64.
                            m_DocumentCol.Add(new QuaneVelDocument(
                                                helpinfo.Label,
                                                helpinfo.Help,
                                                QuaneVelEnumDocumentClassification.undefined,
                                                Convert.ToInt64(helpinfo.LCID),
                                                helpinfo.FileUrl,
                                                "",
                                                "",
                                                helpinfo.Parameters));
                        }
                    }
                }
                return m_DocumentCol.AsReadOnly();

            }
        }


        /// <summary>
        /// Worker for BeginGetIdentificationInformation. The node holds no identification data, so
        /// it asks GetIdentificationInformationEvent subscribers to fill in the event args. With no
        /// subscribers the result is null.
        /// </summary>
        private void ActionGetIdentificationInformation(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<string> actpar = (ActionParameterResult1<string>)state;
                AsyncResult<Object> asyncresult = (AsyncResult<Object>)actpar.AsyncResult;

                Exception resulte = null;
                Object data = null;
                try
                {
                    EventHandler<QuaneVelEventActionIdentificationInformationArgs> eve = m_GetIdentificationInformationEvent;
                    if (eve != null)
                    {
                        QuaneVelEventActionIdentificationInformationArgs eveargs =
                                 new QuaneVelEventActionIdentificationInformationArgs(actpar.InvokeId,
                                                                                        actpar.Result1);
                        // All subscribers share one args object, so the value left in Information
                        // after the last handler is the one returned. A handler exception
                        // completes the request with that exception.
                        eve(this, eveargs);
                        data = eveargs.Information;
                    }
                    else
                    {
                        data = null;
                    }


                }
                catch (Exception ex)
                {
                    resulte = ex;
                }


                if (resulte != null)
                {
                    asyncresult.SetAsCompleted(resulte, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(data, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }


        }

        /// <summary>
        /// Packages invoke id and protocol id with an object AsyncResult and hands them to
        /// StartAction, which runs ActionGetIdentificationInformation.
        /// </summary>
        IAsyncResult IQuaneVelCatalogueNodeInfo.BeginGetIdentificationInformation(string invokeid,
                                                                          string protocollid,
                                                                          AsyncCallback callback,
                                                                          object state)
        {
            return AsyncResultFactory.StartAction(
                                 new ActionParameterResult1<string>(
                                         new AsyncResult<Object>(callback, state),
                                         invokeid,
                                         protocollid),
                                  ActionGetIdentificationInformation);

        }

        Object IQuaneVelCatalogueNodeInfo.EndGetIdentificationInformation(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<Object>(asyncResult);
        }

        event EventHandler<QuaneVelEventActionIdentificationInformationArgs> IQuaneVelCatalogueNodeInfo.GetIdentificationInformationEvent
        {
            add
            {
                lock (m_LockObject)
                {
                    m_GetIdentificationInformationEvent += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_GetIdentificationInformationEvent -= value;
                }
            }
        }

        /// <summary>
        /// Taken from the DTM behaviour rather than from the info entry.
        /// </summary>
        ReadOnlyCollection<QuaneVelProtocol> IQuaneVelCatalogueNodeInfo.SupportedScanProtocols
        {
            get
            {
                return m_DtmBehavior.SupportedScanProtocols;
            }
        }

        /// <summary>
        /// Worker for BeginGetUserInterfaceInfo. Only the about type yields a control name: the WPF
        /// control when the UI kernel supports WPF, otherwise the ctrlAboutCatalogueNode control.
        /// Every other type completes with null.
        /// </summary>
        private void ActionGetUserInterfaceInfo(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult2<QuaneVelEnumUserinterfaceType, string> actpar = (ActionParameterResult2<QuaneVelEnumUserinterfaceType, string>)state;
                AsyncResult<QuaneVelUserInterfaceInformation> asyncresult = (AsyncResult<QuaneVelUserInterfaceInformation>)actpar.AsyncResult;

                Exception resulte = null;
                QuaneVelUserInterfaceInformation guiinfo = null;
                try
                {
                    if (actpar.Result1 == QuaneVelEnumUserinterfaceType.about)
                    {
                        if (m_PWDO.PWPOUiKernel.WPFUiSupported)
                        {
                            guiinfo = new QuaneVelUserInterfaceInformation("WELMELOR.Controls.ctrlWPFAboutCatalogueNode");
                        }
                        else
                        {
                            guiinfo = new QuaneVelUserInterfaceInformation("WELMELOR.Controls.ctrlAboutCatalogueNode");
                        }
                    }
                }
                catch (Exception ex)
                {
                    resulte = ex;
                }

                if (resulte != null)
                {
                    asyncresult.SetAsCompleted(resulte, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(guiinfo, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packages the interface type and its type info with an AsyncResult and hands them to
        /// StartAction, which runs ActionGetUserInterfaceInfo.
        /// </summary>
        IAsyncResult IQuaneVelControlInformation.BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType typ,
                                                                        string typinfo,
                                                                        AsyncCallback callback,
                                                                        object state)
        {
            return AsyncResultFactory.StartAction(
                                    new ActionParameterResult2<QuaneVelEnumUserinterfaceType, string>(
                                                                  new AsyncResult<QuaneVelUserInterfaceInformation>(callback, state),
                                                                  "",
                                                                  typ,
                                                                  typinfo),
                                                ActionGetUserInterfaceInfo);
        }

        QuaneVelUserInterfaceInformation IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<QuaneVelUserInterfaceInformation>(asyncResult);
        }


        /*****************************************************************************************************
                 Interface IQuaneVelDescriptor
       *****************************************************************************************************/


        protected override string IQuaneVelDescriptor_id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// Every instance reports itself as a catalogue-node object.
        /// </summary>
        protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get
            {
                return QuaneVelEnumObjectTyp.catnod;
            }
        }

        /// <summary>
        /// Same rule as ProgId: the ProgId for FDT1 DTMs, otherwise "".
        /// </summary>
        protected override string IQuaneVelInfomation_Name
        {
            get
            {
                string name = "";
                if (m_CCDeviceInfoEntry != null)
                {
                    IDtmInfoEntryFdt1 fdt1dtminfo = m_CCDeviceInfoEntry.DTM as IDtmInfoEntryFdt1;
                    if (fdt1dtminfo != null)
                    {
                        name = fdt1dtminfo.ProgId;
                    }
                }
                return name;
            }
        }



        /// <summary>
        /// Worker for the internal BeginGetPersistentData. It serialises the node into a
        /// CATALOGUENODE stream and returns the bytes decoded as UTF-8. The numbered pairs start at
        /// 1 in the layout the reader constructor expects, so two entries become DataId1/Data1 and
        /// DataId2/Data2, followed by Visible.
        /// </summary>
        private void ActionGetPersistentDataInt(Object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameter actpar = (ActionParameter)state;
                AsyncResult<string> asyncresult = (AsyncResult<string>)actpar.AsyncResult;

                Exception resulte = null;
                string strdata = "";
                try
                {
                    MemoryStream ms = null;
                    PWDataWriter datawriter = null;
                    int i = 0;

                    ms = new MemoryStream();
                    datawriter = new PWDataWriter(ms, "CATALOGUENODE", "1");
                    datawriter.AddData("Version", "1");
                    datawriter.AddData("Name", m_Name);
                    datawriter.AddData("DeviceId", m_Id);

                    foreach (KeyValuePair<string, string> kv in m_PersDataCol)
                    {
                        i = i + 1;
                        datawriter.AddData("DataId" + i.ToString(), kv.Key);
                        datawriter.AddData("Data" + i.ToString(), kv.Value);
                    }

                    datawriter.AddData("Visible", m_Visible);


                    // The writer is closed before the bytes are taken; MemoryStream.ToArray still
                    // returns the contents after the stream is closed.
                    datawriter.Close();
                    ms.Close();
                    // The dirty flag is cleared only after the stream was written, so a failure
                    // during writing leaves the node marked changed.
                    SetChangeFlag(false);

                    strdata = System.Text.Encoding.UTF8.GetString(ms.ToArray());

                }
                catch (Exception ex)
                {
                    resulte = ex;
                }


                if (resulte != null)
                {
                    asyncresult.SetAsCompleted(resulte, false);
                }
                else
                {
                    asyncresult.SetAsCompleted(strdata, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }

        }

        /// <summary>
        /// Packages a string AsyncResult and hands it to StartAction, which runs
        /// ActionGetPersistentDataInt.
        /// </summary>
        IAsyncResult IQuaneVelCatalogueNodeInt.BeginGetPersistentData(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(
                                                new ActionParameter(
                                                                new AsyncResult<string>(callback, state),
                                                                ""),
                                                   ActionGetPersistentDataInt);
        }

        /// <summary>
        /// Returns the serialised node produced by ActionGetPersistentDataInt, obtained through
        /// EndActionString.
        /// </summary>
        string IQuaneVelCatalogueNodeInt.EndGetPersistentData(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }
    }
}
