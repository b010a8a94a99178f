/*
 * Interop layouts for an icon file header with one directory entry and for a DLL version record.
 */
using System;


using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
  internal struct ICONENTRY
  {
    public byte width;
    public byte height;
    public byte numColors;
    public byte reserved;
    public short numPlanes;
    public short bitsPerPixel;
    public int dataSize;
    public int dataOffset;
  }

  /// <summary>
  /// Pack = 2 places entries at offset 6 rather than 8, directly after the three shorts, so the
  /// struct is 22 bytes: a 6-byte header followed by one 16-byte ICONENTRY.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 2)]
  internal struct ICONFILE
  {
    public short reserved;
    public short resourceType;
    public short iconCount;
    public ICONENTRY entries;
  }

  [Serializable()]
  public struct DLLVERSIONINFO
  {
    public int cbSize;
    public int dwMajorVersion;
    public int dwMinorVersion;
    public int dwBuildNumber;
    public int dwPlatformID;
  }

}
