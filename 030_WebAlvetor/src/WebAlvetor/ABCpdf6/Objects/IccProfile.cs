using System;
using WebAlvetor.ABCpdf8.Internal;
using ComponentModel = System.ComponentModel;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// An ICC Color Profile.
	/// </summary>
    [ComponentModel.Description("An ICC Color Profile.")]
    [ComponentModel.Category("Component")]
	internal class IccProfile : StreamObject
    {
        internal IccProfile(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf8.Objects.ObjectSoup objects)
        : base(inIndirectObject, objects) { }

		/// <summary>
		/// IccProfile constructor.
		/// </summary>
        [ComponentModel.Description("IccProfile constructor.")]
        [ComponentModel.Category("Settings")]
        public IccProfile(ObjectSoup soup, string path)
			: base(path, "IccProfile")
		{
			// The profile is added to the soup only after base construction has validated and
			// stored the data.
			if (soup!=null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// IccProfile constructor.
		/// </summary>
        [ComponentModel.Description("IccProfile constructor.")]
        [ComponentModel.Category("Settings")]
        public IccProfile(ObjectSoup soup, byte[] data)
			: base(data, "IccProfile")
		{
			if (soup!=null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// Set the raw binary content of the stream.
		/// </summary>
        [ComponentModel.Description("Set the raw binary content of the stream.")]
        [ComponentModel.Category("Settings")]
        public override void SetData(byte[] value)
		{
			// compressed data is not permitted
			if (Compressed)
			{
				throw PDFException.Create("ICC Profiles must be uncompressed.");
			}
			// check length
			if (value.Length<128)
			{
				throw PDFException.Create("ICC Profile too small.");
			}
			// check for 'acsp' marker
			if (value[36]!=(byte)0x61 || value[37]!=(byte)0x63 ||
				value[38]!=(byte)0x73 || value[39]!=(byte)0x70)
			{
				throw PDFException.Create("ICC Profile invalid.");
			}
			// pass on
			base.SetData(value);
			GC.KeepAlive(this);
		}

		internal bool UpdateProfile()
		{
			ObjectMethod propid = ObjectMethod.SetProfile;
			// The property read applies the stored data as the profile; nonzero means success.
			int val = mIndirectObject.get_PropInt32(propid,0);
			GC.KeepAlive(this);
			return (val!=0);
		}

		/// <summary>
		/// Convert a list of global IDs into a list of IccProfile objects.
		/// </summary>
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<IccProfile>(inIDs,inObjects);
		}
    }
}
