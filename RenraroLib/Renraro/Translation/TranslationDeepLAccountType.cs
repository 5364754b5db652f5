namespace Renraro.Translation
{
	/// <summary>
	/// DeepL account kind; it decides which DeepL endpoint is called.
	/// </summary>
	public enum TranslationDeepLAccountType
	{
		Free,
		Pro
	}
}
