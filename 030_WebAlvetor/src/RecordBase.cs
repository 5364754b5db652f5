/// <summary>
/// Abstract entity base that adds a public 16-bit Revision field, constructible only through
/// subclasses.
/// </summary>
internal abstract class RecordBase : EntityBase
{
    public ushort Revision;

    protected RecordBase()
    {
    }
}
