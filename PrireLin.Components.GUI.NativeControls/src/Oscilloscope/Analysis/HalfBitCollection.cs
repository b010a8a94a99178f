/*
 * Holds a decoded signal as a sequence of half bits, each paired with its end time, in two
 * parallel lists that every add, insert, clear and split changes together. A separate start time
 * serves as the end of the virtual entry before index 0. Frames can be built from bytes, where
 * each data bit becomes a complementary pair of half bits, or from raw 16-half-bit patterns. The
 * search methods pack half bits into a 32-bit field, most significant first, and compare it under
 * a mask, treating Error half bits as breaks. Results can be split into timed sections or turned
 * into AnalysisOutputData for display.
 */
using System;
namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	public class HalfBitCollection
	{
		/// <summary>
		/// endTimes[i] is the time at which half bit i ends, so lengths and start times are
		/// differences between neighbouring entries.
		/// </summary>
		protected System.Collections.Generic.List<double> endTimes = new System.Collections.Generic.List<double>();
		protected System.Collections.Generic.List<HalfBitType> values = new System.Collections.Generic.List<HalfBitType>();
		/// <summary>
		/// Serves as the end time of index -1: GetEndTime(-1) and GetStartTime(0) both return it.
		/// </summary>
		protected double startTime;
		public object Tag;
		#region Constructor / Destructor
		public HalfBitCollection() {  }
		public HalfBitCollection(double startTime)
		{
			this.startTime = startTime;
		}
		#endregion

		public HalfBitType this[int index]
		{
			get { return this.GetValue(index); }
		}

		#region Styling information, sideeffect free
		public int Count
		{
			get { return this.values.Count; }
		}

		/// <summary>
		/// On an empty collection Last is -1, so this is StartTime minus StartTime, which is 0.
		/// </summary>
		public double Length
		{
			get { return this.GetEndTime(this.Last) - this.startTime; }
		}

		/// <summary>
		/// Is -1 when the collection is empty; Add(byte) and Add(ushort) pass it to GetEndTime,
		/// which maps -1 to StartTime, so appending to an empty collection starts at StartTime.
		/// </summary>
		public int Last
		{
			get { return this.values.Count - 1; }
		}

		public double StartTime
		{
			get { return this.startTime; }
			set { this.startTime = value; }
		}
		#endregion Styling information, sideeffect free

		#region Add / remove information
		/// <summary>
		/// Builds a frame starting at time 0 from a fixed 16-half-bit pattern, then 16 half bits
		/// per data byte, then a two-byte CRC from Layer2Common unless crcIncluded is true, then a
		/// second fixed pattern. Example: 3 data bytes without a CRC give 16 + 48 + 32 + 16 = 112
		/// half bits.
		/// </summary>
		public static HalfBitCollection FromByteArray(byte[] data, bool crcIncluded)
		{
			HalfBitCollection halfBits = new HalfBitCollection();
			halfBits.Add((ushort)45645);
			foreach(byte dataByte in data)
				halfBits.Add(dataByte);
			if(!crcIncluded)
			{
				ushort crc = Layer2Common.CalculateIec61158Crc(data);
				// Appends the high byte of the CRC first, then the low byte.
				halfBits.Add((byte)(crc >> 8));
				halfBits.Add((byte)crc);
			}
			halfBits.Add((ushort)45862);
			return halfBits;
		}

		public bool Contains(HalfBitType value)
		{
			// Checks Count first because an empty collection has Last -1, and the range overload
			// would throw on it.
			return this.Count > 0 && this.Contains(value, 0, this.Last);
		}

		/// <summary>
		/// Both bounds are inclusive. A bad range throws instead of returning false.
		/// </summary>
		public bool Contains(HalfBitType value, int startIndex, int endIndex)
		{
			if(startIndex < 0)
				throw new System.ArgumentException("startIndex has to be greater than or equal to zero!", "startIndex");
			if(endIndex > this.Last || endIndex < startIndex)
				throw new System.ArgumentException("endIndex has to be less than " + this.Count.ToString() + " and greater than or equal to startIndex!", "endIndex");
			

			for(int i=startIndex; i <= endIndex; i++)
				if(value == this.values[i])
					return true;
			return false;
		}


		public void Add(HalfBitType value, double endTime)
		{
			this.values.Add(value);
			this.endTimes.Add(endTime);
		}

		/// <summary>
		/// Copies the tail of another collection, from index to its end, and keeps that
		/// collection's absolute end times. An index equal to halfBits.Count copies nothing; a
		/// larger index throws from GetRange.
		/// </summary>
		public void Add(HalfBitCollection halfBits, int index)
		{
			this.values.AddRange(halfBits.values.GetRange(index, halfBits.Count - index));
			this.endTimes.AddRange(halfBits.endTimes.GetRange(index, halfBits.Count - index));
		}

		/// <summary>
		/// Each bit, most significant first, becomes two half bits 0.016 apart: a 1 bit gives Bit_1
		/// then Bit_0, and a 0 bit gives Bit_0 then Bit_1. Times continue from the last end time,
		/// so one byte spans 0.256. Example: 0x80 gives Bit_1, Bit_0 followed by seven Bit_0, Bit_1
		/// pairs.
		/// </summary>
		public void Add(byte data)
		{
			double startTime = this.GetEndTime(this.Last);
			byte mask = data;
			for(int i=0; i<8; i++)
			{
				bool bit = (mask & 0x80) != 0;
				bool halfBit1 = bit;
				bool halfBit2 = !bit;
				startTime += 0.016;
				this.Add(halfBit1 ? HalfBitType.Bit_1 : HalfBitType.Bit_0, startTime);
				startTime += 0.016;
				this.Add(halfBit2 ? HalfBitType.Bit_1 : HalfBitType.Bit_0, startTime);
				mask <<= 1;// shift bit mask
			}
		}

		/// <summary>
		/// Unlike Add(byte), copies the 16 bits straight through as half bits, most significant
		/// first, without complementary pairing.
		/// </summary>
		public void Add(ushort halfBits)
		{
			double startTime = this.GetEndTime(this.Last);
			for(int i=0; i<16; i++)
			{
				bool bit = (halfBits & 0x8000) != 0;
				startTime += 0.016;
				this.Add(bit ? HalfBitType.Bit_1 : HalfBitType.Bit_0, startTime);
				halfBits <<= 1;// shift bit mask
			}
		}

		/// <summary>
		/// Later end times are not shifted, so lengths stay positive only if the caller passes an
		/// endTime that keeps the list in ascending order.
		/// </summary>
		public void Insert(int position, HalfBitType value, double endTime)
		{
			this.values.Insert(position, value);
			this.endTimes.Insert(position, endTime);
		}

		public void Clear()
		{
			this.values.Clear();
			this.endTimes.Clear();
		}

		/// <summary>
		/// Truncates so that index becomes the new Count. An index at or past Count does nothing.
		/// </summary>
		public void Clear(int index)
		{
			if(index < this.Count)
			{
				this.values.RemoveRange(index, this.values.Count - index);
				this.endTimes.RemoveRange(index, this.endTimes.Count - index);
			}
		}
		#endregion Add / remove information

		#region Get / Set informatio, sideeffect free
		/// <summary>
		/// The start of a half bit is the end of the one before it. For index 0 this is StartTime,
		/// and indices outside the list give NaN.
		/// </summary>
		public double GetStartTime(int index)
		{
			return this.GetEndTime(index - 1);
		}

		public double GetLength(int index)
		{
			if(index > 0 && index < this.values.Count)
				return this.endTimes[index] - this.endTimes[index - 1];
			else if(index == 0)
				return this.endTimes[index] - this.startTime;
			else
				return Double.NaN;
		}

		public double GetEndTime(int index)
		{
			if(index >= 0 && index < this.endTimes.Count)
				return this.endTimes[index];
			else if(index == -1)
				return this.startTime;
			else
				return Double.NaN;
		}

		/// <summary>
		/// Unlike GetEndTime, throws for an out-of-range index. The indexer goes through this
		/// method.
		/// </summary>
		public HalfBitType GetValue(int index)
		{
			if(index < 0 || index >= this.values.Count)
				throw new System.IndexOutOfRangeException();
			return this.values[index];
		}

		public void SetEndTime(int index, double value)
		{
			this.endTimes[index] = value;
		}

		public void SetValue(int index, HalfBitType value)
		{
			this.values[index] = value;
		}
		#endregion

		#region Misc
		/// <summary>
		/// Reads exactly sequenceLength half bits starting at offset, packs them most significant
		/// first, and compares the masked result with sequence. Returns false if an Error half bit
		/// falls inside the window or the half bits run out before the window is full.
		/// </summary>
		public bool CheckSequence(int offset, uint sequence, uint sequenceMask, int sequenceLength)
		{
			if(sequenceLength <= 0)
				throw new System.ArgumentException("sequenceLength must be greater 0!", "sequenceLength");
			// Keeps only the low sequenceLength bits. For a length of 16 this is 0xffff, so bits
			// of sequence and sequenceMask above the window are ignored.
			uint lengthMask = (uint)0xffffffff >> (32 - sequenceLength);
			sequenceMask &= lengthMask;
			sequence &= lengthMask;

			uint compareField = 0;
			for(int i=offset; i<this.values.Count; i++)
			{
				if(this.values[i] == HalfBitType.Error)
					return false;
				compareField <<= 1;
				if(this.values[i] == HalfBitType.Bit_1)
					compareField |= 0x01;
				if(i - offset == sequenceLength - 1)
					return (compareField & sequenceMask) == sequence;
			}
			return false;
		}

		public int FindSequence(uint sequence, uint sequenceMask, int sequenceLength)
		{
			return this.FindSequence(0, sequence, sequenceMask, sequenceLength);
		}

		/// <summary>
		/// Slides a window over the half bits: each half bit is shifted into compareField, and the
		/// mask keeps only the last sequenceLength of them. An Error half bit resets the count, so
		/// a match needs sequenceLength valid half bits in a row. Returns the index of the first
		/// half bit of the match, or -1. Example: a length-4 match completing at i = 10 returns 7.
		/// </summary>
		public int FindSequence(int offset, uint sequence, uint sequenceMask, int sequenceLength)
		{
			if(sequenceLength <= 0)
				throw new System.ArgumentException("sequenceLength must be greater 0!", "sequenceLength");
			if(sequenceLength <= this.Count)
			{
				uint lengthMask = (uint)0xffffffff >> (32 - sequenceLength);
				sequenceMask &= lengthMask;
				sequence &= lengthMask;

				uint compareField = 0;
				int unbrokenCount = 0;
				for(int i=offset; i<this.values.Count; i++)
				{
					if(this.values[i] == HalfBitType.Error)
					{
						unbrokenCount = 0;
						continue;
					}
					compareField <<= 1;
					if(this.values[i] == HalfBitType.Bit_1)
						compareField |= 0x01;
					unbrokenCount++;
					if(unbrokenCount >= sequenceLength && (compareField & sequenceMask) == sequence)
						return i - (sequenceLength - 1);
				}
			}
			return -1;
		}

		public int FindSequenceReverse(uint sequence, uint sequenceMask, int sequenceLength)
		{
			return this.FindSequenceReverse(this.Last, sequence, sequenceMask, sequenceLength);
		}

		/// <summary>
		/// Walks backward from offset, shifting each half bit into the top of compareField, so the
		/// window reads in forward order with the lowest index as the most significant bit.
		/// sequence and sequenceMask are moved to the top bits to line up with it. The returned i
		/// is therefore the first index of the match, the same position FindSequence reports.
		/// </summary>
		public int FindSequenceReverse(int offset, uint sequence, uint sequenceMask, int sequenceLength)
		{
			if(sequenceLength <= 0)
				throw new System.ArgumentException("sequenceLength must be greater 0!", "sequenceLength");
			if(sequenceLength <= this.Count)
			{
				uint lengthMask = (uint)0xffffffff >> (32 - sequenceLength);
				sequenceMask &= lengthMask;
				sequence &= lengthMask;

				sequenceMask <<= 32 - sequenceLength;
				sequence <<= 32 - sequenceLength;

				uint compareField = 0;
				int unbrokenCount = 0;
				for(int i=offset; i>=0; i--)
				{
					if(this.values[i] == HalfBitType.Error)
					{
						unbrokenCount = 0;
						continue;
					}
					compareField >>= 1;
					if(this.values[i] == HalfBitType.Bit_1)
						compareField |= 0x80000000;
					unbrokenCount++;
					if(unbrokenCount >= sequenceLength && (compareField & sequenceMask) == sequence)
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Each index marks the exclusive end of a section. A negative index drops the section
		/// ending at its absolute value. Count is appended as the final end when the last index
		/// does not reach it. Absolute values must be strictly ascending and above 0. Example with
		/// Count 10: Split(3, -6) gives sections 0..2 and 6..9 and drops 3..5.
		/// </summary>
		public HalfBitCollection[] Split(params int[] indices)
		{
			if(indices == null || indices.Length == 0)
				throw new System.ArgumentException("At least one index has to be passed!", "indices");

			int retValLen = indices.Length + 1;
			if(System.Math.Abs(indices[indices.Length-1]) != this.Count)
				retValLen++;
			int[] fixedIndices = new int[retValLen];
			fixedIndices[0] = 0;
			System.Array.Copy(indices, 0, fixedIndices, 1, indices.Length);
			if(System.Math.Abs(indices[indices.Length-1]) != this.Count)
				fixedIndices[fixedIndices.Length-1] = this.Count;

			int retArrayLength = 0;
			int previousIndexValue = 0;
			// The first pass checks the order and counts the kept sections, so the result array
			// gets its exact size.
			for(int i=1; i < fixedIndices.Length; i++)
			{
				if(System.Math.Abs(fixedIndices[i]) <= previousIndexValue)
					throw new System.ArgumentException("The absolute value of passed indices have to be between 1 and " + this.Count.ToString() + " and have to be in ascend order!", "indices");
				else previousIndexValue = System.Math.Abs(fixedIndices[i]);

				if(fixedIndices[i] > 0)
					retArrayLength++;
			}

			HalfBitCollection[] retVal = new HalfBitCollection[retArrayLength];
			int sectionCounter = 0;
			for(int i=1;i<fixedIndices.Length;i++)
				if(fixedIndices[i] > 0)
				{
					previousIndexValue = System.Math.Abs(fixedIndices[i-1]);
					// Each section starts at the end time of the half bit before it, so its times
					// stay on the original time axis.
					retVal[sectionCounter] = new HalfBitCollection(this.GetStartTime(previousIndexValue));
					// GetRange returns new lists, so later edits to a section do not change this
					// collection.
					retVal[sectionCounter].values = this.values.GetRange(previousIndexValue, fixedIndices[i] - previousIndexValue);
					retVal[sectionCounter].endTimes = this.endTimes.GetRange(previousIndexValue, fixedIndices[i] - previousIndexValue);
					sectionCounter++;
				}
			return retVal;
		}
		#endregion

		#region helper functions
		/// <summary>
		/// Returns null when the collection is empty. Otherwise entry i gets the start time, the
		/// width and a label of "-", "+" or "E" followed by i. Error half bits are marked Faulty.
		/// </summary>
		public AnalysisOutputData GetAnalysisOutputData()
		{
			AnalysisOutputData retVal = null;
			if(this.values.Count > 0)
			{
				retVal = new AnalysisOutputData(this.values.Count, "E", null);
				for(int i=0; i<this.values.Count; i++)
				{
					retVal.StartTimes[i] = this.GetStartTime(i);
					retVal.SectionWidths[i] = this.endTimes[i] - retVal.StartTimes[i];
					switch(this.values[i])
					{
						case HalfBitType.Bit_0:
							retVal.States[i] = AnalysisOutputData.Status.Normal;
							retVal.Values[i] = "- " + i.ToString();
							break;
						case HalfBitType.Bit_1:
							retVal.States[i] = AnalysisOutputData.Status.Normal;
							retVal.Values[i] = "+ " + i.ToString();
							break;
						case HalfBitType.Error:
							retVal.States[i] = AnalysisOutputData.Status.Faulty;
							retVal.Values[i] = "E " + i.ToString();
							break;
					}
				}
				// highlight first section
				retVal.States[0] = AnalysisOutputData.Status.Highlighted;
			}
			return retVal;
		}
		#endregion
	}
}
