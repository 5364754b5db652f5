// Stand-in for the EPiServer CMS 5 host API: a remote site known to this one; its user name and password are the credentials sent to it.
using System;
using System.Collections.Generic;
using System.Net;

namespace EPiServer.DataAbstraction
{
    public class RemoteSite : ICredentials
    {
        private static readonly Dictionary<string, RemoteSite> _remoteSites = new Dictionary<string, RemoteSite>();

        public static Dictionary<string, RemoteSite> RemoteSites
        {
            get { return _remoteSites; }
        }

        public string Name { get; set; }

        public string Url { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsTrusted { get; set; }

        public NetworkCredential GetCredential(Uri uri, string authType)
        {
            return new NetworkCredential(UserName, Password);
        }
    }
}
