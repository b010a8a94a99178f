/*
 * Reads and writes a block of persisted host data behind a header that records the compression
 * type, the raw size and the compressed size. Load reads the header, then the byte count it
 * announces, and inflates those bytes in place when zlib was used. Save always deflates with zlib,
 * updates the header and writes the bytes after it, so Data holds the compressed form once Save
 * returns.
 */
using System;
using System.IO;
using BrinoLin.Infrastructure.Exceptions;
using ComponentAce.Compression.Libs.zlib;

namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
    internal class PersistentDataContainer : PersistencyStream
    {
        private byte[] _data;
        private readonly PersistentDataHeader _persistentDataHeader;

        public PersistentDataContainer(MemoryStream stream)
            : base(stream)
        {
            // The header and the container share one stream, so the header is handled just before
            // the data in both Load and Save.
            _persistentDataHeader = new PersistentDataHeader(stream);
            // Data starts empty instead of null, so Save can run before Data is set.
            _data = new byte[0];
        }

        public override void Load()
        {
            try
            {
                _persistentDataHeader.Load();

                // Reads exactly CompressedDataSize bytes; for uncompressed data this is the plain
                // payload.
                _data = ReadArray(_persistentDataHeader.CompressedDataSize);

                CompressionType compressionType;
                try
                {
                    compressionType = (CompressionType)_persistentDataHeader.CompressionType;
                }
                catch (Exception inner)
                {
                    throw new InvalidCastException("Unknown compression type found. It is not supported.", inner);
                }

                DecompressData(compressionType);
            }
            catch (Exception ex)
            {
                // Any failure, including a decompression error, surfaces as a HostException that
                // wraps the cause.
                throw new HostException("Cannot load embedded persistent data header", ex);
            }
        }

        public override void Save()
        {
            _persistentDataHeader.CompressionType = Convert.ToInt32(CompressionType.DefaultZIP);
            // RawDataSize is taken before compression and CompressedDataSize after it, so the two
            // header sizes come from either side of CompressData.
            _persistentDataHeader.RawDataSize = _data.Length;
            try
            {
                CompressData(CompressionType.DefaultZIP);

                _persistentDataHeader.CompressedDataSize = _data.Length;
                _persistentDataHeader.Save();
            }
            catch (Exception ex)
            {
                throw new HostException("Cannot save embedded persistent data header", ex);
            }

            // The payload is written outside the try, so a write error is not wrapped in
            // HostException.
            WriteArray(_data);
        }

        private void compressDecompressDefauZIPData(bool compress)
        {
            var tmpStream = new MemoryStream();

            ZOutputStream outZStream;
            if(compress)
            {
                // Passing a compression level makes the stream deflate, and the single-argument
                // constructor makes it inflate, which lets this one routine handle both
                // directions.
                outZStream = new ZOutputStream(tmpStream, (int)zlibConst.Z_DEFAULT_COMPRESSION);
            }
            else
            {
                outZStream = new ZOutputStream(tmpStream);
            }
            outZStream.Write(_data, 0, _data.Length);
            // finish writes the remaining zlib output into tmpStream before its bytes are copied
            // out.
            outZStream.finish();

            tmpStream.Flush();

            tmpStream.Position = 0;
            // The whole temporary stream replaces _data, so afterwards _data holds only the
            // converted bytes.
            _data = new byte[tmpStream.Length];
            tmpStream.Read(_data, 0, (int)tmpStream.Length);

            outZStream.Close();
            tmpStream.Close();
        }

        private void CompressData(CompressionType compressionType)
        {
            switch (compressionType)
            {
                case CompressionType.DefaultZIP:
                    compressDecompressDefauZIPData(true);
                    break;
                default:
                    throw new InvalidOperationException("Unknown data compression Format. It is not supported");
            }
        }

        private void DecompressData(CompressionType compressionType)
        {
            switch (compressionType)
            {
                case CompressionType.DefaultZIP:
                    compressDecompressDefauZIPData(false);
                    break;
                // Uncompressed data needs no work, because _data already holds the bytes that were
                // read.
                case CompressionType.NoCompression:
                    break;
                default:
                    throw new InvalidOperationException("Unknown data compression Format. It is not supported");
            }
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
    }
}
