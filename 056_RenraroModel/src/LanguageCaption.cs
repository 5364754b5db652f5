/*
 * A caption text in one language, with an optional Id.
 */
namespace Renraro.Model
{
	public class LanguageCaption
	{
		public int? Id { get; set; }
		public string Language { get; set; }
		public string Caption { get; set; }

		public LanguageCaption() { }
		/// <summary>
		/// Chains to the two-argument constructor, then sets Id.
		/// </summary>
		public LanguageCaption(int? id, string language, string caption)
			: this(language, caption)
		{
			Id = id;
		}
		public LanguageCaption(string language, string caption)
		{
			Language = language;
			Caption = caption;
		}
		public override string ToString()
		{
			// Example: language "EN" and caption "Name" give "EN (Name)".
			return Language + " (" + Caption + ")";
		}
	}
}
