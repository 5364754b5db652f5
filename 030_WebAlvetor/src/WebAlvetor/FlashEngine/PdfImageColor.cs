namespace WebAlvetor.FlashEngine {
	using System.Drawing.Drawing2D;

	/// <summary>
	/// An image used as a fill, with the matrix that maps the image's unit square into place.
	/// </summary>
	internal sealed class PdfImageColor : PdfColor {
		private Resource<Image> _resource;
		private MatrixD _matrix;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfImageColor(Resource<Image> resource, ISwfMatrix matrix) {
			_resource = resource;

			MatrixD matrixD = (matrix as MatrixD);
			// A MatrixD argument is cloned, so the Scale and Translate below never change the
			// caller's matrix.
			_matrix = (matrixD == null ? matrix.ToMatrixD() : matrixD.Clone());
			// Scales the unit square up to pixel size and flips y, then shifts by one unit,
			// because PDF image space has y pointing up.
			_matrix.Scale(resource.Value.PixMap.GetWidth(), -resource.Value.PixMap.GetHeight());
			_matrix.Translate(0, -1);
		}

		/// <summary>
		/// Gets the matrix.
		/// </summary>
		public MatrixD Matrix {
			get { return _matrix; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public PdfName Name {
			get { return _resource.Name; }
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		public Image Image {
			get { return _resource.Value; }
		}
	}
}
