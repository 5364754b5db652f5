// Restored for the build: the TaskGarden exception OperationAbortException, missing from every copy: GeckoRuntime throws
// it when a worker's stream was aborted (stream state -2), ObjectPool catches it to end its retries on a cancelled call.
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
