/// <summary>
/// Holds two references fixed at construction; CachedStream and CachedForm stay open for callers to set.
/// </summary>
internal sealed class ItemPair {
    private IndirectObject first;
    private IndirectObject second;
    public StreamObject CachedStream;
    public IndirectObject CachedForm;
    public ItemPair(IndirectObject first, IndirectObject second) {
        this.first = first;
        this.second = second;
    }
    public IndirectObject GetFirst() {
        return first;
    }
    public IndirectObject GetSecond() {
        return second;
    }
}
