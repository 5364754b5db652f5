using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

#nullable disable

/// <summary>Simple color object that largely wraps an array of double components in the current color space.</summary>
[Category("Component")]
internal sealed partial class PdfColor : IDisposable, IEquatable<PdfColor>, IComparable<PdfColor>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal ColorHandle NativeColor;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ColorChangedHandler changeHandler;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private object changeState;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ComponentView componentView;

  internal PdfColor(ColorHandle ahandle)
  {
    NativeColor = ahandle;
    componentView = new ComponentView(this);
  }

  /// <summary>Create a new color.</summary>
  [Category("Settings")]
  [Description("XColor constructor.")]
  public PdfColor()
  {
    NativeColor = ColorHandle.CreateNew();
    if (NativeColor.IsNull())
      throw IGException.Create(ManifestStrings.ResolveString(-42386478));
    componentView = new ComponentView(this);
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static Random random = new Random();

  private enum OperatorKind
  {
    Unknown,
    Gray,
    Rgb,
    Cmyk,
    Pattern,
    /// <summary>
    /// Named patterns carry a trailing name operand after the numeric components, so they are kept
    /// apart from plain pattern operators.
    /// </summary>
    NamedPattern,
  }

  /// <summary>Get the color set by the last color operator in the list. Return null if no color operator is present.</summary>
  internal static PdfColor FromAtomSequence(ArrayAtom operatorlist)
  {
    int operatorindex = FindOperatorIndex(operatorlist);
    if (operatorindex < 0)
      return null;
    OperatorAtom colorOperator = (object) operatorlist[operatorindex] as OperatorAtom;
    if (colorOperator == null)
      throw IGException.Create(ManifestStrings.ResolveString(-42387401));
    // Operands are gathered from the atoms before the operator. A null result means they could not
    // be gathered, and that is treated as malformed content rather than "no color".
    Atom[] allAtoms = OperatorAtom.FindOperands(operatorlist, operatorindex);
    if (allAtoms == null)
      throw IGException.Create(ManifestStrings.ResolveString(-42387359));
    return PdfColor.FromOperands(allAtoms, colorOperator.Text);
  }

  private static OperatorKind GetOperatorKind(string anoperator)
  {
    if (anoperator == null)
      return OperatorKind.Unknown;
    // Dispatch on length first, then on the first character, so most operators are rejected
    // cheaply. Upper- and lower-case forms select stroking and non-stroking variants of the same
    // kind.
    switch (anoperator.Length)
    {
      case 1:
        switch (anoperator[0])
        {
          case 'G':
          case 'g':
            return OperatorKind.Gray;
          case 'K':
          case 'k':
            return OperatorKind.Cmyk;
        }
        break;
      case 2:
        switch (anoperator[0])
        {
          case 'r':
            if (anoperator == ManifestStrings.ResolveString(-42046298))
              return OperatorKind.Rgb;
            break;
          case 'R':
            if (anoperator == ManifestStrings.ResolveString(-42046273))
              return OperatorKind.Rgb;
            break;
          case 's':
            if (anoperator == ManifestStrings.ResolveString(-42060282))
              return OperatorKind.Pattern;
            break;
          case 'S':
            if (anoperator == ManifestStrings.ResolveString(-42060123))
              return OperatorKind.Pattern;
            break;
        }
        break;
      case 3:
        switch (anoperator[0])
        {
          case 's':
            if (anoperator == ManifestStrings.ResolveString(-42046323))
              return OperatorKind.NamedPattern;
            break;
          case 'S':
            if (anoperator == ManifestStrings.ResolveString(-42046309))
              return OperatorKind.NamedPattern;
            break;
        }
        break;
    }
    return OperatorKind.Unknown;
  }

  /// <summary>Construct a color from an array of atoms. Throws an exception if the data is invalid.</summary>
  [Category("Settings")]
  public static PdfColor FromOperands(Atom[] atoms, string anoperator)
  {
    // The length is the operand count, and it can drop by one below when a trailing pattern name
    // is taken off. The loop at the end then reads only the numeric operands.
    int length = atoms.Length;
    // The color is created before validation, so every throw after this point disposes it first to
    // release the native handle. The count checks for gray, RGB and CMYK throw without disposing.
    PdfColor color = new PdfColor();
    OperatorKind kind = GetOperatorKind(anoperator);
    switch (kind)
    {
      case OperatorKind.Gray:
        if (length != 1)
          throw IGException.Create(ManifestStrings.ResolveString(-42387376));
        color.ColorSpace = PdfColor.Space.Gray;
        break;
      case OperatorKind.Rgb:
        if (length != 3)
          throw IGException.Create(ManifestStrings.ResolveString(-42387301));
        color.ColorSpace = PdfColor.Space.Rgb;
        break;
      case OperatorKind.Cmyk:
        if (length != 4)
          throw IGException.Create(ManifestStrings.ResolveString(-42387264));
        color.ColorSpace = PdfColor.Space.Cmyk;
        break;
      case OperatorKind.Pattern:
      case OperatorKind.NamedPattern:
        // The trailing name is taken only for the named-pattern kind. For example, three numbers
        // and a name give PatternName plus three components, and length becomes 3.
        if (kind == OperatorKind.NamedPattern && atoms.Length != 0 && atoms[atoms.Length - 1] is NameAtom nameAtom)
        {
          color.PatternName = nameAtom.Text;
          --length;
        }
        color.ColorSpace = PdfColor.Space.Pattern;
        // Pattern colors have no fixed arity, so the component view is resized to the operand
        // count before the components are filled in.
        color.componentView.Resize(length);
        break;
      default:
        color.Dispose();
        throw IGException.Create(ManifestStrings.ResolveString(-42387186));
    }
    // Every remaining operand must be numeric. A name or other atom in the middle fails the whole
    // parse.
    for (int index = 0; index < length; ++index)
    {
      if (!(atoms[index] is NumberAtom numberAtom))
      {
        color.Dispose();
        throw IGException.Create(ManifestStrings.ResolveString(-42387091));
      }
      color.Components[index] = numberAtom.RealValue;
    }
    return color;
  }

  /// <summary>Construct a color from an array of atoms.</summary>
  [Category("Settings")]
  public static PdfColor FromAtoms(ArrayAtom atoms)
  {
    // Only 1, 3 or 4 components are accepted. An empty array throws here.
    int count = atoms.Count;
    if (count != 1 && count != 3 && count != 4)
      throw IGException.Create(ManifestStrings.ResolveString(-42387118));
    PdfColor color = new PdfColor();
    // The count is cast straight to the color space: 1, 3 and 4 are the gray, RGB and CMYK values
    // passed to SetColorSpace elsewhere in this class.
    color.ColorSpace = (PdfColor.Space) count;
    for (int index = 0; index < count; ++index)
    {
      if (!((object) atoms[index] is NumberAtom numberAtom))
      {
        color.Dispose();
        throw IGException.Create(ManifestStrings.ResolveString(-42387091));
      }
      color.Components[index] = numberAtom.RealValue;
    }
    return color;
  }

  /// <summary>Create a gray color. If <paramref name="intensity" /> was 255 the color would be white.</summary>
  [Category("Settings")]
  public static PdfColor FromGray(int intensity)
  {
    PdfColor color = new PdfColor();
    color.SetGray(intensity);
    return color;
  }

  /// <summary>Create a gray color. <paramref name="intensity" /> is specified between 0 and 255.</summary>
  [Category("Settings")]
  public static PdfColor FromGray(double intensity)
  {
    PdfColor color = new PdfColor();
    color.SetGray(intensity);
    return color;
  }

  /// <summary>Create an RGB color. Each parameter may be between 0 and 255. If each parameter is 255 the color would be white.</summary>
  [Category("Settings")]
  public static PdfColor FromRgb(int red, int green, int blue)
  {
    PdfColor color = new PdfColor();
    color.SetRgb(red, green, blue);
    return color;
  }

  /// <summary>Create an RGB color. Each parameter should be between 0 and 255. If each parameter is 255 the color would be white.</summary>
  [Category("Settings")]
  public static PdfColor FromRgb(double red, double green, double blue)
  {
    PdfColor color = new PdfColor();
    color.SetRgb(red, green, blue);
    return color;
  }

  /// <summary>Create a CMYK color.</summary>
  [Category("Settings")]
  public static PdfColor FromCmyk(int cyan, int magenta, int yellow, int black)
  {
    PdfColor color = new PdfColor();
    color.SetCmyk(cyan, magenta, yellow, black);
    return color;
  }

  /// <summary>Create a CMYK color.</summary>
  [Category("Settings")]
  public static PdfColor FromCmyk(double cyan, double magenta, double yellow, double black)
  {
    PdfColor color = new PdfColor();
    color.SetCmyk(cyan, magenta, yellow, black);
    return color;
  }

  /// <summary>Create a Pattern color. In most cases you will need to set the pattern name to be used.</summary>
  [Category("Settings")]
  public static PdfColor FromNativeValues(double p)
  {
    PdfColor color = new PdfColor();
    color.SetNativeComponents(p);
    return color;
  }

  /// <summary>Create a Pattern color. In most cases you will need to set the pattern name to be used.</summary>
  [Category("Settings")]
  public static PdfColor FromNativeValues(double p1, double p2)
  {
    PdfColor color = new PdfColor();
    color.SetNativeComponents(p1, p2);
    return color;
  }

  /// <summary>Create a Pattern color. In most cases you will need to set the pattern name to be used.</summary>
  [Category("Settings")]
  public static PdfColor FromNativeValues(double p1, double p2, double p3)
  {
    PdfColor color = new PdfColor();
    color.SetNativeComponents(p1, p2, p3);
    return color;
  }

  /// <summary>Create a Pattern color. In most cases you will need to set the pattern name to be used.</summary>
  [Category("Settings")]
  public static PdfColor FromNativeValues(double p1, double p2, double p3, double p4)
  {
    PdfColor color = new PdfColor();
    color.SetNativeComponents(p1, p2, p3, p4);
    return color;
  }

  internal static int FindOperatorIndex(ArrayAtom operatorlist)
  {
    IList<Tuple<string, int>> tupleList = OperatorAtom.GetTokens(operatorlist, new string[5]
    {
      ManifestStrings.ResolveString(-42046290),
      ManifestStrings.ResolveString(-42046298),
      ManifestStrings.ResolveString(-42037650),
      ManifestStrings.ResolveString(-42060282),
      ManifestStrings.ResolveString(-42046323)
    });
    // GetTokens returns matches in list order, so the last tuple gives the index of the final
    // color operator. -1 means none was found.
    return tupleList.Count == 0 ? -1 : tupleList[tupleList.Count - 1].Item2;
  }

  /// <summary>Color destructor.</summary>
  [Category("Settings")]
  [Description("XColor destructor.")]
  ~PdfColor() => this.Dispose(false);

  /// <summary>Dispose of the color.</summary>
  [Category("Settings")]
  [Description("Dispose of the XColor.")]
  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>Dispose of the color.</summary>
  [Category("Settings")]
  protected void Dispose(bool disposing)
  {
    // The change handler is dropped first, so no callback sees a color whose native handle is
    // being released.
    this.SetChangeHandler(null, null);
    if (!this.NativeColor.IsNull())
    {
      this.NativeColor.Release();
      // The handle is reset to default after release, so a second Dispose, or the finalizer after
      // Dispose, finds IsNull and skips the release.
      this.NativeColor = default(ColorHandle);
    }
    // Keeps the object reachable until the native release has finished, so the finalizer cannot
    // run part way through.
    GC.KeepAlive(this);
  }

  /// <summary>A string representation of the color.</summary>
  [Category("Settings")]
  [Description("A string representation of the color.")]
  public override string ToString() => this.ColorString;

  /// <summary>Create a PDF atom representation of the color.</summary>
  [Category("Settings")]
  public ArrayAtom ToAtoms()
  {
    ArrayAtom atoms = new ArrayAtom();
    for (int count = this.Components.Count, index = 0; index < count; ++index)
      atoms.Append(new NumberAtom(this.Components[index]));
    return atoms;
  }

  /// <summary>
  /// Inserts the operands and then the operator at the given index, and advances the index as it
  /// goes, so the operands end up before the operator in content order.
  /// </summary>
  internal void WriteOperator(ArrayAtom atoms, int index, bool stroking)
  {
    PdfColor.Space colorSpace = this.ColorSpace;
    string str;
    switch (colorSpace)
    {
      case PdfColor.Space.Gray:
        // The component count is checked against the space, so a color whose count does not match
        // its space is not written with the wrong arity.
        if (this.Components.Count != 1)
          throw new ArgumentException(ManifestStrings.ResolveString(-42386974));
        str = stroking ? ManifestStrings.ResolveString(-42045504) : ManifestStrings.ResolveString(-42046290);
        break;
      case PdfColor.Space.Rgb:
        if (this.Components.Count != 3)
          throw new ArgumentException(ManifestStrings.ResolveString(-42385888));
        str = stroking ? ManifestStrings.ResolveString(-42046273) : ManifestStrings.ResolveString(-42046298);
        break;
      case PdfColor.Space.Cmyk:
        if (this.Components.Count != 4)
          throw new ArgumentException(ManifestStrings.ResolveString(-42385823));
        str = stroking ? ManifestStrings.ResolveString(-42072283) : ManifestStrings.ResolveString(-42037650);
        break;
      case PdfColor.Space.Pattern:
        str = stroking ? ManifestStrings.ResolveString(-42046309) : ManifestStrings.ResolveString(-42046323);
        break;
      default:
        throw new ArgumentException(ManifestStrings.ResolveString(-42385759));
    }
    for (int index1 = 0; index1 < this.Components.Count; ++index1)
      atoms.Insert(index++, new NumberAtom(this.Components[index1]));
    // A pattern name is written after the numeric components, which mirrors how FromOperands
    // takes it off the end of the operand list.
    if (colorSpace == PdfColor.Space.Pattern && this.PatternName != null)
      atoms.Insert(index++, new NameAtom(this.PatternName));
    atoms.Insert(index, new OperatorAtom(str));
  }

  /// <summary>A string representation of the color.</summary>
  [Category("Settings")]
  [Description("A string representation of the color.")]
  public string ColorString
  {
    get => this.NativeColor.GetString();
    set
    {
      this.NativeColor.SetText(value);
      // Each native setter is followed by KeepAlive, so the finalizer cannot release the handle
      // while the native call is still using it.
      GC.KeepAlive(this);
      // Passing true also refreshes the component view, because changing a value through the
      // handle can change the component array.
      this.RaiseChanged(true);
    }
  }

  /// <summary>The red intensity of the color (0 to 255).</summary>
  [Category("RGB Settings")]
  [Description("The red intensity of the color (0 to 255).")]
  public int Red
  {
    get => this.NativeColor.GetRed();
    set
    {
      this.NativeColor.SetRed(CheckRgbValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The green intensity of the color (0 to 255).</summary>
  [Category("RGB Settings")]
  [Description("The green intensity of the color (0 to 255).")]
  public int Green
  {
    get => this.NativeColor.GetGreen();
    set
    {
      this.NativeColor.SetGreen(CheckRgbValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The blue intensity of the color (0 to 255).</summary>
  [Category("RGB Settings")]
  [Description("The blue intensity of the color (0 to 255).")]
  public int Blue
  {
    get => this.NativeColor.GetBlue();
    set
    {
      this.NativeColor.SetBlue(CheckRgbValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The gray intensity of the color (0 to 255).</summary>
  [Category("Grayscale Settings")]
  [Description("The gray intensity of the color (0 to 255).")]
  public int Gray
  {
    get => this.NativeColor.GetGray();
    set
    {
      this.NativeColor.SetGray(CheckRgbValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The cyan intensity of the color (0 to 100).</summary>
  [Category("CMYK Settings")]
  [Description("The cyan intensity of the color (0 to 100).")]
  public int Cyan
  {
    get => this.NativeColor.GetCyan();
    set
    {
      this.NativeColor.SetCyan(CheckCmykValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The magenta intensity of the color (0 to 100).</summary>
  [Category("CMYK Settings")]
  [Description("The magenta intensity of the color (0 to 100).")]
  public int Magenta
  {
    get => this.NativeColor.GetMagenta();
    set
    {
      this.NativeColor.SetMagenta(CheckCmykValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The yellow intensity of the color (0 to 100).</summary>
  [Category("CMYK Settings")]
  [Description("The yellow intensity of the color (0 to 100).")]
  public int Yellow
  {
    get => this.NativeColor.GetYellow();
    set
    {
      this.NativeColor.SetYellow(CheckCmykValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The black intensity of the color (0 to 100).</summary>
  [Category("CMYK Settings")]
  [Description("The black intensity of the color (0 to 100).")]
  public int Black
  {
    get => this.NativeColor.GetBlack();
    set
    {
      this.NativeColor.SetBlack(CheckCmykValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The alpha opacity of the color (0 to 255).</summary>
  [Category("Settings")]
  [Description("The alpha opacity of the color (0 to 255).")]
  public int Alpha
  {
    get => this.NativeColor.GetAlpha();
    set
    {
      this.NativeColor.SetAlpha(CheckRgbValue(value));
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The components of the color in native PDF format.</summary>
  [Category("Settings")]
  [Description("The components of the color in native PDF format.")]
  public IList<double> Components => componentView;

  /// <summary>
  /// Pass-throughs: values are not clamped or checked here.
  /// </summary>
  private static int CheckRgbValue(int p) => p;

  private static int CheckCmykValue(int p) => p;

  internal void SetComponentCount(int p)
  {
    this.NativeColor.SetComponentCount(p);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  internal void SetComponent(int aindex, double avalue)
  {
    // The index is checked against the component count, unlike SetColorSpaceComponent, which
    // writes without checking.
    if (aindex < 0 || aindex >= this.GetComponentCount())
      throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42385770));
    this.NativeColor.SetComponent(aindex, avalue);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// The handler is cleared while it runs, so a change made inside the callback does not call it
  /// again. The finally block puts it back, unless the callback installed a new one.
  /// </summary>
  internal void RaiseChanged(bool arraytoo)
  {
    if (arraytoo)
      this.componentView.Refresh();
    if (this.changeHandler == null)
      return;
    ColorChangedHandler handler = this.changeHandler;
    try
    {
      this.changeHandler = null;
      handler(this, this.changeState);
    }
    finally
    {
      if (this.changeHandler == null)
        this.changeHandler = handler;
    }
  }

  internal void SetColorSpaceComponent(int acolorspace, int aindex, double avalue)
  {
    // Setting the space first raises a change. The value is then clamped to the range 0 to 1, so
    // 1.5 is stored as 1.0 and -0.2 as 0.0.
    this.ColorSpace = (PdfColor.Space) acolorspace;
    if (avalue < 0.0)
      avalue = 0.0;
    if (avalue > 1.0)
      avalue = 1.0;
    this.NativeColor.SetComponent(aindex, avalue);
    GC.KeepAlive(this);
  }

  internal double GetRgbComponent0() => this.GetConvertedComponent(3, 0);

  internal void SetRgbComponent0(double avalue) => this.SetColorSpaceComponent(3, 0, avalue);

  internal double GetRgbComponent1() => this.GetConvertedComponent(3, 1);

  internal void SetRgbComponent1(double avalue) => this.SetColorSpaceComponent(3, 1, avalue);

  internal double GetRgbComponent2() => this.GetConvertedComponent(3, 2);

  internal void SetRgbComponent2(double avalue) => this.SetColorSpaceComponent(3, 2, avalue);

  internal double GetGrayComponent() => this.GetConvertedComponent(1, 0);

  internal void SetGrayComponent(double avalue) => this.SetColorSpaceComponent(1, 0, avalue);

  internal double GetCmykComponent0() => this.GetConvertedComponent(4, 0);

  internal void SetCmykComponent0(double avalue) => this.SetColorSpaceComponent(4, 0, avalue);

  internal double GetCmykComponent1() => this.GetConvertedComponent(4, 1);

  internal void SetCmykComponent1(double avalue) => this.SetColorSpaceComponent(4, 1, avalue);

  internal double GetCmykComponent2() => this.GetConvertedComponent(4, 2);

  internal void SetCmykComponent2(double avalue) => this.SetColorSpaceComponent(4, 2, avalue);

  internal double GetCmykComponent3() => this.GetConvertedComponent(4, 3);

  internal void SetCmykComponent3(double avalue) => this.SetColorSpaceComponent(4, 3, avalue);

  internal void SetAlphaValue(double p)
  {
    this.NativeColor.SetAlphaExact(p);
    GC.KeepAlive(this);
  }

  /// <summary>The native color space for the set color operator.</summary>
  [Category("Settings")]
  [Description("The native color space for the set color operator.")]
  public PdfColor.Space ColorSpace
  {
    get => (PdfColor.Space) this.NativeColor.GetColorSpace();
    set
    {
      this.NativeColor.SetColorSpace((int) value);
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>Any name that may be associated with this color. Most commonly this is used for pattern names.</summary>
  [Category("Settings")]
  [Description("Any name that may be associated with this color. Most commonly this is used for pattern names.")]
  public string PatternName
  {
    get => this.NativeColor.GetName();
    set
    {
      this.NativeColor.SetName(value);
      GC.KeepAlive(this);
      this.RaiseChanged(true);
    }
  }

  /// <summary>The color as a System.Drawing.Color.</summary>
  [Category("Settings")]
  [Description("The color as a System.Drawing.Color.")]
  public Color SystemColor
  {
    get => Color.FromArgb(this.Alpha, this.Red, this.Green, this.Blue);
    set
    {
      this.Red = value.R;
      this.Green = value.G;
      this.Blue = value.B;
      // Alpha is written last. Each property setter already raises a change, so one assignment
      // here sends five notifications.
      this.Alpha = value.A;
      this.RaiseChanged(true);
    }
  }

  /// <summary>Implement a conversion operator for converting from System.Drawing.Color.</summary>
  public static implicit operator PdfColor(Color a)
  {
    PdfColor color = new PdfColor();
    // Uses the integer overload, so the channels keep their 0 to 255 byte values and alpha comes
    // from the source color.
    color.SetRgb(a.R, a.G, a.B, a.A);
    return color;
  }

  /// <summary>Copy all the properties of another color.</summary>
  [Category("Settings")]
  public void CopyFrom(PdfColor ain)
  {
    ColorHandle.CopyFrom(this.NativeColor, ain.NativeColor);
    GC.KeepAlive(this);
    GC.KeepAlive(ain);
    this.RaiseChanged(true);
  }

  /// <summary>Sets to a grayscale color using a byte from zero (black) to 255 (white).</summary>
  [Category("Settings")]
  public void SetGray(int agray) => this.SetGray(agray, byte.MaxValue);

  /// <summary>Sets to a grayscale color using a byte from zero (black) to 255 (white) and alpha as a constant.</summary>
  [Category("Settings")]
  public void SetGray(int agray, int alpha)
  {
    // The space is set before the values, so the integer setters act on the gray space. No
    // component count is set here; the native setters handle it.
    this.NativeColor.SetColorSpace(1);
    this.NativeColor.SetGray(agray);
    this.NativeColor.SetAlpha(alpha);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets to a grayscale color using a double from zero (black) to 255 (white).</summary>
  [Category("Settings")]
  public void SetGray(double agray) => this.SetGray(agray, 256.0);

  /// <summary>Sets to a grayscale color using a double from zero (black) to 255 (white) and alpha as a constant.</summary>
  [Category("Settings")]
  public void SetGray(double agray, double alpha)
  {
    this.NativeColor.SetColorSpace(1);
    this.NativeColor.SetComponentCount(1);
    // A 0 to 255 input is scaled to the 0 to 1 range, for example 127.5 becomes 0.5. Alpha is
    // scaled the same way.
    this.NativeColor.SetComponent(0, agray / byte.MaxValue);
    this.NativeColor.SetAlphaExact(alpha / byte.MaxValue);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets an RGB color using a byte for each element ranging from zero to 255.</summary>
  [Category("Settings")]
  public void SetRgb(int ared, int agreen, int ablue) => this.SetRgb(ared, agreen, ablue, byte.MaxValue);

  /// <summary>Sets an RGB color using a byte for each element ranging from zero to 255 and alpha as a constant.</summary>
  [Category("Settings")]
  public void SetRgb(int ared, int agreen, int ablue, int alpha)
  {
    this.NativeColor.SetColorSpace(3);
    this.NativeColor.SetRed(ared);
    this.NativeColor.SetGreen(agreen);
    this.NativeColor.SetBlue(ablue);
    this.NativeColor.SetAlpha(alpha);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets an RGB color using a double for each element ranging from zero to 255.</summary>
  [Category("Settings")]
  public void SetRgb(double ared, double agreen, double ablue) => this.SetRgb(ared, agreen, ablue, 256.0);

  /// <summary>Sets an RGB color using a double for each element ranging from zero to 255 and alpha as a constant.</summary>
  [Category("Settings")]
  public void SetRgb(double ared, double agreen, double ablue, double alpha)
  {
    this.NativeColor.SetColorSpace(3);
    this.NativeColor.SetComponentCount(3);
    this.NativeColor.SetComponent(0, ared / byte.MaxValue);
    this.NativeColor.SetComponent(1, agreen / byte.MaxValue);
    this.NativeColor.SetComponent(2, ablue / byte.MaxValue);
    this.NativeColor.SetAlphaExact(alpha / byte.MaxValue);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets a CMYK color using an integer for each element ranging from zero to 100.</summary>
  [Category("Settings")]
  public void SetCmyk(
    int acyan,
    int amagenta,
    int ayellow,
    int ablack)
  {
    this.SetCmyk(acyan, amagenta, ayellow, ablack, byte.MaxValue);
  }

  /// <summary>Sets a CMYK color using an integer for each element ranging from zero to 100 and alpha as a constant.</summary>
  [Category("Settings")]
  public void SetCmyk(
    int acyan,
    int amagenta,
    int ayellow,
    int ablack,
    int alpha)
  {
    this.NativeColor.SetColorSpace(4);
    this.NativeColor.SetCyan(acyan);
    this.NativeColor.SetMagenta(amagenta);
    this.NativeColor.SetYellow(ayellow);
    this.NativeColor.SetBlack(ablack);
    this.NativeColor.SetAlpha(alpha);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets a CMYK color using a double for each element ranging from zero to 100.</summary>
  [Category("Settings")]
  public void SetCmyk(
    double acyan,
    double amagenta,
    double ayellow,
    double ablack)
  {
    this.SetCmyk(acyan, amagenta, ayellow, ablack, 256.0);
  }

  /// <summary>Sets a CMYK color using a double for each element ranging from zero to 100 and alpha as a constant.</summary>
  [Category("Settings")]
  public void SetCmyk(
    double acyan,
    double amagenta,
    double ayellow,
    double ablack,
    double alpha)
  {
    this.NativeColor.SetColorSpace(4);
    this.NativeColor.SetComponentCount(4);
    // CMYK doubles are percentages: 50 becomes 0.5. Alpha still uses a 0 to 255 scale.
    this.NativeColor.SetComponent(0, acyan / 100.0);
    this.NativeColor.SetComponent(1, amagenta / 100.0);
    this.NativeColor.SetComponent(2, ayellow / 100.0);
    this.NativeColor.SetComponent(3, ablack / 100.0);
    this.NativeColor.SetAlphaExact(alpha / byte.MaxValue);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets a pattern color with the given native value.</summary>
  [Category("Settings")]
  public void SetNativeComponents(double p)
  {
    // 4096 is the value the pattern setters store as the color space. The components are stored as
    // given, without scaling.
    this.NativeColor.SetColorSpace(4096);
    this.NativeColor.SetComponentCount(1);
    this.NativeColor.SetComponent(0, p);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets a pattern color with the given values.</summary>
  [Category("Settings")]
  public void SetNativeComponents(double p1, double p2)
  {
    this.NativeColor.SetColorSpace(4096);
    this.NativeColor.SetComponentCount(2);
    this.NativeColor.SetComponent(0, p1);
    this.NativeColor.SetComponent(1, p2);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets a pattern color with the given values.</summary>
  [Category("Settings")]
  public void SetNativeComponents(double p1, double p2, double p3)
  {
    this.NativeColor.SetColorSpace(4096);
    this.NativeColor.SetComponentCount(3);
    this.NativeColor.SetComponent(0, p1);
    this.NativeColor.SetComponent(1, p2);
    this.NativeColor.SetComponent(2, p3);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Sets a pattern color with the given values.</summary>
  [Category("Settings")]
  public void SetNativeComponents(double p1, double p2, double p3, double p4)
  {
    this.NativeColor.SetColorSpace(4096);
    this.NativeColor.SetComponentCount(4);
    this.NativeColor.SetComponent(0, p1);
    this.NativeColor.SetComponent(1, p2);
    this.NativeColor.SetComponent(2, p3);
    this.NativeColor.SetComponent(3, p4);
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Set a random color in the current output space.</summary>
  [Category("Settings")]
  public void Randomize()
  {
    // Alpha is reset to opaque first. The ranges match the integer setters: 0 to 255 for gray and
    // RGB, 0 to 100 for CMYK.
    this.NativeColor.SetAlpha(byte.MaxValue);
    switch (this.ColorSpace)
    {
      case PdfColor.Space.Gray:
        this.NativeColor.SetGray(PdfColor.random.Next(256));
        break;
      case PdfColor.Space.Rgb:
        this.NativeColor.SetRed(PdfColor.random.Next(256));
        this.NativeColor.SetGreen(PdfColor.random.Next(256));
        this.NativeColor.SetBlue(PdfColor.random.Next(256));
        break;
      case PdfColor.Space.Cmyk:
        this.NativeColor.SetCyan(PdfColor.random.Next(101));
        this.NativeColor.SetMagenta(PdfColor.random.Next(101));
        this.NativeColor.SetYellow(PdfColor.random.Next(101));
        this.NativeColor.SetBlack(PdfColor.random.Next(101));
        break;
      default:
        // Any other space randomizes each existing component in the range 0 to 1 and keeps the
        // current count.
        for (int index = 0; index < this.Components.Count; ++index)
          this.NativeColor.SetComponent(index, PdfColor.random.Next(256) / (double) byte.MaxValue);
        break;
    }
    GC.KeepAlive(this);
    this.RaiseChanged(true);
  }

  /// <summary>Test whether the two colors are the same.</summary>
  [Category("Settings")]
  [Description("Test whether the two colors are the same.")]
  public bool Equals(PdfColor a)
  {
    // Equality and ordering are decided by the native handle, not by the managed fields. A null
    // argument is unequal, and it sorts before this color.
    bool same = a != null && this.NativeColor.IsEqualTo(a.NativeColor);
    GC.KeepAlive(this);
    GC.KeepAlive(a);
    return same;
  }

  /// <summary>Test whether the two colors are the same.</summary>
  [Category("Settings")]
  [Description("Test whether the two colors are the same.")]
  public override bool Equals(object a) => this.Equals(a as PdfColor);

  /// <summary>Implement CompareTo for the color.</summary>
  public int CompareTo(PdfColor a)
  {
    int num = a == null ? 1 : this.NativeColor.CompareTo(a.NativeColor);
    GC.KeepAlive(this);
    GC.KeepAlive(a);
    return num;
  }

  /// <summary>Bind a callback to be invoked when the color changes.</summary>
  internal void SetChangeHandler(ColorChangedHandler acallback, object auservalue)
  {
    this.changeHandler = acallback;
    this.changeState = auservalue;
  }

  internal delegate void ColorChangedHandler(PdfColor asender, object auservalue);
}
