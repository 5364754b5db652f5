// The project-wide usings the files without using directives rely on.
global using System;
global using System.Diagnostics;
global using System.IO;
// Classes the callers name otherwise than their declarations.
global using IGException = WebAlvetor.ImageGlue.Internal.IGException;
global using PointListAdapter = GeometryAccessors;
global using KeyCode = bjs;
global using Utilities = WebAlvetor.ImageGlue.Internal.Utilities;
global using AngleConverter = MathUtil;
global using XColor = WebAlvetor.ImageGlue7.XColor;
global using Evaluator = RegisterOperandBase;
global using StringTable = ManifestStrings;
global using ImageData = ManagedImage;
global using Canvas2 = PageRenderer2;
// The edit-text record's align byte: RecordParser casts it to TextAlignment, FontObject.SetAlignment takes it.
global using TextAlignment = ParagraphAlign;
// PdfColor.ColorSpace's type, read as PdfColor.Space by Annotation and as ColorSpaceKind2 elsewhere (see PdfColor.Enums.cs).
global using ColorSpaceKind2 = PdfColor.Space;
// TextStyle3.CharacterUsage's type, set as CharacterUsageMode by ShapeRenderer and read as UsageLevel by TemplateSearcher.
global using CharacterUsageMode = UsageLevel;
