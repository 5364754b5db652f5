using System.Threading;
using Serilog;

namespace Renraro.API
{
    /// <summary>An informer that writes caption, descriptions and progress to the log.</summary>
    public class LogInformer : ILongJobInformer
    {
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private string caption;
        private int progress;
        private int maxProgress;
        private bool active;

        public string Description { get; private set; }
        public int Progress => progress;
        public int MaxProgress => maxProgress;

        public void Init(string caption, ShowFormStyle showFormStyle = ShowFormStyle.Default, ProgressMode progressMode = ProgressMode.None, CancelKind cancelKind = CancelKind.BreakIteration, TimerKind timerKind = TimerKind.None)
        {
            this.caption = caption;
            active = true;
            Log.Debug("{Caption}: started", caption);
        }

        public bool IsActive() => active;
        public CancellationToken GetCancellationToken() => cancellation.Token;
        public bool HasBeenCancelled() => cancellation.IsCancellationRequested;
        public void ThrowSilentExceptionIfCancelled() => cancellation.Token.ThrowIfCancellationRequested();
        public void Suspend() => active = false;
        public void Resume() => active = true;
        public void SetCaption(string caption) => this.caption = caption;

        public void SetDescription(string description)
        {
            Description = description;
            Log.Debug("{Caption}: {Description} ({Progress}/{Max})", caption, description, progress, maxProgress);
        }

        public void SetExtraWidthAndHeight(int extraWidth, int extraHeight)
        {
        }

        public void SetMaxProgress(int maxProgress) => this.maxProgress = maxProgress;
        public void SetProgress(int progress) => this.progress = progress;

        public void SetProgressAndDescription(string description, int progress)
        {
            this.progress = progress;
            SetDescription(description);
        }

        public void StepProgress() => progress++;

        public void StepProgressAndSetDescription(string description)
        {
            progress++;
            SetDescription(description);
        }

        public void Dispose()
        {
            active = false;
            cancellation.Dispose();
            Log.Debug("{Caption}: done", caption);
        }
    }
}
