using System;
using WebAlvetor.ABCpdf8.Internal;
using System.Security.Permissions;
using System.IO;

namespace WebAlvetor.ABCpdf8.Operations {

	/// <summary>
	/// Operation to import pages in an XPS document.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("Operation to import pages in an XPS document.")]
	internal sealed class XpsImportOperation : Operation {

		#region Properties

		private string _password;
		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password needed to read the source.")]
		public string Password { get { return this._password; } set { this._password = value; } }

		private ImportApplicationType _app;
		/// <summary>
		/// The application that prints the document to XPS when ImportAny is called.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application { get { return this._app; } set { this._app = value; } }

		private string _appFolder;
		/// <summary>
		/// The folder of the application for printing documents to XPS when using ImportAny.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder { get { return this._appFolder; } set { this._appFolder = value; } }

		private bool _enableMSOfficeMacros;
		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and
		/// Powerpoint.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros { get { return this._enableMSOfficeMacros; } set { this._enableMSOfficeMacros = value; } }

		private int _docNumber;
		/// <summary>
		/// The document number for ImportAny, e.g. the Excel Worksheet number.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber { get { return this._docNumber; } set { this._docNumber = value; } }

		#endregion
		#region Constructors

		/// <summary>
		/// XpsImportOperation constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation constructor.")]
		public XpsImportOperation() :
			base() {

			this._app = ImportApplicationType.ShellAssociation;
		}

		#endregion
		#region Methods

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// Closes every application still held for reuse before the base disposal runs, so
			// reused processes do not outlive the operation.
			this._runningApps.Close();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Enable an application process to be reused so that it is terminated only manually or
		/// when this operation is disposed of.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse) {

			// Only Word, Excel and PowerPoint can be marked for reuse; any other application
			// returns false and leaves the reuse mask unchanged.
			if (reuse) {
				switch (app) {

				case ImportApplicationType.MicrosoftWord:
				case ImportApplicationType.MicrosoftExcel:
				case ImportApplicationType.MicrosoftPowerPoint:
					this._reusedApps |= GetApplicationFlag(app);
					return true;
				default:
					break;
				}
			}
			else {
				// Turning reuse off always terminates a running instance first, even when the
				// application was never marked for reuse.
				this.KillApplication(app);
				Int32 flag = XpsImportOperation.GetApplicationFlag(app);
				// Returns true only when the flag was actually set, so clearing an application
				// that was not reused reports false.
				if ((this._reusedApps & flag) == flag) {
					this._reusedApps &= ~flag;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether an application is to be kept running and reused.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app) {

			Int32 flag = GetApplicationFlag(app);
			// A flag test on the bit mask; for example, an enum value of 2 tests bit 0x4.
			return (this._reusedApps & flag) == flag;
		}

		/// <summary>
		/// Whether an application is running.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app) {
			return this._runningApps.AppIsRunning((Int32)app);
		}

		/// <summary>
		/// Terminate a running application.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Terminate a running application.")]
		public Boolean KillApplication(ImportApplicationType app) {
			return this._runningApps.CloseApp((Int32)app);
		}

		/// <summary>
		/// Import an XPS document.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import an XPS document.")]
		public void Import(Doc doc, String path) {

			// The permission check may rewrite the path, so the checked value is the one passed
			// on.
			XPath.DemandSpecial(FileIOPermissionAccess.Read, ref path);

			Operation.CallbackData cd = new Operation.CallbackData(this, doc.ObjectSoup);
			// Image and image mask processing cannot be cancelled by callbacks during XPS import.
			cd.SetNonCancellable(ProcessingSourceType.Image);
			cd.SetNonCancellable(ProcessingSourceType.ImageMask);

			OperationSentry ops = new OperationSentry(new OperationCallbackDelegate(cd.Callback));

			String param1 = ops.GetParameterString(path);

			String error;
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, param1, out error);

			// Keeps the sentry, callback data and document reachable until the native call
			// returns, so the callback delegate is not collected mid-import.
			ops.KeepAlive(); cd.KeepAlive(); GC.KeepAlive(doc);

			if (error != null) {
				throw PDFException.Create(error);
			}
		}

		/// <summary>
		/// Import a document by converting it to XPS.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, String path) {
			// Uses a default timeout of 15500 milliseconds.
			this.ImportAny(doc, path, 15500);
		}

		/// <summary>
		/// Import a document by converting it to XPS.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="path"></param>
		/// <param name="timeout"></param>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, String path, Int32 timeout) {

			// A zero or negative timeout is rejected before any application is started.
			if (timeout <= 0) {
				throw PDFException.Create("Timeout was not positive.");
			}

			// Just import XPS documents as is.
			//
			if (path.EndsWith(".xps", StringComparison.OrdinalIgnoreCase)) {
				this.Import(doc, path);
				return;
			}

			String serverAppPath1;
			// A non-null result means an exclusive instance is already held for this application;
			// the out value receives the XPS output path recorded for it.
			String serverAppPath2 = this._runningApps.GetApp((Int32)this._app, out serverAppPath1);

			String appName;
			String error1;

			// Already have an exclusive app instance.
			//
			if (serverAppPath2 != null) {
				appName = XUtils.PrintToXps(doc.mDoc, PrintToXpsApplicationMode.JoinExclusive, timeout, path,
					serverAppPath1,
					"Microsoft XPS Document Writer", "", _password, serverAppPath2, this._docNumber, this._enableMSOfficeMacros,
					out error1);

				if (error1 != null) {
					// A failed print through a held instance closes that instance so the next call
					// starts a fresh one.
					this._runningApps.CloseApp((Int32)this._app);
					throw PDFException.Create(error1);
				}
			}
			// Need to execute an application.
			//
			else {
				String appFile = GetApplicationFileName(this._app);
				// Applications without a known executable, including ShellAssociation, pass an
				// empty application file and leave the choice to the print call.
				if (appFile == null) {
					appFile = "";
				}
				else if (this._appFolder != null) {
					appFile = Path.Combine(this._appFolder, appFile);
					// An explicit folder is not searched further: if the executable is missing
					// there, the import fails.
					if (!FileUtils.FileExists(appFile)) {
						throw PDFException.Create("Microsoft Office application was not found in the specified folder.");
					}
				}
				else if (null == MSOfficeUtils.GetApplicationFolder(appFile, ref appFile) &&
					null == MSOfficeUtils.GetMSOfficeFolder(appFile, ref appFile)) {
					throw PDFException.Create("Microsoft Office not installed.");
				}

				// Only a unique temporary name is wanted; the file is disposed at once so the
				// printer can create it at that path.
				TempFile xpsAppFile = new TempFile(".xps");
				serverAppPath1 = xpsAppFile.Path;
				xpsAppFile.Dispose();

				// Reused applications are started or joined in exclusive mode; otherwise a
				// single-use process is run.
				appName = XUtils.PrintToXps(doc.mDoc, ReusesApplication(this._app) ? PrintToXpsApplicationMode.JoinOrCreateExclusive :
					PrintToXpsApplicationMode.Single, timeout, path,
					serverAppPath1, "Microsoft XPS Document Writer", appFile, this._password, "", this._docNumber,
					this._enableMSOfficeMacros, out error1);

				// A returned name means a process was left running: it is closed on error,
				// otherwise recorded for reuse with its output path.
				if (!String.IsNullOrEmpty(appName)) {

					if (error1 != null) {
						MSOfficeRunningApps.CloseApp(appName);
						throw PDFException.Create(error1);
					}
					else {
						_runningApps.AddApp((Int32)this._app, appName, serverAppPath1);
					}
				}
				else if (error1 != null) {
					throw PDFException.Create(error1);
				}
			}

			// The intermediate XPS file is deleted even when importing it throws.
			try {
				this.Import(doc, serverAppPath1);
			}
			finally {
				TempFile.DeleteFile(serverAppPath1);
			}
		}

		/// <summary>
		/// The application installation folder. Returns null if the application executable not found.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("The application installation folder.")]
		public static String GetApplicationFolder(ImportApplicationType app) {
			String appFile = GetApplicationFileName(app);
			if (appFile == null) {
				return null;
			}
			String appFolder = null;
			// Returns the first folder found: the application folder, then the Office folder, else
			// null.
			return MSOfficeUtils.GetApplicationFolder(appFile, ref appFolder) ??
				MSOfficeUtils.GetMSOfficeFolder(appFile, ref appFolder);
		}

		#endregion
		#region Private

		private MSOfficeRunningApps _runningApps = new MSOfficeRunningApps();

		private Int32 _reusedApps;

		/// <summary>
		/// One bit per application type, so the enum value must stay below 31 for the mask to hold
		/// it.
		/// </summary>
		private static Int32 GetApplicationFlag(ImportApplicationType app) {
			return 1 << (Int32)app;
		}

		private static String GetApplicationFileName(ImportApplicationType app) {
			switch (app) {

			case ImportApplicationType.MicrosoftWord:
				return "winword.exe";
			case ImportApplicationType.MicrosoftExcel:
				return "excel.exe";
			case ImportApplicationType.MicrosoftPowerPoint:
				return "powerpnt.exe";
			case ImportApplicationType.MicrosoftInfoPath:
				return "infopath.exe";
			case ImportApplicationType.MicrosoftOneNote:
				return "onenote.exe";
			case ImportApplicationType.MicrosoftPublisher:
				return "mspub.exe";
			case ImportApplicationType.MicrosoftProject:
				return "winproj.exe";
			case ImportApplicationType.MicrosoftVisio:
				return "visio.exe";
			case ImportApplicationType.MicrosoftOutlook:
				return "outlook.exe";
			default:
				break;
			}

			// Unknown types give null, which callers treat as no executable to locate.
			return null;
		}

		#endregion
	}

}
