namespace ImageStoreNET.CMS
{
    /// <summary>Receives the converter's events; a listener may redirect or take over a conversion.</summary>
    public interface IIVEventFactory
    {
        void BeforeConversion(IVBeforeConversionEventArgs args);

        void AfterConversion(IVAfterConversionEventArgs args);
    }
}
