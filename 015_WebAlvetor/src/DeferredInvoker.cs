/*
 * Invokes methods through reflection on a target object that a factory creates only when
 * Initialize is called. A call can optionally run on a task pool thread with a time limit.
 * InvokeMethod fills an InvocationState, and its RunInvoke captures the result or exception so the
 * calling thread can rethrow it after the wait. The nested releaser records, on first use, which
 * IByteSink or IBufferWriter arguments are IRefreshable, then refreshes them on each call.
 * Initialize must run before InvokeMethod, and Dispose releases the created target if it is
 * disposable.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

internal sealed class DeferredInvoker : IScriptInvoker, IDisposable
{
    private Func<object> factory;
    /// <summary>
    /// Millisecond limit passed to Task.Wait; any negative value means no limit, and the call then
    /// runs on the calling thread.
    /// </summary>
    private int timeout;
    private object target;
    private bool initialized;

    public DeferredInvoker(Func<object> handle)
    {
        factory = handle;
        timeout = -1;
    }

    public void Initialize()
    {
        target = factory();
        initialized = true;
    }

    public void Dispose()
    {
        IDisposable disposable = target as IDisposable;
        if (disposable != null)
        {
            disposable.Dispose();
        }
    }

    [SpecialName]
    public int? GetMaxDepth()
    {
        // A negative stored limit reads as null; for example, after SetMaxDepth(null) the field
        // holds -1 and this returns null.
        if (timeout < 0)
        {
            return null;
        }
        return timeout;
    }

    [SpecialName]
    public void SetMaxDepth(int? value)
    {
        // Null stores -1, which turns the limit off; a value of 0 makes Wait return at once
        // without waiting.
        timeout = value.GetValueOrDefault(-1);
    }

    /// <summary>
    /// Ignores both arguments and returns a fresh ParameterReleaser, whose refreshable list is
    /// built on its first ReleaseParameters call.
    /// </summary>
    public static Invocation CreateReleaser(MethodBase mo, object[] m5)
    {
        return new ParameterReleaser();
    }

    public object InvokeMethod(Invocation as1Stack, object null2, object instance, MethodBase mo, object[] args, object[] as1, out int envIndex)
    {
        InvocationState state = new InvocationState();
        state.Method = mo;
        state.Target = instance;
        state.Arguments = args;
        if (!initialized)
            throw new InvalidOperationException(StringTable.adwg(1990417563));
        // Compares by reference with null2, so passing the same object as instance and null2 sends
        // the call to the factory-made target.
        if (state.Target == null2) state.Target = target;
        envIndex = -1;
        if (timeout >= 0)
        {
            state.Error = null;
            state.Result = null;
            // On timeout the task is not cancelled; it keeps running while the caller gets
            // OperationTimedOutException.
            if (!Task.Factory.StartNew(new Action(state.RunInvoke)).Wait(timeout))
                throw new OperationTimedOutException();
            if (state.Error != null)
                throw state.Error is TargetInvocationException ? state.Error : new CoreException(StringTable.adwg(1990417524) + state.Error.Message, state.Error);
            return state.Result;
        }
        // Without a limit the call runs directly, and its exceptions propagate unwrapped.
        return state.Method.Invoke(state.Target, state.Arguments);
    }

    private sealed class ParameterReleaser : Invocation
    {
        private IRefreshable[] refreshables;

        public ParameterReleaser()
        {
        }

        public void ReleaseParameters(MethodBase mab, object[] lightStack1)
        {
            int j, k;
            // The scan runs once per releaser; later calls reuse the cached array even when
            // different arguments are passed.
            if (refreshables == null)
            {
                var parameters = mab.GetParameters();
                // Sized to the shorter of the parameter and argument counts; slots left over after
                // skipping duplicates stay null.
                refreshables = new IRefreshable[Math.Min(parameters.Length, lightStack1 == null ? 0 : lightStack1.Length)];

                int i = 0;
                Type type;
                IRefreshable refreshable;
                for (j = 0; j < refreshables.Length; j++)
                {
                    type = (parameters[j]).ParameterType;
                    refreshable = (type == typeof(IByteSink) || type == typeof(IBufferWriter)) ? lightStack1[j] as IRefreshable : null;
                    // Searches only the filled prefix, so one object passed in two parameters is
                    // stored and refreshed once.
                    if (refreshable != null && Array.IndexOf(refreshables, refreshable, 0, i) < 0)
                    {
                        refreshables[i] = refreshable;
                        ++i;
                    }
                }
            }
            // Stops at the first null slot, which marks the end of the packed entries.
            for (k = 0; k < refreshables.Length && refreshables[k] != null; k++)
                refreshables[k].Refresh();
        }
    }

    private sealed class InvocationState
    {
        public MethodBase Method;
        public object Target;
        public object[] Arguments;
        public object Result;
        public Exception Error;

        public InvocationState()
        {
        }

        /// <summary>
        /// Runs on the task thread; InvokeMethod reads Error and Result only after Wait returns
        /// true.
        /// </summary>
        internal void RunInvoke()
        {
            try
            {
                Result = Method.Invoke(Target, Arguments);
            }
            catch (Exception ex)
            {
                Error = ex;
            }
        }
    }
}
