using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace WiSeVNC.Tests.Agent
{
    /// <summary>
    /// InflateBlocks with its stream, codes and trees, fed 100 bytes at a time into a 1000-byte
    /// output, over a 32 KiB window.
    /// </summary>
    public class InflateTests
    {
        private const int ZStreamEnd = 1, ZDataError = -3, ZBufError = -5;

        private static byte[] Inflate(byte[] data, out int result)
        {
            InflateStream z = new InflateStream { next_in = data, next_out = new byte[1000] };
            InflateBlocks blocks = new InflateBlocks(z, null, 32768);
            MemoryStream output = new MemoryStream();
            do
            {
                z.avail_in = Math.Min(100, data.Length - z.next_in_index);
                z.next_out_index = 0;
                z.avail_out = z.next_out.Length;
                result = blocks.Inflate(z, ZBufError);
                output.Write(z.next_out, 0, z.next_out_index);
            }
            while (result == 0 || (result == ZBufError && z.next_in_index < data.Length));
            return output.ToArray();
        }

        [Fact]
        public void InflatesStoredFixedAndDynamicBlocksOfDeflateStream()
        {
            Random random = new Random(5);
            string[] words = { "remote", "desktop", "viewer", "agent", "service", "frame", "pixel" };
            byte[] text = Encoding.ASCII.GetBytes(string.Join(" ", Enumerable.Range(0, 20000).Select(i => words[random.Next(words.Length)] + random.Next(100))));
            byte[] noise = new byte[50000];
            random.NextBytes(noise);
            foreach (byte[] original in new[] { Encoding.ASCII.GetBytes("a short line, a short line"), text, noise.Concat(text).ToArray() })
            {
                foreach (CompressionLevel level in new[] { CompressionLevel.Optimal, CompressionLevel.NoCompression })
                {
                    MemoryStream deflated = new MemoryStream();
                    using (DeflateStream deflate = new DeflateStream(deflated, level))
                    {
                        deflate.Write(original, 0, original.Length);
                    }
                    int result;
                    Assert.Equal(original, Inflate(deflated.ToArray(), out result));
                    Assert.Equal(ZStreamEnd, result);
                }
            }
        }

        [Theory]
        [InlineData(new byte[] { 0x07 })]             // a final block of the reserved type 3
        [InlineData(new byte[] { 0x01, 5, 0, 5, 0 })]  // a stored block whose NLEN is not ~LEN
        [InlineData(new byte[] { 0x03, 0x3E })]       // a fixed block: length 3, distance code 30
        public void ACorruptStreamGivesADataError(byte[] data)
        {
            int result;
            Inflate(data, out result);
            Assert.Equal(ZDataError, result);
        }
    }
}
