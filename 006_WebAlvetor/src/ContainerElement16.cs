/*
 * Wraps stored atoms as typed elements: get/set accessors read and write values under resolved key
 * strings, and Accept walks those values with a visitor. Every Accept follows one pattern.
 * BeginElement may veto the walk; otherwise the base walk runs and the element stores the visitor.
 * Then each key is announced with BeginKey and its value read, nested elements are walked
 * recursively, and array fields hold the visitor only while their items are read. Exceptions go to
 * ReportError, and the finally block clears the visitor and calls EndElement. CollectKeys and
 * GetKeyKind extend the base key list and classification, and ResetElements nulls each class's
 * cached child wrappers after the base reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 1572

internal sealed partial class ShapeElement3 : SimpleElement2
{
	/// <summary>
	/// Cached wrapper over the coordinate array; like the other array fields below, it is given the
	/// visitor only while Accept reads its items, and ResetElements sets it back to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Coordinates;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LinkElement3 Matrix;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LinkElement3 Bounds;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Names;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Offsets;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Scales;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Factors;

	public ShapeElement3()
	{
	}

	/// <summary>
	/// Wraps an existing atom under its owner; when Initialize reports false the element cannot be
	/// used, so construction fails with ArgumentException instead of yielding a half-initialized
	/// object.
	/// </summary>
	public ShapeElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
	{
		if (!this.Initialize(atom, owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	/// <summary>
	/// Lets Initialize build the element from the owner alone; the same failure rule applies.
	/// </summary>
	public ShapeElement3(IndirectObject owner) : this()
	{
		if (!this.Initialize(owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Ties the new element to the source's document; a null source fails at GetDocument. Copy
	/// marks the element as owning its atom and Reference as not owning it, while Default leaves
	/// the ownership the parameterless constructor set.
	/// </summary>
	public ShapeElement3(WebAlvetor.IG.Elements.Element source, CreateMode copyKind = CreateMode.Default) : this()
	{
		if (copyKind == CreateMode.Copy)
		{
			this.SetOwnsAtom(true);
		}

		if (copyKind == CreateMode.Reference)
		{
			this.SetOwnsAtom(false);
		}

		this.AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> collects)
	{
		base.CollectKeys(collects);
		// The three keys are appended after the base keys, so callers see base keys first.
		collects.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42022914),
			ManifestStrings.ResolveString(-42022924)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// The base classification takes precedence: only when it returns None are this class's own
		// keys checked, and a key matching no branch stays None.
		ElementFlags result = base.GetKeyKind(key);

		if (result != ElementFlags.None)
		{
			return result;
		}

		if (key == ManifestStrings.ResolveString(-42045466))
		{
			result = ElementFlags.Required;
		}
		else if (key == ManifestStrings.ResolveString(-42070989)
			|| key == ManifestStrings.ResolveString(-42022955)
			|| key == ManifestStrings.ResolveString(-42022914)
			|| key == ManifestStrings.ResolveString(-42023898)
			|| key == ManifestStrings.ResolveString(-42023876)
			|| key == ManifestStrings.ResolveString(-42022924)
			|| key == ManifestStrings.ResolveString(-42022973))
		{
			result = ElementFlags.Indirect;
		}
		else if (key == ManifestStrings.ResolveString(-42022946))
		{
			result = ElementFlags.Stream;
		}

		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// A false answer skips the whole walk, yet the finally block still clears the visitor
			// and calls EndElement, so each BeginElement is paired with an EndElement.
			bool flag = visitor.BeginElement(this);

			if (!flag)
			{
				return;
			}

			// Base keys are walked before this element stores the visitor; the stored visitor is
			// what the array fields receive below, and finally clears it.
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = this.GetPrimaryText();

			// The primary text is reported as an operator unless it is null or equal to one
			// excluded resolved value.
			if (text != ManifestStrings.ResolveString(-42023296) && text != null)
			{
				visitor.ProcessOperator(text);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string secondary = this.GetSecondaryText();

			// Three outcomes for the secondary text: null opens a block, the excluded value
			// produces no call, and any other value is reported as an operator.
			if (secondary == null)
			{
				visitor.BeginBlock();
			}

			if (secondary != ManifestStrings.ResolveString(-42009273) && secondary != null)
			{
				visitor.ProcessOperator(secondary);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42022955));
			IList<double> list = this.GetCoordinates();

			if (list != null)
			{
				int count = list.Count;

				// The coordinate array gets this element's visitor only while its items are read;
				// the item values are not used here, and finally clears the visitor even when a
				// read throws.
				try
				{
					this.Coordinates.SetVisitor(base.GetVisitor());
					for (int i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
				finally
				{
					this.Coordinates.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42022914));
			LinkElement3 matrix = this.GetMatrix();

			// A missing matrix opens a block on the visitor; a present one runs its own full
			// Accept with the same visitor.
			if (matrix == null)
			{
				visitor.BeginBlock();
			}

			if (matrix != null)
			{
				matrix.Accept(visitor);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42023898));
			LinkElement3 bounds = this.GetBounds();

			// Unlike the matrix, a missing bounds link produces no visitor call at all.
			if (bounds != null)
			{
				bounds.Accept(visitor);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42023876));
			IList<string> list2 = this.GetNames();

			if (list2 != null)
			{
				int count2 = list2.Count;

				// Three names are expected; any other count is passed to SetSize as expected then
				// actual, e.g. two names give SetSize(3, 2), and the loop still visits every name.
				if (count2 != 3)
				{
					visitor.SetSize(3, count2);
				}

				try
				{
					this.Names.SetVisitor(base.GetVisitor());
					for (int j = 0; j < count2; j++)
					{
						string text2 = list2[j];

						// Names in the fixed set below are skipped, null names produce no call,
						// and every other name is reported as an operator.
						if (text2 != null
							&& (text2 == "."
								|| text2 == "A"
								|| text2 == "M"
								|| text2 == ManifestStrings.ResolveString(-42023926)
								|| text2 == ManifestStrings.ResolveString(-42021653)
								|| text2 == ManifestStrings.ResolveString(-42023933)
								|| text2 == ManifestStrings.ResolveString(-42070965)
								|| text2 == ManifestStrings.ResolveString(-42023912)
								|| text2 == ManifestStrings.ResolveString(-42023919)
								|| text2 == ManifestStrings.ResolveString(-42023828)
								|| text2 == ManifestStrings.ResolveString(-42023813)
								|| text2 == ManifestStrings.ResolveString(-42023818)
								|| text2 == ManifestStrings.ResolveString(-42023859)
								|| text2 == ManifestStrings.ResolveString(-42023845)
								|| text2 == ManifestStrings.ResolveString(-42023855)
								|| text2 == ManifestStrings.ResolveString(-42023761)))
						{
							continue;
						}

						if (text2 != null)
						{
							visitor.ProcessOperator(text2);
						}
					}
				}
				finally
				{
					this.Names.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42022924));
			IList<double> list3 = this.GetOffsets();

			// Offsets follow the matrix rule: absent opens a block, present is iterated with the
			// visitor attached.
			if (list3 == null)
			{
				visitor.BeginBlock();
			}

			if (list3 != null)
			{
				int count3 = list3.Count;

				try
				{
					this.Offsets.SetVisitor(base.GetVisitor());
					for (int k = 0; k < count3; k++)
					{
						_ = list3[k];
					}
				}
				finally
				{
					this.Offsets.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42022973));
			IList<double> list4 = this.GetScales();

			// Scales, like bounds, are silent when absent.
			if (list4 != null)
			{
				int count4 = list4.Count;

				try
				{
					this.Scales.SetVisitor(base.GetVisitor());
					for (int l = 0; l < count4; l++)
					{
						_ = list4[l];
					}
				}
				finally
				{
					this.Scales.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42022946));
			IList<double> list5 = this.GetFactors();

			if (list5 != null)
			{
				int count5 = list5.Count;

				// Twelve factors are expected; e.g. eight factors report SetSize(12, 8) before
				// iteration continues over all eight.
				if (count5 != 12)
				{
					visitor.SetSize(12, count5);
				}

				try
				{
					this.Factors.SetVisitor(base.GetVisitor());
					for (int m = 0; m < count5; m++)
					{
						_ = list5[m];
					}
				}
				finally
				{
					this.Factors.SetVisitor(null);
				}
			}

			return;
		}
		catch (Exception ex)
		{
			// Exceptions from inside the try are handed to ReportError with this element instead
			// of propagating out of Accept.
			visitor.ReportError(this, ex);
			return;
		}
		finally
		{
			// Runs on every path, including the vetoed early return and the catch.
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// All seven cached child wrappers are dropped after the base reset.
		this.Coordinates = null;
		this.Matrix = null;
		this.Bounds = null;
		this.Names = null;
		this.Offsets = null;
		this.Scales = null;
		this.Factors = null;
	}
}

internal sealed partial class ContainerElement16 : WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// Cached array wrappers; each is given the visitor only while Accept iterates it and is nulled
	/// by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Names;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Children;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Tags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Labels;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Notes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Extras;

	public ContainerElement16()
	{
	}

	public ContainerElement16(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
	{
		if (!this.Initialize(atom, owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ContainerElement16(IndirectObject owner) : this()
	{
		if (!this.Initialize(owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ContainerElement16(WebAlvetor.IG.Elements.Element source, CreateMode copyKind = CreateMode.Default) : this()
	{
		if (copyKind == CreateMode.Copy)
		{
			this.SetOwnsAtom(true);
		}

		if (copyKind == CreateMode.Reference)
		{
			this.SetOwnsAtom(false);
		}

		this.AttachDocument(source.GetDocument());
	}

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
	{
		// Succeeds only when the base accepts the atom and the atom held afterwards is a DictAtom;
		// any other atom kind makes the atom-taking constructor throw.
		return base.Initialize(a, b) && this.GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> collects)
	{
		base.CollectKeys(collects);
		// Four keys are added after the base keys.
		collects.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42072130),
			ManifestStrings.ResolveString(-42072185),
			ManifestStrings.ResolveString(-42072090),
			ManifestStrings.ResolveString(-42072123)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// Base flags take precedence; otherwise ten keys are Required, three are Inheritable, and
		// any other key stays None.
		ElementFlags result = base.GetKeyKind(key);

		if (result != ElementFlags.None)
		{
			return result;
		}

		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42073031)
			|| key == ManifestStrings.ResolveString(-42073034)
			|| key == ManifestStrings.ResolveString(-42072963)
			|| key == ManifestStrings.ResolveString(-42073010)
			|| key == ManifestStrings.ResolveString(-42073020)
			|| key == ManifestStrings.ResolveString(-42072130)
			|| key == ManifestStrings.ResolveString(-42072185)
			|| key == ManifestStrings.ResolveString(-42072090)
			|| key == ManifestStrings.ResolveString(-42072123))
		{
			result = ElementFlags.Required;
		}
		else if (key == ManifestStrings.ResolveString(-42073070)
			|| key == ManifestStrings.ResolveString(-42072990)
			|| key == ManifestStrings.ResolveString(-42073088))
		{
			result = ElementFlags.Inheritable;
		}

		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			bool flag = visitor.BeginElement(this);

			if (!flag)
			{
				return;
			}

			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = this.GetTitle();

			// The title is reported as an operator unless it is null or equal to one excluded
			// resolved value.
			if (text != ManifestStrings.ResolveString(-42073006) && text != null)
			{
				visitor.ProcessOperator(text);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073031));
			// The priority key is announced and its value read, but the result is not used and no
			// further visitor call follows.
			this.GetPriority();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073034));
			IList<string> list = this.GetNames();

			if (list != null)
			{
				int count = list.Count;

				try
				{
					this.Names.SetVisitor(base.GetVisitor());

					for (int i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
				finally
				{
					this.Names.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073070));
			ArrayElement<WebAlvetor.IG.Elements.Element> arrayElement = this.GetChildren();

			// Children are walked in index order; null slots are skipped without stopping the
			// loop, and each child runs its own full BeginElement/EndElement cycle with the same
			// visitor.
			if (arrayElement != null)
			{
				int count2 = arrayElement.Count;

				try
				{
					this.Children.SetVisitor(base.GetVisitor());

					for (int j = 0; j < count2; j++)
					{
						WebAlvetor.IG.Elements.Element element = arrayElement[j];

						if (element != null)
						{
							element.Accept(visitor);
						}
					}
				}
				finally
				{
					this.Children.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42072990));
			// Tags, labels and notes below are handled like names: iterated with the visitor
			// attached, and silent when absent.
			IList<string> list2 = this.GetTags();

			if (list2 != null)
			{
				int count3 = list2.Count;

				try
				{
					this.Tags.SetVisitor(base.GetVisitor());

					for (int k = 0; k < count3; k++)
					{
						_ = list2[k];
					}
				}
				finally
				{
					this.Tags.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42072963));
			IList<string> list3 = this.GetLabels();

			if (list3 != null)
			{
				int count4 = list3.Count;

				try
				{
					this.Labels.SetVisitor(base.GetVisitor());

					for (int l = 0; l < count4; l++)
					{
						_ = list3[l];
					}
				}
				finally
				{
					this.Labels.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073010));
			IList<string> list4 = this.GetNotes();

			if (list4 != null)
			{
				int count5 = list4.Count;

				try
				{
					this.Notes.SetVisitor(base.GetVisitor());

					for (int m = 0; m < count5; m++)
					{
						_ = list4[m];
					}
				}
				finally
				{
					this.Notes.SetVisitor(null);
				}
			}

			// Comment, subject, keywords, creator and producer follow the priority pattern: each
			// key is announced and its value read, with no further call here.
			visitor.BeginKey(ManifestStrings.ResolveString(-42073020));
			this.GetComment();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073088));
			this.GetSubject();
			visitor.BeginKey(ManifestStrings.ResolveString(-42072130));
			this.GetKeywords();
			visitor.BeginKey(ManifestStrings.ResolveString(-42072185));
			this.GetCreator();
			visitor.BeginKey(ManifestStrings.ResolveString(-42072090));
			this.GetProducer();
			visitor.BeginKey(ManifestStrings.ResolveString(-42072123));
			IList<string> list5 = this.GetExtras();

			// Extras follow the same rule as the other string arrays.
			if (list5 != null)
			{
				int count6 = list5.Count;

				try
				{
					this.Extras.SetVisitor(base.GetVisitor());

					for (int n = 0; n < count6; n++)
					{
						_ = list5[n];
					}
				}
				finally
				{
					this.Extras.SetVisitor(null);
				}
			}

			return;
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
			return;
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Each get/set pair uses one resolved key for both directions. Title, subject and producer go
	/// through string values, priority through a nullable int, and comment, keywords and creator
	/// through name values.
	/// </summary>
	public string GetTitle()
	{
		return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetTitle(string a)
	{
		base.SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	public int? GetPriority()
	{
		return base.GetIntValue(ManifestStrings.ResolveString(-42073031));
	}

	public void SetPriority(int? a)
	{
		base.SetIntValue(ManifestStrings.ResolveString(-42073031), a);
	}

	public string GetComment()
	{
		return base.GetNameValue(ManifestStrings.ResolveString(-42073020));
	}

	public void SetComment(string a)
	{
		base.SetNameValue(ManifestStrings.ResolveString(-42073020), a);
	}

	public string GetSubject()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42073088));
	}

	public void SetSubject(string a)
	{
		base.SetStringValue(ManifestStrings.ResolveString(-42073088), a);
	}

	public string GetKeywords()
	{
		return base.GetNameValue(ManifestStrings.ResolveString(-42072130));
	}

	public void SetKeywords(string a)
	{
		base.SetNameValue(ManifestStrings.ResolveString(-42072130), a);
	}

	public string GetCreator()
	{
		return base.GetNameValue(ManifestStrings.ResolveString(-42072185));
	}

	public void SetCreator(string a)
	{
		base.SetNameValue(ManifestStrings.ResolveString(-42072185), a);
	}

	public string GetProducer()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42072090));
	}

	public void SetProducer(string a)
	{
		base.SetStringValue(ManifestStrings.ResolveString(-42072090), a);
	}

	public override void ResetElements()
	{
		// Six cached wrappers are dropped after the base reset.
		base.ResetElements();
		this.Names = null;
		this.Children = null;
		this.Tags = null;
		this.Labels = null;
		this.Notes = null;
		this.Extras = null;
	}

	private static class ElementCache
	{
		/// <summary>
		/// Being a static field, this one factory reference is shared by every instance of the
		/// class.
		/// </summary>
		public static WebAlvetor.IG.Elements.Element.ElementFactory Shared;
	}
}

internal sealed partial class AnnotationElement2 : WebAlvetor.IG.Elements.Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LabeledContentElement Header;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<CompositeElement5> Entries;

	public AnnotationElement2()
	{
	}

	public AnnotationElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
	{
		if (!this.Initialize(atom, owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public AnnotationElement2(IndirectObject owner) : this()
	{
		if (!this.Initialize(owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public AnnotationElement2(WebAlvetor.IG.Elements.Element source, CreateMode copyKind = CreateMode.Default) : this()
	{
		if (copyKind == CreateMode.Copy)
		{
			this.SetOwnsAtom(true);
		}

		if (copyKind == CreateMode.Reference)
		{
			this.SetOwnsAtom(false);
		}

		this.AttachDocument(source.GetDocument());
	}

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
	{
		// Any atom that is not a DictAtom after base initialization is rejected, which makes the
		// atom-taking constructor throw.
		return base.Initialize(a, b) && this.GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> collects)
	{
		base.CollectKeys(collects);
		collects.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42023991)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// Base flags take precedence; otherwise all three keys classify as Required.
		ElementFlags result = base.GetKeyKind(key);

		if (result != ElementFlags.None)
		{
			return result;
		}

		if (key == ManifestStrings.ResolveString(-42023991)
			|| key == ManifestStrings.ResolveString(-42024209)
			|| key == ManifestStrings.ResolveString(-42023996))
		{
			result = ElementFlags.Required;
		}

		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			bool flag = visitor.BeginElement(this);

			if (!flag)
			{
				return;
			}

			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42023991));
			// A missing header opens a block; a present one runs its own Accept.
			LabeledContentElement header = this.GetHeader();

			if (header == null)
			{
				visitor.BeginBlock();
			}

			if (header != null)
			{
				header.Accept(visitor);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42024209));
			ArrayElement<CompositeElement5> arrayElement = this.GetEntries();

			// Entries are walked in index order, with null entries skipped.
			if (arrayElement != null)
			{
				int count = arrayElement.Count;

				try
				{
					this.Entries.SetVisitor(base.GetVisitor());

					for (int i = 0; i < count; i++)
					{
						CompositeElement5 entry = arrayElement[i];

						if (entry != null)
						{
							entry.Accept(visitor);
						}
					}
				}
				finally
				{
					this.Entries.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42023996));
			// The hidden flag is read as a nullable bool and not used further here.
			this.GetHidden();
			return;
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
			return;
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public bool? GetHidden()
	{
		return base.GetBoolValue(ManifestStrings.ResolveString(-42023996));
	}

	public void SetHidden(bool? a)
	{
		base.SetBoolValue(ManifestStrings.ResolveString(-42023996), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Both cached child wrappers are dropped after the base reset.
		this.Header = null;
		this.Entries = null;
	}

	private static class AnnotationCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory Shared;
	}
}

internal sealed partial class IntegerListElement2 : CompositeElement5
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<int> Values;

	public IntegerListElement2()
	{
		// Unlike the other classes, the parameterless constructor makes the element own its atom,
		// so every constructor starts as owning and only CreateMode.Reference turns that off.
		this.SetOwnsAtom(true);
	}

	public IntegerListElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
	{
		if (!this.Initialize(atom, owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public IntegerListElement2(IndirectObject owner) : this()
	{
		if (!this.Initialize(owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public IntegerListElement2(WebAlvetor.IG.Elements.Element source, CreateMode copyKind = CreateMode.Default) : this()
	{
		if (copyKind == CreateMode.Copy)
		{
			this.SetOwnsAtom(true);
		}

		if (copyKind == CreateMode.Reference)
		{
			this.SetOwnsAtom(false);
		}

		this.AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> collects)
	{
		base.CollectKeys(collects);
		collects.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42070719)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// Base flags take precedence; then the count key is Required, the values key is Array, and
		// any other key stays None.
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (!(key == ManifestStrings.ResolveString(-42067257)))
		{
			if (key == ManifestStrings.ResolveString(-42070719))
			{
				result = ElementFlags.Array;
			}
		}
		else
		{
			result = ElementFlags.Required;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			bool flag = visitor.BeginElement(this);

			if (!flag)
			{
				return;
			}

			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42067257));
			// The count is read but not compared with the number of values; the values array is
			// iterated separately below.
			this.GetCount();
			visitor.BeginKey(ManifestStrings.ResolveString(-42070719));
			IList<int> list = this.GetValues();

			if (list != null)
			{
				int count = list.Count;

				try
				{
					// The integer array holds the visitor only while its items are read, and
					// finally clears it.
					this.Values.SetVisitor(base.GetVisitor());
					for (int i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
				finally
				{
					this.Values.SetVisitor(null);
				}
			}

			return;
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
			return;
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public int? GetCount()
	{
		return base.GetIntValue(ManifestStrings.ResolveString(-42067257));
	}

	public void SetCount(int? a)
	{
		base.SetIntValue(ManifestStrings.ResolveString(-42067257), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Only the values wrapper is cached, so only it is dropped after the base reset.
		this.Values = null;
	}
}

internal sealed class NamedElement5 : StringStreamSource
{
	/// <summary>
	/// Passes one fixed resolved string to the stream source base; the class adds nothing else.
	/// </summary>
	public NamedElement5() : base(ManifestStrings.ResolveString(-42213408))
	{
	}
}

internal sealed class IntegerElement : FlaggedBase
{
	/// <summary>
	/// The public constructor always uses the Direct group, while Create uses Indirect, so the two
	/// ways of building differ only in that group.
	/// </summary>
	public IntegerElement(int code) : base(ActionGroup.Direct, code)
	{
	}

	private IntegerElement(ActionGroup kind, int code) : base(kind, code)
	{
	}

	public static IntegerElement Create(int a)
	{
		return new IntegerElement(ActionGroup.Indirect, a);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ActionKind2 CreateNode()
	{
		// Reports the Integer node kind whatever the group or code.
		return ActionKind2.Integer;
	}
}

#pragma warning restore 1591
#pragma warning restore 1573
#pragma warning restore 1572
