/*
 * Keeps a binding set up either from existing resource data or from a name, and hands out one
 * shared ResourceData, built lazily from that binding under double-checked locking.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal sealed class ResourceHandle : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FontHandle Binding;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ResourceData Instance;

    public ResourceHandle(ResourceData resource, float size, ResourceOptions options, ResourceSource source)
    {
        Binding.jue(ref resource.zti, size, (ObjectBase)options, (NativeUnit)source);
        Instance = resource;
    }

    /// <summary>
    /// Instance stays null here, so the first GetInstance call builds it.
    /// </summary>
    public ResourceHandle(string name, float size, ResourceOptions options, ResourceSource source)
    {
        Binding.jue(name, size, (ObjectBase)options, (NativeUnit)source);
    }

    ~ResourceHandle()
    {
        this.Dispose();
    }

    /// <summary>
    /// The finalizer also calls this; it only suppresses finalization and releases nothing.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    public ResourceData GetInstance()
    {
        if (this.Instance == null)
        {
            lock (this)
            {
                if (this.Instance == null)
                {
                    ResourceData data = new ResourceData();
                    this.Binding.juf(ref data.zti);
                    data.ztj = data.ztn();
                    // Ensures data's fields are written before Instance is published, so threads
                    // passing the unlocked check never see a half-built object.
                    Thread.MemoryBarrier();
                    this.Instance = data;
                }
            }
        }
        return this.Instance;
    }
}
