using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using WebAlvetor.TaskGarden.Core;


namespace WebAlvetor.TaskGarden {
	/// <summary>
	/// Pool of up to poolSize instances of one target type behind a single transparent proxy. Each
	/// call through Target is routed to a slot chosen round-robin.
	/// </summary>
	internal sealed class PooledInstance<TInterface> : IDisposable where TInterface : class {

		class Proxy : RealProxy {
			PooledInstance<TInterface> _parent;
			public Proxy(PooledInstance<TInterface> parent) : base(typeof(TInterface)) {
				_parent = parent;
			}

			public override IMessage Invoke(IMessage msg) {
				return _parent.Invoke(msg);
			}
		}


		object _sync = new object();
		int _pointer;
		List<InstanceRecord> _pool;
		int _poolSize;
		TInterface _target;
		Timer _idleTimer;
		int? _timeout;
		int _retryCount;
		InstanceBase _base;
		bool _sequential;
		Statistics _stat = new Statistics();

		long? _itl = 60000L;
		long? _rtime;

		private PooledInstance(Type type, InstanceStartInfo info, Template tp, int poolSize) {
			// RealProxy needs an interface type, and the generic constraint only demands a class,
			// so this is checked at run time.
			if (!typeof(TInterface).IsInterface) {
				throw new ArgumentException("Type argument TInterface is not an interface.");
			}
			_poolSize = poolSize;
			_base = new InstanceBase(type, info, tp);
			_pool = new List<InstanceRecord>(_poolSize);
			// Fires every IdleTimeLimit milliseconds (60000 by default) to retire slots that have
			// stayed unused too long.
			_idleTimer = new Timer(RetireIdles, null, IdleTimeLimit.Value, IdleTimeLimit.Value);
		}


		void AddNewInstance() {
			if (_pool.Count == _poolSize) {
				throw new CoreException("Internal error: Creating new instances beyond specified pool size");
			}
			_pool.Add(new InstanceRecord(NewInstance()));
		}

		Instance<TInterface> NewInstance() {
			return new Instance<TInterface>(_base.Type, _base.StartInfo, _base.Template) { Timeout = Timeout };
		}

		#region PUBLIC INTERFACE
		public static PooledInstance<TInterface> Create<TTarget>(int poolSize) where TTarget : class, TInterface, new() {
			return new PooledInstance<TInterface>(typeof(TTarget), new InstanceStartInfo(), null, poolSize);
		}

		public static PooledInstance<TInterface> Create<TTarget>(InstanceStartInfo info, int poolSize) where TTarget : class, TInterface, new() {
			return new PooledInstance<TInterface>(typeof(TTarget), info, null, poolSize);
		}

		public static PooledInstance<TInterface> Create<TTarget>(InstanceStartInfo info, Template tp, int poolSize) where TTarget : class, TInterface, new() {
			return new PooledInstance<TInterface>(typeof(TTarget), info, tp, poolSize);
		}

		public void Dispose() {
			lock (_sync) {
				foreach (InstanceRecord r in _pool) {
					if (r != null) {
						r.Dispose();
					}
				}
			}
			if (_idleTimer != null) {
				_idleTimer.Dispose();
			}
		}
		// execute target method transparently
		IMessage InvokeImpl(InstanceAcquisition a, IMethodCallMessage call) {
			// Copies the pool-wide Timeout before every call, so changing Timeout also reaches
			// instances that already exist.
			a.Instance.Timeout = _timeout;
			try {
				return new ReturnMessage(call.MethodBase.Invoke(a.Instance.Target, call.Args), null, 0, null, call);
			} catch (System.Reflection.TargetInvocationException x) {
				if (x.InnerException == null) {
					// it's possible for InnerException to be null, because
					// TargetInvocationException's InnerException property is
					// overridable by derived classes, and the pattern for
					// serializing it uses a non public constructor of the base
					// class; this is not the case in our system though; on the
					// other hand, this piece of code doesn't really rely on
					// almost any such assumption; if the InnerException
					// property is null, we'll just let TargetInvocationException
					// escape...
					throw;
				}
				// Replaces the dead instance so the next acquisition of this slot gets a fresh
				// one.
				if (x.InnerException is RemoteProcessTerminatedException) {
					Recycle(a.InstanceRecord);
				}
				// Rethrows the target's own exception, so callers see what a direct call would
				// throw.
				throw x.InnerException;
			}
		}

		IMessage Invoke(IMessage msg) {
			// By using a variable that is local to the thread, we have a problem
			// for Async operations... so we'll always use a shared variable.

			// r.Instance, however, cannot be shared across multiple threads
			// && we cannot reference r.Instance outside the lock context...

			IMethodCallMessage call = (IMethodCallMessage)msg;

			CollectiveException aggregate = null;
			// The aggregate exists only when retries are on. With a retry count of 0, the first
			// exception propagates unchanged.
			if (AutoRetryCount > 0) {
				aggregate = new CollectiveException();
			}

			using (InstanceAcquisition a = new InstanceAcquisition(this)) {
				// AutoRetryCount 2 gives up to 3 attempts, all on the same slot index. Each
				// failure recycles the slot first, and if every attempt fails the aggregate holds
				// every exception.
				for (int retry = 0; retry <= AutoRetryCount; retry++) {
					try {
						if (Sequential) {
							// Locks the slot's current record, so calls on one slot run one at a
							// time.
							lock (a.InstanceRecord) {
								return InvokeImpl(a, call);
							}
						} else {
							return InvokeImpl(a, call);
						}
					} catch (Exception x) {
						if (aggregate != null) {
							aggregate.Add(x);
							Recycle(a.InstanceRecord);
							continue;
						} else {
							throw;
						}
					}
				}
			}

			throw aggregate;
		}

		public TInterface Target {
			get {
				if (_target == null) {
					// We cannot pass this because services library
					// would not have access to the proxy type.
					// Since our type is not marshallable, we cannot let the CLR
					// encounter this type.

					// Note, however that the underlying code that does this, does indeed use
					// reflection, so we can silently do this without worrying.
					_target = (TInterface)new Proxy(this).GetTransparentProxy();
				}
				return _target;
			}
		}

		public bool Sequential {
			get {
				return _sequential;
			}
			set {
				_sequential = value;
			}
		}

		public long? IdleTimeLimit {
			get {
				return _itl;
			}
			set {
				// DebugMode lifts the 1000 ms floor and allows null, which leaves no idle timer.
				if (!_base.StartInfo.DebugMode) {
					if (value == null || value < 1000L) {
						throw new ArgumentOutOfRangeException("Time-to-live must be greater than one second");
					}
				}
				_itl = value;
				// Applies the new limit at once instead of waiting for the next tick.
				RetireIdles();
				_idleTimer.Dispose();
				if (_itl != null) {
					_idleTimer = new Timer(RetireIdles, null, _itl.Value, _itl.Value);
				}
			}
		}

		public int AutoRetryCount {
			get {
				return _retryCount;
			}
			set {
				if (value < 0) {
					throw new ArgumentOutOfRangeException("Value must not be negative.");
				}
				_retryCount = value;
			}
		}

		public long? RecycleInterval {
			get {
				return _rtime;
			}
			set {
				if (!_base.StartInfo.DebugMode) {
					if (value == null || value < 1000L) {
						throw new ArgumentOutOfRangeException("Recycle interval must be greater than one second");
					}
				}
				_rtime = value;
			}
		}
		#endregion
		#region HELPERS
		static long CurrentMilliseconds {
			get {
				// Converts Stopwatch ticks to ms. For example, a Frequency of 10,000,000 and a
				// timestamp of 25,000,000,000 give 2,500,000.
				return Stopwatch.GetTimestamp() * 1000L / Stopwatch.Frequency;
			}
		}

		int FindIndex(InstanceRecord x) {
			return _pool.FindIndex(x1 => {
				// Matches by reference so that only the exact record is found, not a replacement
				// already put in its slot.
				return object.ReferenceEquals(x1, x);
			});
		}

		void RetireIdles(Object n) {
			RetireIdles();
		}

		void RetireIdles() {
			lock (_sync) {
				long now = CurrentMilliseconds;
				for (int i = 0; i < _pool.Count; i++) {
					InstanceRecord r = _pool[i];
					// Only records with no acquisition in flight are retired. The slot is nulled
					// instead of removed, so indices held elsewhere stay valid, and the next
					// acquisition refills it.
					if (r != null && r.RefCount == 0) {
						// are we idle for too long?
						long diff = now - r.Atime;
						if (diff > IdleTimeLimit && IdleTimeLimit != null) {
							_stat.IdleRetireCount++;
							r.Dispose();
							_pool[i] = null;
						}
					}
				}
			}
		}
		void Recycle(InstanceRecord r) {
			lock (_sync) {
				int recycledIndex = FindIndex(r);
				// it's possible the instance has already been retired
				if (recycledIndex == -1) {
					return;
				}
				_stat.TotalRecycleCount++;
				r.Dispose();
				InstanceRecord fresh = new InstanceRecord(NewInstance());
				// The fresh record inherits RefCount so that releases by in-flight acquisitions
				// still balance. Its Ctime restarts.
				fresh.RefCount = r.RefCount;
				_pool[recycledIndex] = fresh;
			}
		}
		#endregion
		#region TEST-ONLY-INTERFACE
		class InstanceRecord : IDisposable {
			public readonly long Ctime;
			public readonly Instance<TInterface> Instance;

			public long Atime;
			public int RefCount;
			public InstanceRecord(Instance<TInterface> inst) {
				Ctime = CurrentMilliseconds;
				Instance = inst;
			}
			public void Dispose() {
				Instance.Dispose();
			}
		}

		class InstanceAcquisition : IDisposable {
			PooledInstance<TInterface> _parent;
			int _index;
			public InstanceAcquisition(PooledInstance<TInterface> parent) {
				_parent = parent;
				// Round-robin over slots. With poolSize 3, the indices go 0, 1, 2, 0, and so on.
				_index = _parent._pointer++;
				lock (_parent._sync) {
					// wrap around
					if (_parent._pointer >= _parent._poolSize) {
						_parent._pointer = 0;
					}
					// protect against _pointer overflow
					if (_index >= _parent._poolSize) {
						_index = 0;
					}
					// allocation
					if (_index >= _parent._pool.Count) {
						_parent.AddNewInstance();
						_index = _parent.Count - 1;
					}
					InstanceRecord r = _parent._pool[_index];
					// this cache coherency protocol saves some lock contentions
					if (r == null) {
						_parent._pool[_index] = new InstanceRecord(_parent.NewInstance());
						r = _parent._pool[_index];
					}
					r.Atime = CurrentMilliseconds;
					// detect uptime
					if (r.RefCount == 0) {
						long diff = r.Atime - r.Ctime;
						if (diff > _parent.RecycleInterval && _parent.RecycleInterval != null) {
							// recycle if it has been alive for too long
							_parent.Recycle(r);
							r = _parent._pool[_index];
							r.Atime = CurrentMilliseconds;
						}
					}
					// RefCount counts acquisitions in flight, and Dispose decrements it.
					r.RefCount++;
				}
			}

			public InstanceRecord InstanceRecord {
				get {
					// Reads the slot on every access, so after a Recycle it yields the replacement
					// record.
					return _parent._pool[_index];
				}
			}

			public Instance<TInterface> Instance {
				get {
					return InstanceRecord.Instance;
				}
			}

			public void Dispose() {
				_parent._pointer = _index;
				lock (_parent._sync) {
					InstanceRecord r = _parent._pool[_index];
					r.Atime = CurrentMilliseconds;
					r.RefCount--;
					// Age is also checked on release, when the last user leaves.
					if (r.RefCount == 0) {
						// detect uptime
						long diff = r.Atime - r.Ctime;
						if (diff > _parent.RecycleInterval && _parent.RecycleInterval != null) {
							// recycle if it has been alive for too long
							_parent.Recycle(r);
						}
					}
				}
			}
		}

		internal class Statistics {
			public int IdleRetireCount;
			public int TotalRecycleCount;
		}

		internal int Count {
			get {
				return _pool.Count;
			}
		}
		internal int CountNonNull {
			get {
				int ret = 0;
				for (int i = 0; i < Count; i++) {
					// Null slots are ones retired as idle.
					if (_pool[i] != null) {
						ret++;
					}
				}
				return ret;
			}
		}

		internal Statistics Stat {
			get {
				return _stat;
			}
		}

		public int? Timeout {
			get {
				return _timeout;
			}
			set {
				_timeout = value;
			}
		}
		#endregion
	}
}
