/// <summary>
/// Holds a ShadingInfo array and a ProcessingContext array, which are set only through the
/// constructor, stored as given and read through getters.
/// </summary>
internal sealed class ArrayPair
{
    private ShadingInfo[] contexts;
    private ProcessingContext[] sources;
    internal ArrayPair(ShadingInfo[] contexts, ProcessingContext[] sources) { SetContexts(contexts); SetSources(sources); }
    public ShadingInfo[] GetContexts() { return contexts; }
    private void SetContexts(ShadingInfo[] value) { contexts = value; }
    public ProcessingContext[] GetSources() { return sources; }
    private void SetSources(ProcessingContext[] value) { sources = value; }
}
