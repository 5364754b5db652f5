/*
 * Starts a PowerPoint instance through late-bound dispatch calls and uses it to open presentations
 * and save them as PDF. The constructor configures the application and finds its window and
 * process ID, keeping the window hidden unless diagnostic mode is on. OpenDocument then builds a
 * nested document object that opens the file, and ExportToPdf runs SaveAs on that object. Opening
 * and saving go through Helpers.SmoothRide with the application's window handle. A small list type
 * hands out command URIs with increasing IDs.
 */
using System;

namespace WebAlvetor.ABCpdf8
{
namespace Internal
{
	// --------------------------------------------------------------------
	/// <summary>
	/// This is the MS Office backend interface.
	///
	/// For the purposes of this module, the class must derive from BaseApplication.
	/// </summary>
	sealed class PowerPointApplication : BaseApplication, IMSOfficeApplication
	{
		// Main PowerPoint.Application object
		MSOfficeDetails.DispatcherObject _app;
		// An HWND for the application
		IntPtr _hwnd;
		
		/// <summary>
		/// Returned by GetSyncRoot; no member of this class locks on it, so any serialization is up
		/// to callers.
		/// </summary>
		object _syncRoot = new object();

		public PowerPointApplication(MSOfficeDetails.ApplicationBootstrapper.Options bootOpts)
		{
			// Disabled-item cleanup runs here before startup and again once the window has been
			// found and hidden.
			MSOfficeDetails.Helpers.PurgeDisabledItems("PowerPoint");

			_app = new MSOfficeDetails.DispatcherObject("PowerPoint.Application");
			_app.SetProp("DisplayAlerts", MSOfficeDetails.MSOfficeValues.PpAlertLevel.ppAlertsNone);
			
			if (MSOfficeDetails.Settings.IsDiagnosticMode)
			{
				_app.SetProp("Visible", MSOfficeDetails.MSOfficeValues.MsoTriState.msoTrue);
			}

			DisableMacros();

			// A fresh GUID caption makes the window title unique, so FindHwndFromCaption finds
			// this instance and not some other PowerPoint window.
			Guid guidCaption = Guid.NewGuid();
			string caption = guidCaption.ToString();
			_app.SetProp("Caption", caption);

			IntPtr? hwnd = MSOfficeDetails.Helpers.FindHwndFromCaption(caption);
			if (hwnd == null) { throw new Exception("Cannot find application window."); }
			_hwnd = hwnd.Value;

			uint pid;
			MSOfficeDetails.NativeMethods.GetWindowThreadProcessId(_hwnd, out pid);
			// A zero process ID means the lookup failed; Pid is set only from a non-zero value.
			if (pid == 0) { throw new Exception("Could not determine process ID."); }
			Pid = (int)pid;

			if (!MSOfficeDetails.Settings.IsDiagnosticMode)
			{
				MSOfficeDetails.NativeMethods.ShowWindow(_hwnd, MSOfficeDetails.NativeMethods.ShowWindowCommand.Hide);
			}
			
			MSOfficeDetails.Helpers.PurgeDisabledItems("PowerPoint");
		}

		/* IMSOfficeApplication */
		public object GetSyncRoot()
		{
			return _syncRoot;
		}

		/* IMSOfficeApplication */
		public void EnableMacros()
		{
			_app.SetProp("AutomationSecurity", MSOfficeDetails.MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
		}

		/* IMSOfficeApplication */
		public void DisableMacros()
		{
			_app.SetProp("AutomationSecurity", MSOfficeDetails.MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
		}

		/* IMSOfficeApplication */
		public IMSOfficeDocument OpenDocument(string filename)
		{
			return new PowerPointDocument(this, filename);
		}

		/* IMSOfficeApplication */
		public IMSOfficeDocument OpenDocument(string filename, string password)
		{
			// Always throws, so password-protected presentations are rejected before any file
			// access.
			throw new ApplicationException("Password protected PowerPoint document not currently supported by the MSOffice module.");
		}

		/* IMSOfficeApplication */
		public void Quit()
		{
			// Setting _app to null afterwards makes a second Quit do nothing.
			if (_app != null)
			{
				_app.Call("Quit");
				_app.Release();
				_app = null;
			}
		}
		
		public static bool CanHandleExtension(string extension)
		{
			// Expects the leading dot and compares case-insensitively, so ".PPTX" matches; ".xml"
			// is accepted as well.
			return extension.Equals(".ppt", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".odp", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".potm", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".potx", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".ppsm", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".ppsx", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".pptm", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase) ||
			       extension.Equals(".xml", StringComparison.OrdinalIgnoreCase);
		}

		public bool HasOpenDocuments()
		{
			return _app.GetProp("Presentations").Count > 0;
		}

		sealed class PowerPointDocument : IMSOfficeDocument, IDisposable
		{
			// Main PowerPoint.Presentation object
			MSOfficeDetails.DispatcherObject _presentation = null;
			
			PowerPointApplication _parentApp = null;
			
			public PowerPointDocument(PowerPointApplication parentApp, string filename)
			{
				_parentApp = parentApp;
				
				MSOfficeDetails.Helpers.SmoothRide(
					delegate {
						// Presentations.Open takes ReadOnly, Untitled and WithWindow in that
						// order, so the file opens read-only, as a titled presentation, with no
						// document window.
						_presentation = parentApp._app.GetProp("Presentations")
						                              .Call("Open", filename,
						                              MSOfficeDetails.MSOfficeValues.MsoTriState.msoTrue,
						                              MSOfficeDetails.MSOfficeValues.MsoTriState.msoFalse,
						                              MSOfficeDetails.MSOfficeValues.MsoTriState.msoFalse);
					},
					_parentApp._hwnd
				);
			}
			
			private static MSOfficeDetails.MSOfficeValues.PpFixedFormatIntent PpIntent(MSOfficeDetails.MSOfficeValues.OptimizeFor of)
			{
				switch(of)
				{
					case MSOfficeDetails.MSOfficeValues.OptimizeFor.Screen:
						return MSOfficeDetails.MSOfficeValues.PpFixedFormatIntent.ppFixedFormatIntentScreen;
					case MSOfficeDetails.MSOfficeValues.OptimizeFor.Print:
						return MSOfficeDetails.MSOfficeValues.PpFixedFormatIntent.ppFixedFormatIntentPrint;
					default:
						// Any OptimizeFor value other than Screen or Print throws.
						throw new ArgumentException("Unrecognized optimized for option");
				}
			}

			private void ExportImpl(string filename, MSOfficeDetails.MSOfficeValues.PpSaveAsFileType format, ExportOptions opts)
			{
				MSOfficeDetails.Helpers.SmoothRide(
					delegate {
						_presentation.Call("SaveAs", filename, format, MSOfficeDetails.MSOfficeValues.MsoTriState.msoTrue /*Embed Fonts*/);
					},
					_parentApp._hwnd
				);
			}

			public PostProcessInfo ExportToPdf(string filename, ExportOptions opts)
			{
				ExportImpl(filename, MSOfficeDetails.MSOfficeValues.PpSaveAsFileType.ppSaveAsPDF, opts);
				// PowerPoint exports return no post-processing info.
				return null;
			}
			
			public bool CanDoPdfNicely()
			{
				// Returns false as soon as any slide has a hyperlink; a presentation with no
				// slides returns true.
				foreach (object slideObj in _presentation.GetProp("Slides").GetEnumerableCall())
				{
					MSOfficeDetails.DispatcherObject slide = (MSOfficeDetails.DispatcherObject)slideObj;
					if (slide.GetProp("Hyperlinks").Count > 0)
					{
						return false;
					}
				}
				return true;
			}
			
			public void Dispose()
			{
				// Closes the presentation once; later calls find null and do nothing.
				if (_presentation != null)
				{
					_presentation.Call("Close");
					_presentation = null;
				}
			}
		}
	}
} /* Internal */

namespace Internal.MSOfficeDetails
{
	sealed class CommandUriCollection : System.Collections.Generic.List<CommandUri>
	{
		int _nextID = 0;
		
		public CommandUri Add()
		{
			// IDs start at 0 and only increase, so removing an item never frees its ID; adding
			// through the base List.Add bypasses the counter.
			var item = new CommandUri(_nextID++);
			base.Add(item);
			return item;
		}
	}
} /* Internal.MSOfficeDetails */
} /* WebAlvetor.ABCpdf8 */
