/*
 * Integer enums holding Win32 values for print messages and their flags, error-mode flags, text
 * drawing flags and library loading flags; apart from WindowMessageFlags and the zero-valued
 * defaults, each member is a single bit, so members of one enum can be OR-ed together.
 */
namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
  #region WindowMessageFlags enum

  public enum WindowMessageFlags
  {
    WM_PRINT = 0x00000317,
    WM_PRINTCLIENT = 0x00000318
  }

  #endregion

  #region WmPrintFlags enum

  public enum WmPrintFlags
  {
    PRF_CHECKVISIBLE = 0x00000001,
    PRF_NONCLIENT = 0x00000002,
    PRF_CLIENT = 0x00000004,
    PRF_ERASEBKGND = 0x00000008,
    PRF_CHILDREN = 0x00000010,
    PRF_OWNED = 0x00000020
  }

  #endregion

  #region SetErrorModeFlags enum

  public enum SetErrorModeFlags
  {
    SEM_DEFAULT = 0,
    SEM_FAILCRITICALERRORS = 0x0001,
    SEM_NOGPFAULTERRORBOX = 0x0002,
    SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
    SEM_NOOPENFILEERRORBOX = 0x8000
  }

  #endregion

  #region DrawTextFlags enum

  public enum DrawTextFlags
  {
    /// <summary>
    /// DT_TOP and DT_LEFT are both 0, so OR-ing them in changes nothing; top-left text is what
    /// remains when no vertical or horizontal alignment bit is set, and DT_CENTER | DT_SINGLELINE,
    /// for example, is 0x21.
    /// </summary>
    DT_TOP = 0x00000000,
    DT_LEFT = 0x00000000,
    DT_CENTER = 0x00000001,
    DT_RIGHT = 0x00000002,
    DT_VCENTER = 0x00000004,
    DT_BOTTOM = 0x00000008,
    DT_WORDBREAK = 0x00000010,
    DT_SINGLELINE = 0x00000020,
    DT_EXPANDTABS = 0x00000040,
    DT_TABSTOP = 0x00000080,
    DT_NOCLIP = 0x00000100,
    DT_EXTERNALLEADING = 0x00000200,
    DT_CALCRECT = 0x00000400,
    DT_NOPREFIX = 0x00000800,
    DT_INTERNAL = 0x00001000,
    DT_EDITCONTROL = 0x00002000,
    DT_PATH_ELLIPSIS = 0x00004000,
    DT_END_ELLIPSIS = 0x00008000,
    DT_MODIFYSTRING = 0x00010000,
    DT_RTLREADING = 0x00020000,
    DT_WORD_ELLIPSIS = 0x00040000
  }

  #endregion

  #region LoadLibraryExFlags enum

  public enum LoadLibraryExFlags
  {
    DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
    LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
    LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
    LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010
  }

  #endregion
}
