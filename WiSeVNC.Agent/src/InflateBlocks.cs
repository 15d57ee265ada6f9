/*
 * Decodes the blocks of a deflate-style bit stream into a circular byte window, then copies that
 * window into the caller's output buffer. Inflate is a resumable state machine keyed by mode. It
 * loads the stream cursors and the bit buffer into locals and steps through the header, stored,
 * table and code states. When input runs out or an error is found, it writes the locals back and
 * returns through Flush. Huffman-coded data is decoded by an InflateCodes object that works on
 * this same window and bit state. Reset returns to the header state, and Free also drops the
 * window and tree storage.
 */
using System;

/// <summary>
///    Sıkıştırılmış verinin bloklarını açan sınıfı temsil eder.
/// </summary>
internal sealed class InflateBlocks {
   #region Sabitler

   /// <summary>
   /// States of the block machine in Inflate; mode keeps one of these between calls so decoding
   /// resumes at the point where input ran out.
   /// </summary>
   private const Int32 ModeType       = 0;
   private const Int32 ModeLens       = 1;
   private const Int32 ModeStored     = 2;
   private const Int32 ModeTable      = 3;
   private const Int32 ModeBitTree    = 4;
   private const Int32 ModeDistTree   = 5;
   private const Int32 ModeCodes      = 6;
   private const Int32 ModeDry        = 7;
   private const Int32 ModeDone       = 8;
   private const Int32 ModeBad        = 9;

   /// <summary>
   /// Result codes returned by Inflate and Flush; codes from InflateCodes and HuffmanBuilder are
   /// passed through unchanged.
   /// </summary>
   private const Int32 ZOk            = 0;
   private const Int32 ZStreamEnd     = 1;
   private const Int32 ZStreamError   = -2;
   private const Int32 ZDataError     = -3;
   private const Int32 ZBufError      = -5;

   #endregion

   #region Sınıf Üyeleri

   /// <summary>
   ///    Bit maskeleri.
   /// </summary>
   private static readonly Int32[] InflateMask = new Int32[] { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 16383, 32767, 65535 };

   /// <summary>
   ///    Bit uzunluğu kodlarının sırası.
   /// </summary>
   internal static readonly Int32[] BorderOrder = new Int32[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

   /// <summary>
   ///    Geçerli mod.
   /// </summary>
   internal Int32 mode;

   /// <summary>
   ///    Saklı blokta kalan bayt sayısı.
   /// </summary>
   internal Int32 storedLength;

   /// <summary>
   ///    Dinamik blok tablo başlığı.
   /// </summary>
   internal Int32 tableHeader;

   /// <summary>
   ///    Kod uzunlukları dizisindeki sıra.
   /// </summary>
   internal Int32 codeIndex;

   /// <summary>
   ///    Kod uzunlukları.
   /// </summary>
   internal Int32[] codeLengths;

   /// <summary>
   ///    Uzunluk tablosu bit sayısı.
   /// </summary>
   internal Int32[] lengthTable = new Int32[1];

   /// <summary>
   ///    Mesafe tablosu başlangıcı.
   /// </summary>
   internal Int32[] distanceTable = new Int32[1];

   /// <summary>
   ///    Kod çözücü.
   /// </summary>
   internal InflateCodes codes;

   /// <summary>
   ///    Son blok ise sıfırdan farklıdır.
   /// </summary>
   internal Int32 lastBlock;

   /// <summary>
   ///    Bit tamponundaki bit sayısı.
   /// </summary>
   internal Int32 bitCount;

   /// <summary>
   ///    Bit tamponu.
   /// </summary>
   internal Int32 bitBuffer;

   /// <summary>
   ///    Huffman ağacı.
   /// </summary>
   internal Int32[] huftTree;

   /// <summary>
   ///    Kayan pencere.
   /// </summary>
   internal Byte[] window;

   /// <summary>
   ///    Pencere boyutu.
   /// </summary>
   internal Int32 windowSize;

   /// <summary>
   ///    Penceredeki okuma konumu.
   /// </summary>
   internal Int32 readPosition;

   /// <summary>
   ///    Penceredeki yazma konumu.
   /// </summary>
   internal Int32 writePosition;

   /// <summary>
   ///    Doğrulama nesnesi.
   /// </summary>
   internal Object checkFunction;

   /// <summary>
   ///    Doğrulama değeri.
   /// </summary>
   internal Int64 checkValue;

   #endregion

   #region Yapılandırıcılar

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sınıfın yeni bir örneği oluşturulur.
   /// </summary>
   /// 
   /// <param name="z">
   ///    Akış nesnesi.
   /// </param>
   /// 
   /// <param name="checkfn">
   ///    Doğrulama nesnesi.
   /// </param>
   /// 
   /// <param name="w">
   ///    Pencere boyutu.
   /// </param>
   /// ----------------------------------------------------------------------------
   internal InflateBlocks(InflateStream z, Object checkfn, Int32 w) {
      // Inflate indexes this storage as (base + bits) * 3 plus 1 or 2, so each entry takes three
      // ints and 4320 ints hold 1440 entries for the trees of one dynamic block.
      this.huftTree = new Int32[4320];
      // The window size is the wrap point for readPosition and writePosition and caps how much
      // Flush can move in one pass.
      this.window = new Byte[w];
      this.windowSize = w;
      this.checkFunction = checkfn;
      // Mode is set before Reset because Reset decides from the current mode what to release; with
      // ModeType it only clears the bit state and positions.
      this.mode = ModeType;
      this.Reset(z, null);
   }

   #endregion

   #region Sınıf Üyeleri

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sınıfın durumunu sıfırlar.
   /// </summary>
   /// 
   /// <param name="z">
   ///    Akış nesnesi.
   /// </param>
   /// 
   /// <param name="c">
   ///    Doğrulama değerinin yazılacağı dizi.
   /// </param>
   /// ----------------------------------------------------------------------------
   internal void Reset(InflateStream z, Int64[] c) {
      // Hands the caller the check value accumulated so far, before Reset reseeds it.
      if (c != null) {
         c[0] = this.checkValue;
      }

      // In the tree modes codeLengths holds a partly filled table, which is dropped so the next
      // block starts without it.
      if (this.mode == ModeBitTree || this.mode == ModeDistTree) {
         this.codeLengths = null;
      }

      // Only ModeCodes holds a live codes object that needs releasing.
      if (this.mode == ModeCodes) {
         this.codes.Free(z);
      }

      this.mode = ModeType;
      this.bitCount = 0;
      this.bitBuffer = 0;
      // Equal read and write positions mean the window holds nothing waiting for output.
      this.readPosition = this.writePosition = 0;

      // Seeds the stream's check value and this object's with an adler32 call over no data, so
      // Flush continues from a fresh sum.
      if (this.checkFunction != null) {
         z.adler = this.checkValue = z._adler.adler32(0L, null, 0, 0);
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Akıştaki blokları açar.
   /// </summary>
   /// 
   /// <param name="z">
   ///    Akış nesnesi.
   /// </param>
   /// 
   /// <param name="r">
   ///    Dönüş değeri.
   /// </param>
   /// ----------------------------------------------------------------------------
   internal Int32 Inflate(InflateStream z, Int32 r) {
      Int32 t;
      Int32 i;
      Int32 j;
      Int32 c;

      // Working copies: p is the input index, n the input bytes left, b the bit buffer, k the bits
      // it holds and q the write position.
      Int32 p = z.next_in_index;
      Int32 n = z.avail_in;
      Int32 b = this.bitBuffer;
      Int32 k = this.bitCount;
      Int32 q = this.writePosition;
      // m is the room for writing. Behind the reader, one byte is kept free so that a full window
      // is not read as empty. Example: q 10 and readPosition 40 give m 29. Otherwise m runs to the
      // window end, so q 100 and readPosition 40 in a 32768-byte window give m 32668.
      Int32 m = q < this.readPosition ? this.readPosition - q - 1 : this.windowSize - q;

      // Each case either changes mode and loops, jumps to the next case, or stores b, k, n, p and
      // q back and returns through Flush; returning without the store would lose consumed input.
      while (true) {
         switch (this.mode) {
            case ModeType:
               // The block header needs 3 bits. Each new byte is placed above the k bits already
               // held, so the oldest bits are the lowest.
               while (k < 3) {
                  if (n != 0) {
                     // r becomes ZOk once a byte is available; with no input the caller's r is
                     // returned as it was given.
                     r = ZOk;
                  } else {
                     this.bitBuffer = b;
                     this.bitCount = k;
                     z.avail_in = n;
                     z.total_in += p - z.next_in_index;
                     z.next_in_index = p;
                     this.writePosition = q;
                     return this.Flush(z, r);
                  }
                  n--;
                  b |= (z.next_in[p++] & 0xff) << k;
                  k += 8;
               }

               // The lowest bit flags the final block and the next two bits give the type.
               // Example: low bits 101 mean a final block of type 2, a dynamic one.
               t = b & 7;
               this.lastBlock = t & 1;

               switch (BitOps.URShift(t, 1)) {
                  // Stored block: after the 3 header bits, the rest of the partial byte is
                  // discarded. Example: k 8 drops to 5, t is 5, and k ends at 0.
                  case 0:
                     b = BitOps.URShift(b, 3);
                     k -= 3;
                     t = k & 7;
                     b = BitOps.URShift(b, t);
                     k -= t;
                     this.mode = ModeLens;
                     break;
                  case 1:
                     // The builder fills these one-element arrays as out values; fixed codes use
                     // the tables it returns rather than huftTree.
                     Int32[] fixedBl = new Int32[1];
                     Int32[] fixedBd = new Int32[1];
                     Int32[][] fixedTl = new Int32[1][];
                     Int32[][] fixedTd = new Int32[1][];
                     HuffmanBuilder.BuildFixedTrees(fixedBl, fixedBd, fixedTl, fixedTd, z);
                     this.codes = new InflateCodes(fixedBl[0], fixedBd[0], fixedTl[0], fixedTd[0], z);
                     b = BitOps.URShift(b, 3);
                     k -= 3;
                     this.mode = ModeCodes;
                     break;
                  case 2:
                     b = BitOps.URShift(b, 3);
                     k -= 3;
                     this.mode = ModeTable;
                     break;
                  // Type 3 is rejected, and ModeBad makes later calls report ZDataError as well.
                  case 3:
                     b = BitOps.URShift(b, 3);
                     k -= 3;
                     this.mode = ModeBad;
                     z.msg = StringResources.LookupString(1835753709);
                     r = ZDataError;

                     this.bitBuffer = b;
                     this.bitCount = k;
                     z.avail_in = n;
                     z.total_in += p - z.next_in_index;
                     z.next_in_index = p;
                     this.writePosition = q;
                     return this.Flush(z, r);
               }
               break;

            case ModeLens:
               // A stored header is 32 bits: a 16-bit length followed by its ones' complement.
               while (k < 32) {
                  if (n != 0) {
                     r = ZOk;
                  } else {
                     this.bitBuffer = b;
                     this.bitCount = k;
                     z.avail_in = n;
                     z.total_in += p - z.next_in_index;
                     z.next_in_index = p;
                     this.writePosition = q;
                     return this.Flush(z, r);
                  }
                  n--;
                  b |= (z.next_in[p++] & 0xff) << k;
                  k += 8;
               }

               // The complemented upper half must equal the lower half. Example: length 0x0005
               // must be followed by 0xFFFA.
               if ((BitOps.URShift(~b, 16) & 0xffff) != (b & 0xffff)) {
                  this.mode = ModeBad;
                  z.msg = StringResources.LookupString(1835753670);
                  r = ZDataError;

                  this.bitBuffer = b;
                  this.bitCount = k;
                  z.avail_in = n;
                  z.total_in += p - z.next_in_index;
                  z.next_in_index = p;
                  this.writePosition = q;
                  return this.Flush(z, r);
               }

               this.storedLength = b & 0xffff;
               // The whole header has been consumed, so the data bytes that follow are copied
               // straight from the input without passing through the bit buffer.
               b = k = 0;
               // A zero-length stored block ends at once and goes to the next header, or to
               // ModeDry if it was the last block.
               this.mode = this.storedLength != 0 ? ModeStored : (this.lastBlock != 0 ? ModeDry : ModeType);
               break;

            case ModeStored:
               // Stored data needs input; with none left, the state is kept and the call returns.
               if (n == 0) {
                  this.bitBuffer = b;
                  this.bitCount = k;
                  z.avail_in = n;
                  z.total_in += p - z.next_in_index;
                  z.next_in_index = p;
                  this.writePosition = q;
                  return this.Flush(z, r);
               }

               // With no room, q wraps to 0 if the reader has moved off 0. If there is still no
               // room, a flush frees space; if even that gives none, the output buffer is full and
               // the call returns.
               if (m == 0) {
                  if (q == this.windowSize && this.readPosition != 0) {
                     q = 0;
                     m = q < this.readPosition ? this.readPosition - q - 1 : this.windowSize - q;
                  }

                  if (m == 0) {
                     this.writePosition = q;
                     r = this.Flush(z, r);
                     q = this.writePosition;
                     m = q < this.readPosition ? this.readPosition - q - 1 : this.windowSize - q;

                     if (q == this.windowSize && this.readPosition != 0) {
                        q = 0;
                        m = q < this.readPosition ? this.readPosition - q - 1 : this.windowSize - q;
                     }

                     if (m == 0) {
                        this.bitBuffer = b;
                        this.bitCount = k;
                        z.avail_in = n;
                        z.total_in += p - z.next_in_index;
                        z.next_in_index = p;
                        this.writePosition = q;
                        return this.Flush(z, r);
                     }
                  }
               }
               r = ZOk;

               // The copy length is the smallest of the block's remaining bytes, the input
               // available and the window room. Example: storedLength 1000, n 300 and m 500 copy
               // 300 bytes and leave 700.
               t = this.storedLength;
               if (t > n) {
                  t = n;
               }

               if (t > m) {
                  t = m;
               }

               Array.Copy(z.next_in, p, this.window, q, t);

               p += t;
               n -= t;
               q += t;
               m -= t;

               // The mode stays ModeStored until the whole length has been copied.
               if ((this.storedLength -= t) != 0) {
                  break;
               }

               this.mode = this.lastBlock != 0 ? ModeDry : ModeType;
               break;

            case ModeTable:
               // The dynamic header has 14 bits: 5 for the literal/length count minus 257, 5 for
               // the distance count minus 1 and 4 for the code-length count minus 4.
               while (k < 14) {
                  if (n != 0) {
                     r = ZOk;
                  } else {
                     this.bitBuffer = b;
                     this.bitCount = k;
                     z.avail_in = n;
                     z.total_in += p - z.next_in_index;
                     z.next_in_index = p;
                     this.writePosition = q;
                     return this.Flush(z, r);
                  }
                  n--;
                  b |= (z.next_in[p++] & 0xff) << k;
                  k += 8;
               }

               this.tableHeader = t = b & 0x3fff;
               // A 5-bit count field above 29 is rejected.
               if ((t & 0x1f) > 29 || ((t >> 5) & 0x1f) > 29) {
                  this.mode = ModeBad;
                  z.msg = StringResources.LookupString(1835753633);
                  r = ZDataError;

                  this.bitBuffer = b;
                  this.bitCount = k;
                  z.avail_in = n;
                  z.total_in += p - z.next_in_index;
                  z.next_in_index = p;
                  this.writePosition = q;
                  return this.Flush(z, r);
               }

               // One array holds both sets of lengths: (257 + first field) + (1 + second field).
               // Example: fields 29 and 29 give 316 entries.
               t = 258 + (t & 0x1f) + ((t >> 5) & 0x1f);
               this.codeLengths = new Int32[t];

               b = BitOps.URShift(b, 14);
               k -= 14;

               this.codeIndex = 0;
               this.mode = ModeBitTree;
               goto case ModeBitTree;

            case ModeBitTree:
               // The header gives 4 + (top 4 bits) code-length lengths of 3 bits each, stored in
               // the permuted order of BorderOrder; the rest of the 19 are set to zero.
               while (this.codeIndex < 4 + BitOps.URShift(this.tableHeader, 10)) {
                  while (k < 3) {
                     if (n != 0) {
                        r = ZOk;
                     } else {
                        this.bitBuffer = b;
                        this.bitCount = k;
                        z.avail_in = n;
                        z.total_in += p - z.next_in_index;
                        z.next_in_index = p;
                        this.writePosition = q;
                        return this.Flush(z, r);
                     }
                     n--;
                     b |= (z.next_in[p++] & 0xff) << k;
                     k += 8;
                  }

                  this.codeLengths[BorderOrder[this.codeIndex++]] = b & 7;

                  b = BitOps.URShift(b, 3);
                  k -= 3;
               }

               while (this.codeIndex < 19) {
                  this.codeLengths[BorderOrder[this.codeIndex++]] = 0;
               }

               // lengthTable[0] is passed in as 7. Afterwards it is read as the number of bits to
               // peek, and distanceTable[0] as the base index in huftTree.
               this.lengthTable[0] = 7;
               t = HuffmanBuilder.BuildBitLengthTrees(this.codeLengths, this.lengthTable, this.distanceTable, this.huftTree, z);

               // ZDataError marks the stream bad; other non-OK codes are returned with the mode
               // unchanged.
               if (t != ZOk) {
                  r = t;
                  if (r == ZDataError) {
                     this.codeLengths = null;
                     this.mode = ModeBad;
                  }

                  this.bitBuffer = b;
                  this.bitCount = k;
                  z.avail_in = n;
                  z.total_in += p - z.next_in_index;
                  z.next_in_index = p;
                  this.writePosition = q;
                  return this.Flush(z, r);
               }

               this.codeIndex = 0;
               this.mode = ModeDistTree;
               goto case ModeDistTree;

            case ModeDistTree:
               while (true) {
                  t = this.tableHeader;
                  // The loop ends once lengths for all literal/length and distance codes have been
                  // read, which is the full size of codeLengths.
                  if (this.codeIndex >= 258 + (t & 0x1f) + ((t >> 5) & 0x1f)) {
                     break;
                  }

                  // Peeks lengthTable[0] bits; the matched code may be shorter, so only its own
                  // length t is dropped afterwards.
                  t = this.lengthTable[0];
                  while (k < t) {
                     if (n != 0) {
                        r = ZOk;
                     } else {
                        this.bitBuffer = b;
                        this.bitCount = k;
                        z.avail_in = n;
                        z.total_in += p - z.next_in_index;
                        z.next_in_index = p;
                        this.writePosition = q;
                        return this.Flush(z, r);
                     }
                     n--;
                     b |= (z.next_in[p++] & 0xff) << k;
                     k += 8;
                  }

                  t = this.huftTree[(this.distanceTable[0] + (b & InflateMask[t])) * 3 + 1];
                  c = this.huftTree[(this.distanceTable[0] + (b & InflateMask[t])) * 3 + 2];

                  // Values below 16 are lengths. Code 16 repeats the previous length 3 to 6 times
                  // using 2 extra bits, 17 writes 3 to 10 zeros using 3 bits, and 18 writes 11 to
                  // 138 zeros using 7 bits.
                  if (c < 16) {
                     b = BitOps.URShift(b, t);
                     k -= t;
                     this.codeLengths[this.codeIndex++] = c;
                  } else {
                     i = c == 18 ? 7 : c - 14;
                     j = c == 18 ? 11 : 3;

                     // The code and its extra bits must both be buffered before either is
                     // consumed, so a call can stop and resume between them.
                     while (k < t + i) {
                        if (n != 0) {
                           r = ZOk;
                        } else {
                           this.bitBuffer = b;
                           this.bitCount = k;
                           z.avail_in = n;
                           z.total_in += p - z.next_in_index;
                           z.next_in_index = p;
                           this.writePosition = q;
                           return this.Flush(z, r);
                        }
                        n--;
                        b |= (z.next_in[p++] & 0xff) << k;
                        k += 8;
                     }

                     b = BitOps.URShift(b, t);
                     k -= t;

                     // Example: code 17 with extra bits 101 gives j = 3 + 5 = 8 zeros.
                     j += b & InflateMask[i];

                     b = BitOps.URShift(b, i);
                     k -= i;

                     i = this.codeIndex;
                     t = this.tableHeader;

                     // A run past the end of the table, or a 16 with no previous length, is
                     // rejected.
                     if (i + j > 258 + (t & 0x1f) + ((t >> 5) & 0x1f) || (c == 16 && i < 1)) {
                        this.codeLengths = null;
                        this.mode = ModeBad;
                        z.msg = StringResources.LookupString(1835753611);
                        r = ZDataError;

                        this.bitBuffer = b;
                        this.bitCount = k;
                        z.avail_in = n;
                        z.total_in += p - z.next_in_index;
                        z.next_in_index = p;
                        this.writePosition = q;
                        return this.Flush(z, r);
                     }

                     c = c == 16 ? this.codeLengths[i - 1] : 0;
                     // j is at least 3 here, so the do-while writes at least one entry.
                     do {
                        this.codeLengths[i++] = c;
                     } while (--j != 0);

                     this.codeIndex = i;
                  }
               }

               // bl and bd start as the requested root widths, 9 and 6; the builder writes back
               // the widths it used and the table starts in tl and td.
               this.distanceTable[0] = -1;
               Int32[] bl = new Int32[1];
               Int32[] bd = new Int32[1];
               Int32[] tl = new Int32[1];
               Int32[] td = new Int32[1];
               bl[0] = 9;
               bd[0] = 6;

               t = this.tableHeader;
               // 257 + first field literal/length codes and 1 + second field distance codes are
               // read from codeLengths into the shared huftTree.
               t = HuffmanBuilder.BuildDynamicTrees(257 + (t & 0x1f), 1 + ((t >> 5) & 0x1f), this.codeLengths, bl, bd, tl, td, this.huftTree, z);

               if (t != ZOk) {
                  if (t == ZDataError) {
                     this.codeLengths = null;
                     this.mode = ModeBad;
                  }
                  r = t;

                  this.bitBuffer = b;
                  this.bitCount = k;
                  z.avail_in = n;
                  z.total_in += p - z.next_in_index;
                  z.next_in_index = p;
                  this.writePosition = q;
                  return this.Flush(z, r);
               }

               // Dynamic codes index huftTree at the tl and td offsets; the lengths are no longer
               // needed.
               this.codes = new InflateCodes(bl[0], bd[0], this.huftTree, tl[0], this.huftTree, td[0], z);
               this.codeLengths = null;
               this.mode = ModeCodes;
               goto case ModeCodes;

            case ModeCodes:
               // The locals are stored before Process because InflateCodes reads and updates the
               // fields and the stream itself; they are reloaded after a block ends.
               this.bitBuffer = b;
               this.bitCount = k;
               z.avail_in = n;
               z.total_in += p - z.next_in_index;
               z.next_in_index = p;
               this.writePosition = q;

               // Any result other than ZStreamEnd means the block is not finished, because input
               // or output ran out or an error occurred; the mode stays ModeCodes so the next call
               // resumes.
               if ((r = this.codes.Process(this, z, r)) != ZStreamEnd) {
                  return this.Flush(z, r);
               }

               r = ZOk;
               this.codes.Free(z);

               p = z.next_in_index;
               n = z.avail_in;
               b = this.bitBuffer;
               k = this.bitCount;
               q = this.writePosition;
               m = q < this.readPosition ? this.readPosition - q - 1 : this.windowSize - q;

               // After a block that is not final, decoding returns to the header.
               if (this.lastBlock == 0) {
                  this.mode = ModeType;
                  break;
               }

               this.mode = ModeDry;
               goto case ModeDry;

            case ModeDry:
               // Every block has been decoded and only window bytes remain. If Flush cannot drain
               // them because output is full, the call returns and ModeDry is retried on the next
               // call.
               this.writePosition = q;
               r = this.Flush(z, r);
               q = this.writePosition;
               m = q < this.readPosition ? this.readPosition - q - 1 : this.windowSize - q;

               if (this.readPosition != this.writePosition) {
                  this.bitBuffer = b;
                  this.bitCount = k;
                  z.avail_in = n;
                  z.total_in += p - z.next_in_index;
                  z.next_in_index = p;
                  this.writePosition = q;
                  return this.Flush(z, r);
               }

               // From here each call reports ZStreamEnd until Reset.
               this.mode = ModeDone;
               goto case ModeDone;

            case ModeDone:
               r = ZStreamEnd;

               this.bitBuffer = b;
               this.bitCount = k;
               z.avail_in = n;
               z.total_in += p - z.next_in_index;
               z.next_in_index = p;
               this.writePosition = q;
               return this.Flush(z, r);

            // A bad stream stays bad; only Reset leaves this mode.
            case ModeBad:
               r = ZDataError;

               this.bitBuffer = b;
               this.bitCount = k;
               z.avail_in = n;
               z.total_in += p - z.next_in_index;
               z.next_in_index = p;
               this.writePosition = q;
               return this.Flush(z, r);

            default:
               // A mode value outside the constants is reported as ZStreamError.
               r = ZStreamError;

               this.bitBuffer = b;
               this.bitCount = k;
               z.avail_in = n;
               z.total_in += p - z.next_in_index;
               z.next_in_index = p;
               this.writePosition = q;
               return this.Flush(z, r);
         }
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sınıfın örneğini sıfırlayıp kaynaklarını bırakır.
   /// </summary>
   /// 
   /// <param name="z">
   ///    Akış nesnesi.
   /// </param>
   /// ----------------------------------------------------------------------------
   internal void Free(InflateStream z) {
      // Reset runs first so that codes or codeLengths are released according to the current mode;
      // with the window and tree gone, Inflate cannot run again on this object.
      this.Reset(z, null);
      this.window = null;
      this.huftTree = null;
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sözlüğü pencereye kopyalar.
   /// </summary>
   /// 
   /// <param name="d">
   ///    Sözlük verisi.
   /// </param>
   /// 
   /// <param name="start">
   ///    Başlangıç konumu.
   /// </param>
   /// 
   /// <param name="n">
   ///    Bayt sayısı.
   /// </param>
   /// ----------------------------------------------------------------------------
   internal void SetDictionary(Byte[] d, Int32 start, Int32 n) {
      // The dictionary fills the start of the window and counts as already flushed (read equals
      // write), so matches can refer back to it but it is never output; n must fit in the window.
      Array.Copy(d, start, this.window, 0, n);
      this.readPosition = this.writePosition = n;
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Saklı blok uzunluğu okunuyorsa 1, aksi takdirde 0 döndürür.
   /// </summary>
   /// ----------------------------------------------------------------------------
   internal Int32 Sync() {
      // Returns 1 only while the state is reading a stored block's length fields.
      if (this.mode != ModeLens) {
         return 0;
      }

      return 1;
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Penceredeki veriyi çıkış tamponuna aktarır.
   /// </summary>
   /// 
   /// <param name="z">
   ///    Akış nesnesi.
   /// </param>
   /// 
   /// <param name="r">
   ///    Dönüş değeri.
   /// </param>
   /// ----------------------------------------------------------------------------
   internal Int32 Flush(InflateStream z, Int32 r) {
      Int32 n;
      Int32 p = z.next_out_index;
      Int32 q = this.readPosition;

      // The first chunk runs from readPosition to writePosition, or to the window end if the
      // writer has wrapped behind the reader.
      n = (q <= this.writePosition ? this.writePosition : this.windowSize) - q;

      if (n > z.avail_out) n = z.avail_out;
      // Once any byte moves, a ZBufError passed in turns into ZOk, since progress was made.
      if (n != 0 && r == ZBufError) r = ZOk;

      z.avail_out -= n;
      z.total_out += n;

      // The checksum covers exactly the bytes copied, in output order.
      if (this.checkFunction != null)
         z.adler = this.checkValue = z._adler.adler32(this.checkValue, this.window, q, n);

      Array.Copy(this.window, q, z.next_out, p, n);

      p += n;
      q += n;

      // When the read position reaches the window end, it wraps and a second chunk from the start
      // up to writePosition is copied. Example: window 100, read 90, write 20, avail_out 50 copy
      // 10 then 20 bytes, leaving read at 20.
      if (q == this.windowSize) {
         q = 0;
         if (this.writePosition == this.windowSize) this.writePosition = 0;
         n = this.writePosition - q;
         if (n > z.avail_out) n = z.avail_out;
         if (n != 0 && r == ZBufError) r = ZOk;

         z.avail_out -= n;
         z.total_out += n;

         if (this.checkFunction != null)
            z.adler = this.checkValue = z._adler.adler32(this.checkValue, this.window, q, n);

         Array.Copy(this.window, q, z.next_out, p, n);

         p += n;
         q += n;
      }
      // The advanced cursors are stored so that the caller and the next Flush continue from them.
      z.next_out_index = p;
      this.readPosition = q;

      return r;
   }

   #endregion
}
