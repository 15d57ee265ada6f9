using WiSeVNC.Agent.VNC.Common;

/// <summary>
/// 16비트 픽셀 생성자.
/// </summary>
sealed class Rgb16Encoder : EncodeStream
{
    /// <summary>
    /// 16비트 팔레트 픽셀 생성자를 초기화합니다.
    /// </summary>
    /// <param name="session">인코딩 세션</param>
    /// <param name="encodingType">VNC 인코딩 타입</param>
    public Rgb16Encoder(EncodingSession session, RfbEncodingType encodingType) :
        base(session, encodingType)
    {
    }

    /// <summary>
    /// 16비트 픽셀 정보를 세션의 바이트 순서에 맞춰 기록합니다.
    /// </summary>
    /// <param name="pixels">픽셀 값</param>
    public override void WriteEncodedPixel(int pixels)
    {
        byte[] buff;

        // Conversion happens before splitting, so the bytes written come from the converted value,
        // and bits above 16 are dropped.
        pixels = SessionState.Current().IsStandardFormat() ? StandardPixel(pixels) : TranslatedPixel(pixels);

        buff = new byte[2];

        // For 0x1234, big-endian writes 12 34 and little-endian writes 34 12.
        if (SessionState.Current().IsBigEndian()) // big endian
        {
            buff[1] = (byte)(pixels);
            buff[0] = (byte)(pixels >> 8);
        }
        else // little-endian
        {
            buff[0] = (byte)(pixels);
            buff[1] = (byte)(pixels >> 8);
        }

        WritePixelBytes(buff);
    }
}
