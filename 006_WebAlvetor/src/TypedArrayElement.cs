/*
 * Wraps a stream-backed element with a count, two parallel pairs of name lists and child lists,
 * extra data and a maximum index. GetKeyKind classifies these keys and adds Raw when a name list
 * holds either of two particular names. Accept visits every key in a fixed order, reporting
 * unrecognised names as operators and recursing into children. CreateParametersElement picks a
 * wrapper type for a dictionary entry from the name at the same position in the name list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class TypedArrayElement : Element
{
	/// <summary>
	/// Cached list and data wrappers; Accept attaches the visitor to each list only while that list
	/// is walked, and ResetElements nulls all five.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> NameList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ElementNode4> ChildList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3 ExtraData;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> ValueNameList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ElementNode4> ValueChildList;

	public TypedArrayElement()
	{
		SetOwnsAtom(true);
	}

	public TypedArrayElement(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public TypedArrayElement(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public TypedArrayElement(Element source, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	/// <summary>
	/// Creates a new stream object in the source document's object store instead of attaching to
	/// the source itself, so the Element-source constructor always starts from a fresh stream.
	/// </summary>
	protected override void AttachDocument(IndirectObject document)
	{
		Initialize(new StreamObject(document.ObjectSoup));
	}

	/// <summary>
	/// Succeeds only when the owning document is a StreamObject; otherwise the atom-taking
	/// constructor throws ArgumentException.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject owner)
	{
		return base.Initialize(atom, owner) && GetOwningDocument() is StreamObject;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42008816)
		});
	}

	/// <summary>
	/// The name-list key starts as Known and the value-name list key as External. Each gains Raw
	/// when its list contains either of two particular names. For example, a name list containing
	/// the second of those names yields Known | Raw. The max-index key is always Raw.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42008816))
		{
			kind = ElementFlags.Known;
		}
		else if (key == ManifestStrings.ResolveString(-42058400))
		{
			kind = AddFilterFlags(GetNameList(), ElementFlags.Known);
		}
		else if (key == ManifestStrings.ResolveString(-42033036))
		{
			kind = ElementFlags.Known;
		}
		else if (key == ManifestStrings.ResolveString(-42070790))
		{
			kind = ElementFlags.External;
		}
		else if (key == ManifestStrings.ResolveString(-42033062))
		{
			kind = AddFilterFlags(GetValueNameList(), ElementFlags.External);
		}
		else if (key == ManifestStrings.ResolveString(-42033068))
		{
			kind = ElementFlags.External;
		}
		else if (key == ManifestStrings.ResolveString(-42032965))
		{
			kind = ElementFlags.Raw;
		}
		return kind;
	}

	/// <summary>
	/// Null lists return the flags unchanged. A match ORs in Raw, so repeated matches give the same
	/// result as a single match.
	/// </summary>
	private static ElementFlags AddFilterFlags(IList<string> names, ElementFlags flags)
	{
		if (names != null)
		{
			foreach (string name in names)
			{
				if (name == ManifestStrings.ResolveString(-42032976) || name == ManifestStrings.ResolveString(-42033024))
				{
					flags |= ElementFlags.Raw;
				}
			}
		}
		return flags;
	}

	/// <summary>
	/// Names matching any of these ten values are not reported as operators by Accept.
	/// </summary>
	private static bool IsKnownFilter(string name)
	{
		return name == ManifestStrings.ResolveString(-42032996)
			|| name == ManifestStrings.ResolveString(-42032927)
			|| name == ManifestStrings.ResolveString(-42032930)
			|| name == ManifestStrings.ResolveString(-42065519)
			|| name == ManifestStrings.ResolveString(-42032976)
			|| name == ManifestStrings.ResolveString(-42032850)
			|| name == ManifestStrings.ResolveString(-42032836)
			|| name == ManifestStrings.ResolveString(-42032950)
			|| name == ManifestStrings.ResolveString(-42032894)
			|| name == ManifestStrings.ResolveString(-42033024);
	}

	/// <summary>
	/// Keys are visited in order: count, names, children, extra data, value names, value children,
	/// max index. A missing count opens an empty block. Null list entries are skipped. Any
	/// exception is reported to the visitor, and EndElement still runs.
	/// </summary>
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42008816));
			if (!GetCount().HasValue)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42058400));
			IList<string> names = GetNameList();
			if (names != null)
			{
				int count = names.Count;
				// The inner finally clears the list's visitor even if an operator or child throws,
				// before the outer catch reports the error.
				try
				{
					NameList.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						string name = names[i];
						if (name != null && !IsKnownFilter(name))
						{
							visitor.ProcessOperator(name);
						}
					}
				}
				finally
				{
					NameList.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42033036));
			ArrayElement<ElementNode4> children = GetChildList();
			if (children != null)
			{
				int count = children.Count;
				try
				{
					ChildList.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						ElementNode4 child = children[i];
						if (child != null)
						{
							child.Accept(visitor);
						}
					}
				}
				finally
				{
					ChildList.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 extra = GetExtraData();
			if (extra != null)
			{
				extra.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42033062));
			IList<string> valueNames = GetValueNameList();
			if (valueNames != null)
			{
				int count = valueNames.Count;
				try
				{
					ValueNameList.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						string name = valueNames[i];
						if (name != null && !IsKnownFilter(name))
						{
							visitor.ProcessOperator(name);
						}
					}
				}
				finally
				{
					ValueNameList.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42033068));
			ArrayElement<ElementNode4> valueChildren = GetValueChildList();
			if (valueChildren != null)
			{
				int count = valueChildren.Count;
				try
				{
					ValueChildList.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						ElementNode4 child = valueChildren[i];
						if (child != null)
						{
							child.Accept(visitor);
						}
					}
				}
				finally
				{
					ValueChildList.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42032965));
			int? maxIndex = GetMaxIndex();
			// The comparison is false for null, so only a present negative value is reported; for
			// example, -1 is sent as the operator text "-1".
			if (maxIndex < 0)
			{
				visitor.ProcessOperator(maxIndex.ToString());
			}
		}
		catch (Exception exception)
		{
			visitor.ReportError(this, exception);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public int? GetCount()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42008816));
	}

	public void SetCount(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42008816), value);
	}

	public int? GetMaxIndex()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42032965));
	}

	public void SetMaxIndex(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42032965), value);
	}

	/// <summary>
	/// An entry that resolves to null gets a plain node, and a dictionary gets a type chosen by its
	/// position in the name list. Anything else returns null. The index must be a boxed int, or the
	/// cast throws.
	/// </summary>
	private ElementNode4 CreateParametersElement(Atom atom, IndirectObject owner, object index)
	{
		Atom resolved = owner.ResolveAtom(atom);
		if (resolved is AtomNull)
		{
			return new ElementNode4(atom, owner);
		}
		if (resolved is DictAtom)
		{
			int position = (int)index;
			IList<string> names = GetNameList();
			int count = names == null ? 0 : names.Count;
			// Out-of-range positions are reported to an attached visitor as a size mismatch. For
			// example, position 3 with two names calls SetSize(4, 2), and null is returned.
			if (position >= count)
			{
				if (GetVisitor() != null)
				{
					GetVisitor().SetSize(position + 1, count);
				}
				return null;
			}
			string name = names[position];
			// These four names get a plain node rather than a specialised wrapper.
			if (name == ManifestStrings.ResolveString(-42032996)
				|| name == ManifestStrings.ResolveString(-42032976)
				|| name == ManifestStrings.ResolveString(-42032950)
				|| name == ManifestStrings.ResolveString(-42032894))
			{
				return new ElementNode4(atom, owner);
			}
			if (name == ManifestStrings.ResolveString(-42032930))
			{
				return new PredictorParametersElement(atom, owner);
			}
			if (name == ManifestStrings.ResolveString(-42032850))
			{
				return new FormField4(atom, owner);
			}
			if (name == ManifestStrings.ResolveString(-42032927))
			{
				return new CcittFaxDecodeParms(atom, owner);
			}
			if (name == ManifestStrings.ResolveString(-42032836))
			{
				return new ObjectReference(atom, owner);
			}
			if (name == ManifestStrings.ResolveString(-42065519))
			{
				return new BoundedIntElement(atom, owner);
			}
			if (name == ManifestStrings.ResolveString(-42033024))
			{
				return new TextNode(atom, owner);
			}
		}
		// Reached for non-dictionary atoms and for names with no matching branch above.
		return null;
	}

	/// <summary>
	/// Runs the base reset first, then discards every cached wrapper held by this class.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		NameList = null;
		ChildList = null;
		ExtraData = null;
		ValueNameList = null;
		ValueChildList = null;
	}

	private static class ArrayElementDefaults
	{
		public static Element.ElementFactory Factory;
	}
}
