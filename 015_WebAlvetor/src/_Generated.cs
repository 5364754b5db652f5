/*
 * Defines element classes that each map a fixed set of string-table keys to typed properties and
 * write them through an ElementWriter. Each getter and setter pair shares one key, passing it to
 * alhb/alhc, to alhd/alhe for the int? properties, or to alhh/alhi for Description and Heading.
 * LookupFlags (GetKeyFlags in PageDecorator) lets the base class answer first and otherwise
 * classifies each known key, while CollectNames appends keys after the base entries. WriteTo
 * (Write in PageDecorator) announces each key to the writer in a fixed order and emits a value
 * only when it is set and not one of that key's listed constants.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable CS1591 // ignore missing XML comments on public types
#pragma warning disable IDE0059 // ignore unnecessary assignments

internal partial class ElementWithChild : Element
{
	/// <summary>
	/// Holds the child link for this element; ResetState sets it back to null, while WriteTo
	/// obtains the child through hic().
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected LinkTarget childElement;
	public ElementWithChild() {}
	/// <summary>
	/// Throws ArgumentException when IsValid rejects the atom for this context, so a constructed
	/// instance has passed that check.
	/// </summary>
	public ElementWithChild(Atom atom, ParseContext context) : this() { if (!IsValid(atom,context)) throw new System.ArgumentException(StringTable.adwg(1990498551)); }
	/// <summary>
	/// Throws when __nd9102399f31803ef01d79549 returns false for the context; the message comes
	/// from a different string-table entry than the atom constructor's.
	/// </summary>
	public ElementWithChild(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new System.ArgumentException(StringTable.adwg(1990500139)); }
	/// <summary>
	/// InitMode.Enable calls algc(true) and Disable calls algc(false) before anything else, Default
	/// calls neither; the other element's algm() result is then passed to
	/// __ne206b58d82add01ce440cdd3.
	/// </summary>
	public ElementWithChild(Element element, InitMode mode = InitMode.Default) : this() { if (mode == InitMode.Enable) algc(true); if (mode == InitMode.Disable) algc(false); __ne206b58d82add01ce440cdd3(element.algm()); }
	/// <summary>
	/// Both checks must pass, and because &amp;&amp; short-circuits, algo() is only consulted when
	/// the base validation accepts.
	/// </summary>
	public override bool IsValid(Atom atom, ParseContext context) => ((base.IsValid(atom, context)) && (algo() is AtomDictionary));
	/// <summary>
	/// Appends the Title key and then the child key after whatever the base added.
	/// </summary>
	internal override void CollectNames(List<string> list) { base.CollectNames(list); list.AddRange(new string[]{ StringTable.adwg(1990499613),StringTable.adwg(1990480805) }); }
	/// <summary>
	/// A non-None answer from the base wins; otherwise Identifier and Title are Scalar, the child
	/// key is Reference and any other name gives None. Example: a name the base maps to Text
	/// returns Text even if it matches a key below.
	/// </summary>
	public override ElementFlags LookupFlags(string name) { var result = base.LookupFlags(name); if (result != ElementFlags.None) return result; if (name == StringTable.adwg(1990524616)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990499613)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990480805)) return ElementFlags.Reference; return ElementFlags.None; }

	public override void WriteTo(ElementWriter writer)
	{
		// Any exception while writing is handed to the writer together with this element and
		// swallowed, so WriteTo returns normally instead of throwing.
		try
		{
			// If the writer declines this element the method returns at once, but the finally
			// block still runs algk(null) and the closing writer call.
			if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.WriteTo(writer);
			// algk(writer) is set after the base part is written and cleared with algk(null) in
			// finally, so it is only in effect while this element's own keys are written.
			algk(writer);
			// Each key is announced before its value, if any, is emitted; the keys go out in the
			// fixed order Identifier, Title, child.
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string _Identifier = GetIdentifier();
			// The identifier is written only when it is non-null and differs from the listed
			// constant, so an identifier equal to that constant produces just the key.
			if ((_Identifier != StringTable.adwg(1990480810)) && (_Identifier != null)) writer.__nb37deacc37298ade0c624e89(_Identifier);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string _Title = GetTitle();
			// The child key is announced before Title is tested, so the Title key gets no value
			// written after it.
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480805));
			LinkTarget _Child = hic();
			// __n939bf9a9f8b22deef6899a7c is called only when Title equals the listed constant and
			// there is no child; when a child exists it serializes itself regardless of Title.
			if ((_Title == StringTable.adwg(1990480831)) && (_Child == null)) writer.__n939bf9a9f8b22deef6899a7c();
			if (_Child != null) _Child.Serialize(writer);
			return;
		}
		catch (System.Exception e) { writer.__n5af374e949600c2c55db5594(this,e); return; }
		finally
		{
			// Runs on every path, including the early return and a caught exception, clearing algk
			// and sending the closing call for this element.
			algk(null); writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetIdentifier() => alhb(StringTable.adwg(1990524616));
	public void SetIdentifier(string value) => alhc(StringTable.adwg(1990524616),value);
	public string GetTitle() => alhb(StringTable.adwg(1990499613));
	public void SetTitle(string value) => alhc(StringTable.adwg(1990499613),value);
	/// <summary>
	/// Clears the child link after the base reset so a reset element no longer refers to its old
	/// child.
	/// </summary>
	public override void ResetState() { base.ResetState(); childElement = null; }

	/// <summary>
	/// A single static Element.ElementDefault slot shared by every ElementWithChild instance.
	/// </summary>
	private static class SharedState { public static Element.ElementDefault Shared; }
}
/// <summary>
/// Element with Identifier, Label, Limit and Description properties; unlike ElementWithChild it is
/// sealed and keeps no child link.
/// </summary>
internal sealed class DocumentField : Element
{
	public DocumentField() {}
	public DocumentField(Atom atom, ParseContext context) : this() { if (!IsValid(atom,context)) throw new System.ArgumentException(StringTable.adwg(1990498551)); }
	public DocumentField(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new System.ArgumentException(StringTable.adwg(1990500139)); }
	public DocumentField(Element element, InitMode mode = InitMode.Default) : this() { if (mode == InitMode.Enable) algc(true); if (mode == InitMode.Disable) algc(false); __ne206b58d82add01ce440cdd3(element.algm()); }
	public override bool IsValid(Atom atom, ParseContext context) => ((base.IsValid(atom, context)) && (algo() is AtomDictionary));
	/// <summary>
	/// Appends the Label and Limit keys after the base entries, in that order.
	/// </summary>
	internal override void CollectNames(List<string> list) { base.CollectNames(list); list.AddRange(new string[]{ StringTable.adwg(1990484355),StringTable.adwg(1990484381) }); }
	/// <summary>
	/// Identifier, Label and Limit are Scalar and Description is Text, unless the base already
	/// classified the name.
	/// </summary>
	public override ElementFlags LookupFlags(string name) { var result = base.LookupFlags(name); if (result != ElementFlags.None) return result; if (name == StringTable.adwg(1990524616)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990484355)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990484381)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990497642)) return ElementFlags.Text; return ElementFlags.None; }

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string _Identifier = GetIdentifier();
			// Same rule as ElementWithChild but with its own constant: a null or matching
			// identifier writes only the key.
			if ((_Identifier != StringTable.adwg(1990484394)) && (_Identifier != null)) writer.__nb37deacc37298ade0c624e89(_Identifier);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484355));
			// The writer call after the Label key happens only when Label is null.
			if (GetLabel() == null) writer.__n939bf9a9f8b22deef6899a7c();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484381));
			// Limit is an int?, so absence is tested with HasValue; a Limit of 0 counts as present
			// and skips the call.
			if (!GetLimit().HasValue) writer.__n939bf9a9f8b22deef6899a7c();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497642));
			GetDescription();
			return;
		}
		catch (System.Exception e) { writer.__n5af374e949600c2c55db5594(this,e); return; }
		finally
		{
			algk(null); writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetIdentifier() => alhb(StringTable.adwg(1990524616));
	public void SetIdentifier(string value) => alhc(StringTable.adwg(1990524616),value);
	public string GetLabel() => alhb(StringTable.adwg(1990484355));
	public void SetLabel(string value) => alhc(StringTable.adwg(1990484355),value);
	/// <summary>
	/// Stored through alhd/alhe, the int? counterparts of the string accessors, under the Limit
	/// key.
	/// </summary>
	public int? GetLimit() => alhd(StringTable.adwg(1990484381));
	public void SetLimit(int? value) => alhe(StringTable.adwg(1990484381),value);
	public string GetDescription() => alhh(StringTable.adwg(1990497642));
	public void SetDescription(string value) => alhi(StringTable.adwg(1990497642),value);
	public override void ResetState() { base.ResetState(); }
}
/// <summary>
/// Non-sealed element with Identifier, Target, Caption and Priority properties and no CollectNames
/// override.
/// </summary>
internal class LinkElement4 : Element
{
	public LinkElement4() {}
	public LinkElement4(Atom atom, ParseContext context) : this() { if (!IsValid(atom,context)) throw new System.ArgumentException(StringTable.adwg(1990498551)); }
	public LinkElement4(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new System.ArgumentException(StringTable.adwg(1990500139)); }
	public LinkElement4(Element element, InitMode mode = InitMode.Default) : this() { if (mode == InitMode.Enable) algc(true); if (mode == InitMode.Disable) algc(false); __ne206b58d82add01ce440cdd3(element.algm()); }
	public override bool IsValid(Atom atom, ParseContext context) => ((base.IsValid(atom, context)) && (algo() is AtomDictionary));
	/// <summary>
	/// The Priority key is the only one flagged Array | Scalar, so a caller testing for the Scalar
	/// bit alone still matches it.
	/// </summary>
	public override ElementFlags LookupFlags(string name) { var result = base.LookupFlags(name); if (result != ElementFlags.None) return result; if (name == StringTable.adwg(1990524616)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990487588)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990487598)) return ElementFlags.Scalar; if (name == StringTable.adwg(1990487614)) return ElementFlags.Array | ElementFlags.Scalar; return ElementFlags.None; }

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string _Identifier = GetIdentifier();
			if ((_Identifier != StringTable.adwg(1990487619)) && (_Identifier != null)) writer.__nb37deacc37298ade0c624e89(_Identifier);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487588));
			string _Target = GetTarget();
			// Target is written only if it is non-null and differs from all four listed constants;
			// any of those values yields the key alone.
			if ((_Target != StringTable.adwg(1990523923)) && (_Target != StringTable.adwg(1990487645)) && (_Target != StringTable.adwg(1990487654)) && (_Target != StringTable.adwg(1990487658)) && (_Target != null)) writer.__nb37deacc37298ade0c624e89(_Target);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487598));
			string _Caption = GetCaption();
			// Caption is skipped for null and for either of its two listed constants.
			if ((_Caption != StringTable.adwg(1990487678)) && (_Caption != StringTable.adwg(1990487692)) && (_Caption != null)) writer.__nb37deacc37298ade0c624e89(_Caption);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487614));
			GetPriority();
			return;
		}
		catch (System.Exception e) { writer.__n5af374e949600c2c55db5594(this,e); return; }
		finally
		{
			algk(null); writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetIdentifier() => alhb(StringTable.adwg(1990524616));
	public void SetIdentifier(string value) => alhc(StringTable.adwg(1990524616),value);
	public string GetTarget() => alhb(StringTable.adwg(1990487588));
	public void SetTarget(string value) => alhc(StringTable.adwg(1990487588),value);
	public string GetCaption() => alhb(StringTable.adwg(1990487598));
	public void SetCaption(string value) => alhc(StringTable.adwg(1990487598),value);
	/// <summary>
	/// Read as an int? through the same accessors as DocumentField's Limit.
	/// </summary>
	public int? GetPriority() => alhd(StringTable.adwg(1990487614));
	public void SetPriority(int? value) => alhe(StringTable.adwg(1990487614),value);
	public override void ResetState() { base.ResetState(); }
}
/// <summary>
/// Derives from AnnotationElement4 and overrides GetKeyFlags and Write rather than LookupFlags and
/// WriteTo.
/// </summary>
internal sealed class PageDecorator : AnnotationElement4
{
	public PageDecorator() {}
	public PageDecorator(Atom atom, ParseContext context) : this() { if (!IsValid(atom,context)) throw new System.ArgumentException(StringTable.adwg(1990498551)); }
	public PageDecorator(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new System.ArgumentException(StringTable.adwg(1990500139)); }
	public PageDecorator(Element element, InitMode mode = InitMode.Default) : this() { if (mode == InitMode.Enable) algc(true); if (mode == InitMode.Disable) algc(false); __ne206b58d82add01ce440cdd3(element.algm()); }
	public override bool IsValid(Atom atom, ParseContext context) => ((base.IsValid(atom, context)) && (algo() is AtomDictionary));
	/// <summary>
	/// Heading and Footer keys are both Indirect when the base returns None; any other name gives
	/// None.
	/// </summary>
	public override ElementFlags GetKeyFlags(string name) { var result = base.GetKeyFlags(name); if (result != ElementFlags.None) return result; if ((name == StringTable.adwg(1990488045)) || (name == StringTable.adwg(1990524646))) return ElementFlags.Indirect; return ElementFlags.None; }

	public override void Write(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
			// Writes the base part first, then announces the Heading key followed by the Footer
			// key.
			base.Write(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488045));
			GetHeading();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			GetFooter();
			return;
		}
		catch (System.Exception e) { writer.__n5af374e949600c2c55db5594(this,e); return; }
		finally
		{
			algk(null); writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Heading goes through alhh/alhi while Footer uses alhb/alhc, although both are strings.
	/// </summary>
	public string GetHeading() => alhh(StringTable.adwg(1990488045));
	public void SetHeading(string value) => alhi(StringTable.adwg(1990488045),value);
	public string GetFooter() => alhb(StringTable.adwg(1990524646));
	public void SetFooter(string value) => alhc(StringTable.adwg(1990524646),value);
}
/// <summary>
/// Element with Identifier, Title and Summary, each classified as Text unless the base decides
/// otherwise.
/// </summary>
internal sealed class SummaryElement : Element
{
	public SummaryElement() {}
	public SummaryElement(Atom atom, ParseContext context) : this() { if (!IsValid(atom,context)) throw new System.ArgumentException(StringTable.adwg(1990498551)); }
	public SummaryElement(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new System.ArgumentException(StringTable.adwg(1990500139)); }
	public SummaryElement(Element element, InitMode mode = InitMode.Default) : this() { if (mode == InitMode.Enable) algc(true); if (mode == InitMode.Disable) algc(false); __ne206b58d82add01ce440cdd3(element.algm()); }
	public override bool IsValid(Atom atom, ParseContext context) => ((base.IsValid(atom, context)) && (algo() is AtomDictionary));
	/// <summary>
	/// Only the Title key is collected; it is the same key ElementWithChild uses for its title.
	/// </summary>
	internal override void CollectNames(List<string> list) { base.CollectNames(list); list.AddRange(new string[]{ StringTable.adwg(1990499613) }); }
	public override ElementFlags LookupFlags(string name) { var result = base.LookupFlags(name); if (result != ElementFlags.None) return result; if (name == StringTable.adwg(1990524616)) return ElementFlags.Text; if (name == StringTable.adwg(1990499613)) return ElementFlags.Text; if (name == StringTable.adwg(1990496619)) return ElementFlags.Text; return ElementFlags.None; }

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string _Identifier = GetIdentifier();
			if ((_Identifier != StringTable.adwg(1990480654)) && (_Identifier != null)) writer.__nb37deacc37298ade0c624e89(_Identifier);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			// The writer call after the Title key is made only when Title is null, as with
			// DocumentField's Label.
			if (GetTitle() == null) writer.__n939bf9a9f8b22deef6899a7c();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496619));
			GetSummary();
			return;
		}
		catch (System.Exception e) { writer.__n5af374e949600c2c55db5594(this,e); return; }
		finally
		{
			algk(null); writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetIdentifier() => alhb(StringTable.adwg(1990524616));
	public void SetIdentifier(string value) => alhc(StringTable.adwg(1990524616),value);
	public string GetTitle() => alhb(StringTable.adwg(1990499613));
	public void SetTitle(string value) => alhc(StringTable.adwg(1990499613),value);
	public string GetSummary() => alhb(StringTable.adwg(1990496619));
	public void SetSummary(string value) => alhc(StringTable.adwg(1990496619),value);
	public override void ResetState() { base.ResetState(); }
}
