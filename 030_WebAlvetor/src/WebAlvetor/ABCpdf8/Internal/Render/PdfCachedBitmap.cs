/*
 * Reads a bitmap description that points to a cached image by number. It fills the shared
 * PdfRenderedBitmap fields and adds a cache number and a PdfManagedInfo, which Dispose releases
 * before the base fields.
 */
#region Using


using WebAlvetor.ABCpdf8.Internal.Interop;

#endregion

namespace WebAlvetor.ABCpdf8.Internal.Render
{
	internal sealed class PdfCachedBitmap : PdfRenderedBitmap
	{
		#region Data

		private int _cacheNo;
		private PdfManagedInfo _managedInfo = new PdfManagedInfo();

		#endregion

		#region Construction

		public PdfCachedBitmap() { }

		#endregion

		#region Public Properties
		
		public int CacheNo
		{
			get { return _cacheNo; }
		}

		public override string Name
		{
			// A cache number of 7 gives the name CachedImageNo7.
			get { return "CachedImageNo" + CacheNo.ToString(); }
		}

		public PdfManagedInfo ManagedInfo
		{
			get { return _managedInfo; }
		}

		#endregion

		#region Free Methods

		public override void Dispose()
		{
			if (_managedInfo != null)
			{
				_managedInfo.Dispose();
			}

			base.Dispose ();
		}

		/// <summary>
		/// Reads fields in a fixed order that must match the writer: transform, color space, size,
		/// cache number, scan info, a palette flag, then managed info.
		/// </summary>
		public override void Deserialize(MessageReader reader)
		{
			_transform.Deserialize(reader);

			_colorSpace = PdfColorSpace.ReadColorSpaceType(reader);

			_width = reader.ReadInt32();
			_height = reader.ReadInt32();

			_cacheNo = reader.ReadInt32();

			_scanInfo.Deserialize(reader);

			bool useSI = reader.ReadBoolean();

			if (useSI == true)
			{
				_palette = new PdfPalette();
				_palette.Deserialize(reader);
			}

			_managedInfo.Deserialize(reader);
		}

		#endregion
	}
}
