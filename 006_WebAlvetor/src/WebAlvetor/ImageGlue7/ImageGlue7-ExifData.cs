using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7 {

	/// <summary>
	/// Exif metadata.
	/// </summary>
	[Category("Component")]
	[Description("This object allows access to Exif data items.")]
	public sealed partial class ExifData : IEnumerable<ExifRecord>, IDisposable {
		/// <summary>
		/// Wraps a native Exif handle. Records are built on first access and cached. Each record
		/// holds a reference to this object, so it cannot be finalized while any record is
		/// reachable.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NativeExifHandle mExif;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ExifRecord> mRecords;

		/// <summary>
		/// Instances are created internally and filled through LoadInfo.
		/// </summary>
		internal ExifData() {
			mExif = NativeExifHandle.Create();
		}

		/// <summary>
		/// ExifData Destructor.
		/// </summary>
		[Category("Operation")]
		[Description("ExifData Destructor.")]
		~ExifData() {
			// On the finalizer path the records are left alone. A reachable record references this
			// object and would have prevented finalization.
			Dispose(false);
		}

		/// <overloads>
		/// Disposes of the ExifData resources.
		/// </overloads>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Dispose(bool disposing) {
			if (disposing) {
				// Clear the handles of cached records first. Records kept by callers then fail
				// CheckRecord instead of using a freed handle.
				DestroyRecords();
			}
			// Only a handle that is not IsSatisfied is freed, and it is then reset. A second
			// Dispose or a later finalizer run frees nothing twice.
			if (!mExif.IsSatisfied()) {
				mExif.Free();
				mExif=default;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Combines an existing JPEG with the current Exif information.
		/// </summary>
		/// <param name="inPath">The path of the JPEG file to embed within.</param>
		/// <returns>The path of the file.</returns>
		[Category("Operation")]
		[Description("Combines an existing JPEG with the current Exif information.")]
		public string Embed(string inPath) {
			string aError=null;
			mExif.EmbedString(inPath,out aError);
			// Keeps this object, and with it the finalizer that frees the handle, alive until the
			// native call has returned.
			GC.KeepAlive(this);
			if (aError!=null) {
				throw IGException.Create(aError);
			}
			return inPath;
		}
		/// <summary>
		/// Combines an existing JPEG with the current Exif information.
		/// </summary>
		/// <param name="inData">The data of the JPEG file to embed within.</param>
		/// <returns>Data of the combined JPEG.</returns>
		[Category("Operation")]
		[Description("Combines an existing JPEG with the current Exif information.")]
		public byte[] Embed(byte[] inData) {
			IntPtr aData;
			int aLength;
			string aError=null;
			// The returned buffer is released with NativeFree.FreeData in the finally block, after
			// copying or on failure.
			mExif.EmbedData(inData,inData.Length,out aData,out aLength,out aError);
			if(aError!=null) {
				throw IGException.Create(aError);
			}
			try {
				// A negative length is treated as zero, so the result is an empty array rather
				// than an allocation error.
				if (aLength<0) {
					aLength = 0;
				}
				byte[] aOut = new byte[aLength];
				if(aData!=IntPtr.Zero) {
					System.Runtime.InteropServices.Marshal.Copy(aData,aOut,0,aLength);
				}
				return aOut;
			} catch(Exception aEx) {
				throw IGException.Transcode(aEx,false);
			} finally {
				global::NativeFree.FreeData(aData);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Returns false when the native load reports an error. A null image, or one without a
		/// RealImage, throws instead.
		/// </summary>
		internal bool LoadInfo(XImage inImg) {
			if (inImg==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42341275));
			}
			if (inImg.RealImage==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42341282));
			}

			string aError=null;
			mExif.LoadInfo(inImg.RealImage.Engine,out aError);
			GC.KeepAlive(this);
			// The engine belongs to RealImage, so that object is kept alive until the native load
			// returns.
			GC.KeepAlive(inImg.RealImage);
			return (aError==null);
		}

		/// <summary>
		/// Builds the record cache once, sized from Count at that moment; later calls reuse the
		/// list.
		/// </summary>
		private void CreateRecords() {
			if(mRecords==null) {
				int aCount = this.Count;
				List<ExifRecord> aDest = new List<ExifRecord>( aCount );
				// Records are taken in the order the handle yields them, with SetIter(1) before
				// the first and SetIter(2) after each. List index follows that order.
				mExif.SetIter(1);
				for(int i=0;i<aCount;i++) {
					ExifRecordHandle aRec = mExif.GetRecord();
					// If any record cannot be read the whole build fails, and no partial list is
					// cached because mRecords is only assigned at the end.
					if(aRec.IsSatisfied()) {
						throw IGException.Create(ManifestStrings.ResolveString(-42397054));
					}
					aDest.Add(new ExifRecord(aRec,this));
					mExif.SetIter(2);
				}
				GC.KeepAlive(this);
				mRecords=aDest;
			}
		}
		/// <summary>
		/// Invalidates the cached records. Callers still holding one get an exception from
		/// CheckRecord.
		/// </summary>
		private void DestroyRecords() {
			if(mRecords!=null) {
				foreach(var aRec in mRecords) {
					aRec.mRecord=default;
				}
				mRecords=null;
			}
		}

		/// <summary>
		/// aLen is used as returned. A null pointer yields a zero-filled array of that length.
		/// </summary>
		private byte[] GetData(ExifDataPart whichData) {
			IntPtr aPtr;
			int aLen;
			mExif.GetData((int)whichData,out aPtr,out aLen);
			GC.KeepAlive(this);
			try {
				byte[] aBuf = new byte[ aLen ];
				if(aPtr!=IntPtr.Zero) {
					System.Runtime.InteropServices.Marshal.Copy(aPtr,aBuf,0,aLen);
				}
				return aBuf;
			} catch(Exception aEx) {
				throw IGException.Transcode(aEx,false);
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
		/// <summary>
		/// Returns an iterator for the metadata records.
		/// </summary>
		[Category("Operation")]
		[Description("Returns an iterator for the metadata records.")]
		public IEnumerator<ExifRecord> GetEnumerator() {
			this.CreateRecords();
			return mRecords.GetEnumerator();
		}

		/// <overloads>
		/// Access to individual Exif Records.
		/// </overloads>
		/// <param name="inIndex">An enumerator index.</param>
		/// <returns>The Exif record.</returns>
		[Category("Settings")]
		[Description("Access to individual Exif Records.")]
		public ExifRecord this[int inIndex] {
			get {
				// The negative check runs before the cache is built, so a bad index fails without
				// any native calls.
				if (inIndex<0) {
					throw IGException.Create(ManifestStrings.ResolveString(-42396954));
				}
				this.CreateRecords();
				if (inIndex>=mRecords.Count) {
					throw IGException.Create(ManifestStrings.ResolveString(-42396992));
				}
				return mRecords[inIndex];
			}
		}
		/// <summary>
		/// Access to individual Exif Records.
		/// </summary>
		/// <param name="inName">The name of the Exif record.</param>
		[Category("Settings")]
		[Description("Access to individual Exif Records.")]
		public ExifRecord this[string inName] {
			get {
				if (inName==null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42396883));
				}
				this.CreateRecords();
				// Case-insensitive. The first matching record wins, and a missing name gives null
				// rather than an exception.
				foreach(var aRec in mRecords) {
					if (GeneralUtilities.EqualsIgnoreCase(aRec.Name,inName)) {
						return aRec;
					}
				}
				return null;
			}
		}

		/// <overloads>
		/// Provide access to all the Exif data or a subset.
		/// </overloads>
		/// <returns>An array of bytes containing the results.</returns>
		[Category("Settings")]
		[Description("The byte sequence of all the Exif data.")]
		public byte[] All {
			get {
				return GetData(ExifDataPart.all);
			}
		}
		/// <returns>An array of bytes containing the results.</returns>
		[Category("Settings")]
		[Description("The byte sequence of all the Gps data.")]
		public byte[] Gps {
			get {
				return GetData(ExifDataPart.gps);
			}
		}
		/// <returns>An array of bytes containing the results.</returns>
		[Category("Settings")]
		[Description("The byte sequence of the jpeg thumbnail image within the Exif data.")]
		public byte[] Thumbnail {
			get {
				return GetData(ExifDataPart.thumbnail);
			}
		}
		/// <summary>
		/// A Text presentation of the Exif data.
		/// </summary>
		[Category("Settings")]
		[Description("A Text presentation of the Exif data.")]
		public string Text {
			get {
				string aRet=mExif.GetPropString(6);
				GC.KeepAlive(this);
				return aRet;
			}
		}

		/// <summary>
		/// An Xml presentation of the Exif data.
		/// </summary>
		[Category("Settings")]
		[Description("An Xml presentation of the Exif data.")]
		public string Xml {
			get {
				string aRet=mExif.GetPropString(7);
				GC.KeepAlive(this);
				return aRet;
			}
		}
		/// <summary>
		/// The number of Exif Records.
		/// </summary>
		[Category("Settings")]
		[Description("The number of Exif Records.")]
		public int Count {
			get {
				// Read from the native handle on every call, not from the cached list.
				int aRet=mExif.GetPropInt(0);
				GC.KeepAlive(this);
				return aRet;
			}
		}

		/// <summary>
		/// An array of all the IPTC items.
		/// </summary>
		[Category("Operation")]
		[Description("An array of all the IPTC items.")]
		public IList<ExifRecord> Items {
			get {
				this.CreateRecords();
				// Read-only wrapper over the cached list, so callers cannot add or remove records.
				return mRecords.AsReadOnly();
			}
		}
	}

	/// <summary>
	/// An Exif record.
	/// </summary>
	[Category("Component")]
	[Description("An Exif metadata record, contained in some picture files.")]
	[DebuggerDisplay("{Name,nq} = {Value}")]
	public sealed class ExifRecord {
		/// <summary>
		/// A view onto one native record. It is usable only while its handle is set, and the
		/// parent's Dispose clears it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ExifRecordHandle mRecord;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ExifData mParent;

		internal ExifRecord(ExifRecordHandle inRecord,ExifData inParent) {
			if(inRecord.IsSatisfied()) {
				throw IGException.Create(ManifestStrings.ResolveString(-42396814));
			}
			if(inParent==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42396839));
			}
			mRecord=inRecord;
			mParent=inParent;			
		}

		/// <summary>
		/// Every accessor calls this first, so a record whose handle was cleared throws instead of
		/// reaching native code.
		/// </summary>
		private void CheckRecord() {
			if(mRecord.IsSatisfied()) {
				throw IGException.Create(ManifestStrings.ResolveString(-42396751));
			}
		}

		/// <summary>
		/// The Exif Tag ID.
		/// </summary>
		[Category("Settings")]
		[Description("The Exif Tag ID.")]
		public int Tag {
			get {
				CheckRecord();
				int aRet=mRecord.GetPropInt(0);
				// Keeps the parent alive until the call returns, because the parent's finalizer
				// frees the handle this record came from.
				GC.KeepAlive(mParent);
				return aRet;
			}
		}
		/// <summary>
		/// The Exif Name field.
		/// </summary>
		[Category("Settings")]
		[Description("The Exif Name field.")]
		public string Name {
			get {
				CheckRecord();
				string aRet=mRecord.GetPropString(1);
				GC.KeepAlive(mParent);
				return aRet;
			}
		}
		/// <summary>
		/// The Value of the Exif record.
		/// </summary>
		[Category("Settings")]
		[Description("The Value of the Exif record.")]
		public string Value {
			get {
				CheckRecord();
				string aRet=mRecord.GetPropString(2);
				GC.KeepAlive(mParent);
				return aRet;
			}
		}
		/// <summary>
		/// The original byte data of the Exif record.
		/// </summary>
		[Category("Settings")]
		[Description("The original byte data of the Exif record.")]
		public byte[] Data {
			get {
				CheckRecord();
				IntPtr aData;
				int aLength;
				mRecord.GetData(out aData,out aLength);
				GC.KeepAlive(mParent);
				try {
					byte[] aBuf = new byte[aLength];
					if(aData!=IntPtr.Zero) {
						System.Runtime.InteropServices.Marshal.Copy(aData,aBuf,0,aLength);
					}
					return aBuf;
				} catch(Exception aEx) {
					throw IGException.Transcode(aEx,false);
				}
			}
		}
	}
}
