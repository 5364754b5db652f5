/*
 * Exposes settings for whichever HTML engine the wrapped HtmlConverterSettings currently selects.
 * The process-pool properties dispatch on settings.Engine to the Gecko, MSHtml, WebKit or default
 * pool, and the remaining properties pass straight through to GetEngineSettings(). Setting
 * MaxProcesses records both the value and the engine it was set for. ValidateEngine later compares
 * that record with the current engine and pool, and CanCleanUp runs that check before activating
 * the Gecko or default pool.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using WebAlvetor.ImageGlue.Internal;

[Category("Settings")]
internal sealed class EngineSettingsAccessor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HtmlConverterSettings settings;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int requestedMaxProcesses;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HtmlEngine? requestedEngine;

	[Category("Settings")]
	[Description("The maximum number of processes for the HTML Engine.")]
	public int MaxProcesses
	{
		get
		{
			// Each read goes to the pool of the engine selected at that moment, so the result
			// changes when settings.Engine changes even if this property is never set.
			switch (settings.Engine)
			{
			case HtmlEngine.Gecko:
				return GeckoRuntime.GetCount();
			case HtmlEngine.MSHtml:
				return ImageUrlLoader.GetPendingCount();
			case HtmlEngine.WebKit:
				return NativeSessionPool.Instance.GetMaxEntries();
			default:
				return CodecSessionPool.Instance.GetMaxSessions();
			}
		}
		set
		{
			switch (settings.Engine)
			{
			case HtmlEngine.Gecko:
				GeckoRuntime.SetCount(value);
				break;
			case HtmlEngine.MSHtml:
				ImageUrlLoader.Fail(value);
				break;
			case HtmlEngine.WebKit:
				NativeSessionPool.Instance.SetMaxEntries(value);
				break;
			default:
				CodecSessionPool.Instance.SetMaxSessions(value);
				break;
			}
			// Storing the value together with the engine it targeted lets ValidateEngine detect a
			// later engine switch that left the new pool at a different limit.
			requestedMaxProcesses = value;
			requestedEngine = settings.Engine;
		}
	}

	[Category("Settings")]
	[Description("Whether the process pool for the HTML Engine has started.")]
	public bool ProcessPoolStarted
	{
		get
		{
			switch (settings.Engine)
			{
			case HtmlEngine.Gecko:
				return GeckoRuntime.HasInstance();
			case HtmlEngine.MSHtml:
				return ImageUrlLoader.IsHostActive();
			case HtmlEngine.WebKit:
				return NativeSessionPool.Instance.GetEntryAdded();
			default:
				return CodecSessionPool.Instance.HasActiveSessions();
			}
		}
	}

	[Category("Settings")]
	[Description("The number of existing processes for the HTML Engine.")]
	public int ExistingProcessCount
	{
		get
		{
			switch (settings.Engine)
			{
			case HtmlEngine.Gecko:
				return GeckoRuntime.GetCapacity();
			case HtmlEngine.MSHtml:
				return ImageUrlLoader.GetActiveCount();
			case HtmlEngine.WebKit:
				return NativeSessionPool.Instance.CountEntries();
			default:
				return CodecSessionPool.Instance.GetTotalUsage();
			}
		}
	}

	[Category("Settings")]
	[Description("The user name.")]
	public string UserName
	{
		get
		{
			// These pass-through accessors keep no copy: every get and set goes to
			// GetEngineSettings() on each call.
			return settings.GetEngineSettings().Endpoint;
		}
		set
		{
			settings.GetEngineSettings().Endpoint = value;
		}
	}

	[Category("Settings")]
	[Description("The domain or server containing the user.")]
	public string Domain
	{
		get
		{
			return settings.GetEngineSettings().Account;
		}
		set
		{
			settings.GetEngineSettings().Account = value;
		}
	}

	[Category("Settings")]
	[Description("The password for the user.")]
	public SecureString Password
	{
		get
		{
			return settings.GetEngineSettings().Password;
		}
		set
		{
			settings.GetEngineSettings().Password = value;
		}
	}

	[Category("Settings")]
	[Description("Whether to load the user profile.")]
	public bool LoadProfile
	{
		get
		{
			return settings.GetEngineSettings().ValidateCertificate;
		}
		set
		{
			settings.GetEngineSettings().ValidateCertificate = value;
		}
	}

	[Category("Settings")]
	[Description("The maximum time for which a process can be idle before being terminated (ms).")]
	public long? IdleTimeoutMs
	{
		get
		{
			return settings.GetEngineSettings().TimeoutMilliseconds;
		}
		set
		{
			settings.GetEngineSettings().TimeoutMilliseconds = value;
		}
	}

	[Category("Settings")]
	[Description("The number of times a page should be retried if there is a problem with the process.")]
	public int RetryCount
	{
		get
		{
			return settings.GetEngineSettings().RetryCount;
		}
		set
		{
			settings.GetEngineSettings().RetryCount = value;
		}
	}

	internal EngineSettingsAccessor(HtmlConverterSettings settings)
	{
		this.settings = settings;
	}

	[Category("Settings")]
	public void ResetEngine()
	{
		requestedEngine = null;
	}

	internal void ValidateEngine()
	{
		// This throws only when all three conditions hold: a request was recorded, it was for an
		// engine other than the current one, and the current pool's MaxProcesses differs from the
		// requested value. For example, setting 4 under Gecko and then switching to WebKit, whose
		// pool reports 2, throws. If the WebKit pool reports 4, the record is simply cleared.
		if (requestedEngine.HasValue && requestedEngine.Value != settings.Engine && requestedMaxProcesses != MaxProcesses)
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42389032));
		}
		ResetEngine();
	}

	[Category("Operation")]
	public bool CanCleanUp()
	{
		// Gecko and the default engine validate the recorded request first and then activate their
		// pool with settings.connectionOptions. WebKit only returns IsSupported without
		// validating, and MSHtml always throws.
		switch (settings.Engine)
		{
		case HtmlEngine.Gecko:
			ValidateEngine();
			return GeckoRuntime.TryAcquire(settings.connectionOptions);
		case HtmlEngine.MSHtml:
			throw IGException.Create(ManifestStrings.ResolveString(-42387851));
		case HtmlEngine.WebKit:
			return NativeSessionPool.IsSupported();
		default:
			ValidateEngine();
			return CodecSessionPool.ActivateShared(settings.connectionOptions);
		}
	}
}
