using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Renraro.ApiHost
{
    /// <summary>
    /// Serves the client API's controllers: each HttpListener request is handed to Web API's
    /// HttpServer (attribute routes) and its response written back.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly HttpServer _server;
        private readonly HttpMessageInvoker _invoker;

        public ApiServer(string prefix)
        {
            // Web API finds controllers in the loaded assemblies: load the controllers' assembly.
            _ = typeof(Renraro.ClientAPI.Controllers.BaseController).Assembly;

            HttpConfiguration configuration = new HttpConfiguration();
            configuration.MapHttpAttributeRoutes();
            configuration.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            configuration.EnsureInitialized();
            _server = new HttpServer(configuration);
            _invoker = new HttpMessageInvoker(_server);
            _listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch { break; }
                    _ = Task.Run(() => HandleAsync(context));
                }
            });
        }

        private async Task HandleAsync(HttpListenerContext context)
        {
            HttpListenerRequest listenerRequest = context.Request;
            HttpListenerResponse listenerResponse = context.Response;
            try
            {
                using HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(listenerRequest.HttpMethod), listenerRequest.Url);
                MemoryStream body = new MemoryStream();
                await listenerRequest.InputStream.CopyToAsync(body);
                body.Position = 0;
                request.Content = new StreamContent(body);
                foreach (string name in listenerRequest.Headers.AllKeys)
                {
                    string[] values = listenerRequest.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                    {
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                    }
                }

                using HttpResponseMessage response = await _invoker.SendAsync(request, CancellationToken.None);
                listenerResponse.StatusCode = (int)response.StatusCode;
                foreach (var header in response.Headers)
                {
                    listenerResponse.Headers.Add(header.Key, string.Join(",", header.Value));
                }
                if (response.Content != null)
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    if (response.Content.Headers.ContentType != null)
                    {
                        listenerResponse.ContentType = response.Content.Headers.ContentType.ToString();
                    }
                    await listenerResponse.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                }
            }
            catch (Exception exception)
            {
                listenerResponse.StatusCode = 500;
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(exception.Message);
                listenerResponse.OutputStream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                listenerResponse.Close();
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
            _invoker.Dispose();
        }
    }
}
