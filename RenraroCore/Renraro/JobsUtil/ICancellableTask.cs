using System;

namespace Renraro.JobsUtil
{
    public interface ICancellableTask
    {
        void Cancel(CancellationType cancellationType);

        void Wait(TimeSpan waitFor);
    }
}
