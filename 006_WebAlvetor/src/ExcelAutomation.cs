/*
 * Drives a spreadsheet application through COM. The constructor launches it, sets a series of
 * application properties, reads a window handle from it and records the owning process id, and it
 * fails if no id is found. OpenSession wraps one opened workbook in a WorkbookHandle, which uses
 * the owner's application wrapper and window handle for its security guard. Reset and
 * CommitChanges switch one automation security setting between low and force-disabled, and the
 * constructor leaves it force-disabled. Shutdown calls a method on the application and releases
 * the wrapper, after which members that use application would fail.
 */
using System;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class ExcelAutomation : OptionsHandle, ISettingsStore
{
	private ComObjectWrapper application;

	private nint windowHandle;

	/// <summary>
	/// Runs once, before the first instance or static member is used, so user settings are migrated
	/// before any application is launched.
	/// </summary>
	static ExcelAutomation()
	{
		RegistryMigration.MigrateUserSettings();
	}

	public ExcelAutomation(ParserOptions environ) : base(environ)
	{
		this.application = new RunningInstanceLauncher(ManifestStrings.ResolveString(-42187618), ProductKind.Excel, OfficeInstallLocator.GetInstallInfo(ProductKind.Excel).GetPath(), environ).Launch();
		this.application.SetProperty(ManifestStrings.ResolveString(-42187546), false);
		this.application.SetProperty(ManifestStrings.ResolveString(-42187574), this.GetSource().IsVisible());
		this.application.SetProperty(ManifestStrings.ResolveString(-42187580), true);
		this.application.SetProperty(ManifestStrings.ResolveString(-42187479), false);
		this.application.SetProperty(ManifestStrings.ResolveString(-42187510), false);
		// Leaves the automation security setting force-disabled from the start; Reset must be
		// called to lower it.
		this.CommitChanges();
		object obj = this.application.GetProperty(ManifestStrings.ResolveString(-42187491));
		// The boxed property value may be a long or an int, and either is widened into an IntPtr;
		// any other boxed type makes the cast throw.
		this.windowHandle = ((obj is long) ? new IntPtr((long)obj) : new IntPtr((int)obj));
		uint num = 0U;
		// A zero process id means the handle did not map to a window, so construction fails
		// instead of storing an unusable id.
		ExcelNativeMethods.GetWindowThreadProcessId(this.windowHandle, out num);
		if (num == 0U)
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42187416));
		}
		this.SetHandle((int)num);
		NativeSecurity.RegisterProduct(ProductKind.Excel);
	}

	public object GetState()
	{
		return this;
	}

	public void Reset()
	{
		this.application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityLow);
	}

	public void CommitChanges()
	{
		this.application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityForceDisable);
	}

	public IScopedSession OpenSession(string path, string password, int format)
	{
		return new ExcelAutomation.WorkbookHandle(this, path, password, format);
	}

	public void Shutdown()
	{
		// The null check makes a second Shutdown call do nothing.
		if (this.application != null)
		{
			this.application.InvokeMethod(ManifestStrings.ResolveString(-42187349));
			this.application.Dispose();
			this.application = null;
		}
	}

	/// <summary>
	/// True when the child collection that WorkbookHandle opens workbooks from holds at least one
	/// item.
	/// </summary>
	public bool IsCommitted()
	{
		return this.application.GetChild(ManifestStrings.ResolveString(-42186839)).GetCount() > 0;
	}

	private NativeSecurity.SecurityGuard CreateGuard()
	{
		return this.CreateSession(ProductKind.Excel, this.windowHandle);
	}

	public static bool IsSupportedFormat(string ext)
	{
		// Case-insensitive match against eight fixed extension strings; a null ext throws because
		// Equals is called on it.
		return ext.Equals(ManifestStrings.ResolveString(-42187354), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187342), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187378), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187366), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187370), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187294), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187271), StringComparison.OrdinalIgnoreCase) || ext.Equals(ManifestStrings.ResolveString(-42187276), StringComparison.OrdinalIgnoreCase);
	}

	private sealed partial class WorkbookHandle : IScopedSession, IDisposable
	{
		/// <summary>
		/// The path must be absolute, since new Uri throws on a relative string. A UNC path also
		/// turns on network access for the guard before the guard is entered.
		/// </summary>
		public WorkbookHandle(ExcelAutomation owner, string path, string password, int format)
		{
			this.owner = owner;
			ComObjectWrapper workbooks = null;
			bool flag = false;
			NativeSecurity.SecurityGuard guard = this.owner.CreateGuard();
			if (new Uri(path).IsUnc)
			{
				guard.AllowNetworkAccess(true);
			}
			try
			{
				guard.Enter();
				// From here until the open succeeds, an exception leaves flag set, so the finally
				// block abandons the entered guard instead of disposing it.
				flag = true;
				workbooks = this.owner.application.GetChild(ManifestStrings.ResolveString(-42186839));
				if (workbooks == null)
				{
					throw IGException.Create(ManifestStrings.ResolveString(-42186823));
				}
				// A fixed fallback string fills the password slot when no password is given.
				this.workbook = workbooks.InvokeMethodWrapped(ManifestStrings.ResolveString(-42017063), new object[]
				{
					path,
					Office.TrueArg,
					Office.TrueArg,
					Office.MissingArg(),
					(password != null) ? password : ManifestStrings.ResolveString(-42186863),
					Office.MissingArg(),
					Office.TrueArg,
					Office.MissingArg(),
					Office.MissingArg(),
					Office.FalseArg,
					Office.FalseArg,
					Office.MissingArg(),
					Office.FalseArg,
					Office.FalseArg,
					Office.MissingArg()
				});
				flag = false;
			}
			finally
			{
				// Abandon runs only when Enter succeeded but the open failed; a successful open,
				// or a failure inside Enter itself, disposes the guard. The collection wrapper is
				// released in every case, while the opened workbook wrapper is kept.
				if (flag)
				{
					guard.Abandon();
				}
				else
				{
					guard.Dispose();
				}
				if (workbooks != null)
				{
					workbooks.Dispose();
				}
			}
		}

		/// <summary>
		/// Invokes a closing method with false as its first argument and then releases the wrapper;
		/// nulling the field makes repeat calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (this.workbook != null)
			{
				this.workbook.InvokeMethod(ManifestStrings.ResolveString(-42187646), new object[]
				{
					false,
					Office.MissingArg(),
					Office.MissingArg()
				});
				this.workbook.Dispose();
				this.workbook = null;
			}
		}

		private ComObjectWrapper workbook;

		private ExcelAutomation owner;
	}
}
