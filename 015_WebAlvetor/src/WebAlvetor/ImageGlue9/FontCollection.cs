namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Collection of available FontFamily objects.
    /// </summary>
    public class FontCollection
    {
        /// <summary>
        /// Private protected, so only derived types in this assembly can create a collection.
        /// </summary>
        private protected FontCollection() { }
        
        /// <summary>
        /// Gets the font families in this collection.
        /// </summary>
        public FontFamily[] Families { get; protected set; }
    }
}
