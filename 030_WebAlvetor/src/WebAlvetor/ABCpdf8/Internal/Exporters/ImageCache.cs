/*
 * Keeps embedded images keyed by a hash string so that identical pictures are created once.
 * Callers try Get first, build the image through a CreateMethod delegate when it returns null, and
 * then Add it. Clear disposes every cached image.
 */
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Exporters;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Load;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters {
	internal sealed class ImageCache {

		#region Methods

		public IEmbeddedImage Get(string inHash) {
			IEmbeddedImage val;
			mImageCache.TryGetValue(inHash, out val);
			return val;
		}

		public void Add(string inHash, IEmbeddedImage inImage) {
			// Dictionary.Add throws on a duplicate hash, so Get must come first.
			mImageCache.Add(inHash, inImage);
		}

		public void Clear() {
			foreach (var img in mImageCache.Values) {
				img.Dispose();
			}
			mImageCache.Clear();
		}

		#endregion

		#region Data

		Dictionary<string, IEmbeddedImage> mImageCache = new Dictionary<string, IEmbeddedImage>();

		#endregion

		#region Delegates

		public delegate IEmbeddedImage CreateMethod(BitmapSource inBitmap,
			string inHash,
			Style inStyle,
			XTransform inMatrix,
			bool isTransparent);

		#endregion
	}
}
