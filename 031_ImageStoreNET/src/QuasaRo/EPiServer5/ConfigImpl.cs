/*
 * Supplies site settings, translation, language and cache-notification services for the EPiServer
 * 5 host by reading EPiServer's Settings, LanguageManager and language-branch APIs. URL getters
 * pass through RemoveTilde, which turns a leading "~/" into "/". The cache side shares one client
 * list, kept in the web cache for 30 seconds under a fixed key. NotifyListeners starts
 * asynchronous remove calls on that list, or on the configured remote sites when there are any.
 * VerifyRemoteSender checks an incoming address against the same cached list, by host name or by
 * resolved IP. The EPiServer version is read once from its assembly and kept per instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Web.Caching;
using ImageStoreNET.CMS.EPiServerInterfaces;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.WS;
using EPiServer.Configuration;
using EPiServer.Globalization;
using EPiServer.DataAbstraction;
using ImageStoreNET.Classes.Util;


namespace QuasaRo.EPiServer5
{
    /// <summary>
    /// Implementation of the IConfig interface for EPiServer 5 
    /// </summary>
	public class ConfigImpl : IConfig
    {
        /// <summary>
        /// Cache key under which CacheClients stores the remote cache client list that
        /// NotifyListeners and VerifyRemoteSender share.
        /// </summary>
        private const string CACHELISTENERKEY = "QuasaRoCacheListenerCachKey";
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(ConfigImpl));
        /// <summary>
        /// Per-instance memo of the EPiServer assembly version. It stays null until EPiVersion
        /// first finds the assembly.
        /// </summary>
        private string _epiVersion = null;
		
		/// <summary>
		/// Get EPiServer root URL, always ending in "/" so paths can be appended to it
		/// </summary>
		/// <returns></returns>
		public string RootDir()
		{
			return Meridium.UriUtil.EnsureSlashAtEnd(Settings.Instance.SiteUrl.AbsolutePath);
		}

        /// <summary>
        /// Get EPi host URL
        /// </summary>
        /// <returns></returns>
        public string HostUrl()
        {
            // Full site URL as a string. RemoveTilde changes it only when it starts with "~/".
            return RemoveTilde(Settings.Instance.SiteUrl.ToString());
        }

        /// <summary>
		/// Get EPiServer edit URL
		/// </summary>
		/// <returns></returns>
		public string EditUrl()
		{
			// UIUrl is joined directly with "edit", so it needs a trailing slash. For example,
			// "~/ui/" gives "/ui/edit".
			return RemoveTilde(Settings.Instance.UIUrl + "edit");
		}

        /// <summary>
        /// Get basedirectory
        /// </summary>
        /// <returns></returns>
        public string BaseDirectory()
        {
            return EPiServer.Global.BaseDirectory;
        }

        /// <summary>
		/// Setup EPiServer smtp host
		/// </summary>
		public void InitSmtpServer()
		{

		}

		/// <summary>
		/// Translate using EPi language framework
		/// </summary>
		/// <param name="key"></param>
		/// <param name="fallback"></param>
		/// <returns></returns>
		public string Translate(string key, string fallback)
		{
			// TranslateFallback returns the fallback text when the key has no translation.
			return EPiServer.Core.LanguageManager.Instance.TranslateFallback(key, fallback);
		}

        /// <summary>
        /// Translate using EPi language framework
        /// </summary>
        /// <param name="key"></param>
        /// <param name="fallback"></param>
        /// <param name="language"></param>
        /// <returns></returns>
		public string Translate(string key, string fallback, string language)
		{
            return EPiServer.Core.LanguageManager.Instance.TranslateFallback(key, fallback, language);
		}


        /// <summary>
        /// Get EPi version from the version
        /// of the EPiServer assembly
        /// </summary>
        /// <returns></returns>
		public string EPiVersion()
		{
			// The version is looked up only while the field is null. If the assembly is not found,
			// the field stays null, the lookup repeats on the next call, and null is returned.
			if (_epiVersion == null)
			{
			    Assembly asm = Assembly.GetAssembly(typeof(EPiServer.DataFactory));

                if (asm != null)
                {
                    // Full assembly version string in major.minor.build.revision form.
                    _epiVersion = asm.GetName().Version.ToString();
                }
			}
			return _epiVersion;
		}

        /// <summary>
        /// Get EPiServer stylepath
        /// </summary>
        /// <returns></returns>
		public string EPiStylePath()
		{
			// Builds on RootDir, so a root of "/site/" yields "/site/App_Themes/Default/Styles/".
			return RootDir() + "App_Themes/Default/Styles/";
		}

        /// <summary>
        /// Notify the remote cache listeners
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void NotifyListeners(int type, int id)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("NotifyListeners(" + type.ToString() + ", " + id + ")");
            }
            // Configured remote sites take precedence. When any exist, a fresh client list is
            // built from them on every call and the cached CacheClients list is not read.
            RemoteSitesConfigurationElementCollection rs = DataFactory.Instance.RemoteSites;
            CacheClientList cacheClientList = new CacheClientList();
            if(rs.Count > 0)
            {
                foreach (RemoteSitesConfigurationElement rsce in rs)
                {
                    RemoteSite rsi = new RemoteSite();
                    rsi.Url = rsce.Url;
                    rsi.Name = rsce.Name;
                    rsi.UserName = rsce.UserName;
                    rsi.Password = rsce.Password;
                    rsi.IsTrusted = true;
                    cacheClientList.Add(new CacheClient(rsi));
                }
            }
            else
            {
                // With no configured remote sites, the cached list built from
                // RemoteCacheListenerShortNames is used instead.
                cacheClientList = CacheClients;
            }

            for (int i = 0; i < cacheClientList.Count; i++)
            {
                   
                // Clients without a remote site name are skipped.
                if(cacheClientList[i].RemoteSiteName != null)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug("Calling site "+cacheClientList[i].RemoteSiteName+", type = " + type.ToString() + ", id = " + id);
                    }
                    // Begin-style call with a null callback and null state. The removal is started
                    // asynchronously, and its outcome is not awaited or checked here.
                    cacheClientList[i].BeginRemove(type, id, null, null);
                }
            }
        }

        /// <summary>
        /// Verify an ip adress
        /// </summary>    
        /// <param name="remoteAddress"></param>
        /// <returns></returns>
        public bool VerifyRemoteSender(string remoteAddress)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("RemoteAddress = "+ remoteAddress);
            }
           
            // A null address never matches, so the method falls through to false.
            if(remoteAddress != null)
            {
                CacheClientList cacheClientList = CacheClients;
                // Only the cached CacheClients list is searched here. The remote sites
                // configuration that NotifyListeners reads is not consulted.
                foreach (CacheClient client in cacheClientList)
                {
                    if(_log.IsDebugEnabled)
                    {
                        _log.Debug("client.Url = " + client.Url);
                    }

                    // The first client whose URL host, or an address that host resolves to, equals
                    // the sender returns true.
                    if (UrlHostMatches(client.Url, remoteAddress))
                    {
                        if (_log.IsDebugEnabled)
                        {
                            _log.Debug("Found match : client.Url = " + client.Url + ", remoteAddress = "+ remoteAddress);
                        }
                        return true;
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("No match Found : remoteAddress = " + remoteAddress);
            }
            return false;
        }

        /// <summary>
        /// Returns the cached client list, rebuilding it when the cache entry is missing or
        /// expired. The result can be empty but is never null, since both rebuild branches create a
        /// list.
        /// </summary>
        private CacheClientList CacheClients
        {
            get
            {
                CacheClientList cacheClientList = (CacheClientList)CacheUtil.GetFromCache(CACHELISTENERKEY);
                if (cacheClientList == null)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug("Initialize CacheClientList");
                    }

                    // Each short name must be a key in RemoteSite.RemoteSites. Names with no entry
                    // are logged and skipped.
                    String[] remoteCacheListenerShortNames = Settings.Instance.RemoteCacheListenerShortNames;

                    if (remoteCacheListenerShortNames != null)
                    {
                        cacheClientList = new CacheClientList();

                        foreach (String remoteName in remoteCacheListenerShortNames)
                        {
                            if (RemoteSite.RemoteSites.ContainsKey(remoteName))
                            {
                                if (_log.IsDebugEnabled)
                                {
                                    _log.Debug("Adding site:  remoteName = " + remoteName);
                                }

                                RemoteSite rs = RemoteSite.RemoteSites[remoteName];
                                CacheClient cacheClient = new CacheClient(rs);
                                cacheClientList.Add(cacheClient);                                
                            }
                            else
                            {
                                if (_log.IsDebugEnabled)
                                {
                                    _log.Debug("Site not found in RemoteSite.RemoteSites:  remoteName = " + remoteName);
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty list is cached as well, so a missing setting does not trigger a
                        // rebuild on every call within the 30 seconds.
                        cacheClientList = new CacheClientList();
                    }
                    // Absolute expiry 30 seconds from now, with TimeSpan.Zero as the sliding
                    // window. Setting changes therefore reach the list within about 30 seconds.
                    CacheUtil.AddToCache(CACHELISTENERKEY, cacheClientList, null, DateTime.Now.AddSeconds(30), TimeSpan.Zero, CacheItemPriority.Normal, null);
                }
                return cacheClientList;
            }
        }

        private static bool UrlHostMatches(string url, string remoteAddress)
        {
            Uri uri;
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }
            if (String.Equals(uri.DnsSafeHost, remoteAddress, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // DNS lookup failures and invalid host names count as no match instead of being thrown
            // to the caller.
            try
            {
                foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(uri.DnsSafeHost))
                {
                    if (String.Equals(address.ToString(), remoteAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (ArgumentException)
            {
            }
            return false;
        }

        /// <summary>
        /// Drops only the leading "~", so "~/ui/edit" becomes "/ui/edit"; other strings come back
        /// unchanged. url must not be null.
        /// </summary>
        private string RemoveTilde(string url)
        {
            if (url.StartsWith("~/"))
            {
                return url.Substring(1);
            }
            return url;
        }

		#region IConfig Members


		/// <summary>
		/// Sets both the content language and the user interface language to the same culture name.
		/// </summary>
		public void SetLanuage(string lang)
		{
            SystemLanguage.Instance.SetCulture(lang);
            UserInterfaceLanguage.Instance.SetCulture(lang);
        }


		public bool GlobalizationEnabled()
		{
			return Settings.Instance.UIShowGlobalizationUserInterface;
		}

		/// <summary>
		/// Same joining as EditUrl: UIUrl plus "javascript/", with a leading "~" removed.
		/// </summary>
		public string EPiScriptPath()
		{
			return RemoveTilde(Settings.Instance.UIUrl + "javascript/");
		}

		#endregion

        #region IConfig Members


        /// <summary>
        /// One culture per enabled language branch, in the order the branch list yields them. The
        /// list is empty when none are enabled.
        /// </summary>
        public List<CultureInfo> GetLanguages()
        {
            List<CultureInfo> languages = new List<CultureInfo>();
            LanguageBranchCollection enabledBranches = LanguageBranch.ListEnabled();

            foreach (LanguageBranch branch in enabledBranches)
            {
                languages.Add(branch.Culture);
            }
            return languages;
        }

        #endregion

       
    }
}
