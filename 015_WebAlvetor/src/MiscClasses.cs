/*
 * KnownType exposes a fixed, shared array holding one type id, and RendererFactory turns a kind
 * string into a document writer. Both factory methods first pass the kind through
 * NumberParser.gdr, keep the raw string when that yields null or empty, and then compare it
 * case-insensitively against the same four names, so IsPathKind is true exactly for the kinds
 * CreateRenderer can build.
 */
#pragma warning disable CS1591

using System;

internal sealed class KnownType {
    public readonly Guid TypeId;
    private KnownType(Guid id) { TypeId = id; }
    /// <summary>
    /// Built once, and GetKnownTypes hands out this same array instance rather than a copy.
    /// </summary>
    private static KnownType[] knownTypes = new KnownType[] {
        new KnownType(ComponentId.Instance.Id)
    };
    public static KnownType[] GetKnownTypes() { return knownTypes; }
}

internal static class RendererFactory {
	public static bool IsPathKind(string kind) {
		string name = ResolveName(kind);
		if (string.Compare(name, StringTable.adwg(1990642460), StringComparison.OrdinalIgnoreCase) == 0) {
			return true;
		}
		if (string.Compare(name, StringTable.adwg(1990642470), StringComparison.OrdinalIgnoreCase) == 0 ||
			string.Compare(name, StringTable.adwg(1990515918), StringComparison.OrdinalIgnoreCase) == 0 ||
			string.Compare(name, StringTable.adwg(1990642473), StringComparison.OrdinalIgnoreCase) == 0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns null for any name outside the four accepted ones, so callers should check IsPathKind
	/// first or test for null.
	/// </summary>
	public static IDocumentWriter CreateRenderer(string kind, RenderState2 state) {
		string name = ResolveName(kind);
		if (string.Compare(name, StringTable.adwg(1990642460), StringComparison.OrdinalIgnoreCase) == 0) {
			return new cer(ou.idk());
		}
		if (string.Compare(name, StringTable.adwg(1990642470), StringComparison.OrdinalIgnoreCase) == 0) {
			return new DocumentContext<ou, System.Windows.Media.PathGeometry>(ou.idk());
		}
		if (string.Compare(name, StringTable.adwg(1990515918), StringComparison.OrdinalIgnoreCase) == 0 ||
			string.Compare(name, StringTable.adwg(1990642473), StringComparison.OrdinalIgnoreCase) == 0) {
			// For the last two names the writer also depends on the state's brush: Html5WebGL gets
			// a cv writer, and every other brush gets Document2.
			if (state.Brush() == dis.diu.Html5WebGL) {
				return new cv<ou, System.Windows.Media.PathGeometry>(ou.idk(), null);
			}
			return new Document2<ou, System.Windows.Media.PathGeometry>(ou.idk());
		}
		return null;
	}
	private static string ResolveName(string kind) {
		string resolved = NumberParser.gdr(kind);
		if (resolved != null && resolved.Length > 0) {
			return resolved;
		}
		return kind;
	}
}
