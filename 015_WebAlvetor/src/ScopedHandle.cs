/*
 * Disposable handle over a HandleState that starts empty, from another handle's state or from a
 * command buffer's storage, and is released on Dispose or finalization. It acquires through the
 * owner's LockScope and gives itself to that scope as the notification handle only while the owner
 * is active.
 */
using System;
using System.Diagnostics;

  internal sealed class ScopedHandle : IDisposable, LockScope.ILockHandle
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal HandleState State;

    public ScopedHandle() => this.State.Initialize();

    public ScopedHandle(ScopedHandle other)
    {
      if (other != null)
        this.State.Initialize(ref other.State);
      else
        this.State.Initialize();
    }

    public ScopedHandle(CommandBuffer buffer)
    {
      if (buffer != null)
        this.State.Initialize(ref buffer.Storage);
      else
        this.State.Initialize();
    }

    ~ScopedHandle() => this.Dispose();

    public void Dispose()
    {
      this.State.Release();
      GC.SuppressFinalize((object) this);
    }

    public ScopedHandle Duplicate() => new ScopedHandle(this);

    private ref LockScope GetScope() => ref this.State.Owner.Scope;

    private ref LockScope.LockSlot GetSlot() => ref this.State.Slot;

    /// <summary>
    /// Null while the owner is inactive, so Assign then attaches without a notification handle.
    /// </summary>
    private LockScope.ILockHandle GetHandle() => !this.State.Owner.IsActive() ? (LockScope.ILockHandle) null : (LockScope.ILockHandle) this;

    void LockScope.ILockHandle.Notify() => this.State.Owner.Signal();

    public bool TryAcquire(PointD2 token) => this.GetScope().TryEnter(ref this.GetSlot(), token);

    public void Assign(CommandBuffer buffer)
    {
      // Releases the current state before attaching the slot to the new buffer's storage.
      this.State.Release();
      this.GetScope().Attach(ref this.State.Slot, ref buffer.Storage, this.GetHandle());
    }
  }
