using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Atoms;
using System.ComponentModel;
using System;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ABCpdf7.Objects {

    /// <summary>
    /// A bitmap based image.
    /// </summary>
    [Description("A bitmap based image."), Category("Component")]
    internal class PixMap : StreamObject
	 {
		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) 
			: base(inIndirectObject, objects) {
		}

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
        [Category("Settings"), Description("The width of the image in pixels.")]
        public int Width {
			get {
				// Every read here goes to the native object rather than a cached value, so it
				// reflects the effect of a Resize, Resample or Recolor call made earlier.
				int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.Width,0);
				System.GC.KeepAlive(this);//reachability
				return r;
			}
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
        [Category("Settings"), Description("The height of the image in pixels.")]
        public int Height {
			get {
				int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.Height,0);
				System.GC.KeepAlive(this);//reachability
				return r;
			}
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[Category("Settings"), Description("The number of color components for each pixel.")]
		public int Components {
			get {
				int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.Components,0);
				System.GC.KeepAlive(this);//reachability
				return r;
			}
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[Category("Settings"), Description("The number of bits per color component.")]
		public int BitsPerComponent {
			get {
				int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.BitsPerComponent,0);
				System.GC.KeepAlive(this);//reachability
				return r;
			}
		}
	
		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[Description("The type of color space for this image."), Category("Settings")]
		public ColorSpaceType ColorSpaceType {
			get {
				int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType,0);
				System.GC.KeepAlive(this);//reachability
				return (ColorSpaceType)r;
			}
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[Description("The ColorSpace for this image."), Category("Settings")]
		public ColorSpace ColorSpace {
			get {
				// An image outside an ObjectSoup cannot resolve a colour space ID, so null is
				// returned instead of throwing.
				if (mObjects != null) {
					int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.ColorSpace,0);
					System.GC.KeepAlive(this);//reachability
					// The stored value is an object ID; the cast gives null if that ID resolves to
					// something other than a ColorSpace.
					return mObjects[r] as ColorSpace;
				}
				else {
					return null;
				}
			}
			set {
				// Setting the current colour space is a no-op and skips the component check below.
				if (!Object.Equals(value,ColorSpace)) {
					if (mObjects != null) {
						// The colour space is registered in this soup before its ID is stored, so
						// the stored ID can be resolved later by the getter.
						if (!mObjects.Contains(value)) {
							mObjects.Add(value);
						}
						// Checked after the Add above, so a rejected colour space still stays in
						// the soup. For example, a 1-component gray space on a 3-component image
						// throws.
						if (value.Components != this.Components) {
							throw PDFException.Create("ColorSpace and PixMap have incompatible numbers of components.");
						}
						mIndirectObject.set_PropInt32(ObjectMethod.ColorSpace,0,value.ID);
						System.GC.KeepAlive(this);//reachability
					}
					else {
						throw PDFException.Create("PixMap does not exist within an ObjectSoup.");
					}
				}
			}
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[Category("Settings"), Description("Whether this image is a one bit image mask.")]
		public bool ImageMask {
			get {
				int r = (int)mIndirectObject.get_PropInt32(ObjectMethod.ImageMask,0);
				System.GC.KeepAlive(this);//reachability
				return r!=0;
			}
		}

		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		[Category("Settings"), Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha) {
			// Rounds to the nearest integer; for example, 127.6 is stored as 128, and a value
			// exactly halfway rounds to the even integer.
			mIndirectObject.set_PropInt32(ObjectMethod.Alpha,0,System.Convert.ToInt32(alpha));
			System.GC.KeepAlive(this);//reachability
		}

		/// <summary>
		/// Sets a chromakey transparent color for this image.
		/// </summary>
		[Description("Sets a chromakey transparent color for this image."), Category("Settings")]
		public void SetChromakey(string chromakey) {
			mIndirectObject.set_PropString(ObjectMethod.Chromakey,0,chromakey);
			System.GC.KeepAlive(this);//reachability
		}

		/// <summary>
		/// Converts the image to grayscale.
		/// </summary>
		[Description("Converts the image to grayscale."), Category("Settings")]
		public void ToGrayscale() {
			mIndirectObject.set_PropInt32(ObjectMethod.Grayscale,0,0);
			System.GC.KeepAlive(this);//reachability
		}

		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
        [Category("Settings"), Description("Converts the image from indexed color to component color.")]
        public void Realize() {
			// Errors come back as text from GetInfo: an empty string means success, and any text
			// is raised as the exception message.
			string r = this.Doc.GetInfo(this.ID,"realize");
			if (r.Length>0) {
				throw PDFException.Create(r);
			}
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// <para>
		/// The newSpace parameter specifies the destination color space.
		/// This may be DeviceRGB, DeviceCMYK or DeviceGray.
		/// </para>
		/// </summary>
		[Category("Settings"), Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace) {
			// -1 is passed as the intent when the caller gives none.
			this.Recolor(newSpace,-1);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// <para>
		/// The newSpace parameter specifies the destination color space.
		/// This may be DeviceRGB, DeviceCMYK or DeviceGray.
		/// </para>
		/// <para>
		/// The intent parameter specifies a rendering intent and may be Perceptual, RelativeColorimetric, Saturation or AbsoluteColorimetric.
		/// </para>
		/// </summary>
		[Description("Converts the image from one color space to another."), Category("Settings")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent) {
			this.Recolor(newSpace,(int)intent);
		}

		private void Recolor(ColorSpace newSpace, int intent) {
			// Converting to the colour space already in use does nothing, so no conversion is done
			// and no mask check is made.
			if (!Object.Equals(newSpace,ColorSpace)) {
				if (mObjects != null) {
					// A mask has no colour data of its own, so it is rejected before the target
					// space is added to the soup.
					if (ImageMask) {
						throw PDFException.Create("Image is a mask and cannot be converted to another color space.");
					}
					else {
						if (!mObjects.Contains(newSpace)) {
							 mObjects.Add(newSpace);
						}
						// For example, a colour space with ID 12 and intent -1 gives "recolor
						// 12,-1".
						string info = string.Format("recolor {0},{1}",newSpace.ID,intent);
						string r = this.Doc.GetInfo(this.ID,info);
						if (r.Length>0) {
							throw PDFException.Create(r);
						}
					}
				}
				else {
					throw PDFException.Create("PixMap does not exist within an ObjectSoup.");
				}
			}
		}

        /// <summary>
        /// Vectorizes image.
        /// </summary>
		[Category("Settings"), Description("Vectorizes image.")]
		private void Vectorize(bool isScannedImage) {
			// This method needs an ObjectSoup just as Recolor does, but fails before any mask
			// check when the soup is absent.
			if (mObjects != null) {
				if (ImageMask) {
					throw PDFException.Create("Image is a mask and cannot be vectorized.");
				}
				else {
					// The flag is sent as "1" or "0", so true gives "vectorize 1".
					string info = "vectorize " + (isScannedImage ? "1" : "0");
					string r = this.Doc.GetInfo(this.ID,info);
					if (r.Length>0) {
						throw PDFException.Create(r);
					}
				}
			}
			else {
				throw PDFException.Create("PixMap does not exist within an ObjectSoup.");
			}
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// <para>
		/// This may be 1, 2, 4 or 8. 
		/// Be aware that the size of the image will change if the nominal size of the two representations
		/// is different. That is, if the current and new values are not both a multiple of 8.
		/// </para>
		/// </summary>
        [Description("Changes the number of bits per color component."), Category("Settings")]
        public void Resample(int value) {	
			// The value goes to the native side unchecked, so an invalid bit depth only shows up
			// as a returned error message.
			string info = "resample " + value.ToString();
			string r = this.Doc.GetInfo(this.ID,info);
			if (r.Length>0) {
				throw PDFException.Create(r);
			}
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[Category("Settings"), Description("Resizes the image.")]
		public void Resize(int width, int height) {
			this.Resize(width,height,Interpolation.Auto);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[Description("Resizes the image."), Category("Settings")]
		public void Resize(int width, int height, Interpolation interpolation) {	
			// The interpolation is sent as its integer enum value. For example, 200, 100 with
			// Interpolation.Auto gives "resize 200,100,n", where n is Auto's numeric value.
			string info = "resize " + width.ToString() + "," + height.ToString() + "," + ((int)interpolation).ToString();
			string r = this.Doc.GetInfo(this.ID,info);
			if (r.Length>0) {
				throw PDFException.Create(r);
			}
		}
	
		/// <summary>
		/// JPEG compresses the image.
		/// <para>
		/// This method may be used to recompress an existing image. A quality of 0 corresponds to 
		/// maximum compression, while 100 corresponds to no compression.
		/// </para>
		/// </summary>
		[Category("Settings"), Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality) {
			// The quality is passed through the property index argument, and the call returns an
			// error message. Both null and empty are treated as success.
			string r = mIndirectObject.get_PropString(ObjectMethod.CompressJPEG,(int)quality);
			System.GC.KeepAlive(this);//reachability
			if (r!=null && r.Length>0) {
				throw PDFException.Create(r);
			}
		}

        /// <summary>
        /// CCITT compresses the image.
        /// </summary>
		[Category("Settings"), Description("CCITT compresses the image.")]
		public void CompressCcitt() {
			// Index 0 is used here because CCITT takes no quality value; unlike JPEG and JPEG
			// 2000, there is no parameter.
			string r = mIndirectObject.get_PropString(ObjectMethod.CompressCCITT,0);
			System.GC.KeepAlive(this);//reachability
			if (r!=null && r.Length>0) {
				throw PDFException.Create(r);
			}
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// <para>
		/// This method may be used to recompress an existing image. A quality of 0 corresponds to 
		/// maximum compression, while 100 corresponds to no compression. 
		/// </para>
		/// </summary>
		[Category("Settings"), Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality) {
			string r = mIndirectObject.get_PropString(ObjectMethod.CompressJPEG2000,(int)quality);
			System.GC.KeepAlive(this);//reachability
			if (r!=null && r.Length>0) {
				throw PDFException.Create(r);
			}
		}

        /// <summary>
        /// JBIG2 compresses the image.
        /// </summary>
		[Category("Settings"), Description("JBIG2 compresses the image.")]
		public void CompressJbig2() {
			string r = mIndirectObject.get_PropString(ObjectMethod.CompressJBIG2,0);
			System.GC.KeepAlive(this);//reachability
			if (r!=null && r.Length>0) {
				throw PDFException.Create(r);
			}
		}

		/// <summary>
		/// Builds an array of PixMaps from a list of object IDs, using the generic helper on the
		/// base class.
		/// </summary>
		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<PixMap>(inIDs,inObjects);
		}
	}
}
