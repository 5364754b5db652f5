// Stand-in for the EPiServer CMS 5 host API: the content language of the current request.
using System.Globalization;
using System.Threading;

namespace EPiServer.Globalization
{
    public class SystemLanguage
    {
        private static readonly SystemLanguage _instance = new SystemLanguage();

        public static SystemLanguage Instance
        {
            get { return _instance; }
        }

        public void SetCulture(string language)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(language);
        }
    }
}
