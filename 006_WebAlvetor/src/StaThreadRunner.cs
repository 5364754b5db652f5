/*
 * Runs an export of a PageBuilder on a new STA thread and waits up to a timeout for it. The worker
 * stores either the result or the caught exception in the runner, and the caller reads them after
 * Join.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

internal sealed class StaThreadRunner
{
	private BlobHolder result;

	private Exception error;

	public StaThreadRunner()
	{
	}

	private void ThreadProc(object state)
	{
		try
		{
			result = Export((PageBuilder)state);
		}
		catch (Exception ex)
		{
			error = ex;
		}
	}

	public static BlobHolder RunWithTimeout(PageBuilder builder, int timeout)
	{
		StaThreadRunner runner = new StaThreadRunner();
		System.Threading.Thread thread = new System.Threading.Thread(runner.ThreadProc);
		thread.SetApartmentState(System.Threading.ApartmentState.STA);
		thread.Start(builder);
		// Join takes milliseconds. If no result has been stored by then, a stored error is
		// rethrown wrapped; otherwise builder.Finish is called before TimeoutException is thrown.
		thread.Join(timeout);
		if (runner.result == null)
		{
			if (runner.error != null)
			{
				throw IGException.Create(runner.error.Message, runner.error);
			}
			else
			{
				builder.Finish();
				throw new TimeoutException(ManifestStrings.ResolveString(-42287387));
			}
		}
		return runner.result;
	}

	private static BlobHolder Export(PageBuilder builder)
	{
		BlobHolder blob = new BlobHolder();
		DocumentExporter2 exporter = new DocumentExporter2();
		builder.Writer = exporter;
		try
		{
			exporter.SetPageSize(builder.PageWidth, builder.PageHeight);
			if (builder.ContentText != null)
			{
				exporter.LoadRtf(builder.ContentText);
			}
			else if (builder.ContentBytes != null)
			{
				exporter.LoadRtf(builder.ContentBytes);
			}
			else
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42287423));
			}
			if (builder.ContentName != null)
			{
				exporter.SaveXps(builder.ContentName);
			}
			else
			{
				blob.Bytes = exporter.ToXpsBytes();
			}
		}
		finally
		{
			// Runs on success or failure: it clears the content, shuts down this thread's WPF
			// dispatcher if one exists, and detaches the exporter from the builder.
			exporter.ClearContent();
			System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
			if (dispatcher != null)
			{
				dispatcher.InvokeShutdown();
			}
			builder.Writer = null;
		}
		// Size is set to the process's private memory after the export, not to the length of
		// Bytes.
		blob.Size = Process.GetCurrentProcess().PrivateMemorySize64;
		return blob;
	}
}
