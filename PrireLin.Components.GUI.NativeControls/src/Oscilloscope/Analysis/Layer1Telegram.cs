using System;
using System.Collections.Generic;
using System.Resources;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	/// <summary>
	/// Provides functionality to analyse layer 1 of a PSI telegram. 
	/// </summary>
	public partial class Layer1Telegram
	{
		// Constants ///////////////////////////////////////////////////////////////////////

		private const int InvalidIndex = -1;

		#region // Fields //

		// Variables ///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The <see cref="Bits"/> to output, i.e. either <see cref="bits"/> or a repaired telegram.
		/// </summary>
		protected Bits outputBits = null;

		/// <summary>
		/// Contains the bits of the telegram analysed.
		/// </summary>
		protected Bits bits = null;
		
		/// <summary>
		/// Contains section information of the telegram analysed.
		/// </summary>
		protected SectionList sections = null;

		/// <summary>
		/// The first data <see cref="Section"/> of the telegram analysed.
		/// </summary>
		protected Section dataSection = null;

		/// <summary>
		/// Indicates, whether the telegram has been inverted, 
		/// i.e. the meaning of 0 and 1 symbols is reversed.
		/// </summary>
		protected bool telegramInverted = false;

		/// <summary>
		/// The time at which the PHY analysis starts.
		/// </summary>
		protected double phyAnalysisStartTime = double.NaN;

		/// <summary>
		/// The time at which the PHY analysis ends.
		/// </summary>
		protected double phyAnalysisEndTime = double.NaN;

		/// <summary>
		/// The analysed signal level, i.e. the 'height' of the peak.
		/// </summary>
		protected double signalLevel = 0;

		/// <summary>
		/// The analysed baud rate.
		/// </summary>
		protected double baudRate = 0;
		
		/// <summary>
		/// The analysed jitter, i.e. the maximum deviation of a half-bit from its nominal length.
		/// </summary>
		protected double jitter = 0;

		/// <summary>
		/// The raw oscilloscope data the telegram has been generated from.
		/// </summary>
		private OscilloscopeData rawOsciData = null;

		/// <summary>
		/// Debug analysis data, only collected if the debug layer setting is enabled.
		/// </summary>
		private List<AnalysisOutputData> debugData = null;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Layer1Telegram"/> class.
		/// </summary>
		/// <param name="rawOsciData">The raw oscilloscope data the telegram has been generated from.</param>
		/// <param name="rawHalfBits">The raw, uncorrected half-bits the telegram has been generated from.</param>
		/// <param name="filteredHalfBits">The corrected half-bits the telegram has been generated from.</param>
		/// <param name="resourceManager">A resource manager.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="filteredHalfBits"/> or <paramref name="rawOsciData"/> is <c>null</c>.</exception>
		public Layer1Telegram(OscilloscopeData rawOsciData, HalfBitCollection rawHalfBits,
			HalfBitCollection filteredHalfBits, ResourceManager resourceManager)
		{
			if (filteredHalfBits == null)
				throw new ArgumentNullException("halfBits", "Parameter 'halfBits' must not be null!");
			if (rawOsciData == null)
				throw new ArgumentNullException("rawOsciData", "Parameter 'rawOsciData' must not be null!");

			// Check, whether there are enough half-bits to process:
			if (filteredHalfBits.Count < 16)
				return;

			// DetectSOFandEOF reads the recording length and AnalysePhysicalParams reads the
			// samples, so this must be set before AnalyseTelegram runs. It is cleared again at the
			// end of the constructor.
			this.rawOsciData = rawOsciData;

			// Calculate average half-bit width:
			double averageHalfbitWidth = CalculateAverageHalfbitLength(filteredHalfBits);

			// Correct half-bit errors:
			HalfBitCollection correctedHalfBits = CorrectErrors(filteredHalfBits, averageHalfbitWidth, true, false);

			// Debug output is collected only when the debug layer setting is on.
			// AnalysePhysicalParams relies on debugData being null otherwise.
			if (OscilloscopeCore.IsSet(RuntimeSettings.AnaylsisShowDebugLayer))
			{
				debugData = new List<AnalysisOutputData>();
				AnalysisOutputData debugOutput = correctedHalfBits.GetAnalysisOutputData();
				debugOutput.Caption = "Debug > L1 > Halfbits";
				debugData.Add(debugOutput);
			}

			// Analyse the telegram:
			SectionList halfBitSections = this.AnalyseTelegram(correctedHalfBits, filteredHalfBits);
			// Physical parameters are measured only when a SOF and/or EOF produced half-bit
			// sections. Both error branches of AnalyseTelegram return null.
			if (halfBitSections != null)
				this.AnalysePhysicalParams(rawHalfBits, filteredHalfBits, correctedHalfBits, halfBitSections);

			// Dispose temporary object:
			this.rawOsciData = null;
		}

		#region // Public Properties //

		/// <summary>
		/// Gets the analysed telegram's bits.
		/// </summary>
		public Bits Bits
		{
			get { return this.bits; }
		}

		/// <summary>
		/// Gets the analysed telegram's section information.
		/// </summary>
		public SectionList Sections
		{
			get { return this.sections; }
		}

		/// <summary>
		/// Gets the first data <see cref="Section"/> of the telegram, 
		/// or <c>null</c> if there is no such section. 
		/// </summary>
		public Section DataSection
		{
			get { return this.dataSection; }
		}

		/// <summary>
		/// Gets a value indicating, whether the telegram has been inverted, 
		/// i.e. the meaning of 0 and 1 symbols is reversed.
		/// </summary>
		public bool TelegramInverted
		{
			get { return this.telegramInverted; }
		}
		
		/// <summary>
		/// Gets the analysed signal level, i.e. the 'height' of the middle peak.
		/// </summary>
		public double SignalLevel
		{
			get { return this.signalLevel; }
		}

		/// <summary>
		/// Gets the analysed baud rate.
		/// </summary>
		public double BaudRate
		{
			get { return this.baudRate; }
		}
		
		/// <summary>
		/// Gets the analysed jitter, i.e. the maximum deviation of a half-bit from its nominal length.
		/// </summary>
		public double Jitter
		{
			get { return this.jitter; }
		}

		#endregion
		#region // Public Methods //

		/// <summary>
		/// Gets a <see cref="AnalysisOutputData"/> instance for the physical level, 
		/// i.e the signal level, jitter, and baud rate. 
		/// </summary>
		/// <returns>A <see cref="AnalysisOutputData"/> instance.</returns>
		public AnalysisOutputData GetPhysicalLayer()
		{
			// Either there is no data or the telegram does not contain the respective content:
			if (double.IsNaN(this.phyAnalysisStartTime) || double.IsNaN(this.phyAnalysisEndTime))
				return null;

			AnalysisOutputData output = new AnalysisOutputData(1, "", null);

			output.StartTimes[0] = this.phyAnalysisStartTime;
			output.SectionWidths[0] = this.phyAnalysisEndTime - this.phyAnalysisStartTime;
			output.Values[0] = string.Format("Signal Level: {0:0.0} mV   |   Jitter: {1:0.0} μs   |   Baud Rate: {2:0.000} kHz",
				this.signalLevel * 1000d, this.jitter * 1000d, this.baudRate);

			return output;
		}
		
		/// <summary>
		/// Gets a <see cref="AnalysisOutputData"/> instance for layer 1 (i.e. the analysed bits). 
		/// </summary>
		/// <returns>A <see cref="AnalysisOutputData"/> instance.</returns>
		public AnalysisOutputData GetL1Bits()
		{
			if (this.bits == null || this.bits.Count == 0)
				return null;

			string[] valueText = { "", "0", "1", "N+", "N-", "Turn Off Time" };
			AnalysisOutputData output = new AnalysisOutputData(this.outputBits.Count, "", null);

			for (int i = 0; i < this.outputBits.Count; i++)
			{
				output.StartTimes[i] = this.outputBits.GetStartTime(i);
				output.SectionWidths[i] = this.outputBits.GetLength(i);
				output.Values[i] = valueText[(int)this.outputBits[i].Value];

				if (this.outputBits[i].State == BitStates.Error)
				{
					output.States[i] = AnalysisOutputData.Status.Faulty;

					// Error State: If there is no text set, indicate the error with the text 'Error'.
					if (output.Values[i] == "")
						output.Values[i] = "Error";
				}
				else if (this.outputBits[i].State == BitStates.ByteOffset)
				{
					output.States[i] = AnalysisOutputData.Status.Highlighted;
				}
			}

			return output;
		}

		/// <summary>
		/// Gets a collection of debug analysis data.
		/// </summary>
		/// <returns>An <see cref="IEnumerable{AnalysisOutputData}"/> of type
		/// <see cref="AnalysisOutputData"/>.</returns>
		public IEnumerable<AnalysisOutputData> GetL1DebugData()
		{
			return this.debugData;
		}

		#endregion
		#region // Protected Methods //

		/// <summary>
		/// Analyses a <see cref="HalfBitCollection"/> or a corrected <see cref="HalfBitCollection"/>,
		/// i.e. converts it to a <see cref="Bits"/> instance or a corrected <see cref="Bits"/> instance. 
		/// </summary>
		/// <param name="halfBits">A <see cref="HalfBitCollection"/> instance containing corrected half-bit data.</param>
		/// <param name="rawHalfBits">A <see cref="HalfBitCollection"/> instance containing raw, uncorrected half-bit data.</param>
		/// <returns>A <see cref="SectionList"/> that contains section information based on half-bits, or <c>null</c>
		/// if there are no recognized sections in the input data.</returns>
		private SectionList AnalyseTelegram(HalfBitCollection halfBits, HalfBitCollection rawHalfBits)
		{
			// Try to recognize the start-of-frame and end-of-frame sequences: 
			int sofStart, sofEnd, eofStart, eofEnd;
			// The inversion flag has to be set here, before CreateHalfBitSections and GetBitType
			// read telegramInverted.
			this.telegramInverted = DetectSOFandEOF(halfBits, out sofStart, out sofEnd, out eofStart, out eofEnd);
			SectionList halfBitSections = null;

			if (eofEnd == InvalidIndex && sofEnd == InvalidIndex)
			{
				// There is no SOF and no EOF (i.e. nothing could be recognized):
				this.bits = new Bits();

				// Fewer than about 50 half-bits with no delimiter is treated as idle data, so it
				// is not flagged as an error.
				if (halfBits.Count > 50)
				{
					// If there's a suspicion that there are some bits, mark them as error:
					this.bits.Add(BitTypes.None, halfBits.StartTime, halfBits.Length, BitStates.Error);
				}
				else
				{
					// No suspicion = probably just still uninitialized data available:
					this.bits.Add(BitTypes.None, halfBits.StartTime, halfBits.Length);
				}

				this.outputBits = (Bits)this.bits.Clone();

				// Generate an empty section list and exit:
				this.sections = new SectionList();
				this.sections.Add(new Section(Section.Types.Custom, 0, 0,
					"Error: Neither Start- nor End-Delimiter found!"));
			}
			else if (eofEnd != InvalidIndex && sofEnd != InvalidIndex && eofEnd < sofEnd)
			{
				// The EOF is located before the SOF:
				this.bits = new Bits();
				this.bits.Add(BitTypes.None, halfBits.StartTime, halfBits.Length);
				this.outputBits = (Bits)this.bits.Clone();

				// Generate an empty section list and exit:
				this.sections = new SectionList();
				this.sections.Add(new Section(Section.Types.Custom, 0, 0,
					"Error: Invalid Frame! End of Frame is located before Start of Frame!"));
			}
			else
			{
				// Detect actual data:
				int dataStart, dataEnd;
				// CreateHalfBitSections can insert or append an N+ half-bit into halfBits. Indexes
				// after the EOF can therefore shift, and halfBits.Last can grow.
				halfBitSections = this.CreateHalfBitSections(halfBits,
					sofStart, sofEnd, eofStart, eofEnd, out dataStart, out dataEnd);

				// Generate corrected output bits:
				this.bits = new Bits();
				this.sections = new SectionList();

				for (int i = 0; i < halfBitSections.Count; i++)
				{
					// Generate current half-bit section object:
					Section halfBitSection = halfBitSections[i];
					Section section = new Section(halfBitSection.Type);

					// Fix missing reference indexes:
					if (halfBitSection.ReferenceIndex == InvalidIndex)
					{
						// A section without a reference index takes the index of its nearest
						// neighbour. At equal distance the earlier section wins.
						for (int sectionDistance = 1; 
							sectionDistance <= Math.Max(i, halfBitSections.Count - i - 1); 
							sectionDistance++)
						{
							if (i - sectionDistance >= 0 &&
								halfBitSections[i - sectionDistance].ReferenceIndex != InvalidIndex)
							{
								halfBitSection.ReferenceIndex = halfBitSections[i - sectionDistance].ReferenceIndex;
								break;
							}
							else if (i + sectionDistance < halfBitSections.Count &&
								halfBitSections[i + sectionDistance].ReferenceIndex != InvalidIndex)
							{
								halfBitSection.ReferenceIndex = halfBitSections[i + sectionDistance].ReferenceIndex;
								break;
							}
						}
					}

					// Fix odd start indexes, i.e. half-bits might have been missed:
					halfBitSection.Start += Math.Abs(halfBitSection.ReferenceIndex - halfBitSection.Start) % 2;

					// Get data offsets:
					if (halfBitSection.Type == Section.Types.Data)
					{
						// The first byte must start a multiple of 16 half-bits (8 bits) from the
						// reference. For example, reference 20 and start 30 give a remainder of
						// 10, so the offset becomes 30 + 6 = 36, and 36 - 20 = 16.
						int offsetReminder = Math.Abs(halfBitSection.ReferenceIndex - halfBitSection.Start) % 16;
						if (offsetReminder == 0)
							halfBitSection.DataOffset = halfBitSection.Start;
						else if (halfBitSection.Start < halfBitSection.ReferenceIndex)
							halfBitSection.DataOffset = halfBitSection.Start + offsetReminder;
						else
							halfBitSection.DataOffset = halfBitSection.Start + (16 - offsetReminder);
						// A section too short to reach its first byte boundary gets no data
						// offset, and ParseDataSections then skips it.
						if (halfBitSection.DataOffset > halfBitSection.End)
							halfBitSection.DataOffset = InvalidIndex;

						if (this.dataSection == null)
							this.dataSection = section;
						// A section is left-aligned only when its first byte begins exactly at the
						// data start right after the SOF.
						if (i > 0 && halfBitSection.DataOffset == dataStart)
							section.Align |= Section.Alignment.Left;
					}

					// Process half-bits:
					section.Start = this.bits.Count;
					// Each bit consumes the half-bit pair (j, j+1). Because j stays below End, j+1
					// never passes the inclusive section end.
					for (int j = halfBitSection.Start; j < halfBitSection.End; j += 2)
					{
						BitStates state = BitStates.None;
						BitTypes bit = this.GetBitType(halfBits[j], halfBits[j + 1], this.telegramInverted);

						if (bit == BitTypes.None)
							state = BitStates.Error;
						else if ((bit == BitTypes.N_minus || bit == BitTypes.N_plus) &&
							halfBitSection.Type != Section.Types.StartOfFrame &&
							halfBitSection.Type != Section.Types.EndOfFrame)
							state = BitStates.Error;

						if (state == BitStates.Error)
						{
							// Add error state always, unless the error is at the very beginning of the preamble:
							if (halfBitSection.Type != Section.Types.Preamble || j != halfBitSection.Start)
								section.IsFaulty = true;
							else
								continue;
						}

						// Add current bit:
						this.bits.Add(bit, halfBits.GetStartTime(j),
							halfBits.GetEndTime(j + 1) - halfBits.GetStartTime(j), state);

						// Mark first data byte:
						if (j == halfBitSection.DataOffset)
							section.DataOffset = this.bits.LastIndex;
					}
					// If no bit was added, End becomes the index of the previous section's last
					// bit.
					section.End = this.bits.LastIndex;

					// Mark only last section as right-aligned (i.e. oscilloscope overrun):
					if (halfBitSection.Type == Section.Types.Data && i < halfBitSections.Count - 1 &&
						halfBitSection.End == dataEnd && (halfBitSection.End + 1 - halfBitSection.DataOffset) % 16 == 0)
						section.Align |= Section.Alignment.Right;

					this.sections.Add(section);
				}

				// Check, whether the end of frame is incomplete:
				if (halfBits.Last > halfBitSections.Last.End &&
					this.sections.Last.Type == Section.Types.EndOfFrame &&
					halfBits.GetEndTime(halfBits.Last) - halfBits.GetEndTime(halfBitSections.Last.End) > 0.128)
				{
					this.bits.Add(BitTypes.TurnOffTime, halfBits.GetEndTime(halfBitSections.Last.End), 0.128);
					this.bits.Add(BitTypes.None, this.bits.Last.EndTime,
						halfBits.GetEndTime(halfBits.Last) - this.bits.Last.EndTime, BitStates.Error);
				}

				// Parse data:
				this.ParseDataSections();

				// Manually check whether the corrected or uncorrected halfBits contain error areas that
				// are not already marked as errors by the bits. Such error areas exist if the 
				// uncorrected halfBits were errors that have been clipped of by oscilloscope start or end.
				this.outputBits = (Bits)this.bits.Clone();
				double telegramStartTime = this.bits.GetStartTime(this.sections[0].Start);
				double telegramEndTime = this.bits.GetEndTime(this.sections.Last.End);
				for (int i = 0; i < rawHalfBits.Count; i++)
				{
					// Only error half-bits lying strictly inside the decoded telegram's time span
					// are added here. Both the raw and the corrected half-bits are checked, and
					// overlapping error areas are merged afterwards.
					if (rawHalfBits[i] == HalfBitType.Error && rawHalfBits.GetStartTime(i) > telegramStartTime &&
						rawHalfBits.GetEndTime(i) < telegramEndTime)
					{
						this.outputBits.Insert(BitTypes.None, rawHalfBits.GetStartTime(i), 
							rawHalfBits.GetLength(i), BitStates.Error);
					}
				}
				for (int i = 0; i < halfBits.Count; i++)
				{
					if (halfBits[i] == HalfBitType.Error && halfBits.GetStartTime(i) > telegramStartTime &&
						halfBits.GetEndTime(i) < telegramEndTime)
					{
						this.outputBits.Insert(BitTypes.None, halfBits.GetStartTime(i),
							halfBits.GetLength(i), BitStates.Error);
					}
				}
				this.outputBits.MergeOverlappingBits(BitTypes.None, BitStates.Error);
			}

			return halfBitSections;
		}

		/// <summary>
		/// Searches and 'corrects' half-bit errors in a <see cref="HalfBitCollection"/>.
		/// Errors are e.g. incorrectly detected half-bits, since incorrect bits will be placed in adjacent half-bits.
		/// </summary>
		/// <param name="halfBits">The <see cref="HalfBitCollection"/> instance to correct.</param>
		/// <param name="averageHalfbitWidth">Defines the approximate length of single half-bits.</param>
		/// <param name="fixErrors"><c>true</c> to correct registered error states, otherwise <c>false</c>.</param>
		/// <param name="checkBitLengths"><c>true</c> to check e.g. for incorrect half-bit widths (due to jitter), otherwise <c>false</c>.</param>
		/// <returns>A new, corrected instance of <see cref="HalfBitCollection"/>.</returns>
		private HalfBitCollection CorrectErrors(HalfBitCollection halfBits, double averageHalfbitWidth,
			bool fixErrors, bool checkBitLengths)
		{
			// Determine jitter tolerance range in seconds:
			double minHalfbitWidth = double.MinValue;
			double maxHalfbitWidth = double.MaxValue;
			if (checkBitLengths)
				this.CalculateJitterRange(halfBits, out minHalfbitWidth, out maxHalfbitWidth);

			// Traverse the collection's error areas and correct those that have a length differring 
			// from the average error length:
			HalfBitCollection correctedBits = new HalfBitCollection(halfBits.StartTime);
			int errorStartIndex = InvalidIndex;

			// The first half-bit is always copied unchanged, so an error area can never start at
			// index 0 and the lookback below always has a predecessor.
			correctedBits.Add(halfBits[0], halfBits.GetEndTime(0));
			for (int i = 1; i <= halfBits.Last; i++)
			{
				// When fixErrors is false, only widths outside the jitter range open an error
				// area.
				if ((fixErrors && halfBits[i] == HalfBitType.Error) ||
					(halfBits.GetLength(i) < minHalfbitWidth || halfBits.GetLength(i) > maxHalfbitWidth))
				{
					if (errorStartIndex == InvalidIndex)
					{
						errorStartIndex = i;
					}
				}
				else
				{
					if (errorStartIndex == InvalidIndex)
					{
						correctedBits.Add(halfBits[i], halfBits.GetEndTime(i));
					}
					else
					{
						// Determine start index:
						int sectionStartIndex = errorStartIndex;
						// The repair area also takes in the good half-bit before the error, plus
						// the one before that when both are equal. Two equal neighbours suggest a
						// misplaced edge.
						if (errorStartIndex > 0)
						{
							sectionStartIndex = errorStartIndex - 1;
							if (sectionStartIndex > 0 && 
								halfBits[sectionStartIndex] == halfBits[sectionStartIndex - 1])
								sectionStartIndex--;
						}

						// Determine end index:
						int sectionEndindex = i;
						// The same applies after the error: a following half-bit equal to the
						// first good one is included in the repair area.
						if (sectionEndindex + 1 < halfBits.Count && 
							halfBits[sectionEndindex] == halfBits[sectionEndindex + 1])
							sectionEndindex++;

						// Calculate the amount of half-bits to use:
						double sectionLength = halfBits.GetEndTime(sectionEndindex) -
							halfBits.GetStartTime(sectionStartIndex);
						// The area is re-divided into evenly sized half-bits. For example, 0.080
						// spread at an average of 0.016 gives 5 half-bits of 0.016 each.
						int hbAmount = (int)OscilloscopeCore.Round(sectionLength / averageHalfbitWidth);
						double halfBitLength = sectionLength / hbAmount;

						// Apply half-bits: If there is still an incorrect bit left (or right)
						// of the error area, reduce length and use the next two half-bits instead.
						// Repeat this at max. once per side:
						if (sectionStartIndex == errorStartIndex - 2)
						{
							correctedBits.SetEndTime(correctedBits.Last - 1,
								correctedBits.GetStartTime(correctedBits.Last - 1) + halfBitLength);
							hbAmount--;
						}

						if (sectionStartIndex == errorStartIndex - 2 || sectionStartIndex == errorStartIndex - 1)
						{
							correctedBits.SetEndTime(correctedBits.Last, 
								correctedBits.GetStartTime(correctedBits.Last) + halfBitLength);
							hbAmount--;
						}

						// The area is filled with Error half-bits until only the slots for the
						// good half-bits after the error remain.
						while (hbAmount > sectionEndindex - i + 1)
						{
							correctedBits.Add(HalfBitType.Error, 
								correctedBits.GetEndTime(correctedBits.Last) + halfBitLength);
							hbAmount--;
						}

						// When two good half-bits closed the area, the first one gets the computed
						// length and the second keeps its original end time, so i skips past it.
						if (sectionEndindex > i)
						{
							// Some bits left? -> Insert them before last invalid bit:
							correctedBits.Add(halfBits[i],
								correctedBits.GetEndTime(correctedBits.Last) + halfBitLength);
							i++;
							correctedBits.Add(halfBits[i], halfBits.GetEndTime(i));
						}
						else
						{
							// No further bits left: skip the last invalid bit.
							correctedBits.Add(halfBits[i], halfBits.GetEndTime(i));
						}

						errorStartIndex = InvalidIndex;
					}
				} // if ((halfBits[i] == HalfBitType.Error) ||...
			} // for (int i = 1; i <= halfBits.Last; i++)			

			// If there is still an error area remaining at the end, add it:
			if (errorStartIndex != InvalidIndex)
				correctedBits.Add(HalfBitType.Error, halfBits.GetEndTime(halfBits.Last));
			return correctedBits;
		}

		/// <summary>
		/// Detects the start of frame (SOF) and the end of frame (and EOF) in 
		/// the provided <see cref="HalfBitCollection"/>.
		/// </summary>
		/// <param name="halfBits">The <see cref="HalfBitCollection"/> to analyse.</param>
		/// <param name="sofStart">The start of the SOF of the provided <see cref="HalfBitCollection"/>
		/// or <c>InvalidIndex</c>.</param>
		/// <param name="sofEnd">The end of the SOF of the provided <see cref="HalfBitCollection"/>
		/// or <c>InvalidIndex</c>.</param>
		/// <param name="eofStart">The start of the EOF of the provided <see cref="HalfBitCollection"/>
		/// or <c>InvalidIndex</c>.</param>
		/// <param name="eofEnd">The end of the EOF of the provided <see cref="HalfBitCollection"/>
		/// or <c>InvalidIndex</c>.</param>
		/// <returns><c>true</c> if there have been detected inverted bits, otherwise <c>false</c>.</returns>
		private bool DetectSOFandEOF(HalfBitCollection halfBits, 
			out int sofStart, out int sofEnd, out int eofStart, out int eofEnd)
		{
			bool inverted = false;
			sofStart = sofEnd = eofStart = eofEnd = InvalidIndex;

			// Search standard SOF pattern:
			sofStart = halfBits.FindSequence(45645u, 65535u, 16);

			// Search inverted SOF pattern if no standard SOF has been found:
			if (sofStart == InvalidIndex)
			{
				sofStart = halfBits.FindSequence(19890u, 65535u, 16);
				inverted = (sofStart != InvalidIndex);
			}

			// Search standard EOF pattern if no inverted bits have been detected before:
			if (!inverted)
			{
				// The EOF pattern covers 15 half-bits. Its final N+ half-bit is completed later in
				// CreateHalfBitSections.
				eofStart = halfBits.FindSequence(22931u, 32767u, 15);

				// Check, whether an EOF could be detected within a SOF:
				if (eofStart != InvalidIndex && sofStart == InvalidIndex)
				{
					// If the here matching piece of the EOF pattern would decode to the N+ symbol,
					// this would be a clear indication that the EOF is available here:
					bool isNPlus = halfBits.CheckSequence(eofStart, 11740780u, 16777215u, 24);

					// If it indicates an EOF, clear this index again as it is not either valid:
					if (isNPlus)
						eofStart = InvalidIndex;
				}
			}

			// Search inverted EOF pattern if no standard EOF has been found:
			if (eofStart == InvalidIndex)
			{
				// The inverted EOF is tried only when no standard SOF has been found, or the
				// telegram is already known to be inverted, so the two delimiters cannot disagree.
				if (sofStart == InvalidIndex || inverted)
				{
					eofStart = halfBits.FindSequence(9836u, 32767u, 15);

					// Repair 'inverted' state if telegram had not been recognized as inverted before:
					if (eofStart != InvalidIndex)
						inverted = true;
				}
			}

			// Get ends of sequences, if sequences have been found before:
			if (sofStart != InvalidIndex)
				sofEnd = sofStart + 15;
			// The ends are inclusive: SOF covers 16 half-bits and EOF covers 15.
			if (eofStart != InvalidIndex)
				eofEnd = eofStart + 14;

			// Approx. correction: try to detect misaligned beginning SOF patterns.
			if (halfBits.StartTime <= 0.016 && 
				eofStart != InvalidIndex && sofStart == InvalidIndex && 
				eofStart >= 38)
			{
				uint matchPattern = inverted ? 19890u : 45645u;
				for (int i = 1; i <= 5; i++)
				{
					int matchLength = 16 - (i * 2);
					sofStart = halfBits.FindSequence(matchPattern, 65535u, matchLength);

					// A match at index 0 is ignored as well as no match.
					if (sofStart > 0)
					{
						sofEnd = sofStart + (matchLength - 1);
						// A very small distance or an error-free virtual SOF is everything we need:
						if (sofStart >= 0 && sofStart <= 2 &&
							(i <= 3 || (!halfBits.Contains(HalfBitType.Error, sofEnd, eofStart) &&
							(eofStart - sofEnd) % 2 != 0)))
							break;
						else
							sofStart = sofEnd = InvalidIndex;
					}
				}
			}

			// Approx. correction: try to detect misaligned ending EOF patterns.
			if (halfBits.GetEndTime(halfBits.Last) >= rawOsciData.TimeLength - 0.016 &&
				eofStart == InvalidIndex && sofStart != InvalidIndex && 
				halfBits.Count >= 54)
			{
				uint matchPattern = inverted ? 19673u : 45862u;
				
				for (int i = 1; i <= 5; i++)
				{
					int matchLength = 16 - (i * 2);
					// Each step drops two more half-bits of the pattern, matching 14 down to 6
					// half-bits, and the search runs from the end.
					uint pattern = matchPattern >> (i * 2);
					eofStart = halfBits.FindSequenceReverse(pattern, 65535u, matchLength);

					if (eofStart > 0)
					{
						eofEnd = eofStart + (matchLength - 1);
						// A very small distance or an error-free virtual EOF is everything we need:
						if (eofEnd >= halfBits.Count - 3 && 
							eofEnd < halfBits.Count &&
							(i == 1 || (!halfBits.Contains(HalfBitType.Error, sofEnd, eofStart) &&
							(eofStart - sofEnd) % 2 != 0)))
							break;
						else
							eofStart = eofEnd = InvalidIndex;
					}
				}
			}

			return inverted;
		}

		/// <summary>
		/// Generates half-bit sections from provided SOF, data, and EOF data.
		/// </summary>
		/// <param name="halfBits">The data to analyses.</param>
		/// <param name="sofStart">The start of the SOF or <c>-1</c> if no SOF exists.</param>
		/// <param name="sofEnd">The end of the SOF or <c>-1</c> if no SOF exists.</param>
		/// <param name="eofStart">The start of the EOF or <c>-1</c> if no EOF exists.</param>
		/// <param name="eofEnd">The end of the EOF or <c>-1</c> if no EOF exists.</param>
		/// <param name="dataStart">After call, contains the index of the first bit that's
		/// not included in the preamble, or the first data bit.</param>
		/// <param name="dataEnd">After call, contains the index of the last data bit
		/// or the last bit before the EOF.</param>
		/// <returns>A new <see cref="SectionList"/> containing half-bit sections.</returns>
		private SectionList CreateHalfBitSections(HalfBitCollection halfBits, 
			int sofStart, int sofEnd, int eofStart, int eofEnd, out int dataStart, out int dataEnd)
		{
			SectionList sections = new SectionList();
			dataStart = 0;
			dataEnd = halfBits.Last;

			// If SOF exists: create Preamble and SOF sections:
			if (sofEnd != InvalidIndex)
			{
				int preambleStart = sofStart;
				// The preamble reaches back from the SOF to the nearest error half-bit or to the
				// start of the recording. It is kept only when it covers at least 2 half-bits.
				while (preambleStart > 0 && halfBits[preambleStart - 1] != HalfBitType.Error)
					preambleStart--;

				if (sofStart - preambleStart >= 2)
					sections.Add(new Section(Section.Types.Preamble, preambleStart, sofStart - 1, sofStart));

				sections.Add(new Section(Section.Types.StartOfFrame, sofStart, sofEnd, sofEnd + 1));
				dataStart = sofEnd + 1;
			}

			// If EOF exists, complete the N+ bit following it:
			if (eofEnd != InvalidIndex)
			{
				HalfBitType nplus = HalfBitType.Bit_0;
				if (this.telegramInverted)
					nplus = HalfBitType.Bit_1;

				// If EOF is available at the very end, add an N+ bit:
				if (eofEnd == halfBits.Last)
				{
					// Add N+ bit to end:
					halfBits.Add(nplus, halfBits.GetEndTime(halfBits.Last)
						+ 0.016);
				}
				else if (halfBits[eofEnd + 1] == HalfBitType.Error)
				{
					// Fix any error directly following an EOF:
					if (halfBits.GetLength(eofEnd + 1) > 0.016)
					{
						halfBits.Insert(eofEnd + 1, nplus, halfBits.GetEndTime(eofEnd)
							+ 0.016);
					}
					else
					{
						halfBits.SetValue(eofEnd + 1, nplus);
					}
				}

				// From here on the EOF end includes the N+ half-bit, so the EOF section spans 16
				// half-bits.
				eofEnd += 1;
				dataEnd = eofStart - 1;
			}

			// Create data sections between error half-bits:
			int errorStart = InvalidIndex;
			// The extra pass at dataEnd + 1 closes a data run that reaches the end. Runs shorter
			// than 3 half-bits are dropped.
			for (int i = dataStart; i <= dataEnd + 1; i++)
			{
				if (i == dataEnd + 1 || halfBits[i] == HalfBitType.Error)
				{
					// Detect end of data section:
					if (errorStart != InvalidIndex && i - errorStart >= 3)
					{
						sections.Add(new Section(Section.Types.Data, errorStart, i - 1));
					}
					errorStart = InvalidIndex;
				}
				else if (errorStart == InvalidIndex)
				{
					// Detect start of data section:
					errorStart = i;
				}
			}

			// Create EOF section:
			if (eofEnd != InvalidIndex)
				sections.Add(new Section(Section.Types.EndOfFrame, eofStart, eofEnd, eofStart));

			return sections;
		}

		/// <summary>
		/// Parses <see cref="Section.Types.Data"/> sections.
		/// </summary>
		private void ParseDataSections()
		{
			// Traverse sections:
			for (int i = 0; i < this.sections.Count; i++)
			{
				// Only analyse data sections:
				if (this.sections[i].Type == Section.Types.Data &&
					this.sections[i].DataOffset != InvalidIndex &&
					this.sections[i].DataOffset + 7 <= this.sections[i].End)
				{
					// Calculate the amount of data bytes in this subsection:
					int byteAmount = (this.sections[i].End + 1 - this.sections[i].DataOffset) / 8;

					// Prepare byte array:
					bool invalidData = false;
					this.sections[i].RawData = new int[byteAmount];
					this.sections[i].Data = new byte[byteAmount];

					// Iterate over all data bytes of current subsection and generate a real byte array:
					for (int j = 0; j < byteAmount; j++)
					{
						// Convert bits to a byte:
						int x = 0;
						for (int k = 0; k <= 7; k++)
						{
							// Bits are assembled most-significant first.
							x <<= 1; // x *= 2;
							BitTypes type = this.bits[sections[i].DataOffset + (j * 8) + k].Value;

							if (type == BitTypes.Bit_1)
								x |= 1;
							else if (type != BitTypes.Bit_0)
							{
								// A byte containing an N+, N- or error bit is stored as -1 in
								// RawData, and decoding of that byte stops.
								x = -1;
								break;
							}

							// Mark very first bit of data byte for debugging purposes:
							if (k == 0)
								this.bits.SetState(sections[i].DataOffset + (j * 8), BitStates.ByteOffset);
						}
						this.sections[i].RawData[j] = x;
						if (!invalidData)
						{
							if (x >= 0)
								this.sections[i].Data[j] = (byte)x;
							else
							{
								// Data keeps only the valid bytes before the first invalid one. It
								// becomes null when the first byte is already invalid, while
								// RawData still holds every byte.
								if (j == 0)
									this.sections[i].Data = null;
								else
								{
									byte[] dst = this.sections[i].Data;
									this.sections[i].Data = new byte[j];
									Array.Copy(dst, this.sections[i].Data, j);
								}
								invalidData = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Calculates the average half-bit length.
		/// </summary>
		/// <param name="halfBits">The <see cref="HalfBitCollection"/> to analyse.</param>
		/// <returns>The average half-bit length of the <see cref="HalfBitCollection"/>, or
		/// <c>double.NaN</c> if there are no valid half-bits in the data.</returns>
		private double CalculateAverageHalfbitLength(HalfBitCollection halfBits)
		{
			double sum = 0;
			double count = 0;

			// Traverse half-bits, skip the two first and last half-bits as they may contain 
			// low-speed states that would lead to incorrect results:
			for (int i = 2; i <= halfBits.Last - 2; i++)
			{
				if (halfBits[i] != HalfBitType.Error)
				{
					// Add this half-bit length:
					sum += halfBits.GetLength(i);
					count++;
				}		
			}
			
			// Calculate average length:
			if (count == 0)
				return double.NaN;
			else
				return sum / count;
		}

		/// <summary>
		/// Calculates a valid range of possible jitter lengths depending on the amount and length of investigated
		/// half-bits outside the minimum and maximum values of the range.
		/// Thus, ideally this range will contain enough half-bits within.
		/// </summary>
		/// <param name="halfBits">The half-bits to process.</param>
		/// <param name="minHalfbitWidth">Calculated minimum half-bit width, or <c>double.NaN</c> if no sensible value could be calculated.</param>
		/// <param name="maxHalfbitWidth">Calculated maximum half-bit width, or <c>double.NaN</c> if no sensible value could be calculated,</param>
		private void CalculateJitterRange(HalfBitCollection halfBits, out double minHalfbitWidth, out double maxHalfbitWidth)
		{
			minHalfbitWidth = double.NaN;
			maxHalfbitWidth = double.NaN;

			List<double> lengths = new List<double>(halfBits.Count);
			for (int i = 0; i <= halfBits.Last; i++)
			{
				if (halfBits[i] != HalfBitType.Error)
				{
					// Add this half-bit length:
					lengths.Add(halfBits.GetLength(i));
				}
			}

			if (lengths.Count > 0)
			{
				lengths.Sort();

				// The 5th and 95th percentiles of the valid lengths are used, so single outliers
				// do not widen the range. For example, 100 lengths use indexes 5 and 95.
				double bitLength = lengths[(int)(lengths.Count * 0.05)];
				double bitLength2 = lengths[(int)(lengths.Count * 0.95)];
				double diff = bitLength2 - bitLength;
				// The range is widened on each side by its own spread, but by at least 0.0016.
				double addon = Math.Max(0.0016, diff);

				minHalfbitWidth = bitLength - addon;
				maxHalfbitWidth = bitLength2 + addon;
			}
		}

		/// <summary>
		/// Gets a bit type depending on the types of a single pair of half-bits.
		/// </summary>
		/// <param name="halfBit1">The left half-bit.</param>
		/// <param name="halfBit2">The right half-bit.</param>
		/// <param name="inverted">Indicates whether the telegram is inverted or not.</param>
		/// <returns>A <see cref="BitTypes"/> value.</returns>
		private BitTypes GetBitType(HalfBitType halfBit1, HalfBitType halfBit2, bool inverted)
		{
			BitTypes bit;

			// Try to match bits:
			if (halfBit1 == HalfBitType.Bit_0 && halfBit2 == HalfBitType.Bit_1)
				bit = inverted ? BitTypes.Bit_1 : BitTypes.Bit_0;
			else if (halfBit1 == HalfBitType.Bit_1 && halfBit2 == HalfBitType.Bit_0)
				bit = inverted ? BitTypes.Bit_0 : BitTypes.Bit_1;
			else if (halfBit1 == HalfBitType.Bit_0 && halfBit2 == HalfBitType.Bit_0)
				bit = inverted ? BitTypes.N_plus : BitTypes.N_minus;
			else if (halfBit1 == HalfBitType.Bit_1 && halfBit2 == HalfBitType.Bit_1)
				bit = inverted ? BitTypes.N_minus : BitTypes.N_plus;
			else
				bit = BitTypes.None;

			return bit;
		}

		/// <summary>
		/// Analyses physical level parameters, i.e. the signal level in mV, the jitter in μs,
		/// and the baud rate. The parameters are determined by examining the middle of the peak.
		/// </summary>
		/// <param name="rawHalfBits">The raw half-bits generated from the oscilloscope data.</param>
		/// <param name="filteredHalfBits">The corrected/filtered half-bits, generated from the oscilloscope data.</param>
		/// <param name="correctedHalfBits">The corrected and analysed half-bits.</param>
		/// <param name="correctedHalfBitSections">Sections in the corrected half-bit collection.</param>
		private void AnalysePhysicalParams(HalfBitCollection rawHalfBits, HalfBitCollection filteredHalfBits, 
			HalfBitCollection correctedHalfBits, SectionList correctedHalfBitSections)
		{
			// Physical parameters are meaningless without knowing the respective values:
			this.phyAnalysisStartTime = double.NaN;
			this.phyAnalysisEndTime = double.NaN;

			// Find an error-free area in half-bits to examine:
			Section physicalParamsCrSection = null;
			Section currentSection = null;
			// This looks for a run of error-free sections that starts at a SOF or data section and
			// ends later in the same run. An erroneous data section resets the run.
			for (int i = 0; i < correctedHalfBitSections.Count; i++)
			{
				Section corrSection = correctedHalfBitSections[i];
				switch (corrSection.Type)
				{
					case Section.Types.StartOfFrame:
						if (IsSectionErrorFree(corrSection.Start, corrSection.End, correctedHalfBits, filteredHalfBits))
						{
							physicalParamsCrSection = corrSection;
							currentSection = physicalParamsCrSection;
						}
						break;

					case Section.Types.Data:
						if (IsSectionErrorFree(corrSection.Start, corrSection.End, correctedHalfBits, filteredHalfBits))
						{
							// Once an error-free SOF has started the run, following data sections
							// extend it without moving its start.
							if (currentSection == null || currentSection.Type != Section.Types.StartOfFrame)
								physicalParamsCrSection = corrSection;
							currentSection = corrSection;
						}
						else
						{
							physicalParamsCrSection = null;
							currentSection = null;
						}
						break;

					case Section.Types.EndOfFrame:
						// Accept an EOF only if there are also valid half-bits within:
						if (currentSection != null && currentSection.Type == Section.Types.Data &&
							IsSectionErrorFree(corrSection.Start, corrSection.End - 2, correctedHalfBits, filteredHalfBits))
						{
							currentSection = corrSection;
						}
						break;

					default:
						break;
				}
			}
			// The run has to cover more than one section, otherwise there are too few half-bits to
			// measure.
			if (physicalParamsCrSection == null || currentSection == null || physicalParamsCrSection == currentSection)
				return;

			// Get corresponding half-bit indexes in raw data:
			int paStartIndex = GetRelatedIndex(correctedHalfBits, physicalParamsCrSection.Start + 1, rawHalfBits);
			int paEndIndex = GetRelatedIndex(correctedHalfBits, currentSection.End - 4, rawHalfBits);

			// Can't continue without the matching raw half-bits:
			if (paStartIndex < 0 || paEndIndex < 0)
				return;

			// Detect jitter: Search half-bit with the maximum variance from the average half-bit length:
			this.jitter = 0;
			int jitterHalfBit = 0;
			int halfBits = 0;

			for (int i = paStartIndex; i <= paEndIndex; i++)
			{
				double diff = rawHalfBits.GetLength(i);
				// A half-bit longer than 0.024 is treated as two half-bits of 0.032 in total, both
				// for its deviation and for the count.
				if (diff > 0.024)
				{
					// Long half-bit: either missing half-bit or starting 0/1 or final 0/1:
					diff = Math.Abs(0.032 - diff);
					halfBits += 2;
				}
				else
				{
					// Default half-bit length:
					diff = Math.Abs(0.016 - diff);
					halfBits++;
				}

				if (diff > this.jitter)
				{
					this.jitter = diff;
					jitterHalfBit = i;
				}
			}

			// Calculate baud rate: assume start bit + one parity bit are invalid bits:
			double avgHalfBitLength = (rawHalfBits.GetEndTime(paEndIndex) -
				rawHalfBits.GetEndTime(paStartIndex - 1)) / halfBits * 2;
			this.baudRate = 1 / avgHalfBitLength;

			// Output debug data:
			if (this.debugData != null)
			{
				AnalysisOutputData output = new AnalysisOutputData(3, "", "Debug > L1 > Jitter");
				
				output.StartTimes[0] = rawHalfBits.GetStartTime(paStartIndex);
				output.SectionWidths[0] = rawHalfBits.GetEndTime(paEndIndex) - rawHalfBits.GetStartTime(paStartIndex);
				output.Values[0] = "Meas. Start";

				output.StartTimes[1] = rawHalfBits.GetStartTime(jitterHalfBit);
				output.SectionWidths[1] = rawHalfBits.GetLength(jitterHalfBit);
				output.Values[1] = "Max. Jitter";

				output.StartTimes[2] = rawHalfBits.GetEndTime(paEndIndex);
				output.Values[2] = "Meas. End";

				this.debugData.Add(output);
			}

			// Determine limits for signal level detection, i.e. use the half-bits only within of the very middle of the peak:
			double onSignalLevelSum = 0;
			int signalLevelHBCount = 0;
			double offSignalLevelSum = 0;
			int noSignalLevelHBCount = 0;
			for (int i = paStartIndex; i <= paEndIndex; i++)
			{
				double hbStart = rawHalfBits.GetStartTime(i);
				double hbEnd = rawHalfBits.GetEndTime(i);

				// 0.004 is cut from each edge so that slopes do not distort the level. A nominal
				// half-bit of 0.016 keeps its middle 0.008.
				hbStart += 0.004;
				hbEnd -= 0.004;
				
				if (hbEnd > hbStart)
				{
					int firstOscIndex = (int)Math.Ceiling(rawOsciData.TimeToIndex(hbStart));
					int lastOscIndex = (int)Math.Floor(rawOsciData.TimeToIndex(hbEnd));

					// Bit_0 half-bits count as the off level and all others as the on level. Their
					// difference is the signal level.
					for (int j = firstOscIndex; j <= lastOscIndex; j++)
					{
						if (rawHalfBits[i] == HalfBitType.Bit_0)
						{
							offSignalLevelSum += this.rawOsciData.Data[j];
							noSignalLevelHBCount++;
						}
						else
						{
							onSignalLevelSum += this.rawOsciData.Data[j];
							signalLevelHBCount++;
						}
					}
				}
			}

			// Signal level in mV:
			double onSignalLevel = this.rawOsciData.ValueToVoltage(onSignalLevelSum / signalLevelHBCount);
			double offSignalLevel = this.rawOsciData.ValueToVoltage(offSignalLevelSum / noSignalLevelHBCount);
			this.signalLevel = onSignalLevel - offSignalLevel;

			// Save section limits based on corrected half-bit data:
			this.phyAnalysisStartTime = correctedHalfBits.GetStartTime(physicalParamsCrSection.Start);
			// The start comes from the corrected half-bits and the end from the raw half-bits, so
			// the displayed span covers the whole selected run.
			this.phyAnalysisEndTime = rawHalfBits.GetEndTime(paEndIndex);
		}

		/// <summary>
		/// Indicates whether there is no error in a section; uses corrected half-bit
		/// data to get the section limits to analyse in parameter <paramref name="filteredHalfBits"/>.
		/// </summary>
		/// <param name="corrStartIndex">The start half-bit index of the section in <paramref name="correctedHalfBits"/>.</param>
		/// <param name="corrEndIndex">The end half-bit index of the section in <paramref name="correctedHalfBits"/>.</param>
		/// <param name="correctedHalfBits">A corrected half-bit collection.</param>
		/// <param name="filteredHalfBits">A corrected half-bit collection.</param>
		/// <returns><c>true</c> if there are no errors in the section, otherwise <c>false</c>.</returns>
		private bool IsSectionErrorFree(int corrStartIndex, int corrEndIndex,
			HalfBitCollection correctedHalfBits, HalfBitCollection filteredHalfBits)
		{
			// Sections are checked in the filtered collection because the corrected one may have
			// had its error half-bits replaced with new half-bits.
			int startIndex = GetRelatedIndex(correctedHalfBits, corrStartIndex, filteredHalfBits);
			int endIndex = GetRelatedIndex(correctedHalfBits, corrEndIndex, filteredHalfBits);

			// Can't continue without the matching half-bits:
			if (startIndex < 0 || endIndex < 0)
				return false;

			// Detect errors within the section:
			for (int i = startIndex; i <= endIndex; i++)
			{
				if (filteredHalfBits[i] == HalfBitType.Error)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Finds a half-bit within a half-bit collection that has the same start time as a provided
		/// half-bit from another half-bit collection (within a small tolerance).
		/// </summary>
		/// <param name="sourceHalfBits">The source half-bit collection.</param>
		/// <param name="sourceIndex">The index containing the half-bit from which to detect a corresponding half-bit.</param>
		/// <param name="targetHalfBits">The target half-bit collection in that to search for the corresponding half-bit.</param>
		/// <returns>The index of the half-bit in <paramref name="targetHalfBits"/>, or <c>-1</c> if no half-bit could be detected.</returns>
		private int GetRelatedIndex(HalfBitCollection sourceHalfBits, int sourceIndex, HalfBitCollection targetHalfBits)
		{
			// The match window is ±0.003 around the source half-bit's start time, and then around
			// its end time.
			double tolerance = 0.006;
			double hbStart = sourceHalfBits.GetStartTime(sourceIndex) - tolerance / 2;

			// Traverse half-bits:
			for (int i = 0; i < targetHalfBits.Count; i++)
			{
				// Only the first target half-bit that starts after the window's lower bound is
				// tested. A miss there returns -1 and the search does not go on.
				if (targetHalfBits.GetStartTime(i) > hbStart)
				{
					if (targetHalfBits.GetStartTime(i) < hbStart + tolerance)
						return i;

					// Test end time as well:
					hbStart = sourceHalfBits.GetEndTime(sourceIndex) - tolerance / 2;
					if (targetHalfBits.GetStartTime(i) > hbStart && targetHalfBits.GetStartTime(i) < hbStart + tolerance)
						return i;
					else
						return InvalidIndex;
				}
			}
			return InvalidIndex;
		}

		#endregion
	}
}
