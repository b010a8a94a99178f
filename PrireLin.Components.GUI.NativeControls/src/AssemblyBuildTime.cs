/*
 * Stores a build timestamp in an assembly-level attribute. The attribute parses its string
 * argument when it is constructed. The extractor returns that value for a given assembly, or
 * DateTime.MinValue if the attribute is missing.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace PrireLin.Components.GUI.NativeControls
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
  public class AssemblyBuildTimeAttribute : Attribute
  {
    private const string IsoDateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'sszzz";
      
    public readonly DateTime BuildTime;

    public AssemblyBuildTimeAttribute(string buildTime)
    {
      // ParseExact needs an exact match of the pattern, including the signed hour:minute offset,
      // or it throws FormatException when the attribute is built via reflection.
      BuildTime = DateTime.ParseExact(buildTime, IsoDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);
    }
  }

  public sealed class AssemblyBuildTimeExtractor
  {
    private AssemblyBuildTimeExtractor()
    {
    }

    public static DateTime GetAssemblyBuildTime(Assembly assy)
    {
      AssemblyBuildTimeAttribute[] attrs = assy.GetCustomAttributes(typeof(AssemblyBuildTimeAttribute), false) as AssemblyBuildTimeAttribute[];
      if (attrs != null && attrs.Length > 0)
      {
        return attrs[0].BuildTime;
      }
      return DateTime.MinValue;
    }
  }

}
