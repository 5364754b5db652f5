namespace QuasaRo.EPiServer5.Legacy.Developer.Filters {
    /// <summary>
    /// Sorting options for the album filter
    /// </summary>
    public enum IVAlbumSortBy {
        /// <summary>
        /// Explicit values keep each option's number fixed when members are reordered.
        /// </summary>
        None = 0,
        Name = 1,
        NrOfFiles = 2,
        ParentAlbum = 3,
        Path = 4
    }
}
