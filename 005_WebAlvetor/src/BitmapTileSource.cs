internal sealed class BitmapTileSource : azm
{
	public BitmapTileSource()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override BrushKind __n5bafd9289063d7869418235b()
	{
		return BrushKind.AliasedBitmapTile;
	}

	/// <summary>
	/// Each tile keeps a reference to this source and reports it as its printable owner.
	/// </summary>
	public override IColorable CreateTile(ushort index) => new BitmapTile(this, index);

	private sealed class BitmapTile : azm.azn
	{
		public BitmapTile(BitmapTileSource source, ushort index) : base(source, index)
		{
			this.source = source;
		}

		private BitmapTileSource source;

		[global::System.Runtime.CompilerServices.SpecialName]
		public override BrushKind __n5bafd9289063d7869418235b()
		{
			return BrushKind.AliasedBitmapTile;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public override IPrintable __nf9565b79ccceaec8a7590542()
		{
			return source;
		}
	}
}
