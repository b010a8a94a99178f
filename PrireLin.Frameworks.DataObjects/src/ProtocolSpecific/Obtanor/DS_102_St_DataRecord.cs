/*
 * Data record that adds a localized string Status to DS_102_DataRecord. Status is bound by a
 * StatusBuilderDependency to the objects named Quality and Limits, and has no constraints.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class DS_102_St_DataRecord : DS_102_DataRecord
    {
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(StatusBuilderDependency), "Quality", "Limits"), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.LocalizedStringDataObject Status;
    }
}
