#region Imports
using EPiServer.Core;
using ImageStoreNET.Classes.Data;
using EPiServer.Core.Transfer;
using System.IO;
#endregion

namespace QuasaRo.EPiServer5.Mirroring
{
    /// <summary>
    /// Inteface for mirroring/exporting properties.
    /// </summary>
    public interface IMirroringProperty
    {
        /// <summary>
        /// Gets the virtual filename of the mirroring image (x:\ImageFiles\ImageID\Filename.ext).
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>The virtual filename of the file.</returns>
        string GetVirtualFilename(RawProperty rawProperty);

        /// <summary>
        /// Gets the physical file info of the file to be exported.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>The physical file info of the file to be exported.</returns>
        FileInfo GetExportingFile(RawProperty rawProperty);

        /// <summary>
        /// Gets the DataObject for this mirroring object.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>The DataObject for this mirroring object.</returns>
        DataObject GetDataObject(RawProperty rawProperty);

        /// <summary>
        /// Sets the ImageFileName in the db.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <param name="filename">The filename.</param>
        /// <returns>The changed raw property.</returns>
        RawProperty SetImageFileName(RawProperty rawProperty, string filename);

        /// <summary>
        /// Sets the Id of the exporting file.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <param name="newId">The new id.</param>
        /// <returns>The changed raw property.</returns>
        RawProperty SetNewId(RawProperty rawProperty, string newId);

        /// <summary>
        /// Determines whether this instance is imported.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is imported; otherwise, <c>false</c>.
        /// </returns>
        bool IsImported(RawProperty rawProperty);

        /// <summary>
        /// Determines whether this instance is exported.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is exported; otherwise, <c>false</c>.
        /// </returns>
        bool IsExported(RawProperty rawProperty);

        /// <summary>
        /// Gets the import image storage types.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>The import ImageStorageType.</returns>
        ImageStorageTypes GetImportImageStorageTypes(RawProperty rawProperty);

        /// <summary>
        /// Gets the export conversion format.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <returns>The conversion format to export the property.</returns>
        ConversionFormat GetExportConversionFormat(RawProperty rawProperty);

        /// <summary>
        /// Sets the import conversion format.
        /// </summary>
        /// <param name="rawProperty">The raw property.</param>
        /// <param name="formatId">The format id.</param>
        /// <returns>The changed raw property.</returns>
        RawProperty SetImportConversionFormat(RawProperty rawProperty, int formatId);

        /// <summary>
        /// Initializes the mirroring raw property when beeing imported.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EPiServer.Core.Transfer.TransformPropertyEventArgs"/> instance containing the event data.</param>
        RawProperty Initialize(object sender, EPiServer.Core.Transfer.TransformPropertyEventArgs e);
    }
}
