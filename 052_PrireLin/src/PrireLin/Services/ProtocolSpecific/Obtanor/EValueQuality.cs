namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Quality part (bits 7..2) of an Obtanor value status byte, see <see cref="ObtanorTypes"/>.
	/// </summary>
	public enum EValueQuality
	{
		Bad = 0x00,
		Uncertain = 0x10,
		Good = 0x20,
		GoodCascade = 0x30
	}

	/// <summary>
	/// Limits part (bits 1..0) of an Obtanor value status byte, see <see cref="ObtanorTypes"/>.
	/// </summary>
	public enum EValueLimits
	{
		/// <summary>The value is not limited (no limit known).</summary>
		Unknown = 0,
		Low = 1,
		High = 2,
		Constant = 3
	}
}
