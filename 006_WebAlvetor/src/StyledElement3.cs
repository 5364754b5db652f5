/*
 * Exposes a dictionary-backed element with fourteen keys, classifies them for validation, and
 * walks them for a content visitor. Initialize accepts only atoms that are DictAtom instances.
 * GetKeyKind sorts keys into optional, required, indirect-only, direct-only or deprecated, and the
 * required key's result also depends on the excluded-name list. Accept visits the base first, then
 * every key in a fixed order: it recurses into child elements, reads name arrays under their own
 * array visitors and forwards only selected strings as operators. Typed getters and setters map
 * single keys onto the base class's string, name, bool, int and double storage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StyledElement3 : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> leadingNames;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> excludedNames;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement16 innerElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> middleNames;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element parentElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayHolder subElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> trailingNames;
	public StyledElement3() {
		// New instances own their atom unless the copying constructor is called with Borrowed.
		SetOwnsAtom(true);
	}
	public StyledElement3(Atom atom, IndirectObject obj) : this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public StyledElement3(IndirectObject obj) : this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public StyledElement3(Element element, CreateMode mode = default) : this() {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Borrowed) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}
	public override bool Initialize(Atom atom, IndirectObject obj) {
		// Short-circuit order means the atom type is checked only after base initialization
		// succeeds. A non-dictionary atom makes Initialize fail, so the two-argument constructor
		// throws.
		return base.Initialize(atom, obj) && GetAtom() is DictAtom;
	}
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0) {
			return kind;
		}
		// A null key skips all comparisons and returns the base result of 0.
		if (key != null) {
			if (key == ManifestStrings.ResolveString(-42045466)
				|| key == ManifestStrings.ResolveString(-42058400)
				|| key == ManifestStrings.ResolveString(-42024437)
				|| key == ManifestStrings.ResolveString(-42024013)
				|| key == ManifestStrings.ResolveString(-42029497)
				|| key == ManifestStrings.ResolveString(-42073031)
				|| key == ManifestStrings.ResolveString(-42073366)) {
				kind = ElementFlags.Optional;
			} else if (key == ManifestStrings.ResolveString(-42029459)) {
				// The required key gains ConditionallyRequired when the current excluded-name list
				// contains the sentinel name, so the result changes with the element's content.
				// For example, a list holding that name yields Required | ConditionallyRequired,
				// and a missing list yields Required alone.
				kind = ElementFlags.Required;
				IList<string> excluded = GetExcludedNames();
				if (excluded != null) {
					foreach (string name in excluded) {
						if (name == ManifestStrings.ResolveString(-42029330)) {
							kind |= ElementFlags.ConditionallyRequired;
							// The first match is enough. Duplicates of the name would add nothing,
							// since OR-ing the flag again leaves it unchanged.
							break;
						}
					}
				}
			} else if (key == ManifestStrings.ResolveString(-42029487)
				|| key == ManifestStrings.ResolveString(-42029539)
				|| key == ManifestStrings.ResolveString(-42029393)) {
				kind = ElementFlags.IndirectOnly;
			} else if (key == ManifestStrings.ResolveString(-42029415)) {
				kind = ElementFlags.DirectOnly;
			} else if (key == ManifestStrings.ResolveString(-42029456)
				|| key == ManifestStrings.ResolveString(-42029386)) {
				kind = ElementFlags.Deprecated;
			}
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			// base.Accept runs before SetVisitor, so the base's keys are visited without this
			// element's visitor set.
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string label = GetLabel();
			if (!(label == ManifestStrings.ResolveString(-42022492)) && label != null) {
				visitor.ProcessOperator(label);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42058400));
			// The description, enabled flag, tooltip, index and weight are read but never passed
			// to the visitor.
			GetDescription();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024437));
			IList<string> leading = GetLeadingNames();
			if (leading != null) {
				int count = leading.Count;
				try {
					// The array's own visitor is set only for the read loop and cleared in
					// finally, even if reading an entry throws.
					leadingNames.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						_ = leading[i];
					}
				} finally {
					leadingNames.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029459));
			IList<string> excluded = GetExcludedNames();
			if (excluded != null) {
				int count = excluded.Count;
				try {
					excludedNames.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						string name = excluded[i];
						// Null and five sentinel names are skipped. Every other excluded name is
						// forwarded as an operator.
						if (!(name == ManifestStrings.ResolveString(-42029330)) && !(name == ManifestStrings.ResolveString(-42029339)) && !(name == ManifestStrings.ResolveString(-42029322)) && !(name == ManifestStrings.ResolveString(-42029373)) && !(name == ManifestStrings.ResolveString(-42029348)) && name != null) {
							visitor.ProcessOperator(name);
						}
					}
				} finally {
					excludedNames.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024013));
			ContainerElement16 inner = GetInnerElement();
			if (inner != null) {
				inner.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029497));
			IList<string> middle = GetMiddleNames();
			if (middle != null) {
				int count = middle.Count;
				try {
					middleNames.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						_ = middle[i];
					}
				} finally {
					middleNames.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029487));
			Element parent = GetParentElement();
			if (parent != null) {
				parent.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029539));
			ArrayHolder sub = GetSubElement();
			if (sub != null) {
				sub.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029393));
			IList<string> trailing = GetTrailingNames();
			if (trailing != null) {
				int count = trailing.Count;
				try {
					trailingNames.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						_ = trailing[i];
					}
				} finally {
					trailingNames.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029415));
			GetEnabled();
			visitor.BeginKey(ManifestStrings.ResolveString(-42029456));
			string source = GetSource();
			// The source is forwarded unless it is null or one of three sentinel values.
			if (!(source == ManifestStrings.ResolveString(-42045803)) && !(source == ManifestStrings.ResolveString(-42045799)) && !(source == ManifestStrings.ResolveString(-42029268)) && source != null) {
				visitor.ProcessOperator(source);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029386));
			GetTooltip();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073031));
			GetIndex();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
			GetWeight();
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string GetLabel() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}
	public void SetLabel(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}
	public string GetDescription() {
		return GetStringValue(ManifestStrings.ResolveString(-42058400));
	}
	public void SetDescription(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42058400), value);
	}
	public bool? GetEnabled() {
		return GetBoolValue(ManifestStrings.ResolveString(-42029415));
	}
	public void SetEnabled(bool? value) {
		SetBoolValue(ManifestStrings.ResolveString(-42029415), value);
	}
	public string GetSource() {
		return GetStringValue(ManifestStrings.ResolveString(-42029456));
	}
	public void SetSource(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42029456), value);
	}
	public string GetTooltip() {
		// The tooltip uses name-value storage, while label, description and source use
		// string-value storage.
		return GetNameValue(ManifestStrings.ResolveString(-42029386));
	}
	public void SetTooltip(string value) {
		SetNameValue(ManifestStrings.ResolveString(-42029386), value);
	}
	public int? GetIndex() {
		return GetIntValue(ManifestStrings.ResolveString(-42073031));
	}
	public void SetIndex(int? value) {
		SetIntValue(ManifestStrings.ResolveString(-42073031), value);
	}
	public double? GetWeight() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42073366));
	}
	public void SetWeight(double? value) {
		SetDoubleValue(ManifestStrings.ResolveString(-42073366), value);
	}
	public override void ResetElements() {
		base.ResetElements();
		leadingNames = null;
		excludedNames = null;
		innerElement = null;
		middleNames = null;
		parentElement = null;
		subElement = null;
		trailingNames = null;
	}
}
