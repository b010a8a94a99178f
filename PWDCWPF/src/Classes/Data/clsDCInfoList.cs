/*
 * Loads data-description files of one concrete type T into a list with no duplicate hash keys,
 * from a directory or an explicit file list. Each file with the matching extension is parsed as
 * XML. A file that fails to load, lacks a PWDC/PWDC_DESCRIPTION element, or yields an invalid
 * object is skipped without error. Hash keys are compared case-insensitively using the invariant
 * culture.
 */
using PWDCWPF.Classes.Data.DataFile;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace PWDCWPF.Classes.Data
{
    public class clsDCInfoList<T> : List<clsDataFileBase> where T : clsDataFileBase
    {

        #region constructors

        /// <summary>
        /// Reads every file matching the pattern in the directory; a missing directory gives an
        /// empty list.
        /// </summary>
        internal clsDCInfoList(string scanlistdir, clsModel model)
        {
            m_Model = model;
            LoadScanDescriptionList(scanlistdir);
        }

        /// <summary>
        /// The file list must not be null because ToArray is called on it; its entries still go
        /// through the extension check.
        /// </summary>
        internal clsDCInfoList(List<string> filelist, clsModel model)
        {
            m_Model = model;
            LoadScanDescriptionList(filelist.ToArray());
        }

        #endregion

        #region private
        protected void LoadScanDescriptionList(string[] files)
        {
            // Each load starts from an empty list, so earlier entries are dropped.
            this.Clear();
            if (files != null)
            {
                foreach (string file in files)
                {
                    // Substring(1) strips the leading '*' from the pattern to get ".pwdc", and the
                    // comparison ignores case, so "a.PWDC" passes.
                    if (string.Compare(Path.GetExtension(file), CSCANLISTPATTERN.Substring(1), true) == 0)
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        // A null resolver stops the XML loader from fetching external resources
                        // the document refers to.
                        xmldoc.XmlResolver = null;
                        try
                        {
                            xmldoc.Load(file);
                        }
                        catch (Exception)
                        {
                            // A file that cannot be read or parsed is marked null and skipped
                            // below.
                            xmldoc = null;
                        }
                        if (xmldoc != null)
                        {
                            XmlElement xNode = (XmlElement)xmldoc.DocumentElement.SelectSingleNode("//PWDC/PWDC_DESCRIPTION");
                            if (xNode != null)
                            {
                                // T needs a public parameterless constructor, since
                                // Activator.CreateInstance is given only the type.
                                T pwdc = (T)Activator.CreateInstance(typeof(T));
                                pwdc.LoadData(file, xNode);
                                if (pwdc.IsValid)
                                {
                                    // Only the first file with a given hash key is kept, so file
                                    // order decides which duplicate survives.
                                    AddUnique(pwdc);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        private const string CSCANLISTPATTERN = "*.pwdc";

        private clsModel m_Model;

        /// <summary>
        /// Linear search; returns the first item whose key matches ignoring case, or null when none
        /// does.
        /// </summary>
        public clsDataFileBase GetItemByHashkey(string hashkey)
        {
            clsDataFileBase dfb = null;
            foreach (clsDataFileBase df in this)
            {
                if (string.Compare(df.Hashkey, hashkey, true, CultureInfo.InvariantCulture) == 0)
                {
                    dfb = df;
                    break;
                }
            }
            return dfb;
        }

        public void AddUnique(clsDataFileBase file)
        {
            if (!ContainsHashkey(file.Hashkey))
            {
                Add(file);
            }
        }

        public bool ContainsHashkey(string hashkey)
        {
            bool contains = false;
            foreach (clsDataFileBase df in this)
            {
                if (string.Compare(df.Hashkey, hashkey, true, CultureInfo.InvariantCulture) == 0)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        protected void LoadScanDescriptionList(string scanlistdir)
        {
            string[] dcfiles = null;
            if (Directory.Exists(scanlistdir))
            {
                dcfiles = Directory.GetFiles(scanlistdir, CSCANLISTPATTERN);
            }
            LoadScanDescriptionList(dcfiles);
        }
        //=========================================================================

        private object m_LockObject = new object();
    }
}
