/*
 * Holds an image's Photoshop Image Resource Blocks as an in-memory list of PhotoshopRecord objects
 * and writes them back into JPEG data. LoadInfo asks the image for its IRB export and passes the
 * bytes to SetData, which reads them big-endian into records. GetData writes the list back in the
 * same field order. Both Embed overloads call GetData with the header, pass its bytes and the JPEG
 * bytes to the native embedder, copy the result and free the native buffer. Items returns the live
 * list itself, so a caller's edits there change what GetData and Embed produce.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7 {
	/// <summary>
	/// Photoshop psng data.
	/// </summary>
	[Category("Component")]
	[Description("This object allows access and manipulation of metadata held in Photoshop Image Resource Blocks (IRBs).")]
	public sealed class PhotoshopData : IEnumerable<PhotoshopRecord> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal List<PhotoshopRecord>	mIRBs=new List<PhotoshopRecord>();

		/// <summary>
		/// PhotoshopData constructor.
		/// </summary>
		[Category("Operation")]
		[Description("PhotoshopData constructor.")]
		public PhotoshopData() {
		}

		/// <summary>
		/// The list is cleared before the argument checks, so a call that throws or finds no IRB
		/// data leaves it empty.
		/// </summary>
		internal void LoadInfo(XImage inImg) {
			mIRBs.Clear();
			if (inImg==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42341275));
			}
			if (inImg.RealImage==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42341282));
			}
			byte[] aBuf = inImg.RealImage.ExportFormat(ExportFormat.photoshopIRB);
			// Any exception from parsing is swallowed. Because SetData clears the list and then
			// appends record by record, the records read before a failure stay in the list.
			try {
				if(aBuf!=null && aBuf.Length>0) {
					SetData(aBuf);
				}
			} catch {
			}
		}
		internal void SetData(byte[] inData) {
			BigEndianReader aReader=new BigEndianReader(new MemoryStream(inData));
			// A leading null-terminated string beginning with 'P' is skipped as a header, matching
			// the string GetData writes when needPhotoshopHeader is true.
			if(aReader.PeekChar()==80) { // 'P'
				aReader.ReadNullTerminatedString();
			}
			mIRBs.Clear();
			// Each block is read as a four-character code (discarded), a 16-bit ID, a
			// Pascal-string name, a 32-bit length and the padded data. GetData writes the same
			// fields in the same order, so the two must stay in step.
			while(aReader.PeekChar()!=-1) {
				aReader.ReadFourCC();
				short aID=aReader.ReadInt16();
				string aName=aReader.ReadPascalString();
				uint aLength=aReader.ReadUInt32();
				byte[] aData=aReader.ReadPaddedBytes((int)aLength);
				mIRBs.Add(new PhotoshopRecord(aID,aName,aData));
			}
		}

		internal byte[] GetData(bool needPhotoshopHeader) {
			MemoryStream aOut=new MemoryStream();
			BigEndianWriter aWriter=new BigEndianWriter(aOut);
			if(needPhotoshopHeader) {
				aWriter.WriteCString(ManifestStrings.ResolveString(-42341217));
			}
			
			// Every record is written with one fixed four-character code, because SetData does not
			// keep each record's own code.
			int aCount=mIRBs.Count;
			for(int i=0;i<aCount;i++) {
				aWriter.WriteFourCC(ManifestStrings.ResolveString(-42341149));
				aWriter.Write(mIRBs[i].ID);
				aWriter.WritePascalString(mIRBs[i].Name);
				aWriter.Write((uint)mIRBs[i].Data.Length);
				aWriter.WriteBytesPadded(mIRBs[i].Data);			
			}
			return aOut.ToArray();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		/// <summary>
		/// Returns an iterator for the metadata records.
		/// </summary>
		[Category("Operation")]
		[Description("Returns an iterator for the metadata records.")]
		public IEnumerator<PhotoshopRecord> GetEnumerator() {
			return mIRBs.GetEnumerator();
		}
		
		/// <summary>
		/// The number of  IRB Records.
		/// </summary>
		[Category("Operation")]
		[Description("The number of  IRB Records.")]
		public int Count {
			get {
				return mIRBs.Count;
			}
		}

		/// <summary>
		/// A list of all the IRB Records.
		/// </summary>
		[Category("Operation")]
		[Description("A list of all the IRB Records.")]
		public IList<PhotoshopRecord> Items {
			get {
				return mIRBs;
			}
		}

		/// <summary>
		/// Combines an existing JPEG with the current IRB information.
		/// </summary>
		/// <param name="inPath">The path of the JPEG file to embed within.</param>
		/// <returns>The path of the file.</returns>
		[Category("Operation")]
		[Description("Combines an existing JPEG with the current IRB information.")]
		public string Embed(string inPath) {
			// The whole file is read, embedded and then written back over the same path, which is
			// returned. The native buffer is freed in the finally block whether or not the write
			// succeeds.
			byte[] aJPEG=null;
			try {
				aJPEG=FileIO.ReadAllFileBytes(inPath);
			} catch(Exception aEx) {
				throw IGException.Transcode(aEx,false);
			}
			string aError=null;
			byte[] aIRBs=this.GetData(true);
			IntPtr aData;
			int aLength;
			EmbedDataInterop.EmbedData(aJPEG,aJPEG.Length,aIRBs,aIRBs.Length,out aData,out aLength,out aError);
			if(aError!=null) {
				throw IGException.Create(aError);
			}
			try {
				using(FileStream aOut=File.Create(inPath)) {
					FileIO.WriteUnmanagedBytes(aOut,aData,aLength);
				}
				return inPath;
			} catch(Exception aEx) {
				throw IGException.Transcode(aEx,false);
			} finally {
				global::NativeFree.FreeData(aData);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Combines an existing JPEG with the current IRB information.
		/// </summary>
		/// <param name="inData">The data of the JPEG file to embed within.</param>
		/// <returns>Data of the combined JPEG.</returns>
		[Category("Operation")]
		[Description("Combines an existing JPEG with the current IRB information.")]
		public byte[] Embed(byte[] inData) {
			IntPtr aData;
			int aLength;
			string aError=null;
			byte[] aIRBs=this.GetData(true);
			EmbedDataInterop.EmbedData(inData,inData.Length,aIRBs,aIRBs.Length,out aData,out aLength,out aError);
			if(aError!=null) {
				throw IGException.Create(aError);
			}
			try {
				// A negative length from the embedder becomes zero, giving an empty array. With a
				// null pointer and a positive length, the result is a zero-filled array of that
				// length.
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
	}
}
