/*
 * Drives an OpenOffice.org installation through its COM automation bridge to convert documents to
 * PDF, detect file types and read document metadata. Every call into the office goes through
 * reflection-based late binding, and UNO PropertyValue structs and property arrays are built from
 * .NET values and dictionaries, with the COM objects created here released in finally blocks. The
 * public operations take a named mutex so only one caller talks to the office process at a time,
 * and arm a timer that kills the office processes if the work outlasts ProcessingTimeout. A static
 * timer, started by the first instance, kills the office process when no instances exist and its
 * working set exceeds a memory limit. The service manager and desktop objects are created lazily
 * per instance and torn down on Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Security.Permissions;

namespace WebAlvetor.ABCpdf7.Internal
{
    internal sealed class OfficeDocument : IDisposable
    {
        /// <summary>
        /// Number of live, undisposed instances, changed only under the lock on
        /// typeof(OfficeDocument); the memory check acts only when it is zero.
        /// </summary>
        private static int sObjectCount = 0;
        /// <summary>
        /// Working-set ceiling in megabytes for soffice.bin; the first constructor overwrites it
        /// with the free memory it observes, so 900 applies only if that counter cannot be read.
        /// </summary>
        private static int sMemoryLimitMB = 900;
        /// <summary>
        /// Shared memory-check timer; it is set back to null after a successful kill so that the
        /// next constructor starts a new one.
        /// </summary>
        private static Timer sMemoryCheck = null;
        internal bool mDisposed = false;
        private object mServiceManager = null;
        private object mDesktop = null;
        /// <summary>
        /// Set from the ProgID lookup alone; no COM object is created to decide it.
        /// </summary>
        private bool mAvailable;

        private ListDictionary mParameters = null;
        public static ListDictionary GetDefaultParameters()
        {
            ListDictionary result = new ListDictionary();
            result["UseLosslessCompression"] = true;
            result["Quality"] = 90;
            result["ReduceImageResolution"] = false;
            result["MaxImageResolution"] = 72;
            result["UseTaggedPDF"] = true;
            result["ExportNotes"] = true;
            result["ExportNotesPages"] = false;
            result["UseTransitionEffects"] = true;
            result["FormsType"] = 0;

            return result;
        }
        /// <summary>
        /// Default limit for one open-and-process operation before the timeout handler kills the
        /// office processes.
        /// </summary>
        private TimeSpan mTimeout = TimeSpan.FromMinutes(10.0);
        /// <summary>
        /// A named mutex is shared system-wide, so every instance, and any process opening the same
        /// name, waits on the same lock.
        /// </summary>
        private Mutex mMutex = new System.Threading.Mutex(false, "WebAlvetor.ABCpdf7.Internal.OfficeDocument");

        /// <summary>
        /// Checks availability, then counts the instance and starts the static memory timer if none
        /// is running.
        /// </summary>
        public OfficeDocument()
        {
            try
            {
                Type type = Type.GetTypeFromProgID("com.sun.star.ServiceManager");
                mAvailable = type != null;
            }
            catch
            {
                mAvailable = false;
            }

            // The type lock guards sObjectCount and sMemoryCheck against the timer callback and
            // other constructors and disposals.
            lock (typeof(OfficeDocument))
            {
                sObjectCount++;
                if (sMemoryCheck == null)
                {
                    PerformanceCounter counter = null;
                    try
                    {
                        counter = new PerformanceCounter("Memory", "Available MBytes");
                        sMemoryLimitMB = (int)counter.NextValue();
                    }
                    catch { }
                    finally { if (counter != null) { counter.Dispose(); } }

                    TimeSpan checkInterval = TimeSpan.FromSeconds(15.0);
                    // Both the first fire and the repeat are 15 seconds, so the first check runs
                    // 15 seconds after the first instance is built.
                    sMemoryCheck = new Timer(CheckMemoryHandler, null, checkInterval, checkInterval);
                }
            }
        }

        ~OfficeDocument()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Call dispose manually if you want to release OS resources
        /// at a deterministic point in the calling code.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // The mDisposed flag under the type lock makes a second Dispose, or the finalizer
            // after Dispose, do nothing and keeps the count decremented exactly once.
            lock (typeof(OfficeDocument))
            {
                if (!mDisposed)
                {
                    mDisposed = true;
                    // Runs for both Dispose and the finalizer, because the disposing flag is not
                    // consulted.
                    FinalizeOO();
                    sObjectCount--;
                }
            }
            // Keeps the instance reachable until the teardown above has finished.
            GC.KeepAlive(this);
        }

        public bool Available
        {
            get { return mAvailable; }
        }

        public ListDictionary Parameters
        {
            // Setting null makes the next read recreate the defaults; the returned dictionary is
            // live, so edits to it change the FilterData of later conversions.
            get
            {
                if (mParameters == null) { mParameters = GetDefaultParameters(); }
                return mParameters;
            }
            set { mParameters = value; }
        }

        /// <summary>
        /// Creates an OpenOffice.org PropertyValue object for the
        /// named property.
        /// </summary>
        private object CreateProperty(string propertyName, object propertyValue)
        {
            // Bridge_GetStruct asks the bridge for an empty struct of the named UNO type, which is
            // then filled through late-bound property setters.
            object result = Invoke(this.ServiceManager, "Bridge_GetStruct",
                BindingFlags.InvokeMethod, "com.sun.star.beans.PropertyValue");
            if (result == null)
            {
                throw PDFException.Create("Failed to create an OpenOffice.org property.");
            }

            Invoke(result, "Name", BindingFlags.SetProperty, propertyName);

            // Strings are not ICollection, so only dictionaries, arrays and other collections
            // become a nested property array; a nested dictionary therefore yields a PropertyValue
            // whose Value is itself a PropertyValue sequence.
            ICollection collection = propertyValue as ICollection;
            object value = (collection == null) ? propertyValue : CreatePropertyArray(collection);
            try { Invoke(result, "Value", BindingFlags.SetProperty, value); }
            finally { if (collection != null) { Marshal.ReleaseComObject(value); } }

            return result;
        }

        /// <summary>
        /// Creates an array of OpenOffice.org PropertyValues from a dictionary.
        /// </summary>
        private object CreatePropertyArray(ICollection collection)
        {
            object[] properties = null;
            // Records whether this method created the elements, so only those are released
            // afterwards; plain collections pass caller-owned items through untouched.
            bool isCreateProperty = true;
            try
            {
                int index = 0;
                if (collection is IDictionary)
                {
                    // Handle hashtables and dictionary/dictionary entries.
                    properties = new object[collection.Count];
                    // Each key becomes a property Name via ToString and each value goes back
                    // through CreateProperty, so nesting recurses to any depth.
                    foreach (DictionaryEntry entry in (IDictionary)collection)
                    {
                        properties[index++] = CreateProperty(entry.Key.ToString(), entry.Value);
                    }
                }
                else if (collection is ICollection<KeyValuePair<string, object>>)
                {
                    properties = new object[collection.Count];
                    foreach (KeyValuePair<string, object> entry in (ICollection<KeyValuePair<string, object>>)collection)
                    {
                        properties[index++] = CreateProperty(entry.Key, entry.Value);
                    }
                }
                else if (collection is ICollection<DictionaryEntry>)
                {
                    properties = new object[collection.Count];
                    foreach (DictionaryEntry entry in (ICollection<DictionaryEntry>)collection)
                    {
                        properties[index++] = CreateProperty(entry.Key.ToString(), entry.Value);
                    }
                }
                else if (collection is ICollection<KeyValuePair<object, object>>)
                {
                    properties = new object[collection.Count];
                    foreach (KeyValuePair<object, object> entry in (ICollection<KeyValuePair<object, object>>)collection)
                    {
                        properties[index++] = CreateProperty(entry.Key.ToString(), entry.Value);
                    }
                }
                else
                {
                    // Anything else is passed as its elements, reusing an object[] directly or
                    // copying other collections into a new array.
                    isCreateProperty = false;
                    properties = collection as object[];
                    if (properties == null)
                    {
                        properties = new object[collection.Count];
                        collection.CopyTo(properties, 0);
                    }
                }

                object value = Invoke(ServiceManager, "Bridge_GetValueObject",
                    BindingFlags.InvokeMethod, null);
                if (value == null)
                {
                    throw PDFException.Create("Failed to create an OpenOffice.org value property.");
                }

                // Setting the value object with the explicit type name makes the bridge send a
                // typed PropertyValue sequence instead of a generic array.
                Invoke(value, "set", BindingFlags.InvokeMethod, "[]com.sun.star.beans.PropertyValue", properties);

                return value;
            }
            finally
            {
                // The finally runs on success as well, because once the sequence is set the
                // individual structs are no longer needed.
                if (isCreateProperty && properties != null)
                {
                    for (int i = 0; i < properties.Length; i++)
                    {
                        if (properties[i] != null)
                        {
                            Marshal.ReleaseComObject(properties[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls the specified method on the specified com object.
        /// </summary>
        private static object Invoke(object obj, string method, BindingFlags binding, params object[] parameters)
        {
            // Members are resolved at run time by name, so a misspelt member or wrong argument
            // count fails only when called.
            return obj.GetType().InvokeMember(method, binding | BindingFlags.Default, null, obj, parameters);
        }

        /// <summary>
        /// Asks the office TypeDetection service for the type name of the file at the given path;
        /// returns null if the service cannot be created or the answer is not a string.
        /// </summary>
        public string GetFileType(string fileName)
        {
            string url = GetFileUrl(fileName);

            object params_ = null;
            object detectionService = null;
            object property = null;
            bool lockObtained = false;
            try
            {   // If multiple threads try to use OO at the same time it crashes.
                // The mutex is named, so all instances share it and calls are serialized
                // across instances. The owning thread may re-enter it.
                lockObtained = mMutex.WaitOne();
                property = CreateProperty("URL", url);
                // The descriptor is a one-element PropertyValue array holding the URL, followed by
                // a boolean flag.
                object[] parameters = new object[] { new object[] { property }, true };
                detectionService = Invoke(ServiceManager, "createInstance",
                    BindingFlags.InvokeMethod, "com.sun.star.document.TypeDetection");
                if (detectionService == null) { return null; }
                params_ = Invoke(detectionService, "queryTypeByDescriptor", BindingFlags.InvokeMethod, parameters);

                return params_ as string;
            }
            finally
            {
                if (params_ != null && Marshal.IsComObject(params_)) { Marshal.ReleaseComObject(params_); }
                if (detectionService != null) { Marshal.ReleaseComObject(detectionService); }
                if (property != null) { Marshal.ReleaseComObject(property); }
                if (lockObtained) { mMutex.ReleaseMutex(); }
            }
        }

        /// <summary>
        /// Converts an OOo Style DateTime structure into a .Net DateTime structure.
        /// </summary>
        public DateTime OODateTime2DateTime(object ooDateTime)
        {
            // A null struct yields DateTime.MinValue instead of throwing.
            if (ooDateTime == null) { return new DateTime(); }
            object year = Invoke(ooDateTime, "Year", BindingFlags.GetProperty, null);
            object month = Invoke(ooDateTime, "Month", BindingFlags.GetProperty, null);
            object day = Invoke(ooDateTime, "Day", BindingFlags.GetProperty, null);
            object hours = Invoke(ooDateTime, "Hours", BindingFlags.GetProperty, null);
            object minutes = Invoke(ooDateTime, "Minutes", BindingFlags.GetProperty, null);
            object seconds = Invoke(ooDateTime, "Seconds", BindingFlags.GetProperty, null);
            object hundredthSeconds = Invoke(ooDateTime, "HundredthSeconds", BindingFlags.GetProperty, null);

            // Each field arrives boxed as a short and must be unboxed as short before widening;
            // hundredths become milliseconds, e.g. 45 becomes 450 ms. A year of 0 or any
            // out-of-range field makes the DateTime constructor throw.
            return new DateTime((int)(short)year, (int)(short)month, (int)(short)day,
                (int)(short)hours, (int)(short)minutes, (int)(short)seconds,
                10 * (short)hundredthSeconds);
        }

        public sealed class Info
        {
            public string Author = "";
            public DateTime CreationDate;
            public string Title = "";
            public string Subject = "";
            public string Description = "";
            public string Keywords = "";
            public string MIMEType = "";
            public DateTime ModifyDate;
            public string ModifiedBy = "";
        }

        /// <summary>
        /// Opens the document hidden and copies its metadata into an Info; on any failure it
        /// returns whatever fields were filled so far.
        /// </summary>
        public Info GetDocumentInfo(string fileName)
        {
            string url = GetFileUrl(fileName);

            OfficeDocument.Info result = new OfficeDocument.Info();
            object documentInfo = null;
            object document = null;
            Timer timeoutTimer = null;
            TimeoutInfo info = new TimeoutInfo();
            bool lockObtained = false;
            try
            {
                // If multiple threads try to use OO at the same time it crashes.
                lockObtained = mMutex.WaitOne();
                // The timer fires first after ProcessingTimeout and then at the same period, but
                // the handler acts only once per TimeoutInfo.
                timeoutTimer = new Timer(this.TimeoutHandler, info, ProcessingTimeout, ProcessingTimeout);
                document = OpenDocument(url);
                if (document == null) { return result; }
                documentInfo = Invoke(document, "getDocumentInfo", BindingFlags.InvokeMethod, null);
                if (documentInfo == null) { return result; }

                // The "as string" casts leave a field null, not empty, when the office returns a
                // non-string.
                result.Author = Invoke(documentInfo, "Author", BindingFlags.GetProperty, null) as string;
                result.CreationDate = this.OODateTime2DateTime(Invoke(documentInfo, "CreationDate", BindingFlags.GetProperty, null));
                result.Title = Invoke(documentInfo, "Title", BindingFlags.GetProperty, null) as string;
                result.Subject = Invoke(documentInfo, "Subject", BindingFlags.GetProperty, null) as string;
                result.Description = Invoke(documentInfo, "Description", BindingFlags.GetProperty, null) as string;
                result.Keywords = Invoke(documentInfo, "Keywords", BindingFlags.GetProperty, null) as string;
                result.MIMEType = Invoke(documentInfo, "MIMEType", BindingFlags.GetProperty, null) as string;
                result.ModifiedBy = Invoke(documentInfo, "ModifiedBy", BindingFlags.GetProperty, null) as string;
                result.ModifyDate = this.OODateTime2DateTime(Invoke(documentInfo, "ModifyDate", BindingFlags.GetProperty, null));
            }
            catch { }
            finally
            {
                if (documentInfo != null) { Marshal.ReleaseComObject(documentInfo); }
                if (document != null) { CloseDocument(document); }
                if (timeoutTimer != null)
                {   // Disable timer
                    // Flagging completion before disposing the timer stops a late callback from
                    // killing the office; if a callback already started, the wait lets it finish
                    // before the mutex is released.
                    info.ConversionComplete = true;
                    timeoutTimer.Dispose();
                    if (info.TimerEvent != null)
                    {   // Wait for completion signal
                        // The event is closed only if it was signaled within 5 seconds.
                        if (info.TimerEvent.WaitOne(5000, false)) { info.TimerEvent.Close(); }
                    }
                }
                if (lockObtained) { mMutex.ReleaseMutex(); }
            }
            return result;
        }

        /// <summary>
        /// Timer callback that kills all office processes once per operation if that operation is
        /// still running.
        /// </summary>
        private void TimeoutHandler(object info)
        {
            TimeoutInfo timeoutInfo = (TimeoutInfo)info;
            lock (timeoutInfo)
            {
                if (timeoutInfo.TimerEvent == null && !timeoutInfo.ConversionComplete)
                {
                    // Creating the event under the lock marks that the kill has been claimed, so
                    // later fires of the periodic timer skip it and the waiting finally block
                    // knows to wait.
                    timeoutInfo.TimerEvent = new AutoResetEvent(false);
                    // Double check in case something completed just before grabbing the lock.
                    if (!timeoutInfo.ConversionComplete) { KillOpenOffice(); }
                    timeoutInfo.TimerEvent.Set();
                }
            }
        }

        // OfficeDocument may use excessive amounts of memory.
        // Check the memory when no instances are running and kill OO.exe.
        private void CheckMemoryHandler(object info)
        {
            lock (typeof(OfficeDocument))
            {
                // Only runs when no instance is alive, so no conversion is in progress while the
                // office is killed.
                if (sObjectCount == 0)
                {
                    Process[] oo = Process.GetProcessesByName("soffice.bin");
                    if (oo.Length > 0)
                    {
                        // Only the first soffice.bin process found is measured; the working set is
                        // converted from bytes to megabytes, e.g. 1,048,576,000 bytes gives 1000
                        // MB.
                        long memoryHWM = oo[0].WorkingSet64 / (1024 * 1024);
                        if (memoryHWM > sMemoryLimitMB && KillOpenOffice())
                        {
                            // Stops checking after a kill; a new timer is started by the next
                            // constructor.
                            sMemoryCheck.Dispose();
                            sMemoryCheck = null;
                        }
                    }
                }
            }
        }

        private object OpenDocument(string inUrl)
        {
            object hiddenProperty = CreateProperty("Hidden", true);
            try
            {
                // Loads into a new frame ("_blank") with search flags 0, and Hidden=true so no
                // office window appears.
                object[] parameters = new object[] { inUrl, "_blank", 0, new object[] { hiddenProperty } };
                object document = Invoke(this.Desktop, "loadComponentFromUrl", BindingFlags.InvokeMethod, parameters);
                return document;
            }
            finally
            {
                Marshal.ReleaseComObject(hiddenProperty);
            }
        }

        private void CloseDocument(object doc)
        {
            object[] parameters = new object[] { true };
            // Passing true hands ownership to the office so it can close the document itself if it
            // is busy; errors are ignored and the COM reference is always released.
            try { Invoke(doc, "close", BindingFlags.InvokeMethod, parameters); }
            catch { }
            finally{ Marshal.ReleaseComObject(doc); }
        }

        /// <summary>
        /// Opens the input document, picks a PDF export filter from its type, and stores it to the
        /// output path, overwriting any existing file.
        /// </summary>
        public void ConvertDocument(string inputFilePath, string outputFilePath)
        {
            string inUrl = GetFileUrl(inputFilePath);
            string outUrl = GetFileUrl(outputFilePath);
            object[] filterParams = null;
            object document = null;
            Timer timeoutTimer = null;
            TimeoutInfo info = new TimeoutInfo();
            bool lockObtained = false;
            try
            {
                // If multiple threads try to use OO at the same time it crashes.
                lockObtained = mMutex.WaitOne();
                timeoutTimer = new Timer(this.TimeoutHandler, info, ProcessingTimeout, ProcessingTimeout);
                document = OpenDocument(inUrl);
                if (document == null) { throw PDFException.Create("Failed to open an OpenOffice.org document."); }

                filterParams = new object[] {CreateProperty("FilterName", GetFilterName(document)),
                                             CreateProperty("Overwrite", true),
                                             CreateProperty("FilterData", this.Parameters)};
                object[] storeParameters = new object[] { outUrl, filterParams };
                object saveResult = Invoke(document, "storeToUrl", BindingFlags.InvokeMethod, storeParameters);
            }
            catch (TargetInvocationException tie) { throw tie.InnerException ?? tie; }
            catch (TargetParameterCountException tie) { throw tie.InnerException ?? tie; }
            catch (TargetException tie) { throw tie.InnerException ?? tie; }
            finally
            {
                if (filterParams != null)
                {
                    for (int n = 0; n < filterParams.Length; n++)
                    {
                        if (filterParams[n] != null)
                        {
                            Marshal.ReleaseComObject(filterParams[n]);
                        }
                    }
                }
                // Cleanup order is filter properties, document, timer, then mutex, so the office
                // is idle before another caller can get in.
                if (document != null) { CloseDocument(document); }
                if (timeoutTimer != null)
                {   // Disable timer
                    info.ConversionComplete = true;
                    timeoutTimer.Dispose();
                    if (info.TimerEvent != null)
                    {   // Wait for completion signal
                        if (info.TimerEvent.WaitOne(5000, false)) { info.TimerEvent.Close(); }
                    }
                }
                if (lockObtained) { mMutex.ReleaseMutex(); }

            }
        }

        /// <summary>
        /// Export filter selection for OOo.
        /// See http://wiki.services.openoffice.org/wiki/API/Tutorial/PDF_export#Output_files
        /// </summary>
        private string GetFilterName(object document)
        {
            // Used when the document supports none of the services listed below.
            string filter = "writer_pdf_Export";   // Default.
            // This array and filterNames are parallel: entry i of one maps to entry i of the
            // other, so they must keep the same length and order.
            string[] serviceNames = new string[] {
                "com.sun.star.presentation.PresentationDocument",
                "com.sun.star.sheet.SpreadsheetDocument",
                "com.sun.star.text.WebDocument",
                "com.sun.star.text.GlobalDocument",
                "com.sun.star.text.TextDocument",
                "com.sun.star.drawing.DrawingDocument",
                "com.sun.star.formula.FormulaProperties",
                "com.sun.star.chart.ChartDocument"};

            string[] filterNames = new string[] {
                "impress_pdf_Export",
                "calc_pdf_Export",
                "writer_web_pdf_Export",
                "writer_globaldocument_pdf_Export",
                "writer_pdf_Export",
                "draw_pdf_Export",
                "math_pdf_Export",
                "chart_pdf_Export"};

            object[] parameters = new object[1];
            // Checking stops at the first supported service, so an entry must precede any broader
            // service it might also match.
            for (int i = 0; i < serviceNames.Length; i++)
            {
                parameters[0] = serviceNames[i];
                object tmp = Invoke(document, "SupportsService", BindingFlags.InvokeMethod, parameters);
                if (tmp != null && (bool)tmp)
                {
                    filter = filterNames[i];
                    break;
                }
            }
            return filter;
        }

        /// <summary>
        /// Terminates the office desktop and releases this instance's COM objects and mutex;
        /// returns false if terminate threw.
        /// </summary>
        private bool FinalizeOO()
        {
            bool result = true;
            // Locks on the instance, the same lock ServiceManager and Desktop use while creating
            // these objects.
            lock (this)
            {
                if (mDesktop != null)
                {
                    try
                    {   // Yes it hangs sometimes.
                        Invoke(mDesktop, "terminate", BindingFlags.InvokeMethod);
                    }
                    catch { result = false; }
                    finally
                    {
                        // The reference is released and cleared even if terminate failed, so
                        // teardown never repeats.
                        Marshal.ReleaseComObject(mDesktop);
                        mDesktop = null;
                    }
                }
                if (mServiceManager != null)
                {
                    Marshal.ReleaseComObject(mServiceManager);
                    mServiceManager = null;
                }
                if (mMutex != null)
                {
                    mMutex.Close();
                    mMutex = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Kills every soffice and soffice.bin process on the machine, not only those this instance
        /// used; the first failure stops the loop and returns false.
        /// </summary>
        private static bool KillOpenOffice()
        {
            bool success = true;
            try
            {
                foreach (Process oo in Process.GetProcessesByName("soffice")) { oo.Kill(); }
                foreach (Process oo in Process.GetProcessesByName("soffice.bin")) { oo.Kill(); }
            }
            catch { success = false; }
            return success;
        }

        public static int MemoryLimitMB
        {
            get { return sMemoryLimitMB; }
            set { sMemoryLimitMB = value; }
        }

        public TimeSpan ProcessingTimeout
        {
            get { return mTimeout; }
            set { mTimeout = value; }
        }

        /// <summary>
        /// An OO.org service manager is a heavyweight COM object.
        /// Create it once and share it when needed.
        /// </summary>
        private object ServiceManager
        {
            get
            {
                // Unlocked fast path; the check is repeated inside the lock so only one caller
                // creates the object.
                if (mServiceManager != null) { return mServiceManager; }

                lock (this)
                {
                    // Make sure someone didn't beat us into the lock.
                    if (mServiceManager != null) { return mServiceManager; }

                    // Create the OO.org service manger object.
                    Type type = Type.GetTypeFromProgID("com.sun.star.ServiceManager");
                    if (type == null) { throw PDFException.Create("Failed to get the OpenOffice.org ServiceManager type."); }
                    try { mServiceManager = Activator.CreateInstance(type); }
                    catch (Exception ex)
                    {
                        if (mServiceManager == null)
                        {
                            // Any other error is rethrown; only an exact match on this message
                            // text gets one retry after 100 ms, and a second failure propagates.
                            if (ex.Message != "The RPC server is unavailable.") { throw; }
                            // Known intermittent error when there are lots of objects.
                            Thread.Sleep(100);
                            mServiceManager = Activator.CreateInstance(type);
                        }
                    }
                    if (mServiceManager == null) { throw PDFException.Create("Failed to create OpenOffice.org ServiceManager."); }
                }
                return mServiceManager;
            }
        }

        /// <summary>
        /// An OO.org desktop is a heavyweight COM object.
        /// Create it once and share it when needed.
        /// </summary>
        private object Desktop
        {
            get
            {
                // Created on first use through the service manager and cached until FinalizeOO
                // releases it.
                lock (this)
                {
                    if (mDesktop == null)
                    {
                        mDesktop = Invoke(this.ServiceManager, "createInstance",
                            BindingFlags.InvokeMethod, "com.sun.star.frame.Desktop");
                    }
                }
                if (mDesktop == null) { throw PDFException.Create("Failed to create OpenOffice.org Desktop."); }
                return mDesktop;
            }
        }

        /// <summary>
        /// Gets the OpenOffice version as an int.  If the version cannot be parsed
        /// then the return value is 0.
        /// </summary>
        private int OpenOfficeMajorVersion
        {
            get
            {
                // Parsing keeps leading whitespace, one optional sign and the following digits,
                // then relies on int.TryParse accepting that form: "3.2.1" gives 3, " 2" gives 2,
                // and "abc" or "-" gives 0.
                string version = OpenOfficeVersion; //private property to get the OO version.
                int index = 0;
                if (version == null) { return 0; }
                for (; index < version.Length; index++)
                {
                    if (!Char.IsWhiteSpace(version[index])) { break; }
                }
                if (index >= version.Length) { return 0; }
                if ((version[index] == '-' || version[index] == '+') && ++index >= version.Length) { return 0; }
                while (index < version.Length && version[index] >= '0' && version[index] <= '9')
                {
                    index++;
                }
                int iVer;
                if (!int.TryParse(version.Substring(0, index), out iVer)) { return 0; }
                return iVer;
            }
        }
            
        /// <summary>
        /// Gets the OpenOffice version.
        /// </summary>
        private string OpenOfficeVersion
        {
            get
            {
                object nameAccess = null;
                object arg1 = null;
                object provider = null;
                try
                {   // XConfigurationProvider == https://wiki.openoffice.org/wiki/Documentation/DevGuide/OfficeDev/Tools
                     provider = Invoke(ServiceManager, "createInstance",
                    BindingFlags.InvokeMethod, "com.sun.star.configuration.ConfigurationProvider");
                    if (provider == null) { return null; }
                    // The nodepath argument selects the product setup node in the office
                    // configuration, from which ooSetupVersion is read.
                    arg1 = CreateProperty("nodepath", "/org.openoffice.Setup/Product");
                    nameAccess = Invoke(provider, "createInstanceWithArguments", BindingFlags.InvokeMethod,
                        "com.sun.star.configuration.ConfigurationAccess", new object[] { arg1 });
                    if (nameAccess == null) { return null; }
                    // The direct cast throws if the value is not a string.
                    string version = (string)Invoke(nameAccess, "getByName", BindingFlags.InvokeMethod, "ooSetupVersion");
                    return version;
                }
                finally
                {
                    if (nameAccess != null) { Marshal.ReleaseComObject(nameAccess); }
                    if (arg1 != null) { Marshal.ReleaseComObject(arg1); }
                    if (provider != null) { Marshal.ReleaseComObject(provider); }
                }
            }
        }

        /// <summary>
        /// OO File paths are not "standard" therefore we need to change from the "standard" system used by .Net.
        /// File paths on windows have the following formats and conversions:
        /// e.g. c:\path\test.pdf becomes file:///c:/path/test.pdf
        /// e.g. \\server_name\path\test.pdf has a network server name, and becomes
        /// file://server_name/path/test.pdf.  Known to work on OO.
        /// e.g. \\?\c:\path\test.pdf has a placeholders for a network server name, yet still specifies a local drive.
        /// \\.\c:\path\test.pdf is for physical devices (and therefore is not supported).
        /// </summary>
        [FileIOPermission(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
        private static string GetFileUrl(string path)
        {
            // If GetFullPath fails, the path is used as given.
            try { path = Path.GetFullPath(path); }
            catch { }
            if (path.Length > 2 && path[0] == '\\' && path[1] == '\\' && path[2] != '\\')
            {
                // Don't escape "." @ : $ - _ ! ~ * ' ( ) & = + , ;;but do a few other characters: ` # ^ { } [ ] < > SPACE TAB
                return "file:" + HttpUtility.UrlPathEncode(path.Replace('\\', '/'));
            }
            else
            {
                return @"file:///" + HttpUtility.UrlPathEncode(path.Replace('\\', '/'));
            }
        }

        /// <summary>
        /// State shared between an operation and its timeout callback, which run on different
        /// threads; the fields are volatile so each thread sees the other's writes.
        /// </summary>
        private sealed class TimeoutInfo
        {
            public volatile bool ConversionComplete = false;
            public volatile AutoResetEvent TimerEvent = null;
        }
    }
}
