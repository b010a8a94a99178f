/*
 * Reads the whole stream into a byte array and walks its chunks, collecting the header, the chunks
 * shared by all frames, and each frame-control chunk with its data chunks. For each frame it
 * builds a small standalone PNG with the frame's size in a copied header, decodes it with GDI+,
 * and draws it onto a full-size canvas. The canvas follows the frame's blend and dispose
 * operations, and a clone of it is stored per frame. If there is no animation control or no frame
 * control, the image is decoded once as a single frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PrireLin.Components.GUI.NativeControls {
	/// <summary>
	/// An animated PNG read from a stream: the frames of the animation composed onto the full
	/// canvas, each with its display time. A PNG without animation control gives one frame.
	/// </summary>
	public class APNG {
		/// <summary>
		/// One composed frame of the animation.
		/// </summary>
		public class Frame {
			private Bitmap image;
			private double frameDelay;

			public Frame(Bitmap image, double frameDelay) {
				this.image = image;
				this.frameDelay = frameDelay;
			}

			/// <summary>Gets the frame composed onto the full canvas.</summary>
			public Bitmap Image {
				get { return image; }
			}

			/// <summary>Gets the display time of the frame in milliseconds.</summary>
			public double FrameDelay {
				get { return frameDelay; }
			}
		}

		/// <summary>
		/// The fixed prefix every PNG file starts with; Read checks it and DecodeFrame writes it.
		/// </summary>
		private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		/// <summary>
		/// Filled on the first Crc call and shared by all instances.
		/// </summary>
		private static uint[] crcTable;

		private List<Frame> frames = new List<Frame>();
		private int width;
		private int height;
		private int loopCount;

		/// <summary>
		/// Reads from the stream's current position to its end; the stream itself is not disposed
		/// here.
		/// </summary>
		public APNG(Stream stream) {
			byte[] data;
			using (MemoryStream buffer = new MemoryStream()) {
				stream.CopyTo(buffer);
				data = buffer.ToArray();
			}
			Read(data);
		}

		public Frame this[int index] {
			get { return frames[index]; }
		}

		public int Count {
			get { return frames.Count; }
		}

		public int Width {
			get { return width; }
		}

		public int Height {
			get { return height; }
		}

		/// <summary>Gets how often the animation is played, 0 for endless.</summary>
		public int LoopCount {
			get { return loopCount; }
		}

		/// <summary>
		/// One fcTL chunk together with the data of the IDAT or fdAT chunks that follow it, up to
		/// the next fcTL.
		/// </summary>
		private class FrameControl {
			public int Width, Height, X, Y;
			public double Delay;
			public ApngDisposeOperation Dispose;
			public ApngBlendOperation Blend;
			public List<byte[]> Data = new List<byte[]>();
		}

		private void Read(byte[] data) {
			// Too short data or a mismatched prefix throws ArgumentException.
			for (int i = 0; i < Signature.Length; i++)
				if (data.Length < Signature.Length || data[i] != Signature[i])
					throw new ArgumentException("The stream does not hold a PNG image.");

			byte[] header = null;
			List<byte[]> sharedChunks = new List<byte[]>();
			List<FrameControl> controls = new List<FrameControl>();
			FrameControl current = null;
			bool animated = false;
			bool idatSeen = false;

			int offset = Signature.Length;
			// Each chunk needs 12 bytes besides its body, for length, type and CRC; the stored CRC
			// is not checked.
			while (offset + 12 <= data.Length) {
				int length = ReadInt(data, offset);
				string type = System.Text.Encoding.ASCII.GetString(data, offset + 4, 4);
				byte[] body = new byte[length];
				Array.Copy(data, offset + 8, body, 0, length);
				// For example, a chunk with length 13 moves offset by 25 bytes.
				offset += 12 + length;

				switch (type) {
					case "IHDR":
						header = body;
						width = ReadInt(body, 0);
						height = ReadInt(body, 4);
						break;
					case "acTL":
						animated = true;
						// Offset 0 of acTL holds the frame count, which is not used; frames are
						// counted from the fcTL chunks instead.
						loopCount = ReadInt(body, 4);
						break;
					case "fcTL":
						current = new FrameControl();
						// Offset 0 of fcTL is the sequence number, which is skipped.
						current.Width = ReadInt(body, 4);
						current.Height = ReadInt(body, 8);
						current.X = ReadInt(body, 12);
						current.Y = ReadInt(body, 16);
						int delayNum = (body[20] << 8) | body[21];
						int delayDen = (body[22] << 8) | body[23];
						// The delay is in milliseconds: 1/10 gives 100, and a denominator of 0
						// counts as 100, so 5/0 gives 50.
						current.Delay = delayNum * 1000.0 / (delayDen == 0 ? 100 : delayDen);
						current.Dispose = (ApngDisposeOperation)body[24];
						current.Blend = (ApngBlendOperation)body[25];
						controls.Add(current);
						break;
					case "IDAT":
						idatSeen = true;
						// IDAT data joins a frame only if an fcTL came before it; otherwise the
						// default image is not part of the animation.
						if (current != null)
							current.Data.Add(body);
						break;
					case "fdAT":
						if (current != null) {
							// Drops the leading 4-byte sequence number, so the rest is plain image
							// data like IDAT.
							byte[] frameData = new byte[body.Length - 4];
							Array.Copy(body, 4, frameData, 0, frameData.Length);
							current.Data.Add(frameData);
						}
						break;
					case "IEND":
						// Moving offset to the end stops the loop, so anything after IEND is
						// ignored.
						offset = data.Length;
						break;
					default:
						// Other chunks before the first IDAT are kept whole and copied into every
						// frame's PNG; chunks after it are dropped.
						if (!idatSeen)
							sharedChunks.Add(MakeChunk(type, body));
						break;
				}
			}
			if (header == null)
				throw new ArgumentException("The PNG image has no header.");

			// The single frame is decoded from the original bytes and has a delay of 0.
			if (!animated || controls.Count == 0) {
				frames.Add(new Frame(new Bitmap(new MemoryStream(data)), 0));
				return;
			}

			Bitmap canvas = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			foreach (FrameControl control in controls) {
				// An fcTL without data produces no frame.
				if (control.Data.Count == 0)
					continue;
				// The snapshot is taken before drawing, so the canvas can be restored after this
				// frame has been captured.
				Bitmap previous = control.Dispose == ApngDisposeOperation.Previous ? (Bitmap)canvas.Clone() : null;
				using (Bitmap part = DecodeFrame(header, sharedChunks, control)) {
					using (Graphics g = Graphics.FromImage(canvas)) {
						Rectangle region = new Rectangle(control.X, control.Y, control.Width, control.Height);
						// Source clears the region first, so the frame replaces pixels including
						// alpha; otherwise DrawImage blends it over what is already there.
						if (control.Blend == ApngBlendOperation.Source) {
							g.SetClip(region);
							g.Clear(Color.Transparent);
							g.ResetClip();
						}
						g.DrawImage(part, region);
					}
				}
				// A clone is stored, so later drawing on the canvas does not change the frames
				// already captured.
				frames.Add(new Frame((Bitmap)canvas.Clone(), control.Delay));

				// Background clears the region only after the capture, so the next frame starts
				// from an empty rectangle.
				if (control.Dispose == ApngDisposeOperation.Background) {
					using (Graphics g = Graphics.FromImage(canvas)) {
						g.SetClip(new Rectangle(control.X, control.Y, control.Width, control.Height));
						g.Clear(Color.Transparent);
					}
				}
				else if (previous != null) {
					canvas.Dispose();
					canvas = previous;
				}
			}
			// Only the working canvas is disposed; the frames keep their own clones.
			canvas.Dispose();
		}

		/// <summary>Builds a standalone PNG of one frame's data and decodes it.</summary>
		private static Bitmap DecodeFrame(byte[] header, List<byte[]> sharedChunks, FrameControl control) {
			// The header is copied and only width and height are replaced, so bit depth, color
			// type and the other fields stay those of the whole image.
			byte[] frameHeader = (byte[])header.Clone();
			WriteInt(frameHeader, 0, control.Width);
			WriteInt(frameHeader, 4, control.Height);
			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, Signature.Length);
			byte[] chunk = MakeChunk("IHDR", frameHeader);
			png.Write(chunk, 0, chunk.Length);
			// Shared chunks go after IHDR and before the data, the order PNG expects.
			foreach (byte[] shared in sharedChunks)
				png.Write(shared, 0, shared.Length);
			foreach (byte[] part in control.Data) {
				chunk = MakeChunk("IDAT", part);
				png.Write(chunk, 0, chunk.Length);
			}
			chunk = MakeChunk("IEND", new byte[0]);
			png.Write(chunk, 0, chunk.Length);
			png.Position = 0;
			return new Bitmap(png);
		}

		/// <summary>
		/// Layout: 4-byte length, 4-byte type, body, then a CRC over type and body. An empty IEND
		/// gives 12 bytes.
		/// </summary>
		private static byte[] MakeChunk(string type, byte[] body) {
			byte[] chunk = new byte[body.Length + 12];
			WriteInt(chunk, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			Array.Copy(body, 0, chunk, 8, body.Length);
			WriteInt(chunk, body.Length + 8, (int)Crc(chunk, 4, body.Length + 4));
			return chunk;
		}

		/// <summary>
		/// The table is built once, and the register starts and ends with all bits inverted.
		/// </summary>
		private static uint Crc(byte[] buffer, int offset, int count) {
			if (crcTable == null) {
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
				crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		/// <summary>
		/// Big-endian: the bytes 00 00 01 2C give 300, and a set top bit gives a negative int.
		/// </summary>
		private static int ReadInt(byte[] buffer, int offset) {
			return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
		}

		private static void WriteInt(byte[] buffer, int offset, int value) {
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
