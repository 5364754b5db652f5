using System.Globalization;
using WebAlvetor.IG.Atoms;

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
