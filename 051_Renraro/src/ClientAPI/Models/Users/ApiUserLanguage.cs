/*
 * Wraps a user's language assignment for the client API. It can be built from a model UserLanguage
 * or from a Pims.Dal.ICLanguage, and it is turned back into a UserLanguage with ToModel.
 */
using Renraro.Lib.Exceptions;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserLanguage
    {
        public Languages.ApiLanguage Language { get; set; }

        public bool CanEdit { get; set; }

        public ApiUserLanguage()
        {
        }

        public ApiUserLanguage(global::Renraro.Model.UserLanguage userLanguage)
        {
            ArgumentValidation.ThrowIfNull(userLanguage, nameof(userLanguage));

            Language = new Languages.ApiLanguage(userLanguage.Language);
            CanEdit = userLanguage.CanEdit;
        }

        /// <summary>
        /// canEdit defaults to true when the caller passes only the language.
        /// </summary>
        public ApiUserLanguage(Pims.Dal.ICLanguage language, bool canEdit = true)
        {
            ArgumentValidation.ThrowIfNull(language, nameof(language));

            Language = new Languages.ApiLanguage(language);
            CanEdit = canEdit;
        }

        /// <summary>
        /// The user id is not stored here, so the caller supplies it. The name and culture name are
        /// copied from the nested ApiLanguage.
        /// </summary>
        public UserLanguage ToModel(string userId)
        {
            return new UserLanguage(userId, Language.Language, CanEdit, Language.Name, Language.CultureInfoName);
        }
    }
}
