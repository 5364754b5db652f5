namespace Renraro.Translation
{
	/// <summary>
	/// Machine-translation service used for feature values.
	/// </summary>
	public enum TranslationServiceType
	{
		None,
		GoogleTranslate,
		DeepL
	}
}
