/// <summary>
/// Runs a delegate on a dedicated thread with an optional COM apartment state, blocks until that
/// thread finishes, and returns its result or rethrows its failure. Execute decides whether a new
/// thread is needed, and a FuncRunner or ActionRunner wraps the delegate. ThreadProc runs on the
/// new thread, marks it as a worker and stores any exception. RunOnNewThread then joins the thread
/// and turns a stored exception into a CoreException. Each runner instance is used for a single
/// run.
/// </summary>
internal abstract class ApartmentRunner {
    /// <summary>
    /// Per-thread flag, so it is true only on threads started by ThreadProc. A nested Execute on
    /// such a thread can run inline instead of starting another thread.
    /// </summary>
    [System.ThreadStatic]
    private static bool isWorkerThread;
    private System.Exception error;
    protected abstract void Run();
    /// <summary>
    /// Private, so only the nested runner classes can derive from it.
    /// </summary>
    private ApartmentRunner() {
    }
    private void ThreadProc() {
        isWorkerThread = true;
        try {
            Run();
        } catch (System.Exception ex) {
            error = ex;
        }
    }
    private void RunOnNewThread(System.Threading.ApartmentState state) {
        System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(ThreadProc));
        // Unknown means no apartment was requested, so the thread keeps the runtime default.
        if (state != System.Threading.ApartmentState.Unknown) {
            thread.SetApartmentState(state);
        }
        thread.Start();
        // Join blocks the caller until Run completes, so error and result are read only after the
        // worker has finished.
        thread.Join();
        if (error != null) {
            // The message is a resolved prefix followed by the inner message. The original
            // exception is kept as the inner exception.
            throw new WebAlvetor.TaskGarden.Core.CoreException(ManifestStrings.ResolveString(-42349222) + error.Message, error);
        }
    }
    public static void Execute(System.Action action) {
        Execute(action, System.Threading.ApartmentState.Unknown, true);
    }
    public static void Execute(System.Action action, System.Threading.ApartmentState state, bool useThread) {
        // The delegate runs inline when threading is off, or when already on a worker whose
        // apartment is acceptable. Exceptions from an inline run are not wrapped.
        if (!useThread || isWorkerThread && (state == System.Threading.ApartmentState.Unknown || state == System.Threading.Thread.CurrentThread.GetApartmentState())) {
            action.Invoke();
            return;
        }
        new ApartmentRunner.ActionRunner(action).RunOnNewThread(state);
    }
    public static T Execute<T>(System.Func<T> func, System.Threading.ApartmentState state, bool useThread) {
        if (!useThread || isWorkerThread && (state == System.Threading.ApartmentState.Unknown || state == System.Threading.Thread.CurrentThread.GetApartmentState())) {
            return func.Invoke();
        }
        ApartmentRunner.FuncRunner<T> runner = new ApartmentRunner.FuncRunner<T>(func);
        runner.RunOnNewThread(state);
        return runner.result;
    }
    private sealed class FuncRunner<T0> : ApartmentRunner {
        private System.Func<T0> func;
        public T0 result;
        public FuncRunner(System.Func<T0> func) {
            this.func = func;
        }
        protected override void Run() {
            result = func.Invoke();
        }
    }
    private sealed class ActionRunner : ApartmentRunner {
        private System.Action action;
        public ActionRunner(System.Action action) {
            this.action = action;
        }
        protected override void Run() {
            action.Invoke();
        }
    }
}
