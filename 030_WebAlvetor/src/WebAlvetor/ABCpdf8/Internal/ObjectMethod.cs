/*
 * Supplies integer codes for type-specific operations on ABCpdf objects: pages, colour spaces,
 * form fields, annotations, outline nodes, streams and their compression, images, XMP metadata and
 * text layout. Each static readonly field is set exactly once in the static constructor from
 * Utilities.GetCode and a four-character tag, and the runtime runs that constructor before any
 * field is first read. The codes complement those in AtomMethod, and a few names pass the same tag
 * to GetCode in both classes.
 */
namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Atoms for all ABCpdf objects.
	/// </summary>
	internal static class ObjectMethod
	{
		/// <summary>
		/// A new field needs a matching assignment in the static constructor, or it keeps the
		/// default value zero.
		/// </summary>
		public static readonly int Pages, Page;
		public static readonly int Rect, Parent, Detach;
		public static readonly int Value;

		public static readonly int Components;
		public static readonly int ColorSpaceType;
		public static readonly int ColorSpace;
		public static readonly int Truncated;

		public static readonly int Outline;
		public static readonly int FieldNames, FieldIDs, Fields;
		public static readonly int Analyze, Subset;
		public static readonly int FieldType, FieldValue, FullName, FieldOptions, PartialName, Focus, Format, MultiSelect;

		public static readonly int Stamp;
		public static readonly int SubType, Contents, UpdateAppearance, Open, Title;

		public static readonly int Kids, Insert, Attach;
		public static readonly int Count;

		public static readonly int Layers;
		public static readonly int Annotations, Rotate;
		public static readonly int Separations, Recolor;

		public static readonly int VectorizeText;

		public static readonly int ReadAtom, ReadImageOnProcessBI;
		public static readonly int RenderPatternRGB8;
		public static readonly int RenderShadingRGB8;

		public static readonly int Name, Space, ICCProfile;
		public static readonly int EncodeText;
		public static readonly int TextContent;

		public static readonly int Length, Encoded;
		public static readonly int Data, AppendData, ResetData, CopyData;
		public static readonly int Compress;
        public static readonly int CompressFlate, CompressLzw, CompressAsciiHex, CompressAscii85, CompressRunLength;
        public static readonly int Decompress;
		public static readonly int ClearData;
		public static readonly int EncodingFormat;
		public static readonly int AllEncodingFormats;

		public static readonly int CMapInt32;

		public static readonly int ValidateXMP;

		public static readonly int GetXMPIdentification;

		public static readonly int Width, Height, BitsPerComponent, AutoFix, ImageMask, Alpha, Chromakey, Grayscale;
		public static readonly int CompressJPEG, CompressCCITT, CompressJPEG2000, CompressJBIG2;
		public static readonly int GetRgb8;
		public static readonly int SetProfile;

		public static readonly int XObject;
		public static readonly int Characters, Lines, Previous, EndPos, FullText, TextStart, TextNext;
		public static readonly int ContentWidth, ContentHeight, ScrollWidth, ScrollHeight, PageOffset, PageWidth, PageHeight;

		/// <summary>
		/// Assignments run top to bottom on first access to the class, and no assignment reads
		/// another field, so each line stands on its own.
		/// </summary>
		static ObjectMethod()
		{
			Pages = Utilities.GetCode("pags");
			Page = Utilities.GetCode("page");
			Rect = Utilities.GetCode("rect");
			Parent = Utilities.GetCode("prnt");
			// Same tag as AtomMethod.Detached, so both names pass deta to GetCode.
			Detach = Utilities.GetCode("deta");

			Components = Utilities.GetCode("comp");
			ColorSpaceType = Utilities.GetCode("csty");
			ColorSpace = Utilities.GetCode("cols");
			Truncated = Utilities.GetCode("trun");

			Outline = Utilities.GetCode("outl");
			// The form-field codes are assigned in a different order from their declaration; only
			// the tag given to each field matters.
			Fields = Utilities.GetCode("flds");
			FieldType = Utilities.GetCode("flty");
			Analyze = Utilities.GetCode("anal");
			Subset = Utilities.GetCode("subs");
			FieldIDs = Utilities.GetCode("flid");
			FieldNames = Utilities.GetCode("flna");
			FieldValue = Utilities.GetCode("flva");
			FullName = Utilities.GetCode("flna");
			FieldOptions = Utilities.GetCode("flop");
			PartialName = Utilities.GetCode("pana");
			Focus = Utilities.GetCode("focu");
			Format = Utilities.GetCode("frmt");
			MultiSelect = Utilities.GetCode("muls");

			Stamp = Utilities.GetCode("stam");
			SubType = Utilities.GetCode("sbty");
			Contents = Utilities.GetCode("cont");
			UpdateAppearance = Utilities.GetCode("upap");
			Open = Utilities.GetCode("open");
			Title = Utilities.GetCode("titl");

			Kids = Utilities.GetCode("kids");
			// Tag inse differs from the inst used by AtomMethod.Insert, so the two Insert fields
			// come from different tags and must not be swapped.
			Insert = Utilities.GetCode("inse");
			Attach = Utilities.GetCode("atta");

			Count = Utilities.GetCode("coun");
			// Value, and Name further down, reuse the valu and name tags of AtomMethod.Value and
			// AtomMethod.Name.
			Value = Utilities.GetCode("valu");

			Layers = Utilities.GetCode("lyrs");
			Annotations = Utilities.GetCode("anno");
			Rotate = Utilities.GetCode("rota");
			Separations = Utilities.GetCode("seps");
			Recolor = Utilities.GetCode("rclr");

			VectorizeText = Utilities.GetCode("vctx");
			ReadAtom = Utilities.GetCode("rato");
			ReadImageOnProcessBI = Utilities.GetCode("riim");
			RenderPatternRGB8 = Utilities.GetCode("rpr8");
			RenderShadingRGB8 = Utilities.GetCode("rsr8");

			Name = Utilities.GetCode("name");
			Space = Utilities.GetCode("spac");
			ICCProfile = Utilities.GetCode("iccp");
			EncodeText = Utilities.GetCode("ectx");
			TextContent = Utilities.GetCode("txct");

			// Length is set from tag size, so a search for a tag spelled after the field name
			// finds nothing.
			Length = Utilities.GetCode("size");
			Encoded = Utilities.GetCode("enco");
			Data = Utilities.GetCode("data");
			AppendData = Utilities.GetCode("apda");
			ResetData = Utilities.GetCode("reda");
			CopyData = Utilities.GetCode("coda");
			// Compress has its own tag besides the five filter-specific ones that follow, each of
			// which starts with cm.
			Compress = Utilities.GetCode("cmpr");
            CompressFlate = Utilities.GetCode("cmfl");
			CompressLzw = Utilities.GetCode("cmlz");
            CompressAsciiHex = Utilities.GetCode("cmah");
            CompressAscii85 = Utilities.GetCode("cma8");
            CompressRunLength = Utilities.GetCode("cmrl");
			Decompress = Utilities.GetCode("deco");
			ClearData = Utilities.GetCode("clda");
			EncodingFormat = Utilities.GetCode("enfm");
			AllEncodingFormats = Utilities.GetCode("aenf");

			CMapInt32 = Utilities.GetCode("cmai");
			ValidateXMP = Utilities.GetCode("vxmp");

			GetXMPIdentification = Utilities.GetCode("gxid");

			Width = Utilities.GetCode("wide");
			Height = Utilities.GetCode("high");
			BitsPerComponent = Utilities.GetCode("bpco");
			AutoFix = Utilities.GetCode("afix");
			ImageMask = Utilities.GetCode("imma");
			Alpha = Utilities.GetCode("alph");
			Chromakey = Utilities.GetCode("chro");
			Grayscale = Utilities.GetCode("gray");
			// The image compression tags, unlike the stream ones above, have no cm prefix: jpeg,
			// ccit, jp2k and jbg2.
			CompressJPEG = Utilities.GetCode("jpeg");
			CompressCCITT = Utilities.GetCode("ccit");
			CompressJPEG2000 = Utilities.GetCode("jp2k");
			CompressJBIG2 = Utilities.GetCode("jbg2");
			GetRgb8 = Utilities.GetCode("rgb8");
			SetProfile = Utilities.GetCode("sepr");

			// The text layout codes follow, with tx tags for the text-walking calls and cnt, scr
			// and pag tags for content, scroll and page dimensions.
			XObject = Utilities.GetCode("xobj");
			Characters = Utilities.GetCode("char");
			Lines = Utilities.GetCode("line");
			Previous = Utilities.GetCode("prev");
			EndPos = Utilities.GetCode("enps");
			FullText = Utilities.GetCode("txfu");
			TextStart = Utilities.GetCode("txst");
			TextNext = Utilities.GetCode("txnx");
			ContentWidth = Utilities.GetCode("cntw");
			ContentHeight = Utilities.GetCode("cnth");
			ScrollWidth = Utilities.GetCode("scrw");
			ScrollHeight = Utilities.GetCode("scrh");
			PageOffset = Utilities.GetCode("pago");
			PageWidth = Utilities.GetCode("pagw");
			PageHeight = Utilities.GetCode("pagh");
		}
	}
}
