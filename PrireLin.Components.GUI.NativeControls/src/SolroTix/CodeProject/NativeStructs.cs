/*
 * Mirrors native Win32 structures as value types for interop; C# structs use sequential layout by
 * default, so field order sets the memory layout.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SolroTix.CodeProject
{
	/// <summary>
	/// Pack = 1 leaves no padding, so the four bytes sit next to each other.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}

	public struct LOGBRUSH
	{
		public uint lbStyle;
		public uint lbColor;
		public uint lbHatch;
	}

	internal struct MSG
	{
		public IntPtr hwnd;
		public int message;
		public IntPtr wParam;
		public IntPtr lParam;
		public int time;
		/// <summary>
		/// The point is held as two int fields in a row, the layout of an embedded POINT.
		/// </summary>
		public int pt_x;
		public int pt_y;
	}

	internal struct PAINTSTRUCT
	{
		public IntPtr hdc;
		public int fErase;
		public Rectangle rcPaint;
		public int fRestore;
		public int fIncUpdate;
		public int Reserved1;
		public int Reserved2;
		public int Reserved3;
		public int Reserved4;
		public int Reserved5;
		public int Reserved6;
		public int Reserved7;
		public int Reserved8;
	}

	internal struct POINT
	{
		public int x;
		public int y;
	}

	internal struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	internal struct SIZE
	{
		public int cx;
		public int cy;
	}

	internal struct TRACKMOUSEEVENTS
	{
		/// <summary>
		/// cbSize has to hold the struct's size, for example from Marshal.SizeOf, before it is
		/// passed on.
		/// </summary>
		public uint cbSize;
		public uint dwFlags;
		public IntPtr hWnd;
		public uint dwHoverTime;
	}
}
