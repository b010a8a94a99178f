/*
 * Boolean program parameter stored in the registry as YES or NO. Reading ignores case, so "yes"
 * counts as true, and any other text, such as "TRUE", gives false; writing maps true to YES and
 * everything else to NO.
 */
using System;

using Microsoft.VisualBasic.CompilerServices;


namespace QuaneVel
{
    internal class clsProgramParameterUseUpdateService : clsProgramParameter
    {
        public clsProgramParameterUseUpdateService() : base("UpdateService", true, "UseUpdateService", "useUpdateService")
        {
        }

        protected override object ConvertFromRegistryFormat(string regvalue)
        {
            bool result;
            string compareString = regvalue.ToUpper();
            if (Operators.CompareString(compareString, "YES", false) == 0)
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
                result = "YES";
            }
            else
            {
                result = "NO";
            }

            return result;
        }
    }
}
