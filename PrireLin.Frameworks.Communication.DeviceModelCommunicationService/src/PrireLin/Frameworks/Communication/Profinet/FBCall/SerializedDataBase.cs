/*
 * Provides the template that each record type uses for big-endian binary conversion. The public
 * and constructor entry points only set up or check a big-endian reader or writer, then hand off
 * to the two abstract methods, which subclasses implement for their own layout. Because the
 * data-taking constructors deserialize immediately, a subclass's parse runs before its own
 * constructor body.
 */
using System;
using System.Linq;
using System.IO;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.Profinet.FBCall
{
    public abstract class SerializedDataBase
    {
        protected SerializedDataBase() { }
        protected SerializedDataBase(byte[] data) { Deserialize(data); }
        protected SerializedDataBase(EndianBinaryReader reader) { Deserialize(reader); }

        protected virtual void Deserialize(byte[] data)
        {
            // Null becomes an empty buffer, so a subclass sees zero bytes left and can reject it
            // with its own size check.
            EndianBinaryReader reader = new EndianBinaryReader(data ?? new byte[0], Endianness.BigEndian);
            DeserializeInternal(reader);
            reader.Close();
        }

        protected virtual void Deserialize(EndianBinaryReader reader)
        {
            if (!(reader.Endian == Endianness.BigEndian)) throw new ArgumentException("reader must be adjusted to big endian!", "reader");
            DeserializeInternal(reader);
        }

        public virtual void Serialize(EndianBinaryWriter writer)
        {
            if (!(writer.Endian == Endianness.BigEndian)) throw new ArgumentException("writer must be adjusted to big endian!", "writer");
            SerializeInternal(writer);
        }

        /// <summary>
        /// Produces a standalone byte array through a new big-endian writer, so unlike the writer
        /// overload it needs no endianness check.
        /// </summary>
        public virtual byte[] Serialize()
        {
            MemoryStream outStream = new MemoryStream();
            EndianBinaryWriter writer = new EndianBinaryWriter(outStream, Endianness.BigEndian);

            SerializeInternal(writer);

            byte[] result = outStream.ToArray();
            writer.Close();
            return result;
        }

        protected abstract void DeserializeInternal(EndianBinaryReader reader);
        protected abstract void SerializeInternal(EndianBinaryWriter writer);
    }
}
