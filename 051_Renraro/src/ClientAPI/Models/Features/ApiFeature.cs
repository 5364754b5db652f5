using Pims;
using Pims.Dal;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Features
{
    /// <summary>A feature (a "type") as the API shows it: its id, name, caption in the session's language and value rules.</summary>
    public class ApiFeature
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public DataType DataType { get; set; }
        public int BaseFeatureId { get; set; }
        public bool SelectValues { get; set; }
        public bool LocalizableValues { get; set; }
        public bool MultiValues { get; set; }

        public static ApiFeature FromCFeature(ICFeature feature, ISesInfo sesInfo)
        {
            string language = sesInfo?.CommonUserInfo?.InterfaceLanguage?.Culture;
            return new ApiFeature
            {
                Id = feature.ID,
                Name = feature.Name,
                Caption = feature.GetCaptionOrFeatureName(language),
                DataType = feature.DataType,
                BaseFeatureId = feature.BaseFeatureID,
                SelectValues = feature.SelectValues,
                LocalizableValues = feature.LocalizableValues,
                MultiValues = feature.MultiValues
            };
        }
    }
}
