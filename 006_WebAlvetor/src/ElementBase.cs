/// <summary>
/// Abstract base that adds nothing to IndexedObjectBase beyond a protected constructor.
/// </summary>
internal abstract class ElementBase
    : IndexedObjectBase
{
    protected ElementBase()
    {
    }
}
