using System;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	/// <summary>
	/// Holds only constants; the private constructor keeps it from being instantiated.
	/// </summary>
	public class FieldbusConsts
	{
		private FieldbusConsts()
		{
		}
		
		public const double HalfBitTime = 0.016;
		//assumed to be fix, according to standard

		public const double BitTime = 0.032;

		/// <summary>
		/// The single and double half bit ranges meet at 0.024, so a length of exactly 0.024 falls
		/// into both, and the order of the checks decides which one applies.
		/// </summary>
		public const double MinSingleHalfBitTime = 0.008;
		public const double MaxSingleHalfBitTime = 0.024;
		//time length between 8 us and 24 us

		public const double MinDoubleHalfBitTime = 0.024;
		public const double MaxDoubleHalfBitTime = 0.048;
		//time length between 24 us and 48 us

		public const double NewFrameDelay = 0.224;
		//time length of 7 HalfBits (32 us each)

		public const double MinFrameLength = 0.256;
		//8 Half Bits (1 SOF + 2 EOF + newFrame)
		//still fieldbus starts the new frame with the falling edge, 
		//but tolerate a delay of one half bit length
		//tic length of 8 HalfBits

		public const double TurnOffTime = 0.128;
		//time length of 4 HalfBits (32 us each)
		//tolerating one half bit edge error

		public const double HysteresisRange = 0.15;
		//this is the belonging +/- range in Volts
		public const double HysteresisRangeTime = 0.01;
		public const double HysteresisLeaveTime = 0.001;

		public const double MinimumJitterRange = 0.0032;
		//time length of 1/10 half bit

		public const double NoiseMeasurementStartDelay = 0.192;
		//time length of 6 HalfBits
		
		public const double NoiseMeasurementEndGap = 0.032;
		//time length of 1 HalfBit

		public const double NoiseMeasurementMinRange = 0.128;
		//time length of 4 HalfBits

		public const int NoiseMeasurementOrder = 6;



		/// <summary>
		/// Each mask sets exactly the low LENGTH bits: 16 bits gives 0xFFFF, 15 bits gives 0x7FFF,
		/// and 24 bits gives 0xFFFFFF.
		/// </summary>
		public const uint SOF_REGULAR = 0xB24D;
		public const uint SOF_INVERTED = 0x4DB2;
		public const uint SOF_MASK = 0xFFFF;
		public const int SOF_LENGTH = 16;

		public const uint EOF_REGULAR = 0xB326;
		public const uint EOF_INVERTED = 0x4CD9;
		public const uint EOF_MASK = 0xFFFF;
		public const int EOF_LENGTH = 16;

		public const uint EOF_PATTERN_REGULAR = 0x5993;
		public const uint EOF_PATTERN_INVERTED = 0x266C;
		public const uint EOF_PATTERN_MASK = 0x7FFF;
		public const int EOF_PATTERN_LENGTH = 15;

		/// <summary>
		/// A 24-bit window, wider than the 16-bit EOF, so changing either width means updating its
		/// mask to match.
		/// </summary>
		public const uint EOF_CHECK_REGULAR = 0xB3266C;
		public const uint EOF_CHECK_INVERTED = 0x4CD993;
		public const uint EOF_CHECK_MASK = 0xFFFFFF;
		public const int EOF_CHECK_LENGTH = 24;
		
		public const int MAX_DU_LEN = 0xFF;
	}
}
