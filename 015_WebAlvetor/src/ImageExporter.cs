/*
 * Collects export settings for a Canvas and copies them onto the canvas document's output settings
 * before rendering to a file or to a byte array. Settings arrive through the individual setters or
 * through ApplyOptions, which parses a key/value option string and sends each recognised key to
 * its setter. SaveToFile and GetBytes branch the same way. A document-format target is produced by
 * copying the canvas page into a fresh Document3. Any other target first goes through
 * PrepareOutput, which writes the stored settings onto Doc.Output, and then Doc.Output renders it.
 * Profile, overlay and LUT paths are checked by ResolvePath when they are set, so a bad path
 * throws at configuration time rather than during export.
 */
using System;
using WebAlvetor.ImageGlue6;
using std = System;
using r = System.Text.RegularExpressions;
using igl = WebAlvetor.ImageGlue6;
/// <summary>
/// All five path fields start from the same string-table entry, which ResolvePath also accepts, so
/// a getter's default value can be passed back into its setter without throwing. Bit depth and
/// dither are copied from the canvas once, here; later changes on the canvas are not picked up.
/// Quality starts at 50 and both DPI values start at 72.
/// </summary>
internal sealed class ImageExporter{string iccProfilePath;string overlayPath;string lutPath;string cmykProfilePath;string rgbProfilePath;string codec;double quality=50.0;int bitDepth=32;string mode=string.Empty;double horizontalDpi=72.0;double verticalDpi=72.0;ColorSpace2 colorSpace=ColorSpace2.DeviceRGB;string annotation=string.Empty;string author=string.Empty;string comment=string.Empty;int frameIndex;bool flattened;bool antialias;bool dither;string colorText;bool interlaced;string outputExtension;Canvas canvas;internal ImageExporter(Canvas canvas){iccProfilePath=StringTable.Get(1990448998);overlayPath=StringTable.Get(1990448998);lutPath=StringTable.Get(1990448998);cmykProfilePath=StringTable.Get(1990448998);rgbProfilePath=StringTable.Get(1990448998);codec=StringTable.Get(1990427116);this.canvas=canvas;this.SetBitDepth(this.canvas.BitDepth);this.SetDither(this.canvas.Dither);}
public Canvas GetCanvas(){return this.canvas;}
public double GetQuality(){return this.quality;}
/// <summary>
/// Clamps the value to the range 0 to 100; for example 120 becomes 100 and -5 becomes 0.
/// PrepareOutput later rounds it by adding 0.5 and truncating, so 72.5 is sent as 73.
/// </summary>
public void SetQuality(double value){if(value<0.0){this.quality=0.0;}else if(value>100.0){this.quality=100.0;}else{this.quality=value;}}
public int GetBitDepth(){return this.bitDepth;}
public void SetBitDepth(int value){this.bitDepth=value;}
public string GetMode(){return this.mode;}
public void SetMode(string value){this.mode=value;}
public bool GetDither(){return this.dither;}
public void SetDither(bool value){this.dither=value;}
public string GetColorText(){return this.colorText;}
public void SetColorText(string value){this.colorText=value;}
public bool GetInterlaced(){return this.interlaced;}
public void SetInterlaced(bool value){this.interlaced=value;}
public bool GetAntialias(){return this.antialias;}
public void SetAntialias(bool value){this.antialias=value;}
public double GetHorizontalDpi(){return this.horizontalDpi;}
public void SetHorizontalDpi(double value){this.horizontalDpi=value;}
public double GetVerticalDpi(){return this.verticalDpi;}
public void SetVerticalDpi(double value){this.verticalDpi=value;}
public ColorSpace2 GetColorSpace(){return this.colorSpace;}
public void SetColorSpace(ColorSpace2 value){this.colorSpace=value;}
public string GetIccProfilePath(){return this.iccProfilePath;}
/// <summary>
/// ResolvePath may rewrite the value to an absolute or base-directory path through the ref
/// parameter, and the field stores that rewritten form. On failure the exception message carries
/// the value as passed in. The overlay, LUT, CMYK and RGB setters below follow the same pattern.
/// </summary>
public void SetIccProfilePath(string value){if(this.ResolvePath(ref value)==true){this.iccProfilePath=value;return;}throw igl::IGException.Create(string.Format(StringTable.Get(1990427123),value));}
internal string GetOverlayPath(){return this.overlayPath;}
internal void SetOverlayPath(string value){if(this.ResolvePath(ref value)==true){this.overlayPath=value;return;}throw igl::IGException.Create(string.Format(StringTable.Get(1990427123),value));}
public string GetLutPath(){return this.lutPath;}
public void SetLutPath(string value){if(this.ResolvePath(ref value)==true){this.lutPath=value;return;}throw igl::IGException.Create(string.Format(StringTable.Get(1990427123),value));}
public string GetCmykProfilePath(){return this.cmykProfilePath;}
public void SetCmykProfilePath(string value){if(this.ResolvePath(ref value)==true){this.cmykProfilePath=value;return;}throw igl::IGException.Create(string.Format(StringTable.Get(1990427123),value));}
public string GetRgbProfilePath(){return this.rgbProfilePath;}
public void SetRgbProfilePath(string value){if(this.ResolvePath(ref value)==true){this.rgbProfilePath=value;return;}throw igl::IGException.Create(string.Format(StringTable.Get(1990427123),value));}
public string GetCodec(){return this.codec;}
public void SetCodec(string value){this.codec=value;}
public int GetFrameIndex(){return this.frameIndex;}
public void SetFrameIndex(int value){this.frameIndex=value;}
public string GetAnnotation(){return this.annotation;}
public void SetAnnotation(string value){this.annotation=value;}
public string GetAuthor(){return this.author;}
public void SetAuthor(string value){this.author=value;}
public string GetComment(){return this.comment;}
public void SetComment(string value){this.comment=value;}
public bool GetFlattened(){return this.flattened;}
public void SetFlattened(bool value){this.flattened=value;}
public string GetOutputExtension(){return this.outputExtension;}
public void SetOutputExtension(string value){this.outputExtension=value;}
/// <summary>
/// The path is made absolute first. When an output extension is set, rendering goes to a temporary
/// file carrying that extension. After a successful save, the file at path is deleted and the
/// temporary file is moved onto it, so the result keeps the requested name while its format follows
/// the output extension. The document-format test runs on target, so the output extension, not the
/// requested name, picks the branch. A zero width or height is replaced by 256 before rendering.
/// </summary>
internal void SaveToFile(string path){try{path=std::IO.Path.GetFullPath(path);string target=std::String.IsNullOrEmpty(this.GetOutputExtension())?path:std::IO.Path.ChangeExtension(new TempFile().GetPath(),this.GetOutputExtension());if(this.GetCanvas().Width==0){this.GetCanvas().SetWidth(256.0,false);}if(this.GetCanvas().Height==0){this.GetCanvas().SetHeight(256.0,false);}if(this.IsDocumentFormat(target))
{Document3 document=new Document3();document.Page.Rect=PageGeometry.FromText(this.GetCanvas().Doc.Page.Rect).Rect;document.AddPages(this.GetCanvas().Doc,1,this.GetCanvas().Doc.Page);document.Save(target);}else{this.PrepareOutput(target,false);this.GetCanvas().Doc.Output.Save(target);}if(path!=target){std::IO.File.Delete(path);std::IO.File.Move(target,path);}}catch(IGException e){throw IGException.Create(e.Message);}}
/// <summary>
/// The format may be a bare extension. When it lacks the string-table marker, the marker is
/// prefixed so that the suffix test and Path.GetExtension both work on it. In the document branch
/// the page is saved into a MemoryStream with FileType taken from the extension, then copied out
/// into an array sized to the stream length. The stream is disposed in the finally block even when
/// Save throws.
/// </summary>
internal byte[] GetBytes(string format){try{if((format.Contains(StringTable.Get(1990523426)))==false)
{format=StringTable.Get(1990523426)+format;}if(this.IsDocumentFormat(format))
{std::IO.MemoryStream stream=new std::IO.MemoryStream();try{Document3 document=new Document3();document.Page.Rect=PageGeometry.FromText(this.GetCanvas().Doc.Page.Rect).Rect;document.AddPages(this.GetCanvas().Doc,1,this.GetCanvas().Doc.Page);document.Settings.FileType=std::IO.Path.GetExtension(format);document.Save(stream);byte[] data=new byte[stream.Length];stream.Position=0;stream.Read(data,0,data.Length);return data;}finally
{((std::IDisposable)(stream)).Dispose();}}this.PrepareOutput(format,true);return this.GetCanvas().Doc.Output.GetData(format);}catch(IGException e){throw IGException.Create(e.Message);}}
/// <summary>
/// Builds a new array of 21 string-table entries on every call, so callers may modify the result
/// freely.
/// </summary>
internal static string[] GetSupportedFormats(){return new string[]{StringTable.Get(1990426652),StringTable.Get(1990426656),StringTable.Get(1990429617),StringTable.Get(1990426677),StringTable.Get(1990426695),StringTable.Get(1990518848),StringTable.Get(1990426711),StringTable.Get(1990426714),StringTable.Get(1990426733),StringTable.Get(1990426744),StringTable.Get(1990426774),StringTable.Get(1990426798),StringTable.Get(1990426803),StringTable.Get(1990426817),StringTable.Get(1990426839),StringTable.Get(1990426848),StringTable.Get(1990426866),StringTable.Get(1990210314),StringTable.Get(1990428418),StringTable.Get(1990428439),StringTable.Get(1990519168)};}
/// <summary>
/// A null or empty string changes nothing. Keys are compared case-insensitively, and unrecognised
/// keys are skipped without error. Because each setter simply assigns, a key repeated later in the
/// string overrides its earlier value. A match that cannot be split into a pair throws, but the
/// settings applied from earlier matches stay in place. One key sets both the overlay and the ICC
/// profile path. DPI values go through ParseInt, and quality goes through ParseScale and is then
/// clamped by SetQuality.
/// </summary>
internal void ApplyOptions(string options){if(options==null||options.Length==0)
{return;}foreach(r::Match match in ValueParser2.FindMatches(options)){string[] pair=ValueParser2.ParseKeyValuePair(match);if(pair!=null){if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428453)))
{this.SetBitDepth(ValueParser2.BitDepthOf(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990429073)))
{this.SetDither(ValueParser2.ParseBool(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428457)))
{this.SetMode(EscapeDecoder.Decode(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990487351)))
{this.ParseColor(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428479)))
{this.SetInterlaced(ValueParser2.ParseBool(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990510780)))
{this.SetAntialias(ValueParser2.ParseBool(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990430256)))
{this.SetHorizontalDpi(ValueParser2.ParseInt(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990430267)))
{this.SetVerticalDpi(ValueParser2.ParseInt(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428495)))
{this.SetOverlayPath(pair[1]);this.SetIccProfilePath(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428506)))
{this.SetOverlayPath(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428528)))
{this.SetIccProfilePath(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990430317)))
{this.SetLutPath(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990430303)))
{this.SetCmykProfilePath(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990430322)))
{this.SetRgbProfilePath(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990504547)))
{this.SetColorSpace(this.ParseColorSpace(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428552)))
{this.SetCodec(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990428570)))
{this.SetFrameIndex(ValueParser2.ParseInt(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990485599)))
{this.SetAnnotation(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990485603)))
{this.SetAuthor(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990453711)))
{this.SetComment(pair[1]);}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990645077)))
{this.SetQuality(ValueParser2.ParseScale(pair[1]));}else if(MiscUtil.EqualsIgnoreCase(pair[0],StringTable.Get(1990524616)))
{this.SetOutputExtension(pair[1]);}}else{throw IGException.Create(StringTable.Get(1990428586));}}}
/// <summary>
/// Calibrated and device variants map to the same model. Any space not listed falls back to Rgb.
/// </summary>
private ColorModels.ColorModel ToColorModel(ColorSpace2 space){switch(space)
{case ColorSpace2.DeviceRGB:case ColorSpace2.CalRGB:return ColorModels.ColorModel.Rgb;case ColorSpace2.DeviceGray:case ColorSpace2.CalGray:return ColorModels.ColorModel.Gray;case ColorSpace2.DeviceCMYK:return ColorModels.ColorModel.Cmyk;case ColorSpace2.Lab:return ColorModels.ColorModel.Lab;}return ColorModels.ColorModel.Rgb;}
/// <summary>
/// RGB and gray each accept two names, while CMYK and Lab accept one each; any other name throws
/// with the name in the message. This parser never yields CalRGB or CalGray, so those can only come
/// from SetColorSpace.
/// </summary>
private ColorSpace2 ParseColorSpace(string name){if(MiscUtil.EqualsIgnoreCase(name,StringTable.Get(1990318065))||MiscUtil.EqualsIgnoreCase(name,StringTable.Get(1990430423)))
{return ColorSpace2.DeviceRGB;}if(MiscUtil.EqualsIgnoreCase(name,StringTable.Get(1990430442))||MiscUtil.EqualsIgnoreCase(name,StringTable.Get(1990428640)))
{return ColorSpace2.DeviceGray;}if(MiscUtil.EqualsIgnoreCase(name,StringTable.Get(1990318075)))
{return ColorSpace2.DeviceCMYK;}if(MiscUtil.EqualsIgnoreCase(name,StringTable.Get(1990495207)))
{return ColorSpace2.Lab;}throw igl::IGException.Create(string.Format(StringTable.Get(1990428656),name));}
/// <summary>
/// The previous color text is cleared first, so the later null checks reflect only this call. The
/// text is tried first as a point and then as an XColor. Exceptions from either parser are
/// swallowed so that the next attempt still runs, and the method throws only when both attempts
/// leave the color text null. Formatting uses the invariant culture, so the decimal separator does
/// not depend on the machine's locale.
/// </summary>
private void ParseColor(string text){if(this.GetColorText()!=null)
{this.SetColorText(null);}try{DoublePoint point=DoublePoint.ParsePoint(text);if(point!=null){this.SetColorText(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,StringTable.Get(1990428179),PageGeometry.FormatCoordinate(point.GetX()),PageGeometry.FormatCoordinate(point.GetY())));}}catch{}if(this.GetColorText()==null){try{igl::XColor color=igl::XColor.ToColor(text);if(color!=null){this.SetColorText(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,StringTable.Get(1990428204),color.RGB));}}catch{}}if(this.GetColorText()==null)
{throw igl::IGException.Create(string.Format(StringTable.Get(1990428209),text));}}
/// <summary>
/// A case-insensitive suffix test against three entries. It works on full paths and on bare,
/// prefixed extensions alike.
/// </summary>
private bool IsDocumentFormat(string path){return path.EndsWith(StringTable.Get(1990499015),StringComparison.OrdinalIgnoreCase)||path.EndsWith(StringTable.Get(1990498749),StringComparison.OrdinalIgnoreCase)||path.EndsWith(StringTable.Get(1990498608),StringComparison.OrdinalIgnoreCase);}
private bool UsesResolution(string path){return path.EndsWith(StringTable.Get(1990433782),StringComparison.OrdinalIgnoreCase)||path.EndsWith(StringTable.Get(1990499018),StringComparison.OrdinalIgnoreCase);}
/// <summary>
/// Writes onto the canvas's own Doc.Output, so values persist there between exports. The page rect
/// is rebuilt from the canvas size on every call. A non-null color text also switches antialias on
/// in this exporter, and that setting stays on for later exports. The two Resolution assignments
/// leave it equal to the vertical DPI. BitsPerComponent is reset to 8 before the bilevel check, so
/// a 1-bit export does not carry over to the next one. A mode matching either of two names forces
/// Gray after the color-space mapping. For two extensions, a bit depth of 1 or a codec among six
/// options forces 1 bit per component, Gray, and an info entry.
/// </summary>
private void PrepareOutput(string path,bool extensionOnly){this.GetCanvas().Doc.Page.Rect=PageGeometry.Normalize(new BoundingBox3((double)(this.GetCanvas().Width),(double)(this.GetCanvas().Height))).ToText();this.GetCanvas().Doc.Output.Quality=(int)(this.GetQuality()+0.5);if(this.GetColorText()!=null)
{this.SetAntialias(true);}this.GetCanvas().Doc.Output.SetColorText(this.GetColorText());this.GetCanvas().Doc.Output.Antialias=this.GetAntialias();this.GetCanvas().Doc.Output.SetHorizontalDpi(this.GetHorizontalDpi());this.GetCanvas().Doc.Output.SetVerticalDpi(this.GetVerticalDpi());if(this.UsesResolution(path))
{this.GetCanvas().Doc.Output.Resolution=this.GetHorizontalDpi();this.GetCanvas().Doc.Output.Resolution=this.GetVerticalDpi();}this.GetCanvas().Doc.Output.ColorModel=this.ToColorModel(this.GetColorSpace());this.GetCanvas().Doc.Output.LutPath=this.GetLutPath();this.GetCanvas().Doc.Output.CmykProfilePath=this.GetCmykProfilePath();this.GetCanvas().Doc.Output.RgbProfilePath=this.GetRgbProfilePath();this.GetCanvas().Doc.Output.IccProfilePath=this.GetIccProfilePath();this.GetCanvas().Doc.Output.BitsPerComponent=8;this.GetCanvas().Doc.Output.SetBitDepth(this.GetBitDepth());if(MiscUtil.EqualsIgnoreCase(this.GetMode(),StringTable.Get(1990428263))||MiscUtil.EqualsIgnoreCase(this.GetMode(),StringTable.Get(1990428279)))
{this.GetCanvas().Doc.Output.ColorModel=ColorModels.ColorModel.Gray;}string extension=std::IO.Path.GetExtension(extensionOnly&&(path.Contains(StringTable.Get(1990523426)))==false?StringTable.Get(1990523426)+path:path);if(MiscUtil.EqualsIgnoreCase(extension,StringTable.Get(1990209362))||MiscUtil.EqualsIgnoreCase(extension,StringTable.Get(1990209428)))
{if(this.GetBitDepth()==1||ValueParser2.IndexOfOption(this.GetCodec(),new[]{StringTable.Get(1990428289),StringTable.Get(1990428304),StringTable.Get(1990428320),StringTable.Get(1990428336),StringTable.Get(1990428359),StringTable.Get(1990428375)})>=0)
{this.GetCanvas().Doc.Output.BitsPerComponent=1;this.GetCanvas().Doc.Output.ColorModel=ColorModels.ColorModel.Gray;this.GetCanvas().Doc.SetInfo(0,StringTable.Get(1990428390),StringTable.Get(1990500549));}}this.GetCanvas().Doc.Output.Producer=StringTable.Get(1990428415);this.GetCanvas().Doc.Output.SetMode(this.GetMode());this.GetCanvas().Doc.Output.SetAuthor(this.GetAuthor());this.GetCanvas().Doc.Output.SetAnnotation(this.GetAnnotation());this.GetCanvas().Doc.Output.SetComment(this.GetComment());this.GetCanvas().Doc.Output.SetInterlaced(this.GetInterlaced());this.GetCanvas().Doc.Output.SetDither(this.GetDither());this.GetCanvas().Doc.Output.FrameIndex=this.GetFrameIndex();this.GetCanvas().Doc.Output.SetCodec(this.GetCodec());this.GetCanvas().Doc.Output.Flattened=this.GetFlattened();}
/// <summary>
/// The path is tried first as given (relative to the current directory) and returned as a full
/// path, then appended directly to the base directory with plain string concatenation. If neither
/// file exists, the method returns true only for two special string-table values, leaving the path
/// unchanged; otherwise it returns false.
/// </summary>
private bool ResolvePath(ref string path){if(std::IO.File.Exists(path))
{path=std::IO.Path.GetFullPath(path);return true;}if(std::IO.File.Exists(AppPaths.GetBaseDirectory()+path))
{path=AppPaths.GetBaseDirectory()+path;return true;}return MiscUtil.EqualsIgnoreCase(StringTable.Get(1990427914),path)||MiscUtil.EqualsIgnoreCase(StringTable.Get(1990448998),path);}}
