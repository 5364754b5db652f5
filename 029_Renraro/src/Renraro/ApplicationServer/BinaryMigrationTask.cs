/*
 * Runs BinaryMigrationHelper.RunMigration repeatedly on a background task, waiting one minute
 * between runs until cancelled. Failures other than cancellation are logged as warnings and the
 * loop tries again. Start must be called before Wait. Cancel signals the single token source,
 * which stops both a running migration and the delay. Log output goes through JobLogProxyLogger
 * into the application server log.
 */
using Renraro.Api;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.Lib.Exceptions;
using Pims.Dal;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer
{
	internal class BinaryMigrationTask
	{
		/// <summary>
		/// 1 × 60 × 1000 ms, one minute between runs.
		/// </summary>
		private const int DELAY_MSEC = 1 * 60 * 1000;

		private readonly ICache _cache;
		private readonly IBinaries _binaries;
		private readonly Serilog.ILogger _logger;

		private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
		private Task _workerTask;

		public BinaryMigrationTask(ICache cache, IBinaries binaries, JobLogProxy applicationServerLog)
		{
			_cache = cache;
			_binaries = binaries;
			_logger = new JobLogProxyLogger<BinaryMigrationTask>(applicationServerLog, LogMessageKind.Task_BinaryMigration_Started);
		}

		public void Start()
		{
			// Unwrap makes _workerTask complete when the async doWork completes, not when it first
			// yields.
			_workerTask = Task.Factory
				.StartNew(() => doWork(), _cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default)
				.Unwrap();
		}

		public void Cancel()
		{
			try
			{
				this._cancellationTokenSource.Cancel();
			}
			catch
			{
			}
		}

		public void Wait()
		{
			// WhenAny returns once the worker ends and does not throw if it ended cancelled or
			// faulted.
			Task.WhenAny(_workerTask).GetAwaiter().GetResult();
		}

		private async Task doWork()
		{
			_logger.Information("Binary Migration Task Started");
			while (true)
			{
				try
				{
					_logger.Debug("Running binary migration");
					await BinaryMigrationHelper.RunMigration(_cache, _binaries, _logger, _cancellationTokenSource.Token);
					_logger.Debug("Binary migration run successfully.");
				}
				catch (TaskCanceledException)
				{
					_logger.Debug("BinaryMigrationTask was cancelled.");
					break;
				}
				catch (ConfigurationException ex)
				{
					_logger.Warning(ex, $"Restarting migration due to configuration change '{ex.Message}'.");
				}
				catch (Exception ex)
				{
					_logger.Warning(ex, $"Binary migration failed with error '{ex.Message}'.");
				}
				// Cancellation during the delay throws outside the try, which ends the loop and
				// leaves _workerTask cancelled.
				await Task.Delay(DELAY_MSEC, _cancellationTokenSource.Token);
			}
		}
	}
}
