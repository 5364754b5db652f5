using System;

namespace Renraro.Authentication
{
    /// <summary>
    /// A directory group of the product. Role groups are named "{prefix}{role}", language groups
    /// "{prefix}lang_{language}_reader" or "..._editor"; the language "nonlocalizable" stands for
    /// editing non-localizable features.
    /// </summary>
    public class GroupForAuthentication
    {
        public const string LanguageInfix = "lang_";
        public const string ReaderPostfix = "_reader";
        public const string EditorPostfix = "_editor";
        public const string NonLocalizableLanguage = "nonlocalizable";

        public GroupForAuthentication(string id, string name, string groupPrefix)
        {
            ID = id;
            Name = name;
            string bare = name ?? "";
            if (!string.IsNullOrEmpty(groupPrefix) && bare.StartsWith(groupPrefix, StringComparison.OrdinalIgnoreCase))
                bare = bare.Substring(groupPrefix.Length);
            if (bare.StartsWith(LanguageInfix, StringComparison.OrdinalIgnoreCase))
            {
                IsLanguageGroup = true;
                bare = bare.Substring(LanguageInfix.Length);
                if (bare.EndsWith(EditorPostfix, StringComparison.OrdinalIgnoreCase))
                {
                    IsEditor = true;
                    bare = bare.Substring(0, bare.Length - EditorPostfix.Length);
                }
                else if (bare.EndsWith(ReaderPostfix, StringComparison.OrdinalIgnoreCase))
                    bare = bare.Substring(0, bare.Length - ReaderPostfix.Length);
            }
            NameWithoutPostAndPrefix = bare;
        }

        public string ID { get; }
        public string Name { get; }
        public string NameWithoutPostAndPrefix { get; }
        public bool IsLanguageGroup { get; }
        public bool IsEditor { get; }
        public bool IsNonLocalizable => IsLanguageGroup && string.Equals(NameWithoutPostAndPrefix, NonLocalizableLanguage, StringComparison.OrdinalIgnoreCase);
    }
}
