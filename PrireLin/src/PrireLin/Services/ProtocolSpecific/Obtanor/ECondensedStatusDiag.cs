/*
 * A two-way int choice between classic diagnosis (0) and condensed diagnosis (1), each carrying a
 * display label.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
  using PrireLin.Infrastructure.Helper;
  public enum ECondensedStatusDiag : int
  {
    /// <summary>
    /// DefaultDiagnosis is 0, so an unset field of this type reads as this member. Its display
    /// label says "Classic Diagnosis" rather than the member name.
    /// </summary>
    [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.COND_STATUS_DIAG.Classic.Label", "fe71b7e8-2a0b-4128-9f46-04d72a90908d", "Classic Diagnosis", "Label for entry of PhysicalBlock 'COND_STATUS_DIAG' field")]
    DefaultDiagnosis = 0x00000000,
    [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.COND_STATUS_DIAG.Condensed.Label", "217a32fe-79c6-473b-9b0c-4810e1ebabae", "Condensed Diagnosis", "Label for entry of PhysicalBlock 'COND_STATUS_DIAG' field")]
    CondensedDiagnosis = 0x00000001,
  } // ECondensedStatusDiag
} // PrireLin.Services.ProtocolSpecific.Obtanor
