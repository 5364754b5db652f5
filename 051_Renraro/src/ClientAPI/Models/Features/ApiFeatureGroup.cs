namespace Renraro.ClientAPI.Models.Features
{
    /// <summary>
    /// One language entry of a feature group.
    /// </summary>
    public class ApiFeatureGroup
    {
        public System.Guid Id { get; set; }
        public string Language { get; set; }
        public string Caption { get; set; }
        public Renraro.Model.InformationGroupType GroupType { get; set; }
        public int Order { get; set; }

        public ApiFeatureGroup()
        {
        }

        public ApiFeatureGroup(System.Guid id, string language, string caption, Renraro.Model.InformationGroupType groupType, int order)
        {
            Id = id;
            Language = language;
            Caption = caption;
            GroupType = groupType;
            Order = order;
        }
    }
}
