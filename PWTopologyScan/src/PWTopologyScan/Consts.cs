/*
 * Holds the add-in's class id and the registry names for its settings; CCLASSID_ADDIN equals the
 * literal id that clsPWAddin passes to its base and to its registry calls.
 */
namespace PWTopologyScan;

public class Consts
{
    public const string CCLASSID_ADDIN = "{626AE439-775D-46E1-AC37-260AED5E0561}";
    public const string CCATALOG_CLASSID_ADDIN = "{4B288AF5-5C9F-4092-A5B5-69E46B101BB5}";
    public const string CCATALOG_UIADDDEVICETOPOLOGYSCAN = "####ADDDEVICETOPOLOGYSCAN####";
    public const string CREG_SETTINGS = "Settings";
    public const string CREG_COLWIDTH = "ColWidth";
    public const string CREG_COLSORT = "ColSort";
    public const string CREG_SPLITPOS = "SplitPosition";
    public const string CREG_USEGENERICDTM = "UseGenericDTM";
    public const string CREG_MASTERCONFIGURATION = "MasterConfiguration";
}
