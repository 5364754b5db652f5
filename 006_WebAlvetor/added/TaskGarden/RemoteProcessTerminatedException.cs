using System;

namespace WebAlvetor.TaskGarden
{
    [Serializable]
    public class RemoteProcessTerminatedException : Exception
    {
        public RemoteProcessTerminatedException()
        {
        }

        public RemoteProcessTerminatedException(string message) : base(message)
        {
        }

        public RemoteProcessTerminatedException(Exception inner) : base(inner?.Message, inner)
        {
        }

        public RemoteProcessTerminatedException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
