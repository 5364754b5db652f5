/*
 * Element that owns its atom by default and exposes an operator, a named target and a name to
 * content visitors. Every constructor chains to the parameterless one, so ownership starts as
 * true, and only the element constructor's explicit mode can change it. Accept announces each of
 * the three keys to the visitor before its value, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class ContentElement5 : ElementBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected NamedElement3 target;


	public ContentElement5()
	{
		this.SetOwnsAtom(true);
	}

	public ContentElement5(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
	{
		// A failed Initialize becomes an ArgumentException, as in the object-only constructor
		// below.
		if (!this.Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public ContentElement5(IndirectObject obj) : this()
	{
		if (!this.Initialize(obj))
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	public ContentElement5(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default)
		: this()
	{
		// Default keeps the ownership set by the chained constructor, which is true.
		if (mode == CreateMode.True)
			this.SetOwnsAtom(true);
		if (mode == CreateMode.False)
			this.SetOwnsAtom(false);
		this.AttachDocument(element.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42070382) });
	}


	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags flags = base.GetKeyKind(key);
		// A key the base already classifies keeps the base flags; only unknown keys reach the
		// three checks below, and anything else returns None.
		if (flags != ElementFlags.None)
			return flags;
		if (key == ManifestStrings.ResolveString(-42070989))
			return ElementFlags.True;
		if (key == ManifestStrings.ResolveString(-42070382))
			return ElementFlags.True;
		if (key == ManifestStrings.ResolveString(-42008641))
			return ElementFlags.True;
		return flags;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called and the stored
			// visitor is cleared even for skipped elements.
			if (!visitor.BeginElement(this))
				return;
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string op = this.GetOperator();
			// A missing operator or target is announced with BeginBlock instead of a value.
			if (op == null)
				visitor.BeginBlock();
			if (op != ManifestStrings.ResolveString(-42070382) && op != null)
				visitor.ProcessOperator(op);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070382));
			NamedElement3 named = this.GetTarget();
			if (named == null)
				visitor.BeginBlock();
			if (named != null)
			{
				// A target without a reference ends the visitor's current block before it is
				// visited.
				if (named.GetReference() == null && this.GetVisitor() != null)
					this.GetVisitor().EndBlock();
				named.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			this.GetName();
		}
		catch (Exception ex)
		{
			// Exceptions are handed to the visitor instead of propagating to the caller.
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetName()
		=> this.GetStringValue(ManifestStrings.ResolveString(-42008641));

	public void SetName(string name)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42008641), name);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		this.target = null;
	}
}
