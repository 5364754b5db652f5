/*
 * Gathers several helpers used when exporting drawn pages. ExpressionBuilder splits value
 * resolvers into groups, attaches optional extra blocks to each group, and sums the sizes their
 * Evaluate calls report. Bounds2 is a plain integer rectangle. XmlExporter takes page, text, image
 * and state callbacks through ChangeInfo and hands drawable content to a ModelExporter as it
 * arrives. It writes the whole XML document and its side files only at EndDocument, so SaveTo must
 * come first, then the per-page calls. TileFileWriter writes a geometry's image to a file once and
 * keeps the clip bounds it is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

/// <summary>
/// Indexed entry whose kind is always SpecialCode; Owner links it to a geometry object.
/// </summary>
internal sealed class SpecialCodeRecord : IndexedEntry
{
	public GeometryBase Owner;

	public override ElementKind2 Holder()
	{
		return ElementKind2.SpecialCode;
	}
}

/// <summary>
/// Items are split into groups by FixedResultStep.Instance markers. The markers are not stored;
/// only the item count at which each group ends is kept. Each group may also own a Slot holding a
/// prefix and suffix block, which are emitted after the group's items.
/// </summary>
internal sealed class ExpressionBuilder
{
	/// <summary>
	/// Non-marker resolvers in append order, shared by all groups; group boundaries are indexes
	/// into this list.
	/// </summary>
	private List<ValueResolver> items;

	/// <summary>
	/// Each entry is items.Count at the moment a marker arrived, so the list never decreases; two
	/// markers in a row give an equal pair, which means an empty group.
	/// </summary>
	private List<int> groupEnds;

	/// <summary>
	/// Indexed by group number; earlier groups that never asked for a block hold null so the
	/// current group's slot stays at index groupEnds.Count.
	/// </summary>
	private List<Slot> slots;

	public ExpressionBuilder()
	{
		items = new List<ValueResolver>();
		groupEnds = new List<int>();
		slots = new List<Slot>();
	}

	public int ItemCount()
	{
		return items.Count;
	}

	/// <summary>
	/// Counts closed groups, plus one open group when items follow the last marker. Example: 5
	/// items with ends [2,5] gives 2, with ends [2] gives 2; no markers at all gives 1 even when
	/// empty.
	/// </summary>
	public int GroupCount()
	{
		if (groupEnds.Count > 0)
		{
			if (groupEnds[groupEnds.Count - 1] < items.Count)
			{
				return groupEnds.Count + 1;
			}
			return groupEnds.Count;
		}
		return 1;
	}

	/// <summary>
	/// A slot at index groupEnds.Count exists only once GetCurrentSlot has run for the open group,
	/// so this is true only when that group already owns a slot.
	/// </summary>
	public bool HasPendingSlot()
	{
		if (slots.Count > groupEnds.Count)
		{
			return slots[slots.Count - 1] != null;
		}
		return false;
	}

	/// <summary>
	/// Created lazily on the open group's slot; later calls in the same group return the same
	/// writer, so callers keep adding to one block.
	/// </summary>
	public ActionListWriter GetPrimaryBlock()
	{
		Slot slot = GetCurrentSlot();
		if (slot.Suffix == null)
		{
			slot.Suffix = new ActionListWriter();
		}
		return slot.Suffix;
	}

	/// <summary>
	/// Same lazy rule as GetPrimaryBlock, but for the prefix block, which ComputeSizeRange emits
	/// before the suffix.
	/// </summary>
	public ValueListWriter GetSecondaryBlock()
	{
		Slot slot = GetCurrentSlot();
		if (slot.Prefix == null)
		{
			slot.Prefix = new ValueListWriter();
		}
		return slot.Prefix;
	}

	/// <summary>
	/// Returns the open group's slot, creating it when missing and padding with nulls for skipped
	/// groups. Example: 3 group ends and 1 slot gives num 4, then 3 after subtraction; the loop
	/// adds 2 nulls and the new slot lands at index 3.
	/// </summary>
	private Slot GetCurrentSlot()
	{
		if (slots.Count > groupEnds.Count)
		{
			return slots[slots.Count - 1];
		}
		int num = groupEnds.Count + 1;
		if (slots.Count < num)
		{
			slots.Capacity = num;
		}
		num -= slots.Count;
		// Pre-decrement adds one null fewer than the gap, leaving the last position for the new
		// slot.
		while (--num > 0)
		{
			slots.Add(null);
		}
		Slot slot = new Slot();
		slots.Add(slot);
		return slot;
	}

	/// <summary>
	/// Clears all three lists together; clearing only some would leave group ends or slots pointing
	/// past the items.
	/// </summary>
	public void Reset()
	{
		items.Clear();
		groupEnds.Clear();
		slots.Clear();
	}

	/// <summary>
	/// A marker closes the current group at the present item count instead of being stored;
	/// ComputeSizeRange emits one marker after each group.
	/// </summary>
	public void AppendItem(ValueResolver item)
	{
		if (item == FixedResultStep.Instance)
		{
			groupEnds.Add(items.Count);
		}
		else
		{
			items.Add(item);
		}
	}

	/// <summary>
	/// Writes the header, reserves a four-byte size field, writes id and group count, emits every
	/// group, then back-patches the size. The size covers the id and count (4 bytes) plus the body.
	/// The pointer starts two bytes before the size field, and its length adds 6 for those two
	/// bytes and the size field itself.
	/// </summary>
	public RecordPointer WriteBlock(PackedBitWriter writer, ushort id, ushort maxValue)
	{
		writer.WriteInt16WithOperand(63u, ElementKind2.Expression);
		long num = writer.GetPosition();
		writer.WriteUInt32(0u);
		writer.WriteUInt16(id);
		// Passing a nonzero maxValue through skips the scan in ComputeSizeRange.
		int num2 = GroupCount();
		writer.WriteUInt16((ushort)num2);
		uint size = 4u + ComputeSizeRange(writer, num2, true, maxValue);
		writer.WriteUInt32At(num, size);
		return new RecordPointer(id, num - 2, 6u + size);
	}

	/// <summary>
	/// Covers all groups, computes maxValue, and includes the terminator.
	/// </summary>
	public uint ComputeSize(PackedBitWriter writer)
	{
		return ComputeSizeRange(writer, GroupCount());
	}

	/// <summary>
	/// Sums what each step's Evaluate returns over the first elementsLength groups, all sharing one
	/// ItemSequence. When maxValue is 0 it is derived first from the items in range, so the
	/// sequence is sized before any Evaluate call.
	/// </summary>
	public uint ComputeSizeRange(PackedBitWriter writer, int elementsLength, bool includeTerminator = true, ushort maxValue = 0, List<JumpRecord.ShortPair> pairs = null)
	{
		// Number of closed groups inside the range; a range longer than this also takes in the
		// trailing open group.
		int num = Math.Min(elementsLength, groupEnds.Count);
		if (maxValue == 0)
		{
			maxValue = 1;
			ushort num2 = 0;
			ushort value = 0;
			int i = 0;
			// The scan ends at the last covered group's end index, or at the end of items when the
			// open group is included.
			for (int num3 = ((elementsLength > num) ? items.Count : groupEnds[num - 1]); i < num3; i++)
			{
				if (!items[i].TryUpdate(ref value))
				{
					continue;
				}
				// Value is unsigned, so this counts resolvers that report 0. The result is the
				// largest of 1, the largest positive value and that count. Example: 3,0,0,0,0
				// gives max 3 and count 4, so maxValue is 4.
				if (value <= 0)
				{
					num2 = (ushort)(num2 + 1);
				}
				else if (value > maxValue)
				{
					maxValue = value;
				}
			}
			if (num2 > maxValue)
			{
				maxValue = num2;
			}
		}
		uint num4 = 0u;
		// Shared by every Evaluate below, so items, blocks and markers all see one sequence state
		// in emission order.
		ItemSequence sequence = new ItemSequence(maxValue, pairs);
		int num5 = 0;
		// For each closed group, in order: its items, then prefix, then suffix, then one marker.
		for (int j = 0; j < num; j++)
		{
			int num6 = groupEnds[j];
			for (; num5 < num6; num5++)
			{
				num4 += items[num5].Evaluate(writer, sequence);
			}
			if (slots.Count > j && slots[j] != null)
			{
				Slot slot = slots[j];
				if (slot.Prefix != null)
				{
					num4 += slot.Prefix.Evaluate(writer, sequence);
				}
				if (slot.Suffix != null)
				{
					num4 += slot.Suffix.Evaluate(writer, sequence);
				}
			}
			num4 += FixedResultStep.Instance.Evaluate(writer, sequence);
		}
		// The open group follows the same order; its slot, when present, is the last slot, which
		// GetCurrentSlot always creates non-null.
		if (elementsLength > num)
		{
			for (; num5 < items.Count; num5++)
			{
				num4 += items[num5].Evaluate(writer, sequence);
			}
			if (slots.Count > num)
			{
				Slot slot2 = slots[num];
				if (slot2.Prefix != null)
				{
					num4 += slot2.Prefix.Evaluate(writer, sequence);
				}
				if (slot2.Suffix != null)
				{
					num4 += slot2.Suffix.Evaluate(writer, sequence);
				}
			}
			num4 += FixedResultStep.Instance.Evaluate(writer, sequence);
		}
		if (!includeTerminator)
		{
			return num4;
		}
		// One terminator closes the whole range, after all groups.
		return num4 + NoOpOperator.Instance.Evaluate(writer, sequence);
	}

	/// <summary>
	/// Both fields start null and are filled only through GetSecondaryBlock and GetPrimaryBlock.
	/// </summary>
	private sealed class Slot
	{
		public ValueListWriter Prefix;

		public ActionListWriter Suffix;
	}
}

[StructLayout(LayoutKind.Auto)]
internal partial struct Bounds2 : IEquatable<Bounds2>
{
	/// <summary>
	/// Width and Height are not checked, so negative sizes are kept as given.
	/// </summary>
	public int X;

	public int Y;

	public int Width;

	public int Height;

	public Bounds2(int x, int y, int width, int height)
	{
		X = x;
		Y = y;
		Width = width;
		Height = height;
	}

	public int Left()
	{
		return X;
	}

	/// <summary>
	/// Exclusive edge computed as X + Width, e.g. X 10 and Width 5 gives 15; int arithmetic wraps
	/// on overflow in the default unchecked context.
	/// </summary>
	public int Right()
	{
		return X + Width;
	}

	public int Top()
	{
		return Y;
	}

	public int Bottom()
	{
		return Y + Height;
	}

	public IntPoint4 GetSize()
	{
		return new IntPoint4(Width, Height);
	}

	public void SetSize(IntPoint4 size)
	{
		Width = size.X;
		Height = size.Y;
	}

	public IntPair GetLocation()
	{
		return new IntPair(X, Y);
	}

	public void SetLocation(IntPair location)
	{
		X = location.First;
		Y = location.Second;
	}

	public IntPair TopRight()
	{
		return new IntPair(X + Width, Y);
	}

	public IntPair BottomLeft()
	{
		return new IntPair(X, Y + Height);
	}

	public IntPair BottomRight()
	{
		return new IntPair(X + Width, Y + Height);
	}

	/// <summary>
	/// Uses ValueType's field-by-field comparison, so a boxed Bounds2 with equal fields is equal
	/// and any other type is not.
	/// </summary>
	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	/// <summary>
	/// Compares all four fields; the operators below apply the same rule, with != as its exact
	/// negation.
	/// </summary>
	public bool Equals(Bounds2 other)
	{
		if (X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width))
		{
			return Height.Equals(other.Height);
		}
		return false;
	}

	public static bool operator ==(Bounds2 left, Bounds2 right)
	{
		return left.X == right.X && left.Y == right.Y && left.Width == right.Width && left.Height == right.Height;
	}

	public static bool operator !=(Bounds2 left, Bounds2 right)
	{
		if (left.X == right.X && left.Y == right.Y && left.Width == right.Width)
		{
			return left.Height != right.Height;
		}
		return true;
	}
}

/// <summary>
/// Each ChangeInfo callback updates page layout, drawing state or the ModelExporter's surfaces.
/// Nothing is written to the XML writer until EndDocument calls WriteSequence.
/// </summary>
internal sealed class XmlExporter<T0, T1> : ChangeInfo, IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
	/// <summary>
	/// Defaults set by the constructor below; many values are only copied into ConfigFileWriter
	/// options under other names in WriteConfigReference.
	/// </summary>
	internal sealed class ExportOptions
	{
		public Color32 BackgroundColor;

		public bool UseTiling;

		public bool Compress;

		public bool KeepPageBreaks;

		public Color32 BorderColor;

		public bool InlineOutput;

		public bool ExportFlatten;

		public bool ShowBorders;

		public bool ShowGrid;

		public double MinScale;

		public double MaxScale;

		public bool ShowText;

		public bool ShowImages;

		public double Padding;

		public string Title;

		public string Subtitle;

		public string Author;

		public string Keywords;

		public bool EmbedFonts;

		public double Dpi;

		public bool ShowLinks;

		public double MaxTileCount;

		public Color32 GridColor;

		public string ResourceDirectory;

		public ExportOptions()
		{
			// All four bytes 255; used as the plain background surface color when tiling is off or
			// there is no texture.
			BackgroundColor = Color32.FromBytes(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			UseTiling = true;
			KeepPageBreaks = true;
			Compress = false;
			BorderColor = Color32.FromBytes(byte.MaxValue, 51, 51, 51);
			InlineOutput = false;
			ExportFlatten = false;
			ShowBorders = true;
			ShowGrid = false;
			MinScale = 45.0;
			MaxScale = 1200.0;
			ShowText = true;
			ShowImages = true;
			Padding = 50.0;
			Title = ManifestStrings.ResolveString(-42024130);
			Subtitle = string.Empty;
			Author = ManifestStrings.ResolveString(-42461585);
			Keywords = ManifestStrings.ResolveString(-42461574);
			EmbedFonts = false;
			Dpi = 300.0;
			ShowLinks = false;
			MaxTileCount = 1000.0;
			GridColor = Color32.FromBytes(byte.MaxValue, 200, 200, 200);
			ResourceDirectory = string.Empty;
		}
	}

	private PdfImageSupport.ImageFlags imageFlags;

	private PdfImageSupport.DisposableResource resource;

	private string outputDirectory;

	private string linkDirectory;

	private string title;

	private ExportOptions options;

	private ShaderXmlWriter shaderWriter;

	private XmlWriter writer;

	private int quality;

	/// <summary>
	/// Drawing state pushed and popped by SaveState and RestoreState; AddResource and AddFilter
	/// read its current frame.
	/// </summary>
	private StateStack<T0, T1> stateStack;

	private FormatKind formatKind;

	private FlowLayout layout;

	private PageScaler scaler;

	private XRect2 pageRect;

	private ModelExporter<T0, T1> modelExporter;

	private List<int> selectedPages;

	/// <summary>
	/// Starts true so drawing calls before the first accepted page are dropped; SetOptions updates
	/// it per page.
	/// </summary>
	private bool skipPage;

	/// <summary>
	/// The exporter owns documentModel and disposes it in Dispose. Quality 75 holds only until
	/// SaveTo replaces it from the document's save options.
	/// </summary>
	public XmlExporter(PdfImageSupport.DisposableResource documentModel, ExportOptions convertPageStabilizationOptions = null)
	{
		resource = documentModel;
		imageFlags = resource.Process(PdfImageSupport.ImageFlags.Export);
		options = convertPageStabilizationOptions ?? new ExportOptions();
		quality = 75;
		stateStack = new StateStack<T0, T1>();
		formatKind = FormatKind.Xml;
		layout = new FlowLayout(8.0);
		scaler = new PageScaler();
		skipPage = true;
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Disposes the ModelExporter built in SaveTo and the owned resource; the XML writer is closed
	/// by EndDocument, not here.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (modelExporter != null)
			{
				modelExporter.Dispose();
			}
			if (resource != null)
			{
				resource.Dispose();
			}
		}
		GC.KeepAlive(this);
	}

	FormatKind ChangeInfo.GetResult()
	{
		return formatKind;
	}

	/// <summary>
	/// Must run before any page callback: it creates modelExporter, writer and selectedPages, which
	/// the later callbacks use.
	/// </summary>
	void ChangeInfo.SaveTo(Document2 document, Stream stream)
	{
		quality = document.SaveOptionsProperty.Quality;
		string text = LayoutHelpers.ResolveOutputPath(document, stream, out outputDirectory, out linkDirectory);
		LayoutHelpers.PrepareDirectory(outputDirectory, true);
		// Falls back to the output file name without extension only when the document gives no
		// title and a path was resolved.
		if (!LayoutHelpers.TryGetTitle(document, out title) && text != null)
		{
			title = Path.GetFileNameWithoutExtension(text);
		}
		// The first value becomes the scaler's scale and the second its zoom; WriteShaders later
		// reads both back as Scale and Density.
		LayoutHelpers.GetResolutionScale(document, out var scaleX, out var scaleY);
		scaler.SetScale(scaleX);
		scaler.SetZoom(scaleY);
		ModelExporter<T0, T1>.ExportOptions value = default(ModelExporter<T0, T1>.ExportOptions);
		value.modelName = ManifestStrings.ResolveString(-42461580);
		value.sceneName = ManifestStrings.ResolveString(-42461625);
		value.outputDirectory = outputDirectory;
		value.linkDirectory = linkDirectory;
		// Uses ResourceDirectory only when it names an existing directory, otherwise the parent of
		// the output directory.
		value.sourceIndex = ((options.ResourceDirectory != null && Directory.Exists(options.ResourceDirectory)) ? options.ResourceDirectory : Directory.GetParent(outputDirectory).FullName);
		value.useSourceColor = options.Compress;
		value.useOverlay = true;
		value.useLighting = true;
		value.mergeParts = true;
		modelExporter = new ModelExporter<T0, T1>(in value);
		modelExporter.UpdateTextureFlag();
		XmlWriterSettings settings = new XmlWriterSettings
		{
			Indent = true
		};
		writer = XmlWriter.Create(stream, settings);
		selectedPages = new List<int>();
	}

	/// <summary>
	/// Everything queued by the page callbacks is written here in one pass, then the writer is
	/// closed and cleared so a second call writes nothing more.
	/// </summary>
	void ChangeInfo.EndDocument()
	{
		WriteSequence();
		if (writer != null)
		{
			writer.Close();
			writer = null;
		}
	}

	/// <summary>
	/// Called once per page. Version acts as a page counter, and an empty selectedPages list
	/// accepts every page. The page is disposed in both branches, so callers must not use it
	/// afterwards.
	/// </summary>
	void ChangeInfo.SetOptions(NativeStateWriter page)
	{
		layout.IncrementVersion();
		if (selectedPages.Count == 0 || selectedPages.Contains(layout.Version()))
		{
			// Fits the page with a fixed 1.3333 factor, then resets the page's drawing state to
			// the scaled image rectangle.
			scaler.FitPage(page, 1.3333333333333333);
			XRect2 rect = XRect2.FromSpan(scaler.GetImage().Left, scaler.GetImage().Bottom, scaler.GetImage().Width, scaler.GetImage().Height);
			page.ResetState(scaler.GetTransform(), rect, new XRect2());
			scaler.Flip();
			if (page.GetSource().CropBox != null)
			{
				// With a crop box, the transform is shifted by the image's left and bottom so
				// content lines up with the cropped area.
				scaler.GetTransform().Translate(scaler.GetImage().Left, scaler.GetImage().Bottom);
			}
			layout.AddItem(scaler.GetImage());
			// Each page rectangle starts at the origin; placement in the combined layout comes
			// from layout.Offset() passed beside it.
			pageRect = new XRect2();
			pageRect.Width = scaler.GetImage().Width;
			pageRect.Height = scaler.GetImage().Height;
			// A grid surface is used only when tiling is on and the model has a texture; otherwise
			// the page gets a flat BackgroundColor surface.
			if (options.UseTiling && modelExporter.GetHasTexture())
			{
				modelExporter.AddGridLines(pageRect, options.KeepPageBreaks, layout.Offset());
			}
			else
			{
				modelExporter.AddColoredSurface(pageRect, options.BackgroundColor, options.KeepPageBreaks, layout.Offset());
			}
			skipPage = false;
		}
		else
		{
			skipPage = true;
		}
		page.Dispose();
	}

	void ChangeInfo.SetEncoding(LayoutState state)
	{
	}

	bool ChangeInfo.IsSupported(ImageOptions imageOptions)
	{
		return false;
	}

	/// <summary>
	/// Lays the run out in RGB and colors it from the current state: primary style for italic runs,
	/// secondary otherwise. An anchor segment is taken from the start anchor for italic runs or the
	/// end anchor for bold runs, only in NoInterpolate mode; otherwise none is passed.
	/// </summary>
	void ChangeInfo.AddResource(NativeTextRun run)
	{
		if (!skipPage)
		{
			NativeTextRun.LayoutRequest penThickness = new NativeTextRun.LayoutRequest(NativeTextRun.ColorSpace2.Rgb, LayoutOptions.All, 0);
			PendingFontData pen = run.LayoutRun(penThickness);
			ColorRgba color = new ColorRgba((!run.IsItalic()) ? stateStack.Current().GetSecondaryStyle().GetColorSpace() : stateStack.Current().GetPrimaryStyle().GetColorSpace());
			PathSegment2 segment = null;
			if (run.IsItalic() && run.StartAnchor().GetMode() == RectOptions.RectMode.NoInterpolate)
			{
				segment = run.StartAnchor().GetContext();
			}
			else if (run.IsBold() && run.EndAnchor().GetMode() == RectOptions.RectMode.NoInterpolate)
			{
				segment = run.EndAnchor().GetContext();
			}
			modelExporter.AddMeshSurface(pen, stateStack.Current(), pageRect, scaler.GetTransform(), color, run.Transform(), segment, layout.Offset(), options.KeepPageBreaks);
		}
	}

	void ChangeInfo.AddFilter(DeferredTag tag)
	{
		if (!skipPage)
		{
			modelExporter.AddTexturedSurface(tag, imageFlags, scaler.GetTransform(), stateStack.Current(), pageRect, layout.Offset(), options.KeepPageBreaks);
		}
	}

	/// <summary>
	/// Applies the rules to the current state frame, so the effect lasts until the matching
	/// RestoreState.
	/// </summary>
	void ChangeInfo.AddLink(RuleSet rules)
	{
		stateStack.ApplyFrame(new PdfImageSupport.ValueWrapper<T0, T1>(rules, null));
	}

	void ChangeInfo.SaveState()
	{
		stateStack.Push();
	}

	void ChangeInfo.RestoreState()
	{
		stateStack.Pop();
	}

	bool ChangeInfo.TryAddFrame(FontDescriptor font)
	{
		return false;
	}

	void ChangeInfo.SetPage(PathSegment2 path)
	{
	}

	/// <summary>
	/// Only Primary and Secondary sources change state; any other source is ignored.
	/// </summary>
	void ChangeInfo.SetBlendMode(ImageColor color)
	{
		if (color.GetSource() == EventKind.Primary)
		{
			stateStack.SetPrimaryStyle(new PdfImageSupport.ColorSpaceInfo(color));
		}
		else if (color.GetSource() == EventKind.Secondary)
		{
			stateStack.SetSecondaryStyle(new PdfImageSupport.ColorSpaceInfo(color));
		}
	}

	void ChangeInfo.SetLayer(CellOptions cellOptions)
	{
	}

	void ChangeInfo.SetStroke(StrokeParameters stroke)
	{
	}

	/// <summary>
	/// Order matters: the first element holds title, reference and link elements, the scene unless
	/// flattening, and shaders. The second element holds the measurement info and, when flattening,
	/// the scene elements. The final two end calls close that element and the root.
	/// </summary>
	private void WriteSequence()
	{
		Stopwatch stopwatch = Stopwatch.StartNew();
		writer.WriteStartDocument();
		writer.WriteDocType(ManifestStrings.ResolveString(-42054176), ManifestStrings.ResolveString(-42291914), ManifestStrings.ResolveString(-42291863), null);
		writer.WriteStartElement(ManifestStrings.ResolveString(-42054176), ManifestStrings.ResolveString(-42291887));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42291788), ManifestStrings.ResolveString(-42052629), null, ManifestStrings.ResolveString(-42291838));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42052629), ManifestStrings.ResolveString(-42291838));
		writer.WriteStartElement(ManifestStrings.ResolveString(-42291813));
		writer.WriteStartElement(ManifestStrings.ResolveString(-42291818));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42291731), ManifestStrings.ResolveString(-42291726));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42291749), ManifestStrings.ResolveString(-42297301));
		writer.WriteEndElement();
		writer.WriteStartElement(ManifestStrings.ResolveString(-42294748));
		writer.WriteString(title);
		writer.WriteFullEndElement();
		WriteStabilizationInfo();
		WriteReportReference();
		WriteDocumentReference();
		WriteConfigReference();
		WriteLinkTargets();
		if (!options.ExportFlatten)
		{
			WriteScene();
		}
		WriteShaders();
		writer.WriteFullEndElement();
		// Builds an attribute value from three BorderColor channels using a format string from
		// ManifestStrings.
		string value = string.Format(ManifestStrings.ResolveString(-42208177), options.BorderColor.G, options.BorderColor.B, options.BorderColor.A);
		string value2 = ManifestStrings.ResolveString(-42461526);
		writer.WriteStartElement(ManifestStrings.ResolveString(-42291389));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42461532), value2);
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294404), value);
		WriteMeasurementInfo();
		if (options.ExportFlatten)
		{
			WriteSceneElements();
		}
		writer.WriteFullEndElement();
		writer.WriteFullEndElement();
		stopwatch.Stop();
	}

	private void WriteMeasurementInfo()
	{
		writer.WriteStartElement(ManifestStrings.ResolveString(-42281502));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42281473), ManifestStrings.ResolveString(-42461519));
		writer.WriteFullEndElement();
	}

	/// <summary>
	/// Default maps to PNG and any other format to JPEG, using the quality read in SaveTo.
	/// </summary>
	private ImageOutput.ExportOptions CreateOutputOptions(ImageFormat2 format)
	{
		return new ImageOutput.ExportOptions(resource, (format != ImageFormat2.Default) ? EncodedFormat.Jpeg : EncodedFormat.Png, quality);
	}

	private void WriteScene()
	{
		ImageOutput.ExportOptions exportOptions = CreateOutputOptions(ImageFormat2.Default);
		modelExporter.WriteScene(writer, options.InlineOutput, in exportOptions, ImageFormat2.Default);
	}

	private void WriteSceneElements()
	{
		ImageOutput.ExportOptions exportOptions = CreateOutputOptions(ImageFormat2.Default);
		modelExporter.WriteSceneElements(writer, in exportOptions, ImageFormat2.Default);
	}

	/// <summary>
	/// Builds a brace-block text with the indenter. Inline mode adds a leading bullet and two extra
	/// indent levels and embeds it raw, without escaping. Otherwise it is written to a file named
	/// from the title in outputDirectory and linked by a path under linkDirectory.
	/// </summary>
	private void WriteStabilizationInfo()
	{
		StringBuilder stringBuilder = new StringBuilder();
		Indenter indenter = Indenter.Default();
		if (options.InlineOutput)
		{
			stringBuilder.Append(indenter.Bullet);
			indenter.Indent(2);
		}
		stringBuilder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42291389)).Append(indenter.Bullet)
			.Append(indenter.BulletLine(1, '{'))
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42461562))
			.Append(indenter.Bullet)
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42461545))
			.Append(indenter.Bullet)
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42461468))
			.Append(indenter.Bullet)
			.Append(indenter.ItemText(1, '}'))
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42281502))
			.Append(indenter.Bullet)
			.Append(indenter.BulletLine(1, '{'))
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42461492))
			.Append(indenter.Bullet)
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42461488))
			.Append(indenter.Bullet)
			.Append(indenter.GetIndent())
			.Append(ManifestStrings.ResolveString(-42461403))
			.Append(indenter.Bullet)
			.Append(indenter.ItemText(1, '}'));
		if (options.InlineOutput)
		{
			writer.WriteStartElement(ManifestStrings.ResolveString(-42281484));
			writer.WriteRaw(stringBuilder.ToString());
			writer.WriteFullEndElement();
			return;
		}
		string text = title + ManifestStrings.ResolveString(-42294324);
		writer.WriteStartElement(ManifestStrings.ResolveString(-42294659));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294712), ManifestStrings.ResolveString(-42294714));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42291755));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294697), Path.Combine(linkDirectory, text));
		writer.WriteFullEndElement();
		using (StreamWriter streamWriter = new StreamWriter(Path.Combine(outputDirectory, text)))
		{
			streamWriter.Write(stringBuilder.ToString());
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Writes the link element, then writes the report file into outputDirectory.
	/// </summary>
	private void WriteReportReference()
	{
		writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), Path.Combine(linkDirectory, ReportFile.GetFileName()));
		writer.WriteFullEndElement();
		ReportFile.WriteReport(outputDirectory);
	}

	private void WriteDocumentReference()
	{
		writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
		// The link path is joined by plain string concatenation, not Path.Combine as in
		// WriteReportReference.
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), linkDirectory + DocumentExporter.GetFileName());
		writer.WriteFullEndElement();
		DocumentExporter.ExportToFolder(outputDirectory);
	}

	private void WriteConfigReference()
	{
		writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), linkDirectory + ConfigFileWriter.GetFileName());
		writer.WriteFullEndElement();
		ColorRgba color = new ColorRgba(options.BorderColor);
		ConfigFileWriter.Options configOptions = new ConfigFileWriter.Options(in color);
		// Options are copied under different names, e.g. ShowBorders becomes Bold and MinScale
		// becomes Width.
		configOptions.Bold = options.ShowBorders;
		configOptions.Visible = options.ShowGrid;
		configOptions.Width = options.MinScale;
		configOptions.Scale = modelExporter.GetUnit();
		// Depends on layout.TotalLength(), so it is correct only after every page has gone through
		// SetOptions.
		configOptions.MaxLength = modelExporter.GetScaleStep(layout.TotalLength());
		configOptions.Height = options.MaxScale;
		configOptions.Locked = options.ShowText;
		configOptions.Hidden = options.ShowImages;
		configOptions.Spacing = options.Padding;
		configOptions.Prefix = options.Title;
		configOptions.Suffix = options.Subtitle;
		configOptions.Header = options.Author;
		configOptions.Footer = options.Keywords;
		configOptions.Multiline = options.EmbedFonts;
		configOptions.Leading = options.Dpi;
		configOptions.Rotated = options.ShowLinks;
		configOptions.Tracking = options.MaxTileCount;
		configOptions.Background = new ColorRgba(options.GridColor);
		ConfigFileWriter.Save(outputDirectory, in configOptions);
	}

	/// <summary>
	/// Inline mode embeds the model's document text raw with indent 2. Otherwise the text is
	/// wrapped in fixed leading and trailing strings, saved as a file, and linked.
	/// </summary>
	private void WriteLinkTargets()
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (options.InlineOutput)
		{
			modelExporter.WriteDocument(layout, stringBuilder, ManifestStrings.ResolveString(-42287325), 2);
			writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
			writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42461649));
			writer.WriteAttributeString(ManifestStrings.ResolveString(-42281473), ManifestStrings.ResolveString(-42461425));
			writer.WriteRaw(stringBuilder.ToString());
			writer.WriteFullEndElement();
			return;
		}
		modelExporter.WriteDocument(layout, stringBuilder, ManifestStrings.ResolveString(-42462816), 0);
		string text = ManifestStrings.ResolveString(-42461410);
		string text2;
		using (StreamWriter streamWriter = new StreamWriter(Path.Combine(outputDirectory, text)))
		{
			string contents = ManifestStrings.ResolveString(-42461340) + stringBuilder.ToString() + ManifestStrings.ResolveString(-42462844);
			streamWriter.Write(contents);
			streamWriter.Close();
		}
		text2 = Path.Combine(linkDirectory, text);
		writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
		writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), text2);
		writer.WriteFullEndElement();
	}

	/// <summary>
	/// The viewport spans the widest page and the full stacked length; Bias is set to twice
	/// NearPlane. The shader writer shares the model exporter's material pool and the same XML
	/// writer.
	/// </summary>
	private void WriteShaders()
	{
		XRect2 rect = XRect2.FromSpan(0.0, 0.0, layout.MaxExtent(), layout.TotalLength());
		ShaderXmlWriter.ShaderExportOptions value = new ShaderXmlWriter.ShaderExportOptions(outputDirectory, linkDirectory);
		value.ProgramName = ManifestStrings.ResolveString(-42461519);
		value.PassName = ManifestStrings.ResolveString(-42461425);
		value.CustomMap = ManifestStrings.ResolveString(-42461373);
		value.HasCustomMap = options.InlineOutput;
		value.IsBasic = options.ExportFlatten;
		value.HasCustomTexture = options.InlineOutput;
		value.EmbedShaders = options.InlineOutput;
		value.VertexShaderPath = ManifestStrings.ResolveString(-42461354);
		value.FragmentShaderPath = ManifestStrings.ResolveString(-42461280);
		value.CustomTexture = ManifestStrings.ResolveString(-42461580);
		value.DefaultTexture = ManifestStrings.ResolveString(-42461625);
		value.DefaultMap = ManifestStrings.ResolveString(-42461258);
		value.IsTransparent = false;
		value.Viewport = rect;
		value.Scale = scaler.GetScale();
		value.Density = scaler.GetZoom();
		value.NearPlane = modelExporter.GetUnit();
		value.FarPlane = modelExporter.GetScaleStep(layout.TotalLength());
		value.Bias = value.NearPlane * 2.0;
		value.HasOverride = false;
		value.IsLinear = false;
		shaderWriter = new ShaderXmlWriter(writer, modelExporter.materialPool, in value);
		shaderWriter.WriteDocument();
	}
}

internal sealed partial class TileFileWriter : IDrawingContext, IDisposable
{
	private GeometryOperation geometry;

	private double left;

	private double top;

	private double width;

	private double height;

	private string fileName;

	private string directory;

	private string prefix;

	public TileFileWriter(GeometryOperation genericDocument, string prefix, string directory)
	{
		geometry = genericDocument;
		this.directory = directory;
		this.prefix = prefix;
	}

	/// <summary>
	/// Disposes the geometry once and clears it so repeated calls do nothing.
	/// </summary>
	public void Dispose()
	{
		if (geometry != null)
		{
			geometry.Dispose();
			geometry = null;
		}
	}

	/// <summary>
	/// Writes only on the first call; fileName is set before the file is created, so later calls
	/// skip even if the write threw.
	/// </summary>
	public void WriteTile(in ImageOutput.ExportOptions exportOptions)
	{
		if (fileName == null)
		{
			using ImageOutput output = geometry.CreateProxy(exportOptions.Resource, false);
			// The extension comes from the output for these export options, so the final name is
			// known only after this first call.
			fileName = prefix + output.GetFileExtension(in exportOptions);
			using FileStream stream = new FileStream(Path.Combine(directory, fileName), FileMode.Create, FileAccess.Write);
			output.WriteTo(stream, in exportOptions);
		}
	}

	/// <summary>
	/// Stored only; nothing here uses them, they are just returned by the getters.
	/// </summary>
	public void SetClipBounds(double clipLeft, double clipTop, double clipWidth, double clipHeight)
	{
		left = clipLeft;
		top = clipTop;
		width = clipWidth;
		height = clipHeight;
	}

	/// <summary>
	/// Returns the geometry's bounds width, not a ratio.
	/// </summary>
	public double GetScaleX()
	{
		return geometry.GetBoundsWidth();
	}

	public double GetScaleY()
	{
		return geometry.GetBoundsHeight();
	}

	public double GetLeft()
	{
		return left;
	}

	public double GetTop()
	{
		return top;
	}

	public double GetWidth()
	{
		return width;
	}

	public double GetHeight()
	{
		return height;
	}

	/// <summary>
	/// Before the first WriteTile, fileName is null and Path.GetFileName returns null.
	/// </summary>
	public string GetFileName()
	{
		return Path.GetFileName(fileName);
	}

	/// <summary>
	/// Setting a transform triggers the one-time image write.
	/// </summary>
	void IDrawingContext.SetTransform(in ImageOutput.ExportOptions exportOptions)
	{
		WriteTile(in exportOptions);
	}
}
