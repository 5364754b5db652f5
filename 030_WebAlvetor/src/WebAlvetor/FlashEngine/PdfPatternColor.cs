namespace WebAlvetor.FlashEngine {
	using System.Drawing.Drawing2D;

	/// <summary>
	/// A fill or stroke that paints with a pattern resource, used through the /Pattern colour
	/// space.
	/// </summary>
	internal sealed class PdfPatternColor : PdfColor {
		private Resource<Pattern> _resource;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfPatternColor(Resource<Pattern> resource) {
			_resource = resource;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public PdfName Name {
			get { return _resource.Name; }
		}

		/// <summary>
		/// Gets the pattern.
		/// </summary>
		public Pattern Pattern {
			get { return _resource.Value; }
		}
	}
}
