using ImageStoreNET.Developer;

namespace ImageStoreNET.CMS
{
    /// <summary>
    /// Receives the image store's events (files, albums, conversions) for the CMS.
    /// </summary>
    public interface IIVEventFactory
    {
        void DeleteFile(IVDataEventArgs eventArgs);

        void UploadFile(IVDataEventArgs eventArgs);

        void BeforeAddFile(IVDataEventArgs eventArgs);

        void AfterAddFile(IVDataEventArgs eventArgs);

        void BeforeUpdateFile(IVDataEventArgs eventArgs);

        void AfterUpdateFile(IVDataEventArgs eventArgs);

        void DelteAlbum(IVDataEventArgs eventArgs);

        void NewAlbum(IVDataEventArgs eventArgs);

        void UpdateAlbum(IVDataEventArgs eventArgs);

        void BeforeInsertFile(IVDataEventArgs eventArgs);

        void BeforeConversion(IVBeforeConversionEventArgs args);

        void AfterConversion(IVAfterConversionEventArgs args);
    }
}
