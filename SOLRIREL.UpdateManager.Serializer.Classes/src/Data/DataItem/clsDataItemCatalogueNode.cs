/*
 * Describes a catalogue node as an XML item. Plain device and DTM fields are stored as attributes,
 * the bitmap and icon as byte elements, and supported protocols, required protocols and device
 * type information as child items. The copying constructor fills it from an
 * IQuaneVelCatalogueNode. When that node also exposes identification information, the constructor
 * asks for it once per required protocol and stores each answer as a
 * clsDataItemDeviceTypeInformation.
 */
using PWID.Classes;
using PWID.Interfaces;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemCatalogueNode : clsDataItemBase
    {
        public const string CELEMENT_NAME = "CATALOGUENODE";

        /// <summary>
        /// Shared by every instance; names the three child element types this node can hold.
        /// </summary>
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

        static clsDataItemCatalogueNode()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemRequiredProtocol.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemRequiredProtocol)));
            m_SupportedTypeList.Add(clsDataItemSupportedProtocol.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemSupportedProtocol)));
            m_SupportedTypeList.Add(clsDataItemDeviceTypeInformation.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDeviceTypeInformation)));
        }

        public clsDataItemCatalogueNode()
            : base(m_SupportedTypeList)
        {
            // DeviceTypeId is marked XmlIgnore, so it is registered here under DEVICETYPEID
            // instead of being handled by XmlSerializer.
            AddRawProperty("DeviceTypeId", "DEVICETYPEID", "DeviceTypeId");

            // ProgId and DtmRootPath have no DefaultValue, so these empty strings are written as
            // attributes even when never set.
            this.ProgId = "";
            this.DtmRootPath = "";
            // Each new node gets a fresh id from clsGuid, including nodes the serializer creates
            // while loading.
            this.Id = clsGuid.GetGuid();

        }
        /// <summary>
        /// Copies a catalogue node from the QuaneVel interface, adding protocols and, when
        /// available, identification data per required protocol.
        /// </summary>
        public clsDataItemCatalogueNode(IQuaneVelCatalogueNode catnod) : this()
        {
            Description = catnod.Description;
            DeviceBitmap = catnod.DeviceBitmap;
            DeviceTypeId = GetXmlStartElement(catnod.DeviceTypeId);
            DeviceTypeVersion = catnod.DeviceTypeVersion;
            DeviceTypeVersionDate = catnod.DeviceTypeVersionDate;
            DTMVersion = catnod.DTMVersion;
            DTMVersionDate = catnod.DTMVersionDate;
            DTMId = catnod.DTMId;
            Group = catnod.Group;
            Icon = catnod.Icon;
            Name = catnod.Name;
            ProgId = catnod.ProgId;
            DtmRootPath = catnod.DtmRootPath;
            SpecVersion = catnod.SpecVersion;
            Vendor = catnod.Vendor;

            // Supported protocols are added before required ones, each as its own child item.
            foreach (QuaneVelProtocol supprot in catnod.SupportedProtocols)
            {
                AddItem(new clsDataItemSupportedProtocol(supprot));
            }
            foreach (QuaneVelProtocol reqprot in catnod.RequiredProtocols)
            {
                AddItem(new clsDataItemRequiredProtocol(reqprot));
            }

            // Identification data is requested only when the source node also implements
            // IQuaneVelCatalogueNodeInfo.
            IQuaneVelCatalogueNodeInfo info = catnod as IQuaneVelCatalogueNodeInfo;
            if (info != null)
            {
                foreach (QuaneVelProtocol reqprot in catnod.RequiredProtocols)
                {
                    // The Begin/End pair is used synchronously: End waits for the call to finish
                    // right away, with a new GUID per request and no callback.
                    IAsyncResult ar = info.BeginGetIdentificationInformation(clsGuid.GetGuid(), reqprot.Id, null, null);
                    Object idinfo = null;
                    if (ar != null)
                    {
                        try
                        {
                            // A failing request is logged as a warning and that protocol is
                            // skipped; the loop continues with the next protocol.
                            idinfo = info.EndGetIdentificationInformation(ar);
                        }
                        catch (Exception ex)
                        {
                            PWDebug.ShowData(enumDebugType.WARNING, "GetIdentificationInformation Exception: " + ex.Message);
                        }
                    }
                    // A null answer, or no IAsyncResult from Begin, adds nothing for that
                    // protocol.
                    if (idinfo != null)
                    {
                        AddItem(new clsDataItemDeviceTypeInformation(reqprot.Id, idinfo));
                    }
                }
            }
        }

        /// <summary>
        /// Attributes marked DefaultValue("") are left out of the XML when they hold an empty
        /// string, because XmlSerializer skips values equal to their default.
        /// </summary>
        [XmlAttribute()] [System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Name2 is not filled by the copying constructor.
        /// </summary>
        [XmlAttribute()] [System.ComponentModel.DefaultValue("")]
        public string Name2 { get; set; }

        [XmlAttribute()] [System.ComponentModel.DefaultValue("")]
        public string DTMId { get; set; }

        [XmlAttribute()] [System.ComponentModel.DefaultValue("")]
        public string Description { get; set; }

        [XmlIgnore, System.ComponentModel.DefaultValue(null)]
        public Bitmap DeviceBitmap { get; set; }

        /// <summary>
        /// The bitmap is stored as BMP bytes in a DEVICEBITMAP element, which XmlSerializer writes
        /// as base64 text.
        /// </summary>
        [XmlElement(ElementName = "DEVICEBITMAP"), System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] DeviceBitmapSerialized
        {
            get
            {
                // A null bitmap gives a null array, so no DEVICEBITMAP element is written.
                if (DeviceBitmap == null) { return null; }
                using (MemoryStream ms = new MemoryStream())
                {
                    DeviceBitmap.Save(ms, ImageFormat.Bmp);
                    return ms.ToArray();
                }
            }
            set
            {
                if (value == null) { DeviceBitmap = null; }
                else
                {
                    // The bitmap keeps reading from its stream, so the stream stays open.
                    DeviceBitmap = new Bitmap(new MemoryStream(value));
                }
            }
        }

        [XmlIgnore, XmlElement(ElementName = "DEVICETYPEID")]
        public string DeviceTypeId { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string DeviceTypeVersion { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string DeviceTypeVersionDate { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string DTMVersion { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string DTMVersionDate { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Group { get; set; }

        [XmlIgnore, System.ComponentModel.DefaultValue(null)]
        public System.Drawing.Icon Icon { get; set; }

        /// <summary>
        /// The getter always returns null, so an "Icon" element is never written; the setter still
        /// loads one if it appears in the XML, and output uses ICON instead.
        /// </summary>
        [XmlElement(ElementName = "Icon"), System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] IconSerializedOld
        {
            get { return null; }
            set
            {
                if (value == null) { Icon = null; }
                else
                {
                    using (MemoryStream ms = new MemoryStream(value))
                    {
                        Icon = new Icon(ms);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the same icon data under the element name ICON, written with Icon.Save and read
        /// back through the Icon stream constructor.
        /// </summary>
        [XmlElement(ElementName = "ICON"), System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] IconSerialized
        {
            get
            {
                if (Icon == null) { return null; }
                using (MemoryStream ms = new MemoryStream())
                {
                    Icon.Save(ms);
                    return ms.ToArray();
                }
            }
            set
            {
                if (value == null) { Icon = null; }
                else
                {
                    using (MemoryStream ms = new MemoryStream(value))
                    {
                        Icon = new Icon(ms);
                    }
                }
            }
        }

        [XmlAttribute()]
        public string ProgId { get; set; }

        [XmlAttribute()]
        public string DtmRootPath { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string SpecVersion { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Vendor { get; set; }
    }
}
