namespace Pims.Dal.MediaService
{
    public class BinaryCacheFileNameInfo : IBinaryCacheFileNameInfo
    {
        public BinaryCacheFileNameInfo(string id, string fileName)
        {
            ID = id;
            FileName = fileName;
        }

        public string ID { get; }

        public string FileName { get; }
    }
}
