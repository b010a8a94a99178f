namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
    using System;
	using System.Resources;

	/// <summary>
	/// Holds only static helpers for the frame check sequence (FS) of IEC 61158-2 frames.
	/// </summary>
	public sealed class Layer2Common
	{
		// This class can not create an instance
		private Layer2Common()
		{}

		// According to IEC61158-2:2003(E), chapter 6.2.3.1.3
		// Neither IEC61158-2:2000(E) nor earlier defines a procedure to generate a correct FS. 
		public static ushort CalculateIec61158Crc(byte[] data)
		{
			// The register starts at all ones, as in 6.2.3.1.3. The data is processed MSB first,
			// and 7631 is the generator polynomial in decimal.
			ushort crc = 0xffff;
			for (int i = 0; i < data.Length; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					// Parenthesis need to be set because "^" and "&" are lower priority than "<<" 
					if ( ( (crc ^ (data[i] << (8 + j))) & 0x8000 ) != 0) 
						crc = (ushort)((crc << 1) ^ 7631);
					else 
						crc <<= 1;
				}
			}
			// specified as 0xffff - data stream crc
			crc ^= 0xffff; 

			return crc;
		}


		// According to IEC61158-2:2003(E), chapter 6.2.3.1.3

		/*
		The first standardization of Type 1 layer 1 wiring was published by adopting ISA-S50.02 (1992) as EN 50170-2:1996 in Europe
		and by publishing IEC 61158-2:2000 internationally. Both are limited to 31,25 kbit/s and do not define a procedure to generate a correct FS.
		*/

		public static bool CrcValidAccordingIec61158(byte[] data)
		{
			// Must use the same initial value and polynomial as CalculateIec61158Crc. Here the
			// whole frame, including its FS, is fed through the register.
			ushort crc = 0xffff; // 6.2.3.1.3: Intialization

			for (int i = 0; i < data.Length; i++)
			{
				for (int j = 0; j <= 7; j++)
				{
					// Parenthesis need to be set because "^" and "&" are lower priority then "<<" 
					if ( ( (crc ^ (data[i] << (8 + j))) & 0x8000 ) != 0) 
						crc = (ushort)((crc << 1) ^ 7631);
					else 
						crc <<= 1;
				}
			}

			// Residue of a data stream including a correct FS
			if (crc == 0xe394)
				return true;

			return false;
		}
	};
	
	// Class for handling layer 2 data of unknown frames
	public class Layer2UnknownFrame : ILayer2CommonInterface
	{
		private Layer1Telegram layer1Frame;

		// Constructor
		public Layer2UnknownFrame(Layer1Telegram layer1Frame, ResourceManager resourceManager)
		{
			this.layer1Frame = layer1Frame;
		}

		// access to layer 1 data
		public Layer1Telegram Layer1
		{
			get
			{
				return layer1Frame;
			}
		}

		public AnalysisOutputData GetL2ShortData()
		{
			// There is no short summary for unknown frames; callers must handle null.
			return null;
		}

		public AnalysisOutputData GetL2ShortDataWithFullLength()
		{
			AnalysisOutputData result = null;
			if ((layer1Frame.Bits != null) && (layer1Frame.Sections != null))
			{
				result = new AnalysisOutputData(1, "", null);
				// The summary spans the first section's start through the last section's end. An
				// empty Sections list throws here.
				result.StartTimes[0] = layer1Frame.Bits.GetStartTime(layer1Frame.Sections[0].Start);
				result.SectionWidths[0] = layer1Frame.Bits.GetEndTime(layer1Frame.Sections[layer1Frame.Sections.Count-1].End) - result.StartTimes[0];
				result.Values[0] = "Unknown frame";
			}
			return result;
		}

		// Layer 2 data, used within the Oscilloscope Control
		public AnalysisOutputData GetL2Data()
		{
			// Unknown frames do not have any content that can be subdivided. Thus, content
			// in layer 2 data fields is the complete layer 1 telegram.
			AnalysisOutputData result = null;
			// This covers only the data section, unlike GetL2ShortDataWithFullLength, which spans
			// all sections.
			if ((layer1Frame.Bits != null) && (layer1Frame.DataSection != null))
			{
				result = new AnalysisOutputData(1, "", null);
				result.StartTimes[0] = layer1Frame.Bits.GetStartTime(layer1Frame.DataSection.Start);
				result.SectionWidths[0] = layer1Frame.Bits.GetEndTime(layer1Frame.DataSection.End) - result.StartTimes[0];
				result.Values[0] = "Unknown frame";
			}
			return result;
		}
	}

}
