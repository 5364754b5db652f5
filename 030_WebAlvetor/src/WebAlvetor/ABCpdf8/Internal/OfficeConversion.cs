/*
 * Converts office files to PDF and reads their metadata by driving OpenOffice.org through COM late
 * binding. OfficeConversionParameters carries the export filter options and a timeout into
 * OpenOfficeDocument. OpenOfficeDocument lazily creates the ServiceManager and Desktop, opens
 * files hidden, picks a PDF export filter from the services the document supports, and stores the
 * result. Each query or conversion holds the instance mutex and arms a timer that kills the
 * soffice processes if the timeout elapses. A static timer shared by all instances kills
 * OpenOffice when no instances are alive and its working set exceeds a limit. COM objects made
 * along the way are released in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Threading;
namespace WebAlvetor.ABCpdf8.Internal {

/// <summary>
/// Parameters may be left null; the document's Parameters getter then builds the defaults.
/// </summary>
internal sealed class OfficeConversionParameters {
	
	public ListDictionary Parameters;
	public TimeSpan ProcessingTimeout;
	
	public OfficeConversionParameters() {
		// Conversions and info queries get ten minutes before the timeout handler kills
		// OpenOffice.
		ProcessingTimeout = TimeSpan.FromMinutes(10);
	}
	
	/// <summary>
	/// Builds the FilterData option set; ConvertDocument passes the whole dictionary to
	/// CreateProperty, which turns it into a PropertyValue array.
	/// </summary>
	public static ListDictionary NewDefaultParameters() {
		
		ListDictionary results = new ListDictionary();
		
		results["UseLosslessCompression"] = true;
		results["Quality"] = 90;
		results["ReduceImageResolution"] = false;
		results["MaxImageResolution"] = 72;
		results["UseTaggedPDF"] = true;
		results["ExportNotes"] = true;
		results["ExportNotesPages"] = false;
		results["UseTransitionEffects"] = true;
		results["FormsType"] = 0; // 0 = Acrobat, 1 = Fdf, 2 = Html, 3 = None, 4 = XmlForms
		
		return results;
	}
	
}

/// <summary>
/// Typical use is to construct, call GetFileType, GetDocumentInfo or ConvertDocument, then Dispose,
/// which terminates the Desktop and closes the mutex.
/// </summary>
internal sealed class OpenOfficeDocument : IDisposable {
	
	/// <summary>
	/// The fields start as empty strings, but GetDocumentInfo assigns `as string` results, so any
	/// of them can become null.
	/// </summary>
	public sealed class Info {
		public string Author = "";
		public DateTime CreationDate;
		public string Title = "";
		public string Subject = "";
		public string Description = "";
		public string Keywords = "";
		public string MIMEType = "";
		public string ModifiedBy = "";
		public DateTime ModifyDate;
	}

	/// <summary>
	/// Counts live instances under the type lock; the memory checker acts only when it is zero.
	/// </summary>
	private static int sObjectCount = 0;
	/// <summary>
	/// This value applies only until a constructor that starts the memory checker reads the
	/// available-memory counter; on success the limit becomes the free memory at that moment.
	/// </summary>
	private static int sMemoryLimitMB = 900;
	/// <summary>
	/// A single timer shared by all instances, created when null. CheckMemoryHandler disposes and
	/// nulls it after a successful kill, so the next constructor starts a new one.
	/// </summary>
	private static Timer sMemoryCheck = null;
	
	private bool mDisposed = false;
	private object mServiceManager;
	private object mDesktop;
	private bool mAvailable;
	private ListDictionary mParameters;
	private TimeSpan mTimeout;
	/// <summary>
	/// Serialises this instance's document operations; FinalizeOO closes it.
	/// </summary>
	private Mutex mMutex;
	
	public OpenOfficeDocument(OfficeConversionParameters parameters) {
		mParameters = parameters.Parameters;
		mTimeout = parameters.ProcessingTimeout;
		// determine if OO is installed
		try {
			// Only checks that the ProgID is registered; nothing is started here.
			Type type = Type.GetTypeFromProgID("com.sun.star.ServiceManager");
			mAvailable = (type != null);
		}
		catch { mAvailable = false; }
		// guard kill helper resources
		lock (typeof(OpenOfficeDocument)) {
			OpenOfficeDocument.sObjectCount++;
			// guard memory checker resource
			if (OpenOfficeDocument.sMemoryCheck == null) {
				// acquire the free memory performance counter
				PerformanceCounter freeMemory = null;
				try {
					freeMemory = new PerformanceCounter("Memory", "Available MBytes");
					// If the counter cannot be read, the catch keeps the previous limit.
					OpenOfficeDocument.sMemoryLimitMB = (int)freeMemory.NextValue();
				}
				catch {}
				finally { if (freeMemory != null) freeMemory.Dispose(); }
				// start checkning memory
				TimeSpan timer = TimeSpan.FromSeconds(15);
				// The first tick comes after 15 seconds and later ticks every 15 seconds.
				sMemoryCheck = new System.Threading.Timer(new TimerCallback(CheckMemoryHandler), null, timer, timer);
			}
		}
		mMutex = new Mutex();
	}
	
	~OpenOfficeDocument() {
		Dispose(false);
	}
	
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	
	/// <summary>
	/// The mDisposed flag, checked under the type lock, makes repeated calls decrement sObjectCount
	/// only once.
	/// </summary>
	private void Dispose(bool disposing) {
		lock (typeof(OpenOfficeDocument)) {
			// guard against duplicate calls
			if (!mDisposed) {
				mDisposed = true;
				
				FinalizeOO();
				sObjectCount--;
			}
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Reflects only whether the ProgID resolved at construction, not whether OpenOffice can
	/// actually start.
	/// </summary>
	public bool Available { get { return mAvailable; } }
	public ListDictionary Parameters {
		get {
			if (mParameters == null) mParameters = OfficeConversionParameters.NewDefaultParameters();
			return mParameters;
		}
		set {
			mParameters = value;
		}
	}
	
	// this single object limit is important for offline mode as we aren't going to
	// release the memory after finishing a job
	public static int MemoryLimitMB {
		get { return sMemoryLimitMB; }
		set { sMemoryLimitMB = value; }
	}
	
	public TimeSpan ProcessingTimeout {
		get { return mTimeout; }
		set { mTimeout = value; }
	}
	
	private object ServiceManager {
		get {
			// The unlocked check is a fast path; the check is repeated inside the lock so only one
			// thread creates the manager.
			if (mServiceManager != null) return mServiceManager;
			lock (this) {
				// this is sneaky, but faster in most cases and less likely to block
				if (mServiceManager != null) return mServiceManager;
				Type type = Type.GetTypeFromProgID("com.sun.star.ServiceManager");
				if (type == null) throw PDFException.Create("Failed to get the OpenOffice.org ServiceManager type.");
				try {
					mServiceManager = Activator.CreateInstance(type);
				} catch (Exception ex) {
					string msg = ex.Message;
					if (mServiceManager == null) {
						// Only the "RPC server is unavailable" message gets a single retry after
						// 100 ms; any other failure is rethrown, and a failing retry propagates.
						if (msg != "The RPC server is unavailable.") throw;
						// the bridge may be busy rather than nonexistent so give it a chance to respond
						Thread.Sleep(100);
						mServiceManager = Activator.CreateInstance(type);
					}
				}
			}
			if (mServiceManager == null) throw PDFException.Create("Failed to create OpenOffice.org ServiceManager.");
			return mServiceManager;
		}
	}
	
	private object Desktop {
		get {
			// The Desktop is created once through the ServiceManager and reused for every
			// OpenDocument call until FinalizeOO terminates it.
			if (mDesktop != null) return mDesktop;
			lock (this) {
				// required to guard against multiple threads calling the Desktop property
				if (mDesktop == null) mDesktop = Invoke(ServiceManager, "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.frame.Desktop" });
			}
			if (mDesktop == null) throw PDFException.Create("Failed to create OpenOffice.org Desktop.");
			return mDesktop;
		}
	}
	
	/// <summary>
	/// Parses the leading integer of the version string. For "3.2.1" the digit loop stops at index
	/// 1, so "3" goes to the parser. Null, blank or sign-only strings give 0, as does a parse
	/// failure.
	/// </summary>
	private int OpenOfficeMajorVersion {
		get {
			string ooVersion = OpenOfficeVersion;
			if (ooVersion == null) return 0;
			int vno;
			for (vno = 0; vno < ooVersion.Length; vno++) {
				if (!Char.IsWhiteSpace(ooVersion, vno)) break;
			}
			// could be empty
			if (vno >= ooVersion.Length) return 0;
			// permits leading sign
			if ((ooVersion[vno] == '+' || ooVersion[vno] == '-') && ++vno >= ooVersion.Length) return 0;
			// consume numbers
			while (vno < ooVersion.Length && ooVersion[vno] >= '0' && ooVersion[vno] <= '9') vno++;
			// see if we're done
			int result;
			// The substring keeps any leading whitespace and sign skipped above.
			if (!Utilities.TryParseInt32(ooVersion.Substring(0, vno), out result)) return 0;
			return result;
		}
	}

	private string OpenOfficeVersion {
		get {
			object propertyAccess = null;
			object nodePath = null;
			object configProvider = null;
			try {
				// Reads ooSetupVersion under /org.openoffice.Setup/Product through a
				// ConfigurationAccess. A null at either step returns null, and a non-string value
				// makes the cast throw. The finally block releases all three COM objects even on
				// those returns.
				configProvider = Invoke(ServiceManager, "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.configuration.ConfigurationProvider" });
				if (configProvider == null) return null;
				nodePath = CreateProperty("nodepath", "/org.openoffice.Setup/Product");
				object[] parameters = new object[] { "com.sun.star.configuration.ConfigurationAccess", new object[] {nodePath} };
				propertyAccess = Invoke(configProvider, "createInstanceWithArguments", BindingFlags.InvokeMethod, parameters);
				if (propertyAccess == null) return null;
				object ooVersion = Invoke(propertyAccess, "getByName", BindingFlags.InvokeMethod, new object[] { "ooSetupVersion" });
				return (string)ooVersion;
			}
			finally {
				if (propertyAccess != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(propertyAccess);
				if (nodePath != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(nodePath);
				if (configProvider != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(configProvider);
			}
		}
	}
	
	/// <summary>
	/// Builds a PropertyValue struct through the bridge. Collection values are converted
	/// recursively, so a nested dictionary becomes a nested PropertyValue array.
	/// </summary>
	private object CreateProperty(string propertyName, object propertyValue) {
		// create a property
		object property = Invoke(ServiceManager, "Bridge_GetStruct", BindingFlags.InvokeMethod, new object [] { "com.sun.star.beans.PropertyValue" });
		if (property == null) throw PDFException.Create("Failed to create an OpenOffice.org property.");
		// name it
		Invoke(property, "Name", BindingFlags.SetProperty, new object [] { propertyName });
		// create a value
		ICollection collection = propertyValue as ICollection;
		object value = collection == null ? propertyValue : CreatePropertyArray(collection);
		try {
			// set its value
			Invoke(property, "Value", BindingFlags.SetProperty, new object [] { value });
		}
		finally {
			// The converted array is released once assigned; a plain value belongs to the caller
			// and is left alone.
			if (collection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(value);
		}
		return property;
	}
	
	/// <summary>
	/// Turns each dictionary entry into a PropertyValue named by key.ToString(); other collections
	/// are copied as plain objects. Both are wrapped in a bridge value typed as a PropertyValue
	/// array.
	/// </summary>
	private object CreatePropertyArray(ICollection collection) {
		object[] elements = null;
		bool typed = true;
		try {
			int elementIndex = 0;
			IDictionary dictionary = collection as IDictionary;
			System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, object>> stringObjectGenericCollection = collection as System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, object>>;
			System.Collections.Generic.ICollection<DictionaryEntry> dictionaryEntryGenericCollection = collection as System.Collections.Generic.ICollection<DictionaryEntry>;
			System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<object, object>> objectObjectGenericCollection = collection as System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<object, object>>;
			// IDictionary is tested first, so Dictionary<string, object>, which also implements
			// the generic pair collection, takes this branch.
			if (dictionary != null) {
				// create an OO structure with these properties
				elements = new object[dictionary.Count];
				foreach (DictionaryEntry entry in dictionary) elements[elementIndex++] = CreateProperty(entry.Key.ToString(), entry.Value);
			}
			else if (stringObjectGenericCollection != null) {
				elements = new object[stringObjectGenericCollection.Count];
				foreach (System.Collections.Generic.KeyValuePair<string, object> entry in stringObjectGenericCollection) elements[elementIndex++] = CreateProperty(entry.Key, entry.Value);
			}
			else if (dictionaryEntryGenericCollection != null) {
				elements = new object[dictionaryEntryGenericCollection.Count];
				foreach (DictionaryEntry entry in dictionaryEntryGenericCollection) elements[elementIndex++] = CreateProperty(entry.Key.ToString(), entry.Value);
			}
			else if (objectObjectGenericCollection != null) {
				elements = new object[objectObjectGenericCollection.Count];
				foreach (System.Collections.Generic.KeyValuePair<object, object> entry in objectObjectGenericCollection) elements[elementIndex++] = CreateProperty(entry.Key.ToString(), entry.Value);
			}
			else {
				// this is not a property dictionary, do a simple conversion to an object array
				typed = false;
				// An object array is reused as is rather than copied; typed is false, so the
				// finally block will not release the caller's elements.
				elements = collection as object[];
				if (elements == null) {
					elements = new object[collection.Count];
					collection.CopyTo(elements, 0);
				}
			}
			// create the OO value array and fill it with the properties
			object result = Invoke(ServiceManager, "Bridge_GetValueObject", BindingFlags.InvokeMethod, null);
			if (result == null) throw PDFException.Create("Failed to create an OpenOffice.org value property.");
			Invoke(result, "set", BindingFlags.InvokeMethod, new object[] { "[]com.sun.star.beans.PropertyValue", elements });
			return result;
		}
		finally {
			// Only elements made by CreateProperty are released, including when set or
			// Bridge_GetValueObject throws.
			if (typed && elements != null) for (int elementIndex = 0; elementIndex < elements.Length; elementIndex++) {
				if (elements[elementIndex] != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(elements[elementIndex]);
			}
		}
	}

	/// <summary>
	/// Late-binds by name through Type.InvokeMember. Exceptions from the target arrive wrapped in
	/// TargetInvocationException, which ConvertDocument unwraps.
	/// </summary>
	private static object Invoke(object obj, string method, BindingFlags binding, params object[] parameters) {
		return obj.GetType().InvokeMember(method, binding, null, obj, parameters);
	}
	
	public string GetFileType(string fileName) {
		string fileUrl = GetFileUrl(fileName);
		object typeName = null;
		object typeDetect = null;
		object urlProperty = null;
		bool lockTaken = false;
		try {
			// WaitOne blocks with no timeout. lockTaken ensures the finally block releases only a
			// mutex actually held.
			lockTaken = this.mMutex.WaitOne();
			// build the URL property
			urlProperty = CreateProperty("URL", fileUrl);
			// build the querying arguments, setting a true preference to deep detection
			object[] parameters = { new object[] { urlProperty }, true };
			// create the Type Detection object
			typeDetect = Invoke(ServiceManager, "createInstance", BindingFlags.InvokeMethod, new object[] {
					"com.sun.star.document.TypeDetection" });
			// Returns null when the detection service cannot be created.
			if (typeDetect == null) return null;
			typeName = Invoke(typeDetect, "queryTypeByDescriptor", BindingFlags.InvokeMethod, parameters);
			// A non-string result yields null; a COM result is still released in the finally
			// block.
			return typeName as string;
		} finally {
			if (typeName != null && System.Runtime.InteropServices.Marshal.IsComObject(typeName)) System.Runtime.InteropServices.Marshal.ReleaseComObject(typeName);
			if (typeDetect != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(typeDetect);
			if (urlProperty != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(urlProperty);
			if (lockTaken) this.mMutex.ReleaseMutex();
		}
	}
	
	/// <summary>
	/// A null input gives DateTime.MinValue. Each field is unboxed as short, so any other boxed
	/// type throws InvalidCastException. Hundredths become milliseconds: 45 becomes 450 ms.
	/// </summary>
	public DateTime OODateTime2DateTime(object ooDateTime) {
		if (ooDateTime == null) return new DateTime();
		object year = Invoke(ooDateTime, "Year", BindingFlags.GetProperty, null);
		object month = Invoke(ooDateTime, "Month", BindingFlags.GetProperty, null);
		object day = Invoke(ooDateTime, "Day", BindingFlags.GetProperty, null);
		object hour = Invoke(ooDateTime, "Hours", BindingFlags.GetProperty, null);
		object minute = Invoke(ooDateTime, "Minutes", BindingFlags.GetProperty, null);
		object second = Invoke(ooDateTime, "Seconds", BindingFlags.GetProperty, null);
		object hundredth = Invoke(ooDateTime, "HundredthSeconds", BindingFlags.GetProperty, null);
		return new DateTime((short)year, (short)month, (short)day, (short)hour, (short)minute, (short)second, 10 * (short)hundredth);
	}
	
	/// <summary>
	/// The empty catch swallows every failure, including a timeout kill, so the caller gets
	/// whatever fields were filled before the error.
	/// </summary>
	public Info GetDocumentInfo(string fileName) {

		string fileUrl = GetFileUrl(fileName);
		Info info = new Info();
		object descriptor = null;
		object doc = null;
		System.Threading.Timer timeout = null;
		bool lockTaken = false;
		TimeoutInfo timeInfo = new TimeoutInfo();
		
		try{
			lockTaken = this.mMutex.WaitOne();
			// setup timeout
			timeout = new System.Threading.Timer(new TimerCallback(TimeoutHandler), timeInfo, mTimeout, mTimeout);
			// attempt to open file in OO
			doc = OpenDocument(fileUrl);
			if (doc == null) return info;
			descriptor = Invoke(doc, "getDocumentInfo", BindingFlags.InvokeMethod, null);
			if (descriptor == null) return info;
			// read the info into a structure
			info.Author = Invoke(descriptor, "Author", BindingFlags.GetProperty, null) as string;
			info.CreationDate = OODateTime2DateTime(Invoke(descriptor, "CreationDate", BindingFlags.GetProperty, null));
			info.Title = Invoke(descriptor, "Title", BindingFlags.GetProperty, null) as string;
			info.Subject = Invoke(descriptor, "Subject", BindingFlags.GetProperty, null) as string;
			info.Description = Invoke(descriptor, "Description", BindingFlags.GetProperty, null) as string;
			info.Keywords = Invoke(descriptor, "Keywords", BindingFlags.GetProperty, null) as string;
			info.MIMEType = Invoke(descriptor, "MIMEType", BindingFlags.GetProperty, null) as string;
			info.ModifiedBy = Invoke(descriptor, "ModifiedBy", BindingFlags.GetProperty, null) as string;
			info.ModifyDate = OODateTime2DateTime(Invoke(descriptor, "ModifyDate", BindingFlags.GetProperty, null));
		} catch {
		} finally {
			// cleanup OO resources
			if (descriptor != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(descriptor);
			// The document is closed before the timer is stopped, so a hung close is still covered
			// by the timeout.
			if (doc != null) CloseDocument(doc);
			// finish timeout
			if (timeout != null) {
				// ConversionComplete is set before disposing the timer so a tick already queued
				// does nothing. If the handler already ran, the code waits up to 5 seconds for its
				// event before closing it.
				timeInfo.ConversionComplete = true;
				timeout.Dispose();
				if (timeInfo.TimerEvent != null && timeInfo.TimerEvent.WaitOne(5000, false)) timeInfo.TimerEvent.Close();
			}
			if (lockTaken) this.mMutex.ReleaseMutex();
		}

		return info;
	}
	
	/// <summary>
	/// Per-call state shared between the operation thread and the timer thread; the fields are
	/// volatile because both threads read them without a common lock.
	/// </summary>
	private sealed class TimeoutInfo {
		public volatile bool ConversionComplete = false;
		public volatile System.Threading.AutoResetEvent TimerEvent;
	}
	
	private void TimeoutHandler(object info) {
		TimeoutInfo timeInfo = (TimeoutInfo)info;
		lock (timeInfo) {
			// double checked lock to prevent entering on a completed operation and to create the event before deciding on operation status
			if (timeInfo.TimerEvent == null && !timeInfo.ConversionComplete) {
				timeInfo.TimerEvent = new System.Threading.AutoResetEvent(false);
				// ConversionComplete is checked again after the event exists, so an operation
				// finishing in between is not killed.
				if (!timeInfo.ConversionComplete) KillOpenOffice();
				// always set the event to prevent the main thread resources from being released until after we close the file
				timeInfo.TimerEvent.Set();
			}
		}
	}

	/// <summary>
	/// Looks only at the first soffice.bin process found. A successful kill stops and clears the
	/// shared timer; a failed kill leaves it ticking.
	/// </summary>
	private void CheckMemoryHandler(object info) {
		lock (typeof(OpenOfficeDocument)) {
			// check for memory excess when no more objects are used
			if (OpenOfficeDocument.sObjectCount == 0) {
				Process[] processes = Process.GetProcessesByName("soffice.bin");
				if (processes.Length > 0) {
					long workingSetMB = processes[0].WorkingSet64 / 1024 / 1024;
					if (workingSetMB > OpenOfficeDocument.sMemoryLimitMB && KillOpenOffice()) {
						OpenOfficeDocument.sMemoryCheck.Dispose();
						OpenOfficeDocument.sMemoryCheck = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads into a new "_blank" frame with Hidden set, so no window appears. The property is
	/// released whether or not loading throws.
	/// </summary>
	private object OpenDocument(string inUrl) {
		// create the property to hide the document
		object property = CreateProperty("Hidden", true);
		try {
			// create the arguments to open the sheet
			object[] parameters = { inUrl, // file to open
						"_blank", // frame name (special)
						0, // search parameter (ignored for anything but _self)
						new object [] { property } // array of input properties
			};
			return Invoke(Desktop, "loadComponentFromUrl", BindingFlags.InvokeMethod, parameters);
		}
		finally {
			System.Runtime.InteropServices.Marshal.ReleaseComObject(property);
		}
	}
	
	/// <summary>
	/// Errors from close(true) are ignored, but the COM reference is always released.
	/// </summary>
	private void CloseDocument(object doc) {
		object[] closing = { true };
		try {
			try {
				Invoke(doc, "close", BindingFlags.InvokeMethod, closing);
			} catch {
			}
		} finally {
			System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
		}
	}
	
	/// <summary>
	/// Runs open, filter selection and storeToUrl under the mutex and the timeout timer. Reflection
	/// wrapper exceptions are unwrapped so the caller sees the inner error.
	/// </summary>
	public void ConvertDocument(string inputFilePath, string outputFilePath) {
		// convert to open office URL format
		string inputFileUrl = GetFileUrl(inputFilePath);
		string outputFileUrl = GetFileUrl(outputFilePath);
		object[] storeFilterProperties = null;
		object doc = null;
		System.Threading.Timer timeout = null;
		bool lockTaken = false;
		TimeoutInfo timeInfo = new TimeoutInfo();
		
		try {
			lockTaken = this.mMutex.WaitOne();
			// setup timeout
			timeout = new System.Threading.Timer(new TimerCallback(TimeoutHandler), timeInfo, this.mTimeout, this.mTimeout);
			// attempt to open file in OO
			doc = OpenDocument(inputFileUrl);
			// A null load result becomes a PDFException; the finally block still stops the timer
			// and releases the mutex.
			if (doc == null) throw PDFException.Create("Failed to open an OpenOffice.org document.");
			// create storage filter property array
			storeFilterProperties = new object[] {
				CreateProperty("FilterName", GetFilterName(doc)),
				CreateProperty("Overwrite", true),
				CreateProperty("FilterData", this.Parameters),
			};
			// store the document
			object[] storing = { outputFileUrl, storeFilterProperties };
			// Overwrite true replaces an existing output file. FilterData comes from Parameters,
			// which falls back to the defaults.
			Invoke(doc, "storeToUrl", BindingFlags.InvokeMethod, storing);
		}
		catch (TargetInvocationException ex) {
			throw ex.InnerException != null ? ex.InnerException : ex;
		}
		catch (TargetParameterCountException ex) {
			throw ex.InnerException != null ? ex.InnerException : ex;
		}
		catch (TargetException ex) {
			throw ex.InnerException != null ? ex.InnerException : ex;
		}
		finally {
			// release property array
			if (storeFilterProperties != null) {
				// Each filter property is released even when storing failed.
				for (int index = 0; index < storeFilterProperties.Length; index++) {
					if (storeFilterProperties[index] != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(storeFilterProperties[index]);
				}
			}
			// cleanup OO resources
			if (doc != null) CloseDocument(doc);
			// finish timeout
			if (timeout != null) {
				timeInfo.ConversionComplete = true;
				timeout.Dispose();
				if (timeInfo.TimerEvent != null && timeInfo.TimerEvent.WaitOne(5000, false))
					timeInfo.TimerEvent.Close();
			}
			if (lockTaken) this.mMutex.ReleaseMutex();
		}
	}

	/// <summary>
	/// The first listed service the document supports wins. A document supporting both WebDocument
	/// and TextDocument gets writer_web_pdf_Export because the web service is checked first. With
	/// no match the result is writer_pdf_Export. services and filters are paired by index and must
	/// stay aligned.
	/// </summary>
	private string GetFilterName(object document) {
		string result = "writer_pdf_Export";
		string[] services = { // service names to query
			"com.sun.star.presentation.PresentationDocument",
			"com.sun.star.sheet.SpreadsheetDocument",
			"com.sun.star.text.WebDocument",
			"com.sun.star.text.GlobalDocument",
			"com.sun.star.text.TextDocument",
			"com.sun.star.drawing.DrawingDocument",
			"com.sun.star.formula.FormulaProperties",
			"com.sun.star.chart.ChartDocument"
		};
		string[] filters = { // filter names corresponding to service names
			"impress_pdf_Export",
			"calc_pdf_Export",
			"writer_web_pdf_Export",
			"writer_globaldocument_pdf_Export",
			"writer_pdf_Export",
			"draw_pdf_Export",
			"math_pdf_Export",
			"chart_pdf_Export",
		};
		object[] parameter = new object[1];
		for (int index = 0; index < services.Length; index++) {
			parameter[0] = services[index];
			object serviceResult = Invoke(document, "SupportsService", BindingFlags.InvokeMethod, parameter);
			if (serviceResult != null && (bool)serviceResult) {
				result = filters[index];
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Returns false when terminate threw; Dispose ignores the result. The lock on this matches the
	/// locks in ServiceManager and Desktop.
	/// </summary>
	private bool FinalizeOO() {
		bool result = true;
		lock (this) {
			// on destroy, terminate OO
			if (mDesktop != null) {
				// sometimes the terminate call throws an exception, but it does take effect
				try { Invoke(mDesktop, "terminate", BindingFlags.InvokeMethod); } catch { result = false; };
				System.Runtime.InteropServices.Marshal.ReleaseComObject(mDesktop);
				mDesktop = null;
			}
			// release remaining OO resources
			if (mServiceManager != null) {
				System.Runtime.InteropServices.Marshal.ReleaseComObject(mServiceManager);
				mServiceManager = null;
			}
			if (mMutex != null) {
				mMutex.Close();
				mMutex = null;
			}
		}
		// report result
		return result;
	}
	
	/// <summary>
	/// Kills every soffice and soffice.bin process on the machine, not only ones this class
	/// started. Any exception stops the loop and returns false.
	/// </summary>
	private static bool KillOpenOffice() {
		bool result = true;
		try {
			Process[] processes = Process.GetProcessesByName("soffice");
			foreach (Process process in processes) process.Kill();
			processes = Process.GetProcessesByName("soffice.bin");
			foreach (Process process in processes) process.Kill();
		}
		catch { result = false; }
		return result;
	}
	
	/// <summary>
	/// Falls back to the path as given if XPath.GetFullPath fails. Backslashes become forward
	/// slashes before encoding, so \\server\share\f.doc is encoded from //server/share/f.doc and
	/// prefixed with "file:".
	/// </summary>
	private static string GetFileUrl(string path) {
		// try to make the path fully qualified
		try { path = XPath.GetFullPath(path); }
		catch {}
		// special case for UNC paths
		if (path.Length > 2 && path[0] == '\\' && path[1] == '\\' && path[2] != '\\')
			return "file:" + HttpUtils.UrlPathEncode(path.Replace('\\', '/'));
		// normal file has extra '//' for root
		return "file:///" + HttpUtils.UrlPathEncode(path.Replace('\\', '/'));
	}

}

}
