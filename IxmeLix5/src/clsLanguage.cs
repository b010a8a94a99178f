/*
 * Keeps the list of available UI languages and the current selection, and returns translated
 * strings from the selected language's INI file. At construction it scans a language folder for
 * description files. If the default extension was not found, it adds a built-in default entry,
 * then selects the default without notifying anyone. Objects registered through Add are refreshed
 * via Update when a selection change is requested with the update flag. Entries are addressed
 * 1-based internally, while the public index-based members take and return 0-based indexes.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using PWID.Interfaces;

namespace IxmeLix5
{
    public class clsLanguage : clsBase
    {
        private const string MAINSECTION = "Main";

        /// <summary>
        /// One language entry: display name, description file path (empty for the built-in
        /// default), upper-cased extension used as the collection key, help file, and numeric LCID.
        /// </summary>
        private struct LANGUAGE_DESC
        {
            public string name;
            public string file;
            public string extension;
            public string helpfile;
            public int lcid;
        }

        /// <summary>
        /// Language entries keyed by extension. The code addresses them by position from 1 to
        /// Count.
        /// </summary>
        private clsCollection m_LangCol;
        /// <summary>
        /// 1-based position of the selected entry in m_LangCol. SelectedIndex reports it minus one.
        /// </summary>
        private int m_LangIndex;
        private IQuaneVelSystemInformation m_Quanevel;
        /// <summary>
        /// Objects to refresh on a language change, keyed by their ID.
        /// </summary>
        private clsCollection m_UpdateCol;
        /// <summary>
        /// Only stored and returned here, through GenerateLangFile.
        /// </summary>
        private bool m_GenerateLangFile;

        /// <summary>
        /// The language folder base comes from quanevel.Path. The default parameters describe the
        /// entry used when no description file for defext is found.
        /// </summary>
        public clsLanguage(IQuaneVelSystemInformation quanevel, string filename, string helpfile, string defext = "GER", string defname = "Deutsch", int lcid = 1031)
        {
            this.m_LangCol = new clsCollection();
            this.m_UpdateCol = new clsCollection();
            this.m_GenerateLangFile = false;
            this.m_Quanevel = quanevel;
            this.InitialiseLanguageSupport(quanevel.Path, filename, helpfile, defext, defname, lcid);
        }

        /// <summary>
        /// Reads the language files from the given application path instead of the system
        /// information's path; IxmeLix.Language.Classes.Language is built on this.
        /// </summary>
        protected clsLanguage(string path, string filename, string helpfile, string defext, string defname, int lcid)
        {
            this.m_LangCol = new clsCollection();
            this.m_UpdateCol = new clsCollection();
            this.m_GenerateLangFile = false;
            this.InitialiseLanguageSupport(path, filename, helpfile, defext, defname, lcid);
        }

        /// <summary>
        /// Drops the references to both collections and to the system information before the base
        /// dispose. Members that check IsDisposed then return their empty results.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            m_LangCol = null;
            m_UpdateCol = null;
            m_Quanevel = null;
            return base.Dispose(disposing);
        }

        /// <summary>
        /// Fills m_LangCol and selects the default entry. A file named langdesfile.* is accepted
        /// only if its Main section has a non-empty Language value and its File value names the
        /// file itself, compared case-insensitively.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void InitialiseLanguageSupport(string dir, string langdesfile, string stdhelpfile, string defext, string defname, int lcid)
        {
            string path;
            int count;
            string tmpdir;
            string desc;
            int defindex = -1;
            // dir is joined without a separator, so it is expected to end with one: "C:\App\"
            // gives "C:\App\LANGUAGE". If that folder is missing, dir itself is scanned. If
            // neither exists, only the default entry is created.
            tmpdir = dir + "LANGUAGE";
            if (Directory.Exists(tmpdir))
                path = tmpdir;
            else
            {
                tmpdir = dir;
                if (Directory.Exists(tmpdir))
                    path = tmpdir;
                else
                    path = "";
            }
            count = 0;
            if (Strings.StrComp(path, "") != 0)
            {
                // FileSystem.Dir returns one matching name per call and "" when there are no more.
                // The first call sets the pattern, and later calls without arguments continue it.
                for (var file = FileSystem.Dir(path + "\\" + langdesfile + ".*", FileAttribute.Normal); Strings.StrComp(file, "") != 0; file = FileSystem.Dir())
                {
                    file = path + "\\" + file;
                    desc = clsInifile.GetSettingIni(file, MAINSECTION, "Language", "");
                    if (Strings.StrComp(desc, "") != 0 && Strings.StrComp(Strings.UCase(clsFile.StripPath(file)), Strings.UCase(clsInifile.GetSettingIni(file, MAINSECTION, "File", ""))) == 0)
                    {
                        count++;
                        LANGUAGE_DESC lng;
                        lng.name = desc;
                        lng.file = file;
                        lng.extension = Strings.UCase(clsFile.GetExtension(file));
                        // The LCID is stored as hex text: "407" becomes Val("&H407") = 1031. A
                        // missing key reads "0" and gives 0.
                        lng.lcid = (int)Math.Round(Conversion.Val("&H" + clsInifile.GetSettingIni(file, MAINSECTION, "LCID", "0")));
                        lng.helpfile = clsInifile.GetSettingIni(file, MAINSECTION, "Help", stdhelpfile);
                        m_LangCol.Add(lng, lng.extension);
                        // defindex records the matching entry's 0-based position, count - 1.
                        if (Strings.StrComp(lng.extension, defext) == 0)
                            defindex = count - 1;
                    }
                }
            }
            // No description file for defext was found, so a built-in entry without a file is
            // created. While it is selected, GetString returns the callers' default values.
            if (defindex < 0)
            {
                count++;
                LANGUAGE_DESC lng;
                lng.name = defname;
                lng.file = "";
                lng.extension = Strings.UCase(defext);
                lng.lcid = lcid;
                lng.helpfile = stdhelpfile;
                // Passing position 1 puts the default entry first when scanned entries already
                // exist, which matches the defindex 0 set below.
                if (m_LangCol.Count > 0)
                    m_LangCol.Add(lng, lng.extension, 1);
                else
                    m_LangCol.Add(lng, lng.extension);
                defindex = 0;
            }
            // Nothing is registered yet, and false skips Update in any case.
            SetLanguage(defindex, false);
        }

        public bool GenerateLangFile
        {
            get
            {
                return m_GenerateLangFile;
            }
            set
            {
                m_GenerateLangFile = value;
            }
        }

        public string Helpfile
        {
            get
            {
                string helpfile = "";
                if (!IsDisposed)
                {
                    // A missing item makes the cast yield null, so a default entry with a null
                    // help file is used instead of throwing.
                    LANGUAGE_DESC lng = (LANGUAGE_DESC?)m_LangCol.Item(m_LangIndex) ?? default(LANGUAGE_DESC);
                    helpfile = lng.helpfile;
                }
                return helpfile;
            }
        }

        public int LanguageCount
        {
            get
            {
                return m_LangCol.Count;
            }
        }

        /// <summary>
        /// Reads name from section in the selected language's file. It returns defvalue after
        /// dispose, for the built-in entry without a file, or when the key is missing.
        /// </summary>
        public string GetString(string section, string name, string defvalue)
        {
            string result;
            if (IsDisposed)
                result = defvalue;
            else
            {
                string value;
                if (Strings.StrComp(File, "") == 0)
                    value = defvalue;
                else
                    value = clsInifile.GetSettingIni(File, section, name, defvalue);
                result = value;
            }
            return result;
        }

        /// <summary>
        /// Calls Update on each registered object in collection order, positions 1 to Count.
        /// </summary>
        public void Update()
        {
            if (!IsDisposed)
            {
                var cnt = m_UpdateCol.Count;
                for (var index = 1; index <= cnt; index++)
                {
                    ((IPWLanguage)m_UpdateCol.Item(index)).Update();
                }
            }
        }

        /// <summary>
        /// Registers obj under its ID and, if the collection accepts it, updates it at once so it
        /// shows the current language. The return value is the collection's Add result.
        /// </summary>
        public bool Add(IPWLanguage obj)
        {
            bool result;
            bool retval = false;
            if (IsDisposed)
                result = retval;
            else
            {
                retval = m_UpdateCol.Add(obj, obj.ID);
                if (retval)
                    obj.Update();
                result = retval;
            }
            return result;
        }

        /// <summary>
        /// Unregisters by ID only. The object is not updated.
        /// </summary>
        public bool Remove(IPWLanguage obj)
        {
            bool result;
            bool retval = false;
            if (IsDisposed)
                result = retval;
            else
            {
                retval = m_UpdateCol.Remove(obj.ID);
                result = retval;
            }
            return result;
        }

        public string SelectedType
        {
            get
            {
                string type = "";
                if (!IsDisposed)
                {
                    LANGUAGE_DESC lang = (LANGUAGE_DESC?)m_LangCol.Item(m_LangIndex) ?? default(LANGUAGE_DESC);
                    type = lang.extension;
                }
                return type;
            }
        }

        public int SelectedLCID
        {
            get
            {
                int lcid = 0;
                if (!IsDisposed)
                {
                    LANGUAGE_DESC lang = (LANGUAGE_DESC?)m_LangCol.Item(m_LangIndex) ?? default(LANGUAGE_DESC);
                    lcid = lang.lcid;
                }
                return lcid;
            }
        }

        /// <summary>
        /// 0-based: internal position 1 is reported as 0.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return m_LangIndex - 1;
            }
        }

        public string File
        {
            get
            {
                string file = "";
                if (!IsDisposed)
                {
                    LANGUAGE_DESC lang = (LANGUAGE_DESC?)m_LangCol.Item(m_LangIndex) ?? default(LANGUAGE_DESC);
                    file = lang.file;
                }
                return file;
            }
        }

        /// <summary>
        /// The attribute publishes the indexer under the name Name. Indexes are 0-based. An
        /// out-of-range index or a disposed instance gives "".
        /// </summary>
        [IndexerName("Name")]
        public string this[long index]
        {
            get
            {
                string name = "";
                if (!IsDisposed)
                    if ((index >= 0L) & (index < m_LangCol.Count))
                    {
                        LANGUAGE_DESC lang = (LANGUAGE_DESC?)m_LangCol.Item((index + 1)) ?? default(LANGUAGE_DESC);
                        name = lang.name;
                    }
                return name;
            }
        }

        public string get_Type(long index)
        {
            string type = "";
            if (!IsDisposed)
                if ((index >= 0L) & (index < m_LangCol.Count))
                {
                    LANGUAGE_DESC lang = (LANGUAGE_DESC?)m_LangCol.Item((index + 1)) ?? default(LANGUAGE_DESC);
                    type = lang.extension;
                }
            return type;
        }

        /// <summary>
        /// Selects by 0-based index, so 2 stores m_LangIndex 3. Returns true for any index in
        /// range, even if it is already selected. Update runs only when updateflag is set and the
        /// selection actually changed. An out-of-range index returns false and keeps the current
        /// selection.
        /// </summary>
        public bool SetLanguage(int index, bool updateflag)
        {
            bool retvalue = false;
            bool change = false;
            if (!IsDisposed)
            {
                if ((index >= 0) & (index < m_LangCol.Count))
                {
                    retvalue = true;
                    change = (index + 1) != m_LangIndex;
                    m_LangIndex = index + 1;
                }
                if ((updateflag & change))
                    Update();
            }
            return retvalue;
        }

        public int GetLanguageLcid(int index)
        {
            int lcid = 0;
            if (!IsDisposed)
                if ((index >= 0) & (index < m_LangCol.Count))
                {
                    LANGUAGE_DESC lang = (LANGUAGE_DESC?)m_LangCol.Item(index + 1) ?? default(LANGUAGE_DESC);
                    lcid = lang.lcid;
                }
            return lcid;
        }

        /// <summary>
        /// Selects the first entry whose LCID matches. Unlike the other setters, it returns true
        /// only when the selection really changed. A match on the current language therefore
        /// returns false and never triggers Update.
        /// </summary>
        public bool SetLanguageLcid(int lcid, bool updateflag = true)
        {
            bool retvalue = false;
            if (!IsDisposed)
            {
                int cnt = m_LangCol.Count;
                for (var index = 1; index <= cnt; index++)
                {
                    if (lcid == ((LANGUAGE_DESC?)m_LangCol.Item(index) ?? default(LANGUAGE_DESC)).lcid)
                    {
                        if (m_LangIndex != index)
                        {
                            m_LangIndex = index;
                            retvalue = true;
                        }
                        break;
                    }
                }
                if ((updateflag & retvalue))
                    Update();
            }
            return retvalue;
        }

        /// <summary>
        /// typ is upper-cased to match the stored extensions, so "ger" finds "GER". Returns true
        /// whenever a match exists. Update follows only an actual change made with updateflag set.
        /// </summary>
        public bool SetLanguage(string typ, bool updateflag)
        {
            bool retvalue = false;
            int index;
            bool change = false;
            if (!IsDisposed)
            {
                typ = Strings.UCase(typ);
                int cnt = m_LangCol.Count;
                for (index = 1; index <= cnt; index++)
                {
                    if (Strings.StrComp(typ, ((LANGUAGE_DESC?)m_LangCol.Item(index) ?? default(LANGUAGE_DESC)).extension) == 0)
                    {
                        if (m_LangIndex != index)
                        {
                            m_LangIndex = index;
                            change = true;
                        }
                        retvalue = true;
                        break;
                    }
                }
                if ((updateflag & change))
                    Update();
            }
            return retvalue;
        }




    }
}
