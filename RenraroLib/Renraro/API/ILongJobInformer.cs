using System;
using System.Threading;

namespace Renraro.API
{
    /// <summary>
    /// What a long-running piece of work reports to whoever runs it (a progress window, a job log):
    /// caption, description, progress, and whether it has been cancelled.
    /// </summary>
    public interface ILongJobInformer : IDisposable
    {
        void Init(string caption, ShowFormStyle showFormStyle = ShowFormStyle.Default, ProgressMode progressMode = ProgressMode.None, CancelKind cancelKind = CancelKind.BreakIteration, TimerKind timerKind = TimerKind.None);

        bool IsActive();

        CancellationToken GetCancellationToken();

        bool HasBeenCancelled();

        void ThrowSilentExceptionIfCancelled();

        void Suspend();

        void Resume();

        void SetCaption(string caption);

        void SetDescription(string description);

        void SetExtraWidthAndHeight(int extraWidth, int extraHeight);

        void SetMaxProgress(int maxProgress);

        void SetProgress(int progress);

        void SetProgressAndDescription(string description, int progress);

        void StepProgress();

        void StepProgressAndSetDescription(string description);
    }
}
