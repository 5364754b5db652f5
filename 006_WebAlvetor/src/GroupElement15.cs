using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class GroupElement15 : WebAlvetor.IG.Elements.Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<GroupElement15> children;
	private static class GroupHandlers {
		public static Element.ElementFactory ChildHandler;
	}
	/// <summary>
	/// Constructs a new element.
	/// </summary>
	public GroupElement15() : base() { }
	/// <summary>
	/// Constructs a new element and puts it into an Atom.
	/// </summary>
	/// <param name="args1">Atom in which to build.  That atom will be rebuilt using the
	/// new element's Initialize().</param>
	/// <param name="args2">Build behavior to employ.</param>
	public GroupElement15(WebAlvetor.IG.Atoms.Atom args1, IndirectObject args2)
		: this() {
		if (!Initialize(args1, args2)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591)); }
		return; }
	/// <summary>
	/// Constructs a new element and located it in an Elements tree.
	/// </summary>
	/// <param name="args1">The 'parent' of the element. This element will be rebuilt using the
	/// new element's Initialize().</param>
	public GroupElement15(IndirectObject args1)
		: this() {
		if (!Initialize(args1)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523)); }
		return; }
	/// <summary>
	/// Constructs a new element from an existing element.
	/// </summary>
	/// <param name="args1">Element from which the build properties will be created.</param>
	/// <param name="args2">Build behavior to employ.</param>
	public GroupElement15(Element args1, CreateMode args2 = CreateMode.Auto)
		: this() {
		// SelfOnly forces atom ownership on and ChildrenOnly forces it off. Auto leaves the
		// ownership default as it is.
		if (args2 == CreateMode.SelfOnly) { SetOwnsAtom(true); }
		if (args2 == CreateMode.ChildrenOnly) { SetOwnsAtom(false); }
		AttachDocument(args1.GetDocument());
		return; }
	/// <summary>
	/// Virtual override for Initialize.
	/// </summary>
	/// <param name="args1">Atom passed to Initialize.</param>
	/// <param name="args2">Build details passed to Initialize.</param>
	/// <returns>True if Initialize is successful.</returns>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom args1, IndirectObject args2) {
		// Short-circuit evaluation means the atom type is only checked after the base build
		// succeeds. A non-dictionary atom makes Initialize false, and the constructors then throw.
		return base.Initialize(args1, args2) && GetAtom() is DictAtom; }
	internal override void CollectKeys(List<string> args1) {
		base.CollectKeys(args1);
		// Only the kind key is appended here, after the base keys.
		args1.AddRange(new string[] {ManifestStrings.ResolveString(-42045496)});
		return; }
	/// <summary>
	/// Gets the flags describing a property of this element.
	/// </summary>
	/// <param name="args1">Property name.</param>
	/// <returns>Flags of the property.</returns>
	public override ElementFlags GetKeyKind(string args1) {
		ElementFlags var_out = base.GetKeyKind(args1);
		// A nonzero flag from the base takes precedence over the classifications below.
		if (var_out != 0) { return var_out; }
		if (args1 == ManifestStrings.ResolveString(-42045466)) {
			var_out = ElementFlags.Name; }
		else if (args1 == ManifestStrings.ResolveString(-42045496)) {
			var_out = ElementFlags.Name; }
		else if (args1 == ManifestStrings.ResolveString(-42070440)) {
			var_out = ElementFlags.NoTransform; }
		return var_out; }
	/// <summary>
	/// Passes the element, its properties and its children to a visitor.
	/// </summary>
	/// <param name="args1">Visitor to use.</param>
	public override void Accept(ContentVisitor args1) {
		try {
			// Returning here still runs the finally block, so EndElement is always paired with
			// Enter.
			if (!args1.BeginElement(this)) { return; }
			base.Accept(args1);
			SetVisitor(args1);

			args1.BeginKey(ManifestStrings.ResolveString(-42045466));
			string cssClass = GetLabel();
			// The label is reported only when it is non-null and differs from the one excluded
			// value.
			if (!(cssClass == ManifestStrings.ResolveString(-42070441)) && cssClass != null) { args1.ProcessOperator(cssClass); }
			args1.BeginKey(ManifestStrings.ResolveString(-42045496));
			string name = GetKind();
			// A null kind opens a block. A non-null kind is reported only if it is not in the
			// built-in list below.
			if (name == null) { args1.BeginBlock(); }
			if (name != null) {
				// The list is rebuilt on every visit. Array.IndexOf matches entries by exact,
				// case-sensitive string equality.
				string[] builtInKinds = new string[] {
					ManifestStrings.ResolveString(-42070368), ManifestStrings.ResolveString(-42070337),
					ManifestStrings.ResolveString(-42070390), ManifestStrings.ResolveString(-42070394),
					ManifestStrings.ResolveString(-42070382), ManifestStrings.ResolveString(-42070290),
					ManifestStrings.ResolveString(-42070278), ManifestStrings.ResolveString(-42070282),
					ManifestStrings.ResolveString(-42070334), ManifestStrings.ResolveString(-42070305),
					ManifestStrings.ResolveString(-42070232), ManifestStrings.ResolveString(-42070221),
					ManifestStrings.ResolveString(-42070272), ManifestStrings.ResolveString(-42070255),
					ManifestStrings.ResolveString(-42070170), ManifestStrings.ResolveString(-42070153),
					ManifestStrings.ResolveString(-42070201), ManifestStrings.ResolveString(-42070235),
					ManifestStrings.ResolveString(-42070185), ManifestStrings.ResolveString(-42070107)};
				if (Array.IndexOf(builtInKinds, name) < 0) { args1.ProcessOperator(name); } }
			args1.BeginKey(ManifestStrings.ResolveString(-42070440));
			WebAlvetor.IG.Elements.ArrayElement<GroupElement15> items = GetChildren();
			if (items != null) {
				// The count is captured once before the loop.
				int count = items.Count;
				try {
					// The children array carries the same visitor only while the loop runs. The
					// finally block clears it even if a child throws.
					children.SetVisitor(GetVisitor());
					for (int f = 0; f < count; f++) {
						GroupElement15 item = items[f];
						// Null entries are skipped rather than visited.
						if (item != null) { item.Accept(args1); } } }
				finally {
					children.SetVisitor(null); } }
			return; }
		catch (Exception cc) {
			// Errors go to the visitor and are not rethrown. The finally block still clears the
			// visitor and ends the element.
			args1.ReportError(this, cc); }
		finally {
			SetVisitor(null);
			args1.EndElement(this); } }
	/// <summary>
	/// Gets the label.
	/// </summary>
	public string GetLabel() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466)); }
	/// <summary>
	/// Sets the label.
	/// </summary>
	public void SetLabel(string args1) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), args1); }
	/// <summary>
	/// Gets the kind.
	/// </summary>
	public string GetKind() {
		return GetStringValue(ManifestStrings.ResolveString(-42045496)); }
	/// <summary>
	/// Sets the kind.
	/// </summary>
	public void SetKind(string args1) {
		SetStringValue(ManifestStrings.ResolveString(-42045496), args1); }
	/// <summary>
	/// Frees hook-ups.
	/// </summary>
	public override void ResetElements() {
		// The base releases first, then the children reference is dropped.
		base.ResetElements();
		children = null;
		return; }
}
