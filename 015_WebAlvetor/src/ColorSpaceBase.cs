/*
 * Base for colour-space descriptions: it keeps name, bit depth, component count, kind, profile and
 * rendering intent behind protected setters. It loads decode values lazily from an image that
 * derived classes supply through GetImage.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal abstract class ColorSpaceBase : IFileAccessPolicy
{
	private string name;
	private int bitsPerComponent;
	private int componentCount;
	private ColorSpaceKind colorSpace;
	private MetadataInfo profile;
	private AffineMatrix renderingIntent;
	private bool loaded;
	private ChildItem[] decodeValues;
	private Context logger;
	/// <summary>
	/// SetColorSpace is virtual, so a derived override runs here, before the derived constructor
	/// body.
	/// </summary>
	internal ColorSpaceBase()
	{
		SetColorSpace( ColorSpaceKind.DeviceRGB );
	}
	public string GetName()
	{
		return name;
	}
	protected void SetName( string a )
	{
		name = a;
	}
	public int GetBitsPerComponent()
	{
		return bitsPerComponent;
	}
	protected void SetBitsPerComponent( int a )
	{
		bitsPerComponent = a;
	}
	public int GetComponentCount()
	{
		return componentCount;
	}
	protected void SetComponentCount( int a )
	{
		componentCount = a;
	}
	public virtual ColorSpaceKind GetColorSpace()
	{
		return colorSpace;
	}
	protected virtual void SetColorSpace( ColorSpaceKind a )
	{
		colorSpace = a;
	}
	/// <summary>
	/// Runs once. The loaded flag is set even when GetImage yields null, so a null result is stored
	/// and returned on later calls without asking again. In this class GetImage returns null, so
	/// the result stays null unless a subclass overrides it.
	/// </summary>
	public virtual ChildItem[] LoadDecodeValues()
	{
		if (!IsLoaded())
		{
			RasterImage a = GetImage();
			SetDecodeValues( a != null ? a.GetDecodeItems() : null );
			SetLoaded( true );
		}
		return GetDecodeValues();
	}
	public virtual MetadataInfo GetProfile()
	{
		return profile;
	}
	protected virtual void SetProfile( MetadataInfo a )
	{
		profile = a;
	}
	internal virtual bool HasEmbeddedProfile()
	{
		MetadataInfo a = GetProfile();
		return a != null && a.IsEmbedded;
	}
	public AffineMatrix GetRenderingIntent()
	{
		return renderingIntent;
	}
	protected void SetRenderingIntent( AffineMatrix a )
	{
		renderingIntent = a;
	}
	/// <summary>
	/// Logs the argument when a logger is set and returns true only then, so with no logger every
	/// request is refused.
	/// </summary>
	public bool IsAllowed( string a )
	{
		if (GetLogger() != null)
		{
			GetLogger().Log(a);
		}
		return GetLogger() != null;
	}
	internal virtual RasterImage GetImage()
	{
		return null;
	}
	protected bool IsLoaded()
	{
		return loaded;
	}
	protected void SetLoaded( bool a )
	{
		loaded = a;
	}
	protected ChildItem[] GetDecodeValues()
	{
		return decodeValues;
	}
	protected void SetDecodeValues( ChildItem[] a )
	{
		decodeValues = a;
	}
	internal Context GetLogger()
	{
		return logger;
	}
	internal void SetLogger( Context a )
	{
		logger = a;
	}
}
