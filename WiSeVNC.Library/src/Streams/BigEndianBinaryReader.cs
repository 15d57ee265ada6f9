using System;
using System.IO;

namespace WiSeVNC.Library.Streams
{
    /// <summary>
    /// Reads integers in network byte order (big-endian) unless BigEndian is cleared. A stream that
    /// ends inside a value or a block throws EndOfStreamException.
    /// </summary>
    public class BigEndianBinaryReader : BinaryReader
    {
        public BigEndianBinaryReader(Stream input)
            : base(input)
        {
            BigEndian = true;
        }

        public bool BigEndian { get; set; }

        public override byte[] ReadBytes(int count)
        {
            byte[] bytes = base.ReadBytes(count);
            if (bytes.Length < count)
            {
                throw new EndOfStreamException();
            }
            return bytes;
        }

        public override ushort ReadUInt16()
        {
            return BitConverter.ToUInt16(ReadOrdered(2), 0);
        }

        public override int ReadInt32()
        {
            return BitConverter.ToInt32(ReadOrdered(4), 0);
        }

        public override uint ReadUInt32()
        {
            return BitConverter.ToUInt32(ReadOrdered(4), 0);
        }

        private byte[] ReadOrdered(int count)
        {
            byte[] bytes = ReadBytes(count);
            if (BigEndian == BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }
}
