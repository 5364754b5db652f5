/*
 * Typed view over a dictionary atom with five single-valued keys. Label and title are read and set
 * as text, limit as a nullable integer, and two more keys hold a child element and a child series
 * list. Construction either validates a root and parse context through CanAttach or takes over a
 * copy of another element. Write opens the element and lets the base write first. It then opens
 * each key in turn and writes the child element and the series list beneath their keys, ending
 * with Close on every path. ReleaseChildren drops the cached child fields.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
sealed partial class GroupElement10 : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element childElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SeriesElement childList;
	public GroupElement10() {
	}
	public GroupElement10(Atom root, ParseContext context) : this() {
		// On failure this throws ArgumentException, with the message looked up from StringTable.
		if (!CanAttach(root, context)) throw new ArgumentException(StringTable.Get(1990498551));
	}
	public GroupElement10(ParseContext context) : this() {
		if (!CanAttach(context)) throw new ArgumentException(StringTable.Get(1990500139));
	}
	public GroupElement10(Element copy, InitMode mode = InitMode.None) : this() {
		// Before passes true and After passes false to SetSiblingOrder ahead of Swap; None calls
		// neither.
		if (mode == InitMode.Before) SetSiblingOrder(true);
		if (mode == InitMode.After) SetSiblingOrder(false);
		Swap(copy.CopyMyself());
	}
	public override bool CanAttach(Atom root, ParseContext context) {
		return 
			base.CanAttach(root, context) && 
			GetRoot() is AtomDictionary;
	}
	internal override void AppendAttributeNames(List<string> names) {
		base.AppendAttributeNames(names);
		names.AddRange(new string[] { StringTable.Get(1990475417) });
	}
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		// A kind already defined by the base class wins; names that match none of the five keys
		// stay None.
		if (kind != ElementFlags.None) return kind;
		if (name == StringTable.Get(1990475417) ||
			name == StringTable.Get(1990487481) ||
			name == StringTable.Get(1990514743) ||
			name == StringTable.Get(1990524646) ||
			name == StringTable.Get(1990499804)) {
			kind = ElementFlags.Single;
		}
		return kind;
	}
	public override void Write(ElementWriter writer) {
		try {
			// Returning here still runs the finally block, so SetWriter(null) and Close(this)
			// happen even when Open declines.
			if (!writer.Open((Element)this)) {
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Open(StringTable.Get(1990475417));
			Element child = GetChildElement();
			if (child != null && child.GetRoot() is TextAtom text) {
				_ = text.Value;
			}
			if (child != null) {
				child.Write(writer);
			}
			writer.Open(StringTable.Get(1990487481));
			GetLabel();
			writer.Open(StringTable.Get(1990514743));
			GetTitle();
			writer.Open(StringTable.Get(1990524646));
			GetLimit();
			writer.Open(StringTable.Get(1990499804));
			SeriesElement list = GetChildList();
			if (list != null) {
				// A list with no parent is flagged through MarkDetached before it is written.
				if (list.GetParent() == null && GetWriter() != null) {
					GetWriter().MarkDetached();
				}
				list.Write(writer);
			}
			return;
		} catch (Exception __e) {
			// Errors are passed to HandleError and not rethrown.
			writer.HandleError(this, __e);
			return;
		} finally {
			SetWriter(null);
			writer.Close(this);
		}
	}
	public string GetLabel() {
		return GetText(StringTable.Get(1990487481));
	}
	public void SetLabel(string value) {
		SetText(StringTable.Get(1990487481), value);
	}
	public string GetTitle() {
		return GetText(StringTable.Get(1990514743));
	}
	public void SetTitle(string value) {
		SetText(StringTable.Get(1990514743), value);
	}
	public int? GetLimit() {
		return GetInt(StringTable.Get(1990524646));
	}
	public void SetLimit(int? value) {
		SetInt(StringTable.Get(1990524646), value);
	}
	public override void ReleaseChildren() {
		base.ReleaseChildren();
		childElement = null;
		childList = null;
	}
}
