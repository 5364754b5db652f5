using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Operations;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Represents a PDF Data Stream.</summary>
	[Description("A PDF data stream.")]
	[Category("Component")]
	internal class StreamObject : IndirectObject
	{
		#region Constructors
		internal	StreamObject ( NIndirectObject inIndirectObject, ObjectSoup objects ) : base ( inIndirectObject, objects ) {}
		/// <summary>
		/// Builds an empty stream whose dictionary has a /Type entry. The type name is inserted as
		/// given, with no escaping.
		/// </summary>
		internal StreamObject ( string type ) : 
			base ( "<</Type /" + type + ">>stream\nendstream\n" ) { }
		
		internal StreamObject ( string path, string type ) : 
			base ( "<</Type /" + type + ">>stream\nendstream\n" ) 
		{
			SetFile(path);
		}
		
		internal StreamObject ( byte[] data, string type ) : 
			base ( "<</Type /" + type + ">>stream\nendstream\n" ) 
		{
			SetData(data);
		}

		/// <summary>StreamObject constructor.</summary>
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject ( ObjectSoup soup ) : 
			base ( "<<>>stream\nendstream\n" ) 
		{ 
			if ( soup != null )
				soup.Add(this);
		}

		/// <summary>StreamObject constructor.</summary>
		[Description("StreamObject constructor.")]
		[Category("Settings")]
		public StreamObject ( ObjectSoup soup, string path ) : 
			base ( "<<>>stream\nendstream\n" ) 
		{ 
			// The file is read before the stream is added to the soup. If the read fails, the
			// error is rethrown and the soup is left unchanged.
			SetFile(path);
			if ( soup != null )
				soup.Add(this);
		}
		
		/// <summary>StreamObject constructor.</summary>
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject ( ObjectSoup soup, byte[] data ) : 
			base ( "<<>>stream\nendstream\n" ) 
		{ 
			SetData(data);
			if ( soup != null )
				soup.Add(this);
		}
		#endregion

		#region Data Properties
		/// <summary>The number of bytes of encoded stream data.</summary>
		[Description("The number of bytes of encoded stream data.")]
		[Category("Settings")]
		public int			Length { 
			get { 
				// Counts the encoded bytes, so after a Compress call this is the compressed size,
				// not the decoded size.
				int n = mIndirectObject.get_PropInt32 ( ObjectMethod.Length, 0 );
				GC.KeepAlive(this);
				return n;	}}
		
		/// <summary>Whether the stream data is compressed or otherwise encoded.</summary>
		[Description("Whether the stream data is compressed or otherwise encoded.")]
		[Category("Settings")]
		public bool			Compressed { 
			get {
				int n = mIndirectObject.get_PropInt32 ( ObjectMethod.Encoded, 0 );
				GC.KeepAlive(this);
				return n != 0;	}}

		/// <summary>The primary compression type.</summary>
		/// <remarks>Values that are not a defined <see cref="CompressionType"/> are reported as <see cref="CompressionType.Unknown"/>.</remarks>
		[Category("Settings")]
		[Description("The primary compression type.")]
		public CompressionType
							Compression { 
			get {
				int n = mIndirectObject.get_PropInt32 ( ObjectMethod.EncodingFormat, 0 );
				GC.KeepAlive(this);
				// Native codes with no matching enum member are mapped to Unknown rather than cast
				// directly.
				return Enum.IsDefined ( typeof ( CompressionType ), n ) ? (CompressionType) n : CompressionType.Unknown;	}}

		/// <summary>All compression types, ordered in terms of the complete decompression sequence required for the stream.</summary>
		[Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		[Category("Settings")]
		[SuppressMessage(FxCopRules.Design, FxCopRules.ReturnArraysInsteadOfCollections )]
		public CompressionType[]
							Compressions { 
			get {
				// One byte per filter, in decode order. Unlike Compression, these bytes are cast
				// with no check that they are defined values.
				byte[] d = ObjectUtils.GetPropData(mIndirectObject, ObjectMethod.AllEncodingFormats, 0, null, 0, null );
				CompressionType[] t = new CompressionType[d.Length];
				for ( int i = 0; i < d.Length; ++i )
					t[i] = (CompressionType) d[i];
				GC.KeepAlive(this);
				return t;	}}

		#endregion

		#region Setters
		/// <summary>Get the raw binary content of the stream.</summary>
		[Category("Settings")]
		[Description("Get the raw binary content of the stream.")]
		public byte[]		GetData () 
		{ 
			byte[] b = ObjectUtils.GetPropData(mIndirectObject, ObjectMethod.Data, 0, null, 0, null ); 
			GC.KeepAlive(this);
			return b;
		}
		
		/// <summary>Set the raw binary content of the stream.</summary>
		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public virtual void	SetData	( byte[] value )
		{
			// A null array is sent with a count of 0.
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.Data, 0, value, 0, value == null ? 0 : value.Length );
			GC.KeepAlive(this);
		}
		
		/// <summary>Set the raw binary content of the stream.</summary>
		[SuppressMessage(FxCopRules.Design, FxCopRules.MarkParametersAsConst )]
		[Description("Set the raw binary content of the stream.")]
		[Category("Settings")]
		internal virtual unsafe void	SetData	( byte[] value, int index, int count )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.Data, 0, value, index, count);
			GC.KeepAlive(this);
		}
		
		/// <summary>Set the raw binary content of the stream.</summary>
		[Description("Set the raw binary content of the stream.")]
		[Category("Settings")]
		internal	virtual void	SetData	( IntPtr value, int count )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.Data, 0, value, count );
			GC.KeepAlive(this);
		}
		
		/// <summary>Append to the raw binary content of the stream.</summary>
		[SuppressMessage(FxCopRules.Design, FxCopRules.MarkParametersAsConst )]
		[Category("Settings")]
		[Description("Append to the raw binary content of the stream.")]
		internal	virtual unsafe void	AppendData	( byte[] value )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.AppendData, 0, value, 0, value == null ? 0 : value.Length);
			GC.KeepAlive(this);
		}
		
		/// <summary>Append to the raw binary content of the stream.</summary>
		[Category("Settings")]
		[Description("Append to the raw binary content of the stream.")]
		internal	virtual unsafe void	AppendData	( byte[] value, int index, int count )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.AppendData, 0, value, index, count);
			GC.KeepAlive(this);
		}
		
		/// <summary>Append to the raw binary content of the stream.</summary>
		[Description("Append to the raw binary content of the stream.")]
		[Category("Settings")]
		internal	virtual void	AppendData	( IntPtr value, int count )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.AppendData, 0, value, count);
			GC.KeepAlive(this);
		}
				
		/// <summary>Set the raw binary content of the stream to count bytes of uninitialized data.</summary>
		[SuppressMessage(FxCopRules.Design, FxCopRules.MarkParametersAsConst )]
		[Category("Settings")]
		[Description("Set the raw binary content of the stream to count bytes of uninitialized data.")]
		internal	virtual void	ResetData	( int count )
		{
			// A negative count is clamped to 0. The new bytes are left uninitialized, so the
			// caller must fill them, for example with CopyData.
			mIndirectObject.set_PropInt32 ( ObjectMethod.ResetData, 0, Math.Max(0, count) );
			GC.KeepAlive(this);
		}

		/// <summary>Overwrite the raw binary content of the stream.</summary>
		[Category("Settings")]
		[Description("Overwrite the raw binary content of the stream.")]
		internal	virtual void	CopyData	( int dataIndex, byte[] value )
		{
			// Overwrites existing bytes starting at dataIndex in the stream. Null sends a count of
			// 0.
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.CopyData, dataIndex, value, 0, value == null ? 0 : value.Length );
			GC.KeepAlive(this);
		}
		
		/// <summary>Overwrite the raw binary content of the stream.</summary>
		[Description("Overwrite the raw binary content of the stream.")]
		[Category("Settings")]
		[SuppressMessage(FxCopRules.Design, FxCopRules.MarkParametersAsConst )]
		internal	virtual unsafe void	CopyData	( int dataIndex, byte[] value, int index, int count )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.CopyData, dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		/// <summary>Overwrite the raw binary content of the stream.</summary>
		[Description("Overwrite the raw binary content of the stream.")]
		[Category("Settings")]
		internal	virtual void	CopyData	( int dataIndex, IntPtr value, int count )
		{
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.CopyData, dataIndex, value, count);
			GC.KeepAlive(this);
		}
		
		/// <summary>Copy the raw binary content of the stream to an array.</summary>
		[SuppressMessage(FxCopRules.Design, FxCopRules.MarkParametersAsConst )]
		[Description("Copy the raw binary content of the stream to an array.")]
		[Category("Settings")]
		internal	virtual unsafe void	CopyDataTo	( int dataIndex, byte[] value, int index, int count )
		{
			ObjectUtils.GetPropData(mIndirectObject, ObjectMethod.Data, 0, value, index, count );
			GC.KeepAlive(this);
		}
		
		/// <summary>Set the raw binary content of the stream from data embedded in a file.</summary>
		[Description("Set the raw binary content of the stream from data embedded in a file.")]
		[Category("Settings")]
		public void			SetFile		( string path )
		{
			// Any read error is rethrown through PDFException.Transcode, so callers get one
			// exception family.
			byte[] d;
			try 
			{
				d = FileUtils.ReadDataFromFile(path);
			}
			catch ( Exception error ) 
			{
				throw PDFException.Transcode(error);
			}

			SetData(d);
		}
		
		/// <summary>Get the raw content of the stream as a string.</summary>
		[Category("Settings")]
		[Description("Get the raw content of the stream as a string.")]
		public string		GetText () 
		{ 
			string s = mIndirectObject.get_PropString ( ObjectMethod.Data, 0 );
			GC.KeepAlive(this);
			return s;
		}

		/// <summary>Set the raw content of the stream as a string.</summary>
		[Category("Settings")]
		[Description("Set the raw content of the stream as a string.")]
		public void			SetText ( string value )
		{ 
			mIndirectObject.set_PropString ( ObjectMethod.Data, 0, value );
			GC.KeepAlive(this);
		}

		/// <summary>Compress the data in the stream.</summary>
		[Description("Compress the data in the stream.")]
		[Category("Settings")]
		public void			Compress () 
		{
			// The native call does its work when the property is read. The returned value is
			// discarded.
			mIndirectObject.get_PropInt32 ( ObjectMethod.Compress, 0 );
			GC.KeepAlive(this);
		}
		
		/// <summary>Compress the data in the stream using Flate compression.</summary>
		[Description("Compress the data in the stream using Flate compression.")]
		[Category("Settings")]
		public bool	CompressFlate ()
		{
			return CompressFlate ( false );
		}
		
		/// <summary>Compress the data in the stream using Flate compression.</summary>
		[Description("Compress the data in the stream using Flate compression.")]
		[Category("Settings")]
		public bool	CompressFlate ( bool force )
		{
			// force is sent as 1 or 0. The result is true when the native call returns nonzero.
			int p = mIndirectObject.get_PropInt32 ( ObjectMethod.CompressFlate, force? 1 : 0 );
			GC.KeepAlive(this);
			return p != 0;
		}
		
		/// <summary>Compress the data in the stream using ASCII Hex compression.</summary>
		[Description("Compress the data in the stream using ASCII Hex compression.")]
		[Category("Settings")]
		public bool	CompressAsciiHex ()
		{
			return CompressAsciiHex ( false );
		}
		
		/// <summary>Compress the data in the stream using ASCII Hex compression.</summary>
		[Description("Compress the data in the stream using ASCII Hex compression.")]
		[Category("Settings")]
		public bool	CompressAsciiHex ( bool force )
		{
			int p = mIndirectObject.get_PropInt32 ( ObjectMethod.CompressAsciiHex, force ? 1 : 0 );
			GC.KeepAlive(this);
			return p != 0;
		}
		
		/// <summary>Compress the data in the stream using ASCII85 (Base85) compression.</summary>
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		[Category("Settings")]
		public bool	CompressAscii85 ()
		{
			return CompressAscii85 ( false );
		}
		
		/// <summary>Compress the data in the stream using ASCII85 (Base85) compression.</summary>
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		[Category("Settings")]
		public bool	CompressAscii85 ( bool force )
		{
			int p = mIndirectObject.get_PropInt32 ( ObjectMethod.CompressAscii85, force ? 1 : 0 );
			GC.KeepAlive(this);
			return p != 0;
		}
		
		/// <summary>Compress the data in the stream using run length compression.</summary>
		[Description("Compress the data in the stream using run length compression.")]
		[Category("Settings")]
		public bool	CompressRunLength ()
		{
			return CompressRunLength ( false );
		}
		
		/// <summary>Compress the data in the stream using run length compression.</summary>
		[Category("Settings")]
		[Description("Compress the data in the stream using run length compression.")]
		public bool	CompressRunLength ( bool force )
		{
			int p = mIndirectObject.get_PropInt32 ( ObjectMethod.CompressRunLength, force ? 1 : 0 );
			GC.KeepAlive(this);
			return p != 0;
		}
		
		/// <summary>Decompress the data in the stream.</summary>
		[Description("Decompress the data in the stream.")]
		[Category("Settings")]
		public bool	Decompress ()
		{
			// The result is true when the native call returns nonzero.
			int p = mIndirectObject.get_PropInt32 ( ObjectMethod.Decompress, 0 );
			GC.KeepAlive(this);
			return p != 0;
		}
		

		/// <summary>Clear the data and compression settings for the stream.</summary>
		[Category("Settings")]
		[Description("Clear the data and compression settings for the stream.")]
		public void			ClearData () 
		{
			// Like Compress, the action runs through a property read whose result is ignored.
			mIndirectObject.get_PropInt32 ( ObjectMethod.ClearData, 0 );
			GC.KeepAlive(this);
		}

		/// <summary>Clear the cached, decompressed data for the stream.</summary>
		[Category("Settings")]
		[Description("Clear the cached, decompressed data for the stream.")]
		public void ClearCachedDecompressed ()
		{
			// Only the cached decoded copy is dropped. The stream's stored data is untouched.
			ClearStreamRawData();
		}
		#endregion

		#region Make Constructor
		[SuppressMessage(FxCopRules.Design, FxCopRules.ReturnArraysInsteadOfCollections)]
		internal	static	new	StreamObject[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			// The cast is redundant, because the generic call already returns StreamObject[].
			// Entries that are not streams are null.
			return (StreamObject[]) MakeArray<StreamObject>( inIDs, inObjects );
		}
		#endregion
	}
}
