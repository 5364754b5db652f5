/*
 * Holds several small, independent types. ScanState is an empty-able value pair. PreviousFrameStep
 * is an operator that stops playback and steps one frame back. CjkOrdering turns a collection name
 * with an H or V suffix into a charset and a writing direction. ObjectReference wraps an ObjectId
 * whose Level can be tagged with an output kind, and compares, matches and formats references
 * according to the kind requested. TextRunElement writes a glyph run as an XML element, including
 * a compact indices attribute that BuildIndices derives from the parallel glyph, advance, offset,
 * delta and repeat arrays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using xmls = System.Xml;
using wsg = WebAlvetor.ImageGlue.Internal;
[System.Runtime.InteropServices.StructLayout(LayoutKind.Auto)]
internal struct ScanState{public ClipEventFlags context;public List<CallSiteInfo>[]segments;
/// <summary>
/// The default value leaves segments null, so a caller must allocate the array before indexing it.
/// </summary>
public static ScanState CreateEmpty(){return default(ScanState);}}internal sealed class PreviousFrameStep:OperatorBase{public PreviousFrameStep(){}
public override string ToString(){return StringTable.Get(1990503354);}
public override OperatorKind GetDirection(){return OperatorKind.PreviousFrame;}
/// <summary>
/// Playback is stopped before the frame changes. The new frame is the current one minus one with no
/// bound check here, so on frame 0 the value -1 is passed to SetFrame. The prefixes table is
/// scanned in array order by CjkOrdering.Parse.
/// </summary>
public override ScriptValue Execute(EvalContext context){ContentStream2 stream=context.GetContentStream();stream.SetPlaying(false);int frame=stream.GetFrame()-1;stream.SetFrame(frame);return(null);}}internal sealed class CjkOrdering{private static readonly KeyValuePair<string,CharsetKind>[]prefixes={new KeyValuePair<string,CharsetKind>(StringTable.Get(1990645654),CharsetKind.ChineseT),new KeyValuePair<string,CharsetKind>(StringTable.Get(1990645665),CharsetKind.ChineseS),new KeyValuePair<string,CharsetKind>(StringTable.Get(1990645683),CharsetKind.Japanese),new KeyValuePair<string,CharsetKind>(StringTable.Get(1990645710),CharsetKind.Korean),new KeyValuePair<string,CharsetKind>(StringTable.Get(1990645720),CharsetKind.Unicode)};
/// <summary>
/// collection holds the charset, and vertical is true for the V suffix and false for H.
/// </summary>
public CharsetKind collection;public bool vertical;public CjkOrdering(CharsetKind charset,bool isVertical){this.collection=charset;this.vertical=isVertical;}
/// <summary>
/// A null name, an empty name or one special name gives Latin, horizontal. Otherwise the name must
/// be exactly a prefix plus one direction character: with a five-character prefix the name must be
/// six characters long. H gives horizontal, V gives vertical, and any other length or character
/// throws. A name matching no prefix returns null rather than throwing.
/// </summary>
public static CjkOrdering Parse(string name){if(String.IsNullOrEmpty(name)||name==StringTable.Get(1990483184))
{return new CjkOrdering(CharsetKind.Latin,false);}foreach(KeyValuePair<string,CharsetKind>kvp in prefixes)
{if(name.StartsWith(kvp.Key,StringComparison.Ordinal))
{if(name.Length!=kvp.Key.Length+1)
{throw wsg::IGException.Create(StringTable.Get(1990645736)+name);}char direction=name[name.Length-1];if(direction=='H')
{return new CjkOrdering(kvp.Value,false);}else if(direction=='V')
{return new CjkOrdering(kvp.Value,true);}throw wsg::IGException.Create(StringTable.Get(1990645736)+name);}}return(null);}}[System.Runtime.InteropServices.StructLayout(LayoutKind.Auto)]
internal struct ObjectReference{const int KindFlag=0x40000000;const int KindMask=unchecked((int)0xC0000000);ObjectId id;public ObjectReference(int major,int minor,int level=-1){this.id=new ObjectId(major,minor,level);}
public ObjectReference(ObjectId value){this.id=value;}
/// <summary>
/// The kind is stored in Level with KindFlag set. Under KindMask, the top two bits then read 01,
/// which is how the other members recognise a tagged level. A plain level of -1 has both top bits
/// set, so it never looks tagged.
/// </summary>
private ObjectReference(int major,int minor,OutputOptions kind){this.id=new ObjectId(major,minor,(int)(kind)|KindFlag);}
/// <summary>
/// Keeps major and minor and replaces the level with the tagged kind.
/// </summary>
public ObjectReference WithKind(OutputOptions kind){return new ObjectReference(this.id.Major,this.id.Minor,kind);}
/// <summary>
/// Returns None when no kind is requested or the level is untagged. Otherwise the stored kind and
/// the requested kind must belong to the same family, and the family's "a" member is returned. For
/// example, stored PdfA2b with requested PdfA2u gives PdfA2a, while stored PdfA2b with requested
/// PdfA1b gives None.
/// </summary>
public OutputOptions ResolveKind(OutputOptions kind){if(kind==OutputOptions.None||(this.id.Level&KindMask)!=KindFlag)
{return OutputOptions.None;}switch((OutputOptions)(this.id.Level&~KindFlag))
{case OutputOptions.PdfA1a:case OutputOptions.PdfA1b:if(kind==OutputOptions.PdfA1a||kind==OutputOptions.PdfA1b)
return OutputOptions.PdfA1a;break;case OutputOptions.PdfA2a:case OutputOptions.PdfA2b:case OutputOptions.PdfA2u:if(kind==OutputOptions.PdfA2a||kind==OutputOptions.PdfA2b||kind==OutputOptions.PdfA2u)
return OutputOptions.PdfA2a;break;case OutputOptions.PdfA3a:case OutputOptions.PdfA3b:case OutputOptions.PdfA3u:if(kind==OutputOptions.PdfA3a||kind==OutputOptions.PdfA3b||kind==OutputOptions.PdfA3u)
return OutputOptions.PdfA3a;break;}return OutputOptions.None;}
/// <summary>
/// True only when this reference does not resolve to a kind and its effective id compares greater
/// than other.
/// </summary>
public bool IsOlderThan(OutputOptions kind,ObjectId other){return(this.ResolveKind(kind)==OutputOptions.None&&this.GetEffectiveId()>other);}
/// <summary>
/// Same test, but other is first capped at the limit that ClampToKind sets for the kind.
/// </summary>
public bool IsOlderThanAdjusted(OutputOptions kind,ObjectId other){return(this.IsOlderThan(kind,ObjectReference.ClampToKind(kind,other)));}
/// <summary>
/// With no kind requested, this is a plain comparison of effective ids. If this reference resolves
/// to a kind, the result is always false. If it does not, the result is true when other resolves or
/// when this effective id compares greater.
/// </summary>
public bool IsOlderThan(OutputOptions kind,ObjectReference other){if(kind==OutputOptions.None)
{return(this.GetEffectiveId()>other.GetEffectiveId());}else if(this.ResolveKind(kind)==OutputOptions.None)
{return(other.ResolveKind(kind)!=OutputOptions.None||this.GetEffectiveId()>other.GetEffectiveId());}return(false);}
/// <summary>
/// References with the same resolved kind are ordered by effective id. References with different
/// resolved kinds give true only when this one is unresolved.
/// </summary>
public bool IsOrderedBefore(OutputOptions kind,ObjectReference other){if(kind==OutputOptions.None)
{return(this.GetEffectiveId()>other.GetEffectiveId());}OutputOptions own=this.ResolveKind(kind);OutputOptions others=other.ResolveKind(kind);if(own==others)
{return(this.GetEffectiveId()>other.GetEffectiveId());}return(own==OutputOptions.None);}
/// <summary>
/// Major and minor must match. When the levels differ, a tagged level counts as -1, so a reference
/// tagged with a kind matches an untagged one at level -1.
/// </summary>
public bool IsSameAs(ObjectReference other){return(this.id.Major==other.id.Major&&this.id.Minor==other.id.Minor&&(this.id.Level!=other.id.Level?(((this.id.Level&KindMask)==KindFlag?-1:this.id.Level)==((other.id.Level&KindMask)==KindFlag?-1:other.id.Level)):(true)));}
/// <summary>
/// Tagged levels hold a kind rather than a level, so they are replaced by -1 for comparisons and
/// formatting.
/// </summary>
private ObjectId GetEffectiveId(){if((this.id.Level&KindMask)!=KindFlag){return(this.id);}return new ObjectId(this.id.Major,this.id.Minor,-1);}
/// <summary>
/// A resolved kind gives one of three fixed strings. Otherwise the effective id is formatted,
/// honouring the compact flag.
/// </summary>
public string FormatKind(OutputOptions kind,bool compact){switch(this.ResolveKind(kind))
{case OutputOptions.PdfA1a:return(StringTable.Get(1990290111));case OutputOptions.PdfA2a:return(StringTable.Get(1990290125));case OutputOptions.PdfA3a:return(StringTable.Get(1990290131));}return(this.GetEffectiveId().Format(compact));}
/// <summary>
/// No kind, or an unlisted kind, returns other unchanged. The A1 kinds cap at (1,4,-1), and the A2
/// and A3 kinds cap at (1,7,5). The method returns other when the limit compares greater than or
/// equal to it, and the limit otherwise. The FontSimulation values combine as flags, with 1|2
/// giving BoldItalic.
/// </summary>
public static ObjectId ClampToKind(OutputOptions kind,ObjectId other){ObjectId limit;switch(kind)
{case OutputOptions.None:return(other);case OutputOptions.PdfA1a:case OutputOptions.PdfA1b:limit=new ObjectId(1,4,-1);break;case OutputOptions.PdfA2a:case OutputOptions.PdfA2b:case OutputOptions.PdfA2u:limit=new ObjectId(1,7,5);break;case OutputOptions.PdfA3a:case OutputOptions.PdfA3b:case OutputOptions.PdfA3u:limit=new ObjectId(1,7,5);break;default:return(other);}return(limit>=other?other:limit);}}internal sealed class TextRunElement:ElementBase{internal enum FontSimulation{None=0,ItalicSimulation=1,BoldSimulation=2,BoldItalicSimulation=3}
/// <summary>
/// advances, offsets, deltas, glyphIndices and repeats are parallel per-glyph arrays that only
/// BuildIndices reads. The key is resolved against a ValueSource when writing.
/// </summary>
private string key;private double fontSize=12.0;private System.Windows.Point origin=new System.Windows.Point(0,0);private string text;private FillElement fill;private ContentNode2 stroke;private AffineMatrix3 paintMode;private double[]advances;private double[]offsets;private double[]deltas;private int[]glyphIndices;private int[]repeats;private FontSimulation simulation;private bool kerned;public TextRunElement(string key,double fontSize){this.key=key;this.fontSize=fontSize;}
/// <summary>
/// A key missing from the source throws before anything is written. XmlWriter needs all attributes
/// before child content, so every attribute is written before the fill, stroke and mask children.
/// Text starting with '{' gets a string-table prefix. Opacity is written only when it is not 1.0,
/// and simulation only when it is not None. The fill becomes a child element only if writing it as
/// an attribute returns false.
/// </summary>
public override void WriteXml(ValueSource source,xmls::XmlWriter writer){string name=source[key];if(name==null){throw new InvalidOperationException(StringTable.Get(1990332958));}writer.WriteStartElement(StringTable.Get(1990332991));WriteAttributes(source,writer);if(GetPaintMode()!=null)
{writer.WriteAttributeString(StringTable.Get(1990333269),GetPaintMode().ToString());}writer.WriteAttributeString(StringTable.Get(1990333004),name);writer.WriteAttributeString(StringTable.Get(1990333010),NumberFormatter.Format(GetFontSize()));writer.WriteAttributeString(StringTable.Get(1990333044),NumberFormatter.Format(GetOrigin().X));writer.WriteAttributeString(StringTable.Get(1990333050),NumberFormatter.Format(GetOrigin().Y));string escaped=NumberFormatter.EscapeText(GetText());if(escaped!=null&&escaped.Length>0)
{if(escaped[0]=='{')
{writer.WriteAttributeString(StringTable.Get(1990333064),StringTable.Get(1990333092)+escaped);}else
{writer.WriteAttributeString(StringTable.Get(1990333064),escaped);}}if(GetOpacity()!=1.0)
{writer.WriteAttributeString(StringTable.Get(1990335592),NumberFormatter.Format(GetOpacity()));}if(GetSimulation()!=FontSimulation.None)
{writer.WriteAttributeString(StringTable.Get(1990333101),GetSimulation().ToString());}string indices=BuildIndices();if(indices!=null)
{writer.WriteAttributeString(StringTable.Get(1990333124),indices);}if(IsKerned())
{writer.WriteAttributeString(StringTable.Get(1990332690),StringTable.Get(1990524859));}if(GetFillElement()!=null&&(GetFillElement().TryWriteAsAttribute(StringTable.Get(1990333130),source,writer))==false)
{writer.WriteStartElement(StringTable.Get(1990333149));GetFillElement().WriteXml(source,writer);writer.WriteEndElement();}if(GetStrokeElement()!=null)
{writer.WriteStartElement(StringTable.Get(1990333167));GetStrokeElement().WriteXml(source,writer);writer.WriteEndElement();}if(GetOpacityMask()!=null)
{writer.WriteStartElement(StringTable.Get(1990333177));GetOpacityMask().WriteXml(source,writer);writer.WriteEndElement();}writer.WriteEndElement();ElementBase.FinishElement(writer);}
/// <summary>
/// Returns null when there is nothing to write or the array lengths disagree. Advances are cloned,
/// so the stored array is not changed. Each offset at index i is subtracted from advance i-1. A
/// negative advance is zeroed, added to the next advance, and recorded as a shift on the next
/// glyph; the last advance is zeroed without a shift. Trace: glyphs [5,0,7], advances [10,-3,8],
/// text length 3 gives "5,10;,0;7,5,-3". Index 0 is omitted there because the glyph count equals
/// the text length. Deltas are used only when there are at least two per glyph. Vertical deltas are
/// multiplied by 100, and horizontal deltas are too unless they are added to a shift.
/// </summary>
private string BuildIndices(){double[]widths=GetAdvances()!=null?(double[])GetAdvances().Clone():null;if(widths==null&&GetGlyphIndices()==null){return(null);}if(widths!=null&&GetGlyphIndices()!=null&&widths.Length!=GetGlyphIndices().Length){return(null);}if(GetGlyphIndices()!=null&&GetRepeats()!=null&&GetGlyphIndices().Length!=GetRepeats().Length){return(null);}var repeatTotal=0;if(GetRepeats()!=null)
{foreach(var repeat in GetRepeats())
{repeatTotal+=repeat;}}if(GetText()!=null&&GetText().Length>0){if(widths!=null&&GetRepeats()==null&&GetText().Length!=widths.Length){return(null);}if(widths!=null&&GetRepeats()!=null&&GetText().Length!=repeatTotal){return(null);}}var count=widths!=null?widths.Length:GetGlyphIndices()!=null?GetGlyphIndices().Length:0;if(count==0){return(null);}System.Collections.Generic.SortedDictionary<int,double>shifts=null;if(widths!=null)
{var offsetCount=GetOffsets()!=null?GetOffsets().Length:0;for(var i=1;i<offsetCount;i++)
{widths[i-1]-=GetOffsets()[i];}for(var i=0;i<widths.Length;i++)
{if(widths[i]<0)
{if(shifts==null){shifts=new System.Collections.Generic.SortedDictionary<int,double>();}if(i+1<widths.Length)
{shifts[i+1]=widths[i];widths[i+1]+=widths[i];}widths[i]=0;}}}var builder=new System.Text.StringBuilder();var writeAllIndices=GetText()==null||count!=GetText().Length;for(var i=0;i<count;i++){if(GetGlyphIndices()!=null){if(GetRepeats()!=null&&GetRepeats()[i]!=1){builder.Append('(');builder.Append(NumberFormatter.Format(GetRepeats()[i]));builder.Append(StringTable.Get(1990332707));}if(writeAllIndices||GetGlyphIndices()[i]!=0){builder.Append(NumberFormatter.Format(GetGlyphIndices()[i]));}}builder.Append(',');if(widths!=null){builder.Append(NumberFormatter.Format(widths[i]));if(shifts!=null&&shifts.TryGetValue(i,out double shift)){if(GetDeltas()!=null&&GetDeltas().Length>=count*2){shift+=GetDeltas()[i*2];}builder.Append(',');builder.Append(NumberFormatter.Format(shift));if(GetDeltas()!=null&&GetDeltas().Length>=count*2){var vertical=GetDeltas()[i*2+1]*100.0;builder.Append(',');builder.Append(NumberFormatter.Format(vertical));}}else if(GetDeltas()!=null&&GetDeltas().Length>=count*2){builder.Append(',');var horizontal=GetDeltas()[i*2]*100.0;builder.Append(NumberFormatter.Format(horizontal));builder.Append(',');var vertical=GetDeltas()[i*2+1]*100.0;builder.Append(NumberFormatter.Format(vertical));}}if(i!=count-1)
{builder.Append(';');}}return(builder.ToString());}
public string GetKey(){return(key);}
public void SetKey(string value){key=value;}
public double GetFontSize(){return(fontSize);}
public void SetFontSize(double value){fontSize=value;}
public System.Windows.Point GetOrigin(){return(origin);}
public void SetOrigin(System.Windows.Point value){origin=value;}
public string GetText(){return(text);}
public void SetText(string value){text=value;}
public FillElement GetFillElement(){return(fill);}
public void SetFillElement(FillElement value){fill=value;}
public ContentNode2 GetStrokeElement(){return(stroke);}
public void SetStrokeElement(ContentNode2 value){stroke=value;}
public AffineMatrix3 GetPaintMode(){return(paintMode);}
public void SetPaintMode(AffineMatrix3 value){paintMode=value;}
public double[]GetAdvances(){return(advances);}
/// <summary>
/// Stores the reference as given; BuildIndices works on a clone, so this array is not altered by
/// writing.
/// </summary>
public void SetAdvances(double[]value){advances=value;}
public double[]GetOffsets(){return(offsets);}
public void SetOffsets(double[]value){offsets=value;}
public double[]GetDeltas(){return(deltas);}
/// <summary>
/// Read as x,y pairs per glyph, and ignored by BuildIndices unless the array holds at least twice
/// the glyph count.
/// </summary>
public void SetDeltas(double[]value){deltas=value;}
public int[]GetGlyphIndices(){return(glyphIndices);}
/// <summary>
/// When advances are also set, both arrays must have the same length or BuildIndices returns null.
/// </summary>
public void SetGlyphIndices(int[]value){glyphIndices=value;}
public int[]GetRepeats(){return(repeats);}
/// <summary>
/// Must match the glyph-index length. Entries other than 1 are written as a parenthesised repeat
/// before the index, and when advances are set the repeats must sum to the text length.
/// </summary>
public void SetRepeats(int[]value){repeats=value;}
public FontSimulation GetSimulation(){return(simulation);}
public void SetSimulation(FontSimulation value){simulation=value;}
public bool IsKerned(){return(kerned);}
/// <summary>
/// When true, WriteXml adds a fixed string-table attribute to the element.
/// </summary>
public void SetKerned(bool value){kerned=value;}}
