/*
 * Bundles the inputs of one job: a NativeInvoker2.Source, a handler array, an index array, a
 * Rectangle2, a shared flag and a byte payload. The constructor sets each value once through a
 * private setter, and public getters read them back. Disposing the job disposes only the
 * Rectangle2.
 */
using System;

internal sealed class RenderJob : IDisposable
{
  internal RenderJob(NativeInvoker2.Source context, dje_z23S5YDFAF2SV828VHHPK6726W44SQNG422N5Z6CPSQWGQ5A_ejd[] handlers, int[] indices, Rectangle2 disposable, bool shared, byte[] payload)
  {
    SetContext(context);
    SetHandlers(handlers);
    SetIndices(indices);
    SetDisposable(disposable);
    SetShared(shared);
    SetPayload(payload);
  }

  public void Dispose()
  {
    // The rectangle may be null, and in that case Dispose does nothing.
    if (GetDisposable() != null) GetDisposable().Dispose();
  }

  private NativeInvoker2.Source context;
  public NativeInvoker2.Source GetContext() { return context; }
  private void SetContext(NativeInvoker2.Source r) { context = r; }
  private dje_z23S5YDFAF2SV828VHHPK6726W44SQNG422N5Z6CPSQWGQ5A_ejd[] handlers;
  public dje_z23S5YDFAF2SV828VHHPK6726W44SQNG422N5Z6CPSQWGQ5A_ejd[] GetHandlers() { return handlers; }
  private void SetHandlers(dje_z23S5YDFAF2SV828VHHPK6726W44SQNG422N5Z6CPSQWGQ5A_ejd[] r) { handlers = r; }
  private int[] indices;
  public int[] GetIndices() { return indices; }
  private void SetIndices(int[] r) { indices = r; }
  private Rectangle2 disposable;
  public Rectangle2 GetDisposable() { return disposable; }
  private void SetDisposable(Rectangle2 r) { disposable = r; }
  private bool shared;
  public bool IsShared() { return shared; }
  private void SetShared(bool r) { shared = r; }
  private byte[] payload;
  public byte[] GetPayload() { return payload; }
  private void SetPayload(byte[] r) { payload = r; }
}
