using System;
using System.IO;
using Ionic.Zlib;

namespace WiSeVNC.Library.Streams
{
    /// <summary>
    /// A zlib (RFC 1950) deflater over the deflate of the DotNetZip package. Each Write is
    /// compressed and sync-flushed at once, with no final block, so the bytes written so far can be
    /// sent and continued by the next stream's blocks. Dispose ends the stream with the final block
    /// and the Adler-32 trailer and closes the base stream.
    /// </summary>
    public class ZlibStream : Stream
    {
        private readonly Ionic.Zlib.ZlibStream deflater;

        public ZlibStream(Stream output, int level)
        {
            deflater = new Ionic.Zlib.ZlibStream(output, CompressionMode.Compress, (CompressionLevel)level, false);
            deflater.FlushMode = FlushType.Sync;
        }

        /// <summary>
        /// Bytes written to the base stream so far, the zlib header included.
        /// </summary>
        public long GetBytesWritten()
        {
            return deflater.TotalOut;
        }

        public override bool CanRead { get { return false; } }

        public override bool CanSeek { get { return false; } }

        public override bool CanWrite { get { return true; } }

        public override long Length { get { throw new NotSupportedException(); } }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            deflater.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            deflater.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                deflater.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
