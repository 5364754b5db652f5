namespace WebAlvetor.ABCpdf4.Objects
{
    using System;
    using WebAlvetor.ABCpdf4;

    using WebAlvetor.ABCpdf8.Internal;

    /// <summary>
	/// A PDF stream object with raw data and an accompanying dictionary.
	/// </summary>
	[System.ComponentModel.Description("A PDF data stream.")]
	[System.ComponentModel.Category("Component")]
	internal class StreamObject : IndirectObject
	{
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Get the length of the stream data.
		/// </summary>
		[System.ComponentModel.Description("The number of bytes of encoded stream data.")]
		[System.ComponentModel.Category("Settings")]
		public int Length
		{
			get 
			{ 
				// This is the encoded length, so it differs from GetData().Length once the stream
				// is compressed.
				int returnInt32 = this.mIndirectObject.get_PropInt32(ObjectMethod.Length, 0);
				GC.KeepAlive(this);
				return returnInt32;
			}
		}

		/// <summary>
		/// Get whether compressed or otherwise encoded.
		/// </summary>
		[System.ComponentModel.Description("Whether the stream data is compressed or otherwise encoded.")]
		[System.ComponentModel.Category("Settings")]
		public bool Compressed
		{
			get 
			{ 
				int returnInt32 = this.mIndirectObject.get_PropInt32(ObjectMethod.Encoded, 0);
				GC.KeepAlive(this);
				return returnInt32 == 0 ? false : true;
			}
		}

		/// <summary>
		/// Get the raw contents of the stream.
		/// </summary>
		[System.ComponentModel.Description("Get the raw binary content of the stream.")]
		[System.ComponentModel.Category("Settings")]
		public byte[] GetData()
		{
			byte[] returnByteArray = ObjectUtils.GetPropData(this.mIndirectObject, ObjectMethod.Data, 0, null, 0, null);
			GC.KeepAlive(this);
			return returnByteArray;
		}

		/// <summary>
		/// Set the raw contents of the stream.
		/// </summary>
		[System.ComponentModel.Description("Set the raw binary content of the stream.")]
		[System.ComponentModel.Category("Settings")]
		public void SetData(byte[] value)
		{
			// A null array is passed as zero length, which clears the data rather than failing on
			// value.Length.
			ObjectUtils.SetPropData(this.mIndirectObject, ObjectMethod.Data, 0, value, 0, value == null ? 0 : value.Length);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get the raw contents of the stream as a string.
		/// </summary>
		[System.ComponentModel.Description("Get the raw content of the stream as a string.")]
		[System.ComponentModel.Category("Settings")]
		public string GetText()
		{
			string returnString = this.mIndirectObject.get_PropString(ObjectMethod.Data, 0);
			GC.KeepAlive(this);
			return returnString;
		}

		/// <summary>
		/// Set the raw contents of the stream as a string.
		/// </summary>
		[System.ComponentModel.Description("Set the raw content of the stream as a string.")]
		[System.ComponentModel.Category("Settings")]
		public void SetText(string value)
		{
			this.mIndirectObject.set_PropString(ObjectMethod.Data, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Compress the data in the stream.
		/// </summary>
		[System.ComponentModel.Description("Compress the data in the stream.")]
		[System.ComponentModel.Category("Settings")]
		public void Compress()
		{
			// Compression runs as a side effect of reading this property; the result is ignored.
			this.mIndirectObject.get_PropInt32(ObjectMethod.Compress, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Decompress the data in the stream.
		/// </summary>
		[System.ComponentModel.Description("Decompress the data in the stream.")]
		[System.ComponentModel.Category("Settings")]
		public bool Decompress()
		{
			// Returns whether decompression succeeded; false can mean the encoding was not
			// understood.
			int returnInt32 = this.mIndirectObject.get_PropInt32(ObjectMethod.Decompress, 0);
			GC.KeepAlive(this);
			return returnInt32 == 0 ? false : true;
		}

		/// <summary>
		/// Clear the data and its compression settings from the stream.
		/// </summary>
		[System.ComponentModel.Description("Clear the data and compression settings for the stream.")]
		[System.ComponentModel.Category("Settings")]
		public void ClearData()
		{
			// Like Compress, the action is triggered by a property read whose value is thrown
			// away.
			this.mIndirectObject.get_PropInt32(ObjectMethod.ClearData, 0);
			GC.KeepAlive(this);
		}

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {return (StreamObject[])IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);}
	}
}
