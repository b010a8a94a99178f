using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// DataRecord for DS_U32Status_St
    /// </summary>
    public class DS_U32Status_St_DataRecord : DS_U32Status_DataRecord
    {
        /// <summary>
        /// Status.
        /// </summary>
        [NoConstraints]
        [Dependency(typeof(StatusBuilderDependency), new string[] { "Quality", "Limits" })]
        public LocalizedStringDataObject Status;
    }
}
