#region Classes
/// <summary>
/// Provides named pipe client functions.
/// </summary>
internal sealed class ProcessLauncherClient : System.IDisposable
{
    /// <summary>
    /// Initializes a new instance of the class for the supplied pipe name.
    /// </summary>
    public ProcessLauncherClient(string pipeName, RpcChannel rpcChannel)
    {
        // The pipe is only created here. It is connected later, once per request, in StartProcess
        // or SendOperation, so constructing a client does not touch the launcher.
        pipe = new global::System.IO.Pipes.NamedPipeClientStream(pipeName);
        channel = rpcChannel;
        // The event handle comes from EventHandleFactory.aacz with the same pipe name. It is set
        // before every Connect call, so anything waiting on it is signalled before this client
        // blocks on the pipe.
        launcherEvent = EventHandleFactory.aacz(pipeName);
    }
    /// <summary>
    /// Releases the resources used by this client.
    /// </summary>
    public void Dispose()
    {
        // Each field is checked for null before release: the pipe is disposed and the event handle
        // closed. The RpcChannel is not disposed, because it comes from the caller and is shared
        // with every RemoteProcess this client creates.
        if (pipe != null)
        {
            pipe.Dispose();
        }
        if (launcherEvent != null)
        {
            launcherEvent.Close();
        }
    }
    /// <summary>
    /// Starts a process through the external launcher program.
    /// </summary>
    public IDocumentStreams StartProcess(string fileName, string arguments, global::System.Security.SecureString password, bool loadUserProfile, string userName, string domain, string workingDirectory)
    {
        // Signals the event first, then blocks in Connect. NamedPipeClientStream.Connect without a
        // timeout waits until a server end of the pipe is available, so a waiter on the handle is
        // woken before this thread blocks.
        launcherEvent.Set();
        // All seven arguments, including the SecureString password, are packed into one LaunchInfo
        // message.
        global::WebAlvetor.TaskGarden.Launcher.LaunchInfo launchInfo = new global::WebAlvetor.TaskGarden.Launcher.LaunchInfo(fileName, arguments, password, loadUserProfile, userName, domain, workingDirectory);
        pipe.Connect();
        // The channel calls run in a fixed order, the same as in SendOperation. ajkh is given the
        // pipe and the message, then ajkf runs, then ajkw is given the pipe and its result is cast
        // to RpcResponse, then ajkd and ajku run.
        channel.ajkh(pipe, launchInfo);
        channel.ajkf();
        global::WebAlvetor.TaskGarden.Core.RpcResponse response = (global::WebAlvetor.TaskGarden.Core.RpcResponse)channel.ajkw(pipe);
        channel.ajkd();
        channel.ajku();
        // A non-success status becomes a CoreException whose inner exception is the one carried in
        // the reply. ReturnValue is used only on success.
        if (response.Status != global::WebAlvetor.TaskGarden.Core.RpcStatus.Success)
        {
            throw new global::WebAlvetor.TaskGarden.Core.CoreException(StringTable.adwg(1990413843), response.Exception);
        }
        // ReturnValue is unboxed as the process id, so a reply holding anything but a boxed int
        // throws InvalidCastException. The new RemoteProcess keeps the same channel for later
        // exit, kill and stdin requests.
        return new RemoteProcess((int)response.ReturnValue, channel);
    }
    /// <summary>
    /// Checks to see if a process exited.
    /// </summary>
    public bool HasProcessExited(int processId)
    {
        // HasProcessExited, KillRemote and CloseRemoteStdin differ only in the ProcessOperaton
        // they send and the message of the CoreException thrown when the status is not Success.
        global::WebAlvetor.TaskGarden.Core.RpcResponse response = SendOperation(processId, global::WebAlvetor.TaskGarden.Launcher.ProcessOperaton.GetProcessExited);
        if (response.Status != global::WebAlvetor.TaskGarden.Core.RpcStatus.Success)
        {
            throw new global::WebAlvetor.TaskGarden.Core.CoreException(StringTable.adwg(1990413883), response.Exception);
        }
        // A null or non-bool ReturnValue yields false rather than throwing, so such a reply reads
        // as not exited.
        return response.ReturnValue is bool && (bool)response.ReturnValue;
    }
    /// <summary>
    /// Kills a process.
    /// </summary>
    public void KillRemote(int processId)
    {
        global::WebAlvetor.TaskGarden.Core.RpcResponse response = SendOperation(processId, global::WebAlvetor.TaskGarden.Launcher.ProcessOperaton.KillProcess);
        if (response.Status != global::WebAlvetor.TaskGarden.Core.RpcStatus.Success)
        {
            throw new global::WebAlvetor.TaskGarden.Core.CoreException(StringTable.adwg(1990413924), response.Exception);
        }
    }
    /// <summary>
    /// Closes a process' standard input stream.
    /// </summary>
    public void CloseRemoteStdin(int processId)
    {
        global::WebAlvetor.TaskGarden.Core.RpcResponse response = SendOperation(processId, global::WebAlvetor.TaskGarden.Launcher.ProcessOperaton.CloseProcessStandardInput);
        if (response.Status != global::WebAlvetor.TaskGarden.Core.RpcStatus.Success)
        {
            throw new global::WebAlvetor.TaskGarden.Core.CoreException(StringTable.adwg(1990413946), response.Exception);
        }
    }
    /// <summary>
    /// Signals the event, connects, sends one ProcessOperatonInfo and reads one RpcResponse.
    /// NamedPipeClientStream.Connect throws InvalidOperationException on a stream that is already
    /// connected, so one client instance serves a single request; RemoteProcess opens a fresh
    /// session for each call. The status is not checked here; each caller decides what a failure
    /// means.
    /// </summary>
    private global::WebAlvetor.TaskGarden.Core.RpcResponse SendOperation(int processId, global::WebAlvetor.TaskGarden.Launcher.ProcessOperaton operation)
    {
        launcherEvent.Set();
        pipe.Connect();
        global::WebAlvetor.TaskGarden.Core.RpcResponse response;
        global::WebAlvetor.TaskGarden.Launcher.ProcessOperatonInfo operationInfo = new global::WebAlvetor.TaskGarden.Launcher.ProcessOperatonInfo(processId);
        operationInfo.Operaton = operation;
        // Only a failure while sending or reading reaches ajke, and the exception is rethrown with
        // its stack intact. ajkd and ajku run only after a reply has been read.
        try
        {
            channel.ajkh(pipe, operationInfo);
            channel.ajkf();
            response = (global::WebAlvetor.TaskGarden.Core.RpcResponse)channel.ajkw(pipe);
        }
        catch
        {
            channel.ajke();
            throw;
        }
        channel.ajkd();
        channel.ajku();
        return response;
    }
    #region Fields
    /// <summary>
    /// Created in the constructor, connected by the first request and disposed in Dispose.
    /// </summary>
    private global::System.IO.Pipes.NamedPipeClientStream pipe;
    /// <summary>
    /// Supplied by the caller and never disposed here; the same instance is handed to every
    /// RemoteProcess this client creates.
    /// </summary>
    private RpcChannel channel;
    private global::System.Threading.EventWaitHandle launcherEvent;
    #endregion
    #region Nested Types
    /// <summary>
    /// Provides functions for a process started by the launcher client.
    /// </summary>
    internal sealed class RemoteProcess : ProcessWrapper
    {
        /// <summary>
        /// Initializes a new instance of the RemoteProcess class.
        /// </summary>
        public RemoteProcess(int processId, RpcChannel rpcChannel) : base(global::System.Diagnostics.Process.GetProcessById(processId), true)
        {
            // The base receives Process.GetProcessById, which throws ArgumentException if no
            // process with that id is running. A process that exits before this point therefore
            // fails construction.
            channel = rpcChannel;
        }
        /// <summary>
        /// Checks to see if the process exited.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        public override bool IsOpen()
        {
            // Each query opens a new session from SessionRunner.CreateSession and disposes it on
            // return. The result is the launcher's exited flag for the id taken from GetPageCount,
            // so true here means the process has exited.
            using (ProcessLauncherClient client = SessionRunner.CreateSession(channel))
            {
                return client.HasProcessExited(GetPageCount());
            }
        }
        /// <summary>
        /// Kills the process.
        /// </summary>
        public override void Rewind()
        {
            // Killing goes through the launcher rather than the local Process object, again with a
            // one-off session for the id from GetPageCount.
            using (ProcessLauncherClient client = SessionRunner.CreateSession(channel))
            {
                client.KillRemote(GetPageCount());
            }
        }
        /// <summary>
        /// Closes the process standard input stream.
        /// </summary>
        public override void Reset()
        {
            // Tries the base implementation first. Only if it throws is that exception dropped and
            // the launcher asked to close standard input; an exception from the remote call
            // reaches the caller.
            try
            {
                base.Reset();
            }
            catch
            {
                using (ProcessLauncherClient client = SessionRunner.CreateSession(channel))
                {
                    client.CloseRemoteStdin(GetPageCount());
                }
            }
        }
        #region Fields
        private readonly RpcChannel channel;
        #endregion
    }
    #endregion
}
/// <summary>
/// A cached resource.
/// </summary>
internal sealed class CachedResource : ColorSpaceBase
{
    /// <summary>
    /// Source supplies the current color space on every GetColorSpace call. A change there makes
    /// RefreshCache drop the cached bytes, metadata and embedded-profile flag.
    /// </summary>
    public readonly HandleWrapper Source;
    public readonly bool IsHidden;
    public readonly double Ratio;
    public readonly int Order;
    public readonly bool IsVisible;
    /// <summary>
    /// Binding and Template are set only by the longer constructor. The shorter one leaves both
    /// null, so HasDescriptor returns false and GetDescriptor returns null for such instances.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly Appearance Binding;
    public readonly BoundsInfo Template;
    /// <summary>
    /// Instantiates a new CachedResource.
    /// </summary>
    internal CachedResource(AffineMatrix matrix, int bitsPerComponent, int componentCount, string name, bool isHidden, bool isVisible, double ratio, HandleWrapper source, int order, Context context, ComCallback comCallback)
    {
        // Both constructors make the same setter calls in the same order and store the callback
        // that every native query below locks on. The caches start empty, so the first query of
        // each kind goes to the callback.
        SetRenderingIntent(matrix);
        SetBitsPerComponent(bitsPerComponent);
        SetComponentCount(componentCount);
        SetName(name);
        IsHidden = isHidden;
        IsVisible = isVisible;
        Ratio = ratio;
        Source = source;
        Order = order;
        SetLogger(context);
        callback = comCallback;
    }
    /// <summary>
    /// Instantiates a new CachedResource.
    /// </summary>
    internal CachedResource(AffineMatrix matrix, int bitsPerComponent, int componentCount, string name, bool isHidden, bool isVisible, BoundsInfo template, Appearance binding, double ratio, HandleWrapper source, int order, Context context, ComCallback comCallback)
    {
        SetRenderingIntent(matrix);
        SetBitsPerComponent(bitsPerComponent);
        SetComponentCount(componentCount);
        SetName(name);
        IsHidden = isHidden;
        IsVisible = isVisible;
        Template = template;
        Binding = binding;
        Ratio = ratio;
        Source = source;
        Order = order;
        SetLogger(context);
        callback = comCallback;
    }
    /// <summary>
    /// Gets the names.
    /// </summary>
    /// <returns>An array of names.</returns>
    public string[] GetNames()
    {
        string[] names;
        // Every callback use locks on callback.AsObject(), so an Invoke and the GetResult that
        // reads its answer run as one unit that another thread cannot split. Names are not cached;
        // each call asks again.
        lock (callback.AsObject())
        {
            callback.Invoke(1);
            names = NativeReader.ReadStringArrayAt(callback.GetResult());
        }
        return names;
    }
    internal override RasterImage __n4644730fe587fae49fffe1b2()
    {
        // Returns null when the callback yields no reader. Unlike the cached getters, this one
        // neither calls RefreshCache nor stores its result.
        RasterImage image = null;
        lock (callback.AsObject())
        {
            callback.Invoke(2);
            NativeReader reader;
            global::System.Nullable<NativeReader> optionalReader = NativeReader.ReadOptionalReader(callback.GetResult());
            if (optionalReader != null)
            {
                reader = (NativeReader)optionalReader;
                image = reader.ReadRaster();
            }
        }
        return image;
    }
    /// <summary>
    /// Gets the child items.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override ChildItem[] __n4ebd57ff8608c8bceba4e2cd()
    {
        // RefreshCache runs first, so a color-space change clears the loaded and decode state
        // before the base builds the child items.
        RefreshCache();
        return base.__n4ebd57ff8608c8bceba4e2cd();
    }
    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <returns>The data.</returns>
    public byte[] GetBytes()
    {
        // Bytes are fetched once and kept until a color-space change clears them. If the reader
        // returns null, the field stays null and the next call asks the callback again.
        RefreshCache();
        if (bytes == null)
        {
            lock (callback.AsObject())
            {
                callback.Invoke(3);
                bytes = NativeReader.ReadByteArrayAt(callback.GetResult());
            }
        }
        return bytes;
    }
    /// <summary>
    /// Clears cached values.
    /// </summary>
    public void Reset()
    {
        // Invoke(6) and the two resets run under the lock. The bytes, metadata and
        // embedded-profile caches are left as they are; only RefreshCache clears those.
        lock (callback.AsObject())
        {
            callback.Invoke(6);
            SetLoaded(false);
            SetDecodeValues(null);
        }
    }
    /// <summary>
    /// Gets the color space.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override ColorSpaceKind GetColorSpace()
    {
        // Not cached: each call asks Source, and RefreshCache compares this value with
        // lastColorSpace.
        return Source.amlq();
    }
    /// <summary>
    /// Gets the metadata.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override MetadataInfo GetProfile()
    {
        // Metadata is cached after the first successful read. When the callback yields no reader,
        // OperationException is thrown instead of returning null, and the cache stays empty for
        // the next attempt.
        RefreshCache();
        if (metadata == null)
        {
            lock (callback.AsObject())
            {
                callback.Invoke(5);
                NativeReader reader;
                global::System.Nullable<NativeReader> optionalReader = NativeReader.ReadOptionalReader(callback.GetResult());
                if (optionalReader != null)
                {
                    reader = (NativeReader)optionalReader;
                    metadata = reader.ReadStreamHeader();
                }
                else
                {
                    throw new OperationException(StringTable.adwg(1990471470));
                }
            }
        }
        return metadata;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override bool HasEmbeddedProfile()
    {
        // A cached metadata object answers through its hfl field, but only if it is still there
        // after RefreshCache. If the refresh cleared it, the method falls through to the separate
        // flag, which the same refresh has also cleared, so Invoke(4) runs.
        if (metadata != null)
        {
            RefreshCache();
            if (metadata != null)
            {
                return metadata.hfl;
            }
        }
        bool result;
        // embeddedProfile is a three-state cache: null means not yet fetched; otherwise it holds
        // the last answer read after Invoke(4).
        global::System.Nullable<bool> cached = embeddedProfile;
        if (cached != null)
        {
            result = (bool)cached;
            return result;
        }
        lock (callback.AsObject())
        {
            callback.Invoke(4);
            NativeReader reader;
            global::System.Nullable<NativeReader> optionalReader = NativeReader.ReadOptionalReader(callback.GetResult());
            if (optionalReader != null)
            {
                reader = (NativeReader)optionalReader;
                // The chained assignment stores the value in the cache and in the return variable
                // at once. A missing reader throws OperationException and leaves the cache null.
                embeddedProfile = result = reader.ReadBool();
            }
            else
            {
                throw new OperationException(StringTable.adwg(1990471470));
            }
        }
        return result;
    }
    /// <summary>
    /// Compares the current color space with the one seen last; on a change it drops all three
    /// caches and resets the loaded and decode state. Example: lastColorSpace starts as
    /// default(ColorSpaceKind). If Source then reports a different kind, the first getter call
    /// clears and records it, and later calls with the same kind do nothing. If the first kind
    /// equals the default, nothing is cleared, and no cache holds data yet.
    /// </summary>
    private void RefreshCache()
    {
        ColorSpaceKind colorSpace = GetColorSpace();
        if (lastColorSpace != colorSpace)
        {
            bytes = null;
            metadata = null;
            embeddedProfile = null;
            lastColorSpace = colorSpace;
            SetLoaded(false);
            SetDecodeValues(null);
        }
    }
    /// <summary>
    /// Determines if a binding is attached to this resource.
    /// </summary>
    /// <returns>True if a binding is attached, false otherwise.</returns>
    public bool HasDescriptor()
    {
        return Binding != null;
    }
    /// <summary>
    /// Retrieves the descriptor of the attached binding.
    /// </summary>
    /// <returns>The descriptor or null if no binding is attached.</returns>
    public GlyphRun GetDescriptor()
    {
        if (Binding == null)
        {
            return null;
        }
        return Binding.tfw();
    }
    /// <summary>
    /// Native callback shared by all queries; its object form is the lock for every Invoke and
    /// GetResult pair.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private ComCallback callback;
    /// <summary>
    /// Lazily filled caches; RefreshCache sets all three back to null on a color-space change.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte[] bytes;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private MetadataInfo metadata;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool? embeddedProfile;
    /// <summary>
    /// Color space seen at the last change detected by RefreshCache; starts as
    /// default(ColorSpaceKind).
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private ColorSpaceKind lastColorSpace;
}
/// <summary>
/// Provides a dictionary object.
/// </summary>
internal sealed partial class GroupElement9 : global::WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// Backing fields for the three collections. Write reads the collections through akxx, akxz and
    /// akyb, and uses the Attributes and Children fields only for the algk calls around their
    /// loops. Clear sets all three to null.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ElementCollection2<ContentElement7> Content;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<ContentElement5> Attributes;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<DocumentElement> Children;
    /// <summary>
    /// Initializes a new instance of the GroupElement9 class.
    /// </summary>
    public GroupElement9()
    {
    }
    /// <summary>
    /// Initializes a new instance of the GroupElement9 class using the supplied atom.
    /// </summary>
    public GroupElement9(global::WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        // Throws ArgumentException when population from the atom is rejected. This includes an
        // atom that passes the base check but whose algo() is not an AtomDictionary.
        if (!__nd9102399f31803ef01d79549(atom, context))
        {
            throw new global::System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    /// <summary>
    /// Initializes a new instance of the GroupElement9 class from a parse context.
    /// </summary>
    public GroupElement9(ParseContext context) : this()
    {
        // Same rule for a parse context alone, with a different message.
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new global::System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    /// <summary>
    /// Initializes a new instance of the GroupElement9 class from an existing element and an optional mode argument.
    /// </summary>
    public GroupElement9(global::WebAlvetor.IG.Elements.Element source, InitMode mode = default(InitMode)) : this()
    {
        // Deep calls algc(true) and Shallow calls algc(false). Any other mode calls neither and
        // keeps the state of the empty constructor; this includes default(InitMode) unless it
        // equals one of these two.
        if (mode == InitMode.Deep)
        {
            algc(true);
        }
        if (mode == InitMode.Shallow)
        {
            algc(false);
        }
        // After the mode step, the source's algm() result is passed to __ne206b58d82add01ce440cdd3
        // whatever the mode.
        __ne206b58d82add01ce440cdd3(source.algm());
    }
    /// <summary>
    /// Attempts to populate this element from an atom.
    /// </summary>
    public override bool __nd9102399f31803ef01d79549(global::WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        // The && short-circuits, so algo() is inspected only after the base population succeeded.
        return base.__nd9102399f31803ef01d79549(atom, context) && (object)algo() is AtomDictionary;
    }
    /// <summary>
    /// Gets the flags of the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>The flags of the specified key.</returns>
    public override ElementFlags ResolveAttribute(string key)
    {
        // A non-zero flag from the base wins; only keys the base leaves at zero are matched here.
        ElementFlags flags = base.ResolveAttribute(key);
        if (flags != 0)
        {
            return flags;
        }
        // The four keys are the four section keys Write emits, in the same order. Each maps to
        // XmlString; any other key, including null, gives the zero flag.
        if (key == StringTable.adwg(1990524616) || key == StringTable.adwg(1990474322) || key == StringTable.adwg(1990474343) || key == StringTable.adwg(1990474364))
        {
            flags = ElementFlags.XmlString;
        }
        return flags;
    }
    /// <summary>
    /// Writes the contents to the supplied writer.
    /// </summary>
    public override void Write(ElementWriter writer)
    {
        try
        {
            // A false answer for this element stops the write before any section is emitted. The
            // early return still runs the finally block, so algk(null) and the closing writer call
            // happen on every path through this method.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            // Base content goes first. Then algk(writer) holds the writer for the duration of the
            // write and is reset to null in the finally block.
            base.Write(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            string name = GetName();
            // The name is written only when it is non-null and differs from one fixed table
            // string; the section key is emitted either way.
            if (name != StringTable.adwg(1990482227) && name != null)
            {
                writer.__nb37deacc37298ade0c624e89(name);
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474322));
            ElementCollection2<ContentElement7> content = akxx();
            if (content != null)
            {
                content.WriteTo(writer);
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474343));
            global::WebAlvetor.IG.Elements.ArrayElement<ContentElement5> attributes = akxz();
            if (attributes != null)
            {
                // The count is read once before the loop, and null items are skipped. The
                // Attributes field's algk is set to algj() for the loop and reset to null in
                // finally, even if an item's WriteTo throws.
                int attributeCount = attributes.Count;
                try
                {
                    Attributes.algk(algj());
                    for (int index = 0; index < attributeCount; ++index)
                    {
                        ContentElement5 attribute = attributes[index];
                        if (attribute != null)
                        {
                            attribute.WriteTo(writer);
                        }
                    }
                }
                finally
                {
                    Attributes.algk(null);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474364));
            global::WebAlvetor.IG.Elements.ArrayElement<DocumentElement> children = akyb();
            if (children != null)
            {
                // Children follow the same pattern as attributes, with the Children field's algk
                // bracketing the loop.
                int childCount = children.Count;
                try
                {
                    Children.algk(algj());
                    for (int index = 0; index < childCount; index++)
                    {
                        DocumentElement child = children[index];
                        if (child != null)
                        {
                            child.WriteTo(writer);
                        }
                    }
                }
                finally
                {
                    Children.algk(null);
                }
            }
            return;
        }
        catch (System.Exception exception)
        {
            // Exceptions are handed to the writer together with this element and are not rethrown.
            // A failing section ends this element's write without the exception reaching the
            // caller.
            writer.__n5af374e949600c2c55db5594(this, exception);
            return;
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    /// <summary>
    /// The name is stored under the key that opens the first section in Write and that
    /// ResolveAttribute maps to XmlString.
    /// </summary>
    public string GetName()
    {
        return alhb(StringTable.adwg(1990524616));
    }
    public void SetName(string value)
    {
        alhc(StringTable.adwg(1990524616), value);
    }
    /// <summary>
    /// Clears the internal references of this instance.
    /// </summary>
    public override void Clear()
    {
        // Base state is cleared first, then the three collection references.
        base.Clear();
        Content = null;
        Attributes = null;
        Children = null;
    }
}
/// <summary>
/// A metadata element.
/// </summary>
internal sealed partial class MetadataElement2 : TextElement7
{
    /// <summary>
    /// Backing fields for the six structured sections. Visit reads each section through its own
    /// accessor and uses these fields only for the algk calls around the loops. Release sets all
    /// six to null.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected HeaderElement2 Header;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AnnotationElement Annotation;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> Entries;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.AtomicArrayElement<double> Coordinates;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> Links;
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.Element Target;
    /// <summary>
    /// Initializes a new instance of the MetadataElement2 class.
    /// </summary>
    public MetadataElement2()
    {
        // Every other constructor chains to this one, so algc(true) runs first on every path.
        algc(true);
    }
    /// <summary>
    /// Initializes a new instance of the MetadataElement2 class using the supplied atom.
    /// </summary>
    public MetadataElement2(global::WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        // Throws ArgumentException when population from the atom is rejected; the context-only
        // constructor applies the same rule with a different message.
        if (!__nd9102399f31803ef01d79549(atom, context))
        {
            throw new global::System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    /// <summary>
    /// Initializes a new instance of the MetadataElement2 class from a parse context.
    /// </summary>
    public MetadataElement2(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new global::System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    /// <summary>
    /// Initializes a new instance of the MetadataElement2 class from an existing element and an optional mode argument.
    /// </summary>
    public MetadataElement2(global::WebAlvetor.IG.Elements.Element source, InitMode mode = default(InitMode)) : this()
    {
        // this() has already called algc(true). Deep repeats that call, Shallow switches to
        // algc(false), and any other mode keeps algc(true).
        if (mode == InitMode.Deep)
        {
            algc(true);
        }
        if (mode == InitMode.Shallow)
        {
            algc(false);
        }
        __ne206b58d82add01ce440cdd3(source.algm());
    }
    /// <summary>
    /// Adds the key names of this element to the supplied list.
    /// </summary>
    internal override void CollectNames(global::System.Collections.Generic.List<string> names)
    {
        // Adds five keys after the base names. They are the first five of the ten keys ResolveKey
        // recognizes.
        base.CollectNames(names);
        names.AddRange(new string[] { StringTable.adwg(1990524616), StringTable.adwg(1990499613), StringTable.adwg(1990496783), StringTable.adwg(1990496798), StringTable.adwg(1990496810) });
    }
    /// <summary>
    /// Gets the flags of the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>The flags of the specified key.</returns>
    public override ElementFlags ResolveKey(string key)
    {
        // Base flags win. The ten keys here are the ten section keys Visit emits, in the same
        // order, and each maps to DelegationName. Null or any other key yields the zero flag.
        ElementFlags flags = base.ResolveKey(key);
        if (flags != 0)
        {
            return flags;
        }
        if (key != null)
        {
            if (key == StringTable.adwg(1990524616)
                || key == StringTable.adwg(1990499613)
                || key == StringTable.adwg(1990496783)
                || key == StringTable.adwg(1990496798)
                || key == StringTable.adwg(1990496810)
                || key == StringTable.adwg(1990496839)
                || key == StringTable.adwg(1990524254)
                || key == StringTable.adwg(1990496849)
                || key == StringTable.adwg(1990496840)
                || key == StringTable.adwg(1990496859))
            {
                flags = ElementFlags.DelegationName;
            }
        }
        return flags;
    }
    /// <summary>
    /// Writes the contents to the supplied writer.
    /// </summary>
    public override void Visit(ElementWriter writer)
    {
        try
        {
            // As in GroupElement9.Write, a false answer aborts the visit. The finally block always
            // clears algk and closes the element, and exceptions are reported to the writer and
            // swallowed.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.Visit(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            {
                // A null label is reported through __n939bf9a9f8b22deef6899a7c. A non-null label
                // is written unless it equals one fixed table string.
                string label = GetLabel();
                if (label == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (label != StringTable.adwg(1990498619) && label != null)
                {
                    writer.__nb37deacc37298ade0c624e89(label);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            {
                // Same rule as for the label, except that two table values are skipped.
                string typeName = GetTypeName();
                if (typeName == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (typeName != StringTable.adwg(1990496885) && typeName != StringTable.adwg(1990496896) && typeName != null)
                {
                    writer.__nb37deacc37298ade0c624e89(typeName);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496783));
            {
                // Only the null check runs for the category; its value is not written.
                if (GetCategory() == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496798));
            {
                // A missing header is reported; otherwise the header writes itself through
                // __nb9b449f3254bc431ac4e9941.
                HeaderElement2 header = akyn();
                if (header == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (header != null)
                {
                    header.__nb9b449f3254bc431ac4e9941(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496810));
            {
                AnnotationElement annotation = akyp();
                if (annotation == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (annotation != null)
                {
                    // When the annotation's algn() is null and algj() is set,
                    // __ne3881a5bc3975940b2d1c5f9 is called on algj() before the annotation is
                    // saved.
                    if (annotation.algn() == null && algj() != null)
                    {
                        algj().__ne3881a5bc3975940b2d1c5f9();
                    }
                    annotation.Save(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496839));
            // GetRank is read for the rank key and its value discarded; only the key is emitted.
            GetRank();
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524254));
            global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> entries = akyt();
            if (entries != null)
            {
                // Entries follow the collection pattern: the count is read once, null items are
                // skipped, and the Entries field's algk is set for the loop and cleared in
                // finally.
                int entryCount = entries.Count;
                try
                {
                    Entries.algk(algj());
                    for (int index = 0; index < entryCount; ++index)
                    {
                        global::WebAlvetor.IG.Elements.Element entry = entries[index];
                        if (entry != null)
                        {
                            entry.__nb9b449f3254bc431ac4e9941(writer);
                        }
                    }
                }
                finally
                {
                    Entries.algk(null);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496849));
            {
                global::System.Collections.Generic.IList<double> coordinates = akyv();
                if (coordinates != null)
                {
                    int coordinateCount = coordinates.Count;
                    // Exactly two coordinates are expected. Example: a list of three values
                    // triggers __n5db584360d07c81a5d3b3759(2, 3), and the loop still reads all
                    // three. The values are read and discarded, not written.
                    if (coordinateCount != 2)
                    {
                        writer.__n5db584360d07c81a5d3b3759(2, coordinateCount);
                    }
                    try
                    {
                        Coordinates.algk(algj());
                        for (int index = 0; index < coordinateCount; ++index)
                        {
                            _ = coordinates[index];
                        }
                    }
                    finally
                    {
                        Coordinates.algk(null);
                    }
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496840));
            global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> links = akyx();
            if (links != null)
            {
                // Links use the same loop pattern as entries, bracketed by the Links field's algk.
                int linkCount = links.Count;
                try
                {
                    Links.algk(algj());
                    for (int index = 0; index < linkCount; ++index)
                    {
                        global::WebAlvetor.IG.Elements.Element link = links[index];
                        if (link != null)
                        {
                            link.__nb9b449f3254bc431ac4e9941(writer);
                        }
                    }
                }
                finally
                {
                    Links.algk(null);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496859));
            global::WebAlvetor.IG.Elements.Element target = akyz();
            // When the target's atom is a NameAtom, its text is written unless it is null or
            // equals one fixed table string. The target element itself is then written whenever it
            // is non-null, whatever its atom type.
            if (target != null && (object)target.algo() is NameAtom)
            {
                string targetName = ((NameAtom)(object)target.algo()).Text;
                if (targetName != StringTable.adwg(1990496915) && targetName != null)
                {
                    writer.__nb37deacc37298ade0c624e89(targetName);
                }
            }
            if (target != null && target != null)
            {
                target.__nb9b449f3254bc431ac4e9941(writer);
            }
            return;
        }
        catch (System.Exception exception)
        {
            writer.__n5af374e949600c2c55db5594(this, exception);
            return;
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    /// <summary>
    /// The string accessors go through alhb and alhc, and the rank through alhd and alhe. Each uses
    /// the same key that Visit emits for that section, so a value set here is what Visit later
    /// reads.
    /// </summary>
    public string GetTypeName()
    {
        return alhb(StringTable.adwg(1990499613));
    }
    public void SetTypeName(string value)
    {
        alhc(StringTable.adwg(1990499613), value);
    }
    public string GetCategory()
    {
        return alhb(StringTable.adwg(1990496783));
    }
    public void SetCategory(string value)
    {
        alhc(StringTable.adwg(1990496783), value);
    }
    public System.Nullable<int> GetRank()
    {
        return alhd(StringTable.adwg(1990496839));
    }
    public void SetRank(System.Nullable<int> value)
    {
        alhe(StringTable.adwg(1990496839), value);
    }
    /// <summary>
    /// Clears the internal references of this instance.
    /// </summary>
    public override void Release()
    {
        // Base state is released first, then the six section references.
        base.Release();
        Header = null;
        Annotation = null;
        Entries = null;
        Coordinates = null;
        Links = null;
        Target = null;
    }
    private static class DefaultHolder
    {
        public static global::WebAlvetor.IG.Elements.Element.ElementDefault DefaultValue;
    }
}
#endregion
