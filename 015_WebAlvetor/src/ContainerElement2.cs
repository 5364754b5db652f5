/*
 * Represents a composite element with three child slots and serializes them as a fixed sequence of
 * keyed entries. Construction either validates a parse context, throwing ArgumentException with a
 * table message on failure, or loads the context of another element under a chosen sparse mode.
 * CollectKeys and ResolveKeyFlags report the names the element understands, WriteTo emits base
 * content and then five entries in a fixed order, and ClearFields drops the child references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class ContainerElement2 : CompositeElement2 {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected NamedValueElement2 Axis;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement6 Grid;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TextBlock Scale;

	public ContainerElement2() {
	}

	public ContainerElement2(Atom owner, ParseContext data) : this() {
		if (!IsValidFor(owner, data)) {
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public ContainerElement2(ParseContext data) : this() {
		if (!IsValidFor(data)) {
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// InitMode.Default leaves sparseness as the base class set it, because the parameterless
	/// constructor here sets nothing; Sparse and Dense force it on or off before the source
	/// element's context is loaded.
	/// </summary>
	public ContainerElement2(Element element, InitMode mode = InitMode.Default) : this() {
		if (mode == InitMode.Sparse) {
			SetSparse(true);
		}
		if (mode == InitMode.Dense) {
			SetSparse(false);
		}
		InitializeFrom(element.GetContext());
	}

	/// <exclude/>
	internal override void CollectKeys(List<string> names) {
		base.CollectKeys(names);
		names.AddRange(new string[] { StringTable.Get(1990524646), StringTable.Get(1990499619) });
	}

	/// <exclude/>
	public override ElementFlags ResolveKeyFlags(string name) {
		var result = base.ResolveKeyFlags(name);
		if (result != ElementFlags.None) return result;
		if (name == StringTable.Get(1990524616)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990524646)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990499804)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990499619)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990479659)) {
			result = ElementFlags.Supported;
		}
		return result;
	}

	/// <exclude/>
	public override void WriteTo(ElementWriter w) {
		try {
			// The early return still runs the finally block, so the writer is cleared and EndEntry
			// is called even when BeginEntry declines.
			if (!w.BeginEntry(this)) {
				return;
			}
			base.WriteTo(w);
			SetWriter(w);
			w.BeginEntry(StringTable.Get(1990524616));
			string name = Name();
			if (name != StringTable.Get(1990499945) && name != null) w.WriteValue(name);
			w.BeginEntry(StringTable.Get(1990524646));
			string subtype = Subtype();
			if (subtype == null) w.WriteNull();
			// A null subtype writes an explicit null, while a subtype equal to the table default
			// writes nothing and leaves the entry empty.
			if (subtype != StringTable.Get(1990483578) && subtype != null) w.WriteValue(subtype);
			w.BeginEntry(StringTable.Get(1990499804));
			NamedValueElement2 axis = GetAxis();
			if (axis != null) axis.WriteTo(w);
			w.BeginEntry(StringTable.Get(1990499619));
			ContainerElement6 grid = GetGrid();
			if (grid != null) grid.WriteTo(w);
			w.BeginEntry(StringTable.Get(1990479659));
			TextBlock scale = GetScale();
			if (scale != null) scale.WriteTo(w);
			return;
		}
		catch (Exception ex) {
			// An exception from any child write is reported against this element instead of
			// propagating.
			w.ReportError(this, ex);
			return;
		}
		finally {
			SetWriter(null);
			w.EndEntry(this);
		}
	}

	/// <exclude/>
	public override void ClearFields() {
		base.ClearFields();
		Axis = null;
		Grid = null;
		Scale = null;
	}

	private static class ContainerDefaults {
		public static Element.ElementDefault DefaultStyle;
	}
}
