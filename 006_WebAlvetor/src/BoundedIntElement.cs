/*
 * Wraps one optional integer entry, stored under a single resolved key, as an element that a
 * content visitor can walk. Construction either validates an existing atom or attaches to another
 * element's document. Accept then reports the stored integer when it falls outside 0 to 1.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

internal sealed class BoundedIntElement : ElementNode4
{



	public BoundedIntElement() : base()
	{
	}









	public BoundedIntElement(Atom atom, IndirectObject indirectObject) : this()
	{
		if (!Initialize(atom, indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}







	public BoundedIntElement(IndirectObject indirectObject) : this()
	{
		if (!Initialize(indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}












	public BoundedIntElement(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.OwnAtom) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.ShareAtom) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A key that the base type already classifies keeps that result. Only an unclassified key
		// is compared with this element's own key.
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None) {
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42045268)) {
			result = ElementFlags.Known;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045268));
			System.Nullable<int> limit = GetLimit();
			// Lifted comparisons on a null int are false, so a missing value is never reported.
			// The values 0 and 1 pass, while 2 or -1 is reported as its string.
			if ((limit < 0) || (limit > 1)) {
				visitor.ProcessOperator(limit.ToString());
			}
		} catch (System.Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			// The finally block also runs after the early return when BeginElement declines. This
			// means EndElement follows every BeginElement call, including one that threw.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public System.Nullable<int> GetLimit()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42045268));
	}

	public void SetLimit(System.Nullable<int> value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42045268), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
	}
}
