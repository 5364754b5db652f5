using System.Collections.Generic;

namespace QuasaRoOfficeData
{
    /// <summary>
    /// Contract the add-in uses to list albums and fetch images; the shared types are what crosses
    /// this boundary.
    /// </summary>
    public interface IExternDataService
    {
        /// <summary>
        /// Gets the albums that the current user has access to.
        /// </summary>
        /// <returns></returns>
        List<ExternAlbumData> GetAlbums();

        /// <summary>
        /// Gets the ExternData with the specified id.
        /// </summary>
        /// <returns></returns>
        ExternImageData GetImage(int imageId);

        /// <summary>
        /// Gets the images belonging to an album.
        /// </summary>
        /// <param name="albumId">The album id.</param>
        /// <returns></returns>
        List<ExternImageData> GetImagesByAlbum(int albumId);
    }
}
