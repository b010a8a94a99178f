// Stand-in for ComponentAce.Compression.Libs.zlib.ZOutputStream (ComponentAce zlib library), handing on to
// DotNetZip's Ionic.Zlib.ZlibStream. As in the library, a stream made with a compression level deflates what is
// written to it into the output stream (zlib format: header, deflate data, Adler-32 trailer); one made without a
// level inflates the zlib data written to it into the output stream.
using System;
using System.IO;
using Ionic.Zlib;

namespace ComponentAce.Compression.Libs.zlib
{
    public class ZOutputStream : Stream
    {
        private readonly Stream _out;
        private ZlibStream _zlib;

        /// <summary>Inflating stream: zlib data written to it comes out plain in <paramref name="out_Renamed"/>.</summary>
        public ZOutputStream(Stream out_Renamed)
        {
            _out = out_Renamed;
            _zlib = new ZlibStream(out_Renamed, CompressionMode.Decompress, true);
        }

        /// <summary>Deflating stream at the given level (0 to 9, or <see cref="zlibConst.Z_DEFAULT_COMPRESSION"/>).</summary>
        public ZOutputStream(Stream out_Renamed, int level)
        {
            if (level != zlibConst.Z_DEFAULT_COMPRESSION && (level < 0 || level > 9))
                throw new ArgumentOutOfRangeException("level", level, "The compression level must be 0 to 9 or Z_DEFAULT_COMPRESSION.");
            _out = out_Renamed;
            CompressionLevel compressionLevel = level == zlibConst.Z_DEFAULT_COMPRESSION ? CompressionLevel.Default : (CompressionLevel)level;
            _zlib = new ZlibStream(out_Renamed, CompressionMode.Compress, compressionLevel, true);
        }

        public override void Write(byte[] b1, int off, int len)
        {
            if (_zlib == null)
                throw new ObjectDisposedException("ZOutputStream", "The stream is already finished.");
            _zlib.Write(b1, off, len);
        }

        public override void WriteByte(byte b)
        {
            Write(new byte[] { b }, 0, 1);
        }

        /// <summary>
        /// Ends the data: a deflating stream writes its last block and the trailer, an inflating one hands on what it
        /// still holds. The output stream stays open.
        /// </summary>
        public virtual void finish()
        {
            if (_zlib != null)
            {
                _zlib.Close();
                _zlib = null;
            }
            _out.Flush();
        }

        public override void Close()
        {
            try
            {
                finish();
            }
            finally
            {
                _out.Close();
                base.Close();
            }
        }

        public override void Flush()
        {
            if (_zlib != null)
                _zlib.Flush();
            _out.Flush();
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return _zlib != null; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
