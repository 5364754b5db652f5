// Restored for the build: the base of TimedEntry (a copied text-state frame plus an optional duration). PackageExporter
// hands one where a HashedNameBase is taken, and TimedEntry calls HashedNameBase's UpdateDigest after setting its frame
// (the digest of its ToString()), so the base derives from HashedNameBase. TimedEntry keeps the copied frame in `cursor`
// (StateStack<T, T2>.StackFrame) and its spacing in `labelText` (the frame's FontDescriptor); GlyphRunLayout reads that
// back as GetLabelText(). GetResultSet() is the frame's payload (ShapeLayout clips with GetResultSet().Transform(matrix),
// ValueWrapper's member). GetPrimaryItem/GetSecondaryItem: judgement: the colour (Color32) of the frame's
// primary / secondary style, the frame's only primary/secondary pair, because ShapeLayout stores them in Color32? fields
// and XPS2XamlConvertor picks the same pair's GetColorSpace() for a run's colour the way LineLayoutWriter picks these
// two (one or the other by a run flag); alternative: the ColorSpaceInfo itself; LineLayoutWriter's FormatPair/`zjs`
// reads of them stay unresolved (point-typed). GetPrimaryKind(): judgement: the transparency header of the primary
// style's colour values (its Kind = the blend mode), because PairStoreResultBase is the twin of 030's Exporters/Style
// (a copied graphics-state snapshot, HashableObject, digest of ToString()), whose Fill (= GetPrimaryItem, the primary
// style's colour) and Transparency (= the same Fill's TransparencyInfo, here the primary style's GetColorParams()) are
// read by ImageObject, which takes `mStyle.Transparency.BlendMode` exactly where TemplateRenderer takes
// `m_owner.GetPrimaryKind().Kind` (its eighth state field, 030's "matrix|alpha|blend mode"); see added/ColorValueHeader.cs.
// Alternative: the secondary style's (030 reads only the fill's).
// PackageExporter.CreateRegion builds one from
// the current frame (`new PairStoreResultBase<T0, T1>(stateStack.Current())`) and deduplicates regions "by the digest
// of the current state snapshot": the frame copied and the digest updated, as TimedEntry's constructor does. Open: the
// text the digest is taken from (TimedEntry formats cursor.ToString(), which StackFrame does not override).
internal partial class PairStoreResultBase<T, T2> : HashedNameBase where T : PdfImageSupport.ICodec<T, T2>, new()
{
	protected StateStack<T, T2>.StackFrame cursor;
	protected FontDescriptor labelText;

	protected PairStoreResultBase()
	{
	}

	public PairStoreResultBase(StateStack<T, T2>.StackFrame frame)
	{
		cursor = new StateStack<T, T2>.StackFrame(frame);
		UpdateDigest();
	}

	public FontDescriptor GetLabelText()
	{
		return labelText;
	}

	public PdfImageSupport.ValueWrapper<T, T2> GetResultSet()
	{
		return cursor.GetPayload();
	}

	/// <summary>The colour of the frame's primary / secondary style (judgement, see the header).</summary>
	public Color32 GetPrimaryItem()
	{
		return cursor.GetPrimaryStyle().GetColorSpace();
	}

	public Color32 GetSecondaryItem()
	{
		return cursor.GetSecondaryStyle().GetColorSpace();
	}

	/// <summary>The transparency header (blend mode) of the frame's primary style (judgement, see the header).</summary>
	public ColorValueHeader GetPrimaryKind()
	{
		return cursor.GetPrimaryStyle().GetColorParams().Header;
	}
}
