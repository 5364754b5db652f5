/*
 * Implements the long-operation informer for a job running on the server, where there is no form.
 * Caption, description and extra size become information log entries, and progress becomes a
 * percentage sent through the worker progress callback. Cancellation is read from the token passed
 * in, while Suspend, Resume and Dispose do nothing. Both callbacks are optional, and calls are
 * dropped when they are null.
 */
using Renraro.API;
using Renraro.Jobs;
using System.Threading;

namespace Renraro.ApplicationServer
{
	public class LongJobInformer : ILongJobInformer
	{
		readonly Job job;
		readonly CancellationToken token;
		readonly InternalWorkerProgress internalWorkerProgress;
		readonly InternalDoLog internalLog;

		/// <summary>
		/// Null until SetMaxProgress is called. While it is null or not positive, SetProgress
		/// treats the value as a percentage already.
		/// </summary>
		int? maxProgress = null;
		/// <summary>
		/// Counter advanced by StepProgress and reset by Init.
		/// </summary>
		int internalProgress = 0;

		public LongJobInformer(Job job, CancellationToken token, InternalWorkerProgress internalWorkerProgress = null, InternalDoLog internalLog = null)
		{
			this.job = job;
			this.token = token;
			this.internalWorkerProgress = internalWorkerProgress;
			this.internalLog = internalLog;
		}

		public void Dispose()
		{

		}

		public CancellationToken GetCancellationToken()
		{
			return token;
		}

		public bool HasBeenCancelled()
		{
			return token.IsCancellationRequested;
		}

		/// <summary>
		/// Only the caption is used here, and the form, progress, cancel and timer options have no
		/// effect. maxProgress keeps its earlier value.
		/// </summary>
		public void Init(string caption, ShowFormStyle showFormStyle = ShowFormStyle.Maximized, ProgressMode progressMode = ProgressMode.Continuous, CancelKind cancelKind = CancelKind.CancelAllowed, TimerKind timerKind = TimerKind.ShowTimer)
		{
			SetCaption(caption);
			internalProgress = 0;
		}

		public bool IsActive()
		{
			// Reports the informer as always active.
			return true;
		}

		public void Resume()
		{
		}

		public void SetCaption(string caption)
		{
			internalLog?.Invoke(LogLevel.Information, LogMessageKind.LongOperationFormCaption, caption, null);
		}

		public void SetDescription(string description)
		{
			internalLog?.Invoke(LogLevel.Information, LogMessageKind.LongOperationFormDescription, description, null);
		}

		public void SetMaxProgress(int maxProgress)
		{
			this.maxProgress = maxProgress;
		}

		public void SetProgress(int progress)
		{
			this.internalProgress = progress;

			int percent = progress;
			// Example: a maximum of 200 and progress of 50 gives 50 × 100 / 200 = 25. The long
			// cast keeps progress × 100 from overflowing int for large counts.
			if (maxProgress.HasValue && maxProgress.Value > 0)
				percent = (int)((long)progress * 100 / maxProgress.Value);

			// Must be between 0 and 100.
			if (percent > 100)
				percent = 100;

			// The percent is passed as a delegate, so the callback decides whether and when to
			// read it.
			internalWorkerProgress?.Invoke(job, () => (byte)percent);
		}


		public void SetProgressAndDescription(string description, int progress)
		{
			SetDescription(description);
			SetProgress(progress);
		}

		public void StepProgress()
		{
			// Pre-increment: after Init, the first step reports 1.
			SetProgress(++internalProgress);
		}

		public void StepProgressAndSetDescription(string description)
		{
			SetDescription(description);
			StepProgress();
		}

		public void SetExtraWidthAndHeight(int extraWidth, int extraHeight)
		{
			internalLog?.Invoke(LogLevel.Information, LogMessageKind.LongOperationFormExtraSize, $"Extra width: {extraWidth}, height: {extraHeight}", null);
		}

		public void Suspend()
		{
		}

		public void ThrowSilentExceptionIfCancelled()
		{
			// Throws OperationCanceledException once the token has been cancelled.
			token.ThrowIfCancellationRequested();
		}
	}
}
