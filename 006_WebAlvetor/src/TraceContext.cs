/*
 * Pairs an AtomWriter with a category string for diagnostics. The getters forward to the writer,
 * and Record and RecordKey pass through the writer's own methods. WriteEntry and WriteNote instead
 * report straight to the ActionResolver, using the writer's full key and an argument array of the
 * context object id, Category and the message.
 */
using System.Runtime.InteropServices;

/// <summary>
///  Диагностический класс.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct TraceContext(ref AtomWriter<ColorSpaceBase2> atomWriter, string category)
{
    private AtomWriter<ColorSpaceBase2> writer = atomWriter;
    public readonly string Category = category;

    public ColorSpaceBase2 GetBinding() => writer.Atom;
    public IndirectObject GetChannel() => writer.Context;
    public ImageState GetSession() => writer.Target;

    public string GetFormattedKey() => writer.GetKey();
    public string GetRawKey() => writer.Prefix;
    public string GetNormalizedKey() => writer.GetFullKey();

    public void Record(ActionResolver resolver, OperatorToken token, string detail) => writer.WriteEntry(resolver, token, detail);

    public void RecordKey(ActionResolver resolver, string message) => writer.WriteMessage(resolver, message);

    /// <summary>
    /// WriteEntry reports an error and WriteNote a warning; only WriteEntry carries the token.
    /// </summary>
    public void WriteEntry(ActionResolver resolver, OperatorToken token, string detail) =>
        resolver.ReportError(token, writer.GetFullKey(), [writer.Context.ObjectId, Category, detail]);

    public void WriteNote(ActionResolver resolver, string message) =>
        resolver.ReportWarning(writer.GetFullKey(), [writer.Context.ObjectId, Category, message]);

    /// <summary>
    /// Bind is the only call that hands Category to the writer itself.
    /// </summary>
    public void Bind(ActionResolver resolver, SpecVersion version) => writer.WriteValue(resolver, version, Category);
}
