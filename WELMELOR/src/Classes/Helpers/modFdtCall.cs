using System;
using IxmeLix5;
using Jigfdt.Fdt100;
using PWID.Interfaces;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// Calls into an FDT 1.2 DTM object on behalf of a project node (its tag name is the system
    /// tag); a failing call is logged and answered with "" / false.
    /// </summary>
    internal static class modFdtCall
    {
        internal static string GetParameters(IQuaneVelProjectNode node, IDtmParameter dtmparameter, string parameterpath)
        {
            try
            {
                return dtmparameter.GetParameters(parameterpath, "", node.Tagname) ?? "";
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(node, 1, "IDtmParameter->GetParameters failed: " + ex.Message);
                return "";
            }
        }

        internal static bool SetParameters(IQuaneVelProjectNode node, IDtmParameter dtmparameter, string parameterpath, string xmldocument)
        {
            try
            {
                return dtmparameter.SetParameters(parameterpath, node.Tagname, xmldocument);
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(node, 1, "IDtmParameter->SetParameters failed: " + ex.Message);
                return false;
            }
        }
    }
}
