using System;

/// <summary>
///    The input and output of one inflation as the block stage works on them: the buffers with
///    their positions, the counts of bytes still available and of bytes done, the running
///    checksum and the message of the last error.
/// </summary>
internal sealed class InflateStream {
   internal Byte[] next_in;
   internal Int32 next_in_index;
   internal Int32 avail_in;
   internal Int64 total_in;

   internal Byte[] next_out;
   internal Int32 next_out_index;
   internal Int32 avail_out;
   internal Int64 total_out;

   internal String msg;

   /// <summary>
   ///    Checksum of the output so far.
   /// </summary>
   internal Int64 adler;

   internal Adler32 _adler = new Adler32();
}

/// <summary>
///    The Adler-32 checksum (RFC 1950), as DotNetZip computes it.
/// </summary>
internal sealed class Adler32 {
   /// <summary>
   ///    Adds len bytes of buf from index to the checksum adler; a null buffer gives the start
   ///    value, 1.
   /// </summary>
   internal Int64 adler32(Int64 adler, Byte[] buf, Int32 index, Int32 len) {
      return Ionic.Zlib.Adler.Adler32((UInt32)adler, buf, index, len);
   }
}
