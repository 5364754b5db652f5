/*
 * Describes a keyed element that lists its member names, maps a member name to ElementFlags, and
 * writes itself to an ElementWriter as a fixed sequence of keyed entries. Two small helpers sit
 * beside it: process checks and a one-slot buffer. Every constructor first runs the parameterless
 * one, which calls algc(true). WriteTo passes any exception to the writer instead of throwing, and
 * its finally block runs on every exit, including the early return when the writer declines the
 * element.
 */
using System;

internal sealed partial class MetricsElement : ModeElement {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Values;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<DoubleArrayElement2> Entries;
	
	public MetricsElement()
	{
		algc(true);
	}

	public MetricsElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this()
	{
		// IsValidParent adds a ContentStream requirement on algq() to the base check, so a parent
		// the base accepts can still be rejected here.
		if (!IsValidParent(a, b))
			throw new System.ArgumentException(cod.adwg(1990498551));
	}

	public MetricsElement(ParseContext a) : this()
	{
		if (!__nd9102399f31803ef01d79549(a))
			throw new System.ArgumentException(cod.adwg(1990500139));
	}

	public MetricsElement(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default) : this()
	{
		// Because this() already called algc(true), CopyNone and Default both leave it true; only
		// CopyAll switches it to false.
		if (b == InitMode.CopyNone)
			algc(true);
		if (b == InitMode.CopyAll)
			algc(false);
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	protected override void __ne206b58d82add01ce440cdd3(ParseContext a)
	{
		// Wraps the given context's amul in a new ContentStream before checking it; unlike the
		// ParseContext constructor, a false result does not throw here.
		__nd9102399f31803ef01d79549((ParseContext)new ContentStream(a.amul));
	}

	public override bool IsValidParent(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		return base.IsValidParent(a, b) && algq() is ContentStream;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		// These five names are five of the six that ResolveMember marks Direct.
		a.AddRange(new string[] {
			cod.adwg(1990506060),
			cod.adwg(1990472876),
			cod.adwg(1990504572),
			cod.adwg(1990478613),
			cod.adwg(1990472941),
		}
		);
	}

	/// <summary>
	/// Order decides the flags: a nonzero base result wins, then the core group's flags, then this
	/// class's six names, all Direct. A name the base already knows keeps its base flags even if it
	/// is one of the six, and any other name yields 0.
	/// </summary>
	public override ElementFlags ResolveMember(string a)
	{
		ElementFlags item = base.ResolveMember(a);
		if (item != 0)
		{
			return item;
		}

		ElementGroup6 rm = GetCore();
		if (rm != null)
		{
			item = rm.GetFlagsForName(a);
			if (item != 0)
			{
				return item;
			}
		}

		if (a == cod.adwg(1990506060) || a == cod.adwg(1990472876) || a == cod.adwg(1990504572)
			|| a == cod.adwg(1990478613) || a == cod.adwg(1990520042) || a == cod.adwg(1990472941))
		{
			item = ElementFlags.Direct;
		}

		return item;
	}

	public override void WriteTo(ElementWriter a)
	{
		try
		{
			// When the writer declines the element the method returns at once, yet the finally
			// block still clears algk and calls the writer's closing method.
			if (!a.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this))
				return;
			base.WriteTo(a);
			algk(a);
			ElementGroup6 rm1;
			if ((rm1 = GetCore()) != null)
				rm1.WriteTo(a);

			if (rm1 == null)
				a.__n939bf9a9f8b22deef6899a7c();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990506060));
			int? rm2;
			if ((rm2 = Mode()) == null)
				a.__n939bf9a9f8b22deef6899a7c();
			// Mode 5 is left out: a Mode of 3 writes "3" after its key, a Mode of 5 writes nothing
			// there, and a null Mode writes only the __n939bf9a9f8b22deef6899a7c call.
			if (rm2.HasValue && rm2.GetValueOrDefault() != 5)
				a.__nb37deacc37298ade0c624e89(rm2.ToString());

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990472876));
			// For minimum, maximum and step, a null value produces the __n939bf9a9f8b22deef6899a7c
			// call after its key.
			if (GetMinimum() == null)
				a.__n939bf9a9f8b22deef6899a7c();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990504572));
			if (GetMaximum() == null)
				a.__n939bf9a9f8b22deef6899a7c();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990478613));
			System.Collections.Generic.IList<double> list;
			int count4, count5;
			if ((list = GetValues()) == null)
				a.__n939bf9a9f8b22deef6899a7c();
			if (list != null)
			{
				count4 = list.Count;
				try
				{
					Values.algk(algj());
					for (int j = 0; j < count4; j++)
					{
						_ = list[j];
					}
				}
				finally
				{
					Values.algk(null);
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990520042));
			WebAlvetor.IG.Elements.ArrayElement<DoubleArrayElement2> rm3;
			if ((rm3 = GetEntries()) != null)
			{
				count5 = rm3.Count;
				try
				{
					// Entries holds algj() only while the loop runs; the finally clears it even
					// when a child's WriteTo throws. Null slots are skipped.
					Entries.algk(algj());
					for (int k = 0; k < count5; k++)
					{
						DoubleArrayElement2 rm4 = rm3[k];
						if (rm4 != null)
							rm4.WriteTo(a);
					}
				}
				finally
				{
					Entries.algk(null);
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990472941));
			if (GetStep() == null)
				a.__n939bf9a9f8b22deef6899a7c();
			return;
		}
		catch (System.Exception ex)
		{
			// Any exception in the body ends output for this element and is handed to the writer
			// together with the element.
			a.__n5af374e949600c2c55db5594(this, ex);
			return;
		}
		finally
		{
			// Runs on every path, including the declined and failed ones.
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public ElementGroup6? GetCore()
	{
		return alht();
	}

	public int? GetMinimum()
	{
		return alhd(cod.adwg(1990472876));
	}

	public void SetMinimum(int? a)
	{
		alhe(cod.adwg(1990472876), a);
	}

	public int? GetMaximum()
	{
		return alhd(cod.adwg(1990504572));
	}

	public void SetMaximum(int? a)
	{
		alhe(cod.adwg(1990504572), a);
	}

	public int? GetStep()
	{
		return alhd(cod.adwg(1990472941));
	}

	public void SetStep(int? a)
	{
		alhe(cod.adwg(1990472941), a);
	}

	public override void Reset()
	{
		base.Reset();
		Values = null;
		Entries = null;
	}

	private static class HandlerCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault? ValueHandler;
	}
}

internal static class EnvironmentChecks {
    public static bool IsServiceSession() {
        // True only when the current process runs in session 0.
        return System.Diagnostics.Process.GetCurrentProcess().SessionId == 0;
    }

    public static bool IsNotHostedEnvironment() {
        string name = cod.adwg(1990203975);
        string str = NativeMemory.yns(name);
        // True when the looked-up string is null or does not contain the second string, compared
        // case-insensitively.
        return str == null || str.IndexOf(cod.adwg(1990203985), System.StringComparison.OrdinalIgnoreCase) < 0;
    }
}

internal sealed class ItemBuffer {
	public CompressionSettings[] Slots;

	public ItemBuffer()
	{
		Slots = new CompressionSettings[1];
	}
}
