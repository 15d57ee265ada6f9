using System;

/// <summary>
///    Bit operations of the inflater.
/// </summary>
internal static class BitOps {
   /// <summary>
   ///    Shifts the bits of a number right, filling with zeros (an unsigned shift).
   /// </summary>
   internal static Int32 URShift(Int32 number, Int32 bits) {
      return (Int32)((UInt32)number >> bits);
   }
}
