using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Renraro.ApplicationServer;

namespace AppServer.Tests
{
    /// <summary>
    /// Reaches a worker's own non-public members: the code a worker runs once its session is open
    /// (the workers open it themselves, and the licence check refuses it).
    /// </summary>
    public static class Worker
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Create(string typeName, params object[] args)
            => Activator.CreateInstance(typeof(ApplicationServer).Assembly.GetType("Renraro.ApplicationServer." + typeName, true), all, null, args, null);

        /// <summary>Calls the method (a static one when worker is a Type), rethrowing what it throws.</summary>
        public static object Call(object worker, string method, params object[] args)
        {
            var type = worker as Type ?? worker.GetType();
            try
            {
                return type.GetMethod(method, all).Invoke(worker is Type ? null : worker, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static void Set(object worker, string field, object value) => worker.GetType().GetField(field, all).SetValue(worker, value);
    }
}
