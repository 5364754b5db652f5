/*
 * Adapts the ILongJobInformer progress interface to a plain logging callback. Only SetDescription
 * produces output: it forwards the text at Info level with the message kind fixed at construction.
 * The cancellation queries read the token given to the constructor. Every other member either does
 * nothing or, for IsActive, returns a constant. A long-running data-layer job can therefore report
 * progress and watch for cancellation without any window.
 */
using System;
using System.Threading;
using Renraro.API;
using Renraro.Scheduling;

namespace ElnoDex
{
    internal class LogInformer : ILongJobInformer, IDisposable
    {
        /// <summary>
        /// May be null; SetDescription uses a null-conditional call, so a null callback silently
        /// drops descriptions.
        /// </summary>
        private readonly Action<LogLevel, LogMessageKind, string, string> _doLogAction;
        /// <summary>
        /// Attached to every message forwarded by SetDescription, whatever the text.
        /// </summary>
        private readonly LogMessageKind _logMessageKind;
        /// <summary>
        /// ThrowSilentExceptionIfCancelled throws OperationCanceledException from this token once
        /// cancellation is requested; HasBeenCancelled only reports it.
        /// </summary>
        private CancellationToken _cancellationToken;

        public LogInformer(Action<LogLevel, LogMessageKind, string, string> doLogAction, LogMessageKind logMessageKind, CancellationToken cancellationToken)
        {
            _doLogAction = doLogAction;
            _logMessageKind = logMessageKind;
            _cancellationToken = cancellationToken;
        }

        public void Dispose()
        {
            
        }
        public void Init(string caption, ShowFormStyle showFormStyle = ShowFormStyle.Default, ProgressMode progressMode = ProgressMode.None, CancelKind cancelKind = CancelKind.BreakIteration, TimerKind timerKind = TimerKind.None)
        {
            
        }
        public bool IsActive()
        {
            // There is no window to close, so the job is reported as active for the whole life of
            // the object.
            return true;
        }
        public CancellationToken GetCancellationToken()
        {
            return _cancellationToken;
        }
        public bool HasBeenCancelled()
        {
            return _cancellationToken.IsCancellationRequested;
        }
        public void ThrowSilentExceptionIfCancelled()
        {
            _cancellationToken.ThrowIfCancellationRequested();
        }
        public void Suspend()
        {
            
        }
        public void Resume()
        {
            
        }
        public void SetCaption(string caption)
        {
          
        }
        /// <summary>  
        /// Log output  
        /// </summary>  
        /// <param name="description">Log output</param>   
        public void SetDescription(string description)
        {
            // The details argument is always null, so a description becomes a single Info log
            // line.
            _doLogAction?.Invoke(LogLevel.Info, _logMessageKind, description, null);
        }
        public void SetExtraWidthAndHeight(int extraWidth, int extraHeight)
        {
           
        }


        // Progress methods - we don't care at this point
        public void SetMaxProgress(int maxProgress)
        {
           
        }
        public void SetProgress(int progress)
        {
           
        }
        public void SetProgressAndDescription(string description, int progress)
        {
           
        }
        public void StepProgress()
        {
           
        }
        public void StepProgressAndSetDescription(string description)
        {
           
        }
    }
}
