using System;

/// <summary>
///    Builds the decoding tables of deflate's Huffman codes (RFC 1951, 3.2.2) into an int array,
///    three ints per entry: the operation, the number of bits of the code and the value. A table
///    is looked up with its number of bits of input (the lowest bits first, as deflate packs
///    codes); a code longer than that leads to a second table, looked up with the bits after them.
/// </summary>
internal static class HuffmanBuilder {
   /// <summary>Value: the byte.</summary>
   internal const Int32 OpLiteral = 0;
   /// <summary>Value: the base of a length or distance; the low 4 bits give its extra bits.</summary>
   internal const Int32 OpBase = 16;
   /// <summary>The end of the block.</summary>
   internal const Int32 OpEnd = 32;
   /// <summary>Value: the start of the second table; the low 4 bits give its number of bits.</summary>
   internal const Int32 OpLink = 64;
   /// <summary>A code of no symbol, or a symbol deflate does not use.</summary>
   internal const Int32 OpInvalid = 128;

   private const Int32 ZOk = 0;
   private const Int32 ZDataError = -3;
   private const Int32 ZBufError = -5;

   private const Int32 KindBitLength = 0;
   private const Int32 KindLiteral = 1;
   private const Int32 KindDistance = 2;

   private static readonly Int32[] LengthBase = { 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258 };
   private static readonly Int32[] LengthExtra = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0 };
   private static readonly Int32[] DistanceBase = { 1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577 };
   private static readonly Int32[] DistanceExtra = { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13 };

   private static readonly Int32[] FixedLiteral = new Int32[3 * 512];
   private static readonly Int32[] FixedDistance = new Int32[3 * 32];

   static HuffmanBuilder() {
      // The fixed codes (RFC 1951, 3.2.6): 8, 9, 7 and 8 bits for the literal/length ranges, 5
      // bits for all 32 distance codes.
      Int32[] c = new Int32[288];
      for (Int32 i = 0; i < c.Length; i++) {
         c[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
      }
      Build(c, 0, 288, KindLiteral, new Int32[] { 9 }, FixedLiteral, new Int32[1], new Int32[1]);

      c = new Int32[32];
      for (Int32 i = 0; i < c.Length; i++) {
         c[i] = 5;
      }
      Build(c, 0, 32, KindDistance, new Int32[] { 5 }, FixedDistance, new Int32[1], new Int32[1]);
   }

   /// <summary>
   ///    Gives the tables of the fixed codes: their bits in bl[0] and bd[0], the tables (each
   ///    starting at 0) in tl[0] and td[0].
   /// </summary>
   internal static Int32 BuildFixedTrees(Int32[] bl, Int32[] bd, Int32[][] tl, Int32[][] td, InflateStream z) {
      bl[0] = 9;
      bd[0] = 5;
      tl[0] = FixedLiteral;
      td[0] = FixedDistance;
      return ZOk;
   }

   /// <summary>
   ///    Builds the table of the code lengths code from the 19 lengths in c into hp: bb[0] gives
   ///    the bits wanted and receives the table's, tb[0] receives its start. The code must be
   ///    complete.
   /// </summary>
   internal static Int32 BuildBitLengthTrees(Int32[] c, Int32[] bb, Int32[] tb, Int32[] hp, InflateStream z) {
      Int32 r = Build(c, 0, 19, KindBitLength, bb, hp, new Int32[1], tb);
      if (r == ZDataError) {
         z.msg = "oversubscribed dynamic bit lengths tree";
      } else if (r == ZBufError) {
         z.msg = "incomplete dynamic bit lengths tree";
         r = ZDataError;
      }
      return r;
   }

   /// <summary>
   ///    Builds the literal/length table from the nl lengths at the start of c and the distance
   ///    table from the nd lengths after them, one after the other into hp: bl[0] and bd[0] give
   ///    the bits wanted and receive the tables', tl[0] and td[0] receive their starts.
   /// </summary>
   internal static Int32 BuildDynamicTrees(Int32 nl, Int32 nd, Int32[] c, Int32[] bl, Int32[] bd, Int32[] tl, Int32[] td, Int32[] hp, InflateStream z) {
      Int32[] used = new Int32[1];
      Int32 r = Build(c, 0, nl, KindLiteral, bl, hp, used, tl);
      if (r != ZOk) {
         z.msg = r == ZDataError ? "oversubscribed literal/length tree" : "incomplete literal/length tree";
         return ZDataError;
      }

      r = Build(c, nl, nd, KindDistance, bd, hp, used, td);
      if (r != ZOk) {
         z.msg = r == ZDataError ? "oversubscribed distance tree" : "incomplete distance tree";
         return ZDataError;
      }
      return ZOk;
   }

   /// <summary>
   ///    Builds the table of the count code lengths of c from first into hp at used[0], and moves
   ///    used[0] past it. Returns ZDataError for an over-subscribed code or one that does not fit,
   ///    ZBufError for an incomplete one (allowed only as a single one-bit code, or no code, and
   ///    not for the code lengths code).
   /// </summary>
   private static Int32 Build(Int32[] c, Int32 first, Int32 count, Int32 kind, Int32[] bits, Int32[] hp, Int32[] used, Int32[] start) {
      Int32[] lengthCount = new Int32[16];
      for (Int32 i = 0; i < count; i++) {
         lengthCount[c[first + i]]++;
      }

      Int32 max = 15;
      while (max > 0 && lengthCount[max] == 0) {
         max--;
      }

      // left counts the codes still free at each length; below zero more codes were given than
      // the lengths can hold.
      Int32 left = 1;
      for (Int32 len = 1; len <= 15; len++) {
         left = (left << 1) - lengthCount[len];
         if (left < 0) {
            return ZDataError;
         }
      }

      // The first code of each length (RFC 1951, 3.2.2), reversed since the stream gives the
      // first bit of a code first.
      Int32 root = Math.Min(bits[0], Math.Max(max, 1));
      Int32 rootMask = (1 << root) - 1;
      Int32[] next = new Int32[16];
      Int32 code = 0;
      lengthCount[0] = 0;
      for (Int32 len = 1; len <= 15; len++) {
         code = (code + lengthCount[len - 1]) << 1;
         next[len] = code;
      }

      Int32[] reversed = new Int32[count];
      Int32[] subBits = new Int32[1 << root];
      for (Int32 i = 0; i < count; i++) {
         Int32 len = c[first + i];
         if (len == 0) {
            continue;
         }
         Int32 value = next[len]++;
         for (Int32 j = 0; j < len; j++) {
            reversed[i] = (reversed[i] << 1) | ((value >> j) & 1);
         }
         if (len > root) {
            subBits[reversed[i] & rootMask] = Math.Max(subBits[reversed[i] & rootMask], len - root);
         }
      }

      // The first table, then a second one for each first part of the longer codes.
      Int32 tableStart = used[0];
      Int32 end = tableStart + (1 << root);
      Int32[] subStart = new Int32[1 << root];
      for (Int32 prefix = 0; prefix < subBits.Length; prefix++) {
         if (subBits[prefix] > 0) {
            subStart[prefix] = end;
            end += 1 << subBits[prefix];
         }
      }
      if (end * 3 > hp.Length) {
         return ZDataError;
      }

      for (Int32 j = 0; j < 1 << root; j++) {
         Set(hp, tableStart + j, subBits[j] > 0 ? OpLink | subBits[j] : OpInvalid, root, subStart[j]);
         for (Int32 k = 0; k < (subBits[j] > 0 ? 1 << subBits[j] : 0); k++) {
            Set(hp, subStart[j] + k, OpInvalid, subBits[j], 0);
         }
      }

      for (Int32 i = 0; i < count; i++) {
         Int32 len = c[first + i];
         if (len == 0) {
            continue;
         }
         Int32 op;
         Int32 value;
         GetSymbol(kind, i, out op, out value);
         if (len <= root) {
            for (Int32 j = reversed[i]; j < 1 << root; j += 1 << len) {
               Set(hp, tableStart + j, op, len, value);
            }
         } else {
            Int32 prefix = reversed[i] & rootMask;
            for (Int32 j = reversed[i] >> root; j < 1 << subBits[prefix]; j += 1 << (len - root)) {
               Set(hp, subStart[prefix] + j, op, len - root, value);
            }
         }
      }

      used[0] = end;
      start[0] = tableStart;
      bits[0] = root;
      return left > 0 && (kind == KindBitLength || max > 1) ? ZBufError : ZOk;
   }

   /// <summary>
   ///    The operation and value of a symbol of the given code.
   /// </summary>
   private static void GetSymbol(Int32 kind, Int32 symbol, out Int32 op, out Int32 value) {
      op = OpInvalid;
      value = 0;
      if (kind == KindBitLength || (kind == KindLiteral && symbol < 256)) {
         op = OpLiteral;
         value = symbol;
      } else if (kind == KindLiteral && symbol == 256) {
         op = OpEnd;
      } else if (kind == KindLiteral && symbol < 286) {
         op = OpBase | LengthExtra[symbol - 257];
         value = LengthBase[symbol - 257];
      } else if (kind == KindDistance && symbol < 30) {
         op = OpBase | DistanceExtra[symbol];
         value = DistanceBase[symbol];
      }
   }

   private static void Set(Int32[] hp, Int32 entry, Int32 op, Int32 bits, Int32 value) {
      hp[entry * 3] = op;
      hp[entry * 3 + 1] = bits;
      hp[entry * 3 + 2] = value;
   }
}
