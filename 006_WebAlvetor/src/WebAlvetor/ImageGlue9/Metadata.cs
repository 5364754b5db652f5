using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue9
{
	/// <summary>
	/// Represents image metadata, which can be contained in AVIF, BMP, 
	/// GIF, HEIC, JPEG, PNG, PSD, or TIFF image files. The ExifData property 
	/// reports metadata of type EXIF, and IPTC data is reported by the 
	/// IptcData property.
	/// </summary>
	public sealed class Metadata : IDisposable
	{
		/// <summary>
		/// Init new instance of Metadata
		/// </summary>
		public Metadata()
		{
			Exif = new ExifData();
			Iptc = new IptcData();
			Photoshop = new PhotoshopData();
		}


		/// <summary>
		/// Initializes a new instance of the Metadata class.
		/// </summary>
		/// <param name="file">The path and name of the source file.</param>
		public Metadata(string file)
			: this()
		{
			Load(image => ManagedImage.OpenFile(file, image));
		}


		/// <summary>
		/// Initializes a new instance of the Metadata class.
		/// </summary>
		/// <param name="stream">The stream containing the source image data.</param>
		public Metadata(Stream stream)
			: this()
		{
			Load(image => ManagedImage.OpenStream(stream, image));
		}


		/// <summary>
		/// Initializes a new instance of the Metadata class.
		/// </summary>
		/// <param name="data">The byte array containing the source image data.</param>
		public Metadata(byte[] data)
			: this()
		{
			Load(image => ManagedImage.OpenBytes(data, image));
		}


		/// <summary>
		/// Populates the ExifData, IptcData, and Photoshop properties from the image
		/// </summary>
		/// <param name="creationFunction">Function to create image instance</param>
		internal void Load(Func<ReadOptions, ManagedImage> creationFunction)
		{
			ReadOptions ro = new();
			// All three export flags must be set before the image is opened, otherwise the
			// LoadInfo calls below find nothing to read.
			ro.SetFlag(ExportFormat.Exif, true);
			ro.SetFlag(ExportFormat.Iptc, true);
			ro.SetFlag(ExportFormat.ImageResourceBlocks, true);
				
			// The image is needed only while the three collections copy their data out, and it is
			// disposed straight after. Errors returned by the EXIF and IPTC LoadInfo calls are
			// ignored here.
			using (ManagedImage image = creationFunction(ro))
			{
				Exif.LoadInfo(image);
				Iptc.LoadInfo(image);
				Photoshop.LoadInfo(image);
			}
		}


		/// <summary>
		/// Releases all resources used by this Metadata object.
		/// </summary>
		public void Dispose()
		{
			lock(this)
			{
				// Photoshop is not disposed here because it holds only managed data. Exif and Iptc
				// are set to null, so any use of them after Dispose throws NullReferenceException.
				if (Exif != null) { Exif.Dispose(); Exif = null; }
				if (Iptc != null) { Iptc.Dispose(); Iptc = null; }
				GC.SuppressFinalize(this);
			}
		}


		/// <summary>
		/// Gets the embedded Exif data.
		/// </summary>
		public Metadata.ExifData Exif { get; set; }


		/// <summary>
		/// Gets the embedded IPTC data.
		/// </summary>
		public Metadata.IptcData Iptc { get; set; }


		/// <summary>
		/// Gets or sets the embedded PhotoShop data.
		/// </summary>
		public Metadata.PhotoshopData Photoshop { get; set; }
	

		/// <summary>
		/// Contains Exif data.
		/// </summary>
		public sealed class ExifData : IEnumerable<Metadata.ExifItem>, IDisposable
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			NativeExifHandle mExif;


			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			List<Metadata.ExifItem> mRecords;

	
			/// <summary>
			/// System use only!
			/// </summary>
			internal ExifData()
			{
				mExif = NativeExifHandle.Create();
			}


			#region Dispose

			/// <summary>
			/// Releases all resources used by the Metadata.ExifData object.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}


			/// <summary>
			/// DestroyRecords runs before the handle is freed so that no ExifItem keeps a handle
			/// into freed memory.
			/// </summary>
			private void Dispose(bool disposing)
			{
				if (disposing) { DestroyRecords(); }
				// The native handle is freed only once. Resetting it to default makes a second
				// Dispose a no-op.
				if (!mExif.IsSatisfied()) { mExif.Free(); mExif = default(NativeExifHandle); }
				// KeepAlive keeps this object, and so its handle, reachable until the native calls
				// above have finished.
				GC.KeepAlive(this);
			}

																
			#endregion

			#region Embed

			/// <summary>
			/// Embed EXIF data in a JPEG, PNG or TIFF image file. The EXIF data will be 
			/// replaced if it is already present. No quality loss results as the image is 
			/// unchanged. The image file must already exist (consider a zero-byte file if 
			/// no file exists). Images larger than 64k are not supported. EXIF data that 
			/// embeds a thumbnail takes precedence over what is set in Thumbnail.
			/// </summary>
			/// <param name="path">The path and name of the output file.</param>
			/// <returns>The path name passed in.</returns>
			public string Embed(string path)
			{
				string errors = null;

				mExif.EmbedString(path, out errors);

				GC.KeepAlive(this);

				if (errors != null)
					throw new Exception(errors);

				return path;
			}


			/// <summary>
			/// Embed EXIF data in a JPEG image. The EXIF data will be replaced if it is 
			/// already present. No quality loss results as the image is unchanged. The 
			/// image file must already exist (consider a zero-byte file if no file exists). 
			/// Images larger than 64k are not supported. EXIF data that embeds a thumbnail 
			/// takes precedence over what is set in Thumbnail.
			/// </summary>
			/// <param name="data">The JPEG image in a byte array.</param>
			/// <returns>A byte array containing the image with embedded EXIF data.</returns>
			public byte[] Embed(byte[] data)
			{
				IntPtr p;
				int count;
				string errors = null;

				// The caller's array is not modified. The native side returns a newly allocated
				// buffer in p, which the finally block frees after it has been copied.
				mExif.EmbedData(data, data.Length, out p, out count, out errors);

				if (errors != null)
					throw new Exception(errors);

				try
				{
					// A negative count is clamped to 0 so the allocation cannot throw. A null p
					// then yields an empty array.
					if (count < 0) { count = 0; }
					byte[] result = new byte[count];
					// The copy is skipped when p is null, so the array keeps count zero bytes.
					if (p != IntPtr.Zero) { Marshal.Copy(p, result, 0, count); }
					return result;
				}
				catch (Exception ex)
				{
					throw IGException.Transcode(ex, false);
				}
				finally
				{
					NativeFree.FreeData(p);
					GC.KeepAlive(this);
				}
			}


			#endregion


			internal string LoadInfo(ManagedImage image)
			{
				string errors = null;

				mExif.LoadInfo(image.Engine, out errors);

				GC.KeepAlive(this);
				// The image is kept alive until the native call has finished using its Engine.
				GC.KeepAlive(image);

				return errors;
			}


			#region Properties

			/// <summary>
			/// Gets an item by index.
			/// </summary>
			/// <param name="index">The index of the item in the collection.</param>
			/// <returns>A new instance of Metadata.ExifItem.</returns>
			public Metadata.ExifItem this[int index] 
			{
				get 
				{
					if (index < 0)
						throw new ArgumentOutOfRangeException("index");

					CreateRecords();

					if (index >= mRecords.Count)
						throw new ArgumentOutOfRangeException("index");

					return mRecords[index];
				}
			}


			/// <summary>
			/// Gets an item by name.
			/// </summary>
			/// <param name="name">Name of the EXIF item.</param>
			/// <returns>A new instance of Metadata.ExifItem or null if no matching item is found.</returns>
			public Metadata.ExifItem this[string name] 
			{
				get 
				{
					if (name == null)
						throw new ArgumentNullException("name");

					CreateRecords();

					foreach(Metadata.ExifItem e in mRecords)
						if (GeneralUtilities.EqualsIgnoreCase(e.Name, name))
							return e;

					return null;
				}
			}


			/// <summary>
			/// Raw EXIF data.
			/// </summary>
			public byte[] Data { get { return GetData(ExifBlock.Exif); } }


			/// <summary>
			/// Raw GPS data (in its own IFD).
			/// </summary>
			public byte[] Gps { get { return GetData(ExifBlock.Gps); } }


			/// <summary>
			/// Embedded JPEG thumbnail. Only TIFFs and JPEGs can have embedded EXIF thumbnail.
			/// </summary>
			public byte[] Thumbnail { get { return GetData(ExifBlock.Thumbnail); } }

			/// <summary>
			/// XMP XML data, if included.
			/// </summary>
			public string Xml
			{
				get
				{
					string result = mExif.GetPropString(7);
					GC.KeepAlive(this);
					return result;
				}
			}


			#endregion


			#region IEnumerable

			void CreateRecords()
			{
				// The records are built once and cached. Count is read only on the first build, so
				// later changes on the native side are not seen until DestroyRecords resets the
				// cache.
				if (mRecords == null)
				{
					int count = Count;
					List<ExifItem> records = new List<ExifItem>(count);
				
					// The native side keeps an iteration cursor. It is set to the first record
					// before the loop and moved on after each read, so GetRecord returns records
					// in order. Another use of the cursor during the loop would change what is
					// read.
					mExif.SetIter(1);
					for(int x = 0; x < count; x++)
					{
						ExifRecordHandle item = mExif.GetRecord();
						// An empty handle before Count records have been read means the native
						// data is inconsistent. The whole build is abandoned, and mRecords stays
						// null so the next access tries again.
						if (item.IsSatisfied())
							throw new Exception("File is corrupt");
						records.Add(new Metadata.ExifItem(item, this));
						mExif.SetIter(2);
					}
					GC.KeepAlive(this);
						
					mRecords = records;
				}
			}


			/// <summary>
			/// Returns total number of EXIF items.
			/// </summary>
			public int Count 
			{
				get 
				{
					int result = mExif.GetPropInt(0);
					GC.KeepAlive(this);
					return result;
				}
			}


			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{ 
				return GetEnumerator();
			}


			/// <summary>
			/// Returns enumerator that can be used in foreach loop.
			/// </summary>
			/// <returns>Enumerator over the EXIF data.</returns>
			public IEnumerator<Metadata.ExifItem> GetEnumerator()
			{ 
				CreateRecords();
				return mRecords.GetEnumerator();
			}


			void DestroyRecords()
			{
				if (mRecords != null)
				{
					// Clearing each item's handle makes items that callers still hold throw from
					// CheckRecord instead of touching native memory that is about to be freed.
					foreach(Metadata.ExifItem i in mRecords)
						i.mRecord = default(ExifRecordHandle);
					mRecords = null;
				}
			}

						
			#endregion

			
			#region Internal Private

			enum ExifBlock { Exif = 3, Gps = 4, Thumbnail = 5 };
			[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Marshalling returns are not used")]

			private byte[] GetData(ExifBlock whichData)
			{
				IntPtr p;
				int count;

				// The buffer returned here is only copied and never freed, unlike the Embed paths,
				// which release theirs through NativeFree.
				mExif.GetData((int)whichData, out p, out count);
				
				GC.KeepAlive(this);

				try
				{
					// A negative count from native code is not clamped here, so it would make the
					// allocation throw and surface as a transcoded exception.
					byte[] data = new byte[count];
					if (p != IntPtr.Zero) { Marshal.Copy(p, data, 0, count); }
					return data;
				}
				catch (Exception ex)
				{
					throw IGException.Transcode(ex, false);
				}
			}


			#endregion
		}


		/// <summary>
		/// Represents single EXIF item.
		/// </summary>
		[DebuggerDisplay("{Name,nq} = {Value}")]
		public sealed class ExifItem
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal ExifRecordHandle mRecord;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal ExifData mParent;

			internal ExifItem(ExifRecordHandle record, ExifData parent)
			{
				// An empty handle is rejected at construction, so a record handle only becomes
				// empty once its owning collection clears it.
				if (record.IsSatisfied())
					throw new ArgumentNullException("record");
				if (parent == null)
					throw new ArgumentNullException("parent");
				mRecord = record;
				mParent = parent;
			}


			private void CheckRecord()
			{
				if (mRecord.IsSatisfied())
					throw new Exception("Record appears to have been destroyed");
			}


			/// <summary>
			/// EXIF tag for the item.
			/// </summary>
			public int Tag 
			{
				get 
				{
					CheckRecord();
					int result = mRecord.GetPropertyInt(0);
					// The parent owns the native memory behind mRecord, so it is kept alive until
					// the read has finished.
					GC.KeepAlive(mParent);
					return result;
				}
			}


			/// <summary>
			/// Name of the EXIF item.
			/// </summary>
			public string Name
			{
				get 
				{
					CheckRecord();
					string result = mRecord.GetPropertyString(1);
					GC.KeepAlive(mParent);
					return result;
				}
			}


			/// <summary>
			/// EXIF value of the EXIF item, as a string.
			/// </summary>
			public string Value
			{
				get 
				{
					CheckRecord();
					string result = mRecord.GetPropertyString(2);
					GC.KeepAlive(mParent);
					return result;
				}
			}


			/// <summary>
			/// Raw EXIF value of the EXIF item.
			/// </summary>
			[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Marshalling return is not used")]
			public byte[] Data
			{
				get 
				{ 
					CheckRecord();

					IntPtr data;
					int count;
					mRecord.GetData(out data, out count);
					GC.KeepAlive(mParent);

					try
					{
						byte[] result = new byte[count];
						if (data != IntPtr.Zero) { Marshal.Copy(data, result, 0, count); }
						return result;
					}
					catch (Exception ex)
					{
						throw IGException.Transcode(ex, false);
					}
				}
			}
		}

		
		/// <summary>
		/// Contains collection of IPTC records in the image file.
		/// </summary>
		public sealed class IptcData : IEnumerable<Metadata.IptcItem>, IDisposable
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			IptcHandle mIPTC;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			List<Metadata.IptcItem> mRecords;


			internal IptcData()
			{
				mIPTC = IptcHandle.Create();
			}


			#region Dispose

			/// <summary>
			/// Releases all resources used by the Metadata.IptcData object.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}


			private void Dispose(bool disposing)
			{
				if (disposing) { DestroyRecords(); }
				if (!mIPTC.IsSatisfied()) { mIPTC.Free(); mIPTC = default(IptcHandle); }
				GC.KeepAlive(this);
			}
		
																
			#endregion

			#region Read

			internal string LoadInfo(ManagedImage image)
			{
				string errors = null;

				mIPTC.LoadInfo(image.Engine, out errors);

				GC.KeepAlive(this);
				GC.KeepAlive(image);

				return errors;
			}


			#endregion
		
			
			#region IEnumerable

			void CreateRecords()
			{
				if (mRecords == null)
				{
					int count = Count;
					List<IptcItem> records = new List<IptcItem>(count);

					for (int x = 0; x < count; x++)
					{
						var item = mIPTC.GetItem(x);
						if (item.IsSatisfied())
							throw new Exception("File is corrupt");

						records.Add(new Metadata.IptcItem(item, this));
					}

					GC.KeepAlive(this);
						
					mRecords = records;
				}
			}


			void DestroyRecords()
			{
				if (mRecords != null)
				{
					foreach(Metadata.IptcItem i in mRecords)
						i.mRecord = default(IptcItemHandle);
					mRecords = null;
				}
			}


			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{ 
				return GetEnumerator();
			}


			/// <summary>
			/// Returns enumerator that can be used in foreach loop.
			/// </summary>
			/// <returns>Enumerator over the list of recordss.</returns>
			public IEnumerator<Metadata.IptcItem> GetEnumerator()
			{ 
				CreateRecords();
				return mRecords.GetEnumerator();
			}


			#endregion
		
			#region Properties

			/// <summary>
			/// Returns an IPTC record by index.
			/// </summary>
			/// <param name="index">Index of the IPTC record.</param>
			/// <returns>Instance of Metadata.IptcItem</returns>
			public Metadata.IptcItem this[int index] 
			{
				get 
				{
					if (index < 0)
						throw new ArgumentOutOfRangeException("index");

					CreateRecords();

					if (index >= mRecords.Count)
						throw new ArgumentOutOfRangeException("index");

					return mRecords[index];
				}
			}


			/// <summary>
			/// Returns an IPTC record by name.
			/// </summary>
			/// <param name="name">Name of the IPTC record.</param>
			/// <returns>Instance of Metadata.IptcItem, or null if a record with the name isn't present.</returns>
			public Metadata.IptcItem this[string name] 
			{
				get 
				{
					// A null name is passed straight to the native lookup, unlike the EXIF name
					// indexer, which throws ArgumentNullException.
					CreateRecords();
					int index = mIPTC.IndexOf(name);
					GC.KeepAlive(this);

					// The native index is checked against the cached list. A negative index,
					// meaning the name was not found, or an index beyond the cache returns null
					// instead of throwing.
					if ((index < 0) || (index >= mRecords.Count))
						return null;

					return mRecords[index];
				}
			}


			/// <summary>
			/// Returns total number of IPTC records.
			/// </summary>
			public int Count 
			{
				get 
				{ 
					int result = mIPTC.GetInt(0);
					GC.KeepAlive(this);
					return result;
				}
			}


			#endregion


			#region Add/Delete

			/// <summary>
			/// Adds or updates an IPTC item.
			/// </summary>
			/// <param name="field">The IPTC Field (e.g. 2#120)</param>
			/// <param name="replace">If true, any existing items that match Field will be updated, rather than added again.</param>
			/// <returns>The new or updated IPTC item.</returns>
			public Metadata.IptcItem Add(string field, bool replace)
			{
				Metadata.IptcItem existing = null;

				CreateRecords();

				if (replace) 
				{
					// With replace set, the existing item's handle is cleared before Add runs.
					// The same managed object is then re-pointed at the new handle, so references
					// callers already hold stay valid.
					existing = this[field];
					if (existing != null)
					{
						existing.mRecord = default(IptcItemHandle);
					}
				}

				var item = mIPTC.Add(field, replace);
				if (item.IsSatisfied())
					throw new Exception("File is corrupt");
			
				Metadata.IptcItem result;

				if (existing != null)
				{
					existing.mRecord = item;
					result = existing;
				}
				else
				{
					// A new item is inserted at the index the native side reports for the field,
					// which keeps mRecords in the same order as the native list. This relies on
					// GetIndex finding the item that was just added.
					int index = mIPTC.IndexOf(field);
					mRecords.Insert(index, new Metadata.IptcItem(item, this));
					result = mRecords[index];
				}

				GC.KeepAlive(this);
				return result;
			}


			/// <summary>
			/// Delete an IPTC item.
			/// </summary>
			/// <param name="field">Name of the IPTC item for deletion.</param>
			public void Delete(string field) 
			{
				Metadata.IptcItem existing = this[field];
				if (existing != null) 
				{
					existing.mRecord = default(IptcItemHandle);
					// The managed handle is cleared first so that any outstanding reference to the
					// item fails CheckRecord rather than using a deleted native record. The item
					// is removed from mRecords only after the native delete.
					mIPTC.DeleteItem(field);
					GC.KeepAlive(this);
					mRecords.Remove(existing);
				}
			}


			#endregion


			#region Embed

			/// <summary>
			/// Embed IPTC data in an image file. The IPTC data will be lost or replaced 
			/// if it is already present. No quality loss results as the image is 
			/// unchanged. The output file can be replaced by Convert doing a PNG, GIF 
			/// or JPEG conversion.
			/// </summary>
			/// <remarks>
			/// The image file must already exist (consider a zero-byte file if no file exists).
			/// </remarks>
			/// <param name="path">The path and name of the output file.</param>
			/// <returns>The path name passed in.</returns>
			public string Embed(string path)
			{
				string error = null;

				mIPTC.EmbedString(path, out error);

				GC.KeepAlive(this);

				if (error != null)
					throw new Exception(error);

				return path;
			}


			/// <summary>
			/// Embed IPTC data in an image. The IPTC data will be lost or replaced if it 
			/// is already present. No quality loss results as the image is unchanged. 
			/// The output file can be replaced by Convert doing a PNG, GIF or JPEG 
			/// conversion.
			/// </summary>
			/// <param name="data">The image as a byte array.</param>
			/// <returns>A byte array containing the image with embedded IPTC data.</returns>
			public byte[] Embed(byte[] data)
			{
				IntPtr p;
				int count;
				string errors = null;

				mIPTC.EmbedData(data, data.Length, out p, out count, out errors);

				if (errors != null)
					throw new Exception(errors);

				try
				{
					if (count < 0) 
						count = 0;
					byte[] result = new byte[count];
					if (p != IntPtr.Zero) { Marshal.Copy(p, result, 0, count); }
					return result;
				}
				catch (Exception ex)
				{
					throw IGException.Transcode(ex, false);
				}
				finally
				{
					NativeFree.FreeData(p);
					GC.KeepAlive(this);
				}
			}


			#endregion


			#region Values

			/// <summary>
			/// Returns single IPTC text value.
			/// </summary>
			/// <param name="field">Name of the record to return.</param>
			/// <returns>Text value of IPTC item.</returns>
			public string Value(string field) 
			{
				string result = mIPTC.GetValue(field);
				GC.KeepAlive(this);
				return result;
			}


			/// <summary>
			/// Returns single IPTC text value, possibly containing multiple values delimited by a character.
			/// </summary>
			/// <param name="field">Name of the item to return.</param>
			/// <param name="delimiter">Character to delimit multiple values.</param>
			/// <returns>Text value of IPTC item or items.</returns>
			public string Values(string field, string delimiter)
			{
				string result = mIPTC.GetValues(field, delimiter);
				GC.KeepAlive(this);
				return result;
			}


			#endregion
		}


		/// <summary>
		/// Represents single IPTC record written into the image file.
		/// </summary>
		[DebuggerDisplay("{Name,nq} = {Text}")]
		public sealed class IptcItem
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal IptcItemHandle mRecord;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal IptcData mParent;

			internal IptcItem(IptcItemHandle record, IptcData parent)
			{
				if (record.IsSatisfied())
					throw new ArgumentNullException("record");
				if (parent == null)
					throw new ArgumentNullException("parent");
				mRecord = record;
				mParent = parent;
			}


			private void CheckRecord()
			{
				if (mRecord.IsSatisfied())
					throw new Exception("Record appears to have been destroyed");
			}


			/// <summary>
			/// Gets the IPTC dataset (top-level) number.
			/// </summary>
			public int DataSet 
			{
				get 
				{
					CheckRecord();
					int result = mRecord.GetPropInt(0);
					GC.KeepAlive(mParent);
					return result;
				}
			}


			/// <summary>
			/// Gets the IPTC record (second-level) number.
			/// </summary>
			public int Record 
			{
				get 
				{
					CheckRecord();
					int result = mRecord.GetPropInt(1);
					GC.KeepAlive(mParent);
					return result;
				}
			}


			/// <summary>
			/// Gets the IPTC record name.
			/// </summary>
			public string Name
			{
				get 
				{
					CheckRecord();
					string result = mRecord.GetPropString(2);
					GC.KeepAlive(mParent);
					return result;
				}
			}


			/// <summary>
			/// Gets or sets the IPTC record value, as string.
			/// </summary>
			public string Text
			{
				get
				{ 
					CheckRecord();
					string result = mRecord.GetPropString(3);
					GC.KeepAlive(mParent);
					return result;
				}

				set 
				{ 
					CheckRecord();
					// The new text is written straight to the native record. Embed then picks it
					// up without any further step.
					mRecord.SetPropString(3, value);
					GC.KeepAlive(mParent);
				}
			}


			/// <summary>
			/// Gets IPTC record as raw data.
			/// </summary>
			[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Marshalling return is not used")]
			public byte[] Data
			{
				get 
				{ 
					CheckRecord();

					IntPtr data;
					int count;
					mRecord.GetData(out data, out count);

					try
					{
						byte[] result = new byte[count];
						if (data != IntPtr.Zero) { Marshal.Copy(data, result, 0, count); }
						return result;
					}
					catch (Exception ex)
					{
						throw IGException.Transcode(ex, false);
					}
					finally
					{
						// This buffer is freed after copying, whereas ExifItem.Data copies its
						// buffer without freeing it.
						NativeFree.FreeData(data);
						GC.KeepAlive(mParent);
					}
				}
			}
		}


		/// <summary>
		/// Contains PhotoShop Image Recource Block data in the image.
		/// </summary>
		public sealed class PhotoshopData : IEnumerable<Metadata.PhotoshopItem>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal List<Metadata.PhotoshopItem> mIRBs = new List<Metadata.PhotoshopItem>();


			/// <summary>
			/// System use only.
			/// </summary>
			public PhotoshopData() 
			{ 
			}	


			#region Read

			internal void LoadInfo(ManagedImage image) 
			{
				// The list is cleared before the export, so an image that has no resource blocks
				// leaves it empty. The catch around SetData then swallows parse failures, so a
				// damaged block list produces a partial list rather than an exception.
				mIRBs.Clear();

				byte[] data = image.ExportFormat(ExportFormat.ImageResourceBlocks);

				try 
				{
					if ((data != null) && (data.Length > 0))
					{
						SetData(data);
					}
				} 
				catch {}
			}


			internal void SetData(byte[] data) 
			{
				BigEndianReader hData = new BigEndianReader(new MemoryStream(data));

				// The exported data may start with a null-terminated header whose first character
				// is 'P'. That header is skipped so the first read lands on a block signature. Any
				// other first byte is taken as the start of a block.
				if (hData.PeekChar() == 'P') 
				{
					hData.ReadNullTerminatedString(); // skip the header
				}

				mIRBs.Clear();

				// The loop runs until the stream has no bytes left. A block cut short partway
				// through makes one of the reads throw, and LoadInfo catches that and keeps every
				// block read before it.
				while (hData.PeekChar() != -1)
				{
					hData.ReadFourCC(); // skip the block signature

					short id = hData.ReadInt16();

					string name = hData.ReadPascalString();

					uint count = hData.ReadUInt32();

					// Each block is laid out as a four-character signature, a 16-bit ID, a
					// Pascal-string name, a 32-bit big-endian length and then the data, padded.
					// The count is cast to int, so a length of 0x80000000 or more becomes negative
					// before it reaches ReadPaddedBytes.
					byte[] newData = hData.ReadPaddedBytes((int)count);

					mIRBs.Add(new Metadata.PhotoshopItem(id, name, newData));
				}
			}


			#endregion

			#region Write

			internal byte[] GetData(bool needPhotoshopHeader) 
			{
				MemoryStream output = new MemoryStream();

				BigEndianWriter hFile = new BigEndianWriter(output);

				// Both Embed overloads pass true, so the data handed to the native embed always
				// starts with this C string and is followed by the blocks themselves.
				if (needPhotoshopHeader)
					hFile.WriteCString("8BIM"); // add the photoshop header if the caller wants it

				for(int i = 0, list = mIRBs.Count; i < list; i++)
				{
					hFile.WriteFourCC("8BIM");
					hFile.Write(mIRBs[i].ID);
					hFile.WritePascalString(mIRBs[i].Name);
					// The length is taken from the Data array as it is at write time. A null Data
					// on any item therefore throws here, and so does any other edit made through
					// Items that leaves Data null.
					hFile.Write((uint)mIRBs[i].Data.Length);
					hFile.WriteBytesPadded(mIRBs[i].Data);
				}

				return output.ToArray();
			}


			#endregion


			#region IEnumerable

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{ 
				return GetEnumerator();
			}


			/// <summary>
			/// Returns enumerator that can be used in foreach loop.
			/// </summary>
			/// <returns>Enumerator over the list of image resource blocks.</returns>
			public IEnumerator<Metadata.PhotoshopItem> GetEnumerator()
			{ 
				return mIRBs.GetEnumerator();
			}


			/// <summary>
			/// Returns total number of PhotoShop record items.
			/// </summary>
			public int Count
			{
				get 
				{
					return mIRBs.Count;
				}
			}


			/// <summary>
			/// List of PhotoShop record items.
			/// </summary>
			public IList<Metadata.PhotoshopItem> Items
			{
				get 
				{
					// This returns the live backing list, not a copy. Adding or removing items
					// through it changes what GetData writes and what Count reports.
					return mIRBs;
				}
			}


			#endregion

			#region Embed

			/// <summary>
			/// Embed photoshop data in an image. The photoshop data will be lost or 
			/// replaced if present. No quality loss results as the image is unchanged. 
			/// The output file can be replaced by Convert doing a PNG, GIF or JPEG 
			/// conversion.
			/// </summary>
			/// <remarks>
			/// The image file must already exist (consider a zero-byte file if no file exists).
			/// </remarks>
			/// <param name="path">The path and name of the output file.</param>
			/// <returns>The path name passed in.</returns>
			public string Embed(string path)
			{
				byte[] tData = null;

				try
				{
					// The whole file is read into memory first, because the native call works on a
					// byte array. The file is then recreated from the result, and File.Create
					// truncates it.
					tData = FileIO.ReadAllFileBytes(path);
				}
				catch (Exception ex)
				{
					throw IGException.Transcode(ex, false);
				}

				string errors = null;

				byte[] photoshopData = GetData(true);

				IntPtr p;
				int count;
				// A failure is reported through errors and not by throwing. It is checked before
				// the try block, so on that path the finally that frees p is never reached.
				EmbedDataInterop.EmbedData(tData, tData.Length, photoshopData, photoshopData.Length, out p, out count, out errors);

				if (errors != null)
					throw new Exception(errors);

				try
				{
					FileStream output = File.Create(path);
					try
					{
						FileIO.WriteUnmanagedBytes(output, p, count);
					}
					finally
					{
						output?.Dispose();
					}

					return path;
				}
				catch (Exception ex)
				{
					throw IGException.Transcode(ex, false);
				}
				finally
				{
					// The native buffer is freed whether or not the write succeeded. If
					// File.Create throws, the original file may already be truncated by that
					// point.
					NativeFree.FreeData(p);
					GC.KeepAlive(this);
				}
			}


			/// <summary>
			/// Embed photoshop data in an image. The photoshop data will be lost or 
			/// replaced if present. No quality loss results as the image is unchanged. 
			/// The output file can be replaced by Convert doing a PNG, GIF or JPEG 
			/// conversion.
			/// </summary>
			/// <param name="data">The image as a byte array.</param>
			/// <returns>A byte array containing the image with embedded photoshop data.</returns>
			public byte[] Embed(byte[] data)
			{
				IntPtr p;
				int count;
				string errors = null;

				byte[] photoshopData = GetData(true);

				EmbedDataInterop.EmbedData(data, data.Length, photoshopData, photoshopData.Length, out p, out count, out errors);

				if (errors != null)
					throw new Exception(errors);

				try
				{
					// A negative count from native code is clamped to 0 so the array allocation
					// below cannot throw. The result is then an empty array.
					if (count < 0) 
						count = 0;
					byte[] result = new byte[count];
					if (p != IntPtr.Zero) { Marshal.Copy(p, result, 0, count); }
					return result;
				}
				catch (Exception ex)
				{
					throw IGException.Transcode(ex, false);
				}
				finally
				{
					NativeFree.FreeData(p);
					GC.KeepAlive(this);
				}
			}


			#endregion
		}


		/// <summary>
		/// Represents single PhotoShop record item.
		/// </summary>
		[DebuggerDisplay("ID = {ID} {(Name == null) || (Name.Length == 0) ? \"\" : \"\\\"\" + Name + \"\\\"\",nq}")]
		public sealed class PhotoshopItem
		{
			/// <summary>
			/// The name and data are kept as passed, not copied, so later changes to the array show
			/// up when GetData writes the block.
			/// </summary>
			internal PhotoshopItem(short id, string name, byte[] data)
			{
				ID = id;
				Name = name;
				Data = data;
			}


			/// <summary>
			/// Unique ID for this record.
			/// </summary>
			public short ID { get; set; }

			/// <summary>
			/// Name of the record (optional).
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// Raw contents for this record.
			/// </summary>
			public byte[] Data { get; set; }
		}
	}
}
