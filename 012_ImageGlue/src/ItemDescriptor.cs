/// <summary>
/// Groups a kind code, an id and an integer position that describe one item.
/// </summary>
internal struct ItemDescriptor
{
    public uint Kind;
    public uint Id;
    public IntPoint Position;
}
