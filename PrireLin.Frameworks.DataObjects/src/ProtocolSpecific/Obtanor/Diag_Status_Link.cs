/*
 * Defines a link record as two enumeration data objects held in a DataObjectContainerBase, with
 * label and help text attached through attributes that point to entries in a strings resource, and
 * with no constraints on either value.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Record holding the status and diagnosis values of a link.
    /// </summary>
    public class Diag_Status_Link : DataObjectContainerBase
    {
        /// <summary>
        /// Both enumerations are non-extendable and default to entry 0.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "Diag_Status_Link.Status.Label", "b4986962-ef2c-43e3-857e-bbe16676b555", "Status", "Label of Diag_Status_Link record 'Status' field"), DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "Diag_Status_Link.Status.Help", "8bde28f9-5096-4c4b-b4d2-d812816812d0", "Status", "Help for Diag_Status_Link record 'Status' field"), DynamicEnumerationDefault(0),  NoConstraints()]
        public GenericNonExtendableEnumerationDataObject<EDiagStatusLinkStatus> Status;

        /// <summary>
        /// The label and help entries for Diagnosis come from the same strings resource as Status
        /// but use their own keys and identifiers, so each new field needs keys and identifiers of
        /// its own.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "Diag_Status_Link.Diagnosis.Label", "47d02712-7447-429b-ba5f-34961f9b8ffb", "Diagnosis", "Label of Diag_Status_Link record 'Diagnosis' field"), DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "Diag_Status_Link.Diagnosis.Help", "f4512f03-d9d3-47a4-bb28-a28450948c84", "Diagnosis", "Help for Diag_Status_Link record 'Diagnosis' field"), DynamicEnumerationDefault(0),  NoConstraints()]
        public GenericNonExtendableEnumerationDataObject<EDiagStatusLinkDiagnosis> Diagnosis;
    }
}
