using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DaldaLia.Data;
using DaldaLia.Windows;
using WiSeVNC.Agent.VNC.Common;
using WiSeVNC.Agent.WcfProxy;
using WiSeVNC.Library.Streams;

/// <summary>
/// What the encoders of one viewer share: its pixel format, its writer and reader, the encodings
/// the server allows it and those it asked for; and the building of its frame updates.
/// </summary>
internal abstract class EncodingSession
{
    private static readonly RfbEncodingType[] PixelEncodings =
    {
        RfbEncodingType.CopyRect, RfbEncodingType.RRE, RfbEncodingType.CoRRE, RfbEncodingType.Hextile, RfbEncodingType.ZRLE
    };

    public PixelFormat pixelFormat = new PixelFormat();
    public BigEndianBinaryWriter writer;
    public BigEndianBinaryReader reader;
    /// <summary>The encodings the server allows this viewer.</summary>
    public RfbEncodingTypes encodingSet = new RfbEncodingTypes();
    /// <summary>The pixel encoding chosen for the next updates; empty until chosen again.</summary>
    public List<RfbEncodingType> activeEncodings = new List<RfbEncodingType>();
    /// <summary>True until the first ZRLE rectangle has sent the zlib header.</summary>
    public bool zrleModified = true;

    protected readonly MasterDataSession masterData;
    protected readonly object sync = new object();
    protected readonly SessionState state;
    private List<RfbEncodingType> clientEncodings = new List<RfbEncodingType>();
    private PixelFormatType pixelFormatType;
    private int[] redTable, greenTable, blueTable;
    private PixelBuffer frame, shown;
    private bool desktopSizePending, cursorPending, stats;
    private Point cursorPosition;
    private byte[] cursorMask;

    protected EncodingSession(MasterDataSession masterData)
    {
        this.masterData = masterData;
        state = new SessionState(this);
        SyncEncodings(false);
    }

    public bool DisableWallpaper { get; private set; }

    public bool DisableAeroGlass { get; private set; }

    public void DisableWallpaper_Set(bool value)
    {
        DisableWallpaper = value;
    }

    public void DisableAeroGlass_Set(bool value)
    {
        DisableAeroGlass = value;
    }

    public void SetStats_Set(bool value)
    {
        stats = value;
    }

    /// <summary>
    /// Builds the colour tables for a format other than the standard one.
    /// </summary>
    public void UpdateMethods()
    {
        redTable = Table(pixelFormat.RedMax, pixelFormat.RedShift);
        greenTable = Table(pixelFormat.GreenMax, pixelFormat.GreenShift);
        blueTable = Table(pixelFormat.BlueMax, pixelFormat.BlueShift);
    }

    public int TranslatePixel(int pixel)
    {
        return redTable[(pixel >> 16) & 0xFF] | greenTable[(pixel >> 8) & 0xFF] | blueTable[pixel & 0xFF];
    }

    private static int[] Table(int max, int shift)
    {
        int[] table = new int[256];
        for (int i = 0; i < 256; i++)
        {
            table[i] = ((i * max + 127) / 255) << shift;
        }
        return table;
    }

    protected ServerData GetServerData()
    {
        return masterData.GetServerData();
    }

    /// <summary>
    /// The format sent in ServerInit: the one the UsePixelFormat setting names.
    /// </summary>
    protected void SetServerPixelFormat()
    {
        pixelFormatType = GetServerData().UsePixelFormat;
        pixelFormat = PixelFormat.For(pixelFormatType);
        if (!pixelFormat.IsStandard()) UpdateMethods();
    }

    /// <summary>
    /// The viewer's SetEncodings: its encodings in the order it prefers them.
    /// </summary>
    protected void SetClientEncodings(List<RfbEncodingType> encodings)
    {
        desktopSizePending |= encodings.Contains(RfbEncodingType.DesktopSize) && !Asks(RfbEncodingType.DesktopSize);
        cursorPending |= encodings.Contains(RfbEncodingType.RichCursor) && !Asks(RfbEncodingType.RichCursor);
        clientEncodings = encodings;
        activeEncodings.Clear();
    }

    private bool Asks(RfbEncodingType encoding)
    {
        return clientEncodings.Contains(encoding);
    }

    /// <summary>
    /// The screen the ScreenRule setting shows.
    /// </summary>
    protected static Rectangle GetScreen(ScreenRule rule)
    {
        if (rule == ScreenRule.Primary) return Screen.PrimaryScreen.Bounds;
        if (rule == ScreenRule.Secondary) return (Screen.AllScreens.FirstOrDefault(s => !s.Primary) ?? Screen.PrimaryScreen).Bounds;
        return SystemInformation.VirtualScreen;
    }

    /// <summary>
    /// Sends what the viewer asked for in the area: settings changes it understands, its cursor
    /// and screen size, then the pixels (only the changed ones when incremental). False when
    /// nothing was sent, so the request is still open.
    /// </summary>
    protected bool SendUpdate(RECT area, bool incremental)
    {
        ServerData settings = GetServerData();
        bool sent = SyncSettings(settings);
        Rectangle screen = GetScreen(settings.ScreenRule);
        if (frame == null || frame.GetFrameWidth() != screen.Width || frame.GetFrameHeight() != screen.Height)
        {
            desktopSizePending |= frame != null && Asks(RfbEncodingType.DesktopSize);
            frame = new PixelBuffer(screen.Width, screen.Height);
            shown = new PixelBuffer(screen.Width, screen.Height);
            incremental = false;
        }
        if (desktopSizePending)
        {
            desktopSizePending = false;
            Send(new DesktopSizeEncoder(this, new RECT(0, 0, screen.Width, screen.Height)));
            sent = true;
        }
        if (settings.SimulateCursor && Asks(RfbEncodingType.RichCursor))
        {
            sent |= SendCursor(screen.Location);
        }

        RECT region = new RECT(Math.Max(area.Left, 0), Math.Max(area.Top, 0), Math.Min(area.Right, screen.Width), Math.Min(area.Bottom, screen.Height));
        if (region.Width <= 0 || region.Height <= 0) return true;
        frame.Capture(screen.Location, region);
        if (incremental)
        {
            region = frame.FindChanges(shown, region);
            if (region.Width == 0) return sent;
            int dy = Asks(RfbEncodingType.CopyRect) && encodingSet.Contains(RfbEncodingType.CopyRect) ? frame.FindScroll(shown, region) : 0;
            if (dy != 0)
            {
                // The moved rows are copied on the viewer; only the uncovered rows are sent.
                int rows = region.Height - Math.Abs(dy);
                RECT from = new RECT(region.Left, region.Top + Math.Max(dy, 0), region.Right, region.Top + Math.Max(dy, 0) + rows);
                RECT to = new RECT(region.Left, region.Top - Math.Min(dy, 0), region.Right, region.Top - Math.Min(dy, 0) + rows);
                Send(new CopyRectEncoder(this, new RegionSource(frame, from, to)));
                shown.CopyFrom(frame, region);
                region = dy > 0 ? new RECT(region.Left, to.Bottom, region.Right, region.Bottom) : new RECT(region.Left, region.Top, region.Right, to.Top);
            }
        }
        Send(CreateEncoder(new RegionSource(frame, region)));
        shown.CopyFrom(frame, region);
        return true;
    }

    private RectangleEncoder CreateEncoder(RegionSource region)
    {
        if (activeEncodings.Count == 0)
        {
            activeEncodings.Add(clientEncodings.FirstOrDefault(e => e == RfbEncodingType.Raw || (e > RfbEncodingType.CopyRect && encodingSet.Contains(e))));
        }
        switch (activeEncodings[0])
        {
            case RfbEncodingType.RRE:
                return new RreEncoder(this, region);
            case RfbEncodingType.CoRRE:
                return new TiledCoRreEncoder(this, region);
            case RfbEncodingType.Hextile:
                return new HextileEncoder(this, region);
            case RfbEncodingType.ZRLE:
                return new ZrleEncoder(this, region);
            default:
                return new RawEncoder(this, region);
        }
    }

    /// <summary>
    /// Sends the cursor when the viewer has not got it yet or it changed.
    /// </summary>
    private bool SendCursor(Point origin)
    {
        CursorSource cursor = CursorSource.Capture(origin);
        if (!cursorPending && cursor.GetCursorPos() == cursorPosition && cursor.GetMask().SequenceEqual(cursorMask))
        {
            cursor.Dispose();
            return false;
        }
        cursorPending = false;
        cursorPosition = cursor.GetCursorPos();
        cursorMask = cursor.GetMask();
        Send(new RichCursorEncoder(this, cursor));
        return true;
    }

    /// <summary>
    /// Tells a viewer that understands them of changed settings: the pixel format, the allowed
    /// encodings and the desktop options.
    /// </summary>
    private bool SyncSettings(ServerData settings)
    {
        bool sent = false;
        if (Asks(RfbEncodingType.UpdatePixelFormat) && settings.UsePixelFormat != pixelFormatType)
        {
            pixelFormatType = settings.UsePixelFormat;
            Send(new UpdatePixelFormatMessage(this, pixelFormatType, PixelFormat.For(pixelFormatType).Encode()));
            sent = true;
        }
        sent |= SyncEncodings(Asks(RfbEncodingType.UpdateEncodings));
        if (Asks(RfbEncodingType.UpdateOptions) && settings.DisableWallpaper != DisableWallpaper)
        {
            Send(new UpdateOptionsMessage(this, OptionKind.DisableWallpaper, settings.DisableWallpaper));
            sent = true;
        }
        if (Asks(RfbEncodingType.UpdateOptions) && settings.DisableAeroGlass != DisableAeroGlass)
        {
            Send(new UpdateOptionsMessage(this, OptionKind.DisableAeroGlass, settings.DisableAeroGlass));
            sent = true;
        }
        return sent;
    }

    /// <summary>
    /// Brings the allowed encodings in line with the EncodingTypes setting, by messages when the
    /// viewer understands them. Raw is always allowed.
    /// </summary>
    private bool SyncEncodings(bool announce)
    {
        bool sent = false;
        foreach (RfbEncodingType encoding in PixelEncodings)
        {
            bool allowed = masterData.HasEncodingType((EncodingType)encoding);
            if (allowed == encodingSet.Contains(encoding)) continue;
            if (announce)
            {
                Send(new UpdateEncodingsMessage(this, encoding, allowed));
                sent = true;
            }
            else
            {
                if (allowed) encodingSet.Add(encoding); else encodingSet.Remove(encoding);
                activeEncodings.Clear();
            }
        }
        return sent;
    }

    private void Send(RectangleEncoder encoder)
    {
        using (encoder)
        {
            encoder.GetUpdate();
            encoder.Send();
            if (stats)
            {
                Log.AuditInfo(String.Format(Audit.MESSAGES.UPDATE_STATS, encoder.GetType().Name, encoder.GetByteCount(),
                    encoder.EncodeElapsed().TotalMilliseconds, encoder.WriteElapsed().TotalMilliseconds));
            }
        }
    }
}
