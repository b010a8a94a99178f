namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis {
	
	using System.Collections.Generic;
	using System;
	using System.Diagnostics;
	using System.Threading;
	using System.Resources;
	using System.IO;

	public class Analyser {

		private ResourceManager resourceManager;
		private OscilloscopeDataStore dataStore;
		private List<ILayer2CommonInterface> frames = new List<ILayer2CommonInterface>();
		private HalfBitCollection rawHalfBits;
		private bool parsingSuccessful = true;
		private enum TParseStates { None, Positive, HysteresisPosToNeg, Negative, HysteresisNegToPos };
		private bool analyzeNoise;
		private List<AnalysisOutputData> noiseAnalysisResults = new List<AnalysisOutputData>();
		private ManualResetEvent analysisFinishedEvent = new ManualResetEvent(false);
		private int analysisThreadCount;
		private List<AnalysisOutputData> debugData;

		/// <summary>
		/// All the analysis runs in the constructor. The digitized raw data is kept for
		/// Layer1Telegram, while the frames come from the filtered copy. The noise measurement must
		/// follow ParseHalfBitFrames because it reads the finished frames.
		/// </summary>
		public Analyser(OscilloscopeDataStore dataStore) {
			this.IntializeResourceManager();
			this.dataStore = dataStore;
			this.analyzeNoise = OscilloscopeCore.IsSet(RuntimeSettings.AnalysisAnalyzeNoise);
			try {
				this.rawHalfBits = this.DigitizeData(this.RawData);
				if (OscilloscopeCore.IsSet(RuntimeSettings.AnaylsisShowDebugLayer)) {
					this.debugData = new List<AnalysisOutputData>();
					AnalysisOutputData digitizedRawData = this.rawHalfBits.GetAnalysisOutputData();
					digitizedRawData.Caption = "Debug > Phy > Digitized Raw Data";
					this.debugData.Add(digitizedRawData);
				}

				OscilloscopeData filteredData = this.PreProcessData(this.RawData);
				HalfBitCollection halfBitData = this.DigitizeData(filteredData);
				if (OscilloscopeCore.IsSet(RuntimeSettings.AnaylsisShowDebugLayer)) {
					AnalysisOutputData digitizedFilteredData = halfBitData.GetAnalysisOutputData();
					digitizedFilteredData.Caption = "Debug > Phy > Digitized Filtered Data";
					this.debugData.Add(digitizedFilteredData);
				}
				HalfBitCollectionList halfBitFrames = this.CreateHalfBitFrames(halfBitData);
				if ((halfBitFrames.Count > 0) && OscilloscopeCore.IsSet(RuntimeSettings.AnaylsisShowDebugLayer)) {
					AnalysisOutputData debugHalfBitFrames = halfBitFrames.GetAnalysisOutputData();
					debugHalfBitFrames.Caption = "Debug > Phy > HalfBit Frames (from filtered Data)";
					this.debugData.Add(debugHalfBitFrames);
				}

				this.CheckHalfBitFrames(halfBitFrames);
				if ((halfBitFrames.Count > 0) && OscilloscopeCore.IsSet(RuntimeSettings.AnaylsisShowDebugLayer)) {
					AnalysisOutputData debugHalfBitFrames = halfBitFrames.GetAnalysisOutputData();
					debugHalfBitFrames.Caption = "Debug > Phy > HalfBit Frames (from filtered Data, after collapse check)";
					this.debugData.Add(debugHalfBitFrames);
				}

				this.ParseHalfBitFrames(halfBitFrames);

				if (this.analyzeNoise) {
					this.noiseAnalysisResults = new List<AnalysisOutputData>();
					this.PerformNoiseMeasurement();
				}
				if (OscilloscopeCore.IsSet(RuntimeSettings.AnaylsisShowFilteredData)) {
					OscilloscopeData hmmm = this.dataStore.CreateShadowData();
					hmmm.SetData(filteredData.Data);
				}
			}
			catch (Exception ex) {
				Trace.WriteLine("Contoso Oscilloscope: Exception in Analyzer:");
				Trace.WriteLine(ex.ToString());
				this.parsingSuccessful = false;
				this.frames.Clear();
				if (this.noiseAnalysisResults != null) {
					this.noiseAnalysisResults.Clear();
				}

			}

		}

		protected OscilloscopeData RawData {
			get {
				return this.dataStore.Data;
			}
		}

		protected HalfBitCollection RawHalfBits {
			get {
				return this.rawHalfBits;
			}
		}

		public IEnumerable<ILayer2CommonInterface> Frames {
			get {
				return this.frames;
			}
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException outside 0..Count-1.
		/// </summary>
		public ILayer2CommonInterface this[int index] {
			get {
				if ((index < 0) || (index >= this.frames.Count)) {
					throw new ArgumentOutOfRangeException("index", index, "Expected to be between 0 and " + (this.frames.Count - 1));
				}
				return this.frames[index];
			}
		}


		/// <summary>
		/// Filled on first use. It stays null if no resource name ends in FieldbusData.resources.
		/// </summary>
		protected ResourceManager ResourceManager {
			get {
				if (this.resourceManager == null) {
					this.IntializeResourceManager();
				}
				return this.resourceManager;
			}
		}

		public bool ParsingSuccessful {
			get { return this.parsingSuccessful; }
		}

		private void IntializeResourceManager() {

			String[] resourceNames = this.GetType().Assembly.GetManifestResourceNames();
			for (int i = 0; i < resourceNames.GetLength(0); i++) {
				if (resourceNames[i].EndsWith("FieldbusData.resources")) {
					this.resourceManager = new ResourceManager(Path.GetFileNameWithoutExtension(resourceNames[i]), this.GetType().Assembly);
					return;
				}
			}
		}

		/// <summary>
		/// Merges the noise results into the frame sequence by start time. This assumes both lists
		/// are ordered by time; frames with no physical layer do not advance the merge.
		/// </summary>
		public AnalysisOutputData GetPhysicalLayer() {
			AnalysisOutputData physicalLayer = new AnalysisOutputData(0, "", null);
			int noiseAnalysisResultIndex = 0;
			for (int i = 0; i < this.frames.Count; i++) {
				AnalysisOutputData layerData = this.frames[i].Layer1.GetPhysicalLayer();
				if (this.analyzeNoise && layerData!=null) {
					for (; (noiseAnalysisResultIndex < this.noiseAnalysisResults.Count) && (this.noiseAnalysisResults[noiseAnalysisResultIndex].StartTimes[0] < layerData.StartTimes[0]); noiseAnalysisResultIndex++) {
						physicalLayer.Append(this.noiseAnalysisResults[noiseAnalysisResultIndex]);
					}
				}
				physicalLayer.Append(layerData);
			}
			if (this.analyzeNoise) {
				for (; noiseAnalysisResultIndex < this.noiseAnalysisResults.Count; noiseAnalysisResultIndex++) {
					physicalLayer.Append(this.noiseAnalysisResults[noiseAnalysisResultIndex]);
				}
			}
			return physicalLayer;
		}

		public AnalysisOutputData GetL1Bits() {

			AnalysisOutputData layer1Bits = new AnalysisOutputData(0, "N+", null);
			AnalysisOutputData[] telegramLayer1Bits = new AnalysisOutputData[this.frames.Count];
			for (int i = 0; i < this.frames.Count; i++) {
				telegramLayer1Bits[i] = this.frames[i].Layer1.GetL1Bits();
			}
			layer1Bits.Append(telegramLayer1Bits);
			return layer1Bits;
		}

		public AnalysisOutputData GetL1Sections() {

			AnalysisOutputData l1Sections = new AnalysisOutputData(0, "", null);
			AnalysisOutputData[] telegramSections = new AnalysisOutputData[this.frames.Count];
			for (int i = 0; i < this.frames.Count; i++) {
				telegramSections[i] = this.frames[i].Layer1.GetL1Sections();
			}
			l1Sections.Append(telegramSections);
			return l1Sections;
		}

		public AnalysisOutputData GetL2ShortData() {
			AnalysisOutputData layer2ShortData = new AnalysisOutputData(0, "", null);
			AnalysisOutputData[] telegramLayer2ShortData = new AnalysisOutputData[this.frames.Count];
			for (int i = 0; i < this.frames.Count; i++) {
				telegramLayer2ShortData[i] = this.frames[i].GetL2ShortData();
			}
			layer2ShortData.Append(telegramLayer2ShortData);
			return layer2ShortData;
		}

		public AnalysisOutputData GetL2ShortDataWithFullLength() {
			
			AnalysisOutputData layer2Data = new AnalysisOutputData(0, "", null);
			AnalysisOutputData[] telegramLayer2Data = new AnalysisOutputData[this.frames.Count];
			for (int i = 0; i < this.frames.Count; i++) {
				telegramLayer2Data[i] = this.frames[i].GetL2ShortDataWithFullLength();
			}
			layer2Data.Append(telegramLayer2Data);
			return layer2Data;
		}

		public AnalysisOutputData GetL2Data() {
			
			AnalysisOutputData layer2Data = new AnalysisOutputData(0, "", null);
			AnalysisOutputData[] telegramLayer2Data = new AnalysisOutputData[this.frames.Count];
			for (int i = 0; i < this.frames.Count; i++) {
				telegramLayer2Data[i] = this.frames[i].GetL2Data();
			}
			layer2Data.Append(telegramLayer2Data);
			return layer2Data;
		}

		/// <summary>
		/// Per-frame debug outputs are combined by their position in each frame's list. The debug
		/// data recorded in the constructor comes first.
		/// </summary>
		public IEnumerable<AnalysisOutputData> GetDebugData() {
			List<AnalysisOutputData> layer1DebugData = new List<AnalysisOutputData>();
			foreach (ILayer2CommonInterface frame in this.frames) {
				IEnumerable<AnalysisOutputData> frameLayer1DebugData = frame.Layer1.GetL1DebugData();
				if (frameLayer1DebugData != null) {
					int index = 0;
					foreach (AnalysisOutputData debugDataObject in frame.Layer1.GetL1DebugData()) {
						if (index == layer1DebugData.Count) {
							layer1DebugData.Add(debugDataObject);
						}
						else {
							layer1DebugData[index].Append(debugDataObject);
						}
						index++;
					}
				}
			}

			if (this.debugData != null) {
				layer1DebugData.InsertRange(0, this.debugData);
			}
			return layer1DebugData;
		}

		private OscilloscopeData PreProcessData(OscilloscopeData realData) {
			OscilloscopeData filteredData = (OscilloscopeData)realData.Clone();

			if (this.RawData.DataFilterState == DataFilterState.RealAverage) {
				filteredData.SetData(Analyser.RealAverage(filteredData.Data));
			}

			// The filter window's half-width is the sample count covering 0.096 s, rounded up so
			// it never covers less than that time.
			int sizeRange = Convert.ToInt32(Math.Ceiling(realData.TimeToIndex(0.096)));
			filteredData.SetData(Analyser.CustomHighPassFilter(filteredData.Data, sizeRange));
			return filteredData;
		}


		/// <summary>
		/// Removes the slow DC drift by shifting every sample so its local average lands on the
		/// middle of the byte range. The window is centred on the sample, 2 * range + 1 values
		/// wide, and shorter at both ends of the data. Example: with a local average of 100, each
		/// sample moves up by 128 - 100 = 28 and is then clamped to 0..255.
		/// </summary>
		public static byte[] CustomHighPassFilter(byte[] data, int range) {
			byte[] newData = new byte[data.Length];

			// The middle point of the maximum and minimum values
			double meanOfMinMax = (byte.MaxValue + 1) / 2.0;

			// Grows while the window fills at the start and shrinks again over the last range
			// samples, so the average is always taken over real samples only.
			int currentCount = 0;
			// the index of the new value in rangeData
			int currentIndex = 0;
			// the sum of all values inside rangedata
			int dataSum = 0;
			// This array stores the values for every averaging step (see below)
			byte[] rangeData = new byte[range * 2 + 1];
			// The first data value is inserted rangeData[range]; the last range values are handled specially...

			for (int i = -range; i < data.Length; i++) {
				// remove the value to be replaced by the new value
				dataSum -= rangeData[currentIndex];

				// Fill rangeData with new values and replace unsignificant value
				if ((i + range) < data.Length) {
					// normal case, can be used for the first range values
					rangeData[currentIndex] = data[i + range];
					// count the number of values inside rangeData; 
					//needed to calculate the average of the remaining values at EndOfData
					if (currentCount < rangeData.Length) {
						currentCount++;
					}
				}
				else {
					// add zeroes to the rangedata for the last range values
					rangeData[currentIndex] = 0;
					// ...do not increase the counter of values in rangeData
					currentCount--;
				}
				//add new value to sum
				dataSum += rangeData[currentIndex];

				// only for values that exist: filter out the DC part smaller than range by subtracting the result from the current value
				if (i >= 0) {
					// shift the current value by the difference between the middle point and the local average
					int newValue = data[i] + Convert.ToInt32(OscilloscopeCore.Round(meanOfMinMax - (dataSum / currentCount)));
					// make sure our value is between 0 and byte.MaxValue
					newValue = Math.Max(0, newValue);
					// Clamping is needed because a large shift can push a sample outside the byte
					// range, and Convert.ToByte would throw.
					newValue = Math.Min(255, newValue);
					// Add data to new value array
					newData[i] = Convert.ToByte(newValue);
				}
				// next time...
				currentIndex++;
				// rangeData is a ring buffer, so the oldest value is the one overwritten on the
				// next pass.
				currentIndex %= rangeData.Length;
			}
			return newData;
		}

		/// <summary>
		/// A running average where each output takes half the new sample and half the previous
		/// output. It reads data[0] unconditionally, so an empty array throws.
		/// </summary>
		public static byte[] MovingAverage(byte[] data) {
			byte[] newData = new byte[data.Length];
			newData[0] = data[0];
			double previousValue = data[0];
			for (int i = 1; i < data.Length; i++) {
				previousValue = (previousValue+data[i]) / 2;
				newData[i] = (byte)(previousValue);
			}
			return newData;
		}

		/// <summary>
		/// Averages each sample with the one before it; the first sample is copied unchanged. An
		/// empty array throws as well.
		/// </summary>
		public static byte[] RealAverage(byte[] data) {
			byte[] newData = new byte[data.Length];
			newData[0] = data[0];

			for (int i = 1; i < data.Length; i++) {

				newData[i] = (byte)((data[i - 1] + (double)data[i]) / 2);
			}
			return newData;
		}



		/// <summary>
		/// Turns the voltage trace into half-bits using a hysteresis band of +/-0.075 V. A direct
		/// swing across the whole band records the edge where the line crosses zero. Entering the
		/// band records the time the threshold was crossed, and leaving it decides the half-bit.
		/// All times are in seconds.
		/// </summary>
		private HalfBitCollection DigitizeData(OscilloscopeData data) {
			HalfBitCollection halfBits = new HalfBitCollection();
			int iVoltagePlusRange = Convert.ToInt32(Math.Ceiling(data.VoltageToValue(0.075))); // +75
			int iVoltageMinusRange = Convert.ToInt32(Math.Floor(data.VoltageToValue(-0.075))); // -75
			double positionZero = data.VoltageToValue(0);
			TParseStates parseState;
			// positionOfLastChange: the time the signal last left the hysteresis area
			double positionOfLastChange = Double.MinValue;
			// outsideHysteresisStartTime: the time of the entry into the hysteresis area
			double outsideHysteresisStartTime = Double.MinValue;

			// The starting state comes from the first sample alone; a start inside the band means
			// no level is known yet.
			if (data.Data[0] < iVoltageMinusRange) {
				parseState = TParseStates.Negative;
			}
			else if (data.Data[0] > iVoltagePlusRange) {
				parseState = TParseStates.Positive;
			}
			else {
				parseState = TParseStates.None;
			}

			for (int x = 1; x < data.Data.Length; x++) {
				switch (parseState) {
					// No direction was detected until this point -> no start bit was received until now
					// -> all the data must be an ERROR
					case TParseStates.None:
						if (data.Data[x] > iVoltagePlusRange) {
							positionOfLastChange = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltagePlusRange), true);
							// Everything before the first clear level becomes one Error half-bit
							// ending 1 ms before that edge. It is added only if that end lies
							// after the collection's start time.
							if ((positionOfLastChange - 1000/1000000d) > halfBits.StartTime) {
								halfBits.Add(HalfBitType.Error, (positionOfLastChange - 1000/1000000d));
							}
							parseState = TParseStates.Positive;
						}
						else if (data.Data[x] < iVoltageMinusRange) {
							positionOfLastChange = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltageMinusRange), true);
							if ((positionOfLastChange - 1000/1000000d) > halfBits.StartTime) {
								halfBits.Add(HalfBitType.Error, (positionOfLastChange - 1000/1000000d));
							}
							parseState = TParseStates.Negative;
						}
						break;
					//--------------------------------------------------------------------------------------

					case TParseStates.Positive:
						if (data.Data[x] < iVoltageMinusRange) {
							halfBits.Add(HalfBitType.Bit_1, data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], positionZero), true));

							parseState = TParseStates.Negative;
						}
						else if (data.Data[x] <= iVoltagePlusRange) {
							outsideHysteresisStartTime = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltagePlusRange), true);
							parseState = TParseStates.HysteresisPosToNeg;
						}
						break;

					//--------------------------------------------------------------------------------------
					case TParseStates.HysteresisPosToNeg:
						// Leaving the band towards the side it came from records no half-bit,
						// unless the dwell was too long. The earlier Bit_1 then simply continues.
						if (data.Data[x] > iVoltagePlusRange || data.Data[x] < iVoltageMinusRange) {
							if (data.Data[x] < iVoltageMinusRange) {
								positionOfLastChange = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltageMinusRange), true);
								parseState = TParseStates.Negative;
							}
							else {
								positionOfLastChange = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltagePlusRange), true);
								parseState = TParseStates.Positive;
							}

							// add the Half-Bit. If the time was too long, we have an error!
							if ((positionOfLastChange - outsideHysteresisStartTime) > (10/1000d)) {
								halfBits.Add(HalfBitType.Bit_1, (outsideHysteresisStartTime + 1/1000d));
								halfBits.Add(HalfBitType.Error, (positionOfLastChange - 1/1000d));
							}
							else if (data.Data[x] < iVoltageMinusRange) { 
								// We made it :)
								halfBits.Add(HalfBitType.Bit_1, (outsideHysteresisStartTime + positionOfLastChange) / 2);
							}
						}
						break;

					//--------------------------------------------------------------------------------------
					case TParseStates.Negative:
						if (data.Data[x] > iVoltagePlusRange) {
							halfBits.Add(HalfBitType.Bit_0, data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], positionZero), true));
							parseState = TParseStates.Positive;
						}
						else if (data.Data[x] >= iVoltageMinusRange) {
							outsideHysteresisStartTime = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltageMinusRange), true);
							parseState = TParseStates.HysteresisNegToPos;
						}
						break;
						//--------------------------------------------------------------------------------------
					case TParseStates.HysteresisNegToPos:
						if (data.Data[x] > iVoltagePlusRange || data.Data[x] < iVoltageMinusRange) {
							if (data.Data[x] > iVoltagePlusRange) {
								positionOfLastChange = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltagePlusRange), true);
								parseState = TParseStates.Positive;
							}
							else {
								positionOfLastChange = data.IndexToTime(OscilloscopeData.GetIntersectionPoint(x - 1, data.Data[x - 1], x, data.Data[x], iVoltageMinusRange), true);
								parseState = TParseStates.Negative;
							}
							// add the Half-Bit. If the time was too long, we have an error!
							if ((positionOfLastChange - outsideHysteresisStartTime) > (10/1000d)) {
								halfBits.Add(HalfBitType.Bit_0, (outsideHysteresisStartTime + 1/1000d));
								halfBits.Add(HalfBitType.Error, (positionOfLastChange - 1/1000d));
							}
							else if (data.Data[x] > iVoltagePlusRange) {
								// We made it :)
								halfBits.Add(HalfBitType.Bit_0, (outsideHysteresisStartTime + positionOfLastChange) / 2);
							}
						}
						break;
				}
			} // for (int x = 1; x < Data.Length; x++)

			// The last half-bit always ends at the end of the trace, so the collection covers the
			// whole recording.
			switch (parseState) {
				case TParseStates.None:
					halfBits.Add(HalfBitType.Error, data.TimeLength);
					break;
				// Signal ended inside of hysteresis range, -> get state from before hysteresis
				case TParseStates.HysteresisPosToNeg:
					if ((data.TimeLength - outsideHysteresisStartTime) > (10/1000d)) {
						halfBits.Add(HalfBitType.Bit_1, (outsideHysteresisStartTime + 1/1000d));
						halfBits.Add(HalfBitType.Error, data.TimeLength);
					}
					else {
						// else, it does not matter if the signal was inside or outside of hysteresis window, 
						// the resulting state must have been a positive state, assuming a level "0" line
						halfBits.Add(HalfBitType.Bit_1, data.TimeLength);
					}
					break;

				// Signal ended inside of hysteresis range, -> get state from before hysteresis
				case TParseStates.HysteresisNegToPos:
					if ((data.TimeLength - outsideHysteresisStartTime) > (10/1000d)) {
						halfBits.Add(HalfBitType.Bit_0, (outsideHysteresisStartTime + 1/1000d));
						halfBits.Add(HalfBitType.Error, data.TimeLength);
				   }
					else {
						// else, it does not matter if the signal was inside or outside of hysteresis window, 
						// the resulting state must have been a negative state, assuming a level "0" line
						halfBits.Add(HalfBitType.Bit_0, data.TimeLength);
					}
					break;
				case TParseStates.Negative:
					halfBits.Add(HalfBitType.Bit_0, data.TimeLength);
					break;
				case TParseStates.Positive:
					halfBits.Add(HalfBitType.Bit_1, data.TimeLength);
					break;
			}
			return halfBits;
		}

		/// <summary>
		/// Groups half-bits into telegram frames. Valid half-bits are 8 to 48 ms long; those of 24
		/// ms or more count as two half-bits split at their midpoint. Example: a 32 ms half-bit
		/// ending at 1.000 becomes two ending at 0.984 and at 1.000.
		/// </summary>
		private HalfBitCollectionList CreateHalfBitFrames(HalfBitCollection halfBits) {
			HalfBitCollectionList halfBitFrames = new HalfBitCollectionList();

			HalfBitCollection currentHalfBitFrame = null;
			HalfBitCollection currentHalfBitCorruptionFrame = null;

			for (int i = 0; i < halfBits.Count; i++) {
				bool isHalfBitValid = (halfBits[i] != HalfBitType.Error);
				if (isHalfBitValid) {
					double halfBitLength = halfBits.GetLength(i);
					// The two ranges overlap at 0.024, so together they simply accept 0.008 to
					// 0.048.
					bool isHalfBit = ((halfBitLength >= 0.008) && (halfBitLength <= 0.024)) || ((halfBitLength >= 0.024) && (halfBitLength <= 0.048));
					if (isHalfBit) {
						// After an error, valid half-bits first collect in the corruption frame.
						// Only when enough of them follow is the error treated as part of a frame
						// rather than as noise.
						if (currentHalfBitCorruptionFrame != null) {
							// add the current Value into the corrupt frame
							if (halfBitLength >= 0.024) {
								// have to insert as 2 separate HalfBits, because too much jitter at negative going signal
								currentHalfBitCorruptionFrame.Add(halfBits[i], halfBits.GetEndTime(i) - (halfBitLength / 2));
							}
							currentHalfBitCorruptionFrame.Add(halfBits[i], halfBits.GetEndTime(i));
							// check if frame became a real frame...
							if (currentHalfBitCorruptionFrame.Count >= 5) {
								// before adding at the end: look if last frame technically became part of current frame
								if (currentHalfBitFrame == null) {
									// no: start a new frame without the leading error
									currentHalfBitFrame = new HalfBitCollection(currentHalfBitCorruptionFrame.GetStartTime(1));
									currentHalfBitFrame.Add(currentHalfBitCorruptionFrame, 1);
								}
								else {
									// just add it
									currentHalfBitFrame.Add(currentHalfBitCorruptionFrame, 0);
								}
								currentHalfBitCorruptionFrame = null;
							}
						}
						else {
							if (currentHalfBitFrame == null) {
								currentHalfBitFrame = new HalfBitCollection(halfBits.GetStartTime(i));
							}
							// add the half bit...
							if (halfBitLength >= 0.024) {
								// have to insert as 2 separate HalfBits, because too much jitter at negative going signal
								currentHalfBitFrame.Add(halfBits[i], halfBits.GetEndTime(i) - (halfBitLength / 2));
							}
							currentHalfBitFrame.Add(halfBits[i], halfBits.GetEndTime(i));
						}
					}
					else {
						// not a valid halfbit, -> error
						isHalfBitValid = false;
					}
				}
				// this is not an else... see last values in for!
				if (!isHalfBitValid) {
					// Runs both for Error half-bits and for valid ones whose length is out of
					// range.
					if (currentHalfBitCorruptionFrame == null) {
						// start a new corruption frame with this error
						currentHalfBitCorruptionFrame = new HalfBitCollection(halfBits.GetStartTime(i));
						currentHalfBitCorruptionFrame.Add(HalfBitType.Error, halfBits.GetEndTime(i));
					}
					else {
						// add this Error to the old error...
						currentHalfBitCorruptionFrame.Clear(1);
						currentHalfBitCorruptionFrame.SetEndTime(0, halfBits.GetEndTime(i));
					}
					// A gap of more than 0.224 s ends the running frame. Frames of 0.256 s or
					// shorter are dropped rather than reported.
					if (currentHalfBitCorruptionFrame.Length > 0.224 && currentHalfBitFrame != null) {
						// if 20 half bits have not been received, we have to assume the end of the telegramm...
						// (this is a bit dependend on the fieldbus type, but should not cause trouble in practice)
						if (currentHalfBitFrame.Length > 0.256) {
							halfBitFrames.Add(currentHalfBitFrame);
						}
						// start a new frame
						currentHalfBitFrame = null;
					}
				}
			}
			// check if there is still a running frame without an error surrounding...
			// no current Corruption frame, else it would have been added already...
			if (currentHalfBitFrame != null && currentHalfBitFrame.Length > 0.256) {
				// add the remaining frame
				halfBitFrames.Add(currentHalfBitFrame);
			}
			return halfBitFrames;
		}

		/// <summary>
		/// Looks for several start sequences inside one frame and splits frames that ran together.
		/// Matches are kept sorted by half-bit index, with the sequence as the value.
		/// </summary>
		private void CheckHalfBitFrames(HalfBitCollectionList halfBitFrames) {
			//E FDDB 9836
			//4  FDD5 19890
			//5  FDD8  22931
			uint[] identificationFields = { 45645, 19890, 22931, 9836 };

			// Check telegram for corrupt colapsed frames...
			for (int i = 0; i < halfBitFrames.Count; i++) {
				HalfBitCollection currentFrame = halfBitFrames[i];

				IndexedListDictionary detectedPossibleStartSequences = new IndexedListDictionary();

				foreach (uint possibleStartSequence in identificationFields) {
					// find frame bit sequence
					int startIndex = -1;
					// The continue jumps to the loop condition. startIndex is still non-negative
					// there, so the search goes on after a discarded match, and that match is
					// never recorded.
					do {
						if (possibleStartSequence == 45645 || possibleStartSequence == 19890) {
							// Two of the sequences are matched on 16 half-bits, the other two on
							// 15 plus a 24-half-bit check that follows them.
							startIndex = currentFrame.FindSequence(startIndex + 1, possibleStartSequence, 65535, 16);
						}
						else {
							startIndex = currentFrame.FindSequence(startIndex + 1, possibleStartSequence, 32767, 15);
							if (startIndex >= 0) {
								bool isAddressOrPAControllOrDataStateRequest = currentFrame.CheckSequence(startIndex, (possibleStartSequence == 22931 ? 11740780u : 5036435u), 0x00ffffff, 24);
								if (isAddressOrPAControllOrDataStateRequest) {
									// frame was an address or PA Controll (or data state request), discard it as send data!
									// Pb Address defintion: 6825 6825 6825 6825 6825 711C 784B ("6825 6825 6825 6825 681C 784B" (in Manual))
									continue;
								}
							}
						}
						if (startIndex >= 0) {
							// add sorted
							int insertIndex = 0;
							// Sorted insert. A new match at an equal index goes before the
							// existing one.
							while (insertIndex < detectedPossibleStartSequences.Count && (int)detectedPossibleStartSequences.GetKeyAt(insertIndex) < startIndex) {
								insertIndex++;
							}
							detectedPossibleStartSequences.Insert(insertIndex, startIndex, possibleStartSequence);
						}
					} while (startIndex >= 0);
				}

				// According to standard, if a start sequence follows another, the first one is a corrupted short 
				// frame. So we have to guess, if there is a possible splitting point between the first start sequence
				// and the second one. We assume the following:
				// - on HalfBit also set as times idle before: different start time(that`s for sure)
				// - biggest error marker inside frame
				// - biggest error as timeout after frame
				List<int> timeouts = new List<int>();

				// Pairs of adjacent matches decide where to split. The two listed orderings are
				// left intact; every other pair gets a split point between them.
				for (int j = 1; j < detectedPossibleStartSequences.Count; j++) {
					if ((uint)detectedPossibleStartSequences.GetValueAt(j) == 22931 && (uint)detectedPossibleStartSequences.GetValueAt(j - 1) == 45645) {
						// 22931 follows 45645 end, this is a "normal" data frame, do not touch
						continue;
					}
					if ((uint)detectedPossibleStartSequences.GetValueAt(j) == 9836 && (uint)detectedPossibleStartSequences.GetValueAt(j - 1) == 19890) {
						// 9836 follows 19890 end, might be a frame with DA not masked
						continue;
					}
					else {
						// Adding 15 moves past the first sequence, so the search for a split never
						// starts inside it.
						int fromSeqInd = (int)detectedPossibleStartSequences.GetKeyAt(j - 1) + 15;
						int toSeqInd = (int)detectedPossibleStartSequences.GetKeyAt(j);
						bool fromIsLongFrame = (uint)detectedPossibleStartSequences.GetValueAt(j - 1) == 22931 || (uint)detectedPossibleStartSequences.GetValueAt(j - 1) == 9836;
						int emarkattime = toSeqInd;
						int res_Index = 0;

						// Depending on which kind of sequence came first, the error marker is
						// searched forwards from it or backwards from the next one. The first
						// error found in that direction wins.
						if (fromIsLongFrame) {
							// searching from short to long
							for (int from = fromSeqInd + 1; from < toSeqInd; from++) {
								if (currentFrame[from] == HalfBitType.Error) {
									emarkattime = from;
									res_Index = from + 1;
									break;
								}
							}

							// If no error lies in between but there is room, the split goes
							// directly after the first sequence.
							if (res_Index == 0 && (fromSeqInd + 1) < toSeqInd) {
								emarkattime = fromSeqInd + 1;
							}
						}
                        else {
							// searching from long to short...
							for (int from = toSeqInd - 1; from > fromSeqInd; from--) {
								if (currentFrame[from] == HalfBitType.Error) {
									emarkattime = from;
									res_Index = from + 1;
									break;
								}
							}
						}
						timeouts.Add(emarkattime);
						if (res_Index > 0) {
							// found also a timeout
							timeouts.Add(-res_Index);
						}
					}
				}

				if (timeouts.Count > 0) {
					// The pieces are inserted after the original frame, which is then removed,
					// shifting them down by one. Setting i to the last piece means the loop's i++
					// moves past all pieces, so they are not checked again.
					HalfBitCollection[] shortFrameExhibitBits = currentFrame.Split(timeouts.ToArray());
					int currentIndex = i;
					foreach (var item in shortFrameExhibitBits) {
						halfBitFrames.Insert(++currentIndex, item);
					}
					halfBitFrames.RemoveAt(i);
					// set iterator to last inserted frame
					i = currentIndex - 1;
				}
			}
		}

		/// <summary>
		/// Decodes each frame on the thread pool and blocks until every work item has reported
		/// Done.
		/// </summary>
		private void ParseHalfBitFrames(HalfBitCollectionList halfBitFrames) {
			if (halfBitFrames.Count > 0) {
				// The counter is set before anything is queued. Otherwise an early finish could
				// bring it to zero and release the wait too soon.
				this.analysisThreadCount = halfBitFrames.Count;
				this.analysisFinishedEvent.Reset();
				// infos for the threadpool (can only pass single objects to thread function...)
				AnalysisThreadInfo[] analysisThreadInfos = new AnalysisThreadInfo[this.analysisThreadCount];
				for (int i = 0; i < halfBitFrames.Count; i++) {
					analysisThreadInfos[i] = new AnalysisThreadInfo(halfBitFrames[i], this.RawData.FieldbusType, new EventHandler(this.AnalysisThreadFinished));
					ThreadPool.QueueUserWorkItem(new WaitCallback(this.CreateFrameThreaded), analysisThreadInfos[i]);
				}
				this.analysisFinishedEvent.WaitOne();
				// Detect ProofibusPA!
				if (this.RawData.FieldbusType == FieldbusType.AutoDetect) {
					int ffCount = 0;
					int pbPaCount = 0;
					// basic detection
					for (int i = 0; i < analysisThreadInfos.Length; i++) {
						if (analysisThreadInfos[i].FieldbusType == FieldbusType.ObtanorPA) {
							pbPaCount++;
						}
						else if (analysisThreadInfos[i].FieldbusType == FieldbusType.FoundationFieldbus) {
							ffCount++;
						}
					}
					// Majority vote over the frames. A tie, including zero against zero, leaves
					// the type at AutoDetect and skips the second pass.
					if (pbPaCount > ffCount) {
						this.dataStore.FieldbusType = FieldbusType.ObtanorPA;
					}
					else if (ffCount > pbPaCount) {
						this.dataStore.FieldbusType = FieldbusType.FoundationFieldbus;
					}
					// advanced detection
					if (this.RawData.FieldbusType != FieldbusType.AutoDetect) {
						// run the L2 detection for all valid "Layer 2" telegrams again, but now with the clean protocol defined...
						this.analysisThreadCount = analysisThreadInfos.Length;
						this.analysisFinishedEvent.Reset();
						for (int i = 0; i < analysisThreadInfos.Length; i++) {
							analysisThreadInfos[i].FieldbusType = this.RawData.FieldbusType;
							ThreadPool.QueueUserWorkItem(new WaitCallback(this.CreateFrameThreadedL2), analysisThreadInfos[i]);
						}
						this.analysisFinishedEvent.WaitOne();
					}
				}

				// Results are collected in frame order, not in the order the threads finished.
				// Frames that failed in Layer 1 are left out.
				for (int i = 0; i < analysisThreadInfos.Length; i++) {
					if (analysisThreadInfos[i].AnalysisException != null) {
						Trace.WriteLine("Contoso Oscilloscope: Exception in Analyzer:");
						Trace.WriteLine(analysisThreadInfos[i].AnalysisException.ToString());
					}
					if (analysisThreadInfos[i].Layer2AnalysisResult != null) {
						this.frames.Add(analysisThreadInfos[i].Layer2AnalysisResult);
					}
					else if (analysisThreadInfos[i].Layer1AnalysisResult != null) {
						// couldn`t detect L2 telegram
						Layer1Telegram l1 = analysisThreadInfos[i].Layer1AnalysisResult;
						this.frames.Add(new Layer2UnknownFrame(l1, this.ResourceManager));
					}
				}
			}
		}

		private void AnalysisThreadFinished(object sender, EventArgs e) { 
			// Only the last finishing work item reaches zero and releases the waiting thread.
			if (Interlocked.Decrement(ref this.analysisThreadCount) == 0) {
				this.analysisFinishedEvent.Set();
			}
		}

		/// <summary>
		/// In AutoDetect mode this only builds Layer 1 and records which protocol can parse it.
		/// Otherwise it also builds Layer 2 on the same thread.
		/// </summary>
		private void CreateFrameThreaded(object analysisThreadInfoObject) {
			AnalysisThreadInfo analysisThreadInfo = analysisThreadInfoObject as AnalysisThreadInfo;
			try {
				analysisThreadInfo.Layer1AnalysisResult = new Layer1Telegram(this.RawData, this.RawHalfBits, analysisThreadInfo.AnalysisData, this.ResourceManager);
				if (analysisThreadInfo.FieldbusType == FieldbusType.AutoDetect) {
					// try to determine framebit type, and only parse
					if (Layer2PBTelegram.CanParse(analysisThreadInfo.Layer1AnalysisResult)) {
						analysisThreadInfo.FieldbusType = FieldbusType.ObtanorPA;
					}
					else if (Layer2FFTelegram.CanParse(analysisThreadInfo.Layer1AnalysisResult)) {
						analysisThreadInfo.FieldbusType = FieldbusType.FoundationFieldbus;
					}
				} else {
					// no "done" event has happened...
					analysisThreadInfo.Undone();
					this.CreateFrameThreadedL2(analysisThreadInfo);
				}
			}
			catch (Exception e) {
				analysisThreadInfo.AnalysisException = e;
				analysisThreadInfo.Layer1AnalysisResult = null;
			}
			finally {
				analysisThreadInfo.Done();
			}
		}

		private void CreateFrameThreadedL2(object analysisThreadInfoObject) {
			AnalysisThreadInfo analysisThreadInfo = analysisThreadInfoObject as AnalysisThreadInfo;
			try {
				if (analysisThreadInfo.Layer1AnalysisResult != null) {
					if (analysisThreadInfo.FieldbusType == FieldbusType.FoundationFieldbus) {
						analysisThreadInfo.Layer2AnalysisResult = new Layer2FFTelegram(analysisThreadInfo.Layer1AnalysisResult, this.RawData.TimeLength, this.ResourceManager);
					}
					else if (analysisThreadInfo.FieldbusType == FieldbusType.ObtanorPA) {
						analysisThreadInfo.Layer2AnalysisResult = new Layer2PBTelegram(analysisThreadInfo.Layer1AnalysisResult, this.RawData.TimeLength, this.ResourceManager);
					}
				}
			}
			catch (Exception e) {
				analysisThreadInfo.AnalysisException = e;
				analysisThreadInfo.Layer2AnalysisResult = null;
			}
			finally {
				analysisThreadInfo.Done();
			}
		}

		/// <summary>
		/// Measures the peak-to-peak noise in the quiet gaps between telegrams, on data smoothed
		/// twice. Each gap starts 0.192 s after a frame ends and ends 0.032 s before the next frame
		/// starts. Only gaps of at least 0.128 s are measured.
		/// </summary>
		private void PerformNoiseMeasurement() {

			OscilloscopeData filteredData = (OscilloscopeData)this.RawData.Clone();

			filteredData.SetData(Analyser.MovingAverage(filteredData.Data));
			filteredData.SetData(Analyser.MovingAverage(filteredData.Data));
			double intervalStartTime = 0;
			double intervalEndTime = 0;
			// The extra pass (i == Count) measures the gap after the last frame, up to the end of
			// the trace.
			for (int i = 0; i <= this.frames.Count; i++) {
				if (i < frames.Count) {
					intervalEndTime = this.frames[i].Layer1.Bits.GetStartTime(0) - 0.032;
				} else {
					intervalEndTime = this.RawData.TimeLength;
				}

				if ((intervalEndTime - intervalStartTime) >= 0.128) {
					int dataStart = (int)Math.Ceiling(filteredData.TimeToIndex(intervalStartTime));
					int dataEnd = (int)Math.Floor(filteredData.TimeToIndex(intervalEndTime));
					int maxVal = filteredData.GetMaximumValue(dataStart, dataEnd, 6);
					int minVal = filteredData.GetMinimumValue(dataStart, dataEnd, 6);
					// noiseLevel in mV
					double noiseLevel = (filteredData.ValueToVoltage(maxVal) - filteredData.ValueToVoltage(minVal)) * 1000;
					AnalysisOutputData noiseData = new AnalysisOutputData(1, "", null);
					noiseData.StartTimes[0] = intervalStartTime;
					noiseData.SectionWidths[0] = intervalEndTime - intervalStartTime;
					noiseData.Values[0] = String.Format("Noise Level: {0:0.0} mV", noiseLevel);

					this.noiseAnalysisResults.Add(noiseData);
				}
				if (i < frames.Count) {
					Section endOfFrame = this.frames[i].Layer1.Sections.GetSection(Section.Types.EndOfFrame);
					if (endOfFrame != null) {
						intervalStartTime = this.frames[i].Layer1.Bits.GetStartTime(endOfFrame.End + 1) + 0.192;
					} else {
						intervalStartTime = this.frames[i].Layer1.Bits.EndTime + 0.192;
					}
				}
			}
		}
		
		/// <summary>
		/// Helper Class containing all information needed to analyze a single telegram in a thread
		/// </summary>
		private class AnalysisThreadInfo {
			
			private HalfBitCollection analysisData;
			private EventHandler doneDelegate;
			private int doneStack = 0;
			private Layer1Telegram layer1AnalysisResult;
			private Exception analysisException;
			private ILayer2CommonInterface layer2AnalysisResult;
			private FieldbusType fieldbusType;

			public AnalysisThreadInfo(HalfBitCollection analysisData, FieldbusType fieldbusType, EventHandler doneDelegate) {
				this.doneDelegate = doneDelegate;
				this.analysisData = analysisData;
				this.fieldbusType = fieldbusType;
			}


			public void Undone() {
				this.doneStack++;
			}

			/// <summary>
			/// Each Undone cancels exactly one later Done. Only a Done with nothing pending
			/// notifies the owner.
			/// </summary>
			public void Done() {
				if (this.doneStack > 0) {
					this.doneStack--;
				} else {
					this.doneDelegate(this, EventArgs.Empty);
				}
			}

			public HalfBitCollection AnalysisData {
				get { return this.analysisData; }
			}

			public Exception AnalysisException {
				get { return this.analysisException; }
				set { this.analysisException = value; }
			}

			public FieldbusType FieldbusType {
				get { return this.fieldbusType; }
				set { this.fieldbusType = value; }
			}

			public Layer1Telegram Layer1AnalysisResult {
				get { return this.layer1AnalysisResult; }
				set { this.layer1AnalysisResult = value; }
			}

			public ILayer2CommonInterface Layer2AnalysisResult {
				get { return this.layer2AnalysisResult; }
				set { this.layer2AnalysisResult = value; }
			}

		}

	} // class Analyser
}
