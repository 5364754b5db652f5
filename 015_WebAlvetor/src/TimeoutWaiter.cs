/*
 * Sends bytes from either a managed array or a native pointer to Response.alqi, and treats a 0
 * result from alqi as a timeout. Writes of zero length return before any validation or call.
 */
using System;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
internal sealed class TimeoutWaiter : RpcProgressStream, IBufferWriter, IByteSink, IReadable
{
    public TimeoutWaiter(RpcProgressResponse response) : base(response)
    {
    }
    public void Write(byte[] buffer, int offset, int count, ref bool flag)
    {
        if (count == 0)
            return;
        // ValidateRange returns an exception rather than throwing one, and any exception it
        // returns is thrown here before alqi is reached.
        var error = RpcProgressStream.ValidateRange(buffer, offset, count);
        if (error != null)
            throw error;
        if (Response.alqi(buffer, offset, count, ref flag) == 0)
            throw new OperationTimedOutException();
    }
    public void Write(nint pointer, int length)
    {
        // A negative length throws ArgumentOutOfRangeException, while zero simply returns.
        if (length <= 0)
        {
            if (length == 0)
                return;
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990413066), StringTable.adwg(1990291095));
        }
        if (Response.alqi(pointer, length) == 0)
            throw new OperationTimedOutException();
    }
}
