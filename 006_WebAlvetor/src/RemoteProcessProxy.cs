/*
 * Forwards method calls to a separate process over a binary-serialized request and response
 * channel. HostCall must run first and succeed once: it starts the process, sends the runtime
 * version, the entry assembly's code base, the factory callback and the server info, and moves
 * state to 2. Each call then passes through the static CreateProxy, which checks the method and
 * builds a ProxyTarget, and the static BeginCall, which rewrites the arguments into serializable
 * forms. __CallEnd then gets a ticket and polls until the result arrives, streaming progress bytes
 * to the caller's sink and copying out arguments back. All requests share one serializer and one
 * stream pair, guarded by a lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

internal sealed partial class RemoteProcessProxy : IScriptInvoker, IDisposable {

    #region Fields

    private SerializationCache cache;
    private Func<object> callback;
    /// <summary>
    /// Host of the remote process; supplies its input and output streams, its leftover output and
    /// its exit state, and is released by Dispose.
    /// </summary>
    private RemoteProcessHost ticket;
    /// <summary>
    /// Milliseconds allowed for DoEndCall polling; -1, or any negative value, means no limit.
    /// </summary>
    private int timeout;
    /// <summary>
    /// 0 before HostCall, 1 while HostCall runs or after it threw, 2 after it succeeded;
    /// DoBeginCall requires 2.
    /// </summary>
    private int state;
    private BinarySerializer serializer;

    #endregion // Fields

    #region Constructors

    public RemoteProcessProxy(ProxyBase a) {
        this.cache = a.GetContext();
        this.callback = a.Factory;
        this.ticket = new RemoteProcessHost(RpcServer.ServerMain, a.Binder, a.GetResource());
        this.timeout = -1;
    }

    #endregion // Constructors

    #region Methods

    /// <summary>
    /// DoSingleCallAsync locks on the proxy itself, so each request write and its response read
    /// form one pair and concurrent calls cannot interleave on the shared streams.
    /// </summary>
    private object SyncRoot {
        get { return this; }
    }

    /// <summary>
    /// A negative timeout reads back as null, so the constructor's -1 shows as no limit.
    /// </summary>
    public int? GetDepth() {
        return this.timeout >= 0 ? this.timeout : null;
    }

    /// <summary>
    /// Null is rejected even though GetDepth reports no limit as null; to remove the limit, pass a
    /// negative number.
    /// </summary>
    public void SetDepth(int? value) {
        if (!value.HasValue)
            throw new ArgumentException(ValidationMessages.InvalidOperation);
        this.timeout = value.GetValueOrDefault(-1);
    }

    public void HostCall() {

        // Moves state from 0 to 1 atomically. Any other starting state means HostCall has already
        // been attempted, whether it succeeded or not, so a second call throws.
        if (Interlocked.CompareExchange(ref this.state, 1, 0) > 0)
            throw new InvalidOperationException(ValidationMessages.InvalidOperationHostCallCompleted);

        // This one formatter, built from the cached context, is reused by every later request on
        // this proxy.
        this.serializer = RemoteProcessHost.CreateFormatter(this.cache);

        RpcResponse response;

        try {
            InstanceServerInfo usageInfo = this.ticket.StartRemoteProcess(this.serializer);

            Stream stream = this.ticket.GetOutputStream();
            System.IO.BinaryWriter writer = this.serializer.GetWriter(stream);
            // The writes go in this order: runtime version, code base, the serialized callback,
            // then the usage info. EndWrite completes the message before the reply is read.
            writer.Write(this.ticket.GetRuntimeVersion());

            // The entry assembly can be null; the executing assembly is used instead, and an empty
            // string is written if that is null too.
            var mainAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            writer.Write(mainAssembly == null ? "" : mainAssembly.EscapedCodeBase);

            this.serializer.Serialize(stream, this.callback);
            this.serializer.Serialize(stream, usageInfo);
            this.serializer.EndWrite();

            response = (RpcResponse)this.serializer.Deserialize(this.ticket.GetInputStream());

        } catch (EndOfStreamException ex) {
            var message = this.ticket.ReadRemainingOutput();
            throw string.IsNullOrEmpty(message) ? new RemoteProcessTerminatedException(ex) : new RemoteProcessTerminatedException(message, ex);
        } catch (System.Runtime.Serialization.SerializationException ex) {
            var message = this.ticket.ReadRemainingOutput();
            throw string.IsNullOrEmpty(message) ? new RemoteProcessTerminatedException(ex) : new RemoteProcessTerminatedException(message, ex);
        } catch (System.IO.IOException ex) {
            // An IOException becomes RemoteProcessTerminatedException only if the process has
            // exited; otherwise the original error is rethrown.
            if (this.ticket.HasExited()) {
                var message = this.ticket.ReadRemainingOutput();
                throw string.IsNullOrEmpty(message) ? new RemoteProcessTerminatedException(ex) : new RemoteProcessTerminatedException(message, ex);
            }
            throw;
        }

        // These steps run before the status check, so the serializer is advanced and reset and the
        // output is closed even when the reply reports failure; in that case state stays at 1.
        this.serializer.AdvanceGeneration();
        this.serializer.Reset();
        this.ticket.CloseOutput();

        if (HasException(response))
            throw CreateException(response);

        Interlocked.Exchange(ref this.state, 2);
    }

    private static bool HasException(RpcResponse response) {
        return response.Status == RpcStatus.Failed;
    }

    /// <summary>
    /// A TargetInvocationException from the remote side passes through unchanged. Anything else,
    /// including no exception at all, is wrapped in a CoreException whose message says which of the
    /// two cases occurred.
    /// </summary>
    private static Exception CreateException(RpcResponse response) {
        var exception = response.Exception;
        if (exception is TargetInvocationException)
            return exception;
        return new CoreException(response.Exception == null ? ValidationMessages.RemoteCallFailed : ValidationMessages.RemoteCallExceptionThrown, exception);
    }

    private void DoSingleCallAsync(RpcRequest request, out RpcResponse response) {
        // Records whether the exchange failed. On failure the serializer is compacted; on success
        // it is advanced and reset, the same as the end of HostCall's success path.
        var flush = false;
        try {
            lock (this.SyncRoot) {
                this.serializer.Serialize(this.ticket.GetOutputStream(), request);
                this.serializer.EndWrite();
                response = (RpcResponse)this.serializer.Deserialize(this.ticket.GetInputStream());
            }
        } catch (EndOfStreamException ex) {
            flush = true;
            throw new RemoteProcessTerminatedException(ex);
        } catch (System.Runtime.Serialization.SerializationException ex) {
            flush = true;
            throw new RemoteProcessTerminatedException(ex);
        } catch (System.IO.IOException ex) {
            flush = true;
            // As in HostCall, an IO error counts as process termination only when the process has
            // exited.
            if (ticket.HasExited())
                throw new RemoteProcessTerminatedException(ex);
            throw;
        } catch {
            flush = true;
            throw;
        } finally {

            if (flush) {
                this.serializer.CompactGeneration();
            } else {
                this.serializer.AdvanceGeneration();
                this.serializer.Reset();
            }

        }
    }

    /// <summary>
    /// With needsHostDelegate set, returns a ProxyTarget for the method, or returns existing
    /// unchanged when it already is one. Without it, the method only validates progressListener and
    /// returns null. At most one parameter may be an IBufferSink or IStreamWriter, and that
    /// parameter may not be out or by-ref; methods returning either type are rejected.
    /// </summary>
    public static BindingCache CreateProxy(BindingCache existing, object self, object progressListener, MethodBase method, bool needsHostDelegate) {

        if (existing is ProxyTarget) {
            if (needsHostDelegate)
                return existing;
            else
                return null;
        }

        var methodParams = method.GetParameters();
        var progressParamIndex = -1;
        if (needsHostDelegate) {
            var methodInfo = method as MethodInfo;
            if (methodInfo != null) {
                if (methodInfo.ReturnType == typeof(IBufferSink) || methodInfo.ReturnType == typeof(IStreamWriter))
                    throw new NotSupportedException(ManifestStrings.ResolveString(-42345855));
            }

            for (var paramIndex = 0; paramIndex < methodParams.Length; paramIndex++) {
                var param = methodParams[paramIndex];
                var paramType = param.ParameterType;

                if (paramType == typeof(IBufferSink) || paramType == typeof(IStreamWriter)) {

                    if (param.IsOut || paramType.IsByRef)
                        throw new NotSupportedException(ValidationMessages.RemoteMethodProgressByRef);

                    if (progressParamIndex >= 0)
                        throw new NotSupportedException(ValidationMessages.RemoteMethodInvalidProgress);

                    progressParamIndex = paramIndex;
                }
            }
        }

        // A listener equal to self is replaced by a ParamInstance marker when a ProxyTarget is
        // being built. Any other listener must be of a serializable type, because it becomes the
        // request Target that is serialized to the remote process.
        if (progressListener != null) {
            if (progressListener == self) {
                if (needsHostDelegate)
                    progressListener = new ParamInstance();
            } else if (!progressListener.GetType().IsSerializable) {
                throw new ArgumentException(ValidationMessages.NotSerializable);
            }
        }

        if (!needsHostDelegate)
            return null;

        return new ProxyTarget(methodParams, progressListener, progressParamIndex);
    }

    /// <summary>
    /// Builds the BeginCall request without sending it. Arguments pass through unchanged unless
    /// they are self, a delegate bound to self, or the progress sink. Those are replaced in a copy
    /// made at the first replacement, so the caller's array is left untouched. For example, (self,
    /// 5, handler bound to self) becomes (ParamInstance, 5, RpcDelegate), with one ParamInstance
    /// shared by both.
    /// </summary>
    public static IMethodCallLogger BeginCall(BindingCache hostDelegate, object self, MethodBase method, object[] parameters) {

        var proxyTarget = (ProxyTarget)hostDelegate;
        IBufferSink sink = null;
        IStreamWriter writer = null;

        var args = parameters;
        if (parameters != null) {

            // The progress argument is taken as the sink only when it is not self. writer is also
            // set when the declared parameter type is IStreamWriter, which lets DoEndCall use its
            // cancel-aware Write.
            if (proxyTarget.progressParamIndex >= 0
                && proxyTarget.progressParamIndex < parameters.Length
                && parameters[proxyTarget.progressParamIndex] != self) {

                sink = parameters[proxyTarget.progressParamIndex] as IBufferSink;
                if (sink != null && proxyTarget.parameters[proxyTarget.progressParamIndex].ParameterType == typeof(IStreamWriter))
                    writer = sink as IStreamWriter;
            }

            ParameterInfo[] paramTypes = null;
            // Starts from the target's ParamInstance when the target was self, so the target and
            // every self reference share one marker.
            var paramInstance = proxyTarget.targetInstance as ParamInstance;
            for (var argIndex = 0; argIndex < parameters.Length; argIndex++) {
                var param = parameters[argIndex];
                Delegate d = null;

                if (param != self
                    && (argIndex != proxyTarget.progressParamIndex || sink == null)) {

                    d = param as Delegate;
                    // A delegate not bound to self is sent as it is, except one bound to the
                    // progress sink, which is rejected.
                    if (d == null || d.Target != self) {
                        if (sink != null && d != null && d.Target == sink)
                            throw new NotSupportedException(ManifestStrings.ResolveString(-42345540));
                        continue;
                    }
                }

                if (d != null)
                    CreateProxy(null, self, d.Target, d.Method, false);

                if (args == parameters) {
                    args = new object[parameters.Length];
                    Array.Copy(parameters, args, parameters.Length);
                }

                if (d != null) {

                    if (paramInstance == null)
                        paramInstance = new ParamInstance();

                    var paramDelegate = new RpcDelegate();
                    if (paramTypes == null)
                        paramTypes = method.GetParameters();
                    // The delegate type is recorded only when it differs from the declared
                    // parameter type, or when there is no declared parameter at that position;
                    // DoEndCall later uses it to rebuild the delegate.
                    if (argIndex >= paramTypes.Length || d.GetType() != paramTypes[argIndex].ParameterType)
                        paramDelegate.Type = d.GetType();
                    paramDelegate.Target = paramInstance;
                    paramDelegate.Method = d.Method;
                    args[argIndex] = paramDelegate;

                } else if (param == self) {

                    if (paramInstance == null)
                        paramInstance = new ParamInstance();

                    args[argIndex] = paramInstance;

                } else {

                    // Only the progress argument reaches this branch; a ParamProgressStream takes
                    // its place, and its bytes come back through DoEndCall.
                    args[argIndex] = new ParamProgressStream();

                }
            }
        }

        var request = new RpcRequest();
        request.Protocol = RequestProtocol.BeginCall;
        request.Target = proxyTarget.targetInstance;
        request.Args = args;
        request.Method = method;

        return new CallContext(proxyTarget, request, sink, writer);
    }

    /// <summary>
    /// Refuses to run until HostCall has completed. The cancel state at send time travels with the
    /// request, and the reply's ReturnValue carries the ticket used by every later EndCall.
    /// </summary>
    private RpcServer.TicketData DoBeginCall(CallContext instance, MethodBase method, object[] parameters) {

        if (this.state < 2) throw new InvalidOperationException(ValidationMessages.InvalidOperationHostCallNotCompleted);

        instance.request.Cancelled = instance.IsCancelled();

        RpcResponse response;
        try {
            this.DoSingleCallAsync(instance.request, out response);
        } catch (System.ComponentModel.Win32Exception ex) {
            if (this.ticket.HasExited())
                throw new RemoteProcessTerminatedException(ex);
            throw;
        } catch (ArgumentException ex) {
            if (this.ticket.HasExited())
                throw new RemoteProcessTerminatedException(ex);
            throw;
        }

        if (HasException(response))
            throw CreateException(response);

        return (RpcServer.TicketData)response.ReturnValue;
    }

    /// <summary>
    /// A null call context sends FinalEndCall, which DoEndCall's cleanup uses to end a ticket after
    /// a failure. Otherwise it sends EndCall with the caller's current cancel flag.
    /// </summary>
    private void SendAsyncData(int ticketNumber, CallContext clientCall, out RpcResponse response) {

        var endRequest = new RpcRequest();
        if (clientCall == null) {
            endRequest.Protocol = RequestProtocol.FinalEndCall;
        } else {
            endRequest.Protocol = RequestProtocol.EndCall;
            endRequest.Cancelled = clientCall.IsCancelled();
        }
        endRequest.TicketNumber = ticketNumber;

        this.DoSingleCallAsync(endRequest, out response);
    }

    /// <summary>
    /// Polls the ticket until the reply is no longer InProgress, writing progress bytes to the sink
    /// as they arrive. It then throws the remote error, if any, and copies out arguments into
    /// parameters. The timeout counts from the start of this method, not from each poll: with a
    /// timeout of 5000, a call still InProgress after about 5 s throws OperationTimedOutException.
    /// </summary>
    private object DoEndCall(RpcServer.TicketData ticketdata, CallContext instance, object self, MethodBase method, object[] parameters, out int outParamsCount) {

        RpcResponse response = null;
        bool failed = false;
        bool signalDone = false;
        try {
            Stopwatch timer = Stopwatch.StartNew();

            long tickNotify = timer.ElapsedMilliseconds;
            while(true) {
                this.SendAsyncData(ticketdata.Ticket, instance, out response);
                if (HasException(response)) {
                    failed = true;
                    break;
                }

                var progressResponse = (instance.sink == null) ? null : response as RpcProgressResponse;
                if (progressResponse != null && progressResponse.ValidLength > 0) {

                    // Copies ValidLength bytes from the chunks in order: whole chunks, then only
                    // part of the first chunk that covers the remainder. For example, ValidLength
                    // 10 with 4-byte chunks writes 4, 4 and then 2. The chunks must hold at least
                    // ValidLength bytes.
                    int bytesRemaining = progressResponse.ValidLength;
                    for (int streamBlockIndex = 0; ; streamBlockIndex++) {
                        bool cancel = false;
                        byte[] temp = progressResponse.Chunks[streamBlockIndex];
                        if (temp.Length >= bytesRemaining) {
                            if (instance.writer == null) {
                                instance.sink.Write(temp, 0, bytesRemaining);
                            } else {
                                instance.writer.Write(temp, 0, bytesRemaining, ref cancel);
                            }
                            break;
                        } else {
                            if (instance.writer == null) {
                                instance.sink.Write(temp, 0, temp.Length);
                            } else {
                                instance.writer.Write(temp, 0, temp.Length, ref cancel);
                            }
                            bytesRemaining -= temp.Length;
                        }
                    }

                    // A non-negative Checkpoint requests a flush, which is put off until the loop
                    // leaves the fast path.
                    if (progressResponse.Checkpoint >= 0)
                        signalDone = true;

                    // When an InProgress reply carries 1020 or more chunks, the loop polls again
                    // at once. It checks only the timeout, skipping the flush, the sleep and the
                    // exit check.
                    if (progressResponse.Status == RpcStatus.InProgress && progressResponse.Chunks.Length >= 1020) {

                        if (this.timeout >= 0) {
                            if (timer.ElapsedMilliseconds > this.timeout)
                                throw new OperationTimedOutException();
                        }

                        continue;
                    }
                }

                if (signalDone) {
                    signalDone = false;
                    instance.sink.Flush();
                }

                if (response.Status != RpcStatus.InProgress)
                    break;

                long newTicks = timer.ElapsedMilliseconds;
                if (this.timeout >= 0 && newTicks > this.timeout)
                    throw new OperationTimedOutException();

                // After 6000 ms or more since the last check, the loop verifies that the process
                // is still alive, so a dead process ends polling before the timeout runs out.
                if (newTicks >= tickNotify + 6000) {
                    if (this.ticket.HasExited())
                        throw new RemoteProcessTerminatedException();
                    tickNotify = timer.ElapsedMilliseconds;
                }

                // Waits 300 ms between ordinary polls.
                Thread.Sleep(300);
            }

        } catch (RemoteProcessTerminatedException) {
            throw;
        } catch (OperationTimedOutException) {
            failed = true;
            throw;
        } catch (Exception) {
            failed = true;
            throw;
        } finally {
            // After a local failure while the ticket may still be running (no reply yet, or still
            // InProgress), FinalEndCall is sent and its own errors are ignored, so the original
            // exception propagates. A Failed reply also sets failed but skips this send.
            if (failed) {
                if (response == null || response.Status == RpcStatus.InProgress) {
                    try {
                        RpcResponse discard;
                        this.SendAsyncData(ticketdata.Ticket, null, out discard);
                    } catch (Exception) {
                    }
                }
            }
        }

        // Flushes a checkpoint that arrived with the final reply.
        if (signalDone)
            instance.sink.Flush();

        if (HasException(response))
            throw CreateException(response);

        outParamsCount = 0;

        // out params are de-referenced deserializations of incoming stream data or object references
        if (response.OutArgs != null && response.OutArgs.Length > 0) {
            int outputArgCount = 0;
            // OutArgs hold one value for each out parameter, and for each by-ref parameter not
            // marked In, in parameter order, while outParamsCount counts every out and by-ref
            // parameter seen. For example, (int a, ref int b, out object c) gives a count of 2,
            // with OutArgs[0] going to b and OutArgs[1] to c. The loop stops once OutArgs are used
            // up.
            for (int paramIndex = 0; paramIndex < instance.methodParams.Length; paramIndex++) {
                var param = instance.methodParams[paramIndex];
                if (param.IsOut || param.ParameterType.IsByRef) {

                    ++outParamsCount;

                    if (param.IsOut || !param.IsIn) {

                        // A ParamInstance maps back to self. An RpcDelegate is rebuilt with
                        // Delegate.CreateDelegate and bound to self when its target is a
                        // ParamInstance.
                        if (response.OutArgs[outputArgCount] is ParamInstance) {
                            parameters[paramIndex] = self;

                        } else {
                            var paramDelegate = response.OutArgs[outputArgCount] as RpcDelegate;
                            parameters[paramIndex] = (paramDelegate != null) ? Delegate.CreateDelegate(paramDelegate.Type, (paramDelegate.Target is ParamInstance ? self : paramDelegate.Target), paramDelegate.Method) : response.OutArgs[outputArgCount];
                        }

                        if (++outputArgCount >= response.OutArgs.Length)
                            break;
                    }
                }
            }
        }

        return response.ReturnValue;
    }

    /// <summary>
    /// Sends the request prepared by BeginCall and waits for its result; out values are written
    /// into rawParameters, not into parameters.
    /// </summary>
    public object __CallEnd(IMethodCallLogger hostDelegate, object self, object progressListener, MethodBase method, object[] parameters, object[] rawParameters, out int outParamsCount) {

        var clientCall = (CallContext)hostDelegate;
        var ticketdata = this.DoBeginCall(clientCall, method, parameters);

        return DoEndCall(ticketdata, clientCall, self, method, rawParameters, out outParamsCount);
    }

    public void Dispose() {
        if (this.ticket != null) {
            this.ticket.Dispose();
        }
    }

    #endregion // Methods

    #region Nested Types

    /// <summary>
    /// Per-method data built by CreateProxy: the parameter list, the request target
    /// (progressListener or the ParamInstance that replaced it) and the progress parameter index,
    /// which is -1 when there is none.
    /// </summary>
    private sealed class ProxyTarget : BindingCache {

        public readonly ParameterInfo[] parameters;
        public readonly object targetInstance;
        public readonly int progressParamIndex;

        public ProxyTarget(ParameterInfo[] pp, object targetInstance, int progressParamIndex) {
            this.parameters = pp;
            this.targetInstance = targetInstance;
            this.progressParamIndex = progressParamIndex;
        }

    }

    /// <summary>
    /// Holds one call's state from BeginCall to DoEndCall: the request, plus the sink and the
    /// optional writer that receive progress bytes.
    /// </summary>
    private sealed class CallContext : IMethodCallLogger {

        public readonly ParameterInfo[] methodParams;
        public readonly RpcRequest request;
        public readonly IBufferSink sink;
        public readonly IStreamWriter writer;

        public CallContext(ProxyTarget type, RpcRequest request, IBufferSink sink, IStreamWriter writer) {
            this.methodParams = type.parameters;
            this.request = request;
            this.sink = sink;
            this.writer = writer;
        }

        /// <summary>
        /// A writer's own flag takes precedence. Otherwise the sink counts as cancelled only if it
        /// implements IEnabledState and reports cancelled; with neither, the result is false.
        /// </summary>
        public bool IsCancelled() {
            if (writer != null)
                return writer.IsCancelled();

            var enabledState = this.sink as IEnabledState;
            return enabledState != null && enabledState.IsCancelled();
        }

        /// <summary>
        /// Refreshes the sink, but only when it is a CallbackSink.
        /// </summary>
        public void LogCall(MethodBase method, object[] args) {
            var progress = this.sink as CallbackSink;
            if (progress != null) {
                progress.Refresh();
            }
        }

    }

    #endregion Nested Types
}

/// <summary>
/// Carries a SpecVersion; the base node receives the fixed arguments true and 2147483646 together
/// with the given flags.
/// </summary>
internal sealed class ResolvedSlot : NumberedNode {
    public readonly SpecVersion Version;
    public ResolvedSlot(SpecVersion version, DescriptorFlags flags) : base(true, 2147483646, flags) {
        Version = version;
    }
}

/// <summary>
/// Writes shader source for a textured triangle set declared with position and texture-coordinate
/// attributes and a diffuse-texture uniform. Every piece of text except ';' and the braces comes
/// from resource strings.
/// </summary>
internal sealed class TriangleTextureShader : ShaderCodeWriter {
    public TriangleTextureShader(ShaderCodeWriter.LightingMode lightingMode) : base(ShaderCodeWriter.ShaderKind.TriangleSet_Texture, ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.TexCoord, ShaderCodeWriter.MeshUniforms.DiffuseTexture, lightingMode) {
    }

    /// <summary>
    /// Shorthand for ManifestStrings.ResolveString, used for every resource-derived fragment of
    /// generated text.
    /// </summary>
    private static string Text(int id) {
        return ManifestStrings.ResolveString(id);
    }

    /// <summary>
    /// Each statement line is the indent, the resolved text and ';', followed by s.Bullet. Where a
    /// piece of text repeats, the same id is reused, so changing one resource string changes every
    /// statement built from it. The body opened with BulletLine(1, '{') is closed with ItemText(1,
    /// '}').
    /// </summary>
    public override void AppendDeclarations(StringBuilder c, in Indenter s) {
        c.Append(s.GetIndent()).Append(Text(-42463958)).Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42463947)).Append(Text(-42463969)).Append(';').Append(s.Bullet);
        c.Append(s.GetIndent()).Append(Text(-42460592)).Append(Text(-42466661)).Append(';').Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42463933)).Append(Text(-42463913)).Append(';').Append(s.Bullet);
        c.Append(s.GetIndent()).Append(Text(-42463933)).Append(Text(-42463835)).Append(';').Append(s.Bullet);
        c.Append(s.GetIndent()).Append(Text(-42463933)).Append(Text(-42463862)).Append(';').Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42460486)).Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42463745)).Append(s.Bullet);
        c.Append(s.BulletLine(1, '{'));

        c.Append(s.GetIndent()).Append(Text(-42460537)).Append(Text(-42466661)).Append(';').Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42463788)).Append(Text(-42463862)).Append(Text(-42466758)).Append(Text(-42463835)).Append(Text(-42466758)).Append(Text(-42463913)).Append(';').Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42466768)).Append(Text(-42463969)).Append(Text(-42466800)).Append(s.Bullet);

        c.Append(s.ItemText(1, '}'));
    }

    /// <summary>
    /// Follows the same layout as AppendDeclarations with fewer lines: the same first line, one
    /// ';'-terminated declaration, a shared line, then one body line between braces.
    /// </summary>
    public override void AppendFragmentSource(StringBuilder c, in Indenter s) {
        c.Append(s.GetIndent()).Append(Text(-42463958)).Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42460523)).Append(Text(-42466449)).Append(';').Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42460486)).Append(s.Bullet).Append(s.Bullet);

        c.Append(s.GetIndent()).Append(Text(-42463745)).Append(s.Bullet);
        c.Append(s.BulletLine(1, '{'));

        c.Append(s.GetIndent()).Append(Text(-42460430)).Append(Text(-42466449)).Append(Text(-42460462)).Append(s.Bullet);

        c.Append(s.ItemText(1, '}'));
    }
}
