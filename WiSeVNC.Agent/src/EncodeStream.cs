using System.IO;
using WiSeVNC.Agent.VNC.Common;

/// <summary>
/// A memory buffer that an encoder fills with one rectangle's body; the subclass writes pixels in
/// the viewer's pixel size and byte order.
/// </summary>
internal abstract class EncodeStream : MemoryStream
{
    protected readonly EncodingSession session;
    protected readonly RfbEncodingType encodingType;

    protected EncodeStream(EncodingSession session, RfbEncodingType encodingType)
    {
        this.session = session;
        this.encodingType = encodingType;
    }

    public abstract void WriteEncodedPixel(int pixels);

    /// <summary>
    /// Writes a captured 0x00RRGGBB pixel in the viewer's format.
    /// </summary>
    public void WritePixel(int pixel)
    {
        WriteEncodedPixel(pixel);
    }

    public void WriteSubencoding(int subencoding)
    {
        WriteByte((byte)subencoding);
    }

    public void Append(byte[] data)
    {
        Write(data, 0, data.Length);
    }

    /// <summary>
    /// The standard format's pixel: the captured value itself.
    /// </summary>
    protected int StandardPixel(int pixel)
    {
        return pixel;
    }

    /// <summary>
    /// Any other format's pixel, through the session's colour tables.
    /// </summary>
    protected int TranslatedPixel(int pixel)
    {
        return session.TranslatePixel(pixel);
    }

    protected void WritePixelByte(byte value)
    {
        WriteByte(value);
    }

    protected void WritePixelBytes(byte[] values)
    {
        Write(values, 0, values.Length);
    }
}
