/*
 * Describes an element with several scalar properties, six lists of FormFieldElement children and
 * a list of doubles, all addressed by string keys from StringTable. AddKeys and GetFlagFor consult
 * the base class first and then add their own keys. WriteTo passes each key to the writer's
 * __n44b977c5a62e178b77d1971d and then writes that key's value. While a list's items are written,
 * the matching protected field's algk holds algj(), and it is cleared afterwards. ResetState
 * clears all seven list fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class DrawingGroup : TextElement5
{
	public DrawingGroup() {}

	public DrawingGroup(Atom atom, ParseContext context) : this()
	{
		if (! IsSupported(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
	}

	public DrawingGroup(ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
	}

	public DrawingGroup(Element source, InitMode mode = 0) : this()
	{
		if (mode == InitMode.CopyAttached) algc(true);
		if (mode == InitMode.NewObject) algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	internal override void AddKeys(System.Collections.Generic.List<string> keys)
	{
		base.AddKeys(keys);
		// Five keys are added after the base names, and the other keys that WriteTo passes to the
		// writer are not listed here.
		keys.AddRange(new string [] { StringTable.adwg(1990515619), StringTable.adwg(1990499589), StringTable.adwg(1990476822), StringTable.adwg(1990499597), StringTable.adwg(1990494997) });
	}

	/// <summary>
	/// A nonzero base result wins. Otherwise three table keys and the one-letter keys A, D, O, R,
	/// S, T, X and Y map to 1, and any other key returns 0.
	/// </summary>
	public override ElementFlags GetFlagFor(string key)
	{
		ElementFlags flags = base.GetFlagFor(key);
		if (flags != 0) return flags;
		if (key == StringTable.adwg(1990524616)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990499613)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990476830)) flags = (ElementFlags) 1;
		else if (key == "A") flags = (ElementFlags) 1;
		else if (key == "D") flags = (ElementFlags) 1;
		else if (key == "O") flags = (ElementFlags) 1;
		else if (key == "R") flags = (ElementFlags) 1;
		else if (key == "S") flags = (ElementFlags) 1;
		else if (key == "T") flags = (ElementFlags) 1;
		else if (key == "X") flags = (ElementFlags) 1;
		else if (key == "Y") flags = (ElementFlags) 1;
		return flags;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			// A false result for this element skips all output, but the finally block still clears
			// algk and sends the closing call.
			if (! writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string label = GetLabel();
			// Label and note are passed on only when they are non-null and differ from their own
			// table entry. The caption is checked only for null.
			if (label != StringTable.adwg(1990481838) && label != null) writer.__nb37deacc37298ade0c624e89(label);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string note = GetNote();
			if (note != StringTable.adwg(1990482067) && note != null) writer.__nb37deacc37298ade0c624e89(note);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
			if (GetCaption() == null) writer.__n939bf9a9f8b22deef6899a7c();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499589));
			ArrayElement<FormFieldElement> first = fpo();
			FormFieldElement firstItem;
			int firstIndex;
			// This list, the third and the fourth get __n939bf9a9f8b22deef6899a7c when null. The
			// second, fifth and sixth lists are skipped without that call.
			if (first == null) writer.__n939bf9a9f8b22deef6899a7c();
			if (first != null)
			{
				// The count is read once before the loop, and firstItems.algk holds algj() only
				// while items are written. The finally block resets it to null even when an item
				// throws, before the outer catch handles the exception.
				int firstCount = first.Count;
				try
				{
					firstItems.algk(algj());
					for (firstIndex = 0; firstIndex < firstCount; firstIndex++)
					{
						firstItem = first[firstIndex];
						// Null entries inside the list are skipped rather than written.
						if (firstItem != null) firstItem.Write(writer);
					}
				}
				finally { firstItems.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476822));
			ArrayElement<FormFieldElement> second = fpq();
			FormFieldElement secondItem;
			int secondIndex;
			if (second != null)
			{
				int secondCount = second.Count;
				try
				{
					secondItems.algk(algj());
					for (secondIndex = 0; secondIndex < secondCount; secondIndex++)
					{
						secondItem = second[secondIndex];
						if (secondItem != null) secondItem.Write(writer);
					}
				}
				finally { secondItems.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
			ArrayElement<FormFieldElement> third = fps();
			FormFieldElement thirdItem;
			int thirdIndex;
			if (third == null) writer.__n939bf9a9f8b22deef6899a7c();
			if (third != null)
			{
				int thirdCount = third.Count;
				try
				{
					thirdItems.algk(algj());
					for (thirdIndex = 0; thirdIndex < thirdCount; thirdIndex++)
					{
						thirdItem = third[thirdIndex];
						if (thirdItem != null) thirdItem.Write(writer);
					}
				}
				finally { thirdItems.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
			ArrayElement<FormFieldElement> fourth = fpu();
			FormFieldElement fourthItem;
			int fourthIndex;
			if (fourth == null) writer.__n939bf9a9f8b22deef6899a7c();
			if (fourth != null)
			{
				int fourthCount = fourth.Count;
				try
				{
					fourthItems.algk(algj());
					for (fourthIndex = 0; fourthIndex < fourthCount; fourthIndex++)
					{
						fourthItem = fourth[fourthIndex];
						if (fourthItem != null) fourthItem.Write(writer);
					}
				}
				finally { fourthItems.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
			ArrayElement<FormFieldElement> fifth = fpw();
			FormFieldElement fifthItem;
			int fifthIndex;
			if (fifth != null)
			{
				int fifthCount = fifth.Count;
				try
				{
					fifthItems.algk(algj());
					for (fifthIndex = 0; fifthIndex < fifthCount; fifthIndex++)
					{
						fifthItem = fifth[fifthIndex];
						if (fifthItem != null) fifthItem.Write(writer);
					}
				}
				finally { fifthItems.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			ArrayElement<FormFieldElement> sixth = fpy();
			FormFieldElement sixthItem;
			int sixthIndex;
			if (sixth != null)
			{
				int sixthCount = sixth.Count;
				try
				{
					sixthItems.algk(algj());
					for (sixthIndex = 0; sixthIndex < sixthCount; sixthIndex++)
					{
						sixthItem = sixth[sixthIndex];
						if (sixthItem != null) sixthItem.Write(writer);
					}
				}
				finally { sixthItems.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499519));
			System.Collections.Generic.IList<double> values = fqa();
			int valueCount;
			double value;
			if (values != null)
			{
				valueCount = values.Count;
				// Exactly two values are expected, and any other count is reported with the
				// expected and actual numbers. For example, a three-item list gives (2, 3), and
				// the code then carries on.
				if (valueCount != 2) writer.__n5db584360d07c81a5d3b3759(2, valueCount);
				try
				{
					valueList.algk(algj());
					for (int valueIndex = 0; valueIndex < valueCount; valueIndex++) value = values[valueIndex];
				}
				finally { valueList.algk(null); }
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476830));
			GetWidth();
		}
		catch (System.Exception ex) { writer.__n5af374e949600c2c55db5594(this, ex); }
		finally
		{
			// This runs on every exit path, so algk is cleared and the writer gets the closing
			// call for this element whatever happened above.
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetCaption()
	{
		// GetCaption and SetCaption use the same table key through alhh and alhi. GetWidth and
		// SetWidth pair alhf with alhg on another key.
		return alhh(StringTable.adwg(1990515619));
	}

	public void SetCaption(string value)
	{
		alhi(StringTable.adwg(1990515619), value);
	}

	public System.Nullable<double> GetWidth()
	{
		return alhf(StringTable.adwg(1990476830));
	}

	public void SetWidth(System.Nullable<double> value)
	{
		alhg(StringTable.adwg(1990476830), value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormFieldElement> firstItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormFieldElement> secondItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormFieldElement> thirdItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormFieldElement> fourthItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormFieldElement> fifthItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormFieldElement> sixthItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> valueList;

	public override void ResetState()
	{
		// Base state is reset first, then all seven list fields declared here are set to null.
		base.ResetState();
		firstItems = null;
		secondItems = null;
		thirdItems = null;
		fourthItems = null;
		fifthItems = null;
		sixthItems = null;
		valueList = null;
	}
}
