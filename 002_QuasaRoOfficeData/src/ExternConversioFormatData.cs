/*
 * Pairs a conversion format id with its translated name.
 */
namespace QuasaRoOfficeData
{
    public class ExternConversioFormatData : ExternDataBase
    {
        private int _id;
        private string _translatedName;

        public ExternConversioFormatData(int id, string translatedName)
        {
            _id = id;
            _translatedName = translatedName;
        }

        public ExternConversioFormatData()
        {
        }

        /// <summary>
        /// Hides the inherited Id with the _id field, so reading Id through an ExternDataBase
        /// reference gives the base value instead.
        /// </summary>
        public new int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string TranslatedName
        {
            get { return _translatedName; }
            set { _translatedName = value; }
        }

    }
}
