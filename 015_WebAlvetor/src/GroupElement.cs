/*
 * Holds two child slots, Primary and Secondary, whose names LookupKind reports as child kinds.
 * WriteTo writes each slot after its name and skips an empty slot without writing a null.
 * Instances start cached, and the copying constructor can switch this off with InitMode.Direct.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement : ArrayBase {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ChildElement Primary;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ConfigElement Secondary;

	/// <summary>Creates a new instance of this element.</summary>
	public GroupElement() {
		// Cached by default, so InitMode.Default in the copying constructor keeps caching on.
		SetCached(true);
	}
	/// <summary>Creates a new instance of this element.</summary>
	public GroupElement(Atom atom, ParseContext use) : this() {
		if (!Accepts(atom, use)) throw new ArgumentException(StringTable.Get(1990498551));
	}
	/// <summary>Creates a new instance of this element.</summary>
	public GroupElement(ParseContext use) : this() {
		if (!Accepts(use)) throw new ArgumentException(StringTable.Get(1990500139));
	}
	/// <summary>Creates a new instance of this element.</summary>
	public GroupElement(Element element, InitMode cloning = InitMode.Default) : this() {
		if (cloning == InitMode.Cached) SetCached(true);
		if (cloning == InitMode.Direct) SetCached(false);
		AddChildRange(element.GetAvailableChildren());
	}

	public override ElementFlags LookupKind(String name) {
		ElementFlags ret = base.LookupKind(name);
		// Base kinds take precedence; only the two slot names add Child here.
		if (ret != 0) return ret;
		if (name == StringTable.Get(1990475551)) return ElementFlags.Child;
		if (name == StringTable.Get(1990482058)) return ElementFlags.Child;

		return ret;
	}
	public override void WriteTo(ElementWriter writer) {
		try {
			if (!writer.Start(this)) return;

			base.WriteTo(writer);
			SetWriter(writer);
			writer.Start(StringTable.Get(1990475551));
			ChildElement p = GetPrimary();
			if (p != null) {
				// A child with no owner makes the current writer Prepare before the child writes.
				if (p.GetOwner() == null && CurrentWriter() != null) CurrentWriter().Prepare();
				p.WriteTo(writer);
			}
			writer.Start(StringTable.Get(1990482058));
			ConfigElement q = GetSecondary();
			if (q != null) {
				if (q.GetOwner() == null && CurrentWriter() != null) CurrentWriter().Prepare();
				q.WriteTo(writer);
			}
		} catch (Exception exception) {
			// Errors go to the writer; the finally still clears the current writer and ends the
			// element.
			writer.ReportException(this, exception);
		} finally {
			SetWriter(null);
			writer.EndElement(this);
		}
	}
	public override void ResetState() {
		base.ResetState();
		Primary = null;
		Secondary = null;
	}
}
