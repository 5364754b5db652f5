/*
 * Pairs a disposable with an exception; disposing the pair disposes the held object when there is
 * one and leaves the exception as it is.
 */
using System;

#nullable disable

internal sealed class DisposablePair : IDisposable
{
  public IDisposable Disposable;
  public Exception Error;

  public DisposablePair(IDisposable disposable, Exception error)
  {
    this.Disposable = disposable;
    this.Error = error;
  }

  public void Dispose()
  {
    if (this.Disposable == null)
      return;
    this.Disposable.Dispose();
  }
}
