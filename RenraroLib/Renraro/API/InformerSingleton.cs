using System;

namespace Renraro.API
{
    /// <summary>
    /// Gives long-running work the informer of the program it runs in: the host sets Factory (a
    /// progress window in the desktop client, the job log in the application server); without one,
    /// progress is written to the log.
    /// </summary>
    public static class InformerSingleton
    {
        public static Func<ILongJobInformer> Factory { get; set; } = () => new LogInformer();

        public static ILongJobInformer GetInformer(string caption)
        {
            ILongJobInformer informer = Factory();
            informer.Init(caption);
            return informer;
        }
    }
}
