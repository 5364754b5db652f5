namespace WebAlvetor.ImageGlue7 {
   /// <summary>
   /// The options for loading an XImage.
   /// </summary>
   [System.ComponentModel.Category("Component")]
   [System.ComponentModel.Description("The options for loading an XImage.")]
   public sealed class XImageLoadOptions {
      /// <summary>
      /// The image import modules.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The image import modules.")]
      public enum ModuleType {
         /// <summary>
         /// The ImageGlue 7 default modules.
         /// </summary>
         Default = 0,
         /// <summary>
         /// .swf vector import.
         /// </summary>
         SwfVector = 1,
         /// <summary>
         /// .xps files containing XAML/XXPS.
         /// </summary>
         Xps = 2,
         /// <summary>
         /// .xps files containing XAML/XXPS.
         /// </summary>
         XpsAny = 3,
         /// <summary>
         /// Open Office import.
         /// </summary>
         OpenOffice = 4,
         /// <summary>
         /// PDF import.
         /// </summary>
         Pdf = 5,
         /// <summary>
         /// SVG vector import.
         /// </summary>
         Svg = 6,
         /// <summary>
         /// .eps vector import.
         /// </summary>
         Eps = 7,
         /// <summary>
         /// BMP, JPEG, GIF, PNG, EPS, and TGA.
         /// </summary>
         BasicImage = 8,
         /// <summary>
         /// Adobe Tiff.
         /// </summary>
         Tiff = 9,
         /// <summary>
         /// QuickTime image import, requires QuickTime to be installed.
         /// </summary>
         QuickTimeGraphics = 10,
         /// <summary>
         /// The GDI+ ImageGlue 7 canvas.
         /// </summary>
         Gdi = 11,
         /// <summary>
         /// JBIG2 import.
         /// </summary>
         Jbig2 = 12,
         /// <summary>
         /// PhotoShop import.
         /// </summary>
         PhotoShop = 13,
         /// <summary>
         /// Digital Negative import.
         /// </summary>
         DigitalNative = 14,
         /// <summary>
         /// ImageMagick import, requires ImageMagick to be installed.
         /// </summary>
         ImageMagick = 15,
         /// <summary>
         /// QuickTime video frame import, requires QuickTime to be installed.
         /// </summary>
         QuickTimeMovie = 16,
         /// <summary>
         /// Creates a text image from a provided string.
         /// </summary>
         Text = 17,
         /// <summary>
         /// Windows imaging modules.
         /// </summary>
         Wic = 18,
         /// <summary>
         /// FlashPix import, requires FlashPix to be installed.
         /// </summary>
         FlashPix = 19,
         /// <summary>
         /// MSOffice import, requires MSOffice to be installed.
         /// </summary>
         MSOffice = 20,
         /// <summary>
         /// WordGlue converter for importing .doc files.
         /// </summary>
         WordGlue = 21,
         /// <summary>
         /// Rich Text Format (RTF) import and export.
         /// </summary>
         RichTextFormat = 22,
         /// <summary>
         /// Jpeg2000 import.
         /// </summary>
         Jpeg2000 = 23,
      }
      private bool mReadExif;
      private bool mReadIPTC;
      private bool mReadIrb;
      /// <summary>
      /// Starts as an empty list, so a load with no modules chosen is distinct from a null list;
      /// the setter can still replace it with null.
      /// </summary>
      private System.Collections.Generic.List<ModuleType> mModules = new System.Collections.Generic.List<ModuleType>();
      /// <summary>
      /// XImageLoadOptions constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XImageLoadOptions constructor.")]
      public XImageLoadOptions() {
      }
      /// <summary>
      /// XImageLoadOptions constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XImageLoadOptions constructor.")]
      public XImageLoadOptions(ModuleType inModule) {
         Modules.Add(inModule);
      }
      /// <summary>
      /// XImageLoadOptions constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XImageLoadOptions constructor.")]
      public XImageLoadOptions(System.Collections.Generic.IEnumerable<ModuleType> inModules) {
         // Adds the modules in the order given; duplicates are kept, and a null sequence throws
         // from AddRange.
         Modules.AddRange(inModules);
      }
      /// <summary>
      /// Returns true if the module requires a professional license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Returns true if the module requires a professional license.")]
      public static bool ModuleRequiresProLicense(ModuleType inModule) {
         // Only the listed modules need a professional licence; any module not named here,
         // including Default, returns false.
         return inModule == ModuleType.Xps || inModule == ModuleType.XpsAny || inModule == ModuleType.OpenOffice || inModule == ModuleType.Pdf || inModule == ModuleType.Eps || inModule == ModuleType.SwfVector || inModule == ModuleType.Svg || inModule == ModuleType.Jbig2;
      }
      /// <summary>
      /// The modules to be used for loading the image.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The modules to be used for loading the image.")]
      public System.Collections.Generic.List<ModuleType> Modules {
         get {
            return mModules;
         }
         set {
            // The setter stores the caller's list itself rather than a copy, so later edits to
            // that list change these options.
            mModules = value;
         }
      }

      /// <summary>
      /// Whether to read exif metadata from the image.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Whether to read exif metadata from the image.")]
      public bool ReadExif {
         get {
            return mReadExif;
         }
         set {
            mReadExif = value;
         }
      }

      /// <summary>
      /// Whether to read IPTC metadata from the image.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Whether to read IPTC metadata from the image.")]
      public bool ReadIPTC {
         get {
            return mReadIPTC;
         }
         set {
            mReadIPTC = value;
         }
      }

      /// <summary>
      /// Whether to read Photoshop Image Resource Block (IRB) metadata from the image.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Whether to read Photoshop Image Resource Block (IRB) metadata from the image.")]
      public bool ReadPhotoshop {
         get {
            return mReadIrb;
         }
         set {
            mReadIrb = value;
         }
      }
   } // XImageLoadOptions

   /// <summary>
   /// An palette for the image.
   /// </summary>
   [System.ComponentModel.Category("Component")]
   [System.ComponentModel.Description("An palette for the image.")]
   [System.Diagnostics.DebuggerDisplay("Definition = {Definition}")]
   public sealed class XPalette {
      /// <summary>
      /// The palette definition.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The palette definition.")]
      public enum PaletteDefinition {
         /// <summary>
         /// Adaptive palette.
         /// </summary>
         Adaptive = 0,
         /// <summary>
         /// Web Safe palette.
         /// </summary>
         WebSafe = 1,
         /// <summary>
         /// Windows palette.
         /// </summary>
         Windows = 2,
         /// <summary>
         /// Macintosh palette.
         /// </summary>
         Macintosh = 3,
         /// <summary>
         /// Uniform palette.
         /// </summary>
         Uniform = 4,
         /// <summary>
         /// Gray scale palette.
         /// </summary>
         Grayscale = 5,
         /// <summary>
         /// Black and White palette.
         /// </summary>
         BlackAndWhite = 6,
         /// <summary>
         /// Exact palette.
         /// </summary>
         Exact = 7,
         /// <summary>
         /// Monochrome palette: the black and white palette under the name callers use.
         /// </summary>
         Monochrome = BlackAndWhite,
         /// <summary>
         /// Web palette: the web safe palette under the name callers use.
         /// </summary>
         Web = WebSafe,
         /// <summary>
         /// User defined palette: the adaptive palette (colours taken from the image) under the name callers use.
         /// </summary>
         UserDefined = Adaptive,
         /// <summary>
         /// 256-colour web palette.
         /// </summary>
         WebMac256 = 8,
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private PaletteDefinition mDefinition;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string mFileName;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private byte[] mData;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private System.Collections.Generic.List<XColor> mFixedColors;
      /// <summary>
      /// XPalette constructor.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("XPalette constructor.")]
      public XPalette() {
         Definition = PaletteDefinition.Adaptive;
      }
      /// <summary>
      /// XPalette constructor.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("XPalette constructor.")]
      public XPalette(PaletteDefinition inDefinition) {
         Definition = inDefinition;
      }
      /// <summary>
      /// The type of palette.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The type of palette.")]
      public PaletteDefinition Definition {
         get {
            return mDefinition;
         }
         set {
            mDefinition = value;
         }
      }
      /// <summary>
      /// The palette file name.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The palette file name.")]
      public string FileName {
         get {
            return mFileName;
         }
         set {
            mFileName = value;
         }
      }
      /// <summary>
      /// The palette data.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The palette data.")]
      public byte[] Data {
         get {
            return mData;
         }
         set {
            mData = value;
         }
      }
      /// <summary>
      /// The palette fixed colors.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The palette fixed colors.")]
      public System.Collections.Generic.IEnumerable<XColor> FixedColors {
         // The getter hands back the internal list typed as a sequence, and it stays null until
         // the setter has been called.
         get {
            return mFixedColors;
         }
         // The incoming sequence is copied into a new list, so later changes to the caller's
         // collection do not affect the palette; a null value throws from the list constructor.
         set {
            mFixedColors = new System.Collections.Generic.List<XColor>(value);
         }
      }
      /// <summary>
      /// A set file name always wins over the definition, so Definition is ignored once FileName is
      /// non-null.
      /// </summary>
      internal string EncodeName() {
         if (mFileName != null) {
            return mFileName;
         }
         // BlackAndWhite is the one definition encoded by a resolved string rather than its enum
         // name; every other value uses ToString, so renaming an enum member changes its encoded
         // name.
         if (mDefinition == PaletteDefinition.BlackAndWhite) {
            return ManifestStrings.ResolveString(-42387640);
         }
         return mDefinition.ToString();
      }
      /// <summary>
      /// Returns null, not an empty sequence, when there are no fixed colours, so an empty list and
      /// an unset list encode the same way.
      /// </summary>
      internal System.Collections.Generic.IEnumerable<PdfColor> EncodeFixedColors() {
         if (mFixedColors == null || mFixedColors.Count == 0) {
            return null;
         }
         // Converts to a plain array of the underlying colours in list order, so the encoded order
         // matches the order the colours were supplied in.
         PdfColor[] aColors = new PdfColor[mFixedColors.Count];
         for (int i = 0; i < aColors.Length; i++) {
            aColors[i] = mFixedColors[i].RealColor;
         } // for i
         return aColors;
      }
      /// <summary>
      /// Combines the name, fixed colours and raw data into one description; Data may be null and
      /// is passed through as is.
      /// </summary>
      internal string Encode() {
         return DescriptionBuilder.Describe(EncodeName(), EncodeFixedColors(), Data);
      }
   } // XPalette

   /// <summary>
   /// A point on a canvas.
   /// </summary>
   [System.ComponentModel.Category("Component")]
   [System.ComponentModel.Description("A point on a canvas.")]
   [System.Diagnostics.DebuggerDisplay("X = {X} Y = {Y}")]

   public sealed class XPoint {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private double mX;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private double mY;
      /// <summary>
      /// XPoint Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XPoint Constructor.")]
      public XPoint() {
      }
      /// <summary>
      /// XPoint Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XPoint Constructor.")]
      public XPoint(int inX, int inY) {
         X = inX;
         Y = inY;
      }
      /// <summary>
      /// XPoint Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XPoint Constructor.")]
      public XPoint(double inX, double inY) {
         X = inX;
         Y = inY;
      }
      /// <summary>
      /// XPoint Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XPoint Constructor.")]
      public XPoint(XPoint inPoint) {
         // A null point throws on the first member access; unlike XRect, this copy constructor has
         // no explicit null check.
         X = inPoint.X;
         Y = inPoint.Y;
      }
      internal XPoint(PointD2 inPoint) {
         X = inPoint.X;
         Y = inPoint.Y;
      }
      internal XPoint(Vector2 inPoint) {
         X = inPoint.GetX();
         Y = inPoint.GetY();
      }
      internal Vector2 Convert() {
         return new Vector2(X, Y);
      }
      /// <summary>
      /// A string representation of the point.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("A string representation of the point.")]
      public string String {
         get {
            // Formats with the invariant culture so the decimal separator is always a point, which
            // the comma-split parser in the setter relies on.
            return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42291516), X, Y);
         }
         set {
            // Only a comma separates the two coordinates, so input such as "10,20" sets X to 10
            // and Y to 20.
            Vector2 aPoint = Vector2.Parse(value, new char[] { ',' });
            X = aPoint.GetX();
            Y = aPoint.GetY();
         }
      }
      /// <summary>
      /// The horizontal coordinate, as an integer.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The horizontal coordinate, as an integer.")]
      public double X {
         get {
            return mX;
         }
         set {
            mX = value;
         }
      }
      /// <summary>
      /// The vertical coordinate, as an integer.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The vertical coordinate, as an integer.")]
      public double Y {
         get {
            return mY;
         }
         set {
            mY = value;
         }
      }
      /// <summary>
      /// The System.Drawing Point.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The System.Drawing Point.")]
      public System.Drawing.Point Point {
         get {
            // Coordinates are rounded to whole pixels on the way out, so reading Point after
            // setting X to 2.6 gives 3; the fractional part is lost in the drawing point.
            return new System.Drawing.Point(GeneralUtilities.RoundToInt(X), GeneralUtilities.RoundToInt(Y));
         }
         set {
            X = value.X;
            Y = value.Y;
         }
      }
   } // XPoint

   /// <summary>
   /// A rectangle on a canvas.
   /// </summary>
   [System.ComponentModel.Category("Component")]
   [System.ComponentModel.Description("A rectangle on a canvas.")]
   [System.Diagnostics.DebuggerDisplay("X = {X} Y = {Y} Width = {Width} Height = {Height}")]

   public sealed class XRect {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal BoundingBox mRect;
      /// <summary>
      /// XRect Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XRect Constructor.")]
      public XRect() {
         mRect = new BoundingBox();
      }
      /// <summary>
      /// XRect Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XRect Constructor.")]
      public XRect(double inWidth, double inHeight) {
         mRect = new BoundingBox(0, 0, inWidth, inHeight);
      }
      /// <summary>
      /// XRect Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XRect Constructor.")]
      public XRect(XRect inRect) {
         // Copying from null is rejected up front with a library exception rather than surfacing
         // as a null reference.
         if (inRect == null) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42400018));
         }
         // A new box is built from the source values, so the two rectangles do not share state
         // afterwards.
         mRect = new BoundingBox(inRect.X, inRect.Y, inRect.Width, inRect.Height);
      }
      /// <summary>
      /// XRect Constructor.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("XRect Constructor.")]
      public XRect(double inLeft, double inTop, double inWidth, double inHeight) {
         mRect = new BoundingBox(inLeft, inTop, inWidth, inHeight);
      }
      /// <summary>
      /// Starts from an empty box so that parsing has an object to write into.
      /// </summary>
      internal XRect(string inRect) {
         mRect = new BoundingBox();
         String = inRect;
      }
      internal XRect(Vector2 inSize) {
         mRect = new BoundingBox(inSize.GetX(), inSize.GetY());
      }
      internal XRect(BoundingBox inRect) {
         // The box is copied, so the caller's box and this rectangle stay independent.
         mRect = new BoundingBox(inRect);
      }
      internal BoundingBox Convert() {
         // Returns a copy so callers cannot change this rectangle through the returned box.
         return new BoundingBox(mRect);
      }
      /// <summary>
      /// The rectangle as a string.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The rectangle as a string.")]
      public string String {
         get {
            return mRect.GetString();
         }
         set {
            mRect.Parse(value);
         }
      }
      /// <summary>
      /// The top left Y coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The top left Y coordinate.")]
      public double Y {
         get {
            return mRect.GetY();
         }
         set {
            mRect.SetY(value);
         }
      }
      /// <summary>
      /// The top left X coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The top left X coordinate.")]
      public double X {
         get {
            return mRect.GetX();
         }
         set {
            mRect.SetX(value);
         }
      }
      /// <summary>
      /// The top coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The top coordinate.")]
      public double Top {
         get {
            return mRect.GetTop();
         }
         set {
            mRect.SetTop(value);
         }
      }
      /// <summary>
      /// The left coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The left coordinate.")]
      public double Left {
         get {
            return mRect.GetLeft();
         }
         set {
            mRect.SetLeft(value);
         }
      }
      /// <summary>
      /// The bottom coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The bottom coordinate.")]
      public double Bottom {
         get {
            return mRect.GetBottom();
         }
         set {
            mRect.SetBottom(value);
         }
      }
      /// <summary>
      /// The right coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The right coordinate.")]
      public double Right {
         get {
            return mRect.GetRight();
         }
         set {
            mRect.SetRight(value);
         }
      }
      /// <summary>
      /// The top left coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The top left coordinate.")]
      public XPoint TopLeft {
         // Each read builds a new point from the box, so changing the returned point does not move
         // the rectangle; assign the property back to apply a change.
         get {
            return new XPoint(mRect.GetMinPoint());
         }
         set {
            // A null point throws here because its coordinates are read before the box is updated.
            mRect.SetMinPoint(new Vector2(value.X, value.Y));
         }
      }
      /// <summary>
      /// The bottom right coordinate.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The bottom right coordinate.")]
      public XPoint BottomRight {
         get {
            return new XPoint(mRect.GetMaxPoint());
         }
         set {
            mRect.SetMaxPoint(new Vector2(value.X, value.Y));
         }
      }
      /// <summary>
      /// The width of the rectangle.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The width of the rectangle.")]
      public double Width {
         get {
            return mRect.GetWidth();
         }
         set {
            mRect.SetWidth(value);
         }
      }
      /// <summary>
      /// The height of the rectangle.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The height of the rectangle.")]
      public double Height {
         get {
            return mRect.GetHeight();
         }
         set {
            mRect.SetHeight(value);
         }
      }
      /// <summary>
      /// The System.Drawing Rectangle.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The System.Drawing Rectangle.")]
      public System.Drawing.Rectangle Rectangle {
         get {
            return mRect.ToRectangle();
         }
      }
      /// <summary>
      /// Move the rectangle.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Move the rectangle.")]
      public void Move(double inX, double inY) {
         mRect.Offset(inX, inY);
      }
      /// <summary>
      /// Shrink the rectangle.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Shrink the rectangle.")]
      public void Shrink(double inX, double inY) {
         // Despite the method name, this forwards the values straight to Inflate with no sign
         // change.
         mRect.Inflate(inX, inY);
      }
   } // XRect

   /// <summary>
   /// ImageGlue Settings.
   /// </summary>
   [System.ComponentModel.Category("Component")]
   [System.ComponentModel.Description("ImageGlue Settings.")]
   public static class XSettings {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private static WebAlvetor.ImageGlue7.Config.XConfig mConfig;
      /// <summary>
      /// Logs a message to the Event Log.
      /// </summary>
      [System.ComponentModel.Description("Logs a message to the Event Log.")]
      public static void Log(string inText) {
         AppEnvironment.WriteEventLog(inText);
      }
      /// <summary>
      /// Whether to log errors.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Whether to log errors.")]
      public static bool LogErrors { 
         get {
            return AppEnvironment.IsDebug();
         }
         set {
            AppEnvironment.SetDebug(value);
         }
      }
      /// <summary>
      /// The ImageGlue version.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The ImageGlue version.")]
      public static int Version {
         get {
            return AppEnvironment.GetLastError();
         }
      }
      /// <summary>
      /// The QuickTime version.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The QuickTime version.")]
      public static string QuickTime {
         get {
            return AppEnvironment.GetCompanyName();
         }
      }
      /// <summary>
      /// The graphics exporters available.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The graphics exporters available.")]
      public static System.Collections.Generic.IList<string> GraphicsExporters {
         get {
            return AppEnvironment.GetKnownNames();
         }
      }
      /// <summary>
      /// The names of all available fonts.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The names of all available fonts.")]
      public static System.Collections.Generic.IList<string> Fonts {
         get {
            return AppEnvironment.GetFeatureNames();
         }
      }
      /// <summary>
      /// The license description.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The license description.")]
      public static string LicenseDescription {
         get {
            return AppEnvironment.GetStatusText();
         }
      }
      /// <summary>
      /// The name of the licensee.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The name of the licensee.")]
      public static string Licensee {
         get {
            return AppEnvironment.GetStatusDetail();
         }
      }
      /// <summary>
      /// Register and install trial license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Register and install trial license.")]
      public static void Register() {
         AppEnvironment.Reset();
      }
      /// <summary>
      /// Install a license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Install a license.")]
      public static bool InstallLicense(string inKey) {
         return AppEnvironment.CheckPermission(inKey);
      }
      /// <summary>
      /// Install a redistribution license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Install a redistribution license.")]
      public static bool InstallRedistributionLicense(string inKey) {
         return AppEnvironment.CheckPermission(inKey);
      }
      /// <summary>
      /// Install a system license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Install a system license.")]
      public static bool InstallSystemLicense(string inKey) {
         return AppEnvironment.CheckAccess(inKey);
      }
      /// <summary>
      /// Install a trial license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Install a trial license.")]
      public static bool InstallTrialLicense(string inKey) {
         return AppEnvironment.CheckFeature(inKey);
      }
      /// <summary>
      /// A trial license key used for remote deployment.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("A trial license key used for remote deployment.")]
      public static string Key { 
         get {
            return AppEnvironment.GetHostName();
         }
      }
      /// <summary>
      /// The application configuration object.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The application configuration object.")]
      public static WebAlvetor.ImageGlue7.Config.XConfig Config {
         // Created lazily from the environment on first read and cached; later reads return the
         // same object until the setter replaces it.
         get {
            if (mConfig == null) {
               mConfig = new WebAlvetor.ImageGlue7.Config.XConfig(AppEnvironment.GetConfiguration());
            }
            return mConfig;
         }
         // A null value throws here, because the inner configuration is read from the new object
         // before it is handed to the environment.
         set {
            mConfig = value;
            AppEnvironment.SetConfiguration(mConfig.mConfig);
         }
      }
      /// <summary>
      /// The folder where to find color profiles.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The folder where to find color profiles.")]
      public static string ColorProfileDirectory {
         get {
            return AppEnvironment.GetStorePath();
         }
         set {
            AppEnvironment.SetStorePath(value);
         }
      }
      /// <summary>
      /// Returns an empty string when the canvas, the property name or the document is null;
      /// otherwise returns the handled value, or the metadata value read back from the document.
      /// </summary>
      public static string SetProperty(Canvas inCanvas, string inProperty, string inValue) {
         string aReturn = string.Empty;
         if (inCanvas != null && inProperty != null) {
            Document2 aDoc = inCanvas.Doc;
            if (aDoc != null) {
               aReturn = SetProperty(aDoc, inProperty, inValue);
               // The pattern gets the same property as the document on every call, whether or not
               // the document-level handler recognised it.
               SetProperty(inCanvas.Pattern, inProperty, inValue);
               // Null here means the property was not a handled one, or the value was null; in
               // both cases the metadata store on the document is the fallback.
               if (aReturn == null) {
                  // A null value only reads the current metadata back without writing, so passing
                  // null works as a query.
                  if (inValue != null) {
                     // Metadata is written and read under index 0 in both overloads, so values set
                     // through either path are read back from the same slot.
                     aDoc.SetInfo(0, inProperty, inValue);
                     SetProperty(inCanvas.Pattern, inProperty, inValue);
                  }
                  aReturn = aDoc.GetInfo(0, inProperty);
               }
            }
         }
         return aReturn;
      }
      /// <summary>
      /// Same flow as the canvas overload but works on the frames document of the image and has no
      /// pattern to update; returns an empty string when the image, its inner image, its frames or
      /// the property name is null.
      /// </summary>
      public static string SetProperty(XImage inImage, string inProperty, string inValue) {
         string aReturn = string.Empty;
         if (inImage != null && inProperty != null) {
            ManagedImage anImage = inImage.RealImage;
            if (anImage != null) {
               Document2 aDoc = anImage.Frames;
               if (aDoc != null) {
                  aReturn = SetProperty(aDoc, inProperty, inValue);
                  if (aReturn == null) {
                     // As in the canvas overload, a null value reads without writing.
                     if (inValue != null) {
                        aDoc.SetInfo(0, inProperty, inValue);
                     }
                     aReturn = aDoc.GetInfo(0, inProperty);
                  }
               }
            }
         }
         return aReturn;
      }
      /// <summary>
      /// Returns null unless the property is one this method handles itself; callers treat null as
      /// "store as plain document metadata instead". A null property or value also yields null, so
      /// the caller falls through to reading the metadata back.
      /// </summary>
      static string SetProperty(Document2 doc, string inProperty, string inValue) {
         if (inProperty == null || inValue == null) {
            return null;
         }
         string aReturn = null;
         // The name match ignores case because the incoming name is lowered with the invariant
         // culture before comparing, so the result does not depend on the current culture.
         if (inProperty.ToLowerInvariant() == ManifestStrings.ResolveString(-42343380)) {
            // double.Parse uses the current culture here, so the accepted decimal separator
            // follows the thread culture; text that does not parse throws rather than returning
            // null.
            doc.PdfOptionsProperty.Resolution = double.Parse(inValue);
            // The returned text is the resolution read back after assignment, so the caller sees
            // the value the options object actually holds, not the raw input.
            aReturn = doc.PdfOptionsProperty.Resolution.ToString();
         }
         return aReturn;
      }
      /// <summary>
      /// Register and install trial license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Register and install trial license.")]
      public static string FontLoad(string inPath) {
         // The temporary document is disposed when the method returns, so only the font name read
         // from it survives.
         using (Document2 aDoc = new Document2()) {
            int aIndex = aDoc.AddFont(inPath);
            FontObject aFont = aDoc.IndirectObjectStore[aIndex] as FontObject;
            // Returns null when the object stored at the returned index is not a font.
            return (aFont != null) ? aFont.PostScriptName : null;
         }
      }
      /// <summary>
      /// Register and install trial license.
      /// </summary>
      [System.ComponentModel.Category("Operation")]
      [System.ComponentModel.Description("Register and install trial license.")]
      public static string[] FontUnload(string inFontName) {
         System.Collections.Generic.List<string> anArray = new System.Collections.Generic.List<string>();
         // Each matching font is released on its own; a font that fails to release is skipped and
         // left out of the returned names, so the result lists only fonts actually released.
         foreach (InstalledFont aFont in InstalledFont.FindByName(inFontName)) {
            try {
               // The name is read before release so it is still available to report after the font
               // has gone.
               string aReturn = aFont.FullName;
               aFont.Release();
               anArray.Add(aReturn);
            } catch {
            }
         }
         return anArray.ToArray();
      }
   } // XSettings
}
