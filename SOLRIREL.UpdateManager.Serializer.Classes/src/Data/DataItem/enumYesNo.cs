/*
 * Yes/no flag; XML holds NO in uppercase but YES as lowercase yes.
 */
using System.Xml.Serialization;
using PWID;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumYesNo
    {
        NO,

        [XmlEnum("yes")]
        YES
    }
}
