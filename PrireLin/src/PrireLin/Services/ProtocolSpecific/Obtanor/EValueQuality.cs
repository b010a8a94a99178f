/*
 * Splits an Obtanor value status byte into two enums, one for quality and one for limits, each
 * member carrying a label attribute with its key and readable text. The quality members are
 * multiples of 0x10 and the limit members run from 0 to 3, so the two sets never share a bit and
 * can be combined with OR into one status value.
 */
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Quality part (bits 7..2) of an Obtanor value status byte, see <see cref="ObtanorTypes"/>.
	/// </summary>
	public enum EValueQuality
	{
		/// <summary>
		/// Bad is 0, also the default of an unset field, so a status that was never filled in reads
		/// as Bad.
		/// </summary>
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueQuality.Bad.Label", "1e2f56b0-9b22-418a-8d2f-8bd2a531b6eb", "Bad", "Label for entry of 'Bad' field of EValueQuality enum")]
		Bad = 0x00,
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueQuality.Uncertain.Label", "384277c2-524d-42eb-be31-e569ab14528a", "Uncertain", "Label for entry of 'Uncertain' field of EValueQuality enum")]
		Uncertain = 0x10,
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueQuality.Good.Label", "6abc9384-c6a2-430f-86f1-0476830bde5b", "Good", "Label for entry of 'Good' field of EValueQuality enum")]
		Good = 0x20,
		/// <summary>
		/// GoodCascade is 0x30, the bits of Uncertain and Good together, so a test with a bit mask
		/// instead of equality would match it for both of those.
		/// </summary>
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueQuality.GoodCascade.Label", "c6168f8e-8fe3-469c-9167-823b9d400678", "Good (cascade)", "Label for entry of 'GoodCascade' field of EValueQuality enum")]
		GoodCascade = 0x30
	}

	/// <summary>
	/// Limits part (bits 1..0) of an Obtanor value status byte, see <see cref="ObtanorTypes"/>.
	/// </summary>
	public enum EValueLimits
	{
		/// <summary>The value is not limited (no limit known).</summary>
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueLimits.Unknown.Label", "a74472d9-fcf6-4a85-b5c5-3706163ec9bc", "Not limited", "Label for entry of 'Unknown' field of EValueLimits enum")]
		Unknown = 0,
		/// <summary>
		/// Good combined with Low gives 0x21: 0x20 from EValueQuality plus 1 from here.
		/// </summary>
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueLimits.Low.Label", "d0aeb5b5-a0a0-4f7d-a1ab-78bca6fd23a2", "Low limited", "Label for entry of 'Low' field of EValueLimits enum")]
		Low = 1,
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueLimits.High.Label", "d5da2b7c-7b01-4e51-a55b-ce2e71a05688", "High limited", "Label for entry of 'High' field of EValueLimits enum")]
		High = 2,
		/// <summary>
		/// Constant is 3, the Low and High bits together, not a bit of its own.
		/// </summary>
		[EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "EValueLimits.Constant.Label", "30194833-9fce-4ae2-be84-2d9398ebe6f7", "Constant", "Label for entry of 'Constant' field of EValueLimits enum")]
		Constant = 3
	}
}
