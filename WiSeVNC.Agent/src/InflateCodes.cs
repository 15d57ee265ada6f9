using System;

/// <summary>
///    Decodes the literal/length and distance codes of one deflate block (RFC 1951, 3.2.5) into
///    the window of its InflateBlocks. Like InflateBlocks it stops where the input or the window
///    runs out, and goes on from there at the next call.
/// </summary>
internal sealed class InflateCodes {
   private const Int32 ModeLength        = 0;
   private const Int32 ModeLengthExtra   = 1;
   private const Int32 ModeDistance      = 2;
   private const Int32 ModeDistanceExtra = 3;
   private const Int32 ModeCopy          = 4;
   private const Int32 ModeLiteral       = 5;
   private const Int32 ModeEnd           = 6;
   private const Int32 ModeBad           = 7;

   private const Int32 ZOk            = 0;
   private const Int32 ZStreamEnd     = 1;
   private const Int32 ZDataError     = -3;

   private readonly Int32 lengthBits;
   private readonly Int32 distanceBits;
   private readonly Int32[] lengthTree;
   private readonly Int32[] distanceTree;
   private readonly Int32 lengthIndex;
   private readonly Int32 distanceIndex;

   private Int32 mode;

   /// <summary>
   ///    The table being looked up: its array, its first entry and its bits.
   /// </summary>
   private Int32[] tree;
   private Int32 treeIndex;
   private Int32 need;

   /// <summary>
   ///    Extra bits of the length or distance being read.
   /// </summary>
   private Int32 extra;

   /// <summary>
   ///    The bytes still to copy, or the literal.
   /// </summary>
   private Int32 length;

   private Int32 distance;

   internal InflateCodes(Int32 bl, Int32 bd, Int32[] tl, Int32[] td, InflateStream z)
      : this(bl, bd, tl, 0, td, 0, z) {
   }

   internal InflateCodes(Int32 bl, Int32 bd, Int32[] tl, Int32 tlIndex, Int32[] td, Int32 tdIndex, InflateStream z) {
      this.lengthBits = bl;
      this.distanceBits = bd;
      this.lengthTree = tl;
      this.lengthIndex = tlIndex;
      this.distanceTree = td;
      this.distanceIndex = tdIndex;
      this.StartLength();
   }

   /// <summary>
   ///    The tables belong to the InflateBlocks (or are the shared fixed ones): nothing to
   ///    release.
   /// </summary>
   internal void Free(InflateStream z) {
   }

   /// <summary>
   ///    Decodes until the end of the block (ZStreamEnd), an error, or the end of the input or of
   ///    the room in the window and output.
   /// </summary>
   internal Int32 Process(InflateBlocks s, InflateStream z, Int32 r) {
      Int32 b = s.bitBuffer;
      Int32 k = s.bitCount;
      Int32 p = z.next_in_index;
      Int32 n = z.avail_in;
      Int32 q = s.writePosition;
      Int32 m = Room(s, q);
      Int32 e;

      while (true) {
         switch (this.mode) {
            case ModeLength:
            case ModeDistance:
               // The entry found with the bits at hand is the code's once its code is no longer
               // than them (the bits above them are zero until read).
               while (true) {
                  e = (this.treeIndex + (b & ((1 << this.need) - 1))) * 3;
                  if (this.tree[e + 1] <= k) {
                     break;
                  }
                  if (n == 0) {
                     return Leave(s, z, b, k, n, p, q, r);
                  }
                  r = ZOk;
                  n--;
                  b |= (z.next_in[p++] & 0xff) << k;
                  k += 8;
               }

               Int32 op = this.tree[e];
               if (op == HuffmanBuilder.OpInvalid) {
                  z.msg = this.mode == ModeLength ? "invalid literal/length code" : "invalid distance code";
                  this.mode = ModeBad;
                  r = ZDataError;
                  return Leave(s, z, b, k, n, p, q, r);
               }

               b = BitOps.URShift(b, this.tree[e + 1]);
               k -= this.tree[e + 1];
               if ((op & HuffmanBuilder.OpLink) != 0) {
                  this.treeIndex = this.tree[e + 2];
                  this.need = op & 15;
               } else if (this.mode == ModeDistance) {
                  this.extra = op & 15;
                  this.distance = this.tree[e + 2];
                  this.mode = ModeDistanceExtra;
               } else if (op == HuffmanBuilder.OpLiteral) {
                  this.length = this.tree[e + 2];
                  this.mode = ModeLiteral;
               } else if (op == HuffmanBuilder.OpEnd) {
                  this.mode = ModeEnd;
               } else {
                  this.extra = op & 15;
                  this.length = this.tree[e + 2];
                  this.mode = ModeLengthExtra;
               }
               break;

            case ModeLengthExtra:
            case ModeDistanceExtra:
               while (k < this.extra) {
                  if (n == 0) {
                     return Leave(s, z, b, k, n, p, q, r);
                  }
                  r = ZOk;
                  n--;
                  b |= (z.next_in[p++] & 0xff) << k;
                  k += 8;
               }

               Int32 add = b & ((1 << this.extra) - 1);
               b = BitOps.URShift(b, this.extra);
               k -= this.extra;
               if (this.mode == ModeLengthExtra) {
                  this.length += add;
                  this.tree = this.distanceTree;
                  this.treeIndex = this.distanceIndex;
                  this.need = this.distanceBits;
                  this.mode = ModeDistance;
               } else {
                  this.distance += add;
                  this.mode = ModeCopy;
               }
               break;

            case ModeCopy:
               // The source lies distance bytes back in the window, which wraps around.
               Int32 f = q - this.distance;
               while (f < 0) {
                  f += s.windowSize;
               }
               while (this.length != 0) {
                  if (m == 0 && !MakeRoom(s, z, ref q, ref m, ref r)) {
                     return Leave(s, z, b, k, n, p, q, r);
                  }
                  r = ZOk;
                  s.window[q++] = s.window[f++];
                  m--;
                  if (f == s.windowSize) {
                     f = 0;
                  }
                  this.length--;
               }
               this.StartLength();
               break;

            case ModeLiteral:
               if (m == 0 && !MakeRoom(s, z, ref q, ref m, ref r)) {
                  return Leave(s, z, b, k, n, p, q, r);
               }
               r = ZOk;
               s.window[q++] = (Byte)this.length;
               m--;
               this.StartLength();
               break;

            case ModeEnd:
               return Leave(s, z, b, k, n, p, q, ZStreamEnd);

            default:
               return Leave(s, z, b, k, n, p, q, ZDataError);
         }
      }
   }

   private void StartLength() {
      this.tree = this.lengthTree;
      this.treeIndex = this.lengthIndex;
      this.need = this.lengthBits;
      this.mode = ModeLength;
   }

   /// <summary>
   ///    Bytes that can be written at q in one run; one stays free behind the read position.
   /// </summary>
   private static Int32 Room(InflateBlocks s, Int32 q) {
      return q < s.readPosition ? s.readPosition - q - 1 : s.windowSize - q;
   }

   /// <summary>
   ///    Finds room in the window: wraps the write position to the start, or hands what is
   ///    written to the output. False when the output is full as well.
   /// </summary>
   private static Boolean MakeRoom(InflateBlocks s, InflateStream z, ref Int32 q, ref Int32 m, ref Int32 r) {
      if (q == s.windowSize && s.readPosition != 0) {
         q = 0;
         m = Room(s, q);
      }
      if (m == 0) {
         s.writePosition = q;
         r = s.Flush(z, r);
         q = s.writePosition;
         m = Room(s, q);
         if (q == s.windowSize && s.readPosition != 0) {
            q = 0;
            m = Room(s, q);
         }
      }
      return m != 0;
   }

   /// <summary>
   ///    Stores the state kept in locals and flushes, as InflateBlocks does on each return.
   /// </summary>
   private static Int32 Leave(InflateBlocks s, InflateStream z, Int32 b, Int32 k, Int32 n, Int32 p, Int32 q, Int32 r) {
      s.bitBuffer = b;
      s.bitCount = k;
      z.avail_in = n;
      z.total_in += p - z.next_in_index;
      z.next_in_index = p;
      s.writePosition = q;
      return s.Flush(z, r);
   }
}
