/*
 * Exposes a target type through a remoting transparent proxy of TInterface: calls on Target pass
 * through Proxy.Invoke to Instance.Invoke, which starts a caller on first use and forwards the
 * method and arguments to it. Start picks an RpcCaller when StartInfo.RunIn is OtherAppDomain and
 * an InProcCaller otherwise, under a lock so that only one caller is started. Setting Timeout also
 * forces a start, and Dispose releases the caller and the InstanceBase.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;

namespace WebAlvetor.TaskGarden
{
    internal sealed class Instance<TInterface> : IDisposable
        where TInterface : class
    {
        static public Instance<TInterface> Create<TTarget>()
            where TTarget : TInterface, new()
        {
            return new Instance<TInterface>(typeof(TTarget), new InstanceStartInfo(), null);
        }

        static public Instance<TInterface> Create<TTarget>(InstanceStartInfo info)
            where TTarget : TInterface, new()
        {
            return new Instance<TInterface>(typeof(TTarget), info, null);
        }

        /// <summary>
        /// Unlike the other overloads, this one requires a Template, and null is rejected here
        /// before InstanceBase sees it.
        /// </summary>
        static public Instance<TInterface> Create<TTarget>(InstanceStartInfo info, Template tp)
            where TTarget : TInterface, new()
        {
            if (tp == null)
            {
                throw new System.ArgumentException("Specified Template cannot be null");
            }
            return new Instance<TInterface>(typeof(TTarget), info, tp);
        }

        // Internal constructor used by Instance.Create<TTarget>()
        internal Instance(Type t, InstanceStartInfo info, Template tp)
        {
            // The generic constraint only demands a reference type, so the interface requirement
            // is checked at runtime, and a class type argument throws here.
            if (!typeof(TInterface).IsInterface)
            {
                throw new System.ArgumentException("Type argument TInterface is not an interface.");
            }

            _base = new WebAlvetor.TaskGarden.Core.InstanceBase(t, info, tp);
        }

        public void Dispose()
        {
            // _caller stays null until Start runs, so an Instance that was never used only
            // disposes its base.
            if (_caller != null)
            {
                _caller.Dispose();
            }
            if (_base != null)
            {
                _base.Dispose();
            }
        }

        private class Proxy : RealProxy
        {
            private Instance<TInterface> _parent;

            public Proxy(Instance<TInterface> parent)
                : base(typeof(TInterface))
            {
                _parent = parent;
            }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                return _parent.Invoke(msg);
            }
        }

        private IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;

            try
            {
                if (!_started)
                {
                    Start();
                }
                // The arguments go to the caller along with the reflected MethodBase, and the
                // result is wrapped with no out arguments.
                return new ReturnMessage(_caller.Call(call.MethodBase, call.Args), null, 0, null, call);
            }
            catch (System.Exception ex)
            {
                // Failures, including those from Start, come back as an exception ReturnMessage,
                // which the transparent proxy rethrows in the code that called Target.
                return new ReturnMessage(ex, call);
            }
        }

        internal void Start()
        {
            lock (_sync)
            {
                if (_started) return; // another thread started/is starting this already

                if (_base.StartInfo.RunIn == WebAlvetor.TaskGarden.Core.RunIn.OtherAppDomain)
                {
                    _caller = new WebAlvetor.TaskGarden.Core.RpcCaller(_base.Type, _base.StartInfo, _base.Template);
                }
                else
                {
                    _caller = new WebAlvetor.TaskGarden.Core.InProcCaller(_base.Type);
                }

                // must wait until after _caller gets set before Start();
                _caller.Start();
                // _started is set only after _caller.Start returns, so if that call throws, a
                // later call enters Start again and builds a new caller.
                _started = true;
            }
        }

        public TInterface Target
        {
            get
            {
                // The proxy is built once and reused, and it starts nothing until a method is
                // called through it.
                if (_target == null)
                {
                    _target = (TInterface)new Proxy(this).GetTransparentProxy();
                }
                return _target;
            }
        }

        public int? Timeout
        {
            get
            {
                // Returns null before the first start rather than starting the caller.
                return _caller != null ? _caller.Timeout : (int?)null;
            }
            set
            {
                // A timeout needs a live caller, so one is started first.
                Start();
                _caller.Timeout = value;
            }
        }

        public InstanceStartInfo StartInfo
        {
            get
            {
                return _base.StartInfo;
            }
            set
            {
                _base.StartInfo = value;
            }
        }

        private object _sync = new object();
        private WebAlvetor.TaskGarden.Core.ICaller _caller;
        private TInterface _target;
        private bool _started;

        private WebAlvetor.TaskGarden.Core.InstanceBase _base;
    }
}
