/*
 * Extends the DS_102 feedback record with a Status text that StatusBuilderDependency derives from
 * the Quality and Limits fields.
 */
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class DS_102_Feedback_St_DataRecord : DS_102_Feedback_DataRecord
    {
        [Dependency(typeof(StatusBuilderDependency), "Quality", "Limits")]
        [NoConstraints]
        public LocalizedStringDataObject Status;
    }
}
