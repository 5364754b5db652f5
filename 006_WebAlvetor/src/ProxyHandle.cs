/*
 * Pairs an ObjectPool with an interface proxy of T0, where the pool and the proxy refer to each
 * other. The private constructor links the pool to this handle and to the proxy, then runs the
 * pool's factory once, and Create builds the pool from a cloned options object. The getter and
 * setter pairs forward to the pool, and the setters validate their values first. MarshalDelegate
 * returns callbacks already bound to this pool unchanged and wraps any other callback in a new
 * proxy tied to the pool.
 */
using System;
using System.Security;

internal sealed class ProxyHandle<T0>:
		IDisposable
		where T0:
		class {
	private static class FactoryCache<T1> where T1: T0, new() {
		/// <summary>
		/// One factory per TTarget, created on the first Create call for that type and reused
		/// afterward.
		/// </summary>
		public static Func<object> Factory;
	}
	T0 proxy;
	ObjectPool pool;
	[SecuritySafeCritical]
	private ProxyHandle(ObjectPool objectPool) {
		// T0 must be an interface, or ArgumentException is thrown before the pool is touched.
		if (!typeof(T0).IsInterface)
			throw new ArgumentException(ManifestStrings.ResolveString(-42344854));
		objectPool.LockObject = this;
		pool = objectPool;
		var interfaceProxy = InterfaceProxy.Create<T0>(objectPool);
		proxy = (T0)interfaceProxy.AsProxy();
		pool.Instance = interfaceProxy.targetObject = proxy;
		pool.InvokeOnce(null, pool.Factory.Target, pool.Factory.Method, false);
	}

	internal static ProxyHandle<T0> Create<TTarget>(SerializationCache cache, DocumentOptions options, ITextSession session, bool ownsSession, int limit)
			where TTarget: T0, new() {
		try {
			if (options == null)
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42345138));
			// The options are cloned before use, so the pool works from the clone and not from the
			// caller's instance.
			return new ProxyHandle<T0>(new ObjectPool(cache, ProxyHandle<T0>.FactoryCache<TTarget>.Factory ?? (ProxyHandle<T0>.FactoryCache<TTarget>.Factory = new Func<object>(ProxyBase.CreateInstance<TTarget>)), options.Clone(), session, ownsSession, limit));
		} catch {
			// When construction fails, a session this handle would have owned is disposed before
			// the exception is rethrown.
			if (ownsSession && session != null)
				session.Dispose();
			throw;
		}
	}

	public void Dispose() {
		if (pool != null)
			pool.Dispose();
	}

	internal ITextSession GetTransport() {
		return pool.GetResource();
	}

	public T0 GetProxy() {
		return proxy;
	}

	public int GetRetryCount() {
		return pool.GetCapacity();
	}
	public bool IsEnabled() {
		return pool.GetThreadSafe();
	}
	public void SetEnabled(bool value) {
		pool.SetThreadSafe(value);
	}
	public int? GetTimeoutMs() {
		return pool.GetLimit();
	}
	public void SetTimeoutMs(int? value) {
		// Null is allowed, and zero or a negative value is rejected.
		if (value != null && value <= 0)
			throw new ArgumentException(ManifestStrings.ResolveString(-42345933));
		pool.SetLimit(value);
	}
	public long? GetMaxBytes() {
		return pool.GetSweepIntervalMs();
	}
	public void SetMaxBytes(long? value) {
		// The lower bound is 0 when Binder.GetHidden() returns true and 1000 otherwise. For
		// example, 500 is rejected unless hidden is set, while null always passes.
		if (value != null && value < (pool.Binder.GetHidden() ? 0 : 1000))
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42345147));
		pool.SetSweepIntervalMs(value);
	}
	public int GetBufferSize() {
		return pool.GetMaxRetries();
	}
	public void SetBufferSize(int value) {
		if (value < 0)
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42345038));
		pool.SetMaxRetries(value);
	}
	public long? GetQuota() {
		return pool.GetMaxIdleMs();
	}
	public void SetQuota(long? value) {
		if (value != null && value < (pool.Binder.GetHidden() ? 0 : 1000))
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42345147));
		pool.SetMaxIdleMs(value);
	}
	internal int GetPendingCount() {
		return pool.CompactEntries();
	}
	internal int GetActiveCount() {
		return pool.CompactIdle();
	}
	internal JobPriority GetPipe() {
		return pool.Binder.GetDocument();
	}
	public void AddListener(ReportEventHandler handler) {
		pool.AddFailureHandler(handler);
	}
	public void RemoveListener(ReportEventHandler handler) {
		pool.RemoveFailureHandler(handler);
	}
	internal int MeasureFrame(ExecutionLevel level) {
		return pool.TrimEntries(level);
	}
	[SecuritySafeCritical]
	public TDelegate MarshalDelegate<TDelegate>(TDelegate callback)
			where TDelegate: class {
		var del = callback as Delegate;
		// A null callback throws ArgumentNullException, and a non-delegate callback throws
		// ArgumentException.
		if (del == null)
			throw callback == null ? new ArgumentNullException(ManifestStrings.ResolveString(-42345072)) : new ArgumentException(ManifestStrings.ResolveString(-42344866), ManifestStrings.ResolveString(-42344772));
		// A callback targeting this proxy, a proxy bound to this pool, or a CachedInvoker bound to
		// this pool is returned unchanged.
		if (del.Target == proxy)
			return callback;
		if (del.Target != null) {
			var existing = InterfaceProxy.Unwrap(del.Target) as InterfaceProxy;
			if (existing != null && existing.handler == pool)
				return callback;
		}

		var invoker = del.Target as CachedInvoker;
		if (invoker != null && invoker.Binder == pool)
			return callback;
		// Any other callback must come from a MarshalByRef type before it can be wrapped.
		if (!del.Method.ReflectedType.IsMarshalByRef)
			throw new ArgumentException(ManifestStrings.ResolveString(-42344828), ManifestStrings.ResolveString(-42344977));
		// For a CachedInvoker, the invoker's own target and method are wrapped, not the
		// delegate's.
		if (invoker != null) {
			var wrapped = InterfaceProxy.Create(invoker.Method.ReflectedType, pool);
			wrapped.targetObject = invoker.Target;
			wrapped.Bind(invoker.Method);
			return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), wrapped.AsProxy(), invoker.Method);
		}

		var created = InterfaceProxy.Create(del.Method.ReflectedType, pool);
		created.targetObject = del.Target;
		created.Bind(del.Method);
		return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), created.AsProxy(), del.Method);
	}
}
