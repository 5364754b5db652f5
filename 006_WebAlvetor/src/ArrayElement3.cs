/*
 * Wraps a dictionary atom as a typed element whose entries are read and written by key name
 * through string, integer and boolean accessors. An instance is attached to an atom and its
 * indirect object, to an indirect object alone, or to the document of another element with an
 * ownership mode. Initialize accepts only dictionary atoms, while CollectKeys and GetKeyKind
 * extend the base key tables. Accept walks the keys in a fixed order for a ContentVisitor,
 * attaching the visitor to the integer and text array elements only while their lists are read.
 * ResetElements drops both cached array elements along with the base state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayElement3 : Element
{
	/// <summary>
	/// Array element behind GetIntValues; it holds a visitor only inside the loop in Accept, and
	/// ResetElements sets it to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> IntValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> TextValues;

	public ArrayElement3()
		: base()
	{
	}

	/// <summary>
	/// Throws when attaching fails, including when the atom is not a dictionary (see Initialize).
	/// </summary>
	public ArrayElement3(Atom a, IndirectObject b)
		: this()
	{
		// Initialize also returns false for a non-dictionary atom, so a failed attach ends
		// construction instead of leaving the element half set up.
		if (!Initialize(a, b))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ArrayElement3(IndirectObject a)
		: this()
	{
		if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// With CreateMode.Default ownership keeps the base setting, because only Owned and Borrowed
	/// call SetOwnsAtom; a null element throws at a.GetDocument().
	/// </summary>
	public ArrayElement3(Element a, CreateMode b = CreateMode.Default)
		: this()
	{
		if (b == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Borrowed)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(a.GetDocument());
	}

	public override bool Initialize(Atom a, IndirectObject b)
	{
		if (base.Initialize(a, b))
		{
			// A successful base attach is not enough: the attached atom must also be a DictAtom.
			return GetAtom() is DictAtom;
		}
		return false;
	}

	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		// Appends one key to the base list; it is the same resolved key Accept visits for the
		// integer list.
		a.AddRange(new string[1] { ManifestStrings.ResolveString(-42071005) });
	}

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags result = base.GetKeyKind(a);
		// Any non-zero base flag wins, so this method only classifies keys the base leaves
		// unknown.
		if (result != 0)
		{
			return result;
		}
		if (a != null)
		{
			bool known = false;
			int length = a.Length;
			// Keys are sorted first by length and then by first character, so most keys are
			// settled without a full string comparison. For example, a one-character "D" is known
			// at once, while a two-character key starting with R is known only if it equals the
			// key GetPriority reads.
			switch (length)
			{
			case 1:
				switch (a[0])
				{
				case 'D':
				case 'O':
				case 'P':
				case 'R':
				case 'T':
					known = true;
					break;
				}
				break;
			case 2:
				switch (a[0])
				{
				case 'R':
					known = a == ManifestStrings.ResolveString(-42024844);
					break;
				case 'T':
					known = a == ManifestStrings.ResolveString(-42024870);
					break;
				case 'U':
					known = a == ManifestStrings.ResolveString(-42024883);
					break;
				}
				break;
			// Four-character keys are matched only against the key GetTitle reads.
			case 4:
				known = a == ManifestStrings.ResolveString(-42045466);
				break;
			}
			if (known)
			{
				// A null or unmatched key returns the base result, which is zero at this point.
				result = ElementFlags.Known;
			}
		}
		return result;
	}

	/// <summary>
	/// Visits each key in a fixed order and reports problems to the visitor. Exceptions are passed
	/// to ReportError, not rethrown. The finally block always clears the visitor and calls
	/// EndElement, even when BeginElement returns false.
	/// </summary>
	public override void Accept(ContentVisitor a)
	{
		try
		{
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string result = GetTitle();
			// The title is passed on only when it is non-null and differs from that resolved
			// string.
			if (!(result == ManifestStrings.ResolveString(-42022175)) && result != null)
			{
				a.ProcessOperator(result);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42071005));
			IList<int> list = GetIntValues();
			if (list == null)
			{
				a.BeginBlock();
			}
			if (list != null)
			{
				int count = list.Count;
				// Two values are expected. Any other count is reported first, for example three
				// values give SetSize(2, 3), and the loop still visits all of them.
				if (count != 2)
				{
					a.SetSize(2, count);
				}
				try
				{
					IntValues.SetVisitor(GetVisitor());
					int num = 0;
					while (num < count)
					{
						int i = list[num];
						// Only negative entries reach ProcessOperator, as their decimal text, so
						// -5 is passed as "-5".
						if (i < 0)
						{
							a.ProcessOperator(((int?)i).ToString());
						}
						num++;
					}
				}
				finally
				{
					// Clearing in finally means the array element drops the visitor even when
					// reading an entry throws.
					IntValues.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42024844));
			GetPriority();
			a.BeginKey(ManifestStrings.ResolveString(-42071027));
			GetOffset();
			a.BeginKey(ManifestStrings.ResolveString(-42070639));
			GetLength();
			a.BeginKey(ManifestStrings.ResolveString(-42055035));
			GetEnabled();
			a.BeginKey(ManifestStrings.ResolveString(-42024883));
			GetVisible();
			a.BeginKey(ManifestStrings.ResolveString(-42055027));
			GetLimit();
			a.BeginKey(ManifestStrings.ResolveString(-42024870));
			IList<string> iList = GetTextValues();
			if (iList != null)
			{
				try
				{
					TextValues.SetVisitor(GetVisitor());
					for (int i = 0; i < iList.Count; i++)
					{
						string text = iList[i];
					}
				}
				finally
				{
					// Cleared in finally for the same reason as the integer array element.
					TextValues.SetVisitor(null);
				}
			}
		}
		catch (Exception ex)
		{
			a.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string GetTitle()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetTitle(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	public int? GetPriority()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42024844));
	}

	public void SetPriority(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42024844), a);
	}

	public int? GetOffset()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42071027));
	}

	public void SetOffset(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42071027), a);
	}

	public int? GetLength()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42070639));
	}

	public void SetLength(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42070639), a);
	}

	public bool? GetEnabled()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42055035));
	}

	public void SetEnabled(bool? a)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42055035), a);
	}

	public bool? GetVisible()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42024883));
	}

	public void SetVisible(bool? a)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42024883), a);
	}

	public int? GetLimit()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42055027));
	}

	public void SetLimit(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42055027), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Both cached array elements are dropped together so neither outlives a reset of the base.
		IntValues = null;
		TextValues = null;
	}
}
