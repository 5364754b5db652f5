namespace WebAlvetor.ImageGlue8
{
    /// <summary>Represents a collection of font families.</summary>
    public class FontCollection {
		/// <summary>
		/// The constructor is private protected, so only derived types in this assembly can create
		/// a collection.
		/// </summary>
		private protected FontCollection() { }
        /// <summary>An array that contains the <see cref="FontFamily"/> objects associated with this <see cref="FontCollection"/>.</summary>
        public FontFamily[] Families { get; protected set; }
	}
}
