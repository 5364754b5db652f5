/*
 * Opens a read-only stream over Data from BufferOffset up to the end index BufferLength. When
 * BufferLength is zero, those bounds are first located with FindJpegStart. When a separate
 * DataBuffer has content, its bytes are combined with Data through DecodingStream.
 */
using System;
using System.IO;

internal sealed partial class ContentStreamSource:StreamBase{
public DataBuffer Buffer;
public int BufferOffset;
public int BufferLength;
public ContentStreamSource(){
}
public override ElementKind2 Kind(){
return ElementKind2.Image;}
public override int Position(){{
return this.BufferOffset;}
}
public Stream OpenStream(){
DataBuffer buffer=this.Buffer;
if(buffer==null){{
return null;}
}
if(buffer.size<=0){
if(buffer.size<0){{
return null;}
}
if(buffer.vec.Length!=0&&!StreamBase.FindJpegStart(buffer.vec,0,ref buffer.offset,ref buffer.size)){{
// A size of -1 records a failed scan, so later calls return null without scanning again.
buffer.size=-1;
return null;}
}
}
int length=this.BufferLength;
if(length<=0){
if(length<0){{
return null;}
}
if(!StreamBase.FindJpegStart(this.Data,0,ref this.BufferOffset,ref this.BufferLength)){{
this.BufferLength=-1;
return null;}
}
}
if(buffer.size>0){{
return new StreamBase.DecodingStream(buffer.vec,buffer.offset,buffer.size,this.Data,this.BufferOffset,this.BufferLength);}
}
return new MemoryStream(this.Data,this.BufferOffset,this.BufferLength-this.BufferOffset,false,true);}
}
