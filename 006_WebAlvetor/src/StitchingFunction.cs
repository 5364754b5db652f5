/*
 * A dictionary-backed element holding a bounds array, an optional double, a string and an array of
 * child elements, which a ContentVisitor walks key by key. Accept range-checks the bounds and
 * reports the string unless it matches one of two fixed values. It forwards every non-null child
 * element to the same visitor. Array fields hold the visitor only during their loops and are
 * cleared by ResetElements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class StitchingFunction : WebAlvetor.IG.Elements.Element
{

	/// <summary>
	/// Cached wrappers for the bounds array and, below, the child element array.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> boundsArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> functions;

	/// <summary>
	/// A static ElementFactory holder shared by all instances.
	/// </summary>
	private static class RenderCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory CachedElement;
	}

	public StitchingFunction()
	{
	}

	public StitchingFunction(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(atom, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public StitchingFunction(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public StitchingFunction(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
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
	/// Rejects any atom that is not a DictAtom, even after a successful base initialize.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject)
	{
		return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
	}

	/// <summary>
	/// Four keys map to Property once the base reports None.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42070798))
		{
			result = ElementFlags.Property;
		}
		else if (key == ManifestStrings.ResolveString(-42046352))
		{
			result = ElementFlags.Property;
		}
		else if (key == ManifestStrings.ResolveString(-42045496))
		{
			result = ElementFlags.Property;
		}
		else if (key == ManifestStrings.ResolveString(-42071005))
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
			visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
			IList<double> bounds = this.GetBounds();
			if (bounds != null)
			{
				int num = bounds.Count;
				// Bounds expect three entries. A mismatch is reported with SetSize, but every
				// entry is still checked.
				if (num != 3)
				{
					visitor.SetSize(3, num);
				}
				try
				{
					this.boundsArray.SetVisitor(base.GetVisitor());
					for (int i = 0; i < num; i++)
					{
						double num2 = bounds[i];
						// Each entry outside 0 to 1 is reported. For example, 1.5 and -0.2 are
						// both passed to ProcessOperator, while 0 and 1 are not.
						if (num2 < 0.0)
						{
							visitor.ProcessOperator(num2.ToString());
						}
						if (num2 > 1.0)
						{
							visitor.ProcessOperator(num2.ToString());
						}
					}
				}
				finally
				{
					this.boundsArray.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42046352));
			// The domain limit is read, with nothing reported for it.
			this.GetDomainLimit();
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string blendMode = this.GetBlendMode();
			// A null blend mode, or one equal to either fixed value, is not reported.
			if (!(blendMode == ManifestStrings.ResolveString(-42045496)) && !(blendMode == ManifestStrings.ResolveString(-42071005)) && blendMode != null)
			{
				visitor.ProcessOperator(blendMode);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
			WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> functionArray = this.GetFunctions();
			if (functionArray != null)
			{
				int num = functionArray.Count;
				try
				{
					// Child elements are visited in index order, skipping null slots. The finally
					// block detaches the visitor even when an exception escapes the loop.
					this.functions.SetVisitor(base.GetVisitor());
					for (int i = 0; i < num; i++)
					{
						WebAlvetor.IG.Elements.Element element = functionArray[i];
						if (element != null)
						{
							element.Accept(visitor);
						}
					}
				}
				finally
				{
					this.functions.SetVisitor(null);
				}
			}
		}
		catch (Exception ex)
		{
			// Errors go to ReportError. The finally block clears the visitor and ends the element,
			// also after an early return.
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public double? GetDomainLimit()
	{
		return this.GetDoubleValue(ManifestStrings.ResolveString(-42046352));
	}

	public void SetDomainLimit(double? value)
	{
		this.SetDoubleValue(ManifestStrings.ResolveString(-42046352), value);
	}

	public string GetBlendMode()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	public void SetBlendMode(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42045496), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		this.boundsArray = null;
		this.functions = null;
	}
}
