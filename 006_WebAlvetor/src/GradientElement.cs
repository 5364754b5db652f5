/*
 * Element over a dictionary atom with typed accessors for title, enabled, source and depth.
 * GetKeyKind marks eight keys as Valid when the base class returns 0. Accept walks the keys in a
 * fixed order and reports to the visitor any value outside its expected shape: a channel count
 * other than 3, a channel outside 0 to 1, or a depth outside 0 to 2.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

sealed internal partial class GradientElement : ElementBase3 {
	/// <summary>
	/// Cached child elements, cleared by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Values = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Channels = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AppearanceStream Mapping = null;
		
	public GradientElement() { SetOwnsAtom(true); }
	public GradientElement(WebAlvetor.IG.Atoms.Atom a, IndirectObject c) : this() { if(!Initialize(a, c)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
	public GradientElement(IndirectObject a) : this() { if(!Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
	/// <summary>
	/// ReferenceCopy keeps atom ownership and MissingCopy gives it up; other modes keep the default
	/// set by the parameterless constructor.
	/// </summary>
	public GradientElement(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.Full) : this() { if(b == CreateMode.ReferenceCopy) SetOwnsAtom(true); if(b == CreateMode.MissingCopy) SetOwnsAtom(false); AttachDocument(a.GetDocument()); }

	internal override void CollectKeys(List<string> p) {
		base.CollectKeys(p);
		p.AddRange(new string[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42023983) });
	}

	/// <summary>
	/// A non-zero result from the base class wins; otherwise the key must match one of eight
	/// resolved names to be Valid, and anything else returns 0.
	/// </summary>
	public override ElementFlags GetKeyKind(string a) {
		ElementFlags ret = base.GetKeyKind(a); if(ret != 0) return ret;
		if(a == ManifestStrings.ResolveString(-42070989)
			|| a == ManifestStrings.ResolveString(-42018545)
			|| a == ManifestStrings.ResolveString(-42072924)
			|| a == ManifestStrings.ResolveString(-42019570)
			|| a == ManifestStrings.ResolveString(-42019577)
			|| a == ManifestStrings.ResolveString(-42017068)
			|| a == ManifestStrings.ResolveString(-42023983)
			|| a == ManifestStrings.ResolveString(-42046420))
			ret = ElementFlags.Valid;
		return ret;
	}

	/// <summary>
	/// A false BeginElement returns early, but the finally block still clears the visitor and calls
	/// EndElement; any exception goes to ReportError instead of escaping.
	/// </summary>
	public override void Accept(ContentVisitor ctx) {
		try {
			if(!ctx.BeginElement(this)) return;
			base.Accept(ctx);
			SetVisitor(ctx);
			ctx.BeginKey(ManifestStrings.ResolveString(-42070989));
			// A null name opens a block on the visitor; a non-null name other than one resolved
			// value is passed to ProcessOperator.
			string name = GetName(); if(name == null) ctx.BeginBlock();
			if(name != ManifestStrings.ResolveString(-42021145) && name != null) ctx.ProcessOperator(name);
			ctx.BeginKey(ManifestStrings.ResolveString(-42018545));
			IList<double> values = GetValues();
			int valueCount;
			if(values != null) {
				valueCount = values.Count;
				try {
					Values.SetVisitor(GetVisitor());
					for(int v = 0; v < valueCount; v++) { double value = values[v]; }
				} finally { Values.SetVisitor(null); }
			}
			ctx.BeginKey(ManifestStrings.ResolveString(-42072924));
			IList<double> channels = GetChannels();
			if(channels != null) {
				// Exactly three channels are expected; e.g. four channels call SetSize(3, 4), and
				// the loop still checks all four.
				int channelCount = channels.Count; if(channelCount != 3) ctx.SetSize(3, channelCount);
				try {
					Channels.SetVisitor(GetVisitor());
					for(int v = 0; v < channelCount; v++) {
						double channel = channels[v];
						// Each bound is checked separately, so a value such as -0.5 or 1.2 is
						// reported once as text.
						if(channel < 0) ctx.ProcessOperator(channel.ToString());
						if(channel > 1) ctx.ProcessOperator(channel.ToString());
					}
				} finally { Channels.SetVisitor(null); }
			}
			ctx.BeginKey(ManifestStrings.ResolveString(-42019570));
			AppearanceStream mapping = GetMapping();
			if(mapping != null) {
				// An inline mapping, one with no reference, first ends the visitor's current block
				// and is then visited.
				if(mapping.GetReference() == null && GetVisitor() != null) GetVisitor().EndBlock();
				mapping.Accept(ctx);
			}
			ctx.BeginKey(ManifestStrings.ResolveString(-42019577));
			GetTitle();
			ctx.BeginKey(ManifestStrings.ResolveString(-42017068));
			GetEnabled();
			ctx.BeginKey(ManifestStrings.ResolveString(-42023983));
			GetSource();
			ctx.BeginKey(ManifestStrings.ResolveString(-42046420));
			int? depth = GetDepth();
			// A null depth compares false both ways, so only a set depth below 0 or above 2 is
			// reported.
			if(depth < 0) ctx.ProcessOperator(depth.ToString());
			if(depth > 2) ctx.ProcessOperator(depth.ToString());
		} catch(Exception ex) { ctx.ReportError(this, ex); } finally {
			SetVisitor(null);
			ctx.EndElement(this);
		}
	}
	
	#region Api
	public string GetTitle() { return GetNameValue(ManifestStrings.ResolveString(-42019577)); }
	public void SetTitle(string a) { SetNameValue(ManifestStrings.ResolveString(-42019577), a); }
	public bool? GetEnabled() { return GetBoolValue(ManifestStrings.ResolveString(-42017068)); }
	public void SetEnabled(bool? a) { SetBoolValue(ManifestStrings.ResolveString(-42017068), a); }
	public string GetSource() { return GetNameValue(ManifestStrings.ResolveString(-42023983)); }
	public void SetSource(string a) { SetNameValue(ManifestStrings.ResolveString(-42023983), a); }
	public int? GetDepth() { return GetIntValue(ManifestStrings.ResolveString(-42046420)); }
	public void SetDepth(int? a) { SetIntValue(ManifestStrings.ResolveString(-42046420), a); }
	#endregion

	public override void ResetElements() {
		base.ResetElements();
		Values = null;
		Channels = null;
		Mapping = null;
	}
}
