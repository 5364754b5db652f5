// Restored for the build: dts, the font source of a job's importers: OcrTextImporter draws each recognised word into
// the renderer's document (owner.dtq.Source) with `CurrentFontId = owner.dts.<find>(text).ObjectId`. FontResolver
// ("Finds a font that can show a given text, reusing fonts it has already returned before asking the document to make
// a new one") is constructed nowhere else and its FindFont(text) is the one FontObject(string) member of the code:
// dts is a FontResolver over that document, made on first use and kept for the job so its fonts are reused from word
// to word (the call site's obfuscated gzh renamed FindFont, OcrTextImporter.cs, 1 line).
internal partial class ExportBase
{
	private FontResolver fontResolver;

	internal FontResolver dts
	{
		get
		{
			if (fontResolver == null)
			{
				fontResolver = new FontResolver(dtq.Source);
			}
			return fontResolver;
		}
	}
}
