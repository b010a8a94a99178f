/*
 * Parses a binary property-bag stream into a Hashtable of property names and values. Decode reads
 * an 8-byte header made of a version and a length, then loads the body into a buffer. It calls
 * DecodeElement repeatedly, and each call returns the offset of the next element, or -1 at the
 * buffer end or at an EOF type byte. EnsureAvailable checks each read against the buffer end and
 * throws InvalidDataException. Unknown type codes are logged and raise ApplicationException.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Hosts.Dtm
{
	/// <summary>
	/// Converter class for PersistStream object decoding.
	/// </summary>
	internal class VBPropertyBagReader
	{
		/// <summary>
		/// The first byte of each element selects its type; U64 is decoded as an 8-byte double.
		/// </summary>
		private enum Types
		{
			EOF = 0,
			U16 = 2,
			U32 = 3,
			U64 = 5,
			DateTime = 7,
			String = 8,
			Boolean = 11
		}

		/// <summary>
		/// Decodes the VBPropertyBag persistence stream.
		/// </summary>
		/// <param name="stream">The stream to decode.</param>
		/// <returns>The CoDIA persistence stream.</returns>
		public static Hashtable Decode(Stream stream)
		{
			Hashtable properties = new Hashtable();

			byte[] headerBytes = new byte[4];
			stream.Read(headerBytes, 0, 4);
			int version = BitConverter.ToInt32(headerBytes, 0);
			Log.Debug(typeof(VBPropertyBagReader), "Version: " + version);

			int propertyBagLength;
			headerBytes = new byte[4];
			stream.Read(headerBytes, 0, 4);
			// The stored length includes its own 4 bytes, so a stored value of 100 gives a 96-byte
			// body.
			propertyBagLength = BitConverter.ToInt32(headerBytes, 0) - 4;
			if (propertyBagLength < 0)
				throw new InvalidDataException("Invalid property bag length: " + propertyBagLength);

			byte[] buffer = ReadBytes(stream, propertyBagLength);

			int pos = 0;
			while (true)
			{
				string name;
				object value;
				pos = DecodeElement(buffer, pos, out name, out value);
				if (pos == -1)
					break;
				// Hashtable.Add throws on a duplicate name, so a repeated property aborts the
				// whole decode.
				properties.Add(name, value);
			}
			return properties;
		}

		private static byte[] ReadBytes(Stream stream, int count)
		{
			using (MemoryStream result = new MemoryStream())
			{
				byte[] chunk = new byte[4096];
				int remaining = count;
				// Reads in chunks of at most 4096 bytes and stops early if the stream ends, so the
				// result can be shorter than count.
				while (remaining > 0)
				{
					int read = stream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
					if (read <= 0)
						break;
					result.Write(chunk, 0, read);
					remaining -= read;
				}
				return result.ToArray();
			}
		}

		private static void EnsureAvailable(byte[] buffer, int offset, long count)
		{
			// Because count is a long, the sum is done in long arithmetic and a doubled 32-bit
			// string length cannot overflow it.
			if (offset < 0 || count < 0 || offset + count > buffer.Length)
				throw new InvalidDataException("Property bag data is truncated.");
		}

		private static int DecodeElement(byte[] buffer, int pos, out string name, out object decoded)
		{
			if (pos < 0 || pos >= buffer.Length)
			{
				name = string.Empty;
				decoded = null;
				return -1;
			}

			Types type = (Types)buffer[pos];
			if (type == Types.EOF)
			{
				name = string.Empty;
				decoded = null;
				return -1;
			}

			EnsureAvailable(buffer, pos, 12);
			// Byte 2 holds the name length in UTF-16 characters, and the name starts at offset 12;
			// a 5-character name spans 10 bytes, so its value starts at pos + 22.
			int nameBytelen = buffer[pos + 2] << 1;
			EnsureAvailable(buffer, pos + 12, nameBytelen);
			name = Encoding.Unicode.GetString(buffer, pos + 12, nameBytelen);

			int valPos = pos + nameBytelen + 12;
			int valBytelen;
			if (type == Types.String)
			{
				EnsureAvailable(buffer, valPos, 4);
				// A 4-byte character count precedes the string; a count of 3 gives 6 bytes, and
				// valBytelen becomes 10.
				long strLen = (long)BitConverter.ToUInt32(buffer, valPos) << 1;
				EnsureAvailable(buffer, valPos + 4, strLen);
				decoded = Encoding.Unicode.GetString(buffer, valPos + 4, (int)strLen);
				valBytelen = 4 + (int)strLen;
			}
			else if (type == Types.U16)
			{
				EnsureAvailable(buffer, valPos, 2);
				decoded = BitConverter.ToUInt16(buffer, valPos);
				valBytelen = 2;
			}
			else if (type == Types.U32)
			{
				EnsureAvailable(buffer, valPos, 4);
				decoded = BitConverter.ToUInt32(buffer, valPos);
				valBytelen = 4;
			}
			else if (type == Types.U64)
			{
				EnsureAvailable(buffer, valPos, 8);
				decoded = BitConverter.ToDouble(buffer, valPos);
				valBytelen = 8;
			}
			else if (type == Types.Boolean)
			{
				EnsureAvailable(buffer, valPos, 1);
				decoded = BitConverter.ToBoolean(buffer, valPos);
				// Only the first byte decides the value, but two bytes are consumed.
				valBytelen = 2;
			}
			else if (type == Types.DateTime)
			{
				// DateTime payloads are skipped over 8 bytes and stored as null.
				decoded = null;
				valBytelen = 8;
			}
			else
			{
				byte[] elementBytes = new byte[255];
				Array.Copy(buffer, valPos, elementBytes, 0, Math.Min(elementBytes.Length, buffer.Length - valPos));
				string message = "Unknown property bag data type of element " + name + ": " + type + " Buffer: " + StringUtils.ArrayToStringBuilder(elementBytes);
				Log.Fatal(typeof(VBPropertyBagReader), message);
				throw new ApplicationException(message);
			}

			// When the byte right after the value is zero, two more bytes are skipped before the
			// next element.
			if (valPos + valBytelen < buffer.Length && buffer[valPos + valBytelen] == 0)
			{
				valBytelen += 2;
			}
			Log.Debug(typeof(VBPropertyBagReader), "Name: " + name + " Type: " + type + " Value: " + decoded);
			return valPos + valBytelen;
		}
	}
}
