/*
 * Element over a dictionary atom that holds string entries, name entries and two arrays of child
 * elements. Its constructors build it from an atom and a source, from a source alone, or as a new
 * element attached to another element's document, and throw ArgumentException when setup fails.
 * Accept walks the entries in a fixed order for a ContentVisitor and hands each child element the
 * visitor in turn. Each Get/Set pair reads or writes one dictionary key.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class GroupElement17 : Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> itemsArray;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ContainerElement> containersArray;

	public GroupElement17() : base()
	{
	}

	public GroupElement17(Atom atom, IndirectObject source) : this()
	{
		if (!Initialize(atom, source))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public GroupElement17(IndirectObject source) : this()
	{
		if (!Initialize(source))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// The Default mode leaves atom ownership as the base set it; only Owned and Shared change it.
	/// </summary>
	public GroupElement17(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	/// <summary>
	/// Setup also fails when the base accepts the atom but the atom is not a DictAtom.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject source)
	{
		return base.Initialize(atom, source) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[] {ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42008893), ManifestStrings.ResolveString(-42070639), ManifestStrings.ResolveString(-42026566)});
	}

	/// <summary>
	/// A non-zero result from the base wins. Otherwise the key is recognised by its length and
	/// first character; for example, a one-character key is Known only for "O" or "S". Any key that
	/// matches nothing returns the base's zero.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0)
		{
			return kind;
		}
		if (key != null)
		{
			int length = key.Length;
			switch (length)
			{
				case 1:
					if (key[0] == 'O' || key[0] == 'S')
					{
						kind = ElementFlags.Known;
					}
					break;
				case 2:
					switch (key[0])
					{
						case 'C':
							if (key == ManifestStrings.ResolveString(-42018408))
							{
								kind = ElementFlags.Known;
							}
							break;
						case 'I':
							if (key == ManifestStrings.ResolveString(-42008893))
							{
								kind = ElementFlags.Known;
							}
							break;
						case 'S':
							if (key == ManifestStrings.ResolveString(-42026566))
							{
								kind = ElementFlags.Known;
							}
							break;
						case 'T':
							if (key == ManifestStrings.ResolveString(-42009449))
							{
								kind = ElementFlags.Known;
							}
							break;
					}
					break;
				case 4:
					if (key == ManifestStrings.ResolveString(-42045466))
					{
						kind = ElementFlags.Known;
					}
					break;
			}
		}
		return kind;
	}

	/// <summary>
	/// BeginKey is called for each entry in a fixed order before its value is handled, and a
	/// missing target, value, items or containers entry gets BeginBlock. A label or target equal to
	/// one of the listed strings is not passed to ProcessOperator. Any exception is reported
	/// through ReportError and does not propagate.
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
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string label;
			label = GetLabel();
			if (!(label == ManifestStrings.ResolveString(-42026573) || label == null))
			{
				visitor.ProcessOperator(label);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string target;
			target = GetTarget();
			if (target == null)
			{
				visitor.BeginBlock();
			}
			if (!(target == ManifestStrings.ResolveString(-42021096) || target == ManifestStrings.ResolveString(-42021098) || target == null))
			{
				visitor.ProcessOperator(target);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008893));
			if (GetValue() == null)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
			ArrayElement<Element> items;
			items = GetItems();
			if (items == null)
			{
				visitor.BeginBlock();
			}
			// The count is read once before the loop, and null children are skipped.
			if (items != null)
			{
				int itemCount = items.Count;
				try
				{
					// The items array holds the visitor only while its children are visited; the
					// finally clears it even if a child throws, before the outer catch reports the
					// error.
					itemsArray.SetVisitor(GetVisitor());
					for (int index = 0; index < itemCount; index++)
					{
						Element item;
						item = items[index];
						if (item != null)
						{
							item.Accept(visitor);
						}
					}
				}
				finally
				{
					itemsArray.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026566));
			ArrayElement<ContainerElement> containers;
			containers = GetContainers();
			if (containers == null)
			{
				visitor.BeginBlock();
			}
			if (containers != null)
			{
				int containerCount = containers.Count;
				try
				{
					containersArray.SetVisitor(GetVisitor());
					for (int index = 0; index < containerCount; index++)
					{
						ContainerElement container;
						container = containers[index];
						if (container != null)
						{
							container.Accept(visitor);
						}
					}
				}
				finally
				{
					containersArray.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42018408));
			GetFormat();
			visitor.BeginKey(ManifestStrings.ResolveString(-42009449));
			GetEncoding();
		}
		catch (Exception x)
		{
			visitor.ReportError(this, x);
		}
		finally
		{
			// Runs on every path, including early return and error, so each BeginElement(this) is paired
			// with EndElement.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Label and target are read as string values, while value, format and encoding below are read
	/// as name values.
	/// </summary>
	public string GetLabel()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetLabel(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string GetTarget()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	public void SetTarget(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045496), value);
	}

	public string GetValue()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42008893));
	}

	public void SetValue(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42008893), value);
	}

	public string GetFormat()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42018408));
	}

	public void SetFormat(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42018408), value);
	}

	public string GetEncoding()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42009449));
	}

	public void SetEncoding(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42009449), value);
	}

	/// <summary>
	/// After the base reset, the two cached array wrappers are dropped as well.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		itemsArray = null;
		containersArray = null;
	}

	private static class SharedStateHolder
	{
		public static Element.ElementFactory Shared;
	}
}
