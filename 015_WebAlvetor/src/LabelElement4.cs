/*
 * Models a sparse label element that carries text, alias and ordinal values in keyed string and
 * int slots, plus one content child. It is valid only when its stream is a ContentStream, and
 * InitializeFrom builds one over the source for that check. Name lookup tries the base, then the
 * inner element group, then its own four keys. WriteTo writes base content, the inner group and
 * then four entries in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class LabelElement4 : Element {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement3 Content;

	/// <summary>
	/// Sparse by default; only InitMode.Dense in the copying constructor turns it off.
	/// </summary>
	public LabelElement4() {
		SetSparse(true);
	}

	public LabelElement4(Atom owner, ParseContext data) : this() {
		if (!IsValidFor(owner, data)) {
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public LabelElement4(ParseContext data) : this() {
		if (!IsValidFor(data)) {
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public LabelElement4(Element element, InitMode mode = InitMode.Default) : this() {
		if (mode == InitMode.Sparse) {
			SetSparse(true);
		}
		if (mode == InitMode.Dense) {
			SetSparse(false);
		}
		InitializeFrom(element.GetContext());
	}

	/// <exclude/>
	protected override void InitializeFrom(ParseContext data) {
		IsValidFor(new ContentStream(data.Source));
	}

	/// <exclude/>
	public override bool IsValidFor(Atom owner, ParseContext data) {
		return base.IsValidFor(owner, data) && GetStream() is ContentStream;
	}

	/// <exclude/>
	internal override void ListSerializedNames(List<string> names) {
		base.ListSerializedNames(names);
		names.AddRange(new string[] { StringTable.Get(1990482969) });
	}

	/// <exclude/>
	public override ElementFlags LookupNameFlag(string name) {
		var result = base.LookupNameFlag(name);
		if (result != ElementFlags.None) return result;
		var inner = GetInnerWriter();
		if (inner != null) {
			result = inner.GetFlagsForName(name);
			if (result != ElementFlags.None) return result;
		}
		if (name == StringTable.Get(1990524616)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990499613)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990484236)) {
			result = ElementFlags.Supported;
		}
		else if (name == StringTable.Get(1990482969)) {
			// The ordinal key is the only one reported as an enumerated integer; the other three
			// keys are plain Supported.
			result = ElementFlags.Integer | ElementFlags.Enumerated;
		}
		return result;
	}

	/// <exclude/>
	public override void WriteTo(ElementWriter w) {
		try {
			// The finally block still runs after this return, so the writer is cleared and the
			// entry ended.
			if (!w.BeginEntry(this)) {
				return;
			}
			base.WriteTo(w);
			SetWriter(w);
			var inner = GetInnerWriter();
			if (inner != null) inner.WriteTo(w);
			// With no inner group, an explicit null is written in its place.
			if (inner == null) w.WriteNull();
			w.BeginEntry(StringTable.Get(1990524616));
			string text = GetText();
			// Text is written unless it is null or equals the table default, so default text
			// leaves the entry empty.
			if (text != StringTable.Get(1990482435) && text != null) w.WriteValue(text);
			w.BeginEntry(StringTable.Get(1990499613));
			// The alias and ordinal entries are opened and their getters called, but no value is
			// written for either of them.
			GetAlias();
			w.BeginEntry(StringTable.Get(1990484236));
			ContentElement3 content = GetContent();
			if (content != null) content.WriteTo(w);
			w.BeginEntry(StringTable.Get(1990482969));
			GetOrdinal();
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

	public ElementGroup6 GetInnerWriter() {
		return GetElementGroup();
	}

	public string GetText() {
		return GetString(StringTable.Get(1990524616));
	}

	public void SetText(string value) {
		SetString(StringTable.Get(1990524616), value);
	}

	public string GetAlias() {
		return GetString(StringTable.Get(1990499613));
	}

	public void SetAlias(string value) {
		SetString(StringTable.Get(1990499613), value);
	}

	public int? GetOrdinal() {
		return GetInt(StringTable.Get(1990482969));
	}

	public void SetOrdinal(int? value) {
		SetInt(StringTable.Get(1990482969), value);
	}

	/// <exclude/>
	public override void ReleaseChildren() {
		// Base children are released first, then the content reference is dropped.
		base.ReleaseChildren();
		Content = null;
	}
}
