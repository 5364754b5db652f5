/*
 * Fetches the address in CurrentUri over HTTP and stores the body in the owning downloader's Files
 * table. Content types containing a resolved marker are also passed to a ResourceRewriter built on
 * the same downloader. CurrentUri must be set before Download, and after success it holds the
 * final response address used as the Files key. Files is read and written here only under its
 * SyncRoot lock. A 403 answer requeues the stored entry.
 */
using System;

internal sealed class PageDownloader {
  public System.Uri CurrentUri;
  private ResourceRewriter rewriter;
  private ResourceDownloader downloader;
  public PageDownloader(ResourceDownloader owner) {
    downloader=owner;
    rewriter=new ResourceRewriter(downloader);
  }
  public void Download() {
    Download(string.Empty);
  }
  /// <summary>
  /// text becomes the stored entry's Text; the parameterless overload passes an empty string.
  /// </summary>
  public void Download(string text) {
    System.Net.HttpWebResponse response;
    response=null;
    try {
      object syncRoot;
      EncodedText entry;
      bool lockTaken;
      System.Net.HttpStatusCode status;
      System.DateTime started;
      byte[] data;
      EncodedText existing;
      try {
        started=System.DateTime.Now;
        System.Diagnostics.Trace.WriteLine(ManifestStrings.ResolveString(-42227565)+CurrentUri.AbsoluteUri+ManifestStrings.ResolveString(-42227487)+started.ToString());
        // Error statuses raise WebException here, so only non-error responses continue, and only
        // OK stores a body.
        response=(System.Net.HttpWebResponse)CreateRequest(ManifestStrings.ResolveString(-42227467)).GetResponse();
        System.DateTime finished;
        finished=System.DateTime.Now;
        System.Diagnostics.Trace.WriteLine(ManifestStrings.ResolveString(-42227517)+CurrentUri.AbsoluteUri+ManifestStrings.ResolveString(-42227501)+finished.ToString());
        System.TimeSpan elapsed;
        elapsed=finished.Subtract(started);
        System.Diagnostics.Trace.WriteLine(ManifestStrings.ResolveString(-42227423)+((long)elapsed.TotalMilliseconds).ToString());
        if (response.StatusCode==System.Net.HttpStatusCode.OK) {
          data=ReadAll(response.GetResponseStream(), response.ContentLength);
          entry=new EncodedText(text);
          entry.Data=data;
          entry.Label=response.ContentType;
          // ResponseUri is the address after redirects, so the entry is keyed by the final
          // address.
          CurrentUri=response.ResponseUri;
          syncRoot=((System.Collections.ICollection)downloader.Files).SyncRoot;
          lockTaken=false;
          try {
            System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
            // Only the first success that finds SavedName null sets it.
            if (downloader.SavedName==null) {
              downloader.SavedName=CurrentUri.AbsoluteUri;
            }
            // An address already stored, such as the entry added before the download, is
            // replaced by the fetched one.
            downloader.Files[CurrentUri.AbsoluteUri]=entry;
          }
          finally {
            if (lockTaken) {
              System.Threading.Monitor.Exit(syncRoot);
            }
          }
          if (response.ContentType.IndexOf(ManifestStrings.ResolveString(-42057207), System.StringComparison.Ordinal)!=-1) {
            rewriter.BaseUri=CurrentUri;
            rewriter.declaredCharset=response.ContentEncoding;
            rewriter.RewriteResource();
          }
        }
        downloader.LogResponse(CurrentUri.AbsoluteUri, response.StatusCode);
      }
      catch (System.Net.WebException ex) {
        // An error response is kept in response so the outer finally closes it; without one, only
        // the error is logged.
        if (ex.Response!=null) {
          response=(System.Net.HttpWebResponse)ex.Response;
          status=response.StatusCode;
          downloader.LogResponse(CurrentUri.AbsoluteUri, status);
          downloader.LogError(this, CurrentUri.AbsoluteUri, ex);
          if (status==System.Net.HttpStatusCode.Forbidden) {
            syncRoot=((System.Collections.ICollection)downloader.Files).SyncRoot;
            lockTaken=false;
            try {
              System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
              // Only an address already in Files is requeued, with that entry's text and version.
              if (downloader.Files.TryGetValue(CurrentUri.AbsoluteUri, out existing)) {
                downloader.QueueDownload(CurrentUri, existing.Text, existing.Version);
              }
            }
            finally {
              if (lockTaken) {
                System.Threading.Monitor.Exit(syncRoot);
              }
            }
          }
        } else {
          downloader.LogError(this, CurrentUri.AbsoluteUri, ex);
        }
      }
    }
    finally {
      if (response!=null) {
        response.Close();
      }
    }
  }
  private System.Net.HttpWebRequest CreateRequest(string method) {
    System.Net.HttpWebRequest request;
    request=(System.Net.HttpWebRequest)System.Net.WebRequest.Create(CurrentUri);
    // A fresh container per request means no cookies carry over between calls.
    request.CookieContainer=new System.Net.CookieContainer();
    // A proxy is set only when GetAcceptHeader is non-empty, using that value as its address.
    // Explicit proxy credentials need both values below to be non-empty; otherwise default
    // credentials are used.
    if (downloader.GetAcceptHeader()!=string.Empty) {
      System.Net.WebProxy proxy;
      proxy=new System.Net.WebProxy(downloader.GetAcceptHeader());
      if (downloader.GetUserAgent()!=string.Empty&&downloader.GetAuthToken()!=string.Empty) {
        proxy.Credentials=new System.Net.NetworkCredential(downloader.GetUserAgent(), downloader.GetAuthToken());
      } else {
        proxy.Credentials=System.Net.CredentialCache.DefaultCredentials;
      }
      request.Proxy=proxy;
    }
    // Explicit server credentials likewise need both values non-empty.
    if (downloader.GetReferrerUrl()!=string.Empty&&downloader.GetCookieHeader()!=string.Empty) {
      request.Credentials=new System.Net.NetworkCredential(downloader.GetReferrerUrl(), downloader.GetCookieHeader());
    } else {
      request.Credentials=System.Net.CredentialCache.DefaultCredentials;
    }
    request.Method=method;
    request.Timeout=downloader.GetTimeout();
    request.UserAgent=downloader.GetDefaultExtension();
    return request;
  }
  private static byte[] ReadAll(System.IO.Stream stream, long length) {
    if (stream==null) {
      return null;
    }
    // ContentLength is -1 when unknown, so that case, zero, or anything over 32768 starts the
    // buffer at 32768 bytes.
    if (length<1||length>32768) {
      length=32768;
    }
    int count;
    byte[] buffer;
    buffer=new byte[length];
    count=0;
    byte[] grown, result;
    int next, read;
    while((read=stream.Read(buffer, count, buffer.Length-count))>0) {
      count+=read;
      // A full buffer is probed with one byte to tell end of stream from more data. Example: with
      // length 10, a 10-byte body returns the buffer itself. A 15-byte body reads a probe byte,
      // doubles the buffer to 20, stores the probe at index 10, reads 4 more and copies out 15
      // bytes.
      if (count==buffer.Length) {
        next=stream.ReadByte();
        if (next==-1) {
          return buffer;
        }
        grown=new byte[buffer.Length*2];
        System.Array.Copy(buffer, grown, buffer.Length);
        grown[count]=(byte)next;
        buffer=grown;
        count++;
      }
    }
    result=new byte[count];
    System.Array.Copy(buffer, result, count);
    return result;
  }
}
