// The project-wide usings the files without using directives rely on.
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
// StyleKey.Font holds a gradient brush's shading (or pattern) in its root style key: the slot's type is Shading.
global using vb = Shading;
global using StyleEntry = Shading;
global using Bitmap2 = Shading;
// The edit-text record's align byte: RecordParser casts it to TextAlignment, FontObject.SetAlignment takes it.
global using StyleInfo = ParagraphAlign;
global using TextAlignment = ParagraphAlign;
// PdfColor.ColorSpace's type, read as PdfColor.Space by Annotation and as ColorSpaceKind2 elsewhere (see PdfColor.Enums.cs).
global using ColorSpaceKind2 = PdfColor.Space;
// TextStyle3.CharacterUsage's type, set as CharacterUsageMode by ShapeRenderer and read as UsageLevel by TemplateSearcher.
global using CharacterUsageMode = UsageLevel;
