// Stand-in for LogicNP.FileViewControl (LogicNP FileView) and LogicNP.FolderViewControl (LogicNP
// FolderView): the shell item identifier. Each library has its own; LogicNP.FolderViewControl.csproj
// compiles this file into its namespace (FOLDERVIEW).
using System;
using System.Runtime.InteropServices;

#if FOLDERVIEW
namespace LogicNP.FolderViewControl
#else
namespace LogicNP.FileViewControl
#endif
{
	/// <summary>
	/// Identifies a folder, as a shell PIDL does. Here it holds the folder's file system path in
	/// unmanaged memory (LPI points at it as a zero-terminated UTF-16 string), so that it can be
	/// copied, freed and handed to another control by its pointer the way PIDLs are.
	/// </summary>
	public class PIDL
	{
		private IntPtr lpi;

		public PIDL(IntPtr lpi)
		{
			this.lpi = lpi;
		}

		internal static PIDL FromPath(string path)
		{
			return new PIDL(Marshal.StringToHGlobalUni(path));
		}

		/// <summary>The pointer to the identifier (IntPtr.Zero once freed).</summary>
		public IntPtr LPI
		{
			get { return lpi; }
		}

		internal string Path
		{
			get { return lpi == IntPtr.Zero ? null : Marshal.PtrToStringUni(lpi); }
		}

		internal void Free()
		{
			if (lpi != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(lpi);
				lpi = IntPtr.Zero;
			}
		}
	}

	/// <summary>
	/// The shell folders by their CSIDL numbers (the same numbers as Environment.SpecialFolder).
	/// </summary>
	public enum SpecialFolders
	{
		Desktop = 0x0000,
		Programs = 0x0002,
		Personal = 0x0005,
		Favorites = 0x0006,
		Startup = 0x0007,
		Recent = 0x0008,
		SendTo = 0x0009,
		StartMenu = 0x000b,
		MyMusic = 0x000d,
		DesktopDirectory = 0x0010,
		Templates = 0x0015,
		CommonPrograms = 0x0017,
		ApplicationData = 0x001a,
		LocalApplicationData = 0x001c,
		InternetCache = 0x0020,
		Cookies = 0x0021,
		History = 0x0022,
		CommonApplicationData = 0x0023,
		System = 0x0025,
		ProgramFiles = 0x0026,
		MyPictures = 0x0027,
	}

	/// <summary>
	/// The PIDL helpers of a FileView or FolderView.
	/// </summary>
	public class ShellUtilities
	{
		/// <summary>A new PIDL of the special folder; the caller frees it.</summary>
		public PIDL GetSpecialFolderPIDL(SpecialFolders folder)
		{
			return PIDL.FromPath(GetSpecialFolderPath(folder));
		}

		/// <summary>A new PIDL of the same folder; the caller frees it.</summary>
		public PIDL PIDLCopy(PIDL pidl)
		{
			return pidl == null ? null : PIDL.FromPath(pidl.Path);
		}

		public void PIDLFree(PIDL pidl)
		{
			if (pidl != null)
				pidl.Free();
		}

		/// <summary>
		/// The folder's path on this machine; where the system names none (the desktop under
		/// Mono, for one), the root of the file system.
		/// </summary>
		internal static string GetSpecialFolderPath(SpecialFolders folder)
		{
			string path = Environment.GetFolderPath((Environment.SpecialFolder)(int)folder);
			if (string.IsNullOrEmpty(path) || !System.IO.Directory.Exists(path))
				path = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			return path;
		}
	}
}
