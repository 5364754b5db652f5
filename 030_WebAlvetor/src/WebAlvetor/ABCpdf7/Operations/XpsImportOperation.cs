using System;
using System.ComponentModel;
using System.Runtime;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8.Internal;
using System.IO;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// Operation to import pages in an XPS document.
	/// </summary>
	[Category("Component"), Description("Operation to import pages in an XPS document.")]
	internal sealed class XpsImportOperation: Operation
	{
		#region Fields

		private string _password = null;
		private ImportApplicationType _app;
		private string _appFolder = null;
		private int _docNumber = 0;
		private bool _enableMSOfficeMacros = false;
		private int _reusedApps = 0;
		private MSOfficeRunningApps _runningApps = new MSOfficeRunningApps();

		#endregion

		#region Constructors

		/// <summary>
		/// XpsImportOperation constructor.
		/// </summary>
		[Category("Settings"), Description("XpsImportOperation constructor.")]
		public XpsImportOperation(): base()
		{
			_app = ImportApplicationType.ShellAssociation;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[Category("Settings"), Description("The password needed to read the source.")]
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>
		/// The application that prints the document to XPS when ImportAny is called.
		/// </summary>
		[Category("Settings"), Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application
		{
			get { return _app; }
			set { _app = value; }
		}

		/// <summary>
		/// The folder of the application for printing documents to XPS when using ImportAny.
		/// </summary>
		[Category("Settings"), Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder
		{
			get { return _appFolder; }
			set { _appFolder = value; }
		}

		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return _enableMSOfficeMacros; }
			set { _enableMSOfficeMacros = value; }
		}

		/// <summary>
		/// The document number for ImportAny, e.g. the Excel Worksheet number.
		/// </summary>
		[Category("Settings"), Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber
		{
			get { return _docNumber; }
			set { _docNumber = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Running applications are closed before the base dispose, so reused Office processes
			// never outlive the operation.
			_runningApps.Close();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.
		/// </summary>
		[Category("Settings"), Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
		{
			// Reuse can only be switched on for Word, Excel and PowerPoint; for any other
			// application the call returns false and nothing changes.
			if (reuse)
			{
				if (app == ImportApplicationType.MicrosoftWord || app == ImportApplicationType.MicrosoftExcel || app == ImportApplicationType.MicrosoftPowerPoint)
				{
					_reusedApps |= GetApplicationFlag(app);
					return true;
				}
			}
			else
			{
				// Turning reuse off kills any running process of that application first, even when
				// reuse was never enabled for it.
				KillApplication(app);
				int val = GetApplicationFlag(app);
				if ((_reusedApps & val) == val)
				{
					_reusedApps &= ~val;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether an application is to be kept running and reused.
		/// </summary>
		[Category("Settings"), Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app)
		{
			int val = GetApplicationFlag(app);
			return (_reusedApps & val) == val;
		}

		/// <summary>
		/// Whether an application is running.
		/// </summary>
		[Category("Settings"), Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app)
		{
			return _runningApps.AppIsRunning((int)app);
		}

		/// <summary>
		/// Terminate a running application.
		/// </summary>
		[Category("Operation"), Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app)
		{
			return _runningApps.CloseApp((int)app);
		}

		/// <summary>
		/// Import an XPS document.
		/// </summary>
		[Category("Operation"), Description("Import an XPS document.")]
		public void Import(Doc doc, string path)
		{
			// The path is passed by reference and may be replaced before it reaches the parameter
			// string.
			XPath.DemandSpecial(FileIOPermissionAccess.Read, ref path);
            CallbackData data = new CallbackData(this, doc.ObjectSoup);
			data.SetNonCancellable(ProcessingSourceType.Image);
			data.SetNonCancellable(ProcessingSourceType.ImageMask);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
			string parameterString = sentry.GetParameterString(path);
			string RETURNED_error;
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, parameterString, out RETURNED_error);
			// The sentry, callback data and document are kept alive until the native import
			// returns, so the collector cannot reclaim the callback while native code may still
			// call it.
			sentry.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(doc);
			// The native error is raised only after the keep-alive calls, so those objects stay
			// reachable for the whole native call.
			if (RETURNED_error != null) throw PDFException.Create(RETURNED_error);
		}

		/// <summary>
		/// Import a document by converting it to XPS.
		/// </summary>
		[Category("Operation"), Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path)
		{
			// The default timeout is 15500, passed unchanged to PrintToXps.
			ImportAny(doc, path, 15500);
		}

		/// <summary>
		/// Import a document by converting it to XPS.
		/// </summary>
		[Category("Operation"), Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout)
		{
			if (timeout <= 0) throw PDFException.Create("Timeout was not positive.");
			// Files ending in .xps, in any letter case, are imported directly and never go through
			// the printing application.
			if (path.EndsWith(".xps", StringComparison.OrdinalIgnoreCase)) // special case
			{
				Import(doc, path);
				return;
			}
			string runningAppFolder;
			// For a running application the out value holds the XPS output path that was stored
			// with it when it was added.
			string processId = _runningApps.GetApp((int)_app, out runningAppFolder);
			string errorType, error;
			if (processId != null) // application already running
			{
				// Mode 2 prints through the existing process, identified by processId, rather than
				// starting a new one.
				error = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, runningAppFolder, "Microsoft XPS Document Writer", "", _password, processId, _docNumber, _enableMSOfficeMacros, out errorType);
				if (errorType != null)
				{
					// On failure the reused process is closed so the next call starts a fresh one.
					_runningApps.CloseApp((int)_app);
					throw PDFException.Create(errorType);
				}
			}
			else
			{
				string appFile = GetApplicationFileName(_app);
				// Applications with no known executable get an empty file name, and the file is
				// opened through its shell association.
				if (appFile == null) appFile = "";
				else if (_appFolder != null)
				{
					appFile = Path.Combine(_appFolder, appFile);
					if (!FileUtils.FileExists(appFile))
						throw PDFException.Create("Microsoft Office application was not found in the specified folder.");
				}
				else if (MSOfficeUtils.GetApplicationFolder(appFile, ref appFile) == null && MSOfficeUtils.GetMSOfficeFolder(appFile, ref appFile) == null)
					throw PDFException.Create("Microsoft Office not installed.");

				// The temporary file is created only to get a unique .xps path and is disposed at
				// once, so the printer can write to that path.
				TempFile xps = new TempFile(".xps");
				runningAppFolder = xps.Path;
				xps.Dispose();
				// Mode 1 asks for the process to be left running when reuse is enabled, otherwise
				// mode 0.
				error = XUtils.PrintToXps(doc.mDoc, ReusesApplication(_app) ? 1 : 0, timeout, path, runningAppFolder, "Microsoft XPS Document Writer", appFile, _password, "", _docNumber, _enableMSOfficeMacros, out errorType);
				// A non-empty first result here names a started process rather than an error; with
				// an error type it is closed, otherwise it is recorded with its output path for
				// reuse.
				if (!string.IsNullOrEmpty(error))
				{
					if (errorType != null)
					{
						MSOfficeRunningApps.CloseApp(error);
						throw PDFException.Create(errorType);
					}
					_runningApps.AddApp((int)_app, error, runningAppFolder);
				}
				else if (errorType != null) throw PDFException.Create(errorType);
			}
			try
			{
				Import(doc, runningAppFolder);
			}
			finally
			{
				// The XPS output is deleted even if the import throws, so each call needs a new
				// file at the same path.
				TempFile.DeleteFile(runningAppFolder);
			}
		}

		/// <summary>
		/// The application installation folder.
		/// </summary>
		[Category("Operation"), Description("The application installation folder.")]
		public static string GetApplicationFolder(ImportApplicationType app)
		{
			string exe = GetApplicationFileName(app);
			if (exe == null) return null;
			string fileName = null;
			string result = MSOfficeUtils.GetApplicationFolder(exe, ref fileName);
			// The application's own folder is tried first, then the Office folder.
			return result ?? MSOfficeUtils.GetMSOfficeFolder(exe, ref fileName);
		}

		/// <summary>
		/// The application flag.
		/// </summary>
		private static int GetApplicationFlag(ImportApplicationType app)
		{
			// Each application gets one bit, so an enum value of 31 or more cannot map to a
			// distinct flag in an int.
			return 1 << (int)app;
		}

		/// <summary>
		/// The application filename.
		/// </summary>
		private static string GetApplicationFileName(ImportApplicationType app)
		{
			switch (app)
			{
				case ImportApplicationType.MicrosoftWord: return "winword.exe";
				case ImportApplicationType.MicrosoftExcel: return "excel.exe";
				case ImportApplicationType.MicrosoftPowerPoint: return "powerpnt.exe";
				case ImportApplicationType.MicrosoftInfoPath: return "infopath.exe";
				case ImportApplicationType.MicrosoftOneNote: return "onenote.exe";
				case ImportApplicationType.MicrosoftPublisher: return "mspub.exe";
				case ImportApplicationType.MicrosoftProject: return "winproj.exe";
				case ImportApplicationType.MicrosoftVisio: return "visio.exe";
				case ImportApplicationType.MicrosoftOutlook: return "outlook.exe";
				default: return null;
			}
		}

		#endregion
	}
}
