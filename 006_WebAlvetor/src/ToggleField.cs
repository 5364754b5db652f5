using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ToggleField : GroupElement15
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3 content;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element sourceElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ExplicitDestination destination;
	/// <summary>
	/// Constructs a new element.
	/// </summary>
	public ToggleField() : base() { }
	/// <summary>
	/// Constructs a new element and puts it into an Atom.
	/// </summary>
	/// <param name="args1">Atom in which to build.  That atom will be rebuilt using the
	/// new element's Initialize().</param>
	/// <param name="args2">Build behavior to employ.</param>
	public ToggleField(WebAlvetor.IG.Atoms.Atom args1, IndirectObject args2)
		: this() {
		// Build failure throws, so a constructed instance always holds a successfully built atom.
		if (!Initialize(args1, args2)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591)); }
		return; }
	/// <summary>
	/// Constructs a new element and located it in an Elements tree.
	/// </summary>
	/// <param name="args1">The 'parent' of the element. This element will be rebuilt using the
	/// new element's Initialize().</param>
	public ToggleField(IndirectObject args1)
		: this() {
		if (!Initialize(args1)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523)); }
		return; }
	/// <summary>
	/// Constructs a new element from an existing element.
	/// </summary>
	/// <param name="args1">Element from which the build properties will be created.</param>
	/// <param name="args2">Build behavior to employ.</param>
	public ToggleField(Element args1, CreateMode args2 = CreateMode.Auto)
		: this() {
		// SelfOnly forces atom ownership on and ChildrenOnly forces it off. Auto leaves the
		// ownership default as it is.
		if (args2 == CreateMode.SelfOnly) { SetOwnsAtom(true); }
		if (args2 == CreateMode.ChildrenOnly) { SetOwnsAtom(false); }
		AttachDocument(args1.GetDocument());
		return; }
	private static class CheckboxHandlers {
		public static Element.ElementFactory ClickHandler;
		public static Element.ElementFactory ChangeHandler;
	}
	/// <summary>
	/// Base keys come first, then these three keys are appended in a fixed order.
	/// </summary>
	internal override void CollectKeys(List<string> args1) {
		base.CollectKeys(args1);
		args1.AddRange(new string[] {ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42070790), ManifestStrings.ResolveString(-42071005)});
		return; }
	/// <summary>
	/// Gets the flags describing a property of this element.
	/// </summary>
	/// <param name="args1">Property name.</param>
	/// <returns>Flags of the property.</returns>
	public override ElementFlags GetKeyKind(string args1) {
		// Any nonzero flag from the base wins, so the keys below only classify keys that the base
		// leaves at zero.
		ElementFlags var_out = base.GetKeyKind(args1);
		if (var_out != 0) { return var_out; }
		if (args1 == ManifestStrings.ResolveString(-42045496)) {
			var_out = ElementFlags.Name; }
		else if (args1 == ManifestStrings.ResolveString(-42070790)) {
			var_out = ElementFlags.Name; }
		else if (args1 == ManifestStrings.ResolveString(-42071005)) {
			var_out = ElementFlags.Name; }
		else if (args1 == ManifestStrings.ResolveString(-42021446)) {
			var_out = ElementFlags.NoTransform; }
		else if (args1 == ManifestStrings.ResolveString(-42023758)) {
			var_out = ElementFlags.MapSizes; }
		return var_out; }
	/// <summary>
	/// Passes the element and its properties to a visitor.
	/// </summary>
	/// <param name="args1">Visitor to use.</param>
	public override void Accept(ContentVisitor args1) {
		try {
			// Returning here still runs the finally block, so EndElement is called even when the
			// visitor declines the element.
			if (!args1.BeginElement(this)) { return; }
			base.Accept(args1);
			SetVisitor(args1);

			args1.BeginKey(ManifestStrings.ResolveString(-42045496));
			string name = GetKind();
			// A null kind opens a block. A kind equal to the one excluded value is not reported as
			// an operator.
			if (name == null) { args1.BeginBlock(); }
			if (!(name == ManifestStrings.ResolveString(-42070390)) && name != null) { args1.ProcessOperator(name); }
			args1.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 pull = GetContent();
			if (pull == null) { args1.BeginBlock(); }
			if (pull != null) { pull.Accept(args1); }
			args1.BeginKey(ManifestStrings.ResolveString(-42071005));
			Element pull1 = GetSourceElement();
			if (pull1 != null && pull1.GetAtom() is NameAtom) { _ = ((NameAtom)pull1.GetAtom()).Text; }
			if (pull1 != null && pull1.GetAtom() is StringAtom) { _ = ((StringAtom)pull1.GetAtom()).Text; }
			if (pull1 != null) { pull1.Accept(args1); }
			args1.BeginKey(ManifestStrings.ResolveString(-42021446));
			GetChecked();
			args1.BeginKey(ManifestStrings.ResolveString(-42023758));
			ExplicitDestination pull2 = GetDestination();
			if (pull2 != null) { pull2.Accept(args1); }
			return; }
		catch (Exception cc) {
			// Errors go to the visitor and are not rethrown. The finally block still clears the
			// visitor and ends the element.
			args1.ReportError(this, cc); }
		finally {
			SetVisitor(null);
			args1.EndElement(this); } }
	/// <summary>
	/// Gets the checked state.
	/// </summary>
	public System.Nullable<bool> GetChecked() {
		return GetBoolValue(ManifestStrings.ResolveString(-42021446)); }
	/// <summary>
	/// Sets the checked state.
	/// </summary>
	public void SetChecked(System.Nullable<bool> args1) {
		SetBoolValue(ManifestStrings.ResolveString(-42021446), args1); }
	/// <summary>
	/// Frees hook-ups.
	/// </summary>
	public override void ResetElements() {
		// The base releases first, then the cached sub-element references are dropped.
		base.ResetElements();
		content = null;
		sourceElement = null;
		destination = null;
		return; }
}
