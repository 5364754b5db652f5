/*
 * One language a user works in, with an edit right that can change; the user id and language are
 * fixed at construction.
 */
using Renraro.Lib.Exceptions;
using Renraro.Model.Search;

namespace Renraro.Model
{
    public class UserLanguage
    {
        public string UserId { get; }
        public RenraroLanguage Language { get; }
        public bool CanEdit { get; set; }

        /// <summary>
        /// Builds the RenraroLanguage from code, name and culture, passing true as its last
        /// argument.
        /// </summary>
        public UserLanguage(string userId, string language, bool canEdit, string languageName, string cultureInfoName): this(userId, new RenraroLanguage(language, languageName, cultureInfoName, true), canEdit)
        {
        }
        public UserLanguage(string userId, RenraroLanguage language, bool canEdit)
        {
            // Throws for a blank user id or a null language.
            ArgumentValidation.ThrowIfNullOrWhitespace(userId, nameof(userId));
            ArgumentValidation.ThrowIfNull(language, nameof(language));
            this.UserId = userId;
            this.Language = language;
            this.CanEdit = canEdit;
        }

    }
}
