using Renraro.Model;

namespace Renraro.ClientAPI.Models.Languages
{
    /// <summary>
    /// A language: its code, name and culture.
    /// </summary>
    public class ApiLanguage
    {
        public string Language { get; set; }
        public string Name { get; set; }
        public string CultureInfoName { get; set; }

        public ApiLanguage()
        {
        }

        public ApiLanguage(RenraroLanguage language)
        {
            Language = language.Language;
            Name = language.Name;
            CultureInfoName = language.CultureInfoName;
        }

        public ApiLanguage(Pims.Dal.ICLanguage language)
        {
            Language = language.MSCodeXP;
            Name = language.Name;
            CultureInfoName = language.MSCodeTraditional;
        }
    }
}
