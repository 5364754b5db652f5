/*
 * Wraps a dictionary-backed element that holds two arrays of doubles and an optional double, and
 * checks them when a ContentVisitor walks it. One constructor initializes from an atom and an
 * indirect object and throws ArgumentException when Initialize fails. Another binds to another
 * element's document and chooses atom ownership. Accept announces each key through BeginKey and
 * passes values that fail a sign check to ProcessOperator. The cached array fields hold the
 * visitor only while their loop runs, and ResetElements drops them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class ExponentialFunction : WebAlvetor.IG.Elements.Element
{

	/// <summary>
	/// Cached wrapper for the first array. Accept attaches the visitor to it during its loop, and
	/// ResetElements clears it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> c0Array;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> c1Array;

	public ExponentialFunction()
	{
	}

	public ExponentialFunction(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(atom, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ExponentialFunction(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// CreateMode.True or CreateMode.False sets atom ownership explicitly. Default leaves ownership
	/// as the empty constructor left it.
	/// </summary>
	public ExponentialFunction(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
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
	/// Succeeds only when the base initializes and the resulting atom is a DictAtom. Any other atom
	/// kind makes the atom-taking constructor throw.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject)
	{
		return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42074077)
		});
	}

	/// <summary>
	/// Base kinds take precedence. Otherwise three keys map to Property, and every other key stays
	/// None.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42074077))
		{
			result = ElementFlags.Property;
		}
		else if (key == ManifestStrings.ResolveString(-42074064))
		{
			result = ElementFlags.Property;
		}
		else if (key == ManifestStrings.ResolveString(-42051099))
		{
			result = ElementFlags.Property;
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
			visitor.BeginKey(ManifestStrings.ResolveString(-42074077));
			IList<double> c0 = this.GetC0();
			// A missing first array opens a block instead of being checked.
			if (c0 == null)
			{
				visitor.BeginBlock();
			}
			if (c0 != null)
			{
				int num = c0.Count;
				// The expected length is 3. For example, a 2-element array reports SetSize(3, 2),
				// but its elements are still checked.
				if (num != 3)
				{
					visitor.SetSize(3, num);
				}
				try
				{
					this.c0Array.SetVisitor(base.GetVisitor());
					for (int i = 0; i < num; i++)
					{
						double num2 = c0[i];
						// Zero or negative entries are reported here, while the second array below
						// reports only strictly negative ones.
						if (num2 <= 0.0)
						{
							visitor.ProcessOperator(num2.ToString());
						}
					}
				}
				finally
				{
					// The finally block detaches the visitor even if the indexer throws, so the
					// array never keeps a stale visitor.
					this.c0Array.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074064));
			IList<double> c1 = this.GetC1();
			if (c1 != null)
			{
				int num = c1.Count;
				if (num != 3)
				{
					visitor.SetSize(3, num);
				}
				try
				{
					this.c1Array.SetVisitor(base.GetVisitor());
					for (int i = 0; i < num; i++)
					{
						double num2 = c1[i];
						if (num2 < 0.0)
						{
							visitor.ProcessOperator(num2.ToString());
						}
					}
				}
				finally
				{
					this.c1Array.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42051099));
			double? exponent = this.GetExponent();
			// A null exponent gives GetValueOrDefault 0, but HasValue is false, so nothing is
			// reported. An exponent of 0 or any negative value is reported.
			if (exponent.GetValueOrDefault() <= 0.0 && exponent.HasValue)
			{
				visitor.ProcessOperator(exponent.ToString());
			}
		}
		catch (Exception ex)
		{
			// Any exception during the walk is reported against this element instead of
			// propagating. The finally block still clears the visitor and ends the element,
			// including after the early return when BeginElement declines.
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public double? GetExponent()
	{
		return this.GetDoubleValue(ManifestStrings.ResolveString(-42051099));
	}

	public void SetExponent(double? value)
	{
		this.SetDoubleValue(ManifestStrings.ResolveString(-42051099), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		this.c0Array = null;
		this.c1Array = null;
	}
}
