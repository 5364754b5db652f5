/*
 * Name-keyed store of drawing contexts: Find returns null for an unknown name, Add throws on a
 * duplicate name, and DisposeAll disposes every context before emptying the store.
 */
using System.Collections.Generic;

internal sealed class ElementRegistry {
	internal delegate IDrawingContext ElementFactory(GeometryOperation vcInstance, string fileName);

	private Dictionary<string, IDrawingContext> contexts = new Dictionary<string, IDrawingContext>();

	public ElementRegistry() {
	}

	public IDrawingContext Find(string a) {
		IDrawingContext value;
		contexts.TryGetValue(a, out value);
		return value;
	}

	public void Add(string a, IDrawingContext b) {
		contexts.Add(a, b);
	}

	public void DisposeAll() {
		foreach (IDrawingContext value in contexts.Values) {
			value.Dispose();
		}
		contexts.Clear();
	}
}
