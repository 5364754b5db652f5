namespace Pims.Dal
{
    public class CConfigSpec : ICConfigSpec
    {
        public CConfigSpec(ICFeature refFeature, string language)
        {
            RefFeature = refFeature;
            Language = language ?? "";
        }

        public ICFeature RefFeature { get; }
        public string Language { get; }
    }
}
