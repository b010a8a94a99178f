/*
 * Remembers, per DTM id and name, when a catalogue node was last added, in a static dictionary
 * shared by all callers and guarded by a lock on it. The dictionary is filled from a
 * semicolon-separated file in the common app settings folder on the first Get or Set, and
 * SaveNodeList writes it back only after a Set has changed it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using IxmeLix5;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// management calss for last access to catalogue node (time and count)
    /// </summary>
    internal class clsCatalogueNodeLastAccess
    {
        /// <summary>
        /// File name of the store, combined with the common app settings path.
        /// </summary>
        private const string CLASTCATALOGUEACCESSDATEFILE = "LastCatalogueNodeAccess.dat";

        /// <summary>
        /// Keys are dtmid and dtmname joined by a pipe, so id id1 with name name1 gives the key
        /// id1|name1.
        /// </summary>
        private static readonly Dictionary<string,clsCatalogueNodeLastAccess> m_NodeList = new Dictionary<string, clsCatalogueNodeLastAccess>();
        /// <summary>
        /// Set by SetLastCatalogueNodeAddDate and never reset, so once set every later SaveNodeList
        /// rewrites the file.
        /// </summary>
        private static bool m_NodeListChanged = false;
        /// <summary>
        /// Null means the file was never read; any other value, even empty, stops FillNodeList from
        /// reading again.
        /// </summary>
        private static string m_StateFileName = null;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="dtmid"></param>
        /// <param name="lastadddate"></param>
        public clsCatalogueNodeLastAccess(string dtmid, DateTime lastadddate)
        {
            DtmId = dtmid;
            LastAddDate = lastadddate;
        }

        /// <summary>
        /// dtmid
        /// </summary>
        public String DtmId { get; private set; }

        /// <summary>
        /// last add time
        /// </summary>
        public DateTime LastAddDate { get; set; }

        #region statics

        private static void FillNodeList(clsPWDO pwdo)
        {
            try
            {
                lock (m_NodeList)
                {
                    if (m_StateFileName == null)
                    {
                        // Set before the path is built, so if building the path or reading the
                        // file throws, later calls do not retry and the list keeps what was
                        // loaded.
                        m_StateFileName = "";
                        // setup filename
                        m_StateFileName = Path.Combine(pwdo.PWPOUiKernel.SystemInformation.CommonAppSettingsPath, CLASTCATALOGUEACCESSDATEFILE);
                        // if exists -> insert data
                        if (File.Exists(m_StateFileName))
                        {
                            foreach (string s in File.ReadAllLines(m_StateFileName))
                            {
                                // Each line is key;timestamp; a line with fewer than two parts or
                                // a timestamp not in the exact pattern is skipped.
                                string[] parts = s.Split(';');
                                DateTime ts;
                                if (parts.Length >= 2 &&
                                    DateTime.TryParseExact(parts[1], "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out ts))
                                {
                                    // A later line with the same key replaces an earlier one.
                                    m_NodeList[parts[0]] = new clsCatalogueNodeLastAccess(parts[0], ts);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        public static DateTime? GetLastCatalogueNodeAddDate(clsPWDO pwdo, string dtmid, string dtmname)
        {
            DateTime? tReturn = null;

            FillNodeList(pwdo);

            lock (m_NodeList)
            {
                string sz = dtmid + "|" + dtmname;
                // The result stays null when the pair was never recorded.
                if (m_NodeList.ContainsKey(sz))
                {
                    tReturn = m_NodeList[sz].LastAddDate;
                }
            }
            
            return tReturn;
        }

        public static void SetLastCatalogueNodeAddDate(clsPWDO pwdo, string dtmid, string dtmname, DateTime date)
        {
            FillNodeList(pwdo);

            lock (m_NodeList)
            {
                string sz = dtmid + "|" + dtmname;
                // DtmId holds the combined key here, as it does for entries read from the file.
                m_NodeList[sz] = new clsCatalogueNodeLastAccess(sz, date);
                m_NodeListChanged = true;
            }
        }

        public static void SaveNodeList()
        {
            lock (m_NodeList)
            {
                // Nothing is written until a Set has happened in this process.
                if (m_NodeListChanged)
                {
                    // write file
                    using (StreamWriter fs = new StreamWriter(m_StateFileName))
                    {
                        // foreach enty of dickeyus
                        foreach (var kpv in m_NodeList)
                        {
                            // Same pattern as the parse in FillNodeList, to the second and culture
                            // independent, so saved values read back unchanged apart from
                            // fractions of a second.
                            fs.WriteLine(kpv.Key + ";" + kpv.Value.LastAddDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                        }
                        fs.Close();
                    }
                    // fix rights
                    clsFile.AllowAllAccess(m_StateFileName);
                }
            }
        }
        #endregion
    }
}
