using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	/// <summary>
	/// The decoded bits of a telegram, each with its own start time and length, ordered by start
	/// time. Unlike half-bits, bits need not follow each other without gaps.
	/// </summary>
	public class Bits : ICloneable
	{
		/// <summary>
		/// One bit: its value, state and time span.
		/// </summary>
		public class Bit
		{
			private BitTypes value;
			private BitStates state;
			private double startTime;
			private double length;

			public Bit(BitTypes value, double startTime, double length, BitStates state)
			{
				this.value = value;
				this.startTime = startTime;
				this.length = length;
				this.state = state;
			}

			public BitTypes Value
			{
				get { return value; }
			}

			public BitStates State
			{
				get { return state; }
				set { state = value; }
			}

			public double StartTime
			{
				get { return startTime; }
			}

			public double Length
			{
				get { return length; }
			}

			public double EndTime
			{
				get { return startTime + length; }
			}
		}

		private List<Bit> bits = new List<Bit>();

		public Bit this[int index]
		{
			get { return bits[index]; }
		}

		public int Count
		{
			get { return bits.Count; }
		}

		public int LastIndex
		{
			get { return bits.Count - 1; }
		}

		/// <summary>Gets the last bit, or null if there is none.</summary>
		public Bit Last
		{
			get { return bits.Count > 0 ? bits[bits.Count - 1] : null; }
		}

		/// <summary>Gets the end time of the last bit, or NaN if there is none.</summary>
		public double EndTime
		{
			get { return bits.Count > 0 ? bits[bits.Count - 1].EndTime : double.NaN; }
		}

		public void Add(BitTypes value, double startTime, double length)
		{
			Add(value, startTime, length, BitStates.None);
		}

		public void Add(BitTypes value, double startTime, double length, BitStates state)
		{
			bits.Add(new Bit(value, startTime, length, state));
		}

		/// <summary>Inserts a bit at the place its start time gives it.</summary>
		public void Insert(BitTypes value, double startTime, double length, BitStates state)
		{
			int index = 0;
			while (index < bits.Count && bits[index].StartTime <= startTime)
				index++;
			bits.Insert(index, new Bit(value, startTime, length, state));
		}

		/// <summary>Gets the start time of a bit; the index after the last bit gives the end time.</summary>
		public double GetStartTime(int index)
		{
			if (index >= 0 && index < bits.Count)
				return bits[index].StartTime;
			else if (index == bits.Count)
				return EndTime;
			else
				return double.NaN;
		}

		public double GetEndTime(int index)
		{
			if (index >= 0 && index < bits.Count)
				return bits[index].EndTime;
			else
				return double.NaN;
		}

		public double GetLength(int index)
		{
			if (index >= 0 && index < bits.Count)
				return bits[index].Length;
			else
				return double.NaN;
		}

		public void SetState(int index, BitStates state)
		{
			bits[index].State = state;
		}

		/// <summary>
		/// Joins the bits of the given value and state that overlap or touch into single bits.
		/// </summary>
		public void MergeOverlappingBits(BitTypes value, BitStates state)
		{
			for (int i = 0; i < bits.Count - 1; )
			{
				Bit current = bits[i];
				Bit next = bits[i + 1];
				if (current.Value == value && current.State == state &&
					next.Value == value && next.State == state && next.StartTime <= current.EndTime)
				{
					double endTime = Math.Max(current.EndTime, next.EndTime);
					bits[i] = new Bit(value, current.StartTime, endTime - current.StartTime, state);
					bits.RemoveAt(i + 1);
				}
				else
					i++;
			}
		}

		public object Clone()
		{
			Bits clone = new Bits();
			foreach (Bit bit in bits)
				clone.bits.Add(new Bit(bit.Value, bit.StartTime, bit.Length, bit.State));
			return clone;
		}
	}
}
