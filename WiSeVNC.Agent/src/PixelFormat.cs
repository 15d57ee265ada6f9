using WiSeVNC.Agent.WcfProxy;

/// <summary>
/// The RFB PIXEL_FORMAT: how a viewer wants its pixels, 16 bytes on the wire.
/// </summary>
internal sealed class PixelFormat
{
    public int BitsPerPixel = 32;
    public int Depth = 24;
    public bool BigEndian;
    public bool TrueColour = true;
    public int RedMax = 255;
    public int GreenMax = 255;
    public int BlueMax = 255;
    public int RedShift = 16;
    public int GreenShift = 8;
    public int BlueShift;

    /// <summary>
    /// The format a PixelFormatType setting names: 8 bits BGR233, 16 bits RGB565, otherwise
    /// the standard 32-bit format, which is the captured pixels as they are.
    /// </summary>
    public static PixelFormat For(PixelFormatType type)
    {
        PixelFormat format = new PixelFormat();
        if (type == PixelFormatType.PF_8BPP)
        {
            format.Decode(new byte[] { 8, 8, 0, 1, 0, 7, 0, 7, 0, 3, 0, 3, 6, 0, 0, 0 });
        }
        else if (type == PixelFormatType.PF_16BPP)
        {
            format.Decode(new byte[] { 16, 16, 0, 1, 0, 31, 0, 63, 0, 31, 11, 5, 0, 0, 0, 0 });
        }
        return format;
    }

    public void Decode(byte[] data)
    {
        BitsPerPixel = data[0];
        Depth = data[1];
        BigEndian = data[2] != 0;
        TrueColour = data[3] != 0;
        RedMax = (data[4] << 8) | data[5];
        GreenMax = (data[6] << 8) | data[7];
        BlueMax = (data[8] << 8) | data[9];
        RedShift = data[10];
        GreenShift = data[11];
        BlueShift = data[12];
    }

    public byte[] Encode()
    {
        return new byte[]
        {
            (byte)BitsPerPixel, (byte)Depth, (byte)(BigEndian ? 1 : 0), (byte)(TrueColour ? 1 : 0),
            (byte)(RedMax >> 8), (byte)RedMax, (byte)(GreenMax >> 8), (byte)GreenMax,
            (byte)(BlueMax >> 8), (byte)BlueMax, (byte)RedShift, (byte)GreenShift, (byte)BlueShift, 0, 0, 0
        };
    }

    /// <summary>
    /// True for the 32-bit format whose pixels are the captured 0x00RRGGBB values.
    /// </summary>
    public bool IsStandard()
    {
        return BitsPerPixel == 32 && TrueColour && RedMax == 255 && GreenMax == 255 && BlueMax == 255
            && RedShift == 16 && GreenShift == 8 && BlueShift == 0;
    }

    /// <summary>
    /// True colour at 8, 16 or 32 bits per pixel, each colour inside the pixel, at 32 bits inside
    /// its low 24 bits with a depth of at most 24 (the fourth byte is always 0xFF and ZRLE's
    /// CPIXEL has three bytes): the formats the pixel writers can produce.
    /// </summary>
    public bool IsSupported()
    {
        return TrueColour && (BitsPerPixel == 8 || BitsPerPixel == 16 || (BitsPerPixel == 32 && Depth <= 24))
            && Fits(RedMax, RedShift) && Fits(GreenMax, GreenShift) && Fits(BlueMax, BlueShift);
    }

    private bool Fits(int max, int shift)
    {
        return max > 0 && ((long)max << shift) < (1L << System.Math.Min(BitsPerPixel, 24));
    }
}
