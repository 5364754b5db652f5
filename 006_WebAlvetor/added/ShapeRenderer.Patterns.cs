using System.Globalization;
using WebAlvetor.IG.Atoms;

// Restored for the build: CreatePattern(pixmap, matrix), ported from the older copy's GetTilingPattern
// (030_WebAlvetor/src/WebAlvetor/FlashEngine/SwfPdfRenderer.cs, rule 1; CreateTiledFill is GetTilingPatternColor's twin
// and calls it at the same two points, the mask pattern with the fill's own matrix): a tiling pattern stream one image
// large (BBox 0 0 w h, XStep w, YStep h) painting the image as its one XObject, with the matrix when given (its six
// values in the order CreateGradientFill writes an ILayoutMetrics matrix: GetRight, GetWidth, GetHeight, GetBottom,
// GetLeft, GetTop = ScaleX, RotateSkew0, RotateSkew1, ScaleY, TranslateX, TranslateY).
// The older copy writes the PDF names as plain text where 006 hides its strings. Ids are used where 006 shows the same
// name in the same role: Matrix -42045357 (CreateGradientFill's matrix entry), DeviceRGB -42065539 (the base of the
// Indexed colour spaces ShapeRenderer builds, [/Indexed base hival lookup], ISO 32000-1 8.6.6.3). The others are not
// shown: each is a placeholder naming itself (as StringDecoder answers "[string <id>]"), never the real text; so is
// the content format (hidden in the older copy too: StringTable.Get(1274232502)) and the new object's text (the older
// NewStreamObject argument).
internal sealed partial class ShapeRenderer
{
	private static class PatternNames
	{
		internal const string PatternObject = "[name TilingPatternObject]";
		internal const string ProcSet = "[name ProcSet]";
		internal const string Pattern = "[name Pattern]";
		internal const string Image = "[name Image]";
		internal const string DctDecode = "[name DCTDecode]";
		internal const string XObject = "[name XObject]";
		internal const string Resources = "[name Resources]";
		internal const string BBox = "[name BBox]";
		internal const string XStep = "[name XStep]";
		internal const string YStep = "[name YStep]";
		internal const string ImagePrefix = "[name ImagePrefix]";
		internal const string Content = "[string TilingPatternContent]";
	}

	private StreamObject CreatePattern(PixMap pixmap, ILayoutMetrics matrix) {
		StreamObject pattern = context.FindObject(PatternNames.PatternObject);
		if (pattern == null) {
			return null;
		}
		DictAtom dict = pattern.Content as DictAtom;
		if (dict == null) {
			return null;
		}
		ArrayAtom array;
		if (matrix != null) {
			array = new ArrayAtom();
			array.Append(matrix.GetRight());
			array.Append(matrix.GetWidth());
			array.Append(matrix.GetHeight());
			array.Append(matrix.GetBottom());
			array.Append(matrix.GetLeft());
			array.Append(matrix.GetTop());
			dict[ManifestStrings.ResolveString(-42045357)] = array;
		}
		array = new ArrayAtom();
		array.Append(new NameAtom(PatternNames.Pattern));
		array.Append(new NameAtom(PatternNames.Image));
		array.Append(new NameAtom(ManifestStrings.ResolveString(-42065539)));
		array.Append(new NameAtom(PatternNames.DctDecode));
		DictAtom resources = new DictAtom();
		resources[PatternNames.ProcSet] = array;
		DictAtom xobjects = new DictAtom();
		string name = PatternNames.ImagePrefix + pixmap.ObjectId.ToString(NumberFormatInfo.InvariantInfo);
		xobjects[name] = new ReferenceAtom2(pixmap);
		resources[PatternNames.XObject] = xobjects;
		dict[PatternNames.Resources] = resources;
		int w = pixmap.Width, h = pixmap.Height;
		array = new ArrayAtom();
		array.Append(0);
		array.Append(0);
		array.Append(w);
		array.Append(h);
		dict[PatternNames.BBox] = array;
		// The steps equal the image size, so tiles meet edge to edge.
		dict[PatternNames.XStep, int.MaxValue] = w;
		dict[PatternNames.YStep, int.MaxValue] = h;
		pattern.WriteText(string.Format(PatternNames.Content, NumberAtom.FormatNumber(w), NumberAtom.FormatNumber(-h), NumberAtom.FormatNumber(h), name));
		return pattern;
	}
}
