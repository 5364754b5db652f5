/*
 * An annotated element with two extra animatable keys, whose values come from GetLabel and
 * GetChildren. It adds both keys during key collection and reports them to a content visitor.
 * Accept announces the first key and the label, then the second key and each conditional child. A
 * missing value is marked with an empty block. Errors in the walk go to the visitor, and the
 * visitor is unbound and EndElement is called even when BeginElement declines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement5 : AnnotatedElement {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ConditionalElement> children;

	public ContainerElement5() {
	}

	public ContainerElement5(Atom atom, IndirectObject source)
		: this() {
		if (!Initialize(atom, source)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ContainerElement5(IndirectObject source)
		: this() {
		if (!Initialize(source)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ContainerElement5(Element source, CreateMode mode = CreateMode.Copy_Contents)
		: this() {
		// Copy_With_Children makes the element own its atom and Copy_No_Children makes it not;
		// other modes leave ownership as it was.
		if (mode == CreateMode.Copy_With_Children) SetOwnsAtom(true);
		if (mode == CreateMode.Copy_No_Children) SetOwnsAtom(false);
		AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42070639),
			ManifestStrings.ResolveString(-42071027)
		});
	}

	public override ElementFlags GetKeyKind(string key) {
		ElementFlags ret = base.GetKeyKind(key);

		// A nonzero kind from the base class wins, so only keys the base does not know are checked
		// here.
		if (ret != 0) {
			return ret;
		}

		if (key == ManifestStrings.ResolveString(-42070639)) {
			ret = ElementFlags.Animatable;
		} else if (key == ManifestStrings.ResolveString(-42071027)) {
			ret = ElementFlags.Animatable;
		}

		return ret;
	}

	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}

			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
			string value = GetLabel();
			if (value == null) {
				visitor.BeginBlock();
			}

			// A label equal to one fixed resolved string is neither emitted nor replaced by a
			// block.
			if (value != ManifestStrings.ResolveString(-42020867) && value != null) {
				visitor.ProcessOperator(value);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
			ArrayElement<ConditionalElement> arrayElement = GetChildren();
			if (arrayElement == null) {
				visitor.BeginBlock();
			}

			if (arrayElement != null) {
				int count = arrayElement.Count;
				try {
					// The children array shares this element's visitor only while the children are
					// walked, and the finally clears it even if a child throws.
					children.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						((Element)arrayElement[i])?.Accept(visitor);
					}
				} finally {
					children.SetVisitor(null);
				}
			}
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public override void ResetElements() {
		base.ResetElements();
		children = null;
	}
}
