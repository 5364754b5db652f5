using System.Diagnostics;
using System.ComponentModel;

namespace WebAlvetor.ImageGlue7{
	/// <summary>
	/// An individual Image Resource Block.
	/// </summary>
	[Category("Component")]
	[Description("An individual Image Resource Block.")]
	[DebuggerDisplay("ID = {ID} {(Name == null) || (Name.Length == 0) ? \"\" : \"\\\"\" + Name + \"\\\"\",nq}")]
	public sealed class PhotoshopRecord{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal short mID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string mName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal byte[] mData;

		/// <summary>
		/// The arrays and strings are stored as given, not copied, so a caller that later changes
		/// the byte array changes this record too.
		/// </summary>
		internal PhotoshopRecord(short id,string name, byte[] data){
			mID = id;
			mName = name;
			mData = data;
		}
					

		/// <summary>
		/// The IRB resource ID.
		/// </summary>
		[Category("Settings")]
		[Description("The IRB resource ID.")]
		public short ID{
			get {return mID;}
			set {mID = value;}
		}

		/// <summary>
		/// The IRB resource name.
		/// </summary>
		[Category("Settings")]
		[Description("The IRB resource name.")]
		public string Name{
			get {return mName;}
			set {mName = value;}
		}

		/// <summary>
		/// The IRB resource data.
		/// </summary>
		[Category("Settings")]
		[Description("The IRB resource data.")]
		public byte[] Data{
			get {return mData;}
			// Assigning replaces the reference only; no length or null check is made here.
			set {mData = value;}
		}
	}
}
