using System;
using System.IO;

namespace WiSeVNC.Library.Streams
{
    /// <summary>
    /// Writes integers in network byte order (big-endian) unless BigEndian is cleared, and counts
    /// the bytes it writes.
    /// </summary>
    public class BigEndianBinaryWriter : BinaryWriter
    {
        public BigEndianBinaryWriter(Stream output)
            : base(output)
        {
            BigEndian = true;
        }

        public bool BigEndian { get; set; }

        public ulong BytesSent { get; private set; }

        public override void Write(bool value)
        {
            base.Write(value);
            BytesSent++;
        }

        public override void Write(byte value)
        {
            base.Write(value);
            BytesSent++;
        }

        public override void Write(byte[] buffer)
        {
            base.Write(buffer);
            BytesSent += (ulong)buffer.Length;
        }

        public override void Write(byte[] buffer, int index, int count)
        {
            base.Write(buffer, index, count);
            BytesSent += (ulong)count;
        }

        public override void Write(ushort value)
        {
            WriteOrdered(BitConverter.GetBytes(value));
        }

        public override void Write(int value)
        {
            WriteOrdered(BitConverter.GetBytes(value));
        }

        public override void Write(uint value)
        {
            WriteOrdered(BitConverter.GetBytes(value));
        }

        private void WriteOrdered(byte[] bytes)
        {
            if (BigEndian == BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            Write(bytes);
        }
    }
}
