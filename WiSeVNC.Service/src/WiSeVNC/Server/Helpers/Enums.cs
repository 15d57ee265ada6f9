/*
 * Enumerations the VNC server passes through data contracts: frame encodings, pixel depths, input
 * and screen routing, notification outcomes, security types and sharing rules. Each enum has
 * [DataContract] and each member has [EnumMember], so every value can be serialized by name.
 */
using System.Runtime.Serialization;

namespace WiSeVNC.Server.Helpers
{
   [DataContract]
   public enum EncodingType
   {
      [EnumMember]
      Raw = 0x0,
      [EnumMember]
      CopyRect = 0x1,
      [EnumMember]
      RRE = 0x2,
      [EnumMember]
      CoRRE = 0x4,
      [EnumMember]
      Hextile = 0x5,
      [EnumMember]
      ZRLE = 0x10,
      /// <summary>
      /// From here on the members are bitwise complements and so negative; for example, ~0x0DE is
      /// -223. This keeps them apart from the non-negative encodings above.
      /// </summary>
      [EnumMember]
      DesktopSize = ~0x0DE,
      [EnumMember]
      RichCursor = ~0x0EE,
      [EnumMember]
      UpdatePixelFormat = ~0x1F3,
      [EnumMember]
      UpdateEncodings = ~0x1F4,
      [EnumMember]
      UpdateOptions = ~0x1F5,
      [EnumMember]
      Keystroke = ~0x1F6
   }

   [DataContract]
   public enum PixelFormatType
   {
      [EnumMember]
      Unknown = 0,
      /// <summary>
      /// Each value equals the bits per pixel, so casting to int gives the depth.
      /// </summary>
      [EnumMember]
      PF_8BPP = 8,
      [EnumMember]
      PF_16BPP = 16,
      [EnumMember]
      PF_32BPP = 32
   }

   [DataContract]
   public enum InputRule
   { 
      [EnumMember]
      Unknown = 0,
      [EnumMember]
      Both = 1,
      [EnumMember]
      Local = 2,
      [EnumMember]
      Remote = 3
   }

   [DataContract]
   public enum ScreenRule
   {
      [EnumMember]
      Unknown = 0,
      [EnumMember]
      Primary = 1,
      [EnumMember]
      Secondary = 2,
      [EnumMember]
      Full = 3
   }

   [DataContract]
   public enum NotifyState
   {
      /// <summary>
      /// Initialized is zero, so it is the default value of a NotifyState field that was never set.
      /// </summary>
      [EnumMember]
      Initialized = 0,
      [EnumMember]
      Successful = 1,
      [EnumMember]
      ExceptionOccured = 2,
      [EnumMember]
      TimeoutOccured = 3,
      [EnumMember]
      Failed = 4,
      [EnumMember]
      Disabled = 5
   }

   [DataContract]
   public enum SecurityType : uint
   {
      [EnumMember]
      None = 0x1,
      [EnumMember]
      Basic = 0x2,
      [EnumMember]
      Windows = 0x71
   }

   [DataContract]
   public enum SharingRule
   {
      /// <summary>
      /// DisconnectExisting is zero, so it is what an unset SharingRule holds.
      /// </summary>
      [EnumMember]
      DisconnectExisting = 0,
      [EnumMember]
      KeepExisting = 1,
      [EnumMember]
      RefuseNew = 2
   }

}
