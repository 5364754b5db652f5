/*
 * Builds its target object lazily: nothing is created until Start calls the factory, and
 * InvokeMethod throws InvalidOperationException before that. InvokeMethod calls a reflected
 * method, swapping in the created instance when the target equals thisArg. With a non-negative
 * timeout, the call runs on a task and the caller waits at most that many milliseconds.
 * CreateTracker supplies a logger that refreshes callback-sink arguments, and Dispose disposes the
 * instance when it is IDisposable.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

internal sealed class DeferredInvoker : IScriptInvoker, IDisposable {
    private Func<object> factory;
    /// <summary>
    /// -1 means no limit; GetDepth reports it as null, and SetDepth maps null back to -1.
    /// </summary>
    private int timeout;
    private object instance;
    private bool created;

    public DeferredInvoker(Func<object> factory)
    {
        this.factory = factory;
        timeout = -1;
    }

    public void Start()
    {
        instance = factory();
        created = true;
    }

    public void Dispose()
    {
        var disposable = instance as IDisposable;

        if (disposable != null) {
            disposable.Dispose();
        }
    }
    [SpecialName]
    public int? GetDepth()
    {
        if (timeout < 0) {
            return default(int?);
        }

        return new int?(timeout);
    }

    [SpecialName]
    public void SetDepth(int? value)
    {
        timeout = value ?? (-1);
    }

    public static IMethodCallLogger CreateTracker(MethodBase method, object[] args)
    {
        return new ArgumentDisposer();
    }

    public object InvokeMethod(IMethodCallLogger logger, object thisArg, object target, MethodBase methodBase, object[] params_, object[] extra, out int status)
    {
        InvokeState state = new InvokeState();
        state.Method = methodBase;
        state.Target = target;
        state.Args = params_;

        if (!created) {
            throw new InvalidOperationException(ManifestStrings.ResolveString(-42349131));
        }

        if (state.Target == thisArg) {
            state.Target = instance;
        }

        // status is -1 on every return.
        status = -1;

        if (timeout >= 0) {
            state.Error = null;
            state.Result = null;

            // Task.Wait(int) takes milliseconds; false means the call did not finish in time,
            // which is reported as OperationTimedOutException.
            if (!Task.Factory.StartNew(new Action(state.Run)).Wait(timeout)) {
                throw new WebAlvetor.TaskGarden.OperationTimedOutException();
            }

            // Errors captured on the task are rethrown here: TargetInvocationException as it is,
            // and anything else wrapped in CoreException with its message appended.
            if (state.Error != null) {
                throw state.Error is TargetInvocationException ? state.Error : (new WebAlvetor.TaskGarden.Core.CoreException(ManifestStrings.ResolveString(-42349222) + state.Error.Message, state.Error));
            }

            return state.Result;
        }

        // Without a limit, the method is invoked directly on the calling thread.
        return state.Method.Invoke(state.Target, state.Args);
    }
    private sealed class ArgumentDisposer : IMethodCallLogger {
        private CallbackSink[] sinks;

        public ArgumentDisposer()
        {
        }

        /// <summary>
        /// The sink list is built only on the first call, from that call's method and arguments,
        /// and reused afterward. It keeps only CallbackSink arguments for parameters declared as
        /// IBufferSink or IStreamWriter, each once. Example: the same sink passed for two such
        /// parameters of a three-parameter method gives an array of 3 that holds one sink.
        /// </summary>
        public void LogCall(MethodBase methodBase, object[] arr)
        {
            int index;

            if (sinks == null) {
                ParameterInfo[] parameters;
                CallbackSink sink;
                int num;
                Type ParameterType;

                parameters = methodBase.GetParameters();

                sinks = new CallbackSink[System.Math.Min(parameters.Length, (arr == null) ? 0 : arr.Length)];

                num = 0;

                for (int loopIndex = 0; loopIndex < sinks.Length; loopIndex++) {
                    ParameterType = parameters[loopIndex].ParameterType;

                    sink = ((ParameterType == typeof(IBufferSink)) || (ParameterType == typeof(IStreamWriter))) ? (arr[loopIndex] as CallbackSink) : null;

                    if (sink != null && System.Array.IndexOf<CallbackSink>(sinks, sink, 0, num) < 0) {
                        sinks[num] = sink;
                        num++;
                    }
                }
            }

            // Unused slots stay null, so refreshing stops at the first null.
            for (index = 0; index < sinks.Length && sinks[index] != null; index++) {
                sinks[index].Refresh();
            }
        }
    }

    private sealed class InvokeState {
        public MethodBase Method;
        public object Target;
        public object[] Args;
        public object Result;
        public Exception Error;

        public InvokeState()
        {
        }

        /// <summary>
        /// Captures the result or the exception so the waiting thread can read them after the task
        /// ends.
        /// </summary>
        internal void Run()
        {
            try {
                Result = Method.Invoke(Target, Args);
            }
            catch (Exception ex) {
                Error = ex;
            }
        }
    }
}
