/*
 * Turns compact path strings into command buffers and recognises when a built path is an
 * axis-aligned rectangle. The other classes cover several separate jobs: writing a scaled value
 * plus font-program data, a go-to action that jumps to an index, element wrappers that read and
 * write named entries, an annotation that embeds a PDF from a base64 data URI or a file, and a
 * destination element that builds and reads a destination array. PathGeometry2 builds its path
 * lazily and caches both the path and its rectangle bounds. The destination array's layout is
 * fixed by the order SetDestination adds items in, and its getters read those positions.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PathGeometry2 {
	public PageContents Owner;
	public int Index;
	public AffineMatrix Matrix;
	public string Label;
	public string PathData;
	
	/// <summary>
	/// Passed to BuildPath as a transform string; when it parses to a matrix, that matrix is
	/// applied to every point before Matrix is.
	/// </summary>
	public string Key;
	/// <summary>
	/// Cache filled on the first GetPath call that has a non-null Matrix; stays null while Matrix
	/// is null.
	/// </summary>
	private CommandBuffer path;
	/// <summary>
	/// Set together with path; null when the built path is not a simple axis-aligned rectangle.
	/// </summary>
	private BoundingRect? bounds;
	
	public PathGeometry2() {
	}
	
	/// <summary>
	/// Builds the path at most once, and only after Matrix is set; later calls return the cached
	/// buffer even if PathData or Matrix change afterwards.
	/// </summary>
	public CommandBuffer GetPath() {
		if (path == null && Matrix != null) {
			path = BuildPath(PathData, true, Matrix, Key);
			bounds = GetRectBounds(path);
		}
		return path;
	}

	/// <summary>
	/// Calls GetPath first so that bounds is filled in before it is read.
	/// </summary>
	public BoundingRect? GetBounds() {
		GetPath();
		return bounds;
	}

	/// <summary>
	/// Each command letter M, L, C or Z takes the coordinate text up to the next command letter.
	/// For "M0 0L10 0Z" it reads "0 0" for M, "10 0" for L and an empty string for Z. Returns null
	/// when data is null or empty.
	/// </summary>
	private static CommandBuffer BuildPath(string data, bool close, AffineMatrix matrix, string transform) {
		CommandBuffer result = null;
		if (data != null && data.Length > 0) {
			PointD2[] points;
			PointD2 current = default(PointD2);
			bool open = false;
			bik parsed = string.IsNullOrEmpty(transform) ? null : new bik(transform);
			// A transform string that fails to parse, or whose matrix fails the
			// __na3753bf27ca8919cb24d3347 check, adds no extra step.
			Matrix2 extra = parsed != null && !parsed.uwx().__na3753bf27ca8919cb24d3347() ? parsed.uwx() : null;
			result = new CommandBuffer();
			int start = 0;
			char[] commands = new char[] { 'M', 'L', 'C', 'Z' };
			while (true) {
				int index = (start < data.Length) ? data.IndexOfAny(commands, start) : -1;
				if (index < 0)
					break;
				// With no later command letter, the segment runs to the end of the string.
				int next = ((index + 1 < data.Length) ? data.IndexOfAny(commands, index + 1) : -1);
				if (next < 0)
					next = data.Length;
				points = anf.pia((next > index) ? data.Substring(index + 1, next - index - 1) : string.Empty);
				// The transform-string matrix is applied first and Matrix second, so the order
				// matters when both are present.
				if (points.Length != 0) {
					if (extra != null)
						anf.pib(extra, points);
					if (matrix != null) {
						anf.pib(matrix.zca, points);
						global::System.GC.KeepAlive(matrix);
					}
				}
				// current carries each segment's end point into the next L or C, which needs it as
				// its start.
				switch (data[index]) {
					case 'M':
						// A move ends any subpath that was drawn so far before a new one starts.
						if (open)
							result.Commit();

						current = points[0];
						open = false;
						break;
					case 'L':
						// Both end points go through anf.phz with 100.0 before they are stored.
						result.AddPair(anf.phz(current, 100.0), anf.phz(points[0], 100.0));
						current = points[0];
						open = true;
						break;
					case 'C':
						// Cubic segments use the current point plus three parsed points, and the
						// third point becomes the new current point.
						result.AddQuad(anf.phz(current, 100.0), anf.phz(points[0], 100.0), anf.phz(points[1], 100.0), anf.phz(points[2], 100.0));
						current = points[2];
						open = true;
						break;
					case 'Z':
						if (open)
							result.Reset();

						open = false;
						break;
				}
				// Moves past the segment just read; index + 1 stops the loop from finding the same
				// letter again.
				start = ((next > index) ? next : (index + 1));
			}
			// With close set, a subpath left open at the end is handled the same way as an
			// explicit Z.
			if (close && open)
				result.Reset();

		}
		return result;
	}

	/// <summary>
	/// Returns bounds only for a move followed by 3 to 9 lines whose last command carries the 128
	/// flag, where each edge is horizontal or vertical and every turn goes the same way.
	/// </summary>
	private static BoundingRect? GetRectBounds(CommandBuffer commands) {
		if (commands.GetCommandCount() < 4 || commands.GetCommandCount() > 10)
			return null;
		List<PointD2> corners = new List<PointD2>(commands.GetCommandCount() + 1);
		for (int i = 0; i < commands.GetCommandCount(); i++) {
			// The low three bits give the command kind: 0 must be first and 1 must follow.
			int kind = commands.ToArray()[i] & 7;
			if (i == 0 && kind != 0)
				return null;

			if (i > 0 && kind != 1)
				return null;

			if (i == commands.GetCommandCount() - 1 && (commands.ToArray()[i] & 128) == 0)
				return null;

			corners.Add(commands.GetCommands().GetItem(i));
		}
		// Adding the first corner again closes the loop, so the edge back to the start is checked
		// too.
		corners.Add(commands.GetCommands().GetItem(0));
		Side? lastSide = null;
		bool? clockwise = null;
		int sides = 0;
		// Coordinate changes smaller than epsilon are ignored, so a point repeated within epsilon
		// adds no edge.
		double epsilon = EngineSettings.GetEpsilon();
		double minX = double.MaxValue;
		double maxX = double.MinValue;
		double minY = double.MaxValue;
		double maxY = double.MinValue;
		for (int i = 0; i < corners.Count; i++) {
			PointD2 point = corners[i];
			minX = global::System.Math.Min(minX, point.agai);
			maxX = global::System.Math.Max(maxX, point.agai);
			minY = global::System.Math.Min(minY, point.Y);
			maxY = global::System.Math.Max(maxY, point.Y);
			if (sides == 0)
				sides = 1;
			else {
				PointD2 previous = corners[i - 1];
				// An edge that moves in both X and Y is diagonal, which rules out a rectangle.
				bool movesX = global::System.Math.Abs(point.agai - previous.agai) >= epsilon;
				bool movesY = global::System.Math.Abs(point.Y - previous.Y) >= epsilon;
				if (movesX || movesY) {
					if (movesX && movesY)
						return null;

					// Top means Y decreases from the previous point.
					Side side = movesX ? ((point.agai > previous.agai) ? Side.Right : Side.Left) : ((point.Y < previous.Y) ? Side.Top : Side.Bottom);
					if (lastSide.HasValue) {
						// The sides form a cycle in which Top is followed by Right; following and
						// preceding are the neighbours of the last side in each direction.
						Side following = ((lastSide.Value == Side.Top) ? Side.Right : (lastSide.Value + 1));
						Side preceding = ((lastSide.Value == Side.Right) ? Side.Top : (lastSide.Value - 1));
						// The first turn sets the winding; an edge that is neither a neighbour nor
						// a straight continuation rejects the shape.
						if (!clockwise.HasValue) {
							if (side == following)
								clockwise = true;
							else if (side == preceding)
								clockwise = false;
							else if (side != lastSide)
								return null;
						}
						// Edges that continue the same side are allowed without counting, so
						// collinear extra points do not break a rectangle.
						if (clockwise.HasValue) {
							Side expected = (clockwise.Value ? following : preceding);
							if (side == expected)
								sides++;
							else if (side != lastSide)
								return null;
						}
					}
					else
						sides = 2;

					lastSide = side;
				}
			}
		}
		// A rectangle of four edges counts 1 for the first point, 2 for the first edge, then 3, 4
		// and 5 for the turns; 5 % 4 == 1 passes.
		if (sides > 1 && sides % 4 == 1)
			return new BoundingRect(minX, minY, maxX - minX, maxY - minY);

		return null;
	}
}

/// <summary>
/// Both GetSize and Write dereference stream, so SetStream must be called first; Write also needs
/// SetFilter whenever the program's ahgo() is 0.
/// </summary>
internal sealed class ObjectEncoder {
	private double scale;
	private FontProgram stream;
	private FontMetrics filter;
	
	private dle table;

	public ObjectEncoder() {
		table = new dle();
	}

	public double GetScale() {
		return scale;
	}

	public void SetScale(double value) {
		scale = value;
	}

	public FontProgram GetStream() {
		return stream;
	}

	public void SetStream(FontProgram value) {
		stream = value;
	}

	public FontMetrics GetFilter() {
		return filter;
	}

	public void SetFilter(FontMetrics value) {
		filter = value;
	}

	public dle GetTable() {
		return table;
	}

	/// <summary>
	/// Returns a fixed 4 when the program or the table reports a non-zero value; otherwise the
	/// table supplies the size.
	/// </summary>
	public int GetSize() {
		if (stream.ahge() != 0 || table.akmn() != 0)
			return 4;

		return table.aknd();
	}

	/// <summary>
	/// The returned count adds 2 for each value written directly here, plus whatever cf.ejl or
	/// table.akne report.
	/// </summary>
	public uint Write(ByteWriter writer, int level, ref ef state) {
		writer.tpw(MathHelper.aejr(state.eye * scale));
		// Below level 4, only the scaled value and the cf.ejl output are written.
		if (level < 4)
			return 2u + cf.ejl(writer, level, table.akmp());

		FontProgram program = stream;
		// This changes the shared FontProgram held in stream, not a copy, so the change outlives
		// this call.
		if (table.akmn() != 0)
			program.ahgn(true);

		writer.tpw(program.ahge());
		uint size = 4u;
		// The filter value is written only when ahgo() is 0, and 2 is added for it.
		if (program.ahgo() == 0) {
			writer.tpw(filter.aihz);
			size += 2u;
		}
		if (!program.ahgm())
			return size + cf.ejl(writer, level, table.akmp());

		return size + table.akne(writer, level, ref state);
	}
}

/// <summary>
/// ToString always prints the literal "pdf" after the index.
/// </summary>
internal sealed class GoToAction : OperatorBase {
	public int DestinationIndex;

	public GoToAction() {
	}

	public override string ToString() {
		return "page " + DestinationIndex.ToString() + " of " + "pdf" + ".";
	}

	public override OperatorKind ActionType() {
		return OperatorKind.GoToLabel;
	}

	/// <summary>
	/// A negative index makes this a no-op; either way it returns null.
	/// </summary>
	public override ScriptValue Execute(EvalContext context) {
		if (DestinationIndex >= 0)
			context.uqj().aebr(DestinationIndex);

		return null;
	}
}

/// <summary>
/// The parameterless constructor starts the element with algc(true), which the other constructors
/// can override.
/// </summary>
internal sealed class ChoiceFormField : FontElement {
	public ChoiceFormField() {
		algc(true);
	}
	public ChoiceFormField(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this() {
		if (!IsValidFor(atom, context))
			throw new global::System.ArgumentException("msgAtomParentWrongType");

	}
	public ChoiceFormField(ParseContext context)
		: this() {
		if (!IsValidFor(context))
			throw new global::System.ArgumentException("msgCreatedElementWrongType");

	}
	/// <summary>
	/// Runs this() first, so mode Default keeps algc(true), and only Enabled or Disabled changes it
	/// before the source's context is applied.
	/// </summary>
	public ChoiceFormField(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this() {
		if (mode == InitMode.Enabled)
			algc(true);

		if (mode == InitMode.Disabled)
			algc(false);

		__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <summary>
	/// Adds only "src" and "vspace" to the base names, even though GetPropertyCode also recognises
	/// other names.
	/// </summary>
	internal override void CollectPropertyNames(List<string> names) {
		base.CollectPropertyNames(names);
		names.AddRange(new string[2] { "src", "vspace" });
	}

	/// <summary>
	/// Base class codes take priority; only names the base returns None for are mapped here.
	/// </summary>
	public override ElementFlags GetPropertyCode(string name) {
		ElementFlags flags = base.GetPropertyCode(name);
		if (flags != ElementFlags.None)
			return flags;

		if (name == "src" || name == "width" || name == "height")
			return ElementFlags.A;
		if (name == "hspace" || name == "vspace")
			return ElementFlags.F;
		if (name == "usemap")
			return ElementFlags.G;
		return flags;
	}

	/// <summary>
	/// An early return from the first check still runs the finally block, so algk(null) and the
	/// closing writer call always happen.
	/// </summary>
	public override void Serialize(ElementWriter writer) {
		try {
			if (!writer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.Serialize(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d("src");
			string text = GetKind();
			if (text == null)
				writer.__n939bf9a9f8b22deef6899a7c();
			if (text != "" && text != null)
				writer.__nb37deacc37298ade0c624e89(text);

			writer.__n44b977c5a62e178b77d1971d("width");
			GetRequired();
			writer.__n44b977c5a62e178b77d1971d("height");
			GetDefaultValue();
			writer.__n44b977c5a62e178b77d1971d("hspace");
			GetValue2();
			writer.__n44b977c5a62e178b77d1971d("vspace");
			GetExportValue();
			writer.__n44b977c5a62e178b77d1971d("usemap");
			GetText();
		} catch (global::System.Exception ex) {
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		} finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Reads the "width" entry as a nullable bool through alhj; the setters below write the same
	/// keys they read.
	/// </summary>
	public bool? GetRequired() {
		return alhj("width");
	}

	public void SetRequired(bool? value) {
		alhk("width", value);
	}

	public string GetDefaultValue() {
		return alhb("height");
	}

	public void SetDefaultValue(string value) {
		alhc("height", value);
	}

	public string GetValue2() {
		return alhh("hspace");
	}

	public void SetValue2(string value) {
		alhi("hspace", value);
	}

	public string GetExportValue() {
		return alhh("vspace");
	}

	public void SetExportValue(string value) {
		alhi("vspace", value);
	}

	public override string GetText() {
		return alhb("usemap");
	}

	public override void __n048c5489ecde02f6902d19f0(string value) {
		alhc("usemap", value);
	}

	public override void Reset() {
		base.Reset();
	}
}

/// <summary>
/// Like ChoiceFormField, except that algo() must be an AtomDictionary and the single entry "a"
/// holds the text.
/// </summary>
internal sealed class TextFormField : WebAlvetor.IG.Elements.Element {
	public TextFormField() {
		algc(true);
		alge(true);
	}
	public TextFormField(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this() {
		if (!IsValidFor(atom, context))
			throw new global::System.ArgumentException("msgAtomParentWrongType");

	}
	public TextFormField(ParseContext context)
		: this() {
		if (!IsValidFor(context))
			throw new global::System.ArgumentException("msgCreatedElementWrongType");

	}
	public TextFormField(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this() {
		if (mode == InitMode.Enabled)
			algc(true);

		if (mode == InitMode.Disabled)
			algc(false);

		__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <summary>
	/// Passes only if the base check passes and algo() is an AtomDictionary.
	/// </summary>
	public override bool IsValidFor(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
		return base.IsValidFor(atom, context) && algo() is AtomDictionary;
	}

	public override ElementFlags GetEntryType(string name) {
		ElementFlags flags = base.GetEntryType(name);
		if (flags != ElementFlags.None)
			return flags;

		if (name == "a")
			return ElementFlags.A;

		return ElementFlags.None;
	}

	/// <summary>
	/// The text is written after the "a" name only when it is non-empty.
	/// </summary>
	public override void WriteTo(ElementWriter writer) {
		try {
			if (!writer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d("a");
			string text = GetText();
			if (text != "" && text != null)
				writer.__nb37deacc37298ade0c624e89(text);

		} catch (global::System.Exception ex) {
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		} finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetText() {
		return alhb("a");
	}

	public void SetText(string value) {
		alhc("a", value);
	}

	public override void ResetState() {
		base.ResetState();
	}
}

/// <summary>
/// x and y start at 0 so that they hold a value before ReadAttributes runs.
/// </summary>
internal sealed class ImageAnnotation : ButtonEventController {
	private Measurement scaleX;
	private Measurement scaleY;
	private string source;
	private Measurement x = new Measurement(0);
	private Measurement y = new Measurement(0);

	public ImageAnnotation(ElementBase2 owner)
		: base(owner, new ButtonEventController.ButtonEventState()) {
		acsa = "annotStamp";
		ReadAttributes();
	}

	/// <summary>
	/// x, y, scaleX and scaleY all use the same render settings; "embedChts" holds either a PDF
	/// data URI or a file path.
	/// </summary>
	public override void ReadAttributes() {
		base.ReadAttributes();
		RenderSettings settings = GetContext().wae();
		x = PointParser.ParseRecord(acrv.GetAttribute("x"), settings);
		y = PointParser.ParseRecord(acrv.GetAttribute("y"), settings);
		scaleX = PointParser.ParseRecord(acrv.GetAttribute("scaleX"), settings);
		scaleY = PointParser.ParseRecord(acrv.GetAttribute("scaleY"), settings);
		source = acrv.GetAttribute("embedChts");
		string attribute = acrv.GetAttribute("embedChtsScale");
		// A missing scale attribute becomes -1, so the negative check below skips it.
		double scale = ((attribute == null) ? (-1.0) : PointParser.ParsePercent(attribute));
		// A non-negative PrimaryRotation is multiplied by the scale, for example 2 and 0.5 give 1;
		// a negative one is replaced, so -1 and 0.5 give 0.5.
		if (scale >= 0.0) {
			ButtonEventController.ButtonEventState state = (ButtonEventController.ButtonEventState)acsh;
			if (state.PrimaryRotation >= 0.0)
				state.PrimaryRotation *= scale;
			else
				state.PrimaryRotation = scale;
		}
	}

	/// <summary>
	/// Draws nothing without a source, or when the loaded result has amun of 0 or less, which
	/// includes a file that is not found in either place.
	/// </summary>
	public sealed override void Apply(ContentStreamWriter writer, PageState page, DrawArgs args) {
		if (source == null)
			return;

		ConversionResult result = null;
		// The prefix already contains ";base64,", so the search below always finds it.
		if (source.StartsWith("data:application/pdf;base64,", StringComparison.Ordinal)) {
			int index = source.IndexOf(";base64,", StringComparison.Ordinal);
			if (index != -1) {
				// Skips the 8 characters of ";base64," so that only the payload is decoded;
				// malformed base64 throws FormatException.
				index += 8;
				byte[] array = global::System.Convert.FromBase64String(source.Substring(index));
				result = new ConversionResult();
				result.__n431e962aca91ade8a5db3538(array);
			}
		} else {
			// A path that does not exist as given is tried again relative to the directory of the
			// file acrw.wah() names.
			result = new ConversionResult();
			if (PointParser.FileExists(source))
				result.__n4f24ac393d8ee92d28e8d196(source);
			else {
				global::System.IO.FileInfo fileInfo = new global::System.IO.FileInfo(acrw.wah());
				string text = fileInfo.DirectoryName + global::System.IO.Path.DirectorySeparatorChar + source;
				if (PointParser.FileExists(text))
					result.__n4f24ac393d8ee92d28e8d196(text);
			}
		}
		if (result != null && result.amun > 0) {
			ElementBase2.Cursor cursor = ((args == null) ? null : Advance(args));
			Document3 document = writer.GetDocument();
			writer.ClosePath();
			acsg = new Rectangle2();
			// amzj is saved here and restored after drawing, so the placement values set below do
			// not leave a changed amzj behind.
			string savedRect = document.anru.amzj;
			document.anru.amzl = x.ToPoints(page.State.amzo);
			// Y is measured down from the top, so it is subtracted from the height in anrv.
			document.anru.amzk = document.anrv.amzp - y.ToPoints(page.State.amzp);
			document.anru.amzr = Rectangle2.blh.EmbedOnTop;
			document.anru.amzo = scaleX.ToPoints(page.State.amzo);
			document.anru.amzp = scaleY.ToPoints(page.State.amzp);
			acsg.amzj = document.anru.amzj;
			if (Apply(writer, ButtonEventController.DrawMode.X, ButtonEventController.DrawMode.Y) != 0) {
				// Flips the y axis and moves the origin to amzl and amzp before the embedded
				// content is added.
				writer.Transform(1.0, 0.0, 0.0, -1.0, page.State.amzl, page.State.amzp);
				int id = writer.GetDocument().__nb30e358103baa73f6807270a(result);
				string text2 = document.__n76126fbaae91aded22f5007c(id, "f1");
				writer.Append2(text2);
				document.__n039cc3082ed3eba64d31e107(writer.GetDocument().anrm, "!PT_chpx", id);
			}

			writer.CloseAndStroke();
			// Restores the saved amzj after the close-and-stroke call; the cursor taken by Advance
			// is then handed back through SetTarget.
			document.anru.amzj = savedRect;
			if (cursor != null)
				SetTarget(cursor);

		}
	}
}

/// <summary>
/// The destination is held as an AtomList: a page reference at index 0, the fit-type name at index
/// 1, and numbers after that.
/// </summary>
internal sealed class Destination : WebAlvetor.IG.Elements.Element {
	[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element target;

	public Destination() {
	}
	public Destination(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this() {
		if (!IsValidFor(atom, context))
			throw new global::System.ArgumentException("msgAtomParentWrongType");

	}
	public Destination(ParseContext context)
		: this() {
		if (!IsValidFor(context))
			throw new global::System.ArgumentException("msgCreatedElementWrongType");

	}
	public Destination(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this() {
		if (mode == InitMode.Enabled)
			algc(true);

		if (mode == InitMode.Disabled)
			algc(false);

		__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <summary>
	/// Validates the given context by calling IsValidFor against a new AtomList.
	/// </summary>
	protected override void __ne206b58d82add01ce440cdd3(ParseContext context) {
		IsValidFor(new AtomList(), context);
	}

	/// <summary>
	/// Passes only if the base check passes and algo() is an AtomList.
	/// </summary>
	public override bool IsValidFor(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
		return base.IsValidFor(atom, context) && algo() is AtomList;
	}

	/// <summary>
	/// A null ajen() result gets __n939bf9a9f8b22deef6899a7c; otherwise the element is flagged A if
	/// it is a PageElement and Comment if not, then writes itself.
	/// </summary>
	public override void WriteTo(ElementWriter writer) {
		try {
			if (!writer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.WriteTo(writer);
			writer.__n44b977c5a62e178b77d1971d("dest");
			WebAlvetor.IG.Elements.Element element = ajen();
			if (element == null)
				writer.__n939bf9a9f8b22deef6899a7c();
			if (element != null) {
				writer.__n52a982524d8656e421c0c404("dest", element is PageElement ? ElementFlags.A : ElementFlags.Comment);
				element.WriteTo(writer);
			}

			algk(writer);
		} catch (global::System.Exception ex) {
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		} finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch, and None leaves it empty. FitR gets four zeros, XYZ three,
	/// FitH, FitV, FitBH and FitBV one, and Fit and FitB none.
	/// </summary>
	public void SetDestination(PageElement page, DestinationKind kind) {
		algs().Clear();
		if (kind == DestinationKind.None)
			return;

		// Without a page, the reference keeps its default object number.
		ReferenceAtom reference = new ReferenceAtom();
		if (page != null)
			reference.ObjectNumber = page.algq().amud;

		algs().jym(reference);
		algs().jym(new NameAtom(kind.ToString()));
		// FitR adds one zero and then jumps to the XYZ case for three more.
		switch (kind) {
			case DestinationKind.FitR:
				algs().jym(new AtomValue(0));
				goto case DestinationKind.XYZ;
			case DestinationKind.XYZ:
				algs().jym(new AtomValue(0));
				algs().jym(new AtomValue(0));
				algs().jym(new AtomValue(0));
				break;
			case DestinationKind.FitH:
			case DestinationKind.FitV:
			case DestinationKind.FitBH:
			case DestinationKind.FitBV:
				algs().jym(new AtomValue(0));
				break;
		}
	}

	/// <summary>
	/// Index 1 is the fit-type name that SetDestination writes.
	/// </summary>
	public string GetTitle() {
		return alhb(algs(), 1);
	}

	public void SetTitle(string value) {
		alhc(algs(), 1, value);
	}

	/// <summary>
	/// Indexes 2 to 5 are read as nullable doubles; the list may hold fewer items, for example only
	/// two for Fit.
	/// </summary>
	public double? GetLeft() {
		return alhf(algs(), 2);
	}

	public void SetLeft(double? value) {
		alhg(algs(), 2, value);
	}

	public double? GetTop() {
		return alhf(algs(), 3);
	}

	public void SetTop(double? value) {
		alhg(algs(), 3, value);
	}

	public double? GetZoom() {
		return alhf(algs(), 4);
	}

	public void SetZoom(double? value) {
		alhg(algs(), 4, value);
	}

	public double? GetRight() {
		return alhf(algs(), 5);
	}

	public void SetRight(double? value) {
		alhg(algs(), 5, value);
	}

	public override void ResetState() {
		base.ResetState();
		target = null;
	}

	/// <summary>
	/// Anything other than an AtomList gives None.
	/// </summary>
	internal static DestinationKind ParseFitType(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
		if (atom is AtomList)
			return ParseFitType(atom as AtomList, context);

		return DestinationKind.None;
	}

	/// <summary>
	/// Index 1 is resolved through context.nxd before the type test, so [ref, /FitH, 700] gives
	/// FitH while a list shorter than 2 gives None.
	/// </summary>
	internal static DestinationKind ParseFitType(AtomList list, ParseContext context) {
		if (list != null && list.Count >= 2) {
			WebAlvetor.IG.Atoms.Atom item = context.nxd(list[1]);
			if (item is NameAtom)
				return ParseFitType((NameAtom)item, context);

		}
		return DestinationKind.None;
	}

	internal static DestinationKind ParseFitType(NameAtom name, ParseContext context) {
		string text = WebAlvetor.IG.Atoms.Atom.albc(name);
		if (text != null)
			return ParseFitType(text);

		return DestinationKind.None;
	}

	/// <summary>
	/// Matching is exact and case-sensitive, so "fith" or any unknown name gives None.
	/// </summary>
	internal static DestinationKind ParseFitType(string name) {
		if (!string.IsNullOrEmpty(name) && name != null) {
			if (name == "XYZ")
				return DestinationKind.XYZ;

			if (name != "Fit")
				if (!(name == "FitH"))
					if (!(name == "FitV"))
						if (!(name == "FitR"))
							if (!(name == "FitB"))
								if (!(name == "FitBH"))
									if (name == "FitBV")
										return DestinationKind.FitBV;
									else
										return DestinationKind.None;
								else
									return DestinationKind.FitBH;
							else
								return DestinationKind.FitB;
						else
							return DestinationKind.FitR;
					else
						return DestinationKind.FitV;
				else
					return DestinationKind.FitH;
			else
				return DestinationKind.Fit;
		}
		return DestinationKind.None;
	}

	private static class DestinationCache {
		public static WebAlvetor.IG.Elements.Element.ElementDefault Instance;
	}
}

internal sealed class PatternContext : dcr {
	public FloatBox Box;
	public int Index;

	public PatternContext() {
	}
}

/// <summary>
/// Y is measured from the bottom, and Describe turns it into a top-based value.
/// </summary>
internal sealed class FloatBox {
	public float X;
	public float Y;
	public float Width;
	public float Height;

	public FloatBox(float x, float y, float width, float height) {
		X = x;
		Y = y;
		Width = width;
		Height = height;
	}

	/// <summary>
	/// With a page height of 792 and a box (10, 20, 100, 50), this gives "Rect,[10 772 110 722]";
	/// the invariant culture keeps '.' as the decimal separator.
	/// </summary>
	public string Describe(double pageHeight) {
		double top = pageHeight - (double)Y;
		return string.Format(global::System.Globalization.NumberFormatInfo.InvariantInfo, "Rect,[{0} {1} {2} {3}]", X, top, X + Width, top - Height);
	}
}

/// <summary>
/// ImageAnnotation.Apply reads amzo, amzp and amzl from State for the page size and offset.
/// </summary>
internal sealed class PageState {
	public Rectangle2 State = new Rectangle2();

	public PageState() {
	}
}
