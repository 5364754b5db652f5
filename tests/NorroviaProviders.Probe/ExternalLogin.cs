using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Owin;
using Microsoft.Owin.Builder;
using Norrovia.Content.Social.Adapters.ExternalAuthentication.Okta;
using Group = Norrovia.Security.UserManagement.Group;

namespace NorroviaProviders.Probe
{
    /// <summary>
    /// The host's and the browser's part of an external login:
    /// login AUTHORITY CLIENTID SECRET USER PASSWORD GROUPOPTION GROUPCLAIMS
    /// registers the provider, sends the login request through the OWIN pipeline, follows the redirect to the
    /// identity server, signs in there, posts its answer back through the pipeline and prints the login result.
    /// The identity server's certificate is trusted by its thumbprint (NORROVIA_TRUSTED_CERT), by the browser here and by
    /// the host's backchannel (LoginProvider.ResolveHttpMessageHandler).
    /// </summary>
    public static class ExternalLogin
    {
        public static int Run(string[] args)
        {
            var provider = new LoginProvider
            {
                ProviderID = 1,
                Name = "Okta",
                AuthorizationServer = args[1],
                ClientId = args[2],
                ClientSecret = args[3],
                GroupCreationOption = args[6],
                GroupClaimNames = args[7],
                RedirectUrl = "/Default.aspx?ID=1"
            };
            var app = new AppBuilder();
            provider.RegisterProvider(app);

            StartRequest("http://localhost/Admin/Public/Social/ExternalLogin.aspx?action=login&providerID=1");
            provider.Login();
            var loginContext = HttpContext.Current.GetOwinContext();
            app.Invoke(loginContext).Wait();
            Console.WriteLine("CHALLENGE " + loginContext.Response.StatusCode + " " + new Uri(loginContext.Response.Location).GetLeftPart(UriPartial.Path));

            var answer = SignInAtIdentityServer(loginContext.Response.Location, args[4], args[5]);
            string callbackUrl = answer.Item1;
            StartRequest(callbackUrl);
            var callbackContext = new OwinContext(new OwinRequest(new Uri(callbackUrl), "POST", answer.Item2));
            HttpContext.Current.Items["owin.Environment"] = callbackContext;
            app.Invoke(callbackContext).Wait();
            Console.WriteLine("CALLBACK " + callbackContext.Response.StatusCode + " " + callbackContext.Response.Location);

            StartRequest("http://localhost" + provider.RedirectUrl);
            var result = provider.GetLoginResult();
            Console.WriteLine("SUCCESS " + result.Success);
            Console.WriteLine("USER " + result.DefaultUserName + " KEY " + result.ProviderKey + " EMAIL " + result.Email + " PHONE " + result.Phone);
            Console.WriteLine("ERROR " + result.ErrorText);
            var groupNames = (provider.NewUserGroups ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => Group.AllGroups[int.Parse(id)]).Select(group => group.Name + "<" + (group.ParentID == 0 ? "" : Group.AllGroups[group.ParentID].Name));
            Console.WriteLine("GROUPS " + string.Join(" ", groupNames));
            return 0;
        }

        private static void StartRequest(string url)
        {
            var uri = new Uri(url);
            HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, uri.GetLeftPart(UriPartial.Path), uri.Query.TrimStart('?')), new HttpResponse(TextWriter.Null));
        }

        private static Tuple<string, Dictionary<string, string>> SignInAtIdentityServer(string authorizeUrl, string userName, string password)
        {
            string trusted = Environment.GetEnvironmentVariable("NORROVIA_TRUSTED_CERT");
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => string.Equals(certificate.Thumbprint, trusted, StringComparison.OrdinalIgnoreCase) };
            using (var client = new HttpClient(handler))
            {
                var signInPage = client.GetStringAsync(authorizeUrl).Result;
                var fields = HiddenFields(signInPage);
                fields["username"] = userName;
                fields["password"] = password;
                var response = client.PostAsync(new Uri(authorizeUrl).GetLeftPart(UriPartial.Path), new FormUrlEncodedContent(fields)).Result;
                string answerPage = response.Content.ReadAsStringAsync().Result;
                string action = WebUtility.HtmlDecode(Regex.Match(answerPage, "action=\"([^\"]*)\"").Groups[1].Value);
                return Tuple.Create(action, HiddenFields(answerPage));
            }
        }

        private static Dictionary<string, string> HiddenFields(string html)
        {
            return Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\"/>").Cast<Match>()
                .ToDictionary(match => WebUtility.HtmlDecode(match.Groups[1].Value), match => WebUtility.HtmlDecode(match.Groups[2].Value));
        }
    }
}
