/*
 * Downloads RequestUri with one HttpWebRequest and stores the body and content type in the
 * downloader's shared map, keyed by the final response URI. CreateRequest builds the request from
 * the proxy, credential, timeout and user-agent settings read from the downloader. ReadAll reads
 * the whole body, and when the content type contains a string-table marker the page goes to
 * PageRewriter. Reads and writes of the map happen under a lock on its SyncRoot. Errors are logged
 * through the downloader, and a 403 requeues the entry stored for the URI.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Net;

internal sealed class HttpResourceLoader
{
  public Uri RequestUri;
  private PageRewriter rewriter;
  private Downloader downloader;
  public HttpResourceLoader(Downloader a)
  {
    downloader = a;
    rewriter = new PageRewriter(downloader);
  }

  public void Fetch()
  {
    // The empty string becomes the argument of the new DownloadEntry.
    Fetch(string.Empty);
  }

  public void Fetch(string a)
  {
    HttpWebResponse b = null;
    try
      {
        DateTime r = DateTime.Now;
        // The trace measures from before GetResponse to after it. x.Milliseconds is only the
        // millisecond part of the TimeSpan, so a 1.25 s request logs 250.
        System.Diagnostics.Trace.WriteLine(StringTable.adwg(1990277565) + RequestUri.AbsoluteUri + StringTable.adwg(1990277583) + r);
        b = (HttpWebResponse)CreateRequest(StringTable.adwg(1990277595)).GetResponse();
        DateTime v = DateTime.Now;
        System.Diagnostics.Trace.WriteLine(StringTable.adwg(1990277613) + RequestUri.AbsoluteUri + StringTable.adwg(1990277629) + v);
        TimeSpan x = v.Subtract(r);
        System.Diagnostics.Trace.WriteLine(StringTable.adwg(1990277135) + x.Milliseconds);
        if (b.StatusCode == HttpStatusCode.OK)
          {
            // ContentLength is -1 when the server sends no length; ReadAll then starts from its
            // default buffer size.
            byte[] s = ReadAll(b.GetResponseStream(), b.ContentLength);
            var i = new DownloadEntry(a);
            i.wjc = s;
            i.wje = b.ContentType;
            // After a redirect the entry is stored and traced under the final address, and later
            // Fetch calls on this loader use that address.
            RequestUri = b.ResponseUri;
            var e = ((System.Collections.ICollection)downloader.abll).SyncRoot;
            bool m = false;
            try
              {
                System.Threading.Monitor.Enter(e, ref m);
                // ablm is set only once, by the first successful fetch that takes the lock.
                if (downloader.ablm == null)
                  downloader.ablm = RequestUri.AbsoluteUri;
                // An entry already stored for the same URI keeps its values and takes the body.
                if (downloader.abll.TryGetValue(RequestUri.AbsoluteUri, out DownloadEntry o))
                  {
                    o.wjc = s;
                    o.wje = b.ContentType;
                  }
                else
                  downloader.abll.Add(RequestUri.AbsoluteUri, i);
              }
            finally
              {
                if (m)
                  System.Threading.Monitor.Exit(e);
              }
            // Only responses whose content type contains the marker are rewritten, with the
            // response encoding passed as a charset hint.
            if (b.ContentType.IndexOf(StringTable.adwg(1990513447), StringComparison.Ordinal) != -1)
              {
                rewriter.PageUri = RequestUri;
                rewriter.charsetHint = b.ContentEncoding;
                rewriter.RewritePage();
              }
          }
        // The status is logged for every response that returns without an exception, OK included.
        downloader.LogHttpError(RequestUri.AbsoluteUri, b.StatusCode);
      }
    catch (WebException g)
      {
        // Only a WebException that carries a response has a status code to log; others are logged
        // as exceptions alone.
        if (g.Response != null)
          {
            HttpStatusCode p = ((HttpWebResponse)g.Response).StatusCode;
            downloader.LogHttpError(RequestUri.AbsoluteUri, p);
            downloader.LogException(this, RequestUri.AbsoluteUri, g);
            if (p == HttpStatusCode.Forbidden)
              {
                var e = ((System.Collections.ICollection)downloader.abll).SyncRoot;
                bool m = false;
                try
                  {
                    System.Threading.Monitor.Enter(e, ref m);
                    // A requeue happens only when an entry already exists for the URI, and it
                    // reuses that entry's wjb and wjf values.
                    if (downloader.abll.TryGetValue(RequestUri.AbsoluteUri, out DownloadEntry t))
                      downloader.RequeueDownload(RequestUri, t.wjb, t.wjf);
                  }
                finally
                  {
                    if (m)
                      System.Threading.Monitor.Exit(e);
                  }
              }
          }
        else
          downloader.LogException(this, RequestUri.AbsoluteUri, g);
      }
    finally
      {
        // The response is closed on every path, including after an exception.
        if (b != null)
          b.Close();
      }
  }

  private HttpWebRequest CreateRequest(string a)
  {
    var b = (HttpWebRequest)WebRequest.Create(RequestUri);
    // Each request gets a new CookieContainer, so cookies from one response are not sent on
    // another request.
    b.CookieContainer = new CookieContainer();
    // A proxy is set only when GetOrigin is non-empty. It takes explicit credentials only when
    // both GetAuthorization and GetCacheControl are non-empty; otherwise it uses the default
    // credentials.
    if (downloader.GetOrigin() != string.Empty)
      {
        var e = new WebProxy(downloader.GetOrigin());
        if (downloader.GetAuthorization() != string.Empty && downloader.GetCacheControl() != string.Empty)
          e.Credentials = new NetworkCredential(downloader.GetAuthorization(), downloader.GetCacheControl());
        else
          e.Credentials = CredentialCache.DefaultCredentials;
        b.Proxy = e;
      }
    // Server credentials follow the same rule: both GetFolder and GetReferer must be non-empty.
    if (downloader.GetFolder() != string.Empty && downloader.GetReferer() != string.Empty)
      b.Credentials = new NetworkCredential(downloader.GetFolder(), downloader.GetReferer());
    else
      b.Credentials = CredentialCache.DefaultCredentials;
    b.Method = a;
    b.Timeout = downloader.GetTimeout();
    b.UserAgent = downloader.GetUserAgent();
    return b;
  }

  private static byte[] ReadAll(Stream a, long b)
  {
    if (a == null)
      return null;
    // A missing or zero length gives a 32768-byte starting buffer.
    if (b < 1)
      b = 0x8000;
    var e = 0;
    var g = new byte[b];
    int r;
    int s;
    byte[] m;
    // Reads into the unused tail of g until Read returns 0. When g fills up, one byte is probed:
    // at end of stream g is returned without a copy, otherwise g doubles and keeps the probed
    // byte. Example: b = 4 and a 5-byte body fill 4 bytes, the probe gives the fifth, g grows to 8
    // with e = 5, and the next Read returns 0.
    while ((r = a.Read(g, e, g.Length - e)) > 0)
      {
        e += r;
        if (e == g.Length)
          {
            s = a.ReadByte();
            if (s == -1)
              return g;
            byte[] i = new byte[g.Length * 2];
            Array.Copy(g, i, g.Length);
            i[e] = (byte)s;
            g = i;
            e++;
          }
      }
    // The buffer is trimmed to the e bytes actually read.
    m = new byte[e];
    Array.Copy(g, m, e);
    return m;
  }
}
