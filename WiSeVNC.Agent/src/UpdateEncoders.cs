/*
 * Turns changed screen regions into RFB framebuffer-update rectangles using Raw, RRE, CoRRE,
 * Hextile, ZRLE and CopyRect encodings. It also sends pseudo-rectangles that carry desktop size,
 * cursor shape, encoding, pixel-format and option changes. Each encoder takes its bounds and pixel
 * buffer from a RegionSource and picks a pixel writer from the session's bits per pixel. GetUpdate
 * encodes into that buffered output and adds the encoder to its Encoders list; WritePayload,
 * called afterwards, writes the header, encoding type and payload to the session writer. While
 * writing, it times the work and counts the bytes sent. The session object is shared state: its
 * writer, pixel format, encoding sets and ZRLE flag are read and changed during writing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using DaldaLia.Data;
using DaldaLia.Windows;

using WiSeVNC.Agent.VNC.Common;
using WiSeVNC.Agent.WcfProxy;
using WiSeVNC.Library.Streams;

#region ServerUpdates

/// <summary>
/// Holds the timing and byte-count state that each update type fills in. GetUpdate starts
/// EncodeTimer, and WritePayload starts WriteTimer and sets BytesWritten from the writer's
/// BytesSent before and after.
/// </summary>
internal abstract class UpdateEncoderBase : EncoderBase
{
	protected Stopwatch EncodeTimer = null;
	protected Stopwatch WriteTimer = null;
	protected ulong BytesWritten = 0;
	/// <summary>
	/// Encoders whose rectangles this one sends. GetUpdate adds either the encoder itself or, for
	/// the tiled CoRRE case, its blocks, and WritePayload walks this list.
	/// </summary>
	public List<RectangleEncoder> Encoders = new List<RectangleEncoder>();

	public UpdateEncoderBase(EncodingSession _client) : base(_client, 0) { SetPadding(1); }
	public virtual TimeSpan EncodeElapsed() { return EncodeTimer.Elapsed; }
	public virtual TimeSpan WriteElapsed() { return WriteTimer.Elapsed; }
	public virtual ulong GetByteCount() { return BytesWritten; }
}

/// <summary>
/// Base for every rectangle or pseudo-rectangle. It owns the buffered output stream and the
/// RegionSource it was given, and Dispose releases both.
/// </summary>
internal abstract class RectangleEncoder : UpdateEncoderBase, IDisposable
{
	protected RegionSource source;
	protected PixelBuffer pixels;
	protected DaldaLia.Data.RECT bounds;
	protected RfbEncodingType encodingType;
	protected EncodeStream output;
	protected int bitsPerPixel;

	public RectangleEncoder(EncodingSession _client, RegionSource _source, RfbEncodingType _encodingType) : base(_client)
	{
		source = _source;
		encodingType = _encodingType;

		// Message-only subclasses pass a null source, so bounds stays default and pixels stays
		// null for them.
		if (_source != null)
		{
			bounds = _source.GetRECT();
			pixels = _source.GetFrameBuffer();
		}

		// Must be set before CreateEncoder, which switches on this value to choose the pixel
		// writer.
		bitsPerPixel = _client.pixelFormat.BitsPerPixel;
		output = CreateEncoder();
	}

	~RectangleEncoder() { ReleaseResources(false); }
	public void Dispose() { ReleaseResources(true); GC.SuppressFinalize(this); }

	bool disposed = false;
	protected virtual void ReleaseResources(bool disposing)
	{
		if (disposed) return;

		// Output and source are closed only on an explicit Dispose; the finalizer path just marks
		// the object as released.
		if (disposing)
		{
			if (output != null)
			{
				output.Close();
				output = null;
			}

			if (source != null)
			{
				source.Dispose();
				source = null;
			}
		}

		disposed = true;
	}

	/// <summary>
	/// Writes a rectangle count and then position and size for each listed encoder. With only this
	/// encoder listed, that is a count of 1 followed by its header, and the subclass then appends
	/// its encoding type.
	/// </summary>
	public override void WritePayload()
	{
		// Convert.ToUInt16 throws OverflowException for a negative value or one above 65535, so
		// every count and coordinate must fit in 16 bits.
		client.writer.Write(Convert.ToUInt16(Encoders.Count));

		foreach (RectangleEncoder update in Encoders)
		{
			client.writer.Write(Convert.ToUInt16(update.bounds.Left));
			client.writer.Write(Convert.ToUInt16(update.bounds.Top));
			client.writer.Write(Convert.ToUInt16(update.bounds.Width));
			client.writer.Write(Convert.ToUInt16(update.bounds.Height));
		}
	}

	/// <summary>
	/// Chooses the pixel writer for 8, 16 or 32 bits per pixel; any other depth throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	protected EncodeStream CreateEncoder()
	{
		EncodeStream process = null;
		int bpp = bitsPerPixel;

		switch (bpp)
		{
			case 16:
				process = new Rgb16Encoder(client, encodingType);
				break;
			case 8:
				process = new Rgb8Encoder(client, encodingType);
				break;
			case 32:
				process = new Rgb32Encoder(client, encodingType);
				break;
			default:
				throw new ArgumentOutOfRangeException("bpp", bitsPerPixel, Audit.MESSAGES.SUPPORTED_BPP);
		}

		return process;
	}

	/// <summary>
	/// Reads the pixel at row-major index dataTop * stride + dataLeft. For example, stride 1024,
	/// left 10 and top 2 give index 2058.
	/// </summary>
	protected static int ReadPixelIndex(PixelBuffer frameBuffer, int stride, int dataLeft, int dataTop, int w, int h)
	{
		return frameBuffer.GetPixel(dataTop * stride + dataLeft);
	}

	/// <summary>
	/// x and y are offsets inside the rectangle passed to BuildSubrectangles, not screen
	/// coordinates.
	/// </summary>
	protected struct Subrectangle
	{
		public int color;
		public int x;
		public int y;
		public int width;
		public int height;
	}

	protected struct TileData
	{
		public int background;
		public List<Subrectangle> subrectangles;
	}

	/// <summary>
	/// Covers every non-background pixel of r with solid rectangles, scanning left to right and top
	/// to bottom. Each rectangle grows right and down from the first unmatched pixel. An empty r
	/// yields an empty list.
	/// </summary>
	protected List<Subrectangle> BuildSubrectangles(DaldaLia.Data.RECT r, out int bkgdColor)
	{
		int dataLeft = r.Left;
		int dataTop = r.Top;
		int dataWidth = r.Width;
		int dataHeight = r.Height;

		Subrectangle subrect;
		List<Subrectangle> subrects = new List<Subrectangle>();

		int color, b, rowStart, x, y;
		int maxw = 0;					//	last column of the first row
		int uniformh;					//	last row at least as wide as the first row
		bool isuniform;
		int minw = 0;					//	last column of the narrowest row
		int maxh;						//	last row of the run
		int index, i;

		//	Size candidates of the sub rectangle
		int rectw, recth, subw, subh;

		int stride = pixels.GetFrameWidth();
		int rowOrigin = dataTop * stride;
		// The background is the pixel at index 0 of the buffer, and pixels of that colour inside r
		// produce no subrectangle.
		bkgdColor = pixels.GetPixel(0);

		//	-------------------------------------------------------------------
		//	Create local updated rect contents buffer
		//	-------------------------------------------------------------------
		int[] updatedRect = new int[r.Width * r.Height];

		// Copies r out of the frame into a local row-major array so covered pixels can be
		// overwritten without touching the frame.
		for (int hh = 0; hh < dataHeight; hh++)
		{
			for (int ww = 0; ww < dataWidth; ww++)
			{
				// For example, with stride 800, top 5, left 20, hh 1 and ww 3, this reads index
				// 5*800 + 800 + 20 + 3 = 4823.
				index = rowOrigin + (hh * stride) + dataLeft + ww;
				b = pixels.GetPixel(index);
				i = (hh * dataWidth) + ww;
				updatedRect[i] = b;
			}
		}

		//	-------------------------------------------------------------------
		//	Process updated rect contents buffer
		//	-------------------------------------------------------------------
		for (int hh = 0; hh < dataHeight; hh++)
		{
			for (int ww = 0; ww < dataWidth; ww++)
			{
				i = (hh * dataWidth) + ww;
				b = updatedRect[i];

				// Pixels already covered by an earlier subrectangle were reset to the background
				// colour, so they never start a new one.
				if (b != bkgdColor)
				{
					color = b;
					// Starts one row above hh, so the first row always raises it to hh.
					uniformh = hh - 1;
					isuniform = true;

					for (y = hh; y < dataHeight; y++)
					{
						rowStart = y * dataWidth;

						//	Stop at the first row that does not start with the colour
						if (updatedRect[rowStart + ww] != color) break;

						//	Find the last column of the run in this row
						for (x = ww; (x < dataWidth) && (updatedRect[rowStart + x] == color); x++) ;
						// The run loop stops one column past the last matching pixel, so this
						// steps back onto it.
						x--;

						// Example: rows whose runs end at columns 3, 3 and 1 give maxw 3, minw 1,
						// uniformh 1 and maxh 2. The candidates are 4x2 (area 8) and 2x3 (area 6),
						// so 4x2 is kept.
						if (y == hh) minw = maxw = x;
						if (x < minw) minw = x;

						//	Count the rows that are at least as wide as the first one
						if (isuniform && x >= maxw) uniformh++;
						else isuniform = false;
					}

					// y is either the first row that does not start with the colour or dataHeight,
					// so maxh is the last row of the run.
					maxh = y - 1;

					rectw = maxw - ww + 1;
					recth = uniformh - hh + 1;
					subw = minw - ww + 1;
					subh = maxh - hh + 1;

					//	Keep the larger of the two candidate rectangles
					subrect = new Subrectangle();
					subrect.color = color;
					subrect.x = (ushort)ww;
					subrect.y = (ushort)hh;
					// On equal areas the narrow, full-height candidate wins.
					if (rectw * recth > subw * subh)
					{
						subrect.width = (ushort)rectw;
						subrect.height = (ushort)recth;
					}
					else
					{
						subrect.width = (ushort)subw;
						subrect.height = (ushort)subh;
					}
					subrects.Add(subrect);

					//	Mark the covered pixels as background
					for (y = subrect.y; y < (subrect.y + subrect.height); y++)
					{
						for (x = subrect.x; x < (subrect.x + subrect.width); x++)
						{
							updatedRect[(y * dataWidth) + x] = bkgdColor;
						}
					}
				}
			}
		}

		return subrects;
	}

}

#endregion

#region PixelUpdates

/// <summary>
/// Sends a rectangle whose pixels are copied from another screen position, so there is nothing to
/// encode.
/// </summary>
internal sealed class CopyRectEncoder : RectangleEncoder
{
	/// <summary>
	/// The header uses GetBounds, while the payload's two coordinates come from GetRECT.
	/// </summary>
	public CopyRectEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source, RfbEncodingType.CopyRect) { bounds = _source.GetBounds(); }

	public override void GetUpdate() { Encoders.Add(this); }

	public override void WritePayload()
	{
		base.WritePayload();
		client.writer.Write(Convert.ToUInt32(RfbEncodingType.CopyRect));
		client.writer.Write((UInt16)source.GetRECT().Left);
		client.writer.Write((UInt16)source.GetRECT().Top);
	}

	/// <summary>
	/// No timers are started for this type, so elapsed times are reported as zero.
	/// </summary>
	public override TimeSpan EncodeElapsed() { return TimeSpan.Zero; }
	public override TimeSpan WriteElapsed() { return TimeSpan.Zero; }
}

/// <summary>
/// Splits the update into blocks of at most 255x255 pixels, each encoded as its own CoRRE
/// rectangle.
/// </summary>
internal sealed class TiledCoRreEncoder : RectangleEncoder
{
	private List<RectangleEncoder> corres = new List<RectangleEncoder>();
	/// <summary>
	/// Block limit, because CoRRE subrectangle fields are written as single bytes.
	/// </summary>
	private int subrectMaxWidth = 255;

	public TiledCoRreEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source, RfbEncodingType.CoRRE)
	{
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();
		int left = bounds.Left;
		int top = bounds.Top;
		int width = bounds.Width;
		int height = bounds.Height;

		CoRreRectEncoder corre = null;

		try
		{
			DaldaLia.Data.RECT r;
			RegionSource region;
			int w, h;

			// Example: a 600x300 area gives columns 255, 255 and 90 and rows 255 and 45, six
			// blocks in all.
			for (int y = 0; y < height; y += subrectMaxWidth)
			{
				//	Calc height of row block
				h = height - y;
				if (h > subrectMaxWidth) h = subrectMaxWidth;

				for (int x = 0; x < width; x += subrectMaxWidth)
				{
					w = width - x;
					if (w > subrectMaxWidth) w = subrectMaxWidth;

					int _left = left + x;
					int _top = top + y;
					r = new DaldaLia.Data.RECT(_left, _top, _left + w, _top + h);
					// Each block reads from the same pixel buffer as the parent, only through a
					// different rectangle.
					region = new RegionSource(pixels, r);

					corre = new CoRreRectEncoder(client, region);
					// The block's GetUpdate adds the block to its own Encoders list, not to this
					// one.
					corre.GetUpdate();
					corres.Add(corre);
				}
			}

			// Blocks are registered only after all of them succeed. If one block throws, the
			// exception is logged and Encoders stays empty, so the count written is 0.
			foreach (RectangleEncoder update in corres)
			{
				Encoders.Add(update);
			}
		}
		catch (Exception ex)
		{
			ex = Log.FindInnerException(ex);
			Log.AuditError(ex);
			Log.Error(Audit.MESSAGES.UPDATING_SCREEN + ex.Message);
		}

		EncodeTimer.Stop();
	}

	/// <summary>
	/// Writes the count once, and each block then writes its own header and payload with no count.
	/// </summary>
	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		client.writer.Write(Convert.ToUInt16(Encoders.Count));

		foreach (RectangleEncoder update in Encoders)
		{
			update.WritePayload();
		}

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}

	public override TimeSpan WriteElapsed() { return TimeSpan.Zero; }
}

/// <summary>
/// Encodes the whole rectangle as one background colour plus solid subrectangles, each given 16-bit
/// offsets.
/// </summary>
internal class RreEncoder : RectangleEncoder
{
	public RreEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source, RfbEncodingType.RRE)
	{
	}

	protected int background;
	protected Subrectangle[] subrectangles;

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();
		List<Subrectangle> _subrects = null;

		try
		{
			// Pixels stay locked only while subrectangles are built; the finally block unlocks
			// them even on failure.
			pixels.LockBits();
			_subrects = BuildSubrectangles(bounds, out background);
		}
		catch (Exception ex)
		{
			ex = Log.FindInnerException(ex);
			Log.AuditError(ex);
			Log.Error(Audit.MESSAGES.UPDATING_SCREEN + ex.Message);
		}
		finally
		{
			pixels.UnlockBits();
		}

		// If building fails, this encoder is not registered and sends nothing.
		if (_subrects != null)
		{
			subrectangles = _subrects.ToArray();
			Encoders.Add(this);
		}

		EncodeTimer.Stop();
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToUInt32(RfbEncodingType.RRE));

		// The big-endian writer and WritePixel both append to output, so fields land in the order
		// of these calls.
		BigEndianBinaryWriter RREWriter = new BigEndianBinaryWriter(output);

		try
		{
			// Subrectangle count, then the background pixel, then colour and 16-bit x, y, width
			// and height for each.
			RREWriter.Write(Convert.ToUInt32(subrectangles.Length));

			output.WritePixel(background);

			for (int s = 0; s < subrectangles.Length; s++)
			{
				output.WritePixel(subrectangles[s].color);

				RREWriter.Write((UInt16)subrectangles[s].x);
				RREWriter.Write((UInt16)subrectangles[s].y);
				RREWriter.Write((UInt16)subrectangles[s].width);
				RREWriter.Write((UInt16)subrectangles[s].height);
			}

			client.writer.Write(output.ToArray());
		}
		finally
		{
			RREWriter.Dispose();
		}
		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}
}

/// <summary>
/// Announces a new desktop size in the rectangle header alone; there is no pixel payload.
/// </summary>
internal sealed class DesktopSizeEncoder : RectangleEncoder
{
	public DesktopSizeEncoder(EncodingSession _client, DaldaLia.Data.RECT _rect) : base(_client, null, RfbEncodingType.DesktopSize)
	{
		bounds = _rect;
	}

	public override void GetUpdate() { Encoders.Add(this); }

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToInt32(RfbEncodingType.DesktopSize));

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}

	public override TimeSpan EncodeElapsed() { return TimeSpan.Zero; }
	public override TimeSpan WriteElapsed() { return TimeSpan.Zero; }
}

/// <summary>
/// Runs the RRE subrectangle search on one block of at most 255x255 pixels and writes byte-sized
/// fields.
/// </summary>
internal sealed class CoRreRectEncoder : RreEncoder
{
	public CoRreRectEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source)
	{
		bounds = _source.GetBounds();
	}

	public override void GetUpdate()
	{
		List<Subrectangle> _subrects = null;

		try
		{
			pixels.LockBits();
			_subrects = BuildSubrectangles(source.GetBounds(), out background);
		}
		catch (Exception ex)
		{
			ex = Log.FindInnerException(ex);
			Log.AuditError(ex);
			Log.Error(Audit.MESSAGES.UPDATING_SCREEN + ex.Message);
			// Rethrows after logging so the tiled parent stops building further blocks.
			throw;
		}
		finally
		{
			pixels.UnlockBits();
		}

		if (_subrects != null)
		{
			subrectangles = _subrects.ToArray();
			Encoders.Add(this);
		}
	}

	/// <summary>
	/// Writes its own header without a count, because the tiled parent writes one count for all
	/// blocks.
	/// </summary>
	public override void WritePayload()
	{
		client.writer.Write(Convert.ToUInt16(bounds.Left));
		client.writer.Write(Convert.ToUInt16(bounds.Top));
		client.writer.Write(Convert.ToUInt16(bounds.Width));
		client.writer.Write(Convert.ToUInt16(bounds.Height));
		client.writer.Write(Convert.ToUInt32(RfbEncodingType.CoRRE));

		BigEndianBinaryWriter correWriter = new BigEndianBinaryWriter(output);

		try
		{
			correWriter.Write(Convert.ToUInt32(subrectangles.Length));

			output.WritePixel(background);

			for (int s = 0; s < subrectangles.Length; s++)
			{
				output.WritePixel(subrectangles[s].color);
				// Single-byte casts are enough because the parent keeps blocks to at most 255
				// pixels, so offsets are at most 254 and sizes at most 255.
				correWriter.Write((Byte)subrectangles[s].x);
				correWriter.Write((Byte)subrectangles[s].y);
				correWriter.Write((Byte)subrectangles[s].width);
				correWriter.Write((Byte)subrectangles[s].height);
			}
		}
		finally
		{
			correWriter.Dispose();
		}

		client.writer.Write(output.ToArray());
	}
}

/// <summary>
/// Encodes the rectangle as 16x16 tiles, each sent either as subrectangles or as raw pixels.
/// </summary>
internal sealed class HextileEncoder : RectangleEncoder
{
	/// <summary>
	/// Bit flags OR-ed into each tile's subencoding byte.
	/// </summary>
	private const int HextileRaw = 1;
	private const int HextileBackgroundSpecified = 2;
	private const int HextileForegroundSpecified = 4;
	private const int HextileAnySubrects = 8;
	private const int HextileSubrectsColoured = 16;

	public HextileEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source, RfbEncodingType.Hextile)
	{
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();
		int left = bounds.Left;
		int top = bounds.Top;
		int width = bounds.Width;
		int height = bounds.Height;

		int subrectHeight, subrectWidth;
		TileData tile;

		// Holds the last background written. A tile's background is sent only when it differs from
		// this, so identical consecutive backgrounds are sent once.
		int rrePixelPut = 0x10000000;
		int rreFill = 0x10000000;

		try
		{
			pixels.LockBits();
			int s, bytes;
			// Bytes per pixel: 1, 2 or 4.
			int pixelWidth = client.pixelFormat.BitsPerPixel >> 3;
			DaldaLia.Data.RECT subrect;
			// Raw size of a full 16x16 tile: 256 pixels times bytes per pixel.
			int rrePixelFill = pixelWidth << 8;

			for (int _top = top; _top < top + height; _top += 16)
			{
				subrectHeight = top + height - _top;
				if (subrectHeight > 16) subrectHeight = 16;

				for (int _left = left; _left < left + width; _left += 16)
				{
					subrectWidth = left + width - _left;
					if (subrectWidth > 16) subrectWidth = 16;

					subrect = new DaldaLia.Data.RECT(_left, _top, _left + subrectWidth, _top + subrectHeight);
					tile = new TileData();
					tile.subrectangles = BuildSubrectangles(subrect, out tile.background);

					// Estimated subrectangle cost: pixel plus 2 bytes per subrectangle, background
					// and foreground pixels, and the flag byte. At 32 bpp, 169 subrectangles cost
					// 1023 bytes, under 1024, while 170 cost 1029, so the tile goes raw.
					bytes = tile.subrectangles.Count * (2 + pixelWidth) + (2 * pixelWidth) + 1;
					// This test keeps the count at or below 170 for any depth, so the count fits
					// the single byte written later.
					if (bytes < rrePixelFill)
					{
						int subencoding = 0;
						if (tile.subrectangles.Count > 0)
						{
							subencoding = subencoding | HextileAnySubrects;
							rreFill = tile.subrectangles[0].color;
							for (s = 1; s < tile.subrectangles.Count; s++)
							{
								if (tile.subrectangles[s].color != rreFill)
								{
									subencoding = subencoding | HextileSubrectsColoured;
									break;
								}
							}
							// When every subrectangle shares one colour, that colour is sent once
							// as the foreground instead of per subrectangle.
							if ((subencoding & HextileSubrectsColoured) == 0) subencoding = subencoding | HextileForegroundSpecified;
						}

						if (tile.background != rrePixelPut)
						{
							rrePixelPut = tile.background;
							subencoding = subencoding | HextileBackgroundSpecified;
						}

						output.WriteByte((byte)subencoding);
						if ((subencoding & HextileBackgroundSpecified) != 0)
						{
							output.WritePixel(tile.background);
						}
						if ((subencoding & HextileForegroundSpecified) != 0)
						{
							output.WritePixel(rreFill);
						}
						if ((subencoding & HextileAnySubrects) != 0)
						{
							output.WriteByte((byte)tile.subrectangles.Count);

							for (s = 0; s < tile.subrectangles.Count; s++)
							{
								if ((subencoding & HextileSubrectsColoured) != 0)
								{
									output.WritePixel(tile.subrectangles[s].color);
								}
								// x and y are packed into the high and low nibbles, and width and
								// height are stored minus one. x 3, y 5, width 4, height 2 give
								// bytes 0x35 and 0x31.
								output.WriteByte((byte)((tile.subrectangles[s].x << 4) | tile.subrectangles[s].y));
								output.WriteByte((byte)(((tile.subrectangles[s].width - 1) << 4) | (tile.subrectangles[s].height - 1)));
							}
						}
					}
					else
					{
						// Raw tile: the flag, then each pixel of the tile row by row straight from
						// the frame.
						output.WriteSubencoding(HextileRaw);

						int rowStart, x;
						int frameWidth = pixels.GetFrameWidth();

						for (int y = subrect.Top; y < subrect.Bottom; y++)
						{
							rowStart = y * frameWidth;

							for (x = subrect.Left; x < subrect.Right; x++)
							{
								output.WritePixel(pixels.GetPixel(x + rowStart));
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			ex = Log.FindInnerException(ex);
			Log.AuditError(ex);
			Log.Error(Audit.MESSAGES.UPDATING_SCREEN + ex.Message);
		}
		finally
		{
			pixels.UnlockBits();
		}
		// Registered even after a logged failure, sending whatever had been written to output.
		Encoders.Add(this);
		EncodeTimer.Stop();
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToUInt32(RfbEncodingType.Hextile));
		client.writer.Write(output.ToArray());

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}
}

/// <summary>
/// Sends every pixel of the rectangle unencoded, in row-major order.
/// </summary>
internal sealed class RawEncoder : RectangleEncoder
{
	public RawEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source, RfbEncodingType.Raw)
	{
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();

		try
		{
			pixels.LockBits();

			for (int rawIndi = 0; rawIndi < bounds.Width * bounds.Height; rawIndi++)
			{
				// Maps the linear counter to frame coordinates. With width 100, counter 250 is row
				// 2, column 50, so the read index is (Top + 2) * frameWidth + Left + 50.
				output.WritePixel(pixels.GetPixel((bounds.Top + rawIndi / bounds.Width) * pixels.GetFrameWidth() + bounds.Left + rawIndi % bounds.Width));
			}
		}
		catch (Exception raw)
		{
			raw = Log.FindInnerException(raw);
			Log.AuditError(raw);
			Log.Error(Audit.MESSAGES.UPDATING_SCREEN + raw.Message);
		}
		finally
		{ 
			pixels.UnlockBits(); 
		}
		Encoders.Add(this);
		EncodeTimer.Stop();
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToUInt32(RfbEncodingType.Raw));
		client.writer.Write(output.ToArray());

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}
}

/// <summary>
/// Sends the cursor image followed by its mask.
/// </summary>
internal sealed class RichCursorEncoder : RectangleEncoder
{
	CursorSource cursorRect;
	byte[] cursorBits;

	public RichCursorEncoder(EncodingSession _client, CursorSource _rect) : base(_client, _rect, RfbEncodingType.RichCursor)
	{
		cursorRect = _rect;
		// Moves the bounds to the cursor position, keeping the width and height read from the
		// source's rectangle in the base constructor.
		bounds = new DaldaLia.Data.RECT(_rect.GetCursorPos().X, _rect.GetCursorPos().Y
			, _rect.GetCursorPos().X + bounds.Width, _rect.GetCursorPos().Y + bounds.Height);
	}

	public override void GetUpdate()
	{
		pixels.LockBits();

		// Writes every pixel of the source's buffer, then reads the mask bytes sent after them.
		for (int rawI = 0; rawI < pixels.GetPixelCount(); rawI++)
		{
			output.WritePixel(pixels.GetPixel(rawI));
		}
		pixels.UnlockBits();
		cursorBits = cursorRect.GetMask();

		Encoders.Add(this);
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToInt32(RfbEncodingType.RichCursor));

		byte[] PixelWrite = output.ToArray();						//	Return data from memory buffer
		client.writer.Write(PixelWrite, 0, PixelWrite.Length);	//	Write data to outer buffer stream
		client.writer.Write(cursorBits, 0, cursorBits.Length);	//	Write data to outer buffer stream

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}

	public override TimeSpan EncodeElapsed() { return TimeSpan.Zero; }
	public override TimeSpan WriteElapsed() { return TimeSpan.Zero; }
}

/// <summary>
/// Sends one encoding's enabled state and applies that change to the session while writing.
/// </summary>
internal sealed class UpdateEncodingsMessage : RectangleEncoder
{
	RfbEncodingType encoding;
	bool enabled;

	public UpdateEncodingsMessage(EncodingSession _client, RfbEncodingType _encoding, bool _enabled)
		: base(_client, null, RfbEncodingType.UpdateEncodings)
	{
		encoding = _encoding;
		enabled = _enabled;
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();

		Encoders.Add(this);

		EncodeTimer.Stop();
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();

		client.writer.Write(Convert.ToInt32(RfbEncodingType.UpdateEncodings));
		// Encoding 0 changes nothing in the session and is only echoed. Any other value is added
		// or removed, and activeEncodings is cleared.
		if (encoding != 0)
		{
			if (enabled && !client.encodingSet.Contains(encoding))
			{
				client.encodingSet.Add(encoding);
			}

			if (!enabled && client.encodingSet.Contains(encoding))
			{
				client.encodingSet.Remove(encoding);
			}

			client.activeEncodings.Clear();
		}

		// The unchecked cast keeps only the low 16 bits of the encoding value.
		client.writer.Write(unchecked((UInt16)encoding));
		client.writer.Write(enabled);

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}
}

/// <summary>
/// Applies a new pixel format to the session while writing and echoes the resulting format.
/// </summary>
internal sealed class UpdatePixelFormatMessage : RectangleEncoder
{
	private PixelFormatType pixelType;
	private byte[] pixelContents;

	public UpdatePixelFormatMessage(EncodingSession _client, PixelFormatType _pixelType, byte[] _pixelContents)
		: base(_client, null, RfbEncodingType.UpdatePixelFormat)
	{
		pixelType = _pixelType;
		pixelContents = _pixelContents;
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();

		Encoders.Add(this);

		EncodeTimer.Stop();
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToInt32(RfbEncodingType.UpdatePixelFormat));
		if (pixelType != PixelFormatType.Unknown)
		{
			//	Decode
			client.pixelFormat.Decode(pixelContents);
			// Reader and writer byte order follow the newly decoded format.
			client.writer.BigEndian = client.reader.BigEndian = client.pixelFormat.BigEndian;

			if (!client.pixelFormat.IsStandard()) client.UpdateMethods();

			client.activeEncodings.Clear();
		}

		// The session's current format is written whether or not it was just changed.
		client.writer.Write(client.pixelFormat.Encode());

		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}
}

/// <summary>
/// Applies a desktop or statistics option to the session and echoes it.
/// </summary>
internal sealed class UpdateOptionsMessage : RectangleEncoder
{
	OptionKind optionType;
	bool setting;

	public UpdateOptionsMessage(EncodingSession _client, OptionKind _optionType, bool _setting)
		: base(_client, null, RfbEncodingType.UpdateOptions)
	{
		optionType = _optionType;
		setting = _setting;
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();

		Encoders.Add(this);

		EncodeTimer.Stop();
	}

	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;
		base.WritePayload();
		client.writer.Write(Convert.ToInt32(RfbEncodingType.UpdateOptions));

		// For the wallpaper and glass options, the effect is applied from the session flag after
		// it is set. Other option kinds are only echoed.
		switch (optionType)
		{
			case OptionKind.DisableWallpaper:
				client.DisableWallpaper_Set(setting);
				if (client.DisableWallpaper)
					DesktopEffects.DisableWallpaper();
				else
					DesktopEffects.EnableWallpaper();
				break;
			case OptionKind.DisableAeroGlass:
				client.DisableAeroGlass_Set(setting);
				if (client.DisableAeroGlass)
					DesktopEffects.DisableAeroGlass();
				else
					DesktopEffects.EnableAeroGlass();
				break;
			case OptionKind.SetStats:
				client.SetStats_Set(setting);
				break;
		}
		client.writer.Write((UInt32)optionType);
		client.writer.Write(setting);
		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}
}

#endregion

#region PixelUpdatesThreaded

internal sealed partial class ZrleEncoder : RectangleEncoder
{
	/// <summary>
	/// While false, every band is encoded in the calling thread and the thread-pool path is
	/// skipped.
	/// </summary>
	private bool parallel = false;
	/// <summary>
	/// Height of each full-width band handed to one worker.
	/// </summary>
	internal int tileHeight = 64;

	public ZrleEncoder(EncodingSession _client, RegionSource _source) : base(_client, _source, RfbEncodingType.ZRLE)
	{
	}

	public override void GetUpdate()
	{
		EncodeTimer = Stopwatch.StartNew();

		try
		{
			pixels.LockBits();

			int tileheighti;
			// One slot more than the full bands. Height 128 gives 3 slots for 2 bands, and height
			// 100 gives 2 slots for 2 bands.
			int numUpdates = bounds.Height / tileHeight + 1;
			ManualResetEvent[] resetEvents = new ManualResetEvent[numUpdates];
			ZrleTileWorker[] updatesZRLE = new ZrleTileWorker[numUpdates];
			int index = 0;

			for (int top = bounds.Top; top < bounds.Bottom; top += tileHeight)
			{
				tileheighti = bounds.Bottom - top;
				if (tileheighti > tileHeight) tileheighti = tileHeight;

				resetEvents[index] = new ManualResetEvent(false);
				// Each band gets its own pixel writer, so concurrent bands never share a buffer;
				// their bytes are appended in band order.
				ZrleTileWorker update = new ZrleTileWorker(this, top, tileheighti, CreateEncoder(), resetEvents[index]);
				updatesZRLE[index] = update;

				if (parallel)
				{
					ThreadPool.QueueUserWorkItem(update.Update);
				}
				else
				{
					update.Update(null);
					output.Append(update.GetBytes());
				}
				index++;
			}

			if (parallel)
			{
				// Fills an unused last slot with a signalled event and no worker, so WaitAll and
				// the append loop see no null handle.
				if (index < numUpdates)
				{
					resetEvents[index] = new ManualResetEvent(true);
					updatesZRLE[index] = null;
				}

				WaitHandle.WaitAll(resetEvents);

				for (int i = 0; i < numUpdates; i++)
				{
					ZrleTileWorker update = updatesZRLE[i];
					if (update != null) output.Append(update.GetBytes());
				}
			}

			// Every band has signalled (or ran in this thread), so its wait handle is released.
			foreach (ManualResetEvent resetEvent in resetEvents)
			{
				if (resetEvent != null) resetEvent.Close();
			}
		}
		catch (ThreadAbortException) { }
		catch (Exception ex) { Log.AuditError(ex); }
		finally
		{
			pixels.UnlockBits();
		}

		Encoders.Add(this);
		EncodeTimer.Stop();
	}

	/// <summary>
	/// Compresses the buffered tile bytes and writes a 32-bit length followed by the compressed
	/// data.
	/// </summary>
	public override void WritePayload()
	{
		WriteTimer = Stopwatch.StartNew();
		BytesWritten = client.writer.BytesSent;

		base.WritePayload();
		client.writer.Write(Convert.ToUInt32(RfbEncodingType.ZRLE));

		MemoryStream writerStream = null;

		try
		{
			writerStream = new MemoryStream();
			ZlibStream zlibStream = new ZlibStream(writerStream, 2);
			try
			{
				MemoryStream data = writerStream;
				// After this point the catch no longer disposes the memory stream; it does so only
				// if the zlib stream could not be created.
				writerStream = null;

				zlibStream.Write(output.GetBuffer(), 0, (int)output.Length);

				int offset = 0;
				// Unless the session's flag is set, the first two compressed bytes, which in a
				// zlib stream are its header, are left out.
				if (!client.zrleModified)
				{
					offset = 2;
				}

				UInt32 zLength = Convert.ToUInt32(zlibStream.GetBytesWritten() - offset);
				client.writer.Write(zLength);

				byte[] zReturn = new byte[zLength];

				Array.Copy(data.GetBuffer(), offset, zReturn, 0, zLength);
				client.writer.Write(zReturn, 0, zReturn.Length);

				// Clearing the flag means later updates on this session skip those two bytes.
				client.zrleModified = false;
			}
			finally
			{
				zlibStream.Dispose();
			}
		}
		catch
		{
			if (writerStream != null) writerStream.Dispose();
			throw;
		}
		WriteTimer.Stop();
		BytesWritten = client.writer.BytesSent - BytesWritten;
	}

	private sealed partial class ZrleTileWorker
	{
		/// <summary>
		/// Per-band worker state: owning encoder, band top and height, its own pixel writer and the
		/// event it is given.
		/// </summary>
		ZrleEncoder update;
		int top, tileHeight, pixelWidth, stride;
		ManualResetEvent resetEvent;
		EncodeStream encProcessor;
		int[] runLengths = new int[16] { 0, 1, 2, 2, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };

		public ZrleTileWorker(ZrleEncoder _update, int _top, int _height, EncodeStream _writer, ManualResetEvent _resetEvent)
		{
			update = _update;
			top = _top;
			tileHeight = _height;
			encProcessor = _writer;
			resetEvent = _resetEvent;
			// Bytes per pixel and 256 times that, for example 4 and 1024 at 32 bpp.
			pixelWidth = _update.bitsPerPixel >> 3;
			stride = pixelWidth << 8;
		}
	}
}

/// <summary>
/// Holds two flags, set together by the constructor.
/// </summary>
public struct FlagPair
{
	public bool first, second;

	public FlagPair(bool _first, bool _second)
	{
		first = _first;
		second = _second;
	}
}

#endregion
