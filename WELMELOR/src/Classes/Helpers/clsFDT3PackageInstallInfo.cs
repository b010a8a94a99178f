/*
 * Tracks which FDT3 package files, .dtmpkg and .zip, in a fixed folder under the common
 * application data folder are already installed, identified by name and size. Installed entries
 * come from a pipe-separated info file in that folder and are cached in a static list on first
 * use. FactoryGetNewPackageList reports files on disk that match no cached entry, and
 * FactoryUpdatePackageList records one package in the cache and rewrites the info file. Two
 * entries are equal when their sizes match and their names match ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using IxmeLix5;

namespace WELMELOR.Classes.Helpers
{
    internal class clsFDT3PackageInstallInfo
    {
        public static string Fdt3PackagePath { get; private set; }

        private const string CFDT3PACKAGEINFOFILE = "FDT3PACKAGEINFO.DAT";

        /// <summary>
        /// Null until FactoryGetInstalledPackageList first runs, then kept and changed in place by
        /// FactoryUpdatePackageList; the info file is not read again.
        /// </summary>
        private static List<clsFDT3PackageInstallInfo> m_InstalledPackageList;


        static clsFDT3PackageInstallInfo()
        {
           Fdt3PackagePath = Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuaneVel Consortium e.V\", @"FDT3Package");
        }
        /// <summary>
        /// Used only by the loader, which sets name and size from the info file.
        /// </summary>
        private clsFDT3PackageInstallInfo() {}

        /// <summary>
        /// Takes the file's name without its directory and its size in bytes.
        /// </summary>
        private clsFDT3PackageInstallInfo(FileInfo info)
        {
            FileName = info.Name;
            FileSize = info.Length;
        }

        public string FileName { get; private set; }

        public long FileSize { get; private set; }

        public static void FactoryUpdatePackageList(clsFDT3PackageInstallInfo newitem)
        {
            List<clsFDT3PackageInstallInfo> plist = FactoryGetInstalledPackageList();

            // try find it
            foreach (clsFDT3PackageInstallInfo tinfo in plist)
            {
                if (tinfo.FileName == newitem.FileName)
                {
                    // Removes the first entry with exactly the same name, compared
                    // case-sensitively here unlike ==; plist is the cached list itself, so the
                    // cache changes too.
                    plist.Remove(tinfo);
                    break;
                }
            }

            // add ist
            plist.Add(newitem);
            var opdata = new System.Text.StringBuilder();
            foreach (clsFDT3PackageInstallInfo item in plist)
            {
                // file exists?
                if (File.Exists(Path.Combine(Fdt3PackagePath, item.FileName)))
                {
                    // Each line is name|size, such as pkg.zip|2048, the form the loader parses;
                    // entries whose file is gone stay in the cache but are left out of the file.
                    opdata.AppendLine(string.Format("{0}|{1}", item.FileName, item.FileSize));
                }
            }
            // Overwrites the whole info file.
            File.WriteAllText(Path.Combine(Fdt3PackagePath, CFDT3PACKAGEINFOFILE), opdata.ToString());
        }

        public static List<clsFDT3PackageInstallInfo> FactoryGetNewPackageList()
        {
            List<clsFDT3PackageInstallInfo> plist = new List<clsFDT3PackageInstallInfo>();

            if (Directory.Exists(Fdt3PackagePath))
            {
                // Packages are listed .dtmpkg first, then .zip; a missing folder gives an empty
                // list.
                string[] fl = Directory.GetFiles(Fdt3PackagePath, "*.dtmpkg");
                if (fl != null && fl.Length > 0)
                {
                    foreach (string name in fl)
                    {
                        clsFDT3PackageInstallInfo info = new clsFDT3PackageInstallInfo(new FileInfo(name));
                        // A file counts as new when no installed entry has its name and size, so a
                        // file replaced with one of a different size is new again.
                        if (!FactoryIsItemInstalled(info))
                            plist.Add(info);
                    }
                }

                fl = Directory.GetFiles(Fdt3PackagePath, "*.zip");
                if (fl != null && fl.Length > 0)
                {
                    foreach (string name in fl)
                    {
                        clsFDT3PackageInstallInfo info = new clsFDT3PackageInstallInfo(new FileInfo(name));
                        if (!FactoryIsItemInstalled(info))
                            plist.Add(info);
                    }
                }
            }

            return plist;
        }

        public static bool FactoryIsItemInstalled(clsFDT3PackageInstallInfo item)
        {
            bool breturn = false;

            foreach (clsFDT3PackageInstallInfo tinfo in FactoryGetInstalledPackageList())
            {
                // Uses the overloaded ==, not reference equality.
                if (item == tinfo)
                {
                    breturn = true;
                    break;
                }
            }

            return breturn;
        }

        public static List<clsFDT3PackageInstallInfo> FactoryGetInstalledPackageList()
        {
            if (m_InstalledPackageList == null)
            {
                m_InstalledPackageList = new List<clsFDT3PackageInstallInfo>();
                string fn = Path.Combine(Fdt3PackagePath, CFDT3PACKAGEINFOFILE);
                if (File.Exists(fn))
                {
                    foreach (string line in File.ReadAllLines(fn))
                    {
                        // Lines with fewer than two parts are skipped.
                        string[] parts = line.Split('|');
                        if (parts.Length >= 2)
                        {
                            long length = 0L;
                            try
                            {
                                // A size that fails to convert stays 0, and like any size of 0 or
                                // less the line is dropped: pkg.zip|2048 loads, pkg.zip|abc does
                                // not.
                                length = Convert.ToInt64(parts[1]);
                            }
// ReSharper disable once EmptyGeneralCatchClause
                            catch { }

                            if (length > 0)
                            {
                                m_InstalledPackageList.Add(new clsFDT3PackageInstallInfo
                                {
                                    FileName = parts[0],
                                    FileSize = length
                                });
                            }
                        }
                    }
                }
            }
            return m_InstalledPackageList;
        }

        public static bool operator ==(clsFDT3PackageInstallInfo p1, clsFDT3PackageInstallInfo p2)
        {
            bool breturn = false;

            // The same reference, including both null, is equal and one null is not; otherwise
            // pkg.zip of 2048 bytes equals PKG.ZIP of 2048 bytes but not pkg.zip of 2049.
            if (ReferenceEquals(p1, p2))
                breturn = true;
            else if (!ReferenceEquals(p1, null) && !ReferenceEquals(p2, null))
                breturn = p1.FileSize == p2.FileSize && String.Compare(p1.FileName, p2.FileName, true) == 0;

            return breturn;
        }

        public static bool operator !=(clsFDT3PackageInstallInfo p1, clsFDT3PackageInstallInfo p2)
        {
            return !(p1 == p2);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "HeapView.BoxingAllocation")]
        public override bool Equals(object obj)
        {
            // A null or other-typed object becomes null through as, and == then gives false
            // because this is not null.
            return this == (obj as clsFDT3PackageInstallInfo);
        }

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the name hash and the size with 17 and 23 in unchecked arithmetic, so
                // overflow wraps instead of throwing.
                int hashcode = 17;
                hashcode = hashcode * 23 + (FileName != null ? FileName.GetHashCode() : 0);
                hashcode = hashcode * 23 + FileSize.GetHashCode();

                return hashcode;
            }
        }
    }
}
