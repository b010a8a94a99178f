using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PWID.Enumerations;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The local record of a package download, kept in its own file in the local cache: the state
    /// of the download, the downloaded (or partly downloaded) file and its full size, the install
    /// description taken for it, and the last error.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemLocalInstallItem : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "LOCALINSTALLITEM";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemInstall.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstall)) }
        };

        private string m_Error = "";

        public clsDataItemLocalInstallItem() : base(m_SupportedTypeList)
        {
            LocalFile = "";
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Caption { get; set; }

        /// <summary>
        /// The download state as its number, since QuaneVelEnumUpdateInfoDownloadState holds
        /// several names for one value.
        /// </summary>
        [XmlAttribute("State"), System.ComponentModel.DefaultValue(0)]
        public int StateValue { get; set; }

        [XmlIgnore]
        public QuaneVelEnumUpdateInfoDownloadState State
        {
            get { return (QuaneVelEnumUpdateInfoDownloadState)StateValue; }
            set { StateValue = (int)value; }
        }

        /// <summary>
        /// The file name (in the local cache) of the download; "" when there is none.
        /// </summary>
        [XmlAttribute()]
        public string LocalFile { get; set; }

        /// <summary>
        /// The full size of the download, as the server announced it.
        /// </summary>
        [XmlAttribute(), System.ComponentModel.DefaultValue(0L)]
        public long LocalFileSize { get; set; }

        /// <summary>
        /// Setting an error (not empty) makes it pending and stamps its date.
        /// </summary>
        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Error
        {
            get { return m_Error; }
            set
            {
                m_Error = value ?? "";
                if (m_Error != "")
                {
                    IsErrorPending = true;
                    ErrorDateString = DateTime.Now.ToString("o");
                }
            }
        }

        [XmlAttribute("ErrorDate"), System.ComponentModel.DefaultValue("")]
        public string ErrorDateString { get; set; }

        [XmlIgnore]
        public DateTime? ErrorDate
        {
            get
            {
                DateTime date;
                if (!string.IsNullOrEmpty(ErrorDateString) && DateTime.TryParse(ErrorDateString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out date))
                {
                    return date;
                }
                return null;
            }
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue(false)]
        public bool IsErrorPending { get; set; }

        /// <summary>
        /// How much of the download is on disk (the size of the local file in the local cache).
        /// </summary>
        [XmlIgnore]
        public long DonwloadSize
        {
            get
            {
                if (string.IsNullOrEmpty(LocalFile) || string.IsNullOrEmpty(Statics.LocalCachePath))
                {
                    return 0;
                }
                FileInfo info = new FileInfo(Path.Combine(Statics.LocalCachePath, LocalFile));
                return info.Exists ? info.Length : 0;
            }
        }

        /// <summary>
        /// Download progress in percent (100 once loaded).
        /// </summary>
        [XmlIgnore]
        public float Progress
        {
            get
            {
                if (State == QuaneVelEnumUpdateInfoDownloadState.Loaded)
                {
                    return 100;
                }
                long size = LocalFileSize;
                return size > 0 ? Math.Min(100f, (float)DonwloadSize / size * 100f) : 0f;
            }
        }

        public void SetLocalFile(string localfile, long size)
        {
            LocalFile = localfile ?? "";
            LocalFileSize = size;
        }

        /// <summary>
        /// Sets the state; with reseterror a pending error is cleared.
        /// </summary>
        public void SetState(QuaneVelEnumUpdateInfoDownloadState state, bool reseterror)
        {
            State = state;
            if (reseterror)
            {
                m_Error = "";
                IsErrorPending = false;
                ErrorDateString = "";
            }
        }

        /// <summary>
        /// Saves the file that holds this item (in the local cache).
        /// </summary>
        public void SaveChanges()
        {
            clsDataFileBase file = Parent as clsDataFileBase;
            if (file != null)
            {
                file.SaveDataToFile(true, null);
            }
        }
    }
}
