/*
 * Exposes a dictionary atom as an element whose entries are addressed by resolved key strings. Two
 * string entries have get and set accessors, and further entries are read through other accessors.
 * CollectKeys adds two keys to the base list. GetKeyKind marks five keys as known when the base
 * leaves them unclassified. Accept walks those keys in a fixed order, announcing each with
 * BeginKey and passing names, child elements and values to the visitor. Any exception is reported
 * to the visitor instead of being thrown. ResetElements clears the three child-element fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement : Element
{
	public SequenceElement()
	{
	}

	public SequenceElement(Atom atom, IndirectObject document) : this()
	{
		if (!this.Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public SequenceElement(IndirectObject document) : this()
	{
		if (!this.Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Only the source's document is used; the mode merely sets atom ownership before
	/// AttachDocument runs.
	/// </summary>
	public SequenceElement(Element src, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Deep)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shallow)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(src.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject document)
	{
		// Only a dictionary atom is accepted; any other atom makes Initialize fail and the atom
		// constructor throw.
		return base.Initialize(atom, document) && this.GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045496),
			ManifestStrings.ResolveString(-42045504)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// The base classification takes precedence; this element's own keys are checked only when
		// the base returns None.
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42045496)
			|| key == ManifestStrings.ResolveString(-42045504)
			|| key == ManifestStrings.ResolveString(-42070775)
			|| key == ManifestStrings.ResolveString(-42054917))
		{
			kind = ElementFlags.Known;
		}
		return kind;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string name = this.GetName9();
			// A null name and one excluded name are not passed to ProcessOperator.
			if (name != ManifestStrings.ResolveString(-42045443) && name != null)
			{
				visitor.ProcessOperator(name);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string label = this.GetLabel();
			// A missing label opens a block, while two excluded label values are skipped without
			// any call.
			if (label == null)
			{
				visitor.BeginBlock();
			}
			if (label != ManifestStrings.ResolveString(-42051182) && label != ManifestStrings.ResolveString(-42045509) && label != null)
			{
				visitor.ProcessOperator(label);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045504));
			FormField2 field = this.GetPageImportInst();
			if (field == null)
			{
				visitor.BeginBlock();
			}
			if (field != null)
			{
				// When the field has no reference, EndBlock is called on the element's current
				// visitor before the field visits itself.
				if (field.GetReference() == null && this.GetVisitor() != null)
				{
					this.GetVisitor().EndBlock();
				}
				field.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070775));
			IList<double> matrix = this.GetMatrix();
			if (matrix != null)
			{
				int count = matrix.Count;
				try
				{
					// Values carries the visitor while each matrix entry is read. The loop
					// performs the reads only, and the read values are discarded.
					this.Values.SetVisitor(this.GetVisitor());
					for (int i = 0; i < count; i++)
					{
						_ = matrix[i];
					}
				}
				finally
				{
					// Clears the visitor from Values even if a read throws, so it does not stay
					// attached after Accept.
					this.Values.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42054917));
			Element element = this.GetPageTransformer();
			// Text is forwarded only when the element's atom is a name and is not the excluded
			// value. The element itself is visited whatever its atom type.
			if (element != null && element.GetAtom() is NameAtom)
			{
				string text = ((NameAtom)element.GetAtom()).Text;
				if (text != ManifestStrings.ResolveString(-42073155) && text != null)
				{
					visitor.ProcessOperator(text);
				}
			}
			if (element != null)
			{
				element.Accept(visitor);
			}
		}
		catch (Exception exception)
		{
			visitor.ReportError(this, exception);
		}
		finally
		{
			// The visitor is detached and EndElement is called on every path, including the early
			// return and the error path.
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetName9()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetName(string newVal)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42045466), newVal);
	}

	public string GetLabel()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	public void SetLabel(string newVal)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42045496), newVal);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Clears all three child fields along with the base elements.
		this.Target = null;
		this.Values = null;
		this.Source = null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FormField2 Target;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Values;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Source;

	/// <summary>
	/// Holds one static factory slot shared by every instance of this class.
	/// </summary>
	private static class SharedState
	{
		public static Element.ElementFactory Fallback;
	}
}
