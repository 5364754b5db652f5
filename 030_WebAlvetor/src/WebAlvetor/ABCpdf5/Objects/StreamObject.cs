using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// <para>A PDF data stream.</para>
	/// </summary>
	[Description("A PDF data stream."), Category("Component")]
	internal class StreamObject : IndirectObject
	{
		#region public and/or internal members
		#endregion

		#region protected and cached members
		#endregion

		#region member factory methods

		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}


		#endregion

		#region constructors
		#endregion

		#region destructors
		#endregion

		#region properties
		/// <summary>
		/// <para>The number of bytes of encoded stream data.</para>
		/// </summary>
		[Description("The number of bytes of encoded stream data."), Category("Settings")]
		public int Length
		{
			get
			{
				// Gives the encoded size, which can differ from the length returned by GetData
				// when the stream is compressed.
				int v = mIndirectObject.get_PropInt32(ObjectMethod.Length, 0);
				GC.KeepAlive(this);
				return v;
			}
		}

		/// <summary>
		/// <para>Whether the stream data is compressed or otherwise encoded.</para>
		/// </summary>
		[Description("Whether the stream data is compressed or otherwise encoded."), Category("Settings")]
		public bool Compressed 
		{
			get
			{
				int v = mIndirectObject.get_PropInt32(ObjectMethod.Encoded, 0);
				GC.KeepAlive(this);
				return (v != 0);
			}
		}

		/// <summary>
		/// <para>Get the raw binary content of the stream.</para>
		/// </summary>
		[Description("Get the raw binary content of the stream."), Category("Settings")]
		public byte[] GetData()
		{
			// The null and zero arguments request the whole stream with no offset or length limit.
			byte[] v = ObjectUtils.GetPropData(mIndirectObject, ObjectMethod.Data, 0, null, 0, null);
			GC.KeepAlive(this);
			return v;
		}

		/// <summary>
		/// <para>Set the raw binary content of the stream.</para>
		/// </summary>
		[Description("Set the raw binary content of the stream."), Category("Settings")]
		public void SetData(byte[] value)
		{
			// A null array is passed with length 0.
			ObjectUtils.SetPropData(mIndirectObject, ObjectMethod.Data, 0, value, 0, value == null ? 0 : value.Length);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// <para>Get the raw content of the stream as a string.</para>
		/// </summary>
		[Description("Get the raw content of the stream as a string."), Category("Settings")]
		public string GetText()
		{
			string v = mIndirectObject.get_PropString(ObjectMethod.Data, 0);
			GC.KeepAlive(this);
			return v;
		}

		/// <summary>
		/// <para>Set the raw content of the stream as a string.</para>
		/// </summary>
		[Description("Set the raw content of the stream as a string."), Category("Settings")]
		public void SetText(string value)
		{
			mIndirectObject.set_PropString(ObjectMethod.Data, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// <para>Compress the data in the stream.</para>
		/// </summary>
		[Description("Compress the data in the stream."), Category("Settings")]
		public void Compress()
		{
			// This is a command issued through a property read; the returned value is discarded,
			// so a failed compress is not reported.
			mIndirectObject.get_PropInt32(ObjectMethod.Compress, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// <para>Decompress the data in the stream.</para>
		/// </summary>
		[Description("Decompress the data in the stream."), Category("Settings")]
		public bool Decompress()
		{
			int v = mIndirectObject.get_PropInt32(ObjectMethod.Decompress, 0);
			GC.KeepAlive(this);
			// A non-zero native result means the decompression succeeded; callers should check it.
			return (v != 0);
		}

		/// <summary>
		/// <para>Clear the data and compression settings for the stream.</para>
		/// </summary>
		[Description("Clear the data and compression settings for the stream."), Category("Settings")]
		public void ClearData()
		{
			// This also runs as a property read with its result ignored, and it clears both the
			// data and the compression settings.
			mIndirectObject.get_PropInt32(ObjectMethod.ClearData, 0);
			GC.KeepAlive(this);
		}

		#endregion

		#region methods

		#endregion

		#region static helpers

		internal static new StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
		}

		#endregion
	}
}
