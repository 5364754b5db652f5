namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// common base class for symbols
	/// </summary>
	// 15.4: not a tag when symbolized
	abstract class SwfSymbol {
		public SwfSymbol(SwfMovie movie, string assetName) {
			_movie = movie;
			_assetName = assetName;
		}

		public SwfMovie Movie {
			get { return _movie; }
		}
		protected SwfMovie _movie;

		public string AssetName {
			get { return _assetName; }
		}
		protected string _assetName;

		/// <summary>
		/// Returns null when the symbol has no asset name; otherwise the movie looks up the class
		/// registered under that name.
		/// </summary>
		public SwfData.Function GetRegisteredClass() {
			return _assetName == null ? null : _movie.MapClass(_assetName);
		}
	}
}
