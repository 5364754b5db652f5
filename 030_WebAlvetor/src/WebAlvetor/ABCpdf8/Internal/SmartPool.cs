/*
 * Wraps an `OldPool` that starts with one instance and grows as more distinct threads ask for
 * instances, never beyond `sizeLimit`. `Contains`, `Recycle` and `Dispose` pass straight to the
 * wrapped pool.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using WebAlvetor.TaskGarden;

namespace WebAlvetor.ABCpdf8.Internal
{
    internal sealed class SmartPool<TInterface> : IDisposable where TInterface : class
    {
        private OldPool<TInterface> _pool;
        private int _sizeLimit;
        /// <summary>
        /// Records each thread ID that has called `GetInstance`. It only grows, so the pool never
        /// shrinks back.
        /// </summary>
        private Dictionary<int, bool> _threadHistory = new Dictionary<int, bool>();
        private object _sync = new object();

        public static SmartPool<TInterface> Create<TTarget>(int sizeLimit, InstanceStartInfo info, Template wp) where TTarget : class, TInterface, new()
        {
            if (sizeLimit < 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid pool size ({0})", sizeLimit));
            }

            return new SmartPool<TInterface>
            {
                _pool = OldPool<TInterface>.Create<TTarget>(info, wp, 1),
                _sizeLimit = sizeLimit
            };
        }

        public Instance<TInterface> GetInstance()
        {
            lock (_sync)
            {
                // Example: with limit 2 and pool size 1, a second distinct thread expands the pool
                // with min(2, 2) = 2. A third thread then gets min(2, 3) = 2.
                _threadHistory[Thread.CurrentThread.ManagedThreadId] = true;

                if (_threadHistory.Count > _pool.Size)
                {
                    _pool.Expand(Math.Min(_sizeLimit, _threadHistory.Count));
                }
            }

            // Taken outside the lock, so a thread waiting for an instance does not stop others
            // from registering or expanding the pool.
            return _pool.GetInstance();
        }

        public bool Contains(Instance<TInterface> target)
        {
            return _pool.Contains(target);
        }

        public void Recycle(Instance<TInterface> target)
        {
            _pool.Recycle(target);
        }

        public void Dispose()
        {
            _pool.Dispose();
        }
    }
}
