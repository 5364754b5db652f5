using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7 {
	/// <summary>
	/// IPTC metadata.
	/// </summary>
	[Category("Component")]
	[Description("This object allows access and manipulation of IPTC metadata.")]
	public sealed class IPTCData : IEnumerable<IPTCRecord>, IDisposable {
		/// <summary>
		/// Wraps a native IPTC handle with a record cache built on first access. The cache must
		/// match the native items index for index, because the name indexer maps IndexOf straight
		/// into it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IptcHandle mIPTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<IPTCRecord> mRecords;

		/// <overloads>
		/// IPTCData constructor.
		/// </overloads>
		[Category("Operation")]
		[Description("IPTCData constructor.")]
		public IPTCData() {
			mIPTC=IptcHandle.Create();
		}

		/// <overloads>
		/// IPTCInfo Destructor.
		/// </overloads>
		[Category("Operation")]
		[Description("IPTCInfo Destructor.")]
		~IPTCData() {
			// On the finalizer path the records are left alone. A reachable record references this
			// object and would have prevented finalization.
			Dispose(false);
		}

		/// <overloads>
		/// Disposes the IPTCData object.
		/// </overloads>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Dispose(bool disposing) {
			if (disposing) {
				// Clear cached record handles first, so records kept by callers throw rather than
				// use a freed handle.
				DestroyRecords();
			}
			// Only a handle that is not IsSatisfied is freed, and it is then reset, so nothing is
			// freed twice.
			if (!mIPTC.IsSatisfied()) {
				mIPTC.Free();
				mIPTC=default;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns false when the native load reports an error. A null image, or one without a
		/// RealImage, throws.
		/// </summary>
		internal bool LoadInfo(XImage inImg) {
			if (inImg==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42341275));
			}
			if (inImg.RealImage==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42341282));
			}

			string aError=null;
			DestroyRecords();
			mIPTC.LoadInfo(inImg.RealImage.Engine,out aError);
			GC.KeepAlive(this);
			GC.KeepAlive(inImg.RealImage);
			return (aError==null);
		}
 		/// <summary>
 		/// Built once from Count, where list item i is native item i. If any item fails, nothing is
 		/// cached.
 		/// </summary>
 		private void CreateRecords() {
			if(mRecords==null) {
				int aCount = this.Count;
				List<IPTCRecord> aDest = new List<IPTCRecord>( aCount );
				for(int i=0;i<aCount;i++) {
					IptcItemHandle aRec = mIPTC.GetItem(i);
					if(aRec.IsSatisfied()) {
						throw IGException.Create(ManifestStrings.ResolveString(-42396685));
					}
					aDest.Add(new IPTCRecord(aRec,this));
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

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		/// <summary>
		/// Returns an iterator for the metadata records.
		/// </summary>
		[Category("Operation")]
		[Description("Returns an iterator for the metadata records.")]
		public IEnumerator<IPTCRecord> GetEnumerator() {
			this.CreateRecords();
			return mRecords.GetEnumerator();
		}
		
		/// <overloads>
		/// An IPTC entry from the current graphic.
		/// </overloads>
		/// <returns>An IPTC entry.</returns>
		[Category("Operation")]
		[Description("An IPTC entry from the current graphic.")]
		public IPTCRecord this[int inIndex] {
			get {
				// The negative check runs before the cache is built.
				if (inIndex<0) {
					throw IGException.Create(ManifestStrings.ResolveString(-42396713));
				}
				this.CreateRecords();
				if (inIndex>=mRecords.Count) {
					throw IGException.Create(ManifestStrings.ResolveString(-42341187));
				}
				return mRecords[inIndex];
			}
		}
		/// <returns>An IPTC entry.</returns>
		[Category("Operation")]
		[Description("An IPTC entry from the current graphic.")]
		public IPTCRecord this[string inName] {
			get {
				this.CreateRecords();
				// IndexOf gives the native position, and the cache keeps native order, so the same
				// item is selected. A negative or out-of-range result gives null.
				int aIndex = mIPTC.IndexOf(inName);
				GC.KeepAlive(this);
				if (aIndex<0 || aIndex>=mRecords.Count) {
					return null;
				}
				return mRecords[aIndex];
			}
		}

		/// <summary>
		/// The number of IPTC items.
		/// </summary>
		[Category("Operation")]
		[Description("The number of IPTC items.")]
		public int Count {
			get {
				// Read from the native handle on every call, not from the cached list.
				int aRet=mIPTC.GetInt(0);
				GC.KeepAlive(this);
				return aRet;
			}
		}

		/// <summary>
		/// An array of all the IPTC items.
		/// </summary>
		[Category("Operation")]
		[Description("An array of all the IPTC items.")]
		public IList<IPTCRecord> Items {
			get {
				this.CreateRecords();
				// Read-only wrapper over the cached list, so callers cannot add or remove records.
				return mRecords.AsReadOnly();
			}
		}

		/// <summary>
		/// Adds or changes an item of IPTC information.
		/// </summary>
		/// <param name="inField">The field to add.</param>
		/// <param name="inReplace">Whether to replace the first instance of an item.</param>
		[Category("Operation")]
		[Description("Adds or changes an item of IPTC information.")]
		public IPTCRecord Add(string inField,bool inReplace) {
			// The cache is built before the native list changes, so its indexes match the state
			// before the add.
			this.CreateRecords();
			IPTCRecord aCur = null;
			if (inReplace) {
				// With replace, an existing record object is kept and given the new handle, so
				// callers holding it see the new item. If Add fails, its handle stays cleared
				// and it throws on use.
				aCur = this[inField];
				if (aCur!=null) {
					aCur.mRecord=default;
				}
			}

			IptcItemHandle aRec = mIPTC.Add(inField,inReplace);
			if(aRec.IsSatisfied()) {
				throw IGException.Create(ManifestStrings.ResolveString(-42397642));
			}
			IPTCRecord aRet;
			if (aCur!=null) {
				aCur.mRecord=aRec;
				aRet=aCur;
			} else {
				// A new item goes in at the native index that IndexOf reports, keeping the cache
				// in native order. Example: if IndexOf gives 2, the new record becomes Items[2]
				// and later records move up by one.
				int aIndex = mIPTC.IndexOf(inField);
				mRecords.Insert(aIndex,new IPTCRecord(aRec,this));
				aRet = mRecords[aIndex];
			}
			GC.KeepAlive(this);
			return aRet;
		}

		/// <summary>
		/// Deletes an item of IPTC information.
		/// </summary>
		/// <param name="inField">The field to delete.</param>
		[Category("Operation")]
		[Description("Deletes an item of IPTC information.")]
		public void Delete(string inField) {
			IPTCRecord aCur=this[inField];
			if (aCur!=null) {
				// The handle is cleared before the native delete so the removed record throws on
				// further use. Remove matches by reference.
				aCur.mRecord=default;
				mIPTC.DeleteItem(inField);
				GC.KeepAlive(this);
				mRecords.Remove(aCur);	
			}
		}
		
		/// <summary>
		/// Combines an existing JPEG with the current IPTC information.
		/// </summary>
		/// <param name="inPath">The path of the JPEG file to embed within.</param>
		/// <returns>The path of the file.</returns>
		[Category("Operation")]
		[Description("Combines an existing JPEG with the current IPTC information.")]
		public string Embed(string inPath) {
			string aError=null;
			mIPTC.EmbedString(inPath,out aError);
			GC.KeepAlive(this);
			if (aError!=null) {
				throw IGException.Create(aError);
			}
			return inPath;
		}
		/// <summary>
		/// Combines an existing JPEG with the current IPTC information.
		/// </summary>
		/// <param name="inData">The data of the JPEG file to embed within.</param>
		/// <returns>Data of the combined JPEG.</returns>
		[Category("Operation")]
		[Description("Combines an existing JPEG with the current IPTC information.")]
		public byte[] Embed(byte[] inData) {
			IntPtr aData;
			int aLength;
			string aError=null;
			// The returned buffer is released with NativeFree.FreeData in the finally block, after
			// copying or on failure.
			mIPTC.EmbedData(inData,inData.Length,out aData,out aLength,out aError);
			if(aError!=null) {
				throw IGException.Create(aError);
			}
			try {
				// A negative length is treated as zero, so the result is an empty array.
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
		/// Gets the value of a matching field.
		/// </summary>
		[Category("Operation")]
		[Description("Gets the value of a matching field.")]
		public string Value(string inField) {
			// Reads straight from the native handle. The record cache is neither used nor built.
			string aRet=mIPTC.GetValue(inField);
			GC.KeepAlive(this);
			return aRet;
		}
		/// <summary>
		/// Gets the values of all matching fields.
		/// </summary>
		[Category("Operation")]
		[Description("Gets the values of all matching fields.")]
		public string Values(string inField,string inDelimiter) {
			string aRet=mIPTC.GetValues(inField,inDelimiter);
			GC.KeepAlive(this);
			return aRet;
		}
	}

	/// <summary>
	/// An IPTC record.
	/// </summary>
	[Category("Component")]
	[Description("An individual item within an IPTC record (IPTC-NAA Information Interchange Model Version 4).")]
	[DebuggerDisplay("{Name,nq} = {Text}")]
	public sealed class IPTCRecord {
		/// <summary>
		/// A view onto one native item. It is usable only while its handle is set; Delete, Add with
		/// replace and the parent's Dispose clear it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IptcItemHandle mRecord;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IPTCData mParent;

		internal IPTCRecord(IptcItemHandle inRecord,IPTCData inParent) {
			if(inRecord.IsSatisfied()) {
				throw IGException.Create(ManifestStrings.ResolveString(-42397673));
			}
			if(inParent==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42396839));
			}
			mRecord=inRecord;
			mParent=inParent;
		}

		/// <summary>
		/// Every accessor calls this first, so a cleared record throws instead of reaching native
		/// code.
		/// </summary>
		private void CheckRecord() {
			if(mRecord.IsSatisfied()) {
				throw IGException.Create(ManifestStrings.ResolveString(-42397582));
			}
		}

		/// <summary>
		/// The IPTC DataSet ID.
		/// </summary>
		[Category("Settings")]
		[Description("The IPTC DataSet ID.")]
		public int DataSet {
			get {
				CheckRecord();
				int aRet=mRecord.GetPropInt(0);
				GC.KeepAlive(mParent);
				return aRet;
			}
		}

		/// <summary>
		/// The IPTC Record ID.
		/// </summary>
		[Category("Settings")]
		[Description("The IPTC Record ID.")]
		public int Record {
			get {
				CheckRecord();
				int aRet=mRecord.GetPropInt(1);
				GC.KeepAlive(mParent);
				return aRet;
			}
		}

		/// <summary>
		/// The name of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The name of the field.")]
		public string Name {
			get {
				CheckRecord();
				string aRet=mRecord.GetPropString(2);
				GC.KeepAlive(mParent);
				return aRet;
			}
		}

		/// <summary>
		/// The text held within the IPTC field.
		/// </summary>
		[Category("Settings")]
		[Description("The text held within the IPTC field.")]
		public string Text {
			get {
				CheckRecord();
				string aRet=mRecord.GetPropString(3);
				GC.KeepAlive(mParent);
				return aRet;
			}
			set {
				CheckRecord();
				// Writes through the handle to the native item. Nothing is cached in this object.
				mRecord.SetPropString(3,value);
				GC.KeepAlive(mParent);
			}
		}

		/// <summary>
		/// The data held within the IPTC field.
		/// </summary>
		[Category("Settings")]
		[Description("The data held within the IPTC field.")]
		public byte[] Data {
			get {
				CheckRecord();
				IntPtr aData;
				int aLength;
				mRecord.GetData(out aData, out aLength);
				// The native buffer is freed after copying, also when the copy fails.
				try {
					byte[] aBuf = new byte[aLength];
					if(aData!=IntPtr.Zero) {
						Marshal.Copy(aData,aBuf,0,aLength);
					}
					return aBuf;
				} catch(Exception aEx) {
					throw IGException.Transcode(aEx,false);
				} finally {
					NativeFree.FreeData(aData);
					GC.KeepAlive(mParent);
				}
			}
		}		
	}
}
