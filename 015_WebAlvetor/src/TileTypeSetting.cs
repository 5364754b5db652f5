/// <summary>
/// Style setting whose fill type is always an anti-aliased bitmap tile.
/// </summary>
internal sealed class TileTypeSetting : StyledBase
{

	public TileTypeSetting() : base()
	{
	}

	public override FillType GetFillType()
	{
		return FillType.AntiAliasedBitmapTile;
	}
}
