/*
 * Records path segments into the ClipWriter held in Storage and exposes its stored points through
 * a view struct that reads the owner's writer on every call, so the view follows later additions
 * and resets. Each added segment starts with a move, so every pair or curve begins its own
 * subpath. The copy constructor builds a fresh writer first and then copies the source writer's
 * data into it.
 */
using System;
using System.Linq;
using System.Reflection;

sealed class CommandBuffer : IDisposable
{
    private CommandBuffer.CommandListView commandView;

    public CommandBuffer()
    {
        SetCommandView(new CommandListView(this));
    }

    public CommandBuffer(CommandBuffer source) : this()
    {
        if (source != null)
        {
            Storage.CopyFrom(ref source.Storage);
        }
    }

    /// <summary>
    /// Dispose only suppresses finalization, so this finalizer does no further work.
    /// </summary>
    ~CommandBuffer()
    {
        Dispose();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    public int GetCommandCount()
    {
        return Storage.GetCount();
    }

    public byte[] ToArray()
    {
        return Storage.ToArray();
    }

    public CommandBuffer.CommandListView GetCommands()
    {
        return commandView;
    }

    private void SetCommandView(CommandBuffer.CommandListView view)
    {
        commandView = view;
    }

    public void Reset()
    {
        Storage.Reset();
    }

    public void Commit()
    {
        Storage.Commit();
    }

    public void AddPair(PointD2 start, PointD2 end)
    {
        Storage.MoveTo(start);
        Storage.LineTo(end);
    }

    /// <summary>
    /// Despite the name, the segment takes two control points and an end point after the move to
    /// start.
    /// </summary>
    public void AddQuad(PointD2 start, PointD2 control1, PointD2 control2, PointD2 end)
    {
        Storage.MoveTo(start);
        Storage.CurveTo(control1, control2, end);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ClipWriter Storage = new ClipWriter();

    [DefaultMember("Item")]
    internal struct CommandListView
    {
        private CommandBuffer owner;

        public CommandListView(CommandBuffer buffer)
        {
            owner = buffer;
        }

        public int GetCount()
        {
            return owner.Storage.Points.Count;
        }

        public PointD2 GetItem(int index)
        {
            return owner.Storage.Points[index];
        }
    }
}
