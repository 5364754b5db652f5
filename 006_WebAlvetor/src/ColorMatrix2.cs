/*
 * Type whose visitor pass reports four dictionary keys to a ContentVisitor in a fixed order, each
 * followed by its value or a block marker. Instances are built either by Initialize, which throws
 * on rejection, or by attaching to another element's document. The Values, Matrix and Outline
 * fields hold child elements, and ResetElements clears them. The row count is read and written on
 * one key through the base GetIntValue and SetIntValue.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System;
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable 1591,1587

internal sealed partial class ColorMatrix2 : CaptionElement2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DoubleArrayElement Values;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Matrix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ConfigElement Outline;

    public ColorMatrix2()
    {
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom and indirect object pair.
    /// </summary>
    public ColorMatrix2(Atom a, IndirectObject b): this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ColorMatrix2(IndirectObject a): this()
    {
        if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
    }

	/// <summary>
	/// ContentShared makes this element own its atom and NoContentShared makes it not. Default
	/// leaves ownership unchanged, because the parameterless constructor sets nothing.
	/// </summary>
	public ColorMatrix2(Element a, CreateMode b = CreateMode.Default): this()
	{
		if (b == CreateMode.ContentShared)
		{
			SetOwnsAtom(true);
		}
		if (b == CreateMode.NoContentShared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(a.GetDocument());
	}
	
	/// <summary>
	/// Appends two keys after the base keys. GetKeyKind recognises two further keys that this list
	/// does not add.
	/// </summary>
	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		a.AddRange(new string[] { ManifestStrings.ResolveString(-42020968), ManifestStrings.ResolveString(-42064112) });
	}

	/// <summary>
	/// The base classification wins. Only keys the base reports as Unknown can become WContent
	/// here, and any other key stays Unknown.
	/// </summary>
	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags _result = base.GetKeyKind(a);
		if (_result != ElementFlags.Unknown)
		{
			return _result;
		}
		if (a == ManifestStrings.ResolveString(-42020968)
			|| a == ManifestStrings.ResolveString(-42064112)
			|| a == ManifestStrings.ResolveString(-42045357)
			|| a == ManifestStrings.ResolveString(-42021927))
		{
			_result = ElementFlags.WContent;
		}
		return _result;
	}

	/// <summary>
	/// Errors go to ReportError instead of propagating. The finally block clears the visitor and
	/// calls EndElement, even when BeginElement returned false.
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

			a.BeginKey(ManifestStrings.ResolveString(-42020968));
			int? rowCount = GetRowCount();
			if (!rowCount.HasValue)
			{
				a.BeginBlock();
			}
			// A present row count is emitted only when it differs from 2. For example, 3 is passed
			// as "3", while 2 is omitted.
			if (rowCount.HasValue && rowCount.Value != 2)
			{
				a.ProcessOperator(rowCount.ToString());
			}

			a.BeginKey(ManifestStrings.ResolveString(-42064112));
			DoubleArrayElement values = GetValues();
			if (values == null)
			{
				a.BeginBlock();
			}
			if (values != null)
			{
				values.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42045357));
			IList<double> matrix = GetMatrix();
			if (matrix != null)
			{
				int count = matrix.Count;
				// SetSize receives the expected length 6 and the actual count, for example 6 and 4
				// for a four-entry matrix.
				if (count != 6)
				{
					a.SetSize(6, count);
				}
				try
				{
					// The Matrix field holds this element's visitor only while the loop runs. The
					// finally block clears it even if an element access throws.
					Matrix.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						_ = matrix[i];
					}
				}
				finally
				{
					Matrix.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42021927));
			ConfigElement outline = GetOutline();
			if (outline != null)
			{
				outline.Accept(a);
			}
			return;
		}
		catch (Exception _ex)
		{
			a.ReportError(this, _ex);
			return;
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public int? GetRowCount()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42020968));
	}

	public void SetRowCount(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42020968), a);
	}

    public override void ResetElements()
    {
        base.ResetElements();
        Values = null;
        Matrix = null;
        Outline = null;
    }

	private static class MatrixHooks
	{
		public static Element.ElementFactory Handler;
	}
}
