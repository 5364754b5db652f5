/*
 * Represents an element with a node child and a list of string labels. It is valid only when the
 * base accepts the context and its dictionary is an AtomDictionary. It lists and recognises two
 * keys of its own after the base's, and WriteTo writes base content, then the node entry, then the
 * labels entry. ReleaseChildren drops both child references after the base releases its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class StringListElement : Element {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement Node;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Labels;

	/// <summary>
	/// This constructor sets nothing, so sparseness is left to the base class.
	/// </summary>
	public StringListElement() {
	}

	public StringListElement(Atom owner, ParseContext data) : this() {
		if (!IsValidFor(owner, data)) {
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public StringListElement(ParseContext data) : this() {
		if (!IsValidFor(data)) {
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public StringListElement(Element element, InitMode mode = InitMode.Default) : this() {
		if (mode == InitMode.Sparse) {
			SetSparse(true);
		}
		if (mode == InitMode.Dense) {
			SetSparse(false);
		}
		InitializeFrom(element.GetContext());
	}

	/// <exclude/>
	public override bool IsValidFor(Atom owner, ParseContext data) {
		// GetDictionary is consulted only when the base check passes.
		return base.IsValidFor(owner, data) && GetDictionary() is AtomDictionary;
	}

	/// <exclude/>
	internal override void ListSerializedNames(List<string> names) {
		base.ListSerializedNames(names);
		names.AddRange(new string[] { StringTable.Get(1990504547), StringTable.Get(1990484076) });
	}

	/// <exclude/>
	public override ElementFlags LookupNameFlag(string name) {
		var result = base.LookupNameFlag(name);
		if (result != ElementFlags.None) return result;
		if (name == StringTable.Get(1990504547)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990484076)) {
			result = ElementFlags.Supported;
		}
		return result;
	}

	/// <exclude/>
	public override void WriteTo(ElementWriter w) {
		try {
			// The early return still runs the finally block, which clears the writer and ends the
			// entry.
			if (!w.BeginEntry(this)) {
				return;
			}
			base.WriteTo(w);
			SetWriter(w);
			w.BeginEntry(StringTable.Get(1990504547));
			ColorSpaceElement node = GetNode();
			if (node == null) w.WriteNull();
			if (node != null) node.WriteTo(w);
			w.BeginEntry(StringTable.Get(1990484076));
			IList<string> labels = GetLabels();
			// A null list writes an explicit null. A non-null list, even an empty one, writes no
			// null and has each label read with no length check.
			if (labels == null) w.WriteNull();
			if (labels != null) {
				var count = labels.Count;
				try {
					// Labels holds this writer only for the read loop, and finally detaches it
					// even if reading a label throws.
					Labels.SetWriter(GetWriter());
					for (int i = 0; i < count; i++) {
						_ = labels[i];
					}
				}
				finally {
					Labels.SetWriter(null);
				}
			}
			return;
		}
		catch (Exception ex) {
			w.ReportError(this, ex);
			return;
		}
		finally {
			SetWriter(null);
			w.EndEntry(this);
		}
	}

	/// <exclude/>
	public override void ReleaseChildren() {
		base.ReleaseChildren();
		Node = null;
		Labels = null;
	}

	/// <summary>
	/// Holds a static default shared by every instance of the class.
	/// </summary>
	private static class ElementDefaults {
		public static Element.ElementDefault Default;
	}
}
