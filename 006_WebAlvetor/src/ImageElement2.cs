/*
 * Wraps an image element whose typed getters and setters read and write values under fixed keys.
 * CollectKeys and GetKeyKind describe those keys, and Accept walks the keys in a fixed order. For
 * each key, Accept calls BeginKey on the visitor, then reports missing required values with
 * BeginBlock, unexpected values with ProcessOperator, and nested elements through their own
 * Accept. Child elements are cached in the protected fields, and ResetElements clears them
 * together. The visitor is stored on the element for the length of a walk and removed in the
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ImageElement2 : FormField2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement2 contentStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element sourceElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> filterValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<OptionalFlagElement> itemArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ImageElement2 parentElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected PageContentElement fontResource;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element colorElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement2 colorSpace;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement2 pattern;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> decodeValues;

	private static class ElementDelegates
	{
		public static Element.ElementFactory ElementReader;

		public static Element.ElementFactory ElementSetter;

		public static Element.ElementFactory ElementWriter;
	}

	/// <summary>
	/// A new element owns its atom unless the Element-based constructor is given CreateMode.Shared.
	/// </summary>
	public ImageElement2()
	{
		SetOwnsAtom(true);
	}

	public ImageElement2(Atom atom, IndirectObject indirectObject)
		: this()
	{
		// A false result from Initialize becomes an ArgumentException, so this constructor never
		// returns an element whose initialization failed.
		if (!Initialize(atom, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ImageElement2(IndirectObject indirectObject)
		: this()
	{
		if (!Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ImageElement2(Element element, CreateMode mode = CreateMode.Default)
		: this()
	{
		// Default keeps the ownership set by the chained constructor (true), Owned sets it again,
		// and Shared clears it. The element's document is then attached to this one.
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

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		// Nine keys are appended after the base keys. GetKeyKind recognises more keys than these,
		// so a key can have a kind without appearing in this list.
		keys.AddRange(new string[9]
		{
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42065499),
			ManifestStrings.ResolveString(-42065487),
			ManifestStrings.ResolveString(-42065587),
			ManifestStrings.ResolveString(-42065582),
			ManifestStrings.ResolveString(-42045443),
			ManifestStrings.ResolveString(-42023476),
			ManifestStrings.ResolveString(-42008641),
			ManifestStrings.ResolveString(-42071022)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		// A nonzero kind from the base class wins. A null key, or a key not matched below, yields
		// the base result, which is 0 at this point.
		if (kind != 0)
		{
			return kind;
		}
		if (key == null)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42070989)
			|| key == ManifestStrings.ResolveString(-42065499)
			|| key == ManifestStrings.ResolveString(-42065487)
			|| key == ManifestStrings.ResolveString(-42065587)
			|| key == ManifestStrings.ResolveString(-42065582)
			|| key == ManifestStrings.ResolveString(-42018299)
			|| key == ManifestStrings.ResolveString(-42018245)
			|| key == ManifestStrings.ResolveString(-42018283))
		{
			return ElementFlags.Pdf10;
		}
		if (key == ManifestStrings.ResolveString(-42018258))
		{
			return ElementFlags.Pdf11;
		}
		if (key == ManifestStrings.ResolveString(-42045443)
			|| key == ManifestStrings.ResolveString(-42018252)
			|| key == ManifestStrings.ResolveString(-42071022)
			|| key == ManifestStrings.ResolveString(-42008893))
		{
			return ElementFlags.Pdf13;
		}
		if (key == ManifestStrings.ResolveString(-42045480)
			|| key == ManifestStrings.ResolveString(-42023470)
			|| key == ManifestStrings.ResolveString(-42073780))
		{
			return ElementFlags.Pdf14;
		}
		if (key == ManifestStrings.ResolveString(-42023476)
			|| key == ManifestStrings.ResolveString(-42070047))
		{
			return ElementFlags.Pdf15;
		}
		if (key == ManifestStrings.ResolveString(-42023296)
			|| key == ManifestStrings.ResolveString(-42022370))
		{
			return ElementFlags.Pdf20;
		}
		// This key and the next one carry Deprecated combined with the flag of their level.
		if (key == ManifestStrings.ResolveString(-42008641))
		{
			return ElementFlags.Deprecated | ElementFlags.Pdf10;
		}
		if (key == ManifestStrings.ResolveString(-42023221))
		{
			return ElementFlags.Deprecated | ElementFlags.Pdf12;
		}
		return kind;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Returning here still runs the finally block, so the stored visitor is cleared and
			// EndElement is called even when BeginElement declines.
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string filter = GetFilter();
			// A missing value for this key is reported with BeginBlock. A present value other than
			// the one excluded value goes to ProcessOperator.
			if (filter == null)
			{
				visitor.BeginBlock();
			}
			if (filter != ManifestStrings.ResolveString(-42070132) && filter != null)
			{
				visitor.ProcessOperator(filter);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065499));
			int? width = GetWidth();
			if (!width.HasValue)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065487));
			int? height = GetHeight();
			if (!height.HasValue)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065587));
			ColorSpaceElement2 colorSpaceElement = GetContentStream();
			colorSpaceElement?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42018258));
			// Null and four specific values pass silently; any other format string is handed to
			// ProcessOperator.
			string format = GetFormat();
			if (format != ManifestStrings.ResolveString(-42023577) && format != ManifestStrings.ResolveString(-42023614) && format != ManifestStrings.ResolveString(-42045992) && format != ManifestStrings.ResolveString(-42023511) && format != null)
			{
				visitor.ProcessOperator(format);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42018299));
			// The image-mask value is kept for the BitsPerComponent checks at the end of the walk.
			bool? imageMask = GetImageMask();
			visitor.BeginKey(ManifestStrings.ResolveString(-42045443));
			Element element = GetSourceElement();
			// Only an AtomicArrayElement<> instance has its items read here. Every source element,
			// array or not, is then visited through its own Accept.
			if (element != null && element.GetType().IsGenericType && element.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
			{
				IList<double> list = (IList<double>)element;
				if (list != null)
				{
					int count = list.Count;
					for (int i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
			}
			element?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42018245));
			IList<double> list2 = GetFilterValues();
			if (list2 != null)
			{
				int count2 = list2.Count;
				// The array holds this element's visitor only while its items are read, and the
				// finally block detaches it even if a read throws. The item values themselves are
				// not used.
				try
				{
					filterValues.SetVisitor(GetVisitor());
					for (int j = 0; j < count2; j++)
					{
						_ = list2[j];
					}
				}
				finally
				{
					filterValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42018283));
			// This getter and the four read under the keys below are called only for the read;
			// their results are not inspected.
			GetInterpolate();
			visitor.BeginKey(ManifestStrings.ResolveString(-42018252));
			ArrayElement<OptionalFlagElement> arrayElement = GetItemArray();
			if (arrayElement != null)
			{
				int count3 = arrayElement.Count;
				try
				{
					itemArray.SetVisitor(GetVisitor());
					for (int k = 0; k < count3; k++)
					{
						OptionalFlagElement flagElement = arrayElement[k];
						flagElement?.Accept(visitor);
					}
				}
				finally
				{
					itemArray.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045480));
			ImageElement2 image = GetParentElement();
			if (image != null)
			{
				// A parent with no reference of its own is preceded by EndBlock on the stored
				// visitor before it is visited. A referenced parent is visited directly.
				if (image.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				image.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42023476));
			GetSMaskInData();
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			GetName12();
			visitor.BeginKey(ManifestStrings.ResolveString(-42071022));
			GetColorTransform();
			visitor.BeginKey(ManifestStrings.ResolveString(-42008893));
			GetDecodeKey();
			visitor.BeginKey(ManifestStrings.ResolveString(-42023221));
			PageContentElement pageContent = GetFontResource();
			pageContent?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42073780));
			UriAction action = GetUriAction();
			if (action != null)
			{
				if (action.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				action.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070047));
			Element element2 = GetColorElement();
			element2?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42023296));
			SimpleElement2 simpleElement = GetColorSpace();
			simpleElement?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42022370));
			ContainerElement2 container = GetPattern();
			container?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42023470));
			IList<double> list3 = GetDecodeValues();
			if (list3 != null)
			{
				int count4 = list3.Count;
				try
				{
					decodeValues.SetVisitor(GetVisitor());
					for (int m = 0; m < count4; m++)
					{
						_ = list3[m];
					}
				}
				finally
				{
					decodeValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065582));
			int? bitsPerComponent = GetBitsPerComponent();
			// Compression comes from the owning document, cast with as to StreamObject. Any
			// exception in the walk, including one from this lookup, goes to visitor.ReportError
			// instead of being thrown.
			CompressionMethod compression = (GetParent2().GetOwningDocument() as StreamObject).CompressionType;
			// A missing BitsPerComponent is reported with BeginBlock unless the element is an
			// image mask or the compression is Jpx.
			if (!bitsPerComponent.HasValue && imageMask != true && compression != CompressionMethod.Jpx)
			{
				visitor.BeginBlock();
			}
			// For Ccitt, Jbig2 or image masks, any value but 1 is reported; for RunLength or Jpeg,
			// any value but 8; a missing value counts as 0. For example, a Jpeg image with 16
			// sends "16". An image mask under Jpeg with 1 passes the first check but sends "1"
			// from the second.
			if (compression == CompressionMethod.Ccitt || compression == CompressionMethod.Jbig2 || imageMask == true)
			{
				if (bitsPerComponent.GetValueOrDefault() != 1)
				{
					visitor.ProcessOperator(bitsPerComponent.GetValueOrDefault().ToString());
				}
			}
			if (compression == CompressionMethod.RunLength || compression == CompressionMethod.Jpeg)
			{
				if (bitsPerComponent.GetValueOrDefault() != 8)
				{
					visitor.ProcessOperator(bitsPerComponent.GetValueOrDefault().ToString());
				}
			}
		}
		catch (Exception on)
		{
			// Errors are reported against this element and not rethrown, so Accept returns
			// normally after a failure.
			visitor.ReportError(this, on);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Each getter and setter pair reads or writes one key through the base typed-value helpers.
	/// GetDecodeKey and SetDecodeKey use the name-value helpers instead of the string ones.
	/// </summary>
	public string GetFilter()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetFilter(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42070989), value);
	}

	public int? GetWidth()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42065499));
	}

	public void SetWidth(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42065499), value);
	}

	public int? GetHeight()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42065487));
	}

	public void SetHeight(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42065487), value);
	}

	public int? GetBitsPerComponent()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42065582));
	}

	public void SetBitsPerComponent(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42065582), value);
	}

	public string GetFormat()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42018258));
	}

	public void SetFormat(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42018258), value);
	}

	public bool? GetImageMask()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42018299));
	}

	public void SetImageMask(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42018299), value);
	}

	public bool? GetInterpolate()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42018283));
	}

	public void SetInterpolate(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42018283), value);
	}

	public int? GetSMaskInData()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42023476));
	}

	public void SetSMaskInData(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42023476), value);
	}

	/// <summary>
	/// GetName12 and SetName share one key.
	/// </summary>
	public string GetName12()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42008641));
	}

	public void SetName(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42008641), value);
	}

	public int? GetColorTransform()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42071022));
	}

	public void SetColorTransform(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42071022), value);
	}

	public string GetDecodeKey()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42008893));
	}

	public void SetDecodeKey(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42008893), value);
	}

	/// <summary>
	/// After the base reset, all ten cached child fields are set to null.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		contentStream = null;
		sourceElement = null;
		filterValues = null;
		itemArray = null;
		parentElement = null;
		fontResource = null;
		colorElement = null;
		colorSpace = null;
		pattern = null;
		decodeValues = null;
	}
}
