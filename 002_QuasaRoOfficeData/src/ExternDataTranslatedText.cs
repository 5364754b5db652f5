/*
 * Pairs a lookup key with its text, both settable after construction.
 */
namespace QuasaRoOfficeData
{
    public class ExternDataTranslatedText
    {
        public string Key { get; set; }
        public string Text { get; set; }


        public ExternDataTranslatedText()
        {
        }
    }
}
