/*
 * Wraps a dictionary atom as an element with three extra keys, read and written by the Label,
 * Title and Order accessors. Each constructor that takes an atom or parent calls Initialize and
 * throws ArgumentException when it fails. CollectKeys and GetKeyKind advertise the three keys as
 * writable on top of the base keys. Accept hands the keys to a ContentVisitor in a fixed order.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ImageGlue.Internal;


using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ConfigElement2 : Element{
	public ConfigElement2(){
		}
	public ConfigElement2(Atom in_Atom,IndirectObject in_Parent):this(){
		if(!Initialize(in_Atom,in_Parent)){
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
			}
		}
	public ConfigElement2(IndirectObject in_Parent):this(){
		if(!Initialize(in_Parent)){
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
			}
		}
	/// <summary>
	/// Only Owned and Borrowed change atom ownership; any other mode leaves it as the base
	/// constructor set it.
	/// </summary>
	public ConfigElement2(Element in_Element , CreateMode in_Proc = default )	: this() {
		if(in_Proc == CreateMode.Owned ) SetOwnsAtom(true);
		if(in_Proc == CreateMode.Borrowed ) SetOwnsAtom(false);
		AttachDocument(in_Element.GetDocument());
		}
	public override bool Initialize(Atom in_Atom,IndirectObject in_Parent){
		// Succeeds only if base initialization succeeds and the resulting atom is a DictAtom; the
		// constructors turn false into ArgumentException.
		return base.Initialize(in_Atom,in_Parent) && GetAtom() is DictAtom;
		}
	internal override void CollectKeys(List<string> in_Keys) {
		base.CollectKeys(in_Keys);
		in_Keys.AddRange(new string[]{ManifestStrings.ResolveString(-42073204),ManifestStrings.ResolveString(-42073185),ManifestStrings.ResolveString(-42073106)});
		}
	public override ElementFlags GetKeyKind(string in_sFeature) {
		var kind = base.GetKeyKind(in_sFeature);
		// Kinds known to the base take priority; only unknown keys fall through to the three keys
		// here, which are reported as Write, and any other key stays Invalid.
		if(kind != ElementFlags.Invalid) return kind;
		if(in_sFeature == ManifestStrings.ResolveString(-42073204)
			|| in_sFeature == ManifestStrings.ResolveString(-42073185)
			|| in_sFeature == ManifestStrings.ResolveString(-42073106)) {
				kind=ElementFlags.Write;
			}
		return kind;
		}
	public override void Accept(ContentVisitor in_Action){
		try{
			// Returning here still runs the finally block, so EndElement is called even when the
			// visitor declines the element.
			if(!in_Action.BeginElement(this)) return;
			base.Accept(in_Action);
			SetVisitor(in_Action);
			in_Action.BeginKey(ManifestStrings.ResolveString(-42073204));
			// BeginBlock follows a key only when that key's value is null; the same pattern
			// repeats for the other two keys.
			if(this.GetLabel()==null) in_Action.BeginBlock();
			in_Action.BeginKey(ManifestStrings.ResolveString(-42073185));
			if(this.GetTitle()==null) in_Action.BeginBlock();
			in_Action.BeginKey(ManifestStrings.ResolveString(-42073106));
			if(this.GetOrder()==null) in_Action.BeginBlock();
			}
		catch(Exception E){in_Action.ReportError(this,E);}
		finally{
			// The visitor is cleared before EndElement on every path, including after ReportError.
			SetVisitor(null);
			in_Action.EndElement(this);
			}
		}
	public string GetLabel() {
		return GetNameValue(ManifestStrings.ResolveString(-42073204));
		}
	public void SetLabel(string in_Value) {
		SetNameValue(ManifestStrings.ResolveString(-42073204), in_Value);
		}
	public string GetTitle() {
		return GetNameValue(ManifestStrings.ResolveString(-42073185));
		}
	public void SetTitle(string in_Value) {
		SetNameValue(ManifestStrings.ResolveString(-42073185), in_Value);
		}
	public int? GetOrder() {
		// Read as a nullable int, so a missing key gives null rather than 0.
		return GetIntValue(ManifestStrings.ResolveString(-42073106));
		}
	public void SetOrder(int? in_Value) {
		SetIntValue(ManifestStrings.ResolveString(-42073106), in_Value);
		}
	public override void ResetElements() {
		base.ResetElements();
		}
	}
