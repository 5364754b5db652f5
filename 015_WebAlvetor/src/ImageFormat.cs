using System;using System.Collections.Generic;using System.ComponentModel;using System.Diagnostics;using System.Runtime.InteropServices;namespace WebAlvetor.ImageGlue8{public class ImageFormat{
#region Static Formats
public static readonly ImageFormat Bmp;public static readonly ImageFormat Emf;public static readonly ImageFormat Exif;public static readonly ImageFormat Gif;
public static readonly ImageFormat Icon;public static readonly ImageFormat Jpeg;public static readonly ImageFormat MemoryBmp;public static readonly ImageFormat Png;
public static readonly ImageFormat Tiff;public static readonly ImageFormat Wmf;private static readonly Guid _namespace;public static readonly ImageFormat Pdf;
public static readonly ImageFormat Xps;public static readonly ImageFormat Ps;public static readonly ImageFormat Eps;public static readonly ImageFormat Docx;
public static readonly ImageFormat Html;public static readonly ImageFormat Swf;public static readonly ImageFormat Jp2;public static readonly ImageFormat Psd;
public static readonly ImageFormat WebP;public static readonly ImageFormat Heif;public static readonly ImageFormat JpegXR;public static readonly ImageFormat Svg;
public static readonly ImageFormat Text;static Dictionary<string,ImageFormat> _extensionToFormat;static Dictionary<string,ImageFormat> _mediaTypeToFormat;static Dictionary<Guid,string[]> _formatToExtensions;
static Dictionary<Guid,string[]> _formatToMediaTypes;
#endregion
#region Constructors
ImageFormat(){}
public ImageFormat(Guid guid){Guid=guid;}
#endregion
#region Properties
public Guid Guid{get;private set;}internal string Name{get;private set;}internal bool CanSave{get;private set;}internal bool CanRender{get;private set;}internal bool CanImport{get;private set;}internal string[] Extensions{get;private set;}
internal string[] MediaTypes{get;private set;}
#endregion
#region Structures
#endregion
#region Initialization
static ImageFormat()
{
Bmp=Create(System.Drawing.Imaging.ImageFormat.Bmp.Guid,new string[]{StringTable.adwg(1990209296),StringTable.adwg(1990421750)},
new string[]{StringTable.adwg(1990421752),StringTable.adwg(1990419208)},false,false
,true);Emf=Create(System.Drawing.Imaging.ImageFormat.Emf.Guid,new string[]{StringTable.adwg(1990209307)},
new string[]{StringTable.adwg(1990419234),StringTable.adwg(1990419250)},false,false
,true);Exif=Create(System.Drawing.Imaging.ImageFormat.Exif.Guid,new string[]{StringTable.adwg(1990209348)},
new string[]{StringTable.adwg(1990289025)},true,false
,true);Gif=Create(System.Drawing.Imaging.ImageFormat.Gif.Guid,new string[]{StringTable.adwg(1990209326)},new string[]{StringTable.adwg(1990424870)}
,false,false,true);Icon=Create(System.Drawing.Imaging.ImageFormat.Icon.Guid,new string[]{StringTable.adwg(1990209329)},
new string[]{StringTable.adwg(1990419281),StringTable.adwg(1990419308)},false,false
,true);Jpeg=Create(System.Drawing.Imaging.ImageFormat.Jpeg.Guid,new string[]{StringTable.adwg(1990209348),StringTable.adwg(1990209408),StringTable.adwg(1990419331),StringTable.adwg(1990209404),StringTable.adwg(1990419350),StringTable.adwg(1990419353)},
new string[]{StringTable.adwg(1990289025),StringTable.adwg(1990419372)},false,false
,true);MemoryBmp=Create(System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid,new string[]{StringTable.adwg(1990209296),StringTable.adwg(1990421750)},
new string[]{StringTable.adwg(1990421752),StringTable.adwg(1990419208)},true,false
,true);Png=Create(System.Drawing.Imaging.ImageFormat.Png.Guid,new string[]{StringTable.adwg(1990209359)},new string[]{StringTable.adwg(1990289009)}
,false,false,true);
Tiff=Create(System.Drawing.Imaging.ImageFormat.Tiff.Guid,new string[]{StringTable.adwg(1990209362),StringTable.adwg(1990209428)},
new string[]{StringTable.adwg(1990289042),StringTable.adwg(1990419390)},false,false
,true);Wmf=Create(System.Drawing.Imaging.ImageFormat.Wmf.Guid,new string[]{StringTable.adwg(1990209381),StringTable.adwg(1990419402)},
new string[]{StringTable.adwg(1990419421)},true,false
,true);
#region Out Of GDI
// _namespace goes into every name-based Create below, so it must be assigned before them.
_namespace=new Guid(StringTable.adwg(1990419437));Pdf=Create(StringTable.adwg(1990298607),new string[]{StringTable.adwg(1990498608),StringTable.adwg(1990424459)},new string[]{StringTable.adwg(1990332380)},false
,true,false);Xps=Create(StringTable.adwg(1990642460),new string[]{StringTable.adwg(1990498749),StringTable.adwg(1990498752)},new string[]{StringTable.adwg(1990418960),StringTable.adwg(1990418991)},false
,true,false);Ps=Create(StringTable.adwg(1990499046),new string[]{StringTable.adwg(1990499018)},new string[]{StringTable.adwg(1990424833)},false
,true,false);Eps=Create(StringTable.adwg(1990433356),new string[]{StringTable.adwg(1990433782),StringTable.adwg(1990419028),StringTable.adwg(1990419032)},new string[]{StringTable.adwg(1990419052),StringTable.adwg(1990419066),StringTable.adwg(1990425083),StringTable.adwg(1990419090)},false
,false,true);Docx=Create(StringTable.adwg(1990642470),new string[]{StringTable.adwg(1990338409),StringTable.adwg(1990338429)},new string[]{StringTable.adwg(1990419116)},true
,true,false);Html=Create(StringTable.adwg(1990515918),new string[]{StringTable.adwg(1990498988),StringTable.adwg(1990640200)},new string[]{StringTable.adwg(1990199557)},true
,true,false);Swf=Create(StringTable.adwg(1990499036),new string[]{StringTable.adwg(1990499015)},new string[]{StringTable.adwg(1990419186)},false
,true,false);Jp2=Create(StringTable.adwg(1990424278),new string[]{StringTable.adwg(1990433296),StringTable.adwg(1990431252)},new string[]{StringTable.adwg(1990424246),StringTable.adwg(1990424280)},false
,false,true);Psd=Create(StringTable.adwg(1990433442),new string[]{StringTable.adwg(1990433785),StringTable.adwg(1990424477)},new string[]{StringTable.adwg(1990418714)},false
,false,true);WebP=Create(StringTable.adwg(1990418746),new string[]{StringTable.adwg(1990433292)},new string[]{StringTable.adwg(1990418765)},false
,false,true);Heif=Create(StringTable.adwg(1990418782),new string[]{StringTable.adwg(1990418785),StringTable.adwg(1990418805)},new string[]{StringTable.adwg(1990418809)},false
,false,true);JpegXR=Create(StringTable.adwg(1990418826),new string[]{StringTable.adwg(1990289006),StringTable.adwg(1990418847),StringTable.adwg(1990418850)},new string[]{StringTable.adwg(1990418869)},false
,false,true);Svg=Create(StringTable.adwg(1990286392),new string[]{StringTable.adwg(1990498726),StringTable.adwg(1990498729)},new string[]{StringTable.adwg(1990418885)},false
,false,true);Text=Create(StringTable.adwg(1990513447),new string[]{StringTable.adwg(1990648510)},new string[]{StringTable.adwg(1990418897)},false
,false,true);
#endregion
// The lookup tables are created only after every format field above is assigned. Register needs
// them to exist, and BaseFormats must hold no null entry.
_extensionToFormat=new Dictionary<string,ImageFormat>();_mediaTypeToFormat=new Dictionary<string,ImageFormat>();
_formatToExtensions=new Dictionary<Guid,string[]>();_formatToMediaTypes=new Dictionary<Guid,string[]>();
// Add built-in formats
foreach(ImageFormat fmt in BaseFormats())Register(fmt);
}
#endregion
#region Methods
internal static ImageFormat Create(string name,string[] extensions,string[] mediaTypes,bool outputOnly,bool canSave,bool canRender)
{
return Create(MiscUtil.CreateNameBasedGuid(_namespace,name),name,extensions,mediaTypes,outputOnly,canSave,canRender);
}
internal static ImageFormat Create(Guid guid,string[] extensions,string[] mediaTypes,bool outputOnly,bool canSave,bool canRender)
{
// The name is the first extension without its first character, upper-cased: an extension ".xyz"
// gives "XYZ". extensions must hold at least one entry of length one or more, or the indexing or
// Substring throws.
return Create(guid,extensions[0].Substring(1).ToUpperInvariant(),extensions,mediaTypes,outputOnly,canSave,canRender);
}
internal static ImageFormat Create(Guid guid,string name,string[] extensions,string[] mediaTypes,bool outputOnly,bool canSave,bool canRender)
{
// CanImport is the inverse of outputOnly. The flags run outputOnly, canSave, canRender, so Exif,
// MemoryBmp, Wmf, Docx and Html are the only formats that cannot be imported.
return new ImageFormat(guid){Guid=guid,Name=name,CanSave=canSave,
CanRender=canRender,CanImport=!outputOnly,Extensions=extensions,MediaTypes=mediaTypes};
}
internal static ImageFormat[]BaseFormats()
{
return new ImageFormat[]{MemoryBmp,Bmp,Emf,Exif,Gif,Icon,
Jpeg,Png,Tiff,Wmf,Pdf,Xps,Ps,Eps,Docx,Html,Swf,Jp2,Psd,WebP,
Heif,JpegXR,Svg,Text};
}
/// <summary>
/// Return all known extensions for this format
/// </summary>
public static string[]ToExensions(ImageFormat format)
{
// Lookup is by Guid alone. An ImageFormat made with the public constructor and a registered Guid
// gets that format's extensions. An unknown Guid returns null, and a null format throws.
string[]exts=null;_formatToExtensions.TryGetValue(format.Guid,out exts);return exts;
}
/// <summary>
/// Return all known media types for this format
/// </summary>
public static string[]ToMediaTypes(ImageFormat format)
{
string[]mediaType=null;_formatToMediaTypes.TryGetValue(format.Guid,out mediaType);return mediaType;
}
/// <summary>
/// Return the most common file extension for this format
/// </summary>
public static string ToExension(ImageFormat format)
{
// Returns null both when the format is unknown and when its list is empty.
string[]exts=ToExensions(format);if(exts==null||exts.Length==0)return null;
return exts[0];}
/// <summary>
/// Return the most common media (mime) type for this format
/// </summary>
public static string ToMediaType(ImageFormat format)
{
string[]mediaType=ToMediaTypes(format);if(mediaType==null||mediaType.Length==0)return null;
return mediaType[0];
}
/// <summary>
/// Find the ImageFormat associated with the specified filename extension, such as jpg,
/// jpeg, jpe
/// </summary>
public static ImageFormat FromExtension(string extension)
{
// Only the argument is lower-cased; stored keys are kept as registered. A key registered with
// upper-case letters therefore cannot be found. A null argument throws NullReferenceException.
ImageFormat format=null;_extensionToFormat.TryGetValue(extension.ToLowerInvariant(),out format);return format;
}
/// <summary>
/// Find the ImageFormat associated with the specified media type, such
/// as image/jpeg
/// </summary>
public static ImageFormat FromMediaType(string mediaType)
{
ImageFormat format=null;_mediaTypeToFormat.TryGetValue(mediaType.ToLowerInvariant(),out format);return format;
}
static ImageFormat FromHeader(byte[]data)
{
// Null data, or data of four bytes or fewer, returns null without probing. The checks run in this
// order and the first match wins, so reordering them can change the result for data that more than
// one check accepts.
if(data!=null&&data.Length>4){
if(Diagnostics2.kzu(data))return ImageFormat.Pdf;if(Diagnostics2.kzv(data))return ImageFormat.Eps;
if(Diagnostics2.laa(data))return ImageFormat.Jpeg;if(Diagnostics2.lae(data))return ImageFormat.Psd;if(Diagnostics2.lai(data))return ImageFormat.Tiff;
if(Diagnostics2.laf(data))return ImageFormat.Png;
}
return null;}
#region Internal Methods
internal static void Register(ImageFormat format)
{
if(format.Extensions!=null){
// Indexer assignment lets a later format take over a key another format already holds, so the
// BaseFormats order decides lookups. MemoryBmp uses the same extension and media type entries as
// Bmp, so FromExtension and FromMediaType return Bmp for those keys. Jpeg shares its first
// extension and first media type with Exif, so those keys return Jpeg.
foreach(string ext in format.Extensions)_extensionToFormat[ext]=format;
_formatToExtensions[format.Guid]=format.Extensions;
}
if(format.MediaTypes!=null){
foreach(string mt in format.MediaTypes)_mediaTypeToFormat[mt]=format;
_formatToMediaTypes[format.Guid]=format.MediaTypes;
}
}
#endregion
#endregion
}
public class ImageInfo{
#region Internals
[DebuggerBrowsable(DebuggerBrowsableState.Never)]internal Image _img;[DebuggerBrowsable(DebuggerBrowsableState.Never)]internal Bitmap bitmap;[DebuggerBrowsable(DebuggerBrowsableState.Never)]internal Image.FrameState _frame;[DebuggerBrowsable(DebuggerBrowsableState.Never)]internal GraphicsPath _clip;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private bool? _isRaster;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private bool? _isRasterRotated;
#endregion
#region Constructors
ImageInfo(){}
public ImageInfo(Image image){if(image==null)throw new NullReferenceException(StringTable.adwg(1990511687));
// _frame is null for any Image that is not a Bitmap, and then ClippingPath returns null.
_img=image;bitmap=image as Bitmap;_frame=bitmap!=null?bitmap.GetFrame():null;_clip=null;_isRaster=null;_isRasterRotated=null;}
#endregion
#region Properties
/// <summary>
/// Get the page clipping path if there is one, null otherwise
/// </summary>
public GraphicsPath ClippingPath{get{if(_frame!=null&&_frame.alnz!=null){
string path=_frame.alnz;if(!string.IsNullOrWhiteSpace(path)){
// Taking the six values in the m11, m12, m21, m22, dx, dy order used by Matrix, this scales by the
// frame size and flips y. With w=200 and h=100, the point (0,0) maps to (0,100) and (1,1) maps to
// (200,0).
int w=_frame.alnv.Width,h=_frame.alnv.Height;var matrix=new AffineMatrix2(w,0,0,-h,0,h);
// Every read with a non-blank path parses it again and assigns a new GraphicsPath to _clip. A
// blank path leaves _clip as it was.
_clip=new GraphicsPath();var tokens=AtomList.jyb(path);int state=0;Canvas3.abhh<int,ClipWriter>(ref state,ref _clip._path,matrix,tokens);
}
}
return _clip;}}
public bool IsRaster{get{if(!_isRaster.HasValue){
// Computed once and cached. It is false when there is no Bitmap, no current page, or no snapshot.
var page=bitmap!=null?bitmap.GetCurrentPage():null;_isRaster=page?.CreateSnapshot(false)!=null;}
return _isRaster.Value;}}
public bool IsRasterRotated{get{if(!_isRasterRotated.HasValue){
// This reads IsRaster first, so it is true only for a page that gives no plain snapshot but does
// give a rotated one. IsRaster and IsRasterRotated are never both true.
var page=bitmap!=null?bitmap.GetCurrentPage():null;_isRasterRotated=page!=null?!IsRaster&&page.CreateSnapshot(true)!=null:false;}
return _isRasterRotated.Value;}}
public int RasterImageCount{get;internal set;}
public int VectorImageCount{get;internal set;}
public int PathPaintCount{get;internal set;}
public int PathClipCount{get;internal set;}
public int TextObjectCount{get;internal set;}
public bool HasVectorAlpha{get;internal set;}
public bool HasRasterAlpha{get;internal set;}
public bool HasRasterMatte{get;internal set;}
public int TilingPatternCount{get;internal set;}
public int ShadingPatternCount{get;internal set;}
public List<ColorProfile>ColorProfiles{get;internal set;}
#endregion
#region Methods
/// <summary>
/// Scan the primitives of the image to compute analysis information
/// </summary>
public void Analyse(Func<bool>cancel)
{VectorImageCount=0;PathPaintCount=0;PathClipCount=0;TextObjectCount=0;HasVectorAlpha=false;
HasRasterAlpha=false;HasRasterMatte=false;TilingPatternCount=0;ShadingPatternCount=0;RasterImageCount=0;
// All counters are zeroed first, so repeated calls do not add up; ColorProfiles is not reset.
// Without a Bitmap page nothing is scanned and the counters stay at zero.
ImageContentScanner process=new ImageContentScanner(this,cancel);var page=bitmap!=null?bitmap.GetCurrentPage():null;if(page!=null)process.ScanPage(page);}
#endregion
}
public class InstalledFontCollection:FontCollection{public InstalledFontCollection(){List<FontFamily>families=new List<FontFamily>();
HashSet<string>seen=new HashSet<string>();
// The name goes into seen before the FontFamily is built, so a name that fails is tried only once.
// The set compares names case-sensitively, and families keep their first-seen order.
foreach(FontHandle font in FontHandle.nbb()){if(!seen.Contains(font.amrx)){seen.Add(font.amrx);
try{FontFamily family=new FontFamily(font.amrx);families.Add(family);}
catch{// some fonts have unrecognized family names
// just ignore family
}
}
}
Families=families.ToArray();
}
}
/// <summary>
/// The Matrix type represents a simple transform that may consist of translation,
/// rotation, scale, shear or any of these combined. A matrix
/// consists of 6 numbers [m11, m12, m21, m22, dx, dy].
/// </summary>
public sealed class Matrix:IDisposable{
#region Internals
[DebuggerBrowsable(DebuggerBrowsableState.Never)]internal AffineMatrix2 Transform;
#endregion
#region Constructors
/// <summary>
/// The rectangle constructors run this first, then overwrite Transform through InitMatrix.
/// </summary>
public Matrix(){Transform.aitl();}
internal Matrix([In]ref AffineMatrix2 m){Transform=m;}
public Matrix(double m11,double m12,double m21,double m22,double dx,double dy){Transform.aite=m11;
Transform.aitf=m12;Transform.aitg=m21;Transform.aith=m22;Transform.aiti=dx;Transform.aitj=dy;}
/// <summary>
/// Initializes a matrix and transforms the quad region into the given parameterlogram
/// defined by the array of 3 points.
/// </summary>
/// <param name="rect">The quad region.</param>
/// <param name="pts">An array of 3 points that are the vertices of the first 3 corners of
/// a parameter.</param>
public Matrix(Rectangle rect,Point[]pts):this(){Exception exception=InitMatrix(rect.ToRectVInt(),pts,StringTable.adwg(1990421884),ref Transform);if(exception!=null)throw exception;}
/// <summary>
/// Initializes a matrix and transforms the quad region into the given parameterlogram
/// defined by the array of 3 points.
/// </summary>
/// <param name="rect">The quad region.</param>
/// <param name="pts">An array of 3 points that are the vertices of the first 3 corners of
/// a parameter.</param>
public Matrix(RectangleF rect,PointF[]pts):this(){Exception exception=Matrix.InitMatrix(rect.ToRectV(),pts,StringTable.adwg(1990421884),
ref Transform);if(exception!=null)throw exception;}
/// <summary>
/// Fewer than three points is rejected, and points after the third are ignored. The exception is
/// returned rather than thrown, and the constructors throw it.
/// </summary>
internal static Exception InitMatrix(Item rect,Point[]pts,string paramName,ref AffineMatrix2 matrix)
{if(pts==null)return new ArgumentNullException(paramName);
if(pts.Length<3)return new ArgumentException(StringTable.adwg(1990418914));
matrix.aitl(rect,pts[0].ToPointVInt(),pts[1].ToPointVInt(),pts[2].ToPointVInt());
return null;}
internal static Exception InitMatrix(BoundingRect rect,PointF[]pts,string paramName,ref AffineMatrix2 matrix)
{if(pts==null)return new ArgumentNullException(paramName);
if(pts.Length<3)return new ArgumentException(StringTable.adwg(1990418914));
matrix.aitl(rect,pts[0].ToPointV(),pts[1].ToPointV(),pts[2].ToPointV());
return null;}
/// <summary>
/// Dispose does nothing, so calling it or leaving it out has no effect.
/// </summary>
public void Dispose(){}
#endregion
#region Properties
public double OffsetX{get{return Transform.aiti;}}
public double OffsetY{get{return Transform.aitj;}}
/// <summary>
/// Get the matrix elements.
/// </summary>
public double[]Elements{get{return new double[]{Transform.aite,Transform.aitf,Transform.aitg,Transform.aith,Transform.aiti,Transform.aitj};}}
/// <summary>
/// Determines if the matrix is an ID matrix.
/// </summary>
public bool IsIdentity{get{return Transform.IsIdentity;}}
/// <summary>
/// Determines if the matrix is invertible.
/// </summary>
public bool IsInvertible{get{return Transform.IsInvertible;}}
#endregion
#region Methods
public Matrix Clone(){return new Matrix(ref Transform);}
/// <summary>
/// Every element, including the last, is followed by the same separator.
/// </summary>
public override string ToString()
{return MatrixFormatter.eeh(Transform.aite)+StringTable.adwg(1990514570)+MatrixFormatter.eeh(Transform.aitf)+StringTable.adwg(1990514570)+MatrixFormatter.eeh(Transform.aitg)+StringTable.adwg(1990514570)+
MatrixFormatter.eeh(Transform.aith)+StringTable.adwg(1990514570)+MatrixFormatter.eeh(Transform.aiti)+StringTable.adwg(1990514570)+MatrixFormatter.eeh(Transform.aitj)+StringTable.adwg(1990514570);}
public override bool Equals(object obj){var p=obj as Matrix;if(p==null)return false;
return Transform.aitp(ref p.Transform);
}
/// <summary>
/// Seed 713 and factor 23 fold the six elements in Elements order, so swapping two elements changes
/// the hash.
/// </summary>
public override int GetHashCode()
{return (((((713+Transform.aite.GetHashCode())*23+Transform.aitf.GetHashCode())*23+Transform.aitg.GetHashCode())*23+Transform.aith.GetHashCode())*23+Transform.aiti.GetHashCode())*23+Transform.aitj.GetHashCode();
}
/// <summary>
/// Applies the matrix to the array of points given.
/// </summary>
/// <param name="pts"></param>
public void TransformPoints(Point[]pts)
{if(pts==null)throw new ArgumentNullException(StringTable.adwg(1990418936));
for(int i=0;i<pts.Length;i++){double x,y;Transform.aitr(pts[i].X,pts[i].Y,out x,out y);
// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4. The caller's array is
// overwritten in place, and an empty array is left as it is.
pts[i].X=(int)Math.Round(x);pts[i].Y=(int)Math.Round(y);}
}
/// <summary>
/// Applies the matrix to the array of points given.
/// </summary>
/// <param name="pts"></param>
public void TransformPoints(PointF[]pts)
{if(pts==null)throw new ArgumentNullException(StringTable.adwg(1990418435));
for(int i=0;i<pts.Length;i++){double x,y;Transform.aitr(pts[i].X,pts[i].Y,out x,out y);
// The caller's array is overwritten in place.
pts[i].X=x;pts[i].Y=y;}
}
/// <summary>
/// Applies the matrix to the vectors given.
/// </summary>
/// <param name="pts"></param>
public void TransformVectors(Point[]pts)
{if(pts==null)throw new ArgumentNullException(StringTable.adwg(1990418454));
for(int i=0;i<pts.Length;i++){double x,y;Transform.aits(pts[i].X,pts[i].Y,out x,out y);
pts[i].X=(int)Math.Round(x);pts[i].Y=(int)Math.Round(y);}
}
/// <summary>
/// Applies the matrix to the vectors given.
/// </summary>
/// <param name="pts"></param>
public void TransformVectors(PointF[]pts)
{if(pts==null)throw new ArgumentNullException(StringTable.adwg(1990418457));
for(int i=0;i<pts.Length;i++){double x,y;Transform.aits(pts[i].X,pts[i].Y,out x,out y);
pts[i].X=x;pts[i].Y=y;}
}
public void VectorTransformPoints(Point[]pts){TransformVectors(pts);}
public void Reset(){Transform.aitt();}
public void Invert(){if(!Transform.aitu())throw new InvalidOperationException(StringTable.adwg(1990418476));}
/// <summary>
/// The one-order overloads of Multiply, Translate, Scale, Shear, Rotate and RotateAt make the same
/// call as their Prepend case.
/// </summary>
public void Multiply(Matrix matrix){Transform.aiuh(ref matrix.Transform);}
public void Multiply(Matrix matrix,MatrixOrder order)
{switch(order){case MatrixOrder.Prepend:Transform.aiuh(ref matrix.Transform);break;
// Any order other than Prepend or Append throws before the transform is touched, so the matrix is
// unchanged.
case MatrixOrder.Append:Transform.aiui(ref matrix.Transform);break;default:throw new InvalidEnumArgumentException();}
}
/// <summary>
/// Using the matrix transform passed in, apply translation transform on the
/// given order ot information that's already in the matrix.
/// </summary>
/// <param name="offsetX"></param>
/// <param name="offsetY"></param>
public void Translate(double offsetX,double offsetY){Transform.aitv(offsetX,offsetY);}
public void Translate(double offsetX,double offsetY,MatrixOrder order)
{switch(order){case MatrixOrder.Prepend:Transform.aitv(offsetX,offsetY);break;case MatrixOrder.Append:
Transform.aitw(offsetX,offsetY);break;default:throw new InvalidEnumArgumentException();}
}
/// <summary>
/// Using the matrix transform passed in, apply scale transform on the given order
/// ot information that's already in the matrix.
/// </summary>
/// <param name="scaleX"></param>
/// <param name="scaleY"></param>
public void Scale(double scaleX,double scaleY){Transform.aitx(scaleX,scaleY);}
public void Scale(double scaleX,double scaleY,MatrixOrder order)
{switch(order){case MatrixOrder.Prepend:Transform.aitx(scaleX,scaleY);break;case MatrixOrder.Append:
Transform.aity(scaleX,scaleY);break;default:throw new InvalidEnumArgumentException();}
}
public void Shear(double shearX,double shearY){Transform.aiub(shearX,shearY);}
public void Shear(double shearX,double shearY,MatrixOrder order)
{switch(order){case MatrixOrder.Prepend:Transform.aiub(shearX,shearY);break;
case MatrixOrder.Append:Transform.aiuc(shearX,shearY);break;default:throw new InvalidEnumArgumentException();
}
}
public void Rotate(double angle){Transform.aiud(AngleConverter.xsc(angle));}
public void Rotate(double angle,MatrixOrder order)
{switch(order){case MatrixOrder.Prepend:Transform.aiud(AngleConverter.xsc(angle));break;
case MatrixOrder.Append:Transform.aiue(AngleConverter.xsc(angle));break;default:throw new InvalidEnumArgumentException();
}
}
public void RotateAt(double angle,PointF pt){Transform.aiuf(AngleConverter.xsc(angle),pt.X,pt.Y);
}
public void RotateAt(double angle,PointF pt,MatrixOrder order)
{switch(order){case MatrixOrder.Prepend:Transform.aiuf(AngleConverter.xsc(angle),pt.X,pt.Y);break;
case MatrixOrder.Append:Transform.aiug(AngleConverter.xsc(angle),pt.X,pt.Y);break;default:throw new InvalidEnumArgumentException();
}
}
#endregion
}
}
