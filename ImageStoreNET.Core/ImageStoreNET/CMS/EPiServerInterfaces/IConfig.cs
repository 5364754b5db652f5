using System.Collections.Generic;
using System.Globalization;

namespace ImageStoreNET.CMS.EPiServerInterfaces
{
    /// <summary>
    /// What the image store needs from the CMS's settings: paths, translation, languages and the
    /// remote cache listeners.
    /// </summary>
    public interface IConfig
    {
        string RootDir();

        string HostUrl();

        string EditUrl();

        string BaseDirectory();

        void InitSmtpServer();

        string Translate(string key, string fallback);

        string Translate(string key, string fallback, string language);

        string EPiVersion();

        string EPiStylePath();

        void NotifyListeners(int type, int id);

        bool VerifyRemoteSender(string remoteAddress);

        void SetLanuage(string lang);

        bool GlobalizationEnabled();

        string EPiScriptPath();

        List<CultureInfo> GetLanguages();
    }
}
