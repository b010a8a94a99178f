/*
 * Static file-system helpers: splitting path strings with 1-based scans in the Visual Basic style,
 * getting the temp folder and temp file names from the Win32 API, checking existence, locks and
 * hashes, deleting and copying without raising errors, and editing ACLs. TempFile produces temp
 * names. It falls back to TempPath when the folder argument is empty and to a counter-based name
 * when the API call fails. StripPath and GetPath share the same last-separator scan and split the
 * path at that position. AddDirSep is used by CopyDirectory and TempPath. The only shared state is
 * the fallback counter.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using Microsoft.VisualBasic;

namespace IxmeLix5
{
    public class clsFile
    {
        private const short MAX_PATH = 260;

        /// <summary>
        /// Counts the fallback names TempFile hands out in this process. It only grows, so each
        /// fallback name differs from the earlier ones.
        /// </summary>
        private static int tmpcnt;

        /// <summary>
        /// Both imports use the ANSI entry points with VBByRefStr marshalling. The API writes into
        /// the caller's preallocated string and the changed text is copied back into the ref
        /// argument, which is why callers pass space-filled buffers.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetTempFileNameA", SetLastError = true, CharSet = CharSet.Ansi,
         ExactSpelling = true)]
        private static extern int GetTempFileName(
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPath,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpPrefixString,
          int wUnique,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpTempFileName);
        [DllImport("kernel32", EntryPoint = "GetTempPathA", SetLastError = true, CharSet = CharSet.Ansi,
         ExactSpelling = true)]
        private static extern int GetTempPath(
          int nBufferLength,
          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpBuffer);

        /// <summary>
        /// True only for a non-blank path whose root is more than a lone separator. "C:\data\a.txt"
        /// (root "C:\") passes; "\data\a.txt" (root "\") and "data\a.txt" (not rooted) do not. Any
        /// exception from the Path calls yields false.
        /// </summary>
        public static bool IsFullPath(string filepath)
        {
            bool rtnvalue = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(filepath)
                    && Path.IsPathRooted(filepath)
                    && !Path.GetPathRoot(filepath).Equals(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    rtnvalue = true;
            }
            catch (Exception ex)
            {
            }
            return rtnvalue;
        }

        /// <summary>
        /// Case-insensitive match against two template codes, given without a leading dot, as
        /// GetExtension returns them. A null extension gives false. The non-short-circuit | makes
        /// both comparisons run every time.
        /// </summary>
        public static bool IsTemplateExtension(string extension) => 
            string.Compare(extension, "TP6", ignoreCase: true) == 0 |
            string.Compare(extension, "TP5", ignoreCase: true) == 0;

        /// <summary>
        /// Grants the built-in Users group full control of one file: it reads the file's ACL, adds
        /// an allow rule and writes the ACL back. Failures go to PWDebug.ShowException instead of
        /// being thrown, and TraceOut is then not reached.
        /// </summary>
        public static void AllowAllAccess(string filename)
        {
            try
            {
                PWDebug.TraceIn();
                // The group is found by its well-known SID and then translated to an account name,
                // so the lookup does not depend on the localized group name.
                NTAccount account = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount)) as NTAccount;
                FileSecurity fileSecurity = File.GetAccessControl(filename);
                // The rule carries no inheritance flags and so applies to this file alone.
                fileSecurity.AddAccessRule(new FileSystemAccessRule(account, FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(filename, fileSecurity);

                PWDebug.TraceOut();
            }
            catch (Exception exp)
            {
                PWDebug.ShowException(exp);
            }
        }

        /// <summary>
        /// Reports a file as locked when opening it for exclusive read fails with an IOException. A
        /// missing file also gives true, because FileNotFoundException derives from IOException.
        /// Other exceptions, such as UnauthorizedAccessException, propagate to the caller.
        /// </summary>
        public static bool IsFileLocked(string filename)
        {
            bool result = false;
            FileStream stream = null;
            try
            {
                stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                result = true;
            }
            finally
            {
                // A successful open is only a probe. The stream is closed at once so the check
                // itself does not keep the file locked.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the system temp folder as written by GetTempPath, with the space padding and a
        /// trailing null removed.
        /// </summary>
        public static string TempPath()
        {
            string sFolder = Strings.Space(1024);
            GetTempPath(1023, ref sFolder);
            sFolder = Strings.Trim(sFolder);
            // If a null character is still last after trimming, it is cut off so the result ends
            // with the folder text.
            if (Strings.StrComp(Strings.Right(sFolder, 1), "\0") == 0)
            {
                sFolder = Strings.Left(sFolder, Strings.Len(sFolder) - 1);
            }
            AddDirSep(sFolder);
            return sFolder;
        }

        /// <summary>
        /// Returns a unique temp file name in directory, using the system temp folder when
        /// directory is empty. With wUnique 0 the API itself creates an empty file under the
        /// returned name, so the name is reserved on disk.
        /// </summary>
        public static string TempFile(string directory)
        {
            if (Strings.StrComp(directory, "") == 0)
            {
                directory = TempPath();
            }
            // 270 characters is more than the 260-character MAX_PATH, leaving room for a
            // full-length path plus its terminator.
            string buf = Strings.Space(270);
            short pos;
            string prefix = "QuaneVel";
            // On failure a name is built from a per-process counter, for example the 3rd fallback
            // gives "<dir>\QuaneVel0003.tmp"; this file is not created.
            if (GetTempFileName(ref directory, ref prefix, 0, ref buf) == 0)
            {
                tmpcnt++;
                buf = directory + "\\QuaneVel" + Strings.Format(tmpcnt, "0000") + ".tmp";
            }
            // Trim removes the space padding, and the null scan below cuts off whatever follows
            // the API's terminator, so "...\x.tmp\0" keeps "...\x.tmp". Fallback names contain no
            // null and pass through unchanged.
            string tmpname = Strings.Trim(buf);
            pos = (short)Strings.InStr(tmpname, "\0", CompareMethod.Binary);
            if (pos > 0)
            {
                tmpname = Strings.Left(tmpname, pos - 1);
            }
            return tmpname;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static void ExtKill(string File)
        {
            try
            {
                FileSystem.Kill(File);
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static void ExtFileCopy(string File, string newfile)
        {
            // The target is deleted first so an existing file does not block the copy. Both steps
            // swallow errors, so a caller that needs certainty must check FileExist(newfile)
            // afterwards.
            if (FileExist(newfile))
            {
                ExtKill(newfile);
            }
            try
            {
                FileSystem.FileCopy(File, newfile);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Null or empty names give false without touching the file system. Otherwise File.Exists
        /// decides, and it returns false for directories.
        /// </summary>
        public static bool FileExist(string srcfile)
        {
            bool exist = false;
            if (!string.IsNullOrEmpty(srcfile))
            {
                exist = File.Exists(srcfile);
            }
            return exist;
        }

        /// <summary>
        /// Walks backwards from the last character, prepending each one, until it meets a dot or a
        /// separator. "a\b.txt" gives "txt". "C:\v1.2\readme" meets '\' before any dot and gives
        /// "". The dot itself is never included.
        /// </summary>
        public static string GetExtension(string File)
        {
            string ext = "";
            int pos = Strings.Len(File);
            while (pos > 0)
            {
                string ch = Strings.Mid(File, pos, 1);
                if (Strings.StrComp(ch, "\\") == 0 | Strings.StrComp(ch, "/") == 0)
                {
                    ext = "";
                    break;
                }
                else if (Strings.StrComp(ch, ".") == 0)
                {
                    break;
                }
                ext = ch + ext;
                pos += -1;
            }
            return ext;
        }

        /// <summary>
        /// Returns the part after the last separator. Backslashes are searched first, and only a
        /// path with no backslash at all is split at its last '/'. In "C:\x\y.txt" the last '\' is
        /// at 1-based position 5, so Right(10 - 5) gives "y.txt". A string with no separator comes
        /// back whole because last stays 0.
        /// </summary>
        public static string StripPath(string File)
        {
            string name;
            short pos = 0;
            short last = 0;
            pos = (short)Strings.InStr(File, "\\", CompareMethod.Binary);
            if (pos > 0)
            {
                while (pos != 0)
                {
                    last = pos;
                    pos = (short)Strings.InStr(last + 1, File, "\\", CompareMethod.Binary);
                }
            }
            else
            {
                pos = (short)Strings.InStr(File, "/", CompareMethod.Binary);
                while (pos != 0)
                {
                    last = pos;
                    pos = (short)Strings.InStr(last + 1, File, "/", CompareMethod.Binary);
                }
            }
            // With mixed separators only backslashes count, so "a/b\c/d" returns "c/d".
            name = Strings.Right(File, Strings.Len(File) - last);
            return name;
        }

        /// <summary>
        /// Right-trims, then appends a backslash unless the text already ends in '\' or '/'.
        /// "C:\tmp" becomes "C:\tmp\", while "C:/tmp/" is kept as is.
        /// </summary>
        public static string AddDirSep(string strPathName)
        {
            strPathName = Strings.RTrim(strPathName);
            if (Strings.StrComp(Strings.Right(strPathName, Strings.Len("/")), "/") != 0 && Strings.StrComp(Strings.Right(strPathName, Strings.Len("\\")), "\\") != 0)
            {
                strPathName += "\\";
            }
            return strPathName;
        }

        /// <summary>
        /// Uses the same backslash-first scan as StripPath but returns everything up to and
        /// including the last separator. "C:\x\y.txt" gives "C:\x\" and a bare name gives "".
        /// </summary>
        public static string GetPath(string File)
        {
            var path = new string[2] { "\\", "/" };
            short pos = 0;
            short last = 0;
            pos = (short)Strings.InStr(File, path[0], CompareMethod.Binary);
            if (pos > 0)
            {
                while (pos != 0)
                {
                    last = pos;
                    pos = (short)Strings.InStr(last + 1, File, path[0], CompareMethod.Binary);
                }
            }
            else
            {
                pos = (short)Strings.InStr(File, path[1], CompareMethod.Binary);
                while (pos != 0)
                {
                    last = pos;
                    pos = (short)Strings.InStr(last + 1, File, path[1], CompareMethod.Binary);
                }
            }
            return Strings.Left(File, last);
        }

        /// <summary>
        /// Recursively copies all files and subfolders of src into dst, creating folders as needed
        /// and overwriting existing files. When role is given, it is added to the ACL of each
        /// copied file and subfolder, but not to dst itself. Exceptions are not caught, so a
        /// failure stops the copy part-way.
        /// </summary>
        public static void CopyDirectory(string src, string dst, FileSystemAccessRule role = null)
        {
            dst = clsFile.AddDirSep(dst);

            if (!Directory.Exists(dst))
                Directory.CreateDirectory(dst);

            string file;
            foreach (string folder in Directory.GetFileSystemEntries(src))
            {
                // Entries come back as full paths. Only their name part is joined onto dst, which
                // AddDirSep has already given a trailing separator.
                file = dst + Path.GetFileName(folder);

                if (Directory.Exists(folder))
                {
                    clsFile.CopyDirectory(folder, file, role);

                    // A subfolder receives the rule only after the recursive call has copied its
                    // contents.
                    if (role != null)
                    {
                        var dSecurity = Directory.GetAccessControl(file);
                        dSecurity.AddAccessRule(role);
                        Directory.SetAccessControl(file, dSecurity);
                    }
                }
                else
                {
                    File.Copy(folder, file, overwrite: true);

                    if (role != null)
                    {
                        var fSecurity = File.GetAccessControl(file);
                        fSecurity.AddAccessRule(role);
                        File.SetAccessControl(file, fSecurity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the SHA-256 digest of the file's content as 64 upper-case hex digits, two per
        /// byte. A missing or unreadable file throws from OpenRead.
        /// </summary>
        public static string GetFileHash(string filename)
        {
            string hexstring = "";
            using (FileStream stream = File.OpenRead(filename))
            {
                using (SHA256 sha = SHA256.Create())
                {
                    foreach (byte checksum in sha.ComputeHash(stream))
                    {
                        hexstring += checksum.ToString("X2");
                    }
                }
            }
            return hexstring;
        }



    }
}
