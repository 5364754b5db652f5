// Restored for the build: the project-wide usings the files without using directives rely on.
global using System;
global using System.Diagnostics;
global using System.IO;
// Classes the callers name otherwise than their declarations.
global using IGException = WebAlvetor.ImageGlue.Internal.IGException;
global using ImageLogger = LogWriter;
global using PointListAdapter = GeometryAccessors;
global using PdfDocument = Document2;
global using lm = Document2;
global using oe = CurveBuilder;
global using PathStage = CurveBuilder;
global using KeyCode = bjs;
global using PointValue = Point2D;
global using PointInt = IntPoint2;
global using IntegerPoint = IntPoint2;
global using RectangleDouble = RectangleD;
global using Utilities = WebAlvetor.ImageGlue.Internal.Utilities;
global using AngleConverter = MathUtil;
global using XColor = WebAlvetor.ImageGlue7.XColor;
global using Evaluator = RegisterOperandBase;
global using StringTable = ManifestStrings;
global using UpdateItem = HtmlParameterJSON;
global using dje_zTU67GT5WEQ73QFK79QYA7UHD56DUPRACHS6K82G4_ejd = HtmlParameterJSON;
global using NativeInitEntry = HtmlParameterJSON;
global using ImageData = ManagedImage;
global using Canvas2 = PageRenderer2;
global using ColorImage = ColorSpaceConverter;
// NativeHandle5.GetMargin/SetMargin's native position (NDoc_get_Pos/put_Pos): `new dad(false, handle)` and
// `.GetHandle()` are NativePoint's (bool noInit, IntPtr) constructor (an existing handle, no reference added) and
// raw handle; NativePoint (the NPoint_ wrapper) is used nowhere else.
global using dad = NativePoint;
// StyleKey.Font holds GradientBrush5's shading ("stores shading, start and end colour in its root style key's Font, Fill
// and Stroke slots"): its one writer stores `(StyleEntry)shading`, its one reader returns `(Shading)Font`; the slot's
// type vb and StyleEntry are that Shading under other names (vb was a member-less placeholder used by this field alone).
// Its twin in the other generation, ImageGlue9's GradientBrush (Brushes.cs: "keeps the pattern in the root StyleKey's
// Font slot, the start colour in its Fill slot and the end colour in its Stroke slot"), stores a Bitmap2 there without a
// cast: Bitmap2 (a member-less placeholder used by that class alone) is the same slot type.
global using vb = Shading;
global using StyleEntry = Shading;
global using Bitmap2 = Shading;
// The edit-text record's align byte (FieldBinding.Style, declared between max length and the left margin as in the SWF
// DefineEditText layout): RecordParser casts it to TextAlignment and RichTextElement hands it to FontObject.SetAlignment,
// which takes the ParagraphAlign; StyleInfo was a member-less placeholder used by that field alone.
global using StyleInfo = ParagraphAlign;
global using TextAlignment = ParagraphAlign;
// PdfColor.ColorSpace's type, read as PdfColor.Space by Annotation and as ColorSpaceKind2 elsewhere (see PdfColor.Enums.cs).
global using ColorSpaceKind2 = PdfColor.Space;
// TextStyle3.CharacterUsage's type, set as CharacterUsageMode by ShapeRenderer and read as UsageLevel by TemplateSearcher.
global using CharacterUsageMode = UsageLevel;
