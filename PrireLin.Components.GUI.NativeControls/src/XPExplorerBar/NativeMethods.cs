/*
 * Declares Win32 functions for loading modules and resources, device contexts, text drawing and
 * messaging, plus the POINT and RECT structures the calls use. Some imports are private and take
 * raw ints; public overloads with the same name accept flag enums and cast them, so callers pass
 * typed flags. POINT and RECT keep Win32's field order and convert to and from System.Drawing
 * types.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
	public sealed class NativeMethods
	{
		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why loading failed when the returned
		/// handle is zero.
		/// </summary>
		[DllImport("Kernel32.dll",CharSet=CharSet.Auto, SetLastError=true)]
		public static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("Kernel32.dll")]
		private static extern IntPtr LoadLibraryEx(string lpfFileName, IntPtr hFile, int dwFlags);

		[DllImport("Kernel32.dll")]
		public static extern bool FreeLibrary(IntPtr hModule);

		/// <summary>
		/// This overload takes a numeric resource type; the next one takes a named type.
		/// </summary>
		[DllImport("Kernel32.dll")]
		public static extern IntPtr FindResource(IntPtr hModule, string lpName, int lpType);
		
		[DllImport("Kernel32.dll")]
		public static extern IntPtr FindResource(IntPtr hModule, string lpName, string lpType);

		[DllImport("Kernel32.dll")]
		public static extern int SizeofResource(IntPtr hModule, IntPtr  hResInfo);

		[DllImport("Kernel32.dll")]
		public static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);

		[DllImport("Kernel32.dll")]
		public static extern int FreeResource(IntPtr hglbResource);

		[DllImport("Kernel32.dll")]
		public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

		[DllImport("User32.dll")]
		public static extern IntPtr LoadBitmap(IntPtr hInstance, long lpBitmapName);

		[DllImport("User32.dll")]
		public static extern IntPtr LoadBitmap(IntPtr hInstance, string lpBitmapName);

		[DllImport("Gdi32.dll")]
		public static extern int GdiFlush();

		[DllImport("User32.dll")]
		public static extern int LoadString(IntPtr hInstance, int uID, StringBuilder lpBuffer, int nBufferMax);

		[DllImport("User32.dll")]
		private static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("Comctl32.dll")]
		public static extern int DllGetVersion(ref DLLVERSIONINFO pdvi);

		/// <summary>
		/// GetProcAddress exists only in an ANSI form, so the name is marshaled as ANSI and looked
		/// up without a suffix.
		/// </summary>
		[DllImport("Kernel32.dll",CharSet=CharSet.Ansi,ExactSpelling=true)]
		public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

		[DllImport("Kernel32.dll")]
		private static extern int SetErrorMode(int uMode);

		/// <summary>
		/// Passes no file handle and casts the flags to the raw int the import takes.
		/// </summary>
		public static IntPtr LoadLibraryEx(string lpfFileName, LoadLibraryExFlags flags)
		{
			return LoadLibraryEx(lpfFileName, IntPtr.Zero, (int)flags);
		}

		public static int SendMessage(IntPtr hwnd, WindowMessageFlags msg, IntPtr wParam, IntPtr lParam)
		{
			return SendMessage(hwnd, (int)msg, wParam, lParam);
		}

		public static int SetErrorMode(SetErrorModeFlags uMode)
		{
			return SetErrorMode((int)uMode);
		}

		
		[DllImport("User32.dll")]
		internal static extern int GetSystemMetrics(int nIndex);

		/// <summary>
		/// Each GetDC must be paired with a ReleaseDC on the same window handle.
		/// </summary>
		[DllImport("User32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("User32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("Gdi32.dll")]
		internal static extern int GetDeviceCaps(IntPtr hDC, int nIndex);


		// select an object into a device content
		// must be used to select a font into the DC before we can use DrawText
		[DllImport("Gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		// release an object loaded into a DC
		// for device context owned by the system, returned by GetDC, we only need to release the font
		[DllImport("Gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		// draw text in the DC
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		internal static extern int DrawText(IntPtr hdc, string lpString, int nCount,
			ref RECT lpRect, DrawTextFlags uFormat);

		// set background mode on DC
		[DllImport("Gdi32.dll")]
		internal static extern int SetBkMode(IntPtr hdc, int iBkMode);

		// set text color on DC
		[DllImport("Gdi32.dll")]
		internal static extern int SetTextColor(IntPtr hdc, int crColor);
	}

	/// <summary>
	/// Field order matches Win32 POINT, so it can be passed to native calls as is.
	/// </summary>
	[Serializable]
	public struct POINT
	{
		public int x;
		public int y;

		public POINT(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static POINT FromPoint(Point p)
		{
			return new POINT(p.X, p.Y);
		}

		public Point ToPoint()
		{
			return new Point(x, y);
		}
	}

	/// <summary>
	/// Stores edges, not a size: right and bottom are coordinates.
	/// </summary>
	[Serializable]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(int left, int top, int right, int bottom)
		{
			this.left = left;	
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public static RECT FromRectangle(Rectangle rect)
		{
			return new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
		}

		public static RECT FromXYWH(int x, int y, int width, int height)
		{
			// E.g. x 10, y 20, width 30, height 40 gives right 40 and bottom 60.
			return new RECT(x, y, x + width, y + height);
		}

		public Rectangle ToRectangle()
		{
			// Inverse of FromXYWH: width is right minus left, so a RECT with right below left
			// yields a negative width.
			return new Rectangle(left, top, right - left, bottom - top);
		}
	}
}
