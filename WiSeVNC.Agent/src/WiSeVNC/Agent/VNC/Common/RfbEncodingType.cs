/*
 * RFB encoding numbers; names and values match the proxy's EncodingType, so a cast between them is
 * exact.
 */
namespace WiSeVNC.Agent.VNC.Common
{
    public enum RfbEncodingType
    {
        Raw = 0,         // 0
        CopyRect = 1,        // 1
        RRE = 2,             // 2
        CoRRE = 4,           // 4
        Hextile = 5,         // 5
        ZRLE = 16,            // 16 
        /// <summary>
        /// Negative values are RFB pseudo-encodings, announcing capabilities rather than pixel
        /// formats.
        /// </summary>
        DesktopSize = -223,   // -223
        RichCursor = -239,    // -239
        UpdatePixelFormat = -500,  // -500
        UpdateEncodings = -501,    // -501
        UpdateOptions = -502,      // -502
        Keystroke = -503,          // -503
    }
}
