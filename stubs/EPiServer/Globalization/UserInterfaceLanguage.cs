// Stand-in for the EPiServer CMS 5 host API: the user-interface language of the current request.
using System.Globalization;
using System.Threading;

namespace EPiServer.Globalization
{
    public class UserInterfaceLanguage
    {
        private static readonly UserInterfaceLanguage _instance = new UserInterfaceLanguage();

        public static UserInterfaceLanguage Instance
        {
            get { return _instance; }
        }

        public void SetCulture(string language)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
        }
    }
}
