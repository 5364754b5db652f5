/*
 * Plain value types and enums shared across the Flash engine: version-dependent settings, the
 * movie header, asset entries, frame control lists, gradient records, style pairs, and codes for
 * placement actions, button and clip events, fill, filter and data types, alignment, auto-size and
 * keys. Every struct here is a bag of public fields with no behaviour, marked LayoutKind.Auto, so
 * the runtime may reorder fields and none of them suits interop or a fixed binary layout.
 */
namespace WebAlvetor.FlashEngine
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Encapsulates version-dependant information used by the Version attribute
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct VersionDependency
  {
    #region Public Fields
    public bool SupportsException;
    /// <summary>
    /// Holds a StringComparer, so whether identifiers differing only in case are treated as equal
    /// depends on which comparer is stored here.
    /// </summary>
    public StringComparer IdentifierComparer;
    public string UndefinedString;
    public double UndefinedDouble;
    #endregion // Public Fields
  }

  /// <summary>
  /// The gradient spread mode
  /// </summary>
  internal enum SwfGradientSpreadMethod : byte
  {
    /// <summary>
    /// Implicit values 0, 1 and 2; any cast from a raw byte depends on this order.
    /// </summary>
    Pad,
    Reflect,
    Repeat
  }

  /// <summary>
  /// The gradient color interpolation mode
  /// </summary>
  internal enum SwfColorInterpolationMode : byte
  {
    SRgbLinearInterpolation,
    ScRgbLinearInterpolation
  }

  /// <summary>
  /// The placement action to execute
  /// </summary>
  internal enum SwfPlaceObjectAction : byte
  {
    /// <summary>
    /// Values run 0 to 3 in this order, so reordering changes what a numeric cast yields.
    /// </summary>
    Remove,
    Move,
    Place,
    Replace
  }

  /// <summary>
  /// The button event type
  /// </summary>
  internal enum SwfButtonEventType : byte
  {
    IdleToOverUp,
    OverUpToIdle,
    OverUpToOverDown,
    OverDownToOverUp,
    OverDownToOutDown,
    OutDownToOverDown,
    OutDownToIdle,
    IdleToOverDown,
    OverDownToIdle,
    KeyPress,

    /// <summary>
    /// Not an event: it equals 10, the count of members above it, so new events must go above it.
    /// </summary>
    EventTypeCount
  }

  /// <summary>
  /// The type of fill style
  /// </summary>
  internal enum SwfFillStyleType : byte
  {
    /// <summary>
    /// Values are explicit and non-contiguous; casting a byte outside them yields an unnamed value
    /// rather than failing.
    /// </summary>
    Solid = 0x00,
    LinearGradient = 0x10,
    RadialGradient = 0x12,
    FocalGradient = 0x13,

    AntiAliasedBitmapTile = 0x40,
    AntiAliasedBitmap = 0x41,
    AliasedBitmapTile = 0x42,
    AliasedBitmap = 0x43,

    /// <summary>
    /// 0xFF, the largest byte, lies outside every other value here.
    /// </summary>
    Default = 0xFF
  }

  /// <summary>
  /// The color transformation type
  /// </summary>
  internal enum SwfColorTransformType
  {
    Rgb,
    Rgba,
    Matrix,
    RgbD,
    RgbaD,
    MatrixD
  }

  [StructLayout(LayoutKind.Auto)]
  internal struct SwfHeader
  {
    #region Public Fields
    /// <summary>
    /// FrameBounds is an integer Rectangle and FrameCount a ushort, capping the count at 65535.
    /// </summary>
    public bool Compressed;
    public byte Version;
    public uint MovieLength;
    public System.Drawing.Rectangle FrameBounds;
    public UFixed16 FrameRate;
    public ushort FrameCount;
    #endregion // Public Fields
  }

  /// <summary>
  /// A character and name in the import or export asset list
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct SwfAsset
  {
    #region Public Fields
    public ushort CharacterId;
    public string Name;
    #endregion // Public Fields
  }

  [StructLayout(LayoutKind.Auto)]
  internal struct SwfFrameControlList
  {
    #region Public Fields
    /// <summary>
    /// Copying this struct copies only the three references, so copies share one list, array and
    /// dictionary.
    /// </summary>
    public List<SwfControlTag> ControlList;
    public int[] FrameControlEndIndexList;
    public Dictionary<string, int> FrameLabelIndexDictionary;
    #endregion // Public Fields
  }

  /// <summary>
  /// The button state
  /// </summary>
  internal enum SwfButtonState : byte
  {
    Up,
    Over,
    Down,
    HitTest,

    /// <summary>
    /// StateCount is 4, the number of real states; None reuses that value, so None and StateCount
    /// compare equal.
    /// </summary>
    StateCount,
    None = StateCount
  }

  /// <summary>
  /// Indicates the web request method
  /// </summary>
  internal enum SwfRequestMethod : byte
  {
    None,
    Get,
    Post
  }

  [StructLayout(LayoutKind.Auto)]
  internal struct SwfGradientRecord
  {
    #region Public Fields
    public double Ratio;
    public System.Drawing.Color Color;
    #endregion // Public Fields
  }

  [StructLayout(LayoutKind.Auto)]
  internal struct SwfStyle<FillStyleT, LineStyleT>
    where FillStyleT : class
    where LineStyleT : class
  {
    #region Public Fields
    /// <summary>
    /// The default value of this struct has all three style references null.
    /// </summary>
    public FillStyleT FillStyle0;
    public FillStyleT FillStyle1;
    public LineStyleT LineStyle;
    #endregion // Public Fields
  }

  internal enum SwfStringAlignment : byte
  {
    Left,
    Right,
    Center,
    Justify
  }

  internal enum SwfBitmapFilterType : byte
  {
    Inner,
    Outer,
    Full
  }

  internal enum SwfDataType : byte
  {
    String,
    Single,
    Null,
    Undefined,
    Register,
    Boolean,
    Double,
    Int32,
    ConstantIndex8,
    ConstantIndex16,
    /// <summary>
    /// String through ConstantIndex16 take implicit values 0 to 9; Unknown jumps to 0x80 and Object
    /// follows as 0x81.
    /// </summary>
    Unknown = 0x80,
    Object
  }

  internal enum SwfAutoSize
  {
    None = 0,
    Left = 1,
    Right = 2,
    Center = 3
  }

  internal enum SwfEventType : byte
  {
    Load,
    EnterFrame,
    Unload,
    MouseMove,
    MouseDown,
    MouseUp,
    KeyDown,
    KeyUp,
    Data,
    Initialize,
    Press,
    Release,
    ReleaseOutside,
    RollOver,
    RollOut,
    DragOver,
    DragOut,
    KeyPress,
    Construct,
    /// <summary>
    /// Not an event: it equals 19, the count of members above it.
    /// </summary>
    EventTypeCount
  }

  internal enum SwfKeyCode : byte
  {
    /// <summary>
    /// Explicit codes with gaps at 7, 9 to 12 and 20 to 31; AsciiMin 32 and AsciiMax 126 bound a
    /// range, so a code such as 65 has no name yet still fits the byte.
    /// </summary>
    None = 0,
    LeftArrow = 1,
    RightArrow = 2,
    Home = 3,
    End = 4,
    Insert = 5,
    Delete = 6,
    Backspace = 8,
    Enter = 13,
    UpArrow = 14,
    DownArrow = 15,
    PageUp = 16,
    PageDown = 17,
    Tab = 18,
    Escape = 19,
    AsciiMin = 32,
    AsciiMax = 126,
  }
}
