/*
 * Fixed class ID, ProgID and language ID constants, in a class hidden from COM.
 */
namespace PWFdt12DpcDtm.Classes
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public static class DtmConsts
  {
    public const string CCLASSID = "E05864C9-D888-4769-B961-7D5E11E8A416";
    public const string CPROGID = "PWFdt12DpcDtm";
    public const int CLANGUAGEID = 1033;
  }
}
