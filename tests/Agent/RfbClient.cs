using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace WiSeVNC.Tests.Agent
{
    /// <summary>
    /// A small RFB 3.8 viewer: handshake, the client messages, and the decoding of Raw, RRE,
    /// CoRRE, Hextile and ZRLE rectangles into pixel values of its pixel format.
    /// </summary>
    internal sealed class RfbClient : IDisposable
    {
        internal sealed class Rect
        {
            public int X, Y, W, H, Encoding;
            public int[] Pixels;
            public byte[] Mask;
        }

        private readonly Stream stream;
        private readonly MemoryStream zlibInput = new MemoryStream();
        private long zlibUsed;
        internal int Width, Height, Bpp = 32, Depth = 24;
        internal byte[] ServerFormat;

        internal RfbClient(Stream stream)
        {
            this.stream = stream;
            stream.ReadTimeout = 20000;
        }

        internal RfbClient(int port)
            : this(new TcpClient("127.0.0.1", port).GetStream())
        {
        }

        /// <summary>
        /// Runs the handshake with one security type; returns the failure reason ("" when the
        /// server refused and ended the connection without one), or null when the server sent
        /// its ServerInit.
        /// </summary>
        internal string Connect(byte securityType, string password = null)
        {
            Assert("RFB 003.008\n", Encoding.ASCII.GetString(Read(12)));
            stream.Write(Encoding.ASCII.GetBytes("RFB 003.008\n"), 0, 12);
            int count = Read(1)[0];
            if (count == 0) return ReadReason();
            if (!Read(count).Contains(securityType)) return "not offered";
            stream.WriteByte(securityType);
            if (securityType == 2)
            {
                byte[] key = new byte[8];
                Encoding.ASCII.GetBytes(password, 0, Math.Min(8, password.Length), key, 0);
                for (int i = 0; i < 8; i++) key[i] = (byte)Enumerable.Range(0, 8).Sum(b => ((key[i] >> b) & 1) << (7 - b));
                using (DES des = DES.Create())
                {
                    des.Mode = CipherMode.ECB;
                    des.Padding = PaddingMode.None;
                    byte[] response = des.CreateEncryptor(key, null).TransformFinalBlock(Read(16), 0, 16);
                    stream.Write(response, 0, 16);
                }
            }
            if (ReadInt(4) != 0) return ReadReason();
            stream.WriteByte(1);
            Width = ReadInt(2);
            Height = ReadInt(2);
            ServerFormat = Read(16);
            Read(ReadInt(4));
            return null;
        }

        internal void SetPixelFormat(int bpp, int depth, int[] maxes, int[] shifts)
        {
            Bpp = bpp;
            Depth = depth;
            Send(0, 0, 0, 0, (byte)bpp, (byte)depth, 0, 1, 0, (byte)maxes[0], 0, (byte)maxes[1], 0, (byte)maxes[2],
                (byte)shifts[0], (byte)shifts[1], (byte)shifts[2], 0, 0, 0);
        }

        internal void SetEncodings(params int[] encodings)
        {
            Send(new byte[] { 2, 0, 0, (byte)encodings.Length }.Concat(encodings.SelectMany(e => BitConverter.GetBytes(e).Reverse())).ToArray());
        }

        internal void Request(bool incremental, int x, int y, int w, int h)
        {
            Send(3, (byte)(incremental ? 1 : 0), (byte)(x >> 8), (byte)x, (byte)(y >> 8), (byte)y, (byte)(w >> 8), (byte)w, (byte)(h >> 8), (byte)h);
        }

        /// <summary>
        /// Reads FramebufferUpdate messages until one holds a rectangle of a pixel encoding;
        /// returns every rectangle read.
        /// </summary>
        internal List<Rect> ReadUpdate()
        {
            List<Rect> rects = new List<Rect>();
            while (!rects.Any(r => r.Encoding >= 0))
            {
                Assert(0, Read(2)[0]);
                for (int n = ReadInt(2); n > 0; n--)
                {
                    Rect r = new Rect { X = ReadInt(2), Y = ReadInt(2), W = ReadInt(2), H = ReadInt(2), Encoding = ReadInt(4) };
                    r.Pixels = new int[r.W * r.H];
                    Decode(r);
                    rects.Add(r);
                }
            }
            return rects;
        }

        private void Decode(Rect r)
        {
            switch (r.Encoding)
            {
                case 0:
                    for (int i = 0; i < r.Pixels.Length; i++) r.Pixels[i] = Pixel(stream);
                    break;
                case 2:
                case 4:
                    int count = ReadInt(4), size = r.Encoding == 2 ? 2 : 1;
                    Fill(r, 0, 0, r.W, r.H, Pixel(stream));
                    for (; count > 0; count--)
                    {
                        int color = Pixel(stream);
                        Fill(r, ReadInt(size), ReadInt(size), ReadInt(size), ReadInt(size), color);
                    }
                    break;
                case 5:
                    int bg = 0, fg = 0;
                    for (int ty = 0; ty < r.H; ty += 16)
                        for (int tx = 0; tx < r.W; tx += 16)
                        {
                            int tw = Math.Min(16, r.W - tx), th = Math.Min(16, r.H - ty), sub = Read(1)[0];
                            if ((sub & 1) != 0)
                            {
                                for (int i = 0; i < tw * th; i++) r.Pixels[(ty + i / tw) * r.W + tx + i % tw] = Pixel(stream);
                                continue;
                            }
                            if ((sub & 2) != 0) bg = Pixel(stream);
                            if ((sub & 4) != 0) fg = Pixel(stream);
                            Fill(r, tx, ty, tw, th, bg);
                            for (int n = (sub & 8) != 0 ? Read(1)[0] : 0; n > 0; n--)
                            {
                                int color = (sub & 16) != 0 ? Pixel(stream) : fg;
                                byte[] b = Read(2);
                                Fill(r, tx + (b[0] >> 4), ty + (b[0] & 15), (b[1] >> 4) + 1, (b[1] & 15) + 1, color);
                            }
                        }
                    break;
                case 16:
                    DecodeZrle(r);
                    break;
                case 1:
                    r.Pixels = new[] { ReadInt(2), ReadInt(2) };
                    break;
                case -223:
                    r.Pixels = null;
                    break;
                case -501:
                    r.Pixels = new[] { ReadInt(2), ReadInt(1) };
                    break;
                default:
                    r.Pixels = Enumerable.Range(0, r.W * r.H).Select(i => Pixel(stream)).ToArray();
                    if (r.Encoding == -239) r.Mask = Read((r.W + 7) / 8 * r.H);
                    break;
            }
        }

        /// <summary>
        /// The zlib data of all ZRLE rectangles is one stream: it is inflated again from its start
        /// and the bytes new since the last rectangle are this one's.
        /// </summary>
        private void DecodeZrle(Rect r)
        {
            byte[] data = Read(ReadInt(4));
            zlibInput.Write(data, 0, data.Length);
            MemoryStream all = new MemoryStream();
            using (DeflateStream inflater = new DeflateStream(new MemoryStream(zlibInput.ToArray(), 2, (int)zlibInput.Length - 2), CompressionMode.Decompress))
            {
                byte[] buffer = new byte[65536];
                for (int n; (n = inflater.Read(buffer, 0, buffer.Length)) > 0; ) all.Write(buffer, 0, n);
            }
            MemoryStream s = new MemoryStream(all.ToArray(), (int)zlibUsed, (int)(all.Length - zlibUsed));
            for (int ty = 0; ty < r.H; ty += 64)
                for (int tx = 0; tx < r.W; tx += 64)
                {
                    int tw = Math.Min(64, r.W - tx), th = Math.Min(64, r.H - ty), sub = s.ReadByte();
                    int[] palette = Enumerable.Range(0, sub >= 130 ? sub - 128 : sub <= 16 ? sub : 0).Select(i => CPixel(s)).ToArray();
                    int[] tile = new int[tw * th];
                    if (sub == 0) for (int i = 0; i < tile.Length; i++) tile[i] = CPixel(s);
                    else if (sub == 1) for (int i = 0; i < tile.Length; i++) tile[i] = palette[0];
                    else if (sub <= 16)
                    {
                        int bits = sub == 2 ? 1 : sub <= 4 ? 2 : 4;
                        for (int y = 0; y < th; y++)
                            for (int x = 0, b = 0, v = 0; x < tw; x++, b -= bits)
                            {
                                if (b <= 0) { v = s.ReadByte(); b = 8; }
                                tile[y * tw + x] = palette[(v >> (b - bits)) & ((1 << bits) - 1)];
                            }
                    }
                    else
                        for (int i = 0; i < tile.Length; )
                        {
                            int color = sub == 128 ? CPixel(s) : s.ReadByte(), length = 1;
                            if (sub != 128) { if ((color & 128) != 0) length = 0; color = palette[color & 127]; }
                            if (length == 0) { length = 1; int b; do { b = s.ReadByte(); length += b; } while (b == 255); }
                            else if (sub == 128) { int b; do { b = s.ReadByte(); length += b; } while (b == 255); }
                            for (; length > 0; length--, i++) tile[i] = color;
                        }
                    for (int i = 0; i < tile.Length; i++) r.Pixels[(ty + i / tw) * r.W + tx + i % tw] = tile[i];
                }
            zlibUsed += s.Position;
        }

        private int CPixel(Stream s)
        {
            int bytes = Bpp == 32 && Depth <= 24 ? 3 : Bpp / 8, value = 0;
            for (int i = 0; i < bytes; i++) value |= s.ReadByte() << (8 * i);
            return value;
        }

        private int Pixel(Stream s)
        {
            int value = 0;
            for (int i = 0; i < Bpp / 8; i++) value |= ReadFrom(s) << (8 * i);
            return Depth < 32 ? value & ((1 << Depth) - 1) : value;
        }

        private static int ReadFrom(Stream s)
        {
            int b = s.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            return b;
        }

        private static void Fill(Rect r, int x, int y, int w, int h, int color)
        {
            for (int j = y; j < y + h; j++)
                for (int i = x; i < x + w; i++) r.Pixels[j * r.W + i] = color;
        }

        internal byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0, n; done < count; done += n)
            {
                if ((n = stream.Read(buffer, done, count - done)) == 0) throw new EndOfStreamException();
            }
            return buffer;
        }

        internal int ReadInt(int size)
        {
            return Read(size).Aggregate(0, (v, b) => (v << 8) | b);
        }

        private string ReadReason()
        {
            try
            {
                return Encoding.UTF8.GetString(Read(ReadInt(4)));
            }
            catch (EndOfStreamException)
            {
                return "";
            }
        }

        private void Send(params byte[] message)
        {
            stream.Write(message, 0, message.Length);
        }

        private static void Assert<T>(T expected, T actual)
        {
            Xunit.Assert.Equal(expected, actual);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
