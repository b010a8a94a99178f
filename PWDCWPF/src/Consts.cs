 
using PWDCWPF.Classes;
using PWDCWPF.Classes.General;

namespace PWDCWPF
{
  /// <summary>
  /// Summary description for Consts.
  /// </summary>
  internal class Consts
  {
    /*Registry-Key - Programm*/

    public const string CREG_SETTINGS = "Settings";

    /// <summary>
    /// Holds only constants; the instance constructor does nothing.
    /// </summary>
    public Consts()
    {
    }
  }
}
