using System;

namespace WebAlvetor.TaskGarden
{
    [Serializable]
    public class OperationTimedOutException : Exception
    {
        public OperationTimedOutException()
        {
        }

        public OperationTimedOutException(string message) : base(message)
        {
        }

        public OperationTimedOutException(Exception inner) : base(inner?.Message, inner)
        {
        }

        public OperationTimedOutException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
