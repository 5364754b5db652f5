/*
 * Represents a form field with a kind string and an annotation child, and adds two keys to the
 * base's key list and flag lookup. Write sends base content first, then the kind entry and the
 * annotation entry. Any exception is reported through the writer, and the finally block always
 * clears the writer and ends the entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class ValueElement3 : FormField {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AnnotationElement2 Annotation;

	public ValueElement3() {
	}

	public ValueElement3(Atom owner, ParseContext data) : this() {
		if (!IsValidFor(owner, data)) {
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public ValueElement3(ParseContext data) : this() {
		if (!IsValidFor(data)) {
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public ValueElement3(Element element, InitMode mode = InitMode.Default) : this() {
		if (mode == InitMode.Sparse) {
			SetSparse(true);
		}
		if (mode == InitMode.Dense) {
			SetSparse(false);
		}
		InitializeFrom(element.GetContext());
	}

	/// <exclude/>
	internal override void AddKeys(List<string> names) {
		base.AddKeys(names);
		names.AddRange(new string[] { StringTable.Get(1990524646), StringTable.Get(1990500312) });
	}

	/// <exclude/>
	public override ElementFlags GetNodeType(string name) {
		// A base result wins; otherwise either of the two keys is Supported, and every other name
		// stays None.
		var result = base.GetNodeType(name);
		if (result != ElementFlags.None) return result;
		if (name == StringTable.Get(1990524646)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990500312)) {
			result = ElementFlags.Supported;
		}
		return result;
	}

	/// <exclude/>
	public override void Write(ElementWriter w) {
		try {
			if (!w.BeginEntry(this)) {
				return;
			}
			base.Write(w);
			SetWriter(w);
			w.BeginEntry(StringTable.Get(1990524646));
			string kind = GetKind();
			if (kind == null) w.WriteNull();
			// A null kind writes null, and a kind equal to the annotation entry's key writes
			// nothing; any other value is written as it is.
			if (kind != StringTable.Get(1990500312) && kind != null) w.WriteValue(kind);
			w.BeginEntry(StringTable.Get(1990500312));
			AnnotationElement2 annotation = GetAnnotation();
			// A missing annotation is written as an explicit null rather than left out.
			if (annotation == null) w.WriteNull();
			if (annotation != null) annotation.WriteTo(w);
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
	public override void Reset() {
		// Drops the annotation reference after the base reset.
		base.Reset();
		Annotation = null;
	}
}
