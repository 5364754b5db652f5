using System;
using WebAlvetor.ABCpdf8.Internal;
using ComponentModel = System.ComponentModel;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A PDF data stream.
	/// </summary>
    [ComponentModel.Description("A PDF data stream.")]
    [ComponentModel.Category("Component")]
    internal class StreamObject : IndirectObject
    {
        internal StreamObject(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf8.Objects.ObjectSoup objects)
        : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Builds an empty stream whose dictionary holds only the given /Type name.
		/// </summary>
		internal StreamObject(string type)
            : base("<</Type /" + type + ">>stream\nendstream\n")
		{
		}

		internal StreamObject(string path, string type)
			: base("<</Type /" + type + ">>stream\nendstream\n")
		{
			SetFile(path);
		}

		internal StreamObject(byte[] data, string type)
			: base("<</Type /" + type + ">>stream\nendstream\n")
		{
			SetData(data);
		}
        /// <summary>
        /// StreamObject constructor.
        /// </summary>
        [ComponentModel.Description("StreamObject constructor.")]
        [ComponentModel.Category("Settings")]
        public StreamObject(ObjectSoup soup)
            : base("<<>>stream\nendstream\n")
		{
			// A null soup leaves the new object unattached to any document.
			if (soup!=null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// StreamObject constructor.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, string path)
			: base("<<>>stream\nendstream\n")
		{
			// The file is read before the object joins the soup, so a read failure adds nothing to
			// it.
			SetFile(path);
			if (soup!=null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// StreamObject constructor.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, byte[] data)
			: base("<<>>stream\nendstream\n")
		{
			// Data is set before joining the soup, so subclass validation in SetData runs first.
			SetData(data);
			if (soup!=null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// The number of bytes of encoded stream data.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("The number of bytes of encoded stream data.")]
        public int Length
		{
			// Counts the encoded bytes, which differ from the decoded size when the stream is
			// compressed.
			get
			{
				ObjectMethod propid = ObjectMethod.Length;
				int v = mIndirectObject.get_PropInt32(propid,0);
				GC.KeepAlive(this);
				return v;
			}
		}

		/// <summary>
		/// Whether the stream data is compressed or otherwise encoded.
		/// </summary>
        [ComponentModel.Description("Whether the stream data is compressed or otherwise encoded.")]
        [ComponentModel.Category("Settings")]
        public bool Compressed
		{
			get
			{
				ObjectMethod propid = ObjectMethod.Encoded;
				int v = mIndirectObject.get_PropInt32(propid,0);
				GC.KeepAlive(this);
				return (v!=0);
			}
		}

		/// <summary>
		/// The primary compression type.
		/// </summary>
        [ComponentModel.Description("The primary compression type.")]
        [ComponentModel.Category("Settings")]
        public CompressionType Compression
		{
			get
			{
				ObjectMethod propid = ObjectMethod.EncodingFormat;
				int v = mIndirectObject.get_PropInt32(propid,0);
				GC.KeepAlive(this);
				// Native format codes with no matching enum member are reported as Unknown rather
				// than cast blindly.
				if (!Enum.IsDefined(typeof(CompressionType),v))
				{
					return CompressionType.Unknown;
				}
				return (CompressionType)v;
			}
		}

		/// <summary>
		/// Get the raw binary content of the stream.
		/// </summary>
        [ComponentModel.Description("Get the raw binary content of the stream.")]
        [ComponentModel.Category("Settings")]
        public byte[] GetData()
		{
			ObjectMethod propid = ObjectMethod.Data;
			byte[] data = ObjectUtils.GetPropData(mIndirectObject,propid,0,null,0,null);
			GC.KeepAlive(this);
			return data;
		}

		/// <summary>
		/// Set the raw binary content of the stream.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] value)
		{
			ObjectMethod propid = ObjectMethod.Data;
			// A null array is passed with length zero.
			ObjectUtils.SetPropData(mIndirectObject,propid,0,value,0,(value==null?0:value.Length));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the raw binary content of the stream from data embedded in
		/// a file.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("Set the raw binary content of the stream from data embedded in a file.")]
        public void SetFile(string path)
		{
			byte[] data;
			try
			{
				data = FileUtils.ReadDataFromFile(path);
			}
			catch (Exception e)
			{
				// Any file read error is rethrown as a PDFException, so callers handle a single
				// exception type.
				throw PDFException.Transcode(e);
			}
			SetData(data);
		}

		/// <summary>
		/// Get the raw content of the stream as a string.
		/// </summary>
        [ComponentModel.Description("Get the raw content of the stream as a string.")]
        [ComponentModel.Category("Settings")]
        public string GetText()
		{
			ObjectMethod propid = ObjectMethod.Data;
			string s = mIndirectObject.get_PropString(propid,0);
			GC.KeepAlive(this);
			return s;
		}

		/// <summary>
		/// Set the raw content of the stream as a string.
		/// </summary>
        [ComponentModel.Description("Set the raw content of the stream as a string.")]
        [ComponentModel.Category("Settings")]
        public void SetText(string value)
		{
			ObjectMethod propid = ObjectMethod.Data;
			mIndirectObject.set_PropString(propid,0,value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Compress the data in the stream.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("Compress the data in the stream.")]
        public void Compress()
		{
			ObjectMethod propid = ObjectMethod.Compress;
			// The property read itself performs the compression; the returned value is ignored.
			mIndirectObject.get_PropInt32(propid,0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Decompress the data in the stream.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("Decompress the data in the stream.")]
        public bool Decompress()
		{
			ObjectMethod propid = ObjectMethod.Decompress;
			// Nonzero means the native object reported success.
			int val = mIndirectObject.get_PropInt32(propid,0);
			GC.KeepAlive(this);
			return (val!=0);
		}

		/// <summary>
		/// Clear the data and compression settings for the stream.
		/// </summary>
        [ComponentModel.Description("Clear the data and compression settings for the stream.")]
        [ComponentModel.Category("Settings")]
        public void ClearData()
		{
			ObjectMethod propid = ObjectMethod.ClearData;
			// Like Compress, the read acts as a command and the value is ignored.
			mIndirectObject.get_PropInt32(propid,0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Convert a list of global IDs into a list of StreamObject objects.
		/// </summary>
		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<StreamObject>(inIDs,inObjects);
		}
    }
}
