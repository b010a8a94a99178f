/*
 * Returns a fixed string for the assembly that declares the given type, chosen by that assembly's
 * simple name and, for SmartUI and Grid, by its version.
 */
using System;
using System.Reflection;

namespace PrireLin.Components.GUI.Xceed
{
    public class Licenses
    {
        public static string GetLicense(Type xceed)
        {
            AssemblyName a = xceed.Assembly.GetName();
            Version v = a.Version;
            
            switch (a.Name)
            {
                case "Xceed.SmartUI":
                    // Both parts must pass: version 3.5 gives the first string, while 3.3 gives
                    // the second.
                    if (v.Minor >= 5 && v.Major >= 3)
                        return "YOUR-SMARTUI-35-LICENSE-KEY";

                    return "YOUR-SMARTUI-33-LICENSE-KEY";

                case "Xceed.Compression":
                    return "YOUR-COMPRESSION-LICENSE-KEY";

                case "Xceed.Zip":
                    return "YOUR-ZIP-LICENSE-KEY";

                case "Xceed.Grid":
                    
                    // Version 3.8 gives the first string, while 3.2 gives the second.
                    if (v.Minor >= 8 && v.Major >= 3)
                        return "YOUR-GRID-38-LICENSE-KEY";

                    return "YOUR-GRID-32-LICENSE-KEY";
            }            
            
            // Any other assembly name yields an empty string rather than null.
            return string.Empty;
        }
    }
}
