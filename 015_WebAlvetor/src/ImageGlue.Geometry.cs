internal sealed class FixedLayoutElement:Geometry
{
#region Constructors
/// <summary>
/// Chooses the fixed source when the element is created.
/// </summary>
public FixedLayoutElement()
{
pua(NativeInvoker2.Source.Fixed);
}
#endregion
}
