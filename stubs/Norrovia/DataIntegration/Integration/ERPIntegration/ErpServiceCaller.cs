// Stand-in for the Norrovia host API: sends a request document to the ERP connector web service
// (HTTP POST of the XML with the security key in the "SecurityKey" header) and returns its answer.
using System;
using System.Net.Http;
using System.Text;
using Norrovia.Logging;

namespace Norrovia.DataIntegration.Integration.ERPIntegration
{
    public static class ErpServiceCaller
    {
        public static string GetDataFromRequestString(string url, string securityKey, string request, ILogger logger)
        {
            using (var client = new HttpClient())
            using (var message = new HttpRequestMessage(HttpMethod.Post, url))
            {
                message.Headers.Add("SecurityKey", securityKey ?? string.Empty);
                message.Content = new StringContent(request, Encoding.UTF8, "text/xml");
                using (HttpResponseMessage response = client.SendAsync(message).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception("The web service answered " + (int)response.StatusCode + ": " + text);
                    }

                    return text;
                }
            }
        }
    }
}
