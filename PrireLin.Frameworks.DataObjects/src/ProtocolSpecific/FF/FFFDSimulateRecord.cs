using System.Collections.Generic;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
	/// <summary>
	/// Maps the FD simulation record to 9 bytes. Bytes 0-3 and 4-5-6-7 hold two 32-bit diagnostic
	/// bitmaps, each bit-reversed and stored big-endian, and byte 8 holds the enable switch.
	/// </summary>
	public class FFFDSimulateRecord : SimpleRecordDataObjectBase
	{
		/// <summary>
		/// A bit mapped parameter that contains the diagnostic values to be simulated.
		/// If the diagnostic option is enabled, its corresponding value will be the value read from DIAGNOSTIC_SIMULATE_VALUE.
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_SIMULATION.DIAGNOSTIC_SIMULATE_VALUE", "d1ea0325-01ad-42e1-9e52-5157c6c6f22b", "DIAGNOSTIC_SIMULATE_VALUE", "FD_SIMULATION.DIAGNOSTIC_SIMULATE_VALUE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_SIMULATION.DIAGNOSTIC_SIMULATE_VALUE.Help", "7ac9bfd4-e61e-4e8e-8933-0d88aba67a2f", "DIAGNOSTIC_SIMULATE_VALUE", "Help FD_SIMULATION.DIAGNOSTIC_SIMULATE_VALUE")]
		[NoConstraints]
		[Persistent]
		[Dependency(typeof(DAWritableIfTrueAndDAWritableRule), "ENABLE_DISABLE")]
		[DAWritable(Initial = false)]
		public U32DataObject DIAGNOSTIC_SIMULATE_VALUE;


		/// <summary>
		/// A bit mapped parameter that contains the diagnostic values. If the diagnostic option is not enabled, its corresponding bit simply indicates the actual diagnostic value.
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_SIMULATION.DIAGNOSTIC_VALUE", "c9cfff33-e9e4-4e70-9b41-3665337c1e54", "DIAGNOSTIC_VALUE", "FD_SIMULATION.DIAGNOSTIC_VALUE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_SIMULATION.DIAGNOSTIC_VALUE.Help", "83c5d67b-a1f2-4813-ac21-8a65aac8e2dd", "DIAGNOSTIC_VALUE", "Help FD_SIMULATION.DIAGNOSTIC_VALUE")]
		[NoConstraints]
		public U32DataObject DIAGNOSTIC_VALUE;

		/// <summary>
		/// A switch to enable and disable the simulate diagnostic option.
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_SIMULATION.ENABLE_DISABLE", "eacd7729-628c-47b0-8cf8-5c139198da05", "ENABLE_DISABLE", "FD_SIMULATION.ENABLE_DISABLE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_SIMULATION.ENABLE_DISABLE.Help", "2b66f2f3-c1b5-4549-b4ae-d993a4e2887e", "ENABLE_DISABLE", "Help FD_SIMULATION.ENABLE_DISABLE")]
		[NoConstraints]
		[Persistent]
		[DAWritable]
		public BooleanDataObject ENABLE_DISABLE;

		/// <summary>
		/// Returns or sets the current DeviceValue of this DataObject.
		/// </summary>
		public override CoDIAValue RecordDeviceValue
		{
			get
			{
				System.Collections.Generic.List<byte> ary = new System.Collections.Generic.List<byte>();

				// The bits are reversed before the big-endian encoding, and the setter reverses
				// them again after decoding, so the two stay symmetric.
				ary.AddRange(BitShifter.GetBytesBE(BitShifter.ReverseBits(DIAGNOSTIC_SIMULATE_VALUE.Value)));
				ary.AddRange(BitShifter.GetBytesBE(BitShifter.ReverseBits(DIAGNOSTIC_VALUE.Value)));
				// The switch is encoded as 2 for enabled and 1 for disabled, not as 1 and 0.
				ary.Add((byte)(ENABLE_DISABLE.Value ? 2 : 1));

				return new ByteArrayValue(ary.ToArray());
			}
			set
			{
				ByteArrayValue var = value as ByteArrayValue;

				// The first 4 bytes are the simulate bitmap and the next 4 are the actual
				// diagnostic value.
				byte[] ary = var.GetRangeL(0, 4);
				DIAGNOSTIC_SIMULATE_VALUE.DeviceValue = new U32Value(BitShifter.ReverseBits(BitShifter.DWordFromBEArray(ary)));

				ary = var.GetRangeL(4, 4);
				DIAGNOSTIC_VALUE.DeviceValue = new U32Value(BitShifter.ReverseBits(BitShifter.DWordFromBEArray(ary)));

				// Only the value 2 means enabled; 1, 0 or any other byte reads as disabled.
				ENABLE_DISABLE.DeviceValue = new BooleanValue(var.Value[8] == 2 ? true : false);
			}
		}
	}
}
