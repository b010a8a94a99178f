namespace PrireLin.Services.ProtocolSpecific.FF
{
	using System;

	/// <summary>
	/// Provides Obtanor and FF-combined error codes from the EPFErrorCodes.
	/// </summary>
	public abstract class FFErrorCodes
	{
		/// <summary>
		/// Backed by sbyte so the negative codes fit; device codes above 127 arrive as bytes and
		/// must go through ToSByte first.
		/// </summary>
		public enum EPFErrors: sbyte
		{
			E_FB_PARA_CHECK = 1,        // Parameter test not running yet
			E_FB_PARA_LIMIT = 2,        // Parameter not within limits
			E_FB_WRONG_MODE = 3,        // Parameter not writable in actual mode
			E_FB_WRITE_LOCK = 4,        // Parameter indices locked
			E_FB_DATA_NO_WRITE = 5,        // Parameter not writable on HW
			E_FB_BLK_CREATE_FAIL = 6,        // Parameter cannot create dynamic block
			E_FB_BLK_DELETE_FAIL = 7,        // Parameter cannot delete dynamic block
			E_FB_ALM_ACK = 8,        // Alarms are acknowledged

			E_FB_EEP_NO_WRITE = -127,        // Parameter write in EEPROM not possible
			E_FB_TEMP_ERROR = -126,        // Parameter cannot be read
			E_FB_DATA_NO_READ = -125,        // Not possible to read data at defined position
			E_FB_NO_SUBIDX_ACCESS = -124,        // Try to read parameter with subindex that does not exist
		}

		/// <summary> Return a sbyte error value from a byte one. </summary>
		///
		/// <comment>
		/// This is necessary because marshalling from Cordio to rest of the services cannot be used with
		/// sbytes (only with byte and it is not CLS compliant)
		/// </comment>
		///
		/// <param name="value"> The byte value. </param>
		///
		/// <returns> A signed sbyte. </returns>
		public static sbyte ToSByte( byte value )
		{
			// Reinterprets the byte as two's complement: 200 becomes 200 - 255 - 1 = -56, and 129
			// becomes -127 (E_FB_EEP_NO_WRITE).
			return value <= 127 ? (sbyte) value : (sbyte) (value - ((int) byte.MaxValue) - 1);
		}

		/// <summary> Return a byte error value from a sbyte one. </summary>
		///
		/// <comment>
		/// This is necessary because marshalling from Cordio to rest of the services cannot be used with
		/// sbytes (only with byte and it is not CLS compliant)
		/// </comment>
		///
		/// <param name="value"> The sbyte value. </param>
		///
		/// <returns> An unsigned byte. </returns>
		public static byte ToByte( sbyte value )
		{
			// Inverse of ToSByte: -56 becomes -56 + 255 + 1 = 200, so a round trip returns the
			// original value.
			return value >= 0 ? (byte) value : (byte) (value + ((int) byte.MaxValue) + 1);
		}


		/// <summary> Convert a PF error to a verbose string. </summary>
		public static string PFErrorCodeToString( sbyte errorCode )
		{
			// Codes outside the enum, including zero, fall to the default and are returned as
			// their signed number text.
			switch ((sbyte) errorCode)
				{
					case (sbyte) EPFErrors.E_FB_PARA_CHECK:
						return "E_FB_PARA_CHECK";
					case (sbyte) EPFErrors.E_FB_PARA_LIMIT:
						return "E_FB_PARA_LIMIT";
					case (sbyte) EPFErrors.E_FB_WRONG_MODE:
						return "E_FB_WRONG_MODE";
					case (sbyte) EPFErrors.E_FB_WRITE_LOCK:
						return "E_FB_WRITE_LOCK";
					case (sbyte) EPFErrors.E_FB_DATA_NO_WRITE:
						return "E_FB_DATA_NO_WRITE";
					case (sbyte) EPFErrors.E_FB_BLK_CREATE_FAIL:
						return "E_FB_BLK_CREATE_FAIL";
					case (sbyte) EPFErrors.E_FB_BLK_DELETE_FAIL:
						return "E_FB_BLK_DELETE_FAIL";
					case (sbyte) EPFErrors.E_FB_ALM_ACK:
						return "E_FB_ALM_ACK";
					case (sbyte) EPFErrors.E_FB_EEP_NO_WRITE:
						return "E_FB_EEP_NO_WRITE";
					case (sbyte) EPFErrors.E_FB_TEMP_ERROR:
						return "E_FB_TEMP_ERROR";
					case (sbyte) EPFErrors.E_FB_DATA_NO_READ:
						return "E_FB_DATA_NO_READ";
					case (sbyte) EPFErrors.E_FB_NO_SUBIDX_ACCESS:
						return "E_FB_NO_SUBIDX_ACCESS";
					default:
						return errorCode.ToString();
				}
		}
	}
}
