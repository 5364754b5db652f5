/*
 * Wraps an RpcProgressResponse as a byte sink. Write validates the range, then forwards it to the
 * response's alqi and throws OperationTimedOutException when alqi returns
 * RpcRequestState.Following. IsReady reads the response status under a lock on the response.
 */
using System.Threading;
using Async = WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

internal class RpcProgressStream
: IByteSink, IResettableView, IReadable
{

  public CancellationToken CancelToken;
  protected RpcProgressResponse Response;

  public RpcProgressStream(RpcProgressResponse channel) { Response = channel; }

  public bool CanRead() { return CancelToken.IsCancellationRequested; }
  public bool IsReady()
  {
    if (CanRead() == false) return false;
    lock (Response) return Response.Status != RpcStatus.InProgress;
  }
  /// <summary>
  /// Reset is not supported and always throws InvalidOperationException.
  /// </summary>
  void IResettableView.Reset() { throw new System.InvalidOperationException(); }

  public void Flush()
  {
    if (Response.alqh() == RpcCancellationSource.Unknown) throw new Async.OperationTimedOutException();
  }

  /// <summary>
  /// Returns the exception instead of throwing it. The checks run in order: count, null array, then
  /// offset and count against the length. With 10 bytes, offset 8 and count 3 fail the last check,
  /// because 3 &gt; 10 - 8.
  /// </summary>
  protected static System.Exception ValidateRange(byte[] a, int b, int e)
  {
    if (e < 0) return new System.ArgumentOutOfRangeException(StringTable.adwg(1990290816), StringTable.adwg(1990290749));
    if (a == null) return new System.ArgumentNullException(StringTable.adwg(1990413061));
    if (b < 0) return new System.ArgumentOutOfRangeException(StringTable.adwg(1990520565), StringTable.adwg(1990290797));
    if (b > a.Length) return new System.ArgumentException(StringTable.adwg(1990290885), StringTable.adwg(1990520565));
    if (e > a.Length - b) return new System.ArgumentException(StringTable.adwg(1990290836), StringTable.adwg(1990290816));
    return null;
  }

  public void Write(byte[] a, int b, int e)
  {

    // A zero count returns before validation, so Write(null, 0, 0) does not throw.
    if (e == 0) return;
    System.Exception g = ValidateRange(a, b, e);

    if (g != null) throw g;

    bool eof = true;
    if (Response.alqi(a, b, e, ref eof) == RpcRequestState.Following) throw new Async.OperationTimedOutException();
  }
}
