using System.Drawing;

/// <summary>
/// A shared base class providing cached graphics states and access to the page's objects.
/// </summary>
internal abstract class PageResourceCache
{
	/// <summary>
	/// Constructs a new wrapper.
	/// </summary>
	/// <param name="source">The source page.</param>
	public PageResourceCache(Document2 source)
	{
		page = source;
		Objects = source.IndirectObjectStore;
		// Sized to cover every byte opacity value 0-255, so any byte indexes the array directly.
		fillAlphaStates = new IndirectObject[256];
		strokeAlphaStates = new IndirectObject[256];
		// Sized for the sixteen blend modes named in GetBlendModeState; an enum value of 16 or
		// more would index past the end before the switch can reject it.
		blendModeStates = new IndirectObject[16];
	}

	/// <summary>
	/// Gets the suppression flag.
	/// </summary>
	/// <returns>True, if suppressed.</returns>
	public bool IsSuppressed()
	{
		return suppressed;
	}

	/// <summary>
	/// Sets the suppression flag.
	/// </summary>
	/// <param name="value">True, if suppressed.</param>
	public void SetSuppressed(bool value)
	{
		suppressed = value;
	}

	/// <summary>
	/// Replaces the source page.
	/// </summary>
	/// <param name="source">The new source page.</param>
	public void SetPage(Document2 source)
	{
		page = source;
		// A null page leaves Objects null, so the object-creating and lookup methods must not be
		// called until a page is set again.
		Objects = source == null ? null : source.IndirectObjectStore;
	}

	/// <summary>
	/// Returns a cached alpha graphics state for fill transparency, creating it
	/// when needed. The content of the returned object is a dictionary and may be
	/// directly modified. This method returns null if the object could not be
	/// created with dictionary content.
	/// </summary>
	/// <param name="a">The opacity value 0-255.</param>
	/// <returns>A valid object, or null.</returns>
	public IndirectObject GetFillAlphaState(byte a)
	{
		// The cache is per instance and is not cleared by SetPage, so states created for one page
		// are returned for later pages too.
		if (fillAlphaStates[a] != null) return fillAlphaStates[a];
		IndirectObject result = CreateObject("ABCprt_S_ExtGState");
		if (result == null) return null;
		DictAtom dict = result.Content as DictAtom;
		if (dict == null) return null;
		dict["ITER_c"] = new NameAtom("ExtGState");
		// Opacity maps linearly onto 0.0-1.0, for example a byte of 128 gives 128 / 255.0, about
		// 0.502.
		dict["ca", double.MaxValue] = a / 255.0;
		// Raises the object's minimum version to at least 4 and never lowers a higher value
		// already set.
		if (result.MinPdfVersion < 4) result.MinPdfVersion = 4;
		// Only objects with dictionary content are cached; a failed attempt is retried on the next
		// call.
		return fillAlphaStates[a] = result;
	}

	/// <summary>
	/// Returns a cached alpha graphics state for stroke transparency, creating it
	/// when needed. The content of the returned object is a dictionary and may be
	/// directly modified. This method returns null if the object could not be
	/// created with dictionary content.
	/// </summary>
	/// <param name="a">The opacity value 0-255.</param>
	/// <returns>A valid object, or null.</returns>
	public IndirectObject GetStrokeAlphaState(byte a)
	{
		if (strokeAlphaStates[a] != null) return strokeAlphaStates[a];
		IndirectObject result = CreateObject("ABCprt_S_ExtGState");
		if (result == null) return null;
		DictAtom dict = result.Content as DictAtom;
		if (dict == null) return null;
		dict["ITER_c"] = new NameAtom("ExtGState");
		// Same layout as the fill state, but under the upper-case key.
		dict["CA", double.MaxValue] = a / 255.0;
		if (result.MinPdfVersion < 4) result.MinPdfVersion = 4;
		return strokeAlphaStates[a] = result;
	}

	/// <summary>
	/// Returns a cached blend-mode graphics state, creating it when needed.
	/// The content of the returned object is a dictionary and may be directly
	/// modified. This method returns null for an unknown blend mode or if the
	/// object could not be created with dictionary content.
	/// </summary>
	/// <param name="a">The blend mode.</param>
	/// <returns>A valid object, or null.</returns>
	public IndirectObject GetBlendModeState(BlendMode3 a)
	{	
		// The enum value is used as the cache index before the switch validates it, so the array
		// must be at least as long as the largest mapped value plus one.
		uint m = (uint)(int)a;
		if (blendModeStates[m] != null) return blendModeStates[m];
		string s;
		switch (a)
		{
			case BlendMode3.Normal: s = "Normal"; break;
			case BlendMode3.Multiply: s = "Multiply"; break;
			case BlendMode3.Screen: s = "Screen"; break;
			case BlendMode3.Overlay: s = "Overlay"; break;
			case BlendMode3.Darken: s = "Darken"; break;
			case BlendMode3.Lighten: s = "Lighten"; break;
			case BlendMode3.ColorDodge: s = "ColorDodge"; break;
			case BlendMode3.ColorBurn: s = "ColorBurn"; break;
			case BlendMode3.HardLight: s = "HardLight"; break;
			case BlendMode3.SoftLight: s = "SoftLight"; break;
			case BlendMode3.Difference: s = "Difference"; break;
			case BlendMode3.Exclusion: s = "Exclusion"; break;
			case BlendMode3.Hue: s = "Hue"; break;
			case BlendMode3.Saturation: s = "Saturation"; break;
			case BlendMode3.Color: s = "Color"; break;
			case BlendMode3.Luminosity: s = "Luminosity"; break;
			// Unmapped values return null without creating an object, and are never cached.
			default: return null;
		}
		IndirectObject result = CreateObject("ABCprt_S_ExtGState");
		if (result == null) return null;
		DictAtom dict = result.Content as DictAtom;
		if (dict == null) return null;
		// The dictionary name written is exactly the enum member's name.
		dict["BM"] = new NameAtom(s);
		if (result.MinPdfVersion < 4) result.MinPdfVersion = 4;
		return blendModeStates[m] = result;
	}

	/// <summary>
	/// Gets a named value for an index from the source page.
	/// </summary>
	/// <param name="a">The zero-based index.</param>
	/// <param name="b">The name.</param>
	/// <returns>The value.</returns>
	public string GetResourceName(int a, string b)
	{
		return page.GetInfo(a, b);
	}

	/// <summary>
	/// Sets a named value for an index on the source page.
	/// </summary>
	/// <param name="a">The zero-based index.</param>
	/// <param name="b">The name.</param>
	/// <param name="c">The value.</param>
	public void SetResourceValue(int a, string b, string c)
	{
		page.SetInfo(a, b, c);
	}

	/// <summary>
	/// Sets a named value for an index on the source page.
	/// </summary>
	/// <param name="a">The zero-based index.</param>
	/// <param name="b">The name.</param>
	/// <param name="c">The value.</param>
	public void SetResourceValue(int a, string b, int c)
	{
		page.SetInfo(a, b, c);
	}

	/// <summary>
	/// Searches for a resource on the source page.
	/// </summary>
	/// <param name="a">The resource key.</param>
	/// <param name="b">The resource type.</param>
	/// <returns>The resource, or null.</returns>
	public FontObject FindResource(string a, TextEncoding b)
	{
		int index = page.AddFont(a, b);
		// A non-negative result from the page lookup is an index into Objects; an object of
		// another type there gives null.
		if (index >= 0) return Objects[index] as FontObject;
		return null;
	}

	/// <summary>
	/// Searches for a resource on the source page using the extended lookup.
	/// </summary>
	/// <param name="a">The resource key.</param>
	/// <param name="b">The resource type.</param>
	/// <returns>The resource, or null.</returns>
	public FontObject FindOrCreateResource(string a, TextEncoding b)
	{
		// Same as FindResource but through the page's extended lookup, called with fixed flags
		// false and true.
		int index = page.AddFont(a, b, false, true);
		if (index >= 0) return Objects[index] as FontObject;
		return null;
	}

	/// <summary>
	/// Creates an object from the given text, adds it to the objects and
	/// returns it as a stream object.
	/// </summary>
	/// <param name="a">The object text.</param>
	/// <returns>The stream object, or null.</returns>
	public StreamObject AddStreamObject(string a)
	{
		IndirectObject result = ObjectFactory.CreateObject(NativeThingHandle.Create(a), null);
		// The object is added to the collection even when it is not a stream and null is returned.
		Objects.AddObject(result);
		return result as StreamObject;
	}

	/// <summary>
	/// Creates a new object, adds it to the objects and returns it.
	/// </summary>
	/// <returns>The new object.</returns>
	public PixMap AddArrayObject()
	{
		IndirectObject result = ObjectFactory.CreateObject(NativeThingHandle.Create("ITER_c"), null);
		Objects.AddObject(result);
		// A direct cast, so this throws if the created object is not a PixMap, after it has
		// already been added.
		return (PixMap)result;
	}

	/// <summary>
	/// Creates an object from the given text and adds it to the objects.
	/// </summary>
	/// <param name="a">The object text.</param>
	/// <returns>The object.</returns>
	public IndirectObject CreateObject(string a)
	{
		IndirectObject result = ObjectFactory.CreateObject(NativeThingHandle.Create(a), null);
		// Every call adds a new object; callers that want reuse go through the cached state
		// getters.
		Objects.AddObject(result);
		return result;
	}

	/// <summary>
	/// Gets an object by index, following references up to a limited depth.
	/// </summary>
	/// <param name="a">The object index.</param>
	/// <returns>The object, or null.</returns>
	public IndirectObject ResolveReference(int a)
	{
		int m_depth = 0;
		IndirectObject result = Objects[a];
		while (result != null)
		{
			ReferenceAtom2 x = result.Content as ReferenceAtom2;
			if (x == null) return result;
			// Caps a chain at ten hops so circular references end with null instead of looping
			// forever.
			if (++m_depth >= 11) return null;
			result = Objects[x.ObjectNumber];
		}
		return null;
	}

	/// <summary>
	/// The source page
	/// </summary>
	private Document2 page;

	/// <summary>
	/// The source page's objects
	/// </summary>
	protected ObjectCollection Objects;
		
	/// <summary>
	/// The suppression flag
	/// </summary>
	private bool suppressed;
	private IndirectObject[] fillAlphaStates;
	private IndirectObject[] strokeAlphaStates;
	private IndirectObject[] blendModeStates;
}
