using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Interface;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Internal;
using WebAlvetor.ABCpdf7.Exceptions;

namespace WebAlvetor.ABCpdf7.Objects {
	/// <summary>
	/// A PDF data stream.
	/// </summary>
	[Category("Component"), Description("A PDF data stream.")]
	internal class StreamObject: IndirectObject {
		/// <summary>
		/// StreamObject constructor wrapping an existing indirect object.
		/// </summary>
		internal StreamObject(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject,ObjectSoup objects): base( inIndirectObject, objects ) {
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="type">The stream Type value without "/" character.</param>
		internal StreamObject(string type): base( "<</Type /"+type+">>stream\nendstream\n" ) { }
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="path">The file to use.</param>
		/// <param name="type">The stream Type value without "/" character.</param>
		internal StreamObject(string path,string type): base( "<</Type /"+type+">>stream\nendstream\n" ) {
			// The file is read only after the base constructor has built an empty stream with the
			// given Type, so the data replaces that empty body.
			SetFile( path );
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="data">The stream data to use.</param>
		/// <param name="type">The stream Type value without "/" character.</param>
		internal StreamObject(byte[] data,string type): base( "<</Type /"+type+">>stream\nendstream\n" ) {
			// The data is set after the base constructor has built an empty stream with the given
			// Type; a null array is passed on with a length of zero.
			SetData( data );
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="soup">The soup to add the object to. This may be null.</param>
		[Description("StreamObject constructor."), Category("Settings")]
		public StreamObject(ObjectSoup soup): base( "<<>>stream\nendstream\n" ) {
			// A null soup leaves the object detached, so it is not part of any document until
			// added elsewhere.
			if (soup!=null)
				soup.Add( this );
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="soup">The soup to add the object to. This may be null.</param>
		/// <param name="path">The file to use.</param>
		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup,string path): base( "<<>>stream\nendstream\n" ) {
			// The file is read before the object is added to the soup, so a read failure throws
			// before the soup ever holds a half-built stream.
			SetFile( path );
			if (soup!=null)
				soup.Add( this );
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="soup">The soup to add the object to. This may be null.</param>
		/// <param name="data">The stream data to use.</param>
		[Description("StreamObject constructor."), Category("Settings")]
		public StreamObject(ObjectSoup soup,byte[] data): base( "<<>>stream\nendstream\n" ) {
			SetData( data );
			// Data is set before the object joins the soup, so the soup only receives a stream
			// that already holds its content.
			if (soup!=null)
				soup.Add( this );
		}
		/// <summary>
		/// The number of bytes of encoded stream data.
		/// </summary>
		[Description("The number of bytes of encoded stream data."), Category("Settings")] 
		public int Length{ get { int inout=mIndirectObject.get_PropInt32( WebAlvetor.ABCpdf8.Internal.ObjectMethod.Length,0); GC.KeepAlive(this); return inout;
} } //length
		/// <summary>
		/// Whether the stream data is compressed or otherwise encoded.
		/// </summary>
		[Category("Settings"), Description("Whether the stream data is compressed or otherwise encoded.")] 
		public bool Compressed{ get { int inout=mIndirectObject.get_PropInt32( WebAlvetor.ABCpdf8.Internal.ObjectMethod.Encoded,0); GC.KeepAlive(this); return inout !=0;
} } //compressed
		/// <summary>
		/// The primary compression type.
		/// </summary>
		[Category("Settings"), Description("The primary compression type.")] 
		public CompressionType Compression{ get { int inout=mIndirectObject.get_PropInt32( WebAlvetor.ABCpdf8.Internal.ObjectMethod.EncodingFormat,0); GC.KeepAlive(this); if (!Enum.IsDefined(typeof(CompressionType),inout)) { return CompressionType.Unknown; } return (CompressionType)inout;
} } //compression 
		/// <summary>
		/// Get the raw binary content of the stream.
		/// </summary>
		[Description("Get the raw binary content of the stream."), Category("Settings")]
		public byte[] GetData() {
			 // KeepAlive stops this wrapper from being collected while the native call still uses
			 // its indirect object.
			 byte[] data=WebAlvetor.ABCpdf8.Internal.ObjectUtils.GetPropData(mIndirectObject,WebAlvetor.ABCpdf8.Internal.ObjectMethod.Data,0, null, 0, null ); GC.KeepAlive(this); return data;
		}
		/// <summary>
		/// Set the raw binary content of the stream. 
		/// </summary>
		[Description("Set the raw binary content of the stream."), Category("Settings")]
		public virtual void SetData(byte[] value) {
			 // A null value is sent with a length of zero rather than dereferenced, so passing
			 // null stores empty data.
			 WebAlvetor.ABCpdf8.Internal.ObjectUtils.SetPropData(mIndirectObject, WebAlvetor.ABCpdf8.Internal.ObjectMethod.Data,0,value,0, value==null?0:value.Length); GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the raw binary content of the stream from data embedded in a file.
		/// </summary>
		[Description("Set the raw binary content of the stream from data embedded in a file."), Category("Settings")]
		public void SetFile(string path) {
			byte[] data;

			try {
				// Any failure while reading the file is caught here so that callers see one
				// exception type.
				data = WebAlvetor.ABCpdf8.Internal.FileUtils.ReadDataFromFile(path);
			}
			catch (Exception e) {
				// The caught exception is transcoded and thrown in its place, so SetData is never
				// reached when the read fails.
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Transcode(e);
			}

			SetData( data );
		}
		/// <summary>
		/// Get the raw content of the stream as a string.
		/// </summary>
		[Category("Settings"), Description("Get the raw content of the stream as a string.")]
		public string GetText() {  
			string inout=mIndirectObject.get_PropString( WebAlvetor.ABCpdf8.Internal.ObjectMethod.Data,0); GC.KeepAlive(this); return inout;
		}
		/// <summary>
		/// Set the raw content of the stream as a string. 
		/// </summary>
		[Category("Settings"), Description("Set the raw content of the stream as a string.")]
		public void SetText(string value) {  
			mIndirectObject.set_PropString( WebAlvetor.ABCpdf8.Internal.ObjectMethod.Data,0,value); GC.KeepAlive(this);
		}
		/// <summary>
		/// Compress the data in the stream.
		/// </summary>
		[Description("Compress the data in the stream."), Category("Settings")]
		public void Compress() {
			 // The Compress action is triggered through an integer property read; the returned
			 // value is ignored.
			 mIndirectObject.get_PropInt32( WebAlvetor.ABCpdf8.Internal.ObjectMethod.Compress,0); GC.KeepAlive(this);
		}
		/// <summary>
		/// Decompress the data in the stream.
		/// </summary>
		[Category("Settings"), Description("Decompress the data in the stream.")]  
		public bool Decompress() {
			// A nonzero result from the Decompress action is reported as true.
			int inout=mIndirectObject.get_PropInt32( WebAlvetor.ABCpdf8.Internal.ObjectMethod.Decompress,0); GC.KeepAlive(this); return inout !=0;
		}
		/// <summary>
		/// Clear the data and compression settings for the stream.
		/// </summary>
		[Category("Settings"), Description("Clear the data and compression settings for the stream.")]
		public void ClearData() {
			 // Like Compress, the ClearData action runs through an integer property read whose
			 // result is ignored.
			 mIndirectObject.get_PropInt32( WebAlvetor.ABCpdf8.Internal.ObjectMethod.ClearData,0); GC.KeepAlive(this);
		}
		/// <summary>
		/// Clear the cached, decompressed data for the stream.
		/// </summary>
		[Description("Clear the cached, decompressed data for the stream."), Category("Settings")]
		public void ClearCachedDecompressed() { 
			// Only the cached raw data is dropped; the encoded stream data stays as it is.
			ClearStreamRawData();
		}
		/// <summary>
		/// Make an array of StreamObjects based on an array of IDs.
		/// </summary>
		internal static StreamObject[] MakeArray( int[] inIDs, ObjectSoup inObjects ) {
			// The result is cast to StreamObject[], so the generic helper must return an array of
			// that exact element type.
			return (StreamObject[])IndirectObject.MakeArray<StreamObject>(inIDs,inObjects);
		}
	}
}
