internal sealed partial class TextRun
{
	public FlagSet Owner;

	public LayerBase Content;

	public Color32 Layout;

	public IntPair Metrics;

	public ushort Count;

	public GlyphEntry[] Glyphs;

	/// <summary>
	/// Takes the characters from Content, either a GeometryNode's inner symbols or a ScannerBase
	/// buffer. Returns null for any other content or for a null array.
	/// </summary>
	public string GetText()
	{
		char[] chars;
		if (Content is GeometryNode geometryNode)
		{
			if (geometryNode.innerNode == null)
			{
				return null;
			}
			chars = geometryNode.innerNode.symbols;
		}
		else
		{
			if (!(Content is ScannerBase scanner))
			{
				return null;
			}
			chars = scanner.Buffer;
		}
		if (chars == null)
		{
			return null;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(Glyphs.Length);
		for (int i = 0; i < Glyphs.Length; i++)
		{
			uint charIndex = Glyphs[i].CharIndex;
			// Indexes past the end of the array are skipped, so chars "abc" with indexes 2, 0 and
			// 5 give "ca".
			if (charIndex < chars.Length)
			{
				stringBuilder.Append(chars[(int)charIndex]);
			}
		}
		return stringBuilder.ToString();
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal partial struct GlyphEntry
	{
		/// <summary>
		/// Position in the character array that GetText reads from.
		/// </summary>
		public uint CharIndex;

		public int Width;
	}
}
