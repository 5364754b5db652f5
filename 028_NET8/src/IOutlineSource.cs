/// <summary>
/// Supplies an outline, as a status holder, through one call.
/// </summary>
internal interface IOutlineSource
{
	IStatusHolder GetOutline();
}
