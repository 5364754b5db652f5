using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class MeasureElement2 : WebAlvetor.IG.Elements.Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GroupElement15 child;
	private static class PropertyHandlers {
		public static Element.ElementFactory ValueHandler;
	}
	/// <summary>
	/// Constructs a new element.
	/// </summary>
	public MeasureElement2() : base() { }
	/// <summary>
	/// Constructs a new element and puts it into an Atom.
	/// </summary>
	/// <param name="args1">Atom in which to build.  That atom will be rebuilt using the
	/// new element's Initialize().</param>
	/// <param name="args2">Build behavior to employ.</param>
	public MeasureElement2(WebAlvetor.IG.Atoms.Atom args1, IndirectObject args2)
		: this() {
		if (!Initialize(args1, args2)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591)); }
		return; }
	/// <summary>
	/// Constructs a new element and located it in an Elements tree.
	/// </summary>
	/// <param name="args1">The 'parent' of the element. This element will be rebuilt using the
	/// new element's Initialize().</param>
	public MeasureElement2(IndirectObject args1)
		: this() {
		if (!Initialize(args1)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523)); }
		return; }
	/// <summary>
	/// Constructs a new element from an existing element.
	/// </summary>
	/// <param name="args1">Element from which the build properties will be created.</param>
	/// <param name="args2">Build behavior to employ.</param>
	public MeasureElement2(Element args1, CreateMode args2 = CreateMode.Auto)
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
		// Initialize fails unless the base build succeeds and leaves a dictionary atom, so the
		// constructors throw for any other atom.
		return base.Initialize(args1, args2) && GetAtom() is DictAtom; }
	internal override void CollectKeys(List<string> args1) {
		base.CollectKeys(args1);
		// Source, scale and child keys are appended after the base keys. Caption and unit are
		// classified in GetKeyKind but are not appended here.
		args1.AddRange(new string[] {ManifestStrings.ResolveString(-42008641), ManifestStrings.ResolveString(-42008681), ManifestStrings.ResolveString(-42067397)});
		return; }
	/// <summary>
	/// Gets the flags describing a property of this element.
	/// </summary>
	/// <param name="args1">Property name.</param>
	/// <returns>Flags of the property.</returns>
	public override ElementFlags GetKeyKind(string args1) {
		ElementFlags var_out = base.GetKeyKind(args1);
		// A nonzero base flag wins. Every key classified here gets MapStrings.
		if (var_out != 0) { return var_out; }
		if (args1 == ManifestStrings.ResolveString(-42045466)) {
			var_out = ElementFlags.MapStrings; }
		else if (args1 == ManifestStrings.ResolveString(-42070989)) {
			var_out = ElementFlags.MapStrings; }
		else if (args1 == ManifestStrings.ResolveString(-42008641)) {
			var_out = ElementFlags.MapStrings; }
		else if (args1 == ManifestStrings.ResolveString(-42008681)) {
			var_out = ElementFlags.MapStrings; }
		else if (args1 == ManifestStrings.ResolveString(-42067397)) {
			var_out = ElementFlags.MapStrings; }
		return var_out; }
	/// <summary>
	/// Passes the element and its properties to a visitor.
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
			string cssClass = GetCaption();
			// The caption is reported only when it is non-null and differs from the one excluded
			// value.
			if (!(cssClass == ManifestStrings.ResolveString(-42008606)) && cssClass != null) { args1.ProcessOperator(cssClass); }
			args1.BeginKey(ManifestStrings.ResolveString(-42070989));
			string id = GetUnit();
			// The unit is skipped when it is null or equals either of the two excluded values.
			if (!(id == ManifestStrings.ResolveString(-42008579)) && !(id == ManifestStrings.ResolveString(-42008638)) && id != null) { args1.ProcessOperator(id); }
			args1.BeginKey(ManifestStrings.ResolveString(-42008641));
			string abc = GetSource();
			// A null source opens a block. A non-null source is read but not passed to the
			// visitor.
			if (abc == null) { args1.BeginBlock(); }
			args1.BeginKey(ManifestStrings.ResolveString(-42008681));
			double? maxHeight = GetScale();
			// A missing scale opens a block. A present value is not reported here.
			if (maxHeight == null) { args1.BeginBlock(); }
			args1.BeginKey(ManifestStrings.ResolveString(-42067397));
			GroupElement15 pull2 = GetChild();
			// A missing child opens a block. Otherwise the child is visited with the same visitor.
			if (pull2 == null) { args1.BeginBlock(); }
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
	/// Gets the caption.
	/// </summary>
	public string GetCaption() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466)); }
	/// <summary>
	/// Sets the caption.
	/// </summary>
	public void SetCaption(string args1) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), args1); }
	/// <summary>
	/// Gets the unit.
	/// </summary>
	public string GetUnit() {
		return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	/// <summary>
	/// Sets the unit.
	/// </summary>
	public void SetUnit(string args1) {
		SetStringValue(ManifestStrings.ResolveString(-42070989), args1); }
	/// <summary>
	/// Gets the source.
	/// </summary>
	public string GetSource() {
		// The source is stored as a name value, unlike caption and unit, which are string values.
		return GetNameValue(ManifestStrings.ResolveString(-42008641)); }
	/// <summary>
	/// Sets the source.
	/// </summary>
	public void SetSource(string args1) {
		SetNameValue(ManifestStrings.ResolveString(-42008641), args1); }
	/// <summary>
	/// Gets the scale.
	/// </summary>
	public System.Nullable<double> GetScale() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42008681)); }
	/// <summary>
	/// Sets the scale.
	/// </summary>
	public void SetScale(System.Nullable<double> args1) {
		SetDoubleValue(ManifestStrings.ResolveString(-42008681), args1); }
	/// <summary>
	/// Frees hook-ups.
	/// </summary>
	public override void ResetElements() {
		// The base releases first, then the child reference is dropped.
		base.ResetElements();
		child = null;
		return; }
}
