using System;
using System.Collections.Generic;

internal sealed partial class ZrleEncoder
{
    private sealed partial class ZrleTileWorker
    {
        /// <summary>
        /// Encodes the band's 64 by 64 tiles, left to right, into the worker's stream and then
        /// signals that it is done.
        /// </summary>
        public void Update(object state)
        {
            try
            {
                for (int left = update.bounds.Left; left < update.bounds.Right; left += 64)
                {
                    EncodeTile(left, Math.Min(64, update.bounds.Right - left));
                }
            }
            finally
            {
                resetEvent.Set();
            }
        }

        /// <summary>
        /// The band's encoded tiles.
        /// </summary>
        public byte[] GetBytes()
        {
            return encProcessor.ToArray();
        }

        /// <summary>
        /// Writes one tile in the smallest of the ZRLE forms: solid, packed palette, raw, plain
        /// RLE or palette RLE (palettes of up to 16 colours).
        /// </summary>
        private void EncodeTile(int left, int width)
        {
            int frameWidth = update.pixels.GetFrameWidth();
            int count = width * tileHeight;
            int[] tile = new int[count];
            List<int> palette = new List<int>();
            List<int> runs = new List<int>();
            for (int i = 0; i < count; i++)
            {
                tile[i] = update.pixels.GetPixel((top + i / width) * frameWidth + left + i % width);
                if (i > 0 && tile[i] == tile[i - 1]) runs[runs.Count - 1]++; else runs.Add(1);
                if (palette.Count <= 16 && !palette.Contains(tile[i])) palette.Add(tile[i]);
            }

            if (palette.Count == 1)
            {
                encProcessor.WriteByte(1);
                encProcessor.WritePixel(tile[0]);
                return;
            }

            int raw = count * stride >> 8;
            int plainRle = runs.Count * (pixelWidth + 1);
            int paletteRle = int.MaxValue, packed = int.MaxValue, bits = 0;
            if (palette.Count <= 16)
            {
                bits = runLengths[palette.Count - 1];
                paletteRle = palette.Count * pixelWidth + runs.Count * 2;
                packed = palette.Count * pixelWidth + tileHeight * ((width * bits + 7) / 8);
            }

            int best = Math.Min(Math.Min(raw, plainRle), Math.Min(paletteRle, packed));
            int p = 0;
            if (best == packed)
            {
                encProcessor.WriteByte((byte)palette.Count);
                palette.ForEach(encProcessor.WritePixel);
                for (int y = 0; y < tileHeight; y++)
                {
                    int value = 0, used = 0;
                    for (int x = 0; x < width; x++, p++)
                    {
                        value = (value << bits) | palette.IndexOf(tile[p]);
                        used += bits;
                        if (used == 8)
                        {
                            encProcessor.WriteByte((byte)value);
                            value = used = 0;
                        }
                    }
                    if (used > 0) encProcessor.WriteByte((byte)(value << (8 - used)));
                }
            }
            else if (best == raw)
            {
                encProcessor.WriteByte(0);
                Array.ForEach(tile, encProcessor.WritePixel);
            }
            else
            {
                encProcessor.WriteByte((byte)(best == plainRle ? 128 : 128 + palette.Count));
                if (best != plainRle) palette.ForEach(encProcessor.WritePixel);
                foreach (int run in runs)
                {
                    if (best == plainRle)
                    {
                        encProcessor.WritePixel(tile[p]);
                    }
                    else
                    {
                        encProcessor.WriteByte((byte)(palette.IndexOf(tile[p]) | (run > 1 ? 128 : 0)));
                        if (run == 1) { p++; continue; }
                    }
                    for (int rest = run - 1; ; rest -= 255)
                    {
                        encProcessor.WriteByte((byte)Math.Min(rest, 255));
                        if (rest < 255) break;
                    }
                    p += run;
                }
            }
        }
    }
}
