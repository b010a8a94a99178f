/*
 * Boolean program parameter stored in the registry as the words EXTERNAL or INTERNAL. Reading
 * ignores case and treats any other text as false; writing maps true to EXTERNAL and false to
 * INTERNAL.
 */
using System;

using Microsoft.VisualBasic.CompilerServices;


namespace QuaneVel
{
    internal class clsProgramParameterUseExternalCatalogScanner : clsProgramParameter
    {
        public clsProgramParameterUseExternalCatalogScanner() : base("CatalogScanner", false, "UseExternalCatalogScanner", "useExternalCatalogScanner")
        {
        }

        protected override object ConvertFromRegistryFormat(string regvalue)
        {
            bool result;
            // Upper-casing first lets "external" or "External" match as well.
            string compareString = regvalue.ToUpper();
            if (Operators.CompareString(compareString, "EXTERNAL", false) == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        protected override string ConvertToRegistryFormat(object value)
        {
            string result;
            if (Conversions.ToBoolean(value))
            {
                result = "EXTERNAL";
            }
            else
            {
                result = "INTERNAL";
            }

            return result;
        }
    }
}
