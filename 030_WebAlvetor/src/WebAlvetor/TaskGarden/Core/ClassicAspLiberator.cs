/*
 * Runs a delegate synchronously on a new thread and blocks the caller until it finishes, then
 * returns its result. An exception thrown inside is caught on that thread and rethrown on the
 * calling one.
 */
using System;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
    static class ClassicAspLiberator
    {
        public delegate void MyAction();
        /// <summary>
        /// The action form wraps the delegate in a function that returns null and discards the
        /// result.
        /// </summary>
        public static void Run(MyAction f)
        {
            Run<object>(
                delegate
                {
                    f();
                    return null;
                }
                );
        }

        public delegate T MyFunc<T>();
        public static T Run<T>(MyFunc<T> f)
        {
            T ret = default(T);
            Exception bigE = null;
            Thread th = new Thread(delegate()
            {
                try
                {
                    ret = f();
                }
                catch (Exception e)
                {
                    bigE = e;
                }
            });
            th.Start();
            th.Join();
            if (bigE != null)
                throw bigE;
            return ret;
        }
    }
}
