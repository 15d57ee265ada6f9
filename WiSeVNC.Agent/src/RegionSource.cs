using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DaldaLia.Data;

/// <summary>
/// A rectangle of a frame to send: its pixels come from GetRECT() and the viewer shows them at
/// GetBounds(), the same place unless the region is a copy.
/// </summary>
internal class RegionSource : IDisposable
{
    private PixelBuffer pixels;
    private readonly RECT rect;
    private readonly RECT bounds;

    public RegionSource(PixelBuffer pixels, RECT rect)
        : this(pixels, rect, rect)
    {
    }

    public RegionSource(PixelBuffer pixels, RECT rect, RECT bounds)
    {
        this.pixels = pixels;
        this.rect = rect;
        this.bounds = bounds;
    }

    public RECT GetRECT()
    {
        return rect;
    }

    public RECT GetBounds()
    {
        return bounds;
    }

    public PixelBuffer GetFrameBuffer()
    {
        return pixels;
    }

    public void Dispose()
    {
        pixels = null;
    }
}

/// <summary>
/// The mouse cursor: its image as a frame of its own, its bit mask and its place in the screen
/// frame.
/// </summary>
internal sealed class CursorSource : RegionSource
{
    private readonly Point position;
    private readonly byte[] mask;

    private CursorSource(PixelBuffer image, byte[] mask, Point position)
        : base(image, new RECT(0, 0, image.GetFrameWidth(), image.GetFrameHeight()))
    {
        this.mask = mask;
        this.position = position;
    }

    /// <summary>
    /// Takes the cursor that the screen shows now; the position is relative to the origin of the
    /// screen frame.
    /// </summary>
    public static CursorSource Capture(Point origin)
    {
        Cursor cursor = GetCurrentCursor();
        Size size = SystemInformation.CursorSize;
        // Drawn on black and on white: a pixel that keeps each background is transparent.
        using (Bitmap black = Draw(cursor, size, Color.Black))
        using (Bitmap white = Draw(cursor, size, Color.White))
        {
            PixelBuffer image = new PixelBuffer(black);
            PixelBuffer back = new PixelBuffer(white);
            int rowBytes = (size.Width + 7) / 8;
            byte[] mask = new byte[rowBytes * size.Height];
            for (int y = 0, i = 0; y < size.Height; y++)
            {
                for (int x = 0; x < size.Width; x++, i++)
                {
                    if (image.GetPixel(i) != 0 || back.GetPixel(i) != 0xFFFFFF)
                    {
                        mask[y * rowBytes + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }
            Point position = Cursor.Position;
            position.Offset(-origin.X, -origin.Y);
            return new CursorSource(image, mask, position);
        }
    }

    public Point GetCursorPos()
    {
        return position;
    }

    public byte[] GetMask()
    {
        return mask;
    }

    private static Bitmap Draw(Cursor cursor, Size size, Color background)
    {
        Bitmap image = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
        using (Graphics graphics = Graphics.FromImage(image))
        {
            graphics.Clear(background);
            cursor.Draw(graphics, new Rectangle(Point.Empty, size));
        }
        return image;
    }

    /// <summary>
    /// The cursor of the whole desktop from the Windows cursor API; elsewhere the cursor that
    /// Windows Forms reports.
    /// </summary>
    private static Cursor GetCurrentCursor()
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            CURSORINFO info = new CURSORINFO();
            info.cbSize = Marshal.SizeOf(typeof(CURSORINFO));
            if (GetCursorInfo(ref info) && info.hCursor != IntPtr.Zero)
            {
                return new Cursor(info.hCursor);
            }
        }
        return Cursor.Current ?? Cursors.Default;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct CURSORINFO
    {
        public int cbSize;
        public int flags;
        public IntPtr hCursor;
        public Point ptScreenPos;
    }

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool GetCursorInfo(ref CURSORINFO info);
}
