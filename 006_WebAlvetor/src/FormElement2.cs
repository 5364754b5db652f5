using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement2 : ColorSpaceElement2 {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] AtomicArrayElement<string>? names;

	public FormElement2() {
	}

	public FormElement2(Atom atom, IndirectObject document) : this() {
		if(!Initialize(atom, document)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
	}

	public FormElement2(IndirectObject document) : this() {
		if(!Initialize(document)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
	}

	public FormElement2(Element source, CreateMode mode = default) : this() {
		if(mode == CreateMode.ShallowCopy) { SetOwnsAtom(true); }
		if(mode == CreateMode.DeepCopy) { SetOwnsAtom(false); }
		AttachDocument(source.GetDocument());
	}

	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if(kind != ElementFlags.Invalid) { return kind; }
		// Any key not known to the base class is treated as an array.
		return ElementFlags.Array;
	}

	public override void Accept(ContentVisitor visitor) {
		try {
			if(!visitor.BeginElement(this)) { return; }
			base.Accept(visitor);
			SetVisitor(visitor);
			// Array-backed form: the keys here label positions for the visitor, and BeginBlock
			// marks parts that are missing.
			visitor.BeginKey(ManifestStrings.ResolveString(-42073897));
			IList<string>? nameList = GetNames();
			if(nameList == null) { visitor.BeginBlock(); }
			if(nameList != null) {
				int count = nameList.Count;
				for(int i = 0; i < count; i++) {
					_ = nameList[i];
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42012371));
			ColorSpaceElement2? alternate = GetAlternate();
			if(alternate == null) { visitor.BeginBlock(); }
			alternate?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42012405));
			SampleElement? sample = GetSample();
			if(sample == null) { visitor.BeginBlock(); }
			sample?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42074111));
			ContainerElement22? container = GetContainer();
			container?.Accept(visitor);
		} catch(Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public IList<string>? GetNames() {
		if(names == null) {
			// Slot 1 of the backing array holds the names, so the array must have at least two
			// entries.
			names = new AtomicArrayElement<string>(GetArray()[1], GetDocument());
			names?.SetTypes(AtomicTypes.Names);
		}

		return names;
	}

	public void SetNames(IList<string>? values) {
		// A missing names slot is replaced with an empty array, and the values are then copied
		// into it.
		if(GetArray()[1] == null) {
			GetArray()[1] = new ArrayAtom();
			names = null;
		}

		if(GetNames() == null) { return; }
		// Replaces the contents; a null values list leaves the names empty.
		names.Clear();
		if(values != null) {
			foreach(string item in values) {
				names.Add(item);
			}
		}
	}

	private static class DescriptorStore {
		public static Element.ElementFactory? Primary;
		public static Element.ElementFactory? Secondary;
	}

}
