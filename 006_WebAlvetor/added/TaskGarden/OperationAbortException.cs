using System;

namespace WebAlvetor.TaskGarden
{
    [Serializable]
    public class OperationAbortException : Exception
    {
        public OperationAbortException()
        {
        }
    }
}
