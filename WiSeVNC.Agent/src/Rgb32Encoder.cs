using WiSeVNC.Agent.VNC.Common;

/// <summary>
/// 32비트 픽셀 생성자.
/// </summary>
sealed class Rgb32Encoder : EncodeStream
{
    /// <summary>
    /// 32비트 팔레트 픽셀 생성자를 초기화합니다.
    /// </summary>
    /// <param name="session">인코딩 세션</param>
    /// <param name="encodingType">VNC 인코딩 타입</param>
    public Rgb32Encoder(EncodingSession session, RfbEncodingType encodingType) :
        base(session, encodingType)
    {
    }

    /// <summary>
    /// 32비트 픽셀 정보를 세션의 바이트 순서에 맞춰 기록합니다.
    /// zrle만 24비트 값을 기록합니다.
    /// </summary>
    /// <param name="pixels">픽셀 값</param>
    public override void WriteEncodedPixel(int pixels)
    {
        byte[] buff;

        pixels = SessionState.Current().IsStandardFormat() ? StandardPixel(pixels) : TranslatedPixel(pixels);

        // ZRLE writes only the three low bytes of the converted value.
        if (encodingType == RfbEncodingType.ZRLE) // CPIXEL은 24비트 값만 유효하다. (ZRLE)
        {
            buff = new byte[3];

            // For 0x00AABBCC this writes AA BB CC big-endian and CC BB AA little-endian.
            if (SessionState.Current().IsBigEndian()) // big endian
            {
                buff[2] = (byte)(pixels);
                buff[1] = (byte)(pixels >> 8);
                buff[0] = (byte)(pixels >> 16);
            }
            else // little-endian
            {
                buff[0] = (byte)(pixels);
                buff[1] = (byte)(pixels >> 8);
                buff[2] = (byte)(pixels >> 16);
            }

            WritePixelBytes(buff);
            return;
        }

        buff = new byte[4];

        // The fourth byte is always 0xff in place of the converted value's top byte, so 0x123456
        // gives FF 12 34 56 or 56 34 12 FF.
        if (SessionState.Current().IsBigEndian()) // big endian
        {
            buff[3] = (byte)(pixels);
            buff[2] = (byte)(pixels >> 8);
            buff[1] = (byte)(pixels >> 16);
            buff[0] = (byte)0xff;
        }
        else // little-endian
        {
            buff[0] = (byte)(pixels);
            buff[1] = (byte)(pixels >> 8);
            buff[2] = (byte)(pixels >> 16);
            buff[3] = (byte)0xff;
        }

        WritePixelBytes(buff);
    }
}
