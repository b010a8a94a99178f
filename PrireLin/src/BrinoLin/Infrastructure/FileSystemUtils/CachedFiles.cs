using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.FileSystemUtils {
    /// <summary>
    /// This class caches informations about files in the file system.
    /// </summary>
    public class CachedFiles {
        #region fields

        /// <summary>
        /// Holds lower-cased full file paths. A file is listed only once its directory has been
        /// read, so a miss means "not yet known" unless that directory carries areFilesRead.
        /// </summary>
        private readonly StringCollection _allExistingFiles;
        /// <summary>
        /// Maps a directory path to its eDirState flags; a missing key counts as isUnknown.
        /// </summary>
        private readonly Hashtable _allExistingDirs;

        #endregion fields

        #region constructors

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public CachedFiles() {
            _allExistingFiles = new StringCollection();
            _allExistingDirs = new Hashtable();
        }

        #endregion constructors

        /// <summary>
        /// Determines if a file exists in the file system.
        /// </summary>
        /// <param name="pathFile">Path to the file to check.</param>
        /// <returns>True if the file exists.</returns>
        public bool FileExists(string pathFile) {
            Boolean pathIsRooted = Path.IsPathRooted(pathFile);
            // Relative paths are rejected because cache keys are full paths, and the same file
            // would otherwise appear under several keys.
            DbC.Assert(this, pathIsRooted, new LazyString("absolute path required", pathFile));

            // Matching is case-insensitive. C:\A\b.txt and c:\a\B.TXT hit the same entry.
            pathFile = pathFile.ToLower();
            bool exists = _allExistingFiles.Contains(pathFile.ToLower());
            if (!exists) {
                string pathDir = Path.GetDirectoryName(pathFile);
                // A directory whose files were already read is not scanned again, so a file
                // created later is reported as missing for the life of this cache.
                if (pathDir != null && !isDirectoryContentKnown(pathDir)) {
                    readDirectoryPath(pathDir, 0);
                    exists = _allExistingFiles.Contains(pathFile);
                }
            }
            return exists;
        }

        private void readDirectoryPath(string pathDir, int recursionLevel) {
            // The cache is filled only under this lock. Lookups in FileExists run outside it.
            lock (this) {
                if (!string.IsNullOrEmpty(pathDir)) {
                    eDirState dirState = GetDirState(pathDir);
                    if (dirState == eDirState.isUnknown) {
                        string pathDirParent = Path.GetDirectoryName(pathDir);

                        if (null != pathDirParent) {
                            // Walks up to the root first, so each ancestor registers its
                            // subdirectories and this directory becomes isKnown before its own
                            // contents are read.
                            readDirectoryPath(pathDirParent, recursionLevel + 1);
                            dirState = GetDirState(pathDir);
                        } else if (Directory.Exists(pathDir)) {
                            dirState = eDirState.isKnown;
                            _allExistingDirs[pathDir] = dirState;
                        }
                    }

                    if (dirState != eDirState.isUnknown) {
                        if ((dirState & eDirState.areSubDirsRead) == 0)
                            readDirectSubDirs(pathDir, dirState);

                        bool filesAreRead = (dirState & eDirState.areFilesRead) != 0;
                        // Files are read only for the directory that was asked about. Ancestors
                        // get just their subdirectory list.
                        if (recursionLevel == 0 && !filesAreRead)
                            readFiles(pathDir, dirState);
                    }
                }
            }
        }

        private void readDirectSubDirs(string pathDir, eDirState dirState) {
            // A root is never listed by a parent, so it counts as known even without the isKnown
            // flag.
            bool isKnown = (dirState & eDirState.isKnown) != 0 || isRootDir(pathDir);
            bool subDirsRead = (dirState & eDirState.areSubDirsRead) != 0;
            if (isKnown && !subDirsRead) {
                string[] dirs = Directory.GetDirectories(pathDir);
                foreach (string dirName in dirs) {
                    string lowerDirName = dirName.ToLower();
                    eDirState subDirState = GetDirState(lowerDirName);
                    // Each subdirectory must be new here because its parent's listing is read only
                    // once.
                    DbC.Assert(this, subDirState == eDirState.isUnknown, "attempt to overwrite alread read directory information");
                    _allExistingDirs[lowerDirName] = eDirState.isKnown;
                }
                _allExistingDirs[pathDir] = GetDirState(pathDir) | eDirState.areSubDirsRead;
            }
        }

        private void readFiles(string pathDir, eDirState dirState) {
            bool isKnown = (dirState & eDirState.isKnown) != 0 || isRootDir(pathDir);
            bool filesRead = (dirState & eDirState.areFilesRead) != 0;
            if (isKnown && !filesRead) {
                string[] files = Directory.GetFiles(pathDir);

                for (int i = 0; i < files.Length; ++i) {
                    string pathFile = Path.Combine(pathDir, files[i]);
                    _allExistingFiles.Add(pathFile.ToLower());
                }
            }
            // Marked as read even when nothing was listed, so an unknown directory is not retried
            // later.
            _allExistingDirs[pathDir] = GetDirState(pathDir) | eDirState.areFilesRead;
        }

        private bool isDirectoryContentKnown(string pathDir) {
            eDirState dirState = GetDirState(pathDir);
            return ((dirState & eDirState.areFilesRead) != 0);
        }

        private eDirState GetDirState(string pathDir) {
            eDirState dirState = eDirState.isUnknown;
            object o = _allExistingDirs[pathDir];
            if (o != null)
                dirState = (eDirState)o;
            return dirState;
        }

        private bool isRootDir(string pathDir) {
            string dirInquired = Directory.GetDirectoryRoot(pathDir);
            // Compares strings exactly, so the path must match the format GetDirectoryRoot
            // returns, such as a trailing separator.
            return (dirInquired == pathDir);
        }

        #region local helper classes

        /// <summary>
        /// This enumeration represents the states in which a directory information in the cache can be.
        /// </summary>
        [Flags]
        private enum eDirState {
            /// <summary>
            /// The directory is not known by the cache, means: nothing is known about the directory.
            /// </summary>
            isUnknown = 0,

            /// <summary>
            /// The directory is known by the cache. It is at least represented through an association in _allExistingDirs.
            /// </summary>
            isKnown = 1,

            /// <summary>
            /// The cache has read all direct sub directories of the registered and marked directory.
            /// </summary>
            areSubDirsRead = 2,

            /// <summary>
            /// The cache has indexed all files inside the marked directory.
            /// </summary>
            areFilesRead = 4
        }

        #endregion local helper classes
    }
}
