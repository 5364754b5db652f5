/*
 * NativeReader walks a block of unmanaged memory in order with a single cursor, decoding
 * primitives, pointer-referenced arrays and strings, and nested records into managed objects.
 * Composite readers such as ReadWidget or ReadGlyphRun only call the primitive readers in a fixed
 * order, so that order is the wire layout, and reading any field out of turn shifts every later
 * field. Each primitive checks the cursor against the block length and throws OperationException
 * instead of reading past the end. The static "At" helpers decode count-prefixed data at an
 * arbitrary pointer without a reader. StyledElement2 is an element whose Serialize writes a fixed
 * sequence of named entries and child elements to an ElementWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.

#region [ struct NativeReader ]

/// <summary>
/// A mutable struct, so a copy has its own cursor: reading through a copy does not advance the
/// original.
/// </summary>
internal struct NativeReader
{
#region [ Fields ]

/// <summary>
/// Start of the block; every read is addressed as this pointer plus mpos.
/// </summary>
private IntPtr mpDataOffset;
/// <summary>
/// Byte length of the block; the bounds checks compare against this.
/// </summary>
private int miDataTotalLength;
/// <summary>
/// Cursor in bytes from mpDataOffset. It starts at 0 and only moves forward by the size of each
/// item read.
/// </summary>
private int mpos;
#endregion

#region [ Constructors ]

public NativeReader(IntPtr pData, int iTotalLength)
{
mpos=0;
// A zero pointer or a length of zero or less is rejected, so a constructed reader always has at
// least one readable byte.
if(pData==IntPtr.Zero || iTotalLength<=0) throw new OperationException(StringTable.adwg(1990202636));
mpDataOffset=pData;
miDataTotalLength=iTotalLength;
}
#endregion

#region [ Public Methods ]

/// <summary>
/// Reads four consecutive pointer-sized slots, so this consumes 16 bytes in a 32-bit process and 32
/// in a 64-bit one.
/// </summary>
public ComCallback ReadHandles()
{
IntPtr x=ReadHandle();
IntPtr y=ReadHandle();
IntPtr w=ReadHandle();
IntPtr h=ReadHandle();
return new ComCallback(x,y,w,h);
}

public FlagSet ReadSizedHandle()
{
ComCallback routeZ=ReadHandles();
int iRouteS=ReadInt32();
return new FlagSet(routeZ,iRouteS);
}

public AffineMatrix ReadMatrix()
{
// An affine matrix is six numbers stored as a type code plus a pointer (see ReadDoubles), not
// inline.
return new AffineMatrix(ReadDoubles(6));
}

public Rectangle2 ReadRect()
{
double x1=ReadDouble();
double y1=ReadDouble();
double x2=ReadDouble();
double y2=ReadDouble();
return Rectangle2.vlx(x1,y1,x2-x1,y2-y1);
}

public CounterEvent ReadResourceDescriptor()
{
// Layout: four handles, then a matrix (type code and pointer), then one more handle for the box
// key.
ComCallback pos=ReadHandles();
AffineMatrix M=ReadMatrix();
Page2 box=new Page2(new ElementContextKey(ReadHandle()),null);
return new CounterEvent(pos,M,box);
}

public Candidate ReadImageBlock()
{
ComCallback position=ReadHandles();
Stream named;
int bufferLength;
IntPtr buffer=ReadHandle();
string slots=ReadString();
string motor=ReadString();
string mount=ReadString();
bool valve=ReadBool();
bool ignition=ReadBool();
// The kind is a single byte cast directly to the enum; the value is not range-checked here.
Candidate.ContentItemKind run=(Candidate.ContentItemKind)ReadByte();
bool keep=ReadBool();
named=null;
// The stream's length comes before its pointer. When the length is zero or less, no pointer slot
// is consumed and the stream stays null.
bufferLength=ReadInt32();
if(bufferLength>0)
{
named=ReadStream(bufferLength);
}
return new Candidate(position,buffer,slots,motor,mount,valve,ignition,run,keep,named);
}

public CurveData ReadGlyphRun()
{
Context layer=ReadNamedHandle();
double[] sizeO;
int sizeOLength;
double[] positionY;
int positionYLength;
double[] denseJ;
int denseJLength;
int[] knotsB;
int knotsBLength;
int[] colorsK;
int colorsKLength;
AffineMatrix fB=ReadMatrix();
// Each optional array below is a count followed, only when the count is positive, by its data
// reference. A count of zero or less leaves the array null and consumes nothing more.
string gV=ReadAnsiString();
sizeO=null;
sizeOLength=ReadInt32();
if(sizeOLength>0)
{
// The double arrays use ReadDoubles (type code plus pointer). The int arrays below use
// ReadIntArray(count), which reads only a pointer.
sizeO=ReadDoubles(sizeOLength);
}
positionY=null;
positionYLength=ReadInt32();
if(positionYLength>0)
{
positionY=ReadDoubles(positionYLength);
}
denseJ=null;
denseJLength=ReadInt32();
if(denseJLength>0)
{
denseJ=ReadDoubles(denseJLength);
}
knotsB=null;
knotsBLength=ReadInt32();
if(knotsBLength>0)
{
knotsB=ReadIntArray(knotsBLength);
}
colorsK=null;
colorsKLength=ReadInt32();
if(colorsKLength>0)
{
colorsK=ReadIntArray(colorsKLength);
}
double aH=ReadDouble();
int wD=ReadInt32();
double oC=ReadDouble();
double yA=ReadDouble();
double kG=ReadDouble();
double yW=ReadDouble();
int yZ=ReadInt32();
double fH=ReadDouble();
double lG=ReadDouble();
bool vA=ReadBool();
return new CurveData(layer,fB,gV,sizeO,positionY,denseJ,knotsB,colorsK,aH,wD,oC,yA,kG,yW,yZ,fH,lG,vA);
}

public ScanSettings ReadPathGroup()
{
// A leading flag byte decides everything. If it is false, only that byte is consumed and an empty
// ScanSettings is returned.
if(ReadBool())
{
int behaviorK,frameT;
ComponentSet[] imagesM;
int imagesMLength;
Rectangle2[] linesQ;
int linesQLength;
// These four bounds are read in bottom, left, right, top order, which differs from the order
// ReadRect uses.
double bottomH=ReadDouble();
double leftY=ReadDouble();
double rightI=ReadDouble();
double topW=ReadDouble();
imagesM=null;
imagesMLength=ReadInt32();
if(imagesMLength>0)
{
imagesM=new ComponentSet[imagesMLength];
for(behaviorK=0;behaviorK<imagesMLength;behaviorK++)
{
imagesM[behaviorK]=ReadLayerItem();
}
}
linesQ=null;
linesQLength=ReadInt32();
if(linesQLength>0)
{
linesQ=new Rectangle2[linesQLength];
for(frameT=0;frameT<linesQLength;frameT++)
{
linesQ[frameT]=ReadRect();
}
}
return new ScanSettings(bottomH,leftY,rightI,topW,imagesM,linesQ);
}
else
{
 return new ScanSettings();
}
}

public ComponentSet ReadLayerItem()
{
int xW;
LayerPart[] parts;
int partsLength;
ComponentSet.LayerKind type=(ComponentSet.LayerKind)ReadByte();
ComponentSet.LayerMode mode=(ComponentSet.LayerMode)ReadByte();
// The count is a 16-bit value widened to int.
int count=ReadShort();
bool invexis=ReadBool();
parts=null;
partsLength=ReadInt32();
if(partsLength>0)
{
parts=new LayerPart[partsLength];
for(xW=0;xW<partsLength;xW++)
{
parts[xW]=ReadLayerPart();
}
}
return new ComponentSet(type,mode,count,invexis,parts);
}

public LayerPart ReadLayerPart()
{
int length,xW,yS;
Channel[] channels=null;
Marker2[] markers=null;
// The same length variable is reused for both arrays. Each array is length-prefixed and stays null
// when its length is zero or less.
length=ReadInt32();
if(length>0)
{
channels=new Channel[length];
for(xW=0;xW<length;xW++)
{
channels[xW]=ReadChannel();
}
}
length=ReadInt32();
if(length>0)
{
markers=new Marker2[length];
for(yS=0;yS<length;yS++)
{
markers[yS]=ReadMarker();
}
}
return new LayerPart(channels,markers);
}

public Channel ReadChannel()
{
Context parent=ReadNamedHandle();
Channel.ChannelType type=(Channel.ChannelType)ReadByte();
int pointsI=ReadInt32();
// Unlike ReadDoubles, these doubles sit inline in this block, so the cursor advances by 8 bytes
// per value.
double[] gammaJ=ReadDoubleBlock(pointsI);
return new Channel(parent,type,gammaJ);
}

public Marker2 ReadMarker()
{
Context parent=ReadNamedHandle();
AffineMatrix R=ReadMatrix();
Rectangle2 bounds=ReadRect();
return new Marker2(parent,R,bounds);
}

public Context ReadNamedHandle()
{
ComCallback routeZ=ReadHandles();
// The name is stored as a pointer in the block and converted to a string; the cursor moves one
// pointer width.
string path7=ReadAnsiString();
return new Context(routeZ,path7);
}

public HandleWrapper ReadHandleWrapper()
{
return new HandleWrapper(ReadHandles());
}

public dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd ReadReferenceWrapper()
{
ComCallback routeZ=ReadHandles();
HandleWrapper appE=ReadHandleWrapper();
// The reference kind is one byte cast to the enum.
ReferenceKind latestO=(ReferenceKind)ReadByte();
return new dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd(routeZ,appE,latestO);
}

public BoundsInfo ReadPlacement()
{
double width=ReadDouble();
double height=ReadDouble();
double zoom=ReadDouble();
// The byte is cast to the enum type as it stands.
dje_zZ4UC6W8WRD3AYG8HD4U639FKCVBNVKFHURJM2XCM7ERFFTY8WBQBD_ejd ia=(dje_zZ4UC6W8WRD3AYG8HD4U639FKCVBNVKFHURJM2XCM7ERFFTY8WBQBD_ejd)ReadByte();
int alignIauImage=ReadInt32();
return new BoundsInfo(width,height,zoom,ia,alignIauImage);
}

public Annotation2 ReadAnnotation()
{
int voltage=ReadInt32();
bool first=ReadBool();
bool second=ReadBool();
bool third=ReadBool();
bool fourth=ReadBool();
dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd token=ReadReferenceWrapper();
return new Annotation2(voltage,first,second,third,fourth,token);
}

public Appearance ReadAppearance()
{
GlyphRun style=null;
byte flags=ReadByte();
// Bit 0 of the flag byte says a style record follows. The full byte, including any other bits, is
// kept as the appearance flags.
if((flags&1)==1)
{
style=ReadWidgetStyle();
}
return new Appearance((Appearance.AppearanceFlag)flags,style);
}

public MetadataInfo ReadStreamHeader()
{
int beltB=ReadInt32();
bool ropeSeven=ReadBool();
int color=ReadInt32();
IntPtr dash=ReadHandle();
return new MetadataInfo(beltB,ropeSeven,color,dash);
}

public CachedResource ReadWidget()
{
BoundsInfo placement;
double scale;
AffineMatrix matrix=ReadMatrix();
int extensionThumbLength=ReadInt32();
int pageSizeAdd=ReadInt32();
string author=ReadString();
bool commenteMode=ReadBool();
bool slideMode=ReadBool();
placement=null;
Appearance appearance=null;
// The placement flag selects both the layout and the constructor. With a placement, an appearance
// follows and the scale is taken from placement.GetRight(). Without one, the scale is read as a
// separate double.
bool hasPlacement=ReadBool();
if(hasPlacement)
{
placement=ReadPlacement();
appearance=ReadAppearance();
scale=placement.GetRight();
}
else
{
scale=ReadDouble();
}
// These trailing fields come after the optional section in both layouts, so they must be read only
// after that branch.
HandleWrapper token=ReadHandleWrapper();
int extensionVertLength=ReadInt32();
Context wantProducer=ReadNamedHandle();
ComCallback untaintedPosition=ReadHandles();
if(hasPlacement)
{
return new CachedResource(matrix,extensionThumbLength,pageSizeAdd,author,commenteMode,slideMode,placement,appearance,scale,token,extensionVertLength,wantProducer,untaintedPosition);
}
 return new CachedResource(matrix,extensionThumbLength,pageSizeAdd,author,commenteMode,slideMode,scale,token,extensionVertLength,wantProducer,untaintedPosition);
}

public GlyphRun ReadWidgetStyle()
{
int first=ReadInt32();
int second=ReadInt32();
int third=ReadInt32();
int fourth=ReadInt32();
double left=ReadDouble();
double top=ReadDouble();
double right=ReadDouble();
double bottom=ReadDouble();
string author=ReadString();
MetadataInfo identifierN=ReadStreamHeader();
return new GlyphRun(first,second,third,fourth,left,top,right,bottom,author,identifierN);
}

public RasterImage ReadRaster()
{
int width=ReadInt32();
int height=ReadInt32();
// The pixel data is width×height bytes behind a pointer. For example, 4×3 reads 12 bytes.
byte[] bits=ReadByteArray(width*height);
return new RasterImage(width,height,bits);
}

public int ReadInt()
{
return ReadInt32();
}

public ProjectionParameters ReadShading()
{
AffineMatrix R=ReadMatrix();
double warningsY=ReadDouble();
double errorsY3=ReadDouble();
// Both enum values are single bytes. The value count is a 16-bit short, and the values follow
// inline.
NativeInvoker2.Offset dropState=(NativeInvoker2.Offset)ReadByte();
NativeInvoker2.Alignment errCode=(NativeInvoker2.Alignment)ReadByte();
int valueCount=ReadShort();
double[] values=ReadDoubleBlock(valueCount);
double first=ReadDouble();
double second=ReadDouble();
double hint=ReadDouble();
return new ProjectionParameters(R,warningsY,errorsY3,dropState,errCode,values,first,second,hint);
}

public NativeInvoker2 ReadPageObject()
{
IntPtr hWnd=ReadHandle();
NativeInvoker2.FieldFlags flags;
Appearance image;
ProjectionParameters art;
Appearance texture;
IntPtr dataViewPortId=ReadHandle();
BoundsInfo whole=ReadPlacement();
flags=(NativeInvoker2.FieldFlags)ReadByte();
image=null;
// Each flag bit gates its own optional section. HasImage adds one appearance record. InkStyle adds
// a shading record followed by a second appearance record, in that order.
if((flags&NativeInvoker2.FieldFlags.HasImage)==NativeInvoker2.FieldFlags.HasImage)
{
image=ReadAppearance();
}
art=null;
texture=null;
if((flags&NativeInvoker2.FieldFlags.InkStyle)==NativeInvoker2.FieldFlags.InkStyle)
{
art=ReadShading();
texture=ReadAppearance();
}
Context wantProducer=ReadNamedHandle();
return new NativeInvoker2(hWnd,dataViewPortId,whole,flags,image,art,texture,wantProducer);
}

internal static double[] ReadDoublesAt(IntPtr pos)
{
// Layout at pos: an Int32 count, an Int32 type code, then the numbers inline from pos+8. For
// example, count 3 with code Double reads 24 bytes starting at pos+8.
int typeOffset=GetInt32Size();
return ConvertDoubles((TypeCode)NativeMemory.ymx(pos,typeOffset),IntPtr.Add(pos,typeOffset*2),NativeMemory.ymx(pos));
}

public static NativeReader? ReadOptionalReader(IntPtr pos)
{
// The Int32 at pos is the length of the block that follows. The new reader starts just after this
// 4-byte prefix.
int length=NativeMemory.ymx(pos);
if(length<=0)
{
if(length<0) throw new OperationException(StringTable.adwg(1990202660));
return null;
}
return new NativeReader(IntPtr.Add(pos,GetInt32Size()),length);
}

public static Stream ReadStreamAt(IntPtr pos)
{
// pos holds an Int32 length followed by a pointer slot; the stream is opened over the memory that
// slot points to.
return ReadStreamAt(IntPtr.Add(pos,GetInt32Size()),NativeMemory.ymx(pos));
}

public bool ReadBool()
{
return ReadByte()!=0;
}

public byte ReadByte()
{
// Only one byte is needed, so the last valid cursor is the length minus 1.
if(mpos>miDataTotalLength-1) throw new OperationException(StringTable.adwg(1990202693));
byte result=NativeMemory.ymu(mpDataOffset,mpos);
mpos++;
return result;
}

public IntPtr ReadHandle()
{
int len=GetPointerSize();
// The guard mpos > length − size passes only while a full item fits. For example, with length 10
// and an 8-byte handle, mpos may be at most 2.
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
IntPtr result=NativeMemory.yna(mpDataOffset,mpos);
mpos+=len;
return result;
}

public string ReadAnsiString()
{
int len=GetPointerSize();
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
// The string readers all consume one pointer slot. They differ only in the call that turns the
// pointed-to memory into a string.
string result=NativeMemory.ymm(NativeMemory.yna(mpDataOffset,mpos));
mpos+=len;
return result;
}

public string ReadString()
{
int len=GetPointerSize();
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
string result=NativeMemory.yml(NativeMemory.yna(mpDataOffset,mpos));
mpos+=len;
return result;
}

public string ReadNameString()
{
int len=GetPointerSize();
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
IntPtr namePointer=NativeMemory.yna(mpDataOffset,mpos);
mpos+=len;
return NumberParser.gdy(namePointer);
}

public double ReadDouble()
{
int len=GetDoubleSize();
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
// The eight bytes are read as a 64-bit integer and reinterpreted bit-for-bit as a double, with no
// numeric conversion.
double result=BitConverter.Int64BitsToDouble(NativeMemory.ymy(mpDataOffset,mpos));
mpos+=len;
return result;
}

public short ReadShort()
{
int len=Marshal.SizeOf(typeof(short));
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
short result=NativeMemory.ymw(mpDataOffset,mpos);
mpos+=len;
return result;
}

public int ReadInt32()
{
int len=GetInt32Size();
if(mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
int result=NativeMemory.ymx(mpDataOffset,mpos);
mpos+=len;
return result;
}

public double[] ReadDoubles(int iCount)
{
// The type code is read before the handle, so the stored layout is Int32 code then pointer,
// followed by the count the caller supplies.
return ConvertDoubles((TypeCode)ReadInt32(),ReadHandle(),iCount);
}

/// <summary>
/// The numbers can be stored as float or double and are always returned as double. A null pointer
/// gives null rather than an empty array. Any other type code throws.
/// </summary>
public static double[] ConvertDoubles(TypeCode iTypeCode, IntPtr ipData, int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
double[] data;
switch(iTypeCode)
{
case TypeCode.Single:
{
if(ipData==IntPtr.Zero) return null;
data=new double[iCount];
if(iCount>0)
{
int i,j;
// Floats are copied in chunks of at most 64 and widened one by one. For example, 150 values are
// copied as 64, 64 and 22, with the source pointer advancing 256 bytes after each full chunk.
int len=Math.Min(64,iCount);
float[] chunk=new float[len];
int len2;
int sizeofData=Marshal.SizeOf(typeof(float));
for(i=0;;)
{
len2=Math.Min(chunk.Length,iCount-i);
NativeMemory.yni(ipData,chunk,0,len2);
for(j=0;j<len2;j++)
{
data[i]=chunk[j];
i++;
}
// The exit test comes after the copy and before the pointer moves, so the pointer is never
// advanced past the last chunk.
if(i>=iCount) break;
ipData=IntPtr.Add(ipData,sizeofData*len2);
}
}
return data;
}
case TypeCode.Double:
{
if(ipData==IntPtr.Zero) return null;
data=new double[iCount];
// Doubles need no widening and are copied straight into the result in one call.
NativeMemory.yni(ipData,data,0,iCount);
return data;
}
default:
{
throw new OperationException(StringTable.adwg(1990202756));
}
}
}

public int[] ReadIntArray()
{
IntPtr ipData=ReadHandle();
// The handle points at an Int32 count, and the elements start right after it. The count-taking
// overload instead treats the handle as the first element.
return ReadIntArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public int[] ReadIntArray(int iCount)
{
return ReadIntArrayAt(ReadHandle(),iCount);
}

public static int[] ReadIntArrayAt(IntPtr ipData)
{
return ReadIntArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public static int[] ReadIntArrayAt(IntPtr ipData, int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
// A count of zero with a non-null pointer yields an empty array; a null pointer yields null.
if(ipData==IntPtr.Zero) return null;
int[] data=new int[iCount];
NativeMemory.yni(ipData,data,0,iCount);
return data;
}

public byte[] ReadByteArray()
{
IntPtr ipData=ReadHandle();
return ReadByteArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public byte[] ReadByteArray(int iCount)
{
return ReadByteArrayAt(ReadHandle(),iCount);
}

public static byte[] ReadByteArrayAt(IntPtr ipData)
{
return ReadByteArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public static byte[] ReadByteArrayAt(IntPtr ipData, int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
if(ipData==IntPtr.Zero) return null;
byte[] data=new byte[iCount];
NativeMemory.yni(ipData,data,0,iCount);
return data;
}

public string[] ReadAnsiStringArray()
{
IntPtr ipData=ReadHandle();
return ReadAnsiStringArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public string[] ReadAnsiStringArray(int iCount)
{
return ReadAnsiStringArrayAt(ReadHandle(),iCount);
}

public static string[] ReadAnsiStringArrayAt(IntPtr ipData)
{
return ReadAnsiStringArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public static string[] ReadAnsiStringArrayAt(IntPtr ipData, int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
if(ipData==IntPtr.Zero) return null;
// The source is an array of pointers, so each step advances one pointer width. Each pointer is
// converted to a string.
int l=GetPointerSize();
string[] data=new string[iCount];
int pos=0;
for(int i=0;i<iCount;i++)
{
data[i]=NativeMemory.ymm(NativeMemory.yna(ipData,pos));
pos+=l;
}
return data;
}

public string[] ReadStringArray()
{
IntPtr ipData=ReadHandle();
return ReadStringArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public string[] ReadStringArray(int iCount)
{
return ReadStringArrayAt(ReadHandle(),iCount);
}

public static string[] ReadStringArrayAt(IntPtr ipData)
{
return ReadStringArrayAt(IntPtr.Add(ipData,GetInt32Size()),NativeMemory.ymx(ipData));
}

public static string[] ReadStringArrayAt(IntPtr ipData, int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
if(ipData==IntPtr.Zero) return null;
int l=GetPointerSize();
string[] data=new string[iCount];
int pos=0;
for(int i=0;i<iCount;i++)
{
data[i]=NativeMemory.yml(NativeMemory.yna(ipData,pos));
pos+=l;
}
return data;
}

public double[] ReadDoubleBlock(int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
int len=GetDoubleSize()*iCount;
// The block must fit in the bytes that remain after mpos. The cursor moves past the whole block
// only after the copy.
if(len>miDataTotalLength || mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
double[] result=new double[iCount];
NativeMemory.yni(IntPtr.Add(mpDataOffset,mpos),result,0,iCount);
mpos+=len;
return result;
}

public int[] ReadIntBlock(int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
int len=GetInt32Size()*iCount;
if(len>miDataTotalLength || mpos>miDataTotalLength-len) throw new OperationException(StringTable.adwg(1990202693));
int[] result=new int[iCount];
NativeMemory.yni(IntPtr.Add(mpDataOffset,mpos),result,0,iCount);
mpos+=len;
return result;
}

public byte[] ReadByteBlock(int iCount)
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
// Bytes are one each, so the count is itself the byte length checked against the remaining space.
if(iCount>miDataTotalLength || mpos>miDataTotalLength-iCount) throw new OperationException(StringTable.adwg(1990202693));
byte[] result=new byte[iCount];
NativeMemory.yni(IntPtr.Add(mpDataOffset,mpos),result,0,iCount);
mpos+=iCount;
return result;
}

public T[] ReadStructBlock<T>(int iCount) where T:struct
{
if(iCount<0) throw new OperationException(StringTable.adwg(1990202726));
int len=Marshal.SizeOf(typeof(T));
// The record size comes from marshalling rules for T, not from the managed size of the type.
if(len*iCount>miDataTotalLength || mpos>miDataTotalLength-len*iCount) throw new OperationException(StringTable.adwg(1990202693));
T[] result=new T[iCount];
if(iCount>0)
{
// The cursor is updated only after every element has been read, and it is left unchanged when the
// count is zero.
int cPos=mpos;
for(int i=0;i<iCount;i++)
{
result[i]=(T)NativeMemory.yms(IntPtr.Add(mpDataOffset,cPos),typeof(T));
cPos+=len;
}
mpos=cPos;
}
return result;
}
#endregion

#region [ Private Methods ]

private Stream ReadStream(int iDataLength)
{
// A zero length gives a null stream without reading the pointer slot. A negative length throws.
if(iDataLength<=0)
{
if(iDataLength<0) throw new OperationException(StringTable.adwg(1990202660));
return null;
}
return WrapStream(ReadHandle(),iDataLength);
}

private static Stream ReadStreamAt(IntPtr pData, int iDataLength)
{
if(iDataLength<=0)
{
if(iDataLength<0) throw new OperationException(StringTable.adwg(1990202660));
return null;
}
// pData is a slot holding the data pointer, which is read before the stream is opened over
// iDataLength bytes.
return OpenStream(NativeMemory.yna(pData),iDataLength);
}

private static Stream WrapStream(IntPtr ipData, int iDataLength)
{
if(iDataLength<=0)
{
if(iDataLength<0) throw new OperationException(StringTable.adwg(1990202660));
return null;
}
return OpenStream(ipData,iDataLength);
}

private static Stream OpenStream(IntPtr ipData, int iDataLength)
{
return NativeMemory.ynw(ipData,iDataLength);
}

private static int GetPointerSize()
{
// 4 in a 32-bit process and 8 in a 64-bit one; every handle and string slot in the layout scales
// with it.
return Marshal.SizeOf(typeof(IntPtr));
}

private static int GetInt32Size()
{
return Marshal.SizeOf(typeof(int));
}

private static int GetDoubleSize()
{
return Marshal.SizeOf(typeof(double));
}
#endregion
}
#endregion

internal sealed partial class StyledElement2 : Element
{
#region [ Constructors ]

public StyledElement2()
{
// Every other constructor chains here, so algc(true) runs before any of their own checks.
algc(true);
}

public StyledElement2(Atom atom, ParseContext context) : this()
{
if(!IsCompatible(atom,context))
{
// The atom and context are checked against IsCompatible, and construction is refused when they do
// not match.
throw new ArgumentException(StringTable.adwg(1990498551));
}
}

public StyledElement2(ParseContext context) : this()
{
if(!__nd9102399f31803ef01d79549(context))
{
throw new ArgumentException(StringTable.adwg(1990500139));
}
}

public StyledElement2(Element source, InitMode iMode = default(InitMode)) : this()
{
// Undo repeats the default algc(true). Redo overrides it with algc(false). Any other mode keeps
// the default.
if(iMode==InitMode.Undo)
{
algc(true);
}
if(iMode==InitMode.Redo)
{
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
#endregion

#region [ Public Methods ]

public override bool IsCompatible(Atom atom, ParseContext context)
{
// Requires both the base check and algo() being an AtomDictionary.
return base.IsCompatible(atom,context) && (object)algo() is AtomDictionary;
}

internal override void CollectFieldNames(List<string> a)
{
base.CollectFieldNames(a);
// Five of the element's own entry names are added after the base class's names.
a.AddRange(new string[]{StringTable.adwg(1990488045),StringTable.adwg(1990487697),StringTable.adwg(1990485719),StringTable.adwg(1990480253),StringTable.adwg(1990500214)});
}

public override ElementFlags LookupKind(string name)
{
ElementFlags result=base.LookupKind(name);
// A non-zero base result takes precedence. Otherwise, a null name or any name outside the twelve
// below returns 0.
if(result!=0) return result;
if(name!=null)
{
if(name==StringTable.adwg(1990524616)
|| name==StringTable.adwg(1990487697)
|| name==StringTable.adwg(1990500214)
|| name==StringTable.adwg(1990497437)
|| name==StringTable.adwg(1990480257)
|| name==StringTable.adwg(1990488045)
|| name==StringTable.adwg(1990480276)
|| name==StringTable.adwg(1990480253)
|| name==StringTable.adwg(1990480285)
|| name==StringTable.adwg(1990485719)
|| name==StringTable.adwg(1990497465)
|| name==StringTable.adwg(1990497451))
{
result=ElementFlags.Field;
}
}
return result;
}

public override void Serialize(ElementWriter writer)
{
try
{
// If the writer declines the element, nothing is written, but the finally block still clears algk
// and notifies the writer.
if(!writer.__n44b977c5a62e178b77d1971d((Element)this))
{
return;
}
base.Serialize(writer);
algk(writer);
// Each entry is introduced by its name and then its value. The names here match those that
// LookupKind reports as fields.
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
string key=GetKey();
// The key is written only when it is non-null and differs from the string-table entry it is
// compared with.
if(!(key==StringTable.adwg(1990482692)) && key!=null)
{
writer.__nb37deacc37298ade0c624e89(key);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488045));
int? count=GetCount();
if(!count.HasValue)
{
writer.__n939bf9a9f8b22deef6899a7c();
}
if(count<0)
{
writer.__nb37deacc37298ade0c624e89(count.ToString());
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
if(GetTitle()==null)
{
writer.__n939bf9a9f8b22deef6899a7c();
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485719));
StyledElement2 primary=GetPrimary();
if(primary!=null)
{
// Before each child element is serialized, algj()'s call is made when the child's algn() is null
// and this element's algj() is present.
if(primary.algn()==null && algj()!=null)
{
algj().__ne3881a5bc3975940b2d1c5f9();
}
primary.Serialize(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480253));
StyledElement2 secondary=GetSecondary();
if(secondary!=null)
{
if(secondary.algn()==null && algj()!=null)
{
algj().__ne3881a5bc3975940b2d1c5f9();
}
secondary.Serialize(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500214));
StyledElement2 tertiary=GetTertiary();
if(tertiary!=null)
{
if(tertiary.algn()==null && algj()!=null)
{
algj().__ne3881a5bc3975940b2d1c5f9();
}
tertiary.Serialize(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480276));
TextFormField elementList=GetElementList();
if(elementList!=null)
{
elementList.WriteTo(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497437));
GetSubject();
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497465));
GetAuthor();
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497451));
GetCreator();
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480285));
ActionsElement elementBox=GetElementBox();
if(elementBox!=null)
{
if(elementBox.algn()==null && algj()!=null)
{
algj().__ne3881a5bc3975940b2d1c5f9();
}
elementBox.__nb9b449f3254bc431ac4e9941(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480257));
IList<double> values=GetSampleValues();
if(values!=null)
{
int valueCount=values.Count;
try
{
// SampleValues.algk gets algj() only while the values are walked, and the inner finally resets it
// to null even if reading a value throws.
SampleValues.algk(algj());
for(int i=0;i<valueCount;i++)
{
_=values[i];
}
}
finally
{
SampleValues.algk(null);
}
}
return;
}
catch(Exception ex)
{
// Any exception is passed to the writer with this element and is not rethrown, so Serialize itself
// does not throw from this block.
writer.__n5af374e949600c2c55db5594(this,ex);
return;
}
finally
{
// Runs on every exit path, including the early return and the caught exception.
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}
}

public string GetKey()
{
// Each accessor pair reads or writes one named entry. The pair used (alhb/alhc, alhd/alhe,
// alhh/alhi) differs with the value's type.
return alhb(StringTable.adwg(1990524616));
}

public void SetKey(string value)
{
alhc(StringTable.adwg(1990524616),value);
}

public int? GetCount()
{
return alhd(StringTable.adwg(1990488045));
}

public void SetCount(int? value)
{
alhe(StringTable.adwg(1990488045),value);
}

public string GetTitle()
{
return alhh(StringTable.adwg(1990487697));
}

public void SetTitle(string value)
{
alhi(StringTable.adwg(1990487697),value);
}

public string GetSubject()
{
return alhh(StringTable.adwg(1990497437));
}

public void SetSubject(string value)
{
alhi(StringTable.adwg(1990497437),value);
}

public string GetAuthor()
{
return alhh(StringTable.adwg(1990497465));
}

public void SetAuthor(string value)
{
alhi(StringTable.adwg(1990497465),value);
}

public string GetCreator()
{
return alhh(StringTable.adwg(1990497451));
}

public void SetCreator(string value)
{
alhi(StringTable.adwg(1990497451),value);
}

public override void Reset()
{
// After the base reset, all six child references held by this class are cleared.
base.Reset();
Primary=null;
Secondary=null;
Tertiary=null;
ElementList=null;
ElementBox=null;
SampleValues=null;
}
#endregion

#region [ Protected Fields ]

/// <summary>
/// The child references below are hidden from the debugger's variable views and set back to null by
/// Reset.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected StyledElement2 Primary;

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected StyledElement2 Secondary;

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected StyledElement2 Tertiary;

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected TextFormField ElementList;

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected ActionsElement ElementBox;

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> SampleValues;
#endregion
}
