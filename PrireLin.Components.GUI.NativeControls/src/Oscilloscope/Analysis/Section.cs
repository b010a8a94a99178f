using System;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	/// <summary>
	/// A section of a telegram (preamble, start delimiter, data, end delimiter) as an inclusive
	/// index range into half-bits or bits. Data sections carry the decoded bytes.
	/// </summary>
	public class Section
	{
		/// <summary>
		/// The kinds of telegram sections.
		/// </summary>
		public enum Types
		{
			Custom,
			Preamble,
			StartOfFrame,
			Data,
			EndOfFrame
		}

		/// <summary>
		/// Tells whether a data section starts (Left) or ends (Right) on a byte boundary.
		/// </summary>
		[Flags]
		public enum Alignment
		{
			None = 0,
			Left = 1,
			Right = 2
		}

		private Types type;
		private int start;
		private int end;
		private int referenceIndex = -1;
		private int dataOffset = -1;
		private Alignment align = Alignment.None;
		private bool isFaulty;
		private string text;
		private int[] rawData;
		private byte[] data;

		public Section(Types type)
		{
			this.type = type;
		}

		public Section(Types type, int start, int end)
		{
			this.type = type;
			this.start = start;
			this.end = end;
		}

		/// <summary>
		/// A section whose bit position is known: <paramref name="referenceIndex"/> is an index
		/// at which a bit starts, used to align the neighbouring sections.
		/// </summary>
		public Section(Types type, int start, int end, int referenceIndex) : this(type, start, end)
		{
			this.referenceIndex = referenceIndex;
		}

		/// <summary>
		/// A custom section with a text, e.g. an error message.
		/// </summary>
		public Section(Types type, int start, int end, string text) : this(type, start, end)
		{
			this.text = text;
		}

		public Types Type
		{
			get { return type; }
		}

		/// <summary>Gets or sets the first index of the section.</summary>
		public int Start
		{
			get { return start; }
			set { start = value; }
		}

		/// <summary>Gets or sets the last index of the section (inclusive).</summary>
		public int End
		{
			get { return end; }
			set { end = value; }
		}

		/// <summary>Gets or sets the index a bit is known to start at, or -1.</summary>
		public int ReferenceIndex
		{
			get { return referenceIndex; }
			set { referenceIndex = value; }
		}

		/// <summary>Gets or sets the index of the first data byte, or -1.</summary>
		public int DataOffset
		{
			get { return dataOffset; }
			set { dataOffset = value; }
		}

		public Alignment Align
		{
			get { return align; }
			set { align = value; }
		}

		public bool IsFaulty
		{
			get { return isFaulty; }
			set { isFaulty = value; }
		}

		/// <summary>Gets the text of a custom section, otherwise null.</summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>Gets or sets the decoded bytes, -1 for a byte that could not be decoded.</summary>
		public int[] RawData
		{
			get { return rawData; }
			set { rawData = value; }
		}

		/// <summary>Gets or sets the valid bytes of the section, up to the first invalid one.</summary>
		public byte[] Data
		{
			get { return data; }
			set { data = value; }
		}
	}
}
