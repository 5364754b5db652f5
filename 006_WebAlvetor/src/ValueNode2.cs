internal abstract partial class ValueNode2 : IGlyphLookup {
	public IndexRange Root ;
	public abstract bool __n4f33c08b6ca9e0e9ebffffd1();

	public abstract INumericProperty GetGlyph(ushort seed);
	protected abstract partial class MeasuredNode: INumericProperty,IGlyphLookup{
		public double Width ;
		public abstract bool IsInteger();
		double INumericProperty.GetNumber(){
			return Width;
		}

		 /// <summary>
		 /// Each measured node is its own glyph lookup: any seed returns the node itself, and its
		 /// number is its Width.
		 /// </summary>
		 INumericProperty IGlyphLookup.GetGlyph(ushort seed) {
			return this;
		}

	}

}
