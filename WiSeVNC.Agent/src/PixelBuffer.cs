using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using DaldaLia.Data;

/// <summary>
/// A frame of 0x00RRGGBB pixels, indexed y * width + x. Capture fills part of it from the
/// screen; LockBits and UnlockBits keep it from changing while an encoder reads it.
/// </summary>
internal sealed class PixelBuffer
{
    private const int MaxScroll = 64;
    private readonly int width;
    private readonly int height;
    private readonly int[] data;

    public PixelBuffer(int width, int height)
    {
        this.width = width;
        this.height = height;
        data = new int[width * height];
    }

    /// <summary>
    /// A frame holding the image's pixels.
    /// </summary>
    public PixelBuffer(Bitmap image)
        : this(image.Width, image.Height)
    {
        Load(image, 0, 0);
    }

    public int GetPixel(int index)
    {
        return data[index];
    }

    public int GetFrameWidth()
    {
        return width;
    }

    public int GetFrameHeight()
    {
        return height;
    }

    public int GetPixelCount()
    {
        return data.Length;
    }

    public void LockBits()
    {
        Monitor.Enter(data);
    }

    public void UnlockBits()
    {
        Monitor.Exit(data);
    }

    /// <summary>
    /// Copies the area of the screen whose frame starts at the origin into the same place here.
    /// </summary>
    public void Capture(Point origin, RECT area)
    {
        using (Bitmap image = new Bitmap(area.Width, area.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
        {
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.CopyFromScreen(origin.X + area.Left, origin.Y + area.Top, 0, 0, image.Size);
            }
            LockBits();
            try
            {
                Load(image, area.Left, area.Top);
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    /// <summary>
    /// The smallest rectangle inside area where this frame differs from the other one; empty
    /// when they are equal there.
    /// </summary>
    public RECT FindChanges(PixelBuffer other, RECT area)
    {
        int left = area.Right, top = area.Bottom, right = area.Left, bottom = area.Top;
        for (int y = area.Top; y < area.Bottom; y++)
        {
            for (int x = area.Left, i = y * width + area.Left; x < area.Right; x++, i++)
            {
                if (data[i] != other.data[i])
                {
                    left = Math.Min(left, x);
                    right = Math.Max(right, x + 1);
                    top = Math.Min(top, y);
                    bottom = y + 1;
                }
            }
        }
        return right > left ? new RECT(left, top, right, bottom) : new RECT();
    }

    /// <summary>
    /// The number of rows, at most MaxScroll, the content of area moved up (positive) or down
    /// (negative) since the other frame, when all of it except the uncovered rows is the old
    /// content moved; 0 when it did not scroll.
    /// </summary>
    public int FindScroll(PixelBuffer other, RECT area)
    {
        for (int dy = 1; dy < Math.Min(area.Height, MaxScroll + 1); dy++)
        {
            if (RowsEqual(other, area, area.Top + dy, area.Top, area.Height - dy)) return dy;
            if (RowsEqual(other, area, area.Top, area.Top + dy, area.Height - dy)) return -dy;
        }
        return 0;
    }

    private bool RowsEqual(PixelBuffer other, RECT area, int otherTop, int top, int rows)
    {
        for (int r = 0; r < rows; r++)
        {
            int i = (top + r) * width + area.Left, j = (otherTop + r) * width + area.Left;
            for (int x = 0; x < area.Width; x++)
            {
                if (data[i + x] != other.data[j + x]) return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the area of the other frame into this one.
    /// </summary>
    public void CopyFrom(PixelBuffer other, RECT area)
    {
        for (int y = area.Top; y < area.Bottom; y++)
        {
            Array.Copy(other.data, y * width + area.Left, data, y * width + area.Left, area.Width);
        }
    }

    private void Load(Bitmap image, int left, int top)
    {
        BitmapData bits = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
        try
        {
            for (int y = 0; y < image.Height; y++)
            {
                Marshal.Copy(IntPtr.Add(bits.Scan0, y * bits.Stride), data, (top + y) * width + left, image.Width);
            }
        }
        finally
        {
            image.UnlockBits(bits);
        }
        for (int y = top; y < top + image.Height; y++)
        {
            for (int i = y * width + left; i < y * width + left + image.Width; i++)
            {
                data[i] &= 0xFFFFFF;
            }
        }
    }
}
