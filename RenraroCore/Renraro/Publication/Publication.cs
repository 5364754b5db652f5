namespace Renraro.Publication
{
    /// <summary>A stored publication: its name and settings.</summary>
    public class Publication
    {
        public int? Id { get; set; }

        public string Name { get; set; }

        public PublicationSettings Settings { get; set; }

        /// <summary>A publication with no id, no name and default settings.</summary>
        public static Publication CreatePublicationUninitialized()
        {
            return new Publication { Name = "", Settings = new PublicationSettings() };
        }
    }
}
