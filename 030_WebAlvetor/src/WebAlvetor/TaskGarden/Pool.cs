/*
 * Keeps a fixed-size pool of Instance<TInterface> records that callers reach through the
 * transparent proxy returned by Target. Each interface call goes through InterceptorProxy to
 * Invoke, which takes a slot round-robin via InstanceAcquisition, calls the method on that slot's
 * target by reflection and releases the slot. Slots are created lazily, up to poolSize. A slot is
 * replaced by a fresh record when the idle timer finds it unused past IdleTimeLimit, when it is
 * unheld and older than RecycleInterval at acquire or release, or when a call on it fails and is
 * retried or reports remote process termination. _sync guards the slot list, and RefCount and
 * Atime on each record tell these paths whether a slot is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden
{
	internal sealed class Pool<TInterface> : IDisposable where TInterface : class
	{
		int _pointer;

		List<InstanceRecord> _pool;
		int _poolSize;
		TInterface _target;
		System.Threading.Timer _idleTimer;
		int?   _timeout;
		int    _retryCount;
		/// <summary>
		/// Milliseconds; the constructor also uses this value as the idle timer's due time and
		/// period.
		/// </summary>
		long?  _itl = 60000; // Idle Time Limit

		InstanceBase _base;  // common for all intances to be created.

		bool   _sequential;
		object _sync = new object();

		long?     _rtime;    // recycle/Retirement interval

		Statistics       _stat = new Statistics();

		Pool(Type type, InstanceStartInfo info, Template tp, int poolSize)
		{
			if(!typeof(TInterface).IsInterface)
				throw new ArgumentException("Type argument TInterface is not an interface.");

			_poolSize = poolSize;

			_base = new InstanceBase(type, info, tp);

			_pool      = new List<InstanceRecord>(_poolSize);

			_idleTimer = new System.Threading.Timer(RetireIdles, null, IdleTimeLimit.Value, IdleTimeLimit.Value);						
		}		

		int AddNewInstance()
		{
			if(_pool.Count == _poolSize)
				throw new CoreException("Internal error: Creating new instances beyond specified pool size");
			
			_pool.Add(NewInstanceRecord());

			return _pool.Count - 1;
		}

		InstanceRecord NewInstanceRecord()
		{
			// A new record takes the pool's Timeout as it is at creation time.
			InstanceRecord irc = new InstanceRecord(
									new Instance<TInterface>(_base.Type, _base.StartInfo, _base.Template)
										{ Timeout = Timeout });

			return irc;
		}


		public static Pool<TInterface> Create< TTarget>(int poolSize) where TTarget : class, TInterface, new()
		{
			return new Pool<TInterface>(typeof(TTarget), new InstanceStartInfo(), null, poolSize);
		}

		public static Pool<TInterface> Create<TTarget>(InstanceStartInfo info, int poolSize) where TTarget : class, TInterface, new()
		{
			return new Pool<TInterface>(typeof(TTarget), info, null, poolSize);
		}

		public static Pool<TInterface> Create<TTarget>(InstanceStartInfo info, Template tp, int poolSize) where TTarget : class, TInterface, new()
		{
			return new Pool<TInterface>(typeof(TTarget), info, tp, poolSize);
		}
		#region IDisposable Members

		public void Dispose()
		{
			lock (_sync)
			{
				foreach (var ir in _pool)
				{
					if (ir != null)
						ir.Dispose();
				}
			}

			if (_idleTimer != null)
				_idleTimer.Dispose();
		}

		#endregion

		#region IInterceptor Members

		private IMessage InvokeImpl(InstanceAcquisition a, IMethodCallMessage call)
		{
			// Reapplied on every call so a Timeout changed after records exist still takes effect.
			a.Instance.Timeout = _timeout;

			try
			{
				return new ReturnMessage(call.MethodBase.Invoke(a.Instance.Target, call.Args)
									   , null
									   , 0
									   , null
										,call);
			}
			catch (System.Reflection.TargetInvocationException ti)
			{
				if (ti.InnerException == null)
					throw;

				// The reflection wrapper is stripped so callers see the original exception; after
				// a remote process termination, the slot is replaced so later calls get a fresh
				// instance.
				if (ti.InnerException is RemoteProcessTerminatedException)
				{
					Recycle(a.InstanceRecord);
				}

				throw ti.InnerException;
			}
		}

		private IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;

			// Without retries no collector exists, and the first exception is rethrown as is.
			CollectiveException ce = AutoRetryCount > 0 ? new CollectiveException() : null;

			using (InstanceAcquisition ia = new InstanceAcquisition(this))
			{
				// Allows AutoRetryCount + 1 attempts: with 2, three failures each recycle the
				// slot, and then the CollectiveException holding all three is thrown.
				for (int i = 0; i <= AutoRetryCount; i++)
				{
					try
					{
						if (Sequential)
						{
							// In sequential mode, calls that land on the same record run one at a
							// time.
							lock (ia.InstanceRecord)
							{
								return InvokeImpl(ia, call);
							}
						}
						else
						{
							return InvokeImpl(ia, call);
						}
					}
					catch (Exception ex)
					{
						if (ce != null)
						{
							ce.Add(ex);
							Recycle(ia.InstanceRecord);

							continue;
						}

						throw;
					}
				}
			}

			throw ce;
		}

		#endregion

		public TInterface Target
		{
			get
			{
				if (_target == null)
				{ 
					_target = (TInterface) new InterceptorProxy(this).GetTransparentProxy();
				}

				return _target;
			}
		}

		public bool Sequential
		{
			get { return _sequential; }
			set { _sequential = value;}
		}

		public int? Timeout
		{
			get { return _timeout; }
			set { _timeout = value; }
		}

		#region Proxy Class
		private class InterceptorProxy : RealProxy
		{
			private Pool<TInterface> _parent;

			public InterceptorProxy(Pool<TInterface> parent)
				: base(typeof(TInterface))
			{
				_parent = parent;
			}

			public override IMessage Invoke(IMessage msg)
			{
				return _parent.Invoke(msg);
			}

		}
		#endregion
				
		#region height management

		public long? IdleTimeLimit
		{
			get { return _itl; }
			set
			{
				if(!_base.StartInfo.DebugMode
					&& (value == null || value < 1000))
					throw new ArgumentOutOfRangeException("Time-to-live must be greater than one second");

				_itl = value;
				// Records are retired at once under the new limit, and then the timer is restarted
				// with the new period; a null limit, accepted only in DebugMode, leaves no timer
				// running.
				RetireIdles();

				_idleTimer.Dispose();
								
				if (_itl.HasValue)
				{
					_idleTimer = new System.Threading.Timer(RetireIdles
									, null
									, _itl.Value
									, _itl.Value);
				}
			}
		}

		public int AutoRetryCount
		{
			get { return _retryCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("Value must not be negative.");

				_retryCount = value;
			}
		}
		#endregion
		
		#region Recycle

		public long? RecycleInterval
		{
			get { return _rtime; }
			set
			{
				if (!_base.StartInfo.DebugMode 
					&& (value == null || value < 1000))
					throw new ArgumentOutOfRangeException("Recycle interval must be greater than one second");

				_rtime = value;
			}
		}


		private static long CurrentMilliseconds
		{
			get
			{
				// Converts Stopwatch ticks to milliseconds, so Ctime and Atime are monotonic and
				// unaffected by changes to the wall clock.
				return System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency;
			}
		}

		int FindIndex(InstanceRecord x)
		{
			// Records are replaced rather than changed, so reference equality finds a record only
			// while it still occupies its slot.
			return _pool.FindIndex(x1 => object.ReferenceEquals(x1, x));
		}

		
		void RetireIdles(object n)
		{
			RetireIdles();
		}

		void RetireIdles()
		{
			lock (_sync)
			{
				for (int i = 0; i < _pool.Count; i++)
				{
					var ir = _pool[i];
					// Atime 0 means the slot was never acquired, and RefCount 0 means no call
					// holds it.
					if (ir != null && ir.Atime != 0 && ir.RefCount == 0)
					{
						// For example, Atime 10000 and a current time of 75000 give 65000, which
						// is over the default 60000, so the slot is retired.
						long cm = CurrentMilliseconds - ir.Atime;

						if (cm > IdleTimeLimit)
						{
							_stat.IdleRetireCount++;
							// The slot is refilled before the old record is disposed, so the list
							// never holds a disposed record.
							_pool[i] = NewInstanceRecord();
							ir.Dispose();
						}
					}
				}
			}
		}

		void Recycle(InstanceRecord r)
		{
			lock (_sync)
			{
				var i = FindIndex(r);
				if (i == -1) // already recycled
					return;

				_stat.TotalRecycleCount++;

				_pool[i] = NewInstanceRecord();
				r.Dispose();
			}
		}

		internal int Count { get { return _pool.Count;} }
		internal int CountActive 
		{
			get
			{
				int n = 0;

				for (int i = 0; i < Count; i++)
				{
					if (_pool[i] != null && _pool[i].Atime > 0)
						n++;
				}

				return n;
			}
		}

		internal Statistics Stat { get { return _stat; } }

		#endregion
		
		/// <summary>
		/// tell whether its ref counter is zero
		/// in recycling or idle retiring
		/// </summary>
		class InstanceRecord : IDisposable
		{
			public readonly long Ctime;  // creation time, see CurrentMilliseconds;
			public readonly Instance<TInterface> Instance;
			public long Atime;
			public int RefCount;

			public InstanceRecord(Instance<TInterface> inst)
			{
				Ctime = CurrentMilliseconds;
				this.Instance = inst;
			}

			public void Dispose()
			{
				Instance.Dispose();
			}
		}

		class InstanceAcquisition : IDisposable
		{
			Pool<TInterface> _parent;
			int _index;
			InstanceRecord _record;

			public InstanceAcquisition(Pool<TInterface> parent)
			{
				_parent = parent;
				// Round-robin: each acquisition takes the next index in turn.
				_index = _parent._pointer++;

				lock (_parent._sync)
				{
					if (_parent._pointer >= _parent._poolSize)
						_parent._pointer = 0;

					// handling when _pointer hasn't been reset yes and Count is decreased
					if (_index >= _parent._poolSize)
						_index = 0;

					// The pool grows lazily, adding a record only when the chosen index is past
					// the end.
					if (_index >= _parent._pool.Count)
						_index = _parent.AddNewInstance();

					var ir = _parent._pool[_index];

					if (ir == null)
					{
						_parent._pool[_index] = _parent.NewInstanceRecord();
						ir = _parent._pool[_index];
					}


					if (ir.RefCount == 0)
					{
						// This uses the Atime of the previous acquisition; with Ctime 0, Atime
						// 5000 and RecycleInterval 3000 the record is replaced. A null interval
						// makes the comparison false, so no age-based recycling occurs.
						if (ir.Atime - ir.Ctime > _parent.RecycleInterval)
						{
							_parent.Recycle(ir);
							ir = _parent._pool[_index];
						}
					}

					ir.Atime = CurrentMilliseconds;
					++ir.RefCount;
					_record = ir;
				}
			}

			public InstanceRecord InstanceRecord
			{
				get
				{
					lock (_parent._sync)
					{
						var ir = _parent._pool[_index];
						if (!object.ReferenceEquals(ir, _record))
						{
							// The slot was replaced while held: move the hold to the new record.
							_record.RefCount--;
							ir.Atime = CurrentMilliseconds;
							++ir.RefCount;
							_record = ir;
						}
						return _record;
					}
				}
			}

			public Instance<TInterface> Instance
			{
				get { return InstanceRecord.Instance; }
			}

			public void Dispose()
			{				
				// Pointing back at the released slot makes the next acquisition tend to reuse it.
				_parent._pointer = _index;

				lock (_parent._sync)
				{
					var ir = this.InstanceRecord;

					ir.Atime = CurrentMilliseconds;
					ir.RefCount--;

					// Age-based recycling happens only when the last holder releases the record.
					if (ir.RefCount == 0)
					{
						if (ir.Atime - ir.Ctime > _parent.RecycleInterval)
						{
							_parent.Recycle(ir);
						}
					}
				}
			}
		}

		internal class Statistics
		{
			public int IdleRetireCount;
			public int TotalRecycleCount;
		}
	}


}
