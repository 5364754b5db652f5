/// <summary>
/// Abstract base for image objects that keeps a name, width and height, color space, stencil,
/// decode parameters and owner behind plain getters and setters. Its constructor sets DeviceRGB
/// through the virtual setter, so a derived override runs before the derived constructor body.
/// GetLayers loads lazily: on the first call it asks LoadSource, which returns null here unless
/// overridden, caches the source's agao result or null, and marks itself loaded, so a null source
/// is not retried. HasTransparency needs a stencil whose iex is true. RegisterName hands the name
/// to the owner's adox and reports whether an owner was set.
/// </summary>
abstract class ImageBase2 : dcs {
	private string name;
	private int width;
	private int height;
	private WebAlvetor.IG.Objects.ColorSpaceType colorSpace;
	private nt stencil;
	private dif decodeParams;
	private bool loaded;
	private bhf[] cachedLayers;
	private cbq owner;

	internal ImageBase2()
	: base() {
		SetColorSpace(WebAlvetor.IG.Objects.ColorSpaceType.DeviceRGB);
	}

	public string GetName() {
		return name;
	}

	protected void SetName(string value) {
		name = value;
	}

	public int GetWidth() {
		return width;
	}

	protected void SetWidth(int value) {
		width = value;
	}

	public int GetHeight() {
		return height;
	}

	protected void SetHeight(int value) {
		height = value;
	}

	public virtual WebAlvetor.IG.Objects.ColorSpaceType GetColorSpace() {
		return colorSpace;
	}

	protected virtual void SetColorSpace(WebAlvetor.IG.Objects.ColorSpaceType value) {
		colorSpace = value;
	}

	public virtual bhf[] GetLayers() {
		if (!IsLoaded()) {
			cid source = LoadSource();
			SetCachedLayers(source != null ? source.agao() : null);
			SetLoaded(true);
		}
		return GetCachedLayers();
	}

	public virtual nt GetStencil() {
		return stencil;
	}

	protected virtual void SetStencil(nt value) {
		stencil = value;
	}

	internal virtual bool HasTransparency() {
		nt current = GetStencil();
		return current != null && current.iex;
	}

	public dif GetDecodeParams() {
		return decodeParams;
	}

	protected void SetDecodeParams(dif value) {
		decodeParams = value;
	}

	public bool RegisterName(string value) {
		if (GetOwner() != null) {
			GetOwner().adox(value);
		}
		return GetOwner() != null;
	}

	internal virtual cid LoadSource() {
		return null;
	}

	protected bool IsLoaded() {
		return loaded;
	}

	protected void SetLoaded(bool value) {
		loaded = value;
	}

	protected bhf[] GetCachedLayers() {
		return cachedLayers;
	}

	protected void SetCachedLayers(bhf[] value) {
		cachedLayers = value;
	}

	internal cbq GetOwner() {
		return owner;
	}

	internal void SetOwner(cbq value) {
		owner = value;
	}
}
