using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// DataRecord for DS_101_St
    /// </summary>
    public class DS_101_St_DataRecord : DS_101_DataRecord
    {
        /// <summary>
        /// Status.
        /// </summary>
        [NoConstraints]
        [Dependency(typeof(StatusBuilderDependency), new string[] { "Quality", "Limits" })]
        public LocalizedStringDataObject Status;
    }
}
