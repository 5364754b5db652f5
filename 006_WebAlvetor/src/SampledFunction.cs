/*
 * An element with many keyed entries (strings, integers, arrays, a dictionary and nested elements)
 * that a ContentVisitor walks key by key. Accept opens a block for most missing entries and
 * reports the two strings when they differ from fixed resource values. It forwards nested elements
 * and dictionary values to the same visitor. The protected fields cache wrapped child elements,
 * array fields hold the visitor only while their loop runs, and ResetElements clears every cached
 * field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class SampledFunction : CaptionElement3
{

	/// <summary>
	/// Cached child elements, one per array or nested entry. All are cleared together in
	/// ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement domainArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> samples;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.DictElement<TypedArrayElement> entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GroupElement5 encodeArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> rangeArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GraphicElement2 matrix;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement8 flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TypedArrayElement name;

	/// <summary>
	/// Holds one static ElementFactory shared by all instances of the class.
	/// </summary>
	private static class ActionCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory CachedAction;
	}

	/// <summary>
	/// The parameterless constructor sets atom ownership to true, so every other constructor starts
	/// from an owning element.
	/// </summary>
	public SampledFunction()
	{
		this.SetOwnsAtom(true);
	}

	public SampledFunction(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(atom, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public SampledFunction(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// With CreateMode.Default, ownership stays true from this(). Only CreateMode.False turns it
	/// off.
	/// </summary>
	public SampledFunction(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.True)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.False)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(element.GetDocument());
	}

	/// <summary>
	/// Appends twelve keys after the base keys, in array order.
	/// </summary>
	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42008641),
			ManifestStrings.ResolveString(-42024726),
			ManifestStrings.ResolveString(-42031779),
			ManifestStrings.ResolveString(-42031710),
			ManifestStrings.ResolveString(-42022160),
			ManifestStrings.ResolveString(-42031350),
			ManifestStrings.ResolveString(-42031334),
			ManifestStrings.ResolveString(-42031339),
			ManifestStrings.ResolveString(-42073340),
			ManifestStrings.ResolveString(-42045604)
		});
	}

	/// <summary>
	/// Switches on key length and then first character, so at most one string comparison runs per
	/// key. A null key skips the switch and keeps the base result. Two keys yield Mutator instead
	/// of Property.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (key != null)
		{
			switch (key.Length)
			{
			case 4:
				switch (key[0])
				{
				case 'N':
					if (key == ManifestStrings.ResolveString(-42008641))
					{
						result = ElementFlags.Property;
					}
					break;
				case 'T':
					if (key == ManifestStrings.ResolveString(-42045466))
					{
						result = ElementFlags.Property;
					}
					break;
				}
				break;
			case 6:
				if (key == ManifestStrings.ResolveString(-42031339))
				{
					result = ElementFlags.Property;
				}
				break;
			case 7:
				if (key == ManifestStrings.ResolveString(-42070989))
				{
					result = ElementFlags.Property;
				}
				break;
			case 8:
				switch (key[0])
				{
				case 'E':
					if (key == ManifestStrings.ResolveString(-42022160))
					{
						result = ElementFlags.Property;
					}
					break;
				case 'F':
					if (key == ManifestStrings.ResolveString(-42024726))
					{
						result = ElementFlags.Property;
					}
					break;
				case 'L':
					if (key == ManifestStrings.ResolveString(-42031334))
					{
						result = ElementFlags.Property;
					}
					break;
				}
				break;
			case 9:
				switch (key[0])
				{
				case 'C':
					if (key == ManifestStrings.ResolveString(-42031710))
					{
						result = ElementFlags.Property;
					}
					break;
				case 'F':
					if (key == ManifestStrings.ResolveString(-42031350))
					{
						result = ElementFlags.Property;
					}
					break;
				case 'R':
					if (key == ManifestStrings.ResolveString(-42045604))
					{
						result = ElementFlags.Mutator;
					}
					break;
				case 'T':
					if (key == ManifestStrings.ResolveString(-42031258))
					{
						result = ElementFlags.Mutator;
					}
					break;
				}
				break;
			case 10:
				if (key == ManifestStrings.ResolveString(-42031779))
				{
					result = ElementFlags.Property;
				}
				break;
			case 14:
				if (key == ManifestStrings.ResolveString(-42073340))
				{
					result = ElementFlags.Property;
				}
				break;
			}
		}
		return result;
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
			string text = this.GetText();
			// Missing text opens a block. Present text is reported only when it differs from a
			// fixed resource value, and the title below follows the same rule.
			if (text == null)
			{
				visitor.BeginBlock();
			}
			if (text != ManifestStrings.ResolveString(-42072043) && text != null)
			{
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string title = this.GetTitle();
			if (title == null)
			{
				visitor.BeginBlock();
			}
			if (title != ManifestStrings.ResolveString(-42022522) && title != null)
			{
				visitor.ProcessOperator(title);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			// The subtype key is announced and its value read, with nothing reported afterwards.
			this.GetSubtype();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024726));
			RectangleElement domain = this.GetDomain();
			if (domain == null)
			{
				visitor.BeginBlock();
			}
			if (domain != null)
			{
				domain.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031779));
			IList<double> sampleValues = this.GetSamples();
			if (sampleValues == null)
			{
				visitor.BeginBlock();
			}
			if (sampleValues != null)
			{
				int num = sampleValues.Count;
				// Samples expect six entries. For example, four entries give SetSize(6, 4), and
				// the loop still reads all four with the visitor attached to the samples array.
				if (num != 6)
				{
					visitor.SetSize(6, num);
				}
				try
				{
					this.samples.SetVisitor(base.GetVisitor());
					for (int i = 0; i < num; i++)
					{
						double _ = sampleValues[i];
					}
				}
				finally
				{
					this.samples.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031710));
			WebAlvetor.IG.Elements.DictElement<TypedArrayElement> entryDict = this.GetEntries();
			if (entryDict != null)
			{
				// Each non-null dictionary value is visited in enumerator order. The using block
				// disposes the enumerator even if a visit throws.
				using (WebAlvetor.IG.Elements.DictElement<TypedArrayElement>.DictionaryEnumerator enumerator = entryDict.GetDictEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, TypedArrayElement> keyValuePair = enumerator.Current;
						if (keyValuePair.Value != null)
						{
							keyValuePair.Value.Accept(visitor);
						}
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42022160));
			GroupElement5 encode = this.GetEncode();
			if (encode == null)
			{
				visitor.BeginBlock();
			}
			if (encode != null)
			{
				encode.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031350));
			// Bits per sample and order are only checked for presence. A null value opens a block.
			int? bitsPerSample = this.GetBitsPerSample();
			if (bitsPerSample == null)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031334));
			int? order = this.GetOrder();
			if (order == null)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031339));
			IList<double> range = this.GetRange();
			if (range == null)
			{
				visitor.BeginBlock();
			}
			if (range != null)
			{
				// Unlike the samples, the range has no expected length, so no SetSize call is
				// made.
				int num = range.Count;
				try
				{
					this.rangeArray.SetVisitor(base.GetVisitor());
					for (int i = 0; i < num; i++)
					{
						double _ = range[i];
					}
				}
				finally
				{
					this.rangeArray.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073340));
			GraphicElement2 matrixElement = this.GetMatrix();
			if (matrixElement != null)
			{
				// The matrix is enabled before it is visited. As with the name below, EndBlock is
				// called first when the matrix has no reference and a visitor is attached.
				matrixElement.SetIsEnabled(true);
				if (matrixElement.GetReference() == null && base.GetVisitor() != null)
				{
					base.GetVisitor().EndBlock();
				}
				matrixElement.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045604));
			ContainerElement8 flagsElement = this.GetFlags();
			if (flagsElement != null)
			{
				flagsElement.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031258));
			TypedArrayElement nameElement = this.GetName();
			if (nameElement != null)
			{
				if (nameElement.GetReference() == null && base.GetVisitor() != null)
				{
					base.GetVisitor().EndBlock();
				}
				nameElement.Accept(visitor);
			}
		}
		catch (Exception ex)
		{
			// Errors are reported against this element. The finally block clears the visitor and
			// ends the element on every path, including when BeginElement declines.
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Each getter and setter pair reads or writes one stored value under the same fixed key that
	/// Accept announces for it.
	/// </summary>
	public string GetTitle()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetTitle(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42070989), value);
	}

	public string GetSubtype()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42008641));
	}

	public void SetSubtype(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42008641), value);
	}

	public int? GetBitsPerSample()
	{
		return this.GetIntValue(ManifestStrings.ResolveString(-42031350));
	}

	public void SetBitsPerSample(int? value)
	{
		this.SetIntValue(ManifestStrings.ResolveString(-42031350), value);
	}

	public int? GetOrder()
	{
		return this.GetIntValue(ManifestStrings.ResolveString(-42031334));
	}

	public void SetOrder(int? value)
	{
		this.SetIntValue(ManifestStrings.ResolveString(-42031334), value);
	}

	/// <summary>
	/// Drops all eight cached child elements after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		this.domainArray = null;
		this.samples = null;
		this.entries = null;
		this.encodeArray = null;
		this.rangeArray = null;
		this.matrix = null;
		this.flags = null;
		this.name = null;
	}
}
