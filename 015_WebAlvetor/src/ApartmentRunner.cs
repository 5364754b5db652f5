using System;

	internal abstract class ApartmentRunner {
		/// <summary>
		/// ThreadStatic, so it is true only on threads started by RunOnThread, where ThreadMain
		/// sets it.
		/// </summary>
		[ThreadStatic] private static bool _onWorkerThread;
		private Exception _error;
		public static void Run(Action action)
		{
			Run(action,System.Threading.ApartmentState.Unknown,true);
		}
		public static void Run(Action action,System.Threading.ApartmentState state,bool separateThread)
		{
			// Runs inline when no separate thread is asked for, or when already on a worker
			// started here whose apartment fits. This avoids starting a nested thread for each
			// call.
			if (!separateThread || (_onWorkerThread && (state==System.Threading.ApartmentState.Unknown || state==System.Threading.Thread.CurrentThread.GetApartmentState()))) {
				action.Invoke();
				return;
			}
			new ActionRunner(action).RunOnThread(state);
		}
		public static T Run<T>(Func<T> func,System.Threading.ApartmentState state,bool separateThread)
		{
			if (!separateThread || (_onWorkerThread && (state==System.Threading.ApartmentState.Unknown || state==System.Threading.Thread.CurrentThread.GetApartmentState()))) {
				return func.Invoke();
			}
			var runner=new FuncRunner<T>(func);
			runner.RunOnThread(state);
			return runner.Result;
		}
		private sealed class ActionRunner : ApartmentRunner {
			private Action _action;
			public ActionRunner(Action action) {
				_action=action;
			}
			protected override void Execute() {
				_action.Invoke();
			}
		}
		private sealed class FuncRunner<T0> : ApartmentRunner {
			private Func<T0> _func;
			public T0 Result;
			public FuncRunner(Func<T0> func) {
				_func=func;
			}
			protected override void Execute() {
				Result=_func.Invoke();
			}
		}
		protected abstract void Execute();
		private ApartmentRunner() {}


		private void ThreadMain() {
			_onWorkerThread=true;
			try {
				Execute();
			} catch (Exception ex) {
				// The exception is kept so the caller can rethrow it after Join. Left unhandled on
				// the worker, it would end the process.
				_error=ex;
			}
		}
		private void RunOnThread(System.Threading.ApartmentState state) {
			var thread=new System.Threading.Thread(new System.Threading.ThreadStart(ThreadMain));
			if (state!=System.Threading.ApartmentState.Unknown) thread.SetApartmentState(state);
			thread.Start();
			// Join blocks until Execute finishes, so Run is synchronous.
			thread.Join();
			if (_error!=null) throw new WebAlvetor.TaskGarden.Core.CoreException(StringTable.adwg(1990417524)+_error.Message,_error);
		}
}
