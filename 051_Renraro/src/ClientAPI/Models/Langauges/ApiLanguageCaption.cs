using Renraro.Model;


namespace Renraro.ClientAPI.Models.Langauges
{
    /// <summary>
    /// Represents global language caption for a language.
    /// </summary>
    public class ApiLanguageCaption
    {
        /// <summary>
        /// Primary key. Key in the storage system.
        /// </summary>
        public int? Id { get; set; }
        /// <summary>
        /// ISO 639-1 language name.
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// Editor caption for language name.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Used for serialization.
        /// </summary>
        public ApiLanguageCaption() { }

        /// <summary>
        /// Creates instance of LanguageCaption
        /// </summary>
        /// <param name="id">Primary key. Key in the storage system.</param>
        /// <param name="language">ISO 639-1 language name.</param>
        /// <param name="caption">Editor caption for language name.</param>
        public ApiLanguageCaption(int? id, string language, string caption)
            : this(language, caption)
        {
            // The chained constructor has already set Language and Caption, so only Id is left to
            // set. A null id leaves the caption without a storage key.
            Id = id;
        }

        /// <summary>
        /// Creates instance of LanguageCaption
        /// </summary>
        /// <param name="language">ISO 639-1 language name.</param>
        /// <param name="caption">Editor caption for language name.</param>
        public ApiLanguageCaption(string language, string caption)
        {
            // The values are stored as given, with no check, so null or non-ISO codes pass through
            // unchanged.
            Language = language;
            Caption = caption;
        }

        /// <summary>
        /// Constructor that converts model to API model.
        /// </summary>
        public ApiLanguageCaption(LanguageCaption languageCaption)
        {
            // A null languageCaption throws NullReferenceException on this first access, before
            // any property is set.
            Id = languageCaption.Id;
            Language = languageCaption.Language;
            Caption = languageCaption.Caption;
        }

        /// <summary>
        /// Creates a model from this API model.
        /// </summary>
        /// <returns>Model of this object.</returns>
        public LanguageCaption ToModel() 
        {
            // The model is built from Language and Caption only, through its two-argument
            // constructor.
            return new LanguageCaption(Language, Caption);
        }

        /// <summary>
        /// Returns string representation of object.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // A null Language or Caption prints as empty text. For example, "en" and "English"
            // give "en (English)", and a null caption gives "en ()".
            return $"{Language} ({Caption})";
        }
    }
}
