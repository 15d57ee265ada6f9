using WiSeVNC.Agent.VNC.Common;

/// <summary>
/// 8비트 픽셀 생성자
/// </summary>
sealed class Rgb8Encoder : EncodeStream
{
    /// <summary>
    /// 8비트 팔레트 픽셀 생성자를 초기화합니다.
    /// </summary>
    /// <param name="session">인코딩 세션</param>
    /// <param name="encodingType">VNC 인코딩 타입</param>
    public Rgb8Encoder(EncodingSession session, RfbEncodingType encodingType) :
        base(session, encodingType)
    {
    }

    /// <summary>
    /// 8비트 픽셀 정보를 기록합니다.
    /// </summary>
    /// <param name="pixels">픽셀 값</param>
    public override void WriteEncodedPixel(int pixels)
    {
        // Only the low 8 bits of the converted value are written, so 0x1A3 becomes 0xA3, and byte
        // order does not apply.
        pixels = SessionState.Current().IsStandardFormat() ? StandardPixel(pixels) : TranslatedPixel(pixels);

        byte buff = (byte)pixels;

        WritePixelByte(buff);
    }
}
