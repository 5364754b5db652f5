/*
 * Drives an external automation component through late-bound COM calls to run a script against a
 * file, read a document's descriptive properties, or load a document and store it under another
 * path. Each public operation converts its path with ToUrl, takes the instance mutex and lazily
 * obtains the automation and loader objects. It builds property objects with CreateProperty and
 * releases the COM objects it created in a finally block. GetFileInfo and ExecuteCopy also start a
 * timer whose callback kills the external processes if the call runs past the timeout. A static
 * instance count and a shared monitor timer, both guarded by a lock on the type, kill an oversized
 * process while no instance is alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Holds a header and a list of operations; the list constructor leaves Header at its default.
/// </summary>
internal sealed class PendingBatch {
	public KeyCode Header;

	public List<Operation> Items;

	public PendingBatch() {
	}

	public PendingBatch(List<Operation> a) {
		Items = a;
	}
}
internal sealed class ScriptHost : IDisposable
{
	/// <summary>
	/// Count of live instances. The constructor increments it, Dispose decrements it once per
	/// instance, and the monitor timer reads it.
	/// </summary>
	private static int instanceCount = 0;

	/// <summary>
	/// Working-set threshold in megabytes. It is 900 unless the constructor's performance counter
	/// read or SetMemoryLimitMb replaces it.
	/// </summary>
	private static int memoryLimitMb = 900;

	/// <summary>
	/// Shared by all instances. The first constructor that finds it null creates it, and the
	/// monitor nulls it after a successful kill, so a later constructor starts a new one.
	/// </summary>
	private static Timer monitorTimer = null;

	private bool disposed;

	private object automationObject;

	private object loaderObject;

	private bool available;

	private string prefix;

	private ListDictionary settings;

	private TimeSpan timeout;

	/// <summary>
	/// Serializes RunScript, GetFileInfo and ExecuteCopy on this instance. It is unnamed, so it
	/// does not coordinate across processes.
	/// </summary>
	private Mutex mutex;

	public ScriptHost(SessionOptions a) {
		settings = a.Settings;
		timeout = a.Timeout;
		try {
			// Only probes the ProgID. IsAvailable reports the outcome, and a lookup exception
			// counts as unavailable.
			Type type = NativeInterop.GetTypeFromProgId(ManifestStrings.ResolveString(-42241075));
			available = type != null;
		}
		catch {
			available = false;
		}
		lock (typeof(ScriptHost)) {
			instanceCount++;
			if (monitorTimer == null) {
				PerformanceCounter performanceCounter = null;
				try {
					performanceCounter = new PerformanceCounter(ManifestStrings.ResolveString(-42242013), ManifestStrings.ResolveString(-42241988));
					// The first counter sample replaces the limit; any failure leaves the current
					// value in place.
					memoryLimitMb = (int)performanceCounter.NextValue();
				}
				catch {
				}
				finally {
					performanceCounter?.Dispose();
				}
				TimeSpan timeSpan = TimeSpan.FromSeconds(15.0);
				// The first check runs 15 seconds after creation, then every 15 seconds.
				monitorTimer = new Timer(OnMonitorTimer, null, timeSpan, timeSpan);
			}
		}
		mutex = new Mutex();
	}

	~ScriptHost()
	{
		Dispose(false);
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The disposed flag makes repeat calls a no-op, so instanceCount drops only once per instance.
	/// KeepAlive holds the object reachable until the locked release finishes, so the finalizer
	/// cannot start during an explicit Dispose.
	/// </summary>
	private void Dispose(bool a)
	{
		lock (typeof(ScriptHost))
		{
			if (!disposed)
			{
				disposed = true;
				ReleaseObjects();
				instanceCount--;
			}
		}
		GC.KeepAlive(this);
	}

	public static int GetMemoryLimitMb()
	{
		return memoryLimitMb;
	}

	public static void SetMemoryLimitMb(int a)
	{
		memoryLimitMb = a;
	}

	public bool IsAvailable()
	{
		return available;
	}

	public string GetPrefix()
	{
		return prefix;
	}

	public void SetPrefix(string a)
	{
		prefix = a;
	}

	/// <summary>
	/// Creates the default settings on first read when none were supplied or null was set.
	/// </summary>
	public ListDictionary GetSettings()
	{
		if (settings == null)
		{
			settings = SessionOptions.CreateDefaults();
		}
		return settings;
	}

	public void SetSettings(ListDictionary a)
	{
		settings = a;
	}

	public TimeSpan GetTimeout()
	{
		return timeout;
	}

	public void SetTimeout(TimeSpan a)
	{
		timeout = a;
	}

	/// <summary>
	/// Double-checked creation: the unlocked read skips the lock once the object exists, and the
	/// locked re-check stops two threads from both creating it.
	/// </summary>
	private object GetAutomationObject()
	{
		if (automationObject != null)
		{
			return automationObject;
		}
		lock (this)
		{
			if (automationObject != null)
			{
				return automationObject;
			}
			Type type = NativeInterop.GetTypeFromProgId(ManifestStrings.ResolveString(-42241075));
			if (type == null)
			{
				throw CreateException(ManifestStrings.ResolveString(-42242041));
			}
			try
			{
				automationObject = Activator.CreateInstance(type);
			}
			catch (Exception ex)
			{
				// A single retry after 100 ms happens only when the creation error message matches
				// one specific resolved string; any other error is rethrown.
				string message = ex.Message;
				if (automationObject == null)
				{
					if (message != ManifestStrings.ResolveString(-42241981))
					{
						throw;
					}
					Thread.Sleep(100);
					automationObject = Activator.CreateInstance(type);
				}
			}
		}
		// Reached when creation returned null without throwing.
		if (automationObject == null)
		{
			throw CreateException(ManifestStrings.ResolveString(-42241884));
		}
		return automationObject;
	}

	private object GetLoaderObject()
	{
		if (loaderObject != null)
		{
			return loaderObject;
		}
		lock (this)
		{
			if (loaderObject == null)
			{
				// Obtained through a method call on the automation object, so this also forces
				// that object into existence.
				loaderObject = Invoke(GetAutomationObject(), ManifestStrings.ResolveString(-42241810), BindingFlags.InvokeMethod, new object[1] { ManifestStrings.ResolveString(-42241805) });
			}
		}
		if (loaderObject == null)
		{
			throw CreateException(ManifestStrings.ResolveString(-42241840));
		}
		return loaderObject;
	}

	private object CreateProperty(string a, object b)
	{
		// Builds one name/value property object: a method on the automation object creates it,
		// then its name and value properties are set.
		object obj = Invoke(GetAutomationObject(), ManifestStrings.ResolveString(-42240475), BindingFlags.InvokeMethod, new object[1] { ManifestStrings.ResolveString(-42240500) });
		if (obj == null)
		{
			throw CreateException(ManifestStrings.ResolveString(-42240409));
		}
		Invoke(obj, ManifestStrings.ResolveString(-42008641), BindingFlags.SetProperty, new object[1] { a });
		// A non-collection value is set directly; strings are not ICollection, so they take this
		// path. A collection becomes a nested array object, which is released once it has been
		// assigned.
		if (!(b is ICollection a2))
		{
			Invoke(obj, ManifestStrings.ResolveString(-42186180), BindingFlags.SetProperty, new object[1] { b });
		}
		else
		{
			object obj2 = CreatePropertyArray(a2);
			try
			{
				Invoke(obj, ManifestStrings.ResolveString(-42186180), BindingFlags.SetProperty, new object[1] { obj2 });
			}
			finally
			{
				if (a2 != null)
				{
					NativeInterop.ReleaseComObject(obj2);
				}
			}
		}
		return obj;
	}

	/// <summary>
	/// Key/value collections of four shapes become arrays of nested property objects built by
	/// recursive CreateProperty calls, so a dictionary {a:1, b:2} becomes two property objects. Any
	/// other collection is used as-is when it is already an object array, and copied element by
	/// element otherwise. The array is then passed into a new automation-side container object,
	/// which is returned.
	/// </summary>
	private object CreatePropertyArray(ICollection a)
	{
		object[] array = null;
		bool flag = true;
		try
		{
			int num = 0;
			if (a is IDictionary dictionary)
			{
				array = new object[dictionary.Count];
				foreach (DictionaryEntry item in dictionary)
				{
					array[num++] = CreateProperty(item.Key.ToString(), item.Value);
				}
			}
			else if (a is ICollection<KeyValuePair<string, object>> collection)
			{
				array = new object[collection.Count];
				foreach (KeyValuePair<string, object> item2 in collection)
				{
					array[num++] = CreateProperty(item2.Key, item2.Value);
				}
			}
			else if (a is ICollection<DictionaryEntry> collection2)
			{
				array = new object[collection2.Count];
				foreach (DictionaryEntry item3 in collection2)
				{
					array[num++] = CreateProperty(item3.Key.ToString(), item3.Value);
				}
			}
			else if (a is ICollection<KeyValuePair<object, object>> collection3)
			{
				array = new object[collection3.Count];
				foreach (KeyValuePair<object, object> item4 in collection3)
				{
					array[num++] = CreateProperty(item4.Key.ToString(), item4.Value);
				}
			}
			else
			{
				flag = false;
				array = a as object[];
				if (array == null)
				{
					array = new object[a.Count];
					a.CopyTo(array, 0);
				}
			}
			object obj = Invoke(GetAutomationObject(), ManifestStrings.ResolveString(-42240342), BindingFlags.InvokeMethod);
			if (obj == null)
			{
				throw CreateException(ManifestStrings.ResolveString(-42240330));
			}
			Invoke(obj, ManifestStrings.ResolveString(-42240257), BindingFlags.InvokeMethod, new object[2] { ManifestStrings.ResolveString(-42240267), array });
			return obj;
		}
		finally
		{
			// Only the nested property objects built here are released; elements of a plain
			// collection belong to the caller and are left untouched.
			if (flag && array != null)
			{
				object[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					if (array2[i] != null)
					{
						NativeInterop.ReleaseComObject(array2[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Late binding through reflection; a null target throws before the member is reached.
	/// </summary>
	private static object Invoke(object a, string b, BindingFlags c, object[] d = null)
	{
		return a.GetType().InvokeMember(b, c, null, a, d);
	}

	/// <summary>
	/// Returns the call's result only when it is a string. It returns null otherwise, and also when
	/// the service object cannot be obtained. Errors propagate after cleanup.
	/// </summary>
	public string RunScript(string a)
	{
		string empty = ToUrl(a);
		object obj = null;
		object obj2 = null;
		object obj3 = null;
		bool flag = false;
		try
		{
			flag = mutex.WaitOne();
			obj3 = CreateProperty(ManifestStrings.ResolveString(-42073020), empty);
			// The call's arguments are an array holding the one URL property, followed by true.
			object[] d = new object[2]
			{
				new object[1] { obj3 },
				true
			};
			obj = Invoke(GetAutomationObject(), ManifestStrings.ResolveString(-42241810), BindingFlags.InvokeMethod, new object[1] { ManifestStrings.ResolveString(-42240222) });
			if (obj == null)
			{
				return null;
			}
			obj2 = Invoke(obj, ManifestStrings.ResolveString(-42240232), BindingFlags.InvokeMethod, d);
			return obj2 as string;
		}
		finally
		{
			// Objects are released in reverse order of acquisition, and the mutex is released only
			// if WaitOne returned true.
			if (obj2 != null)
			{
				NativeInterop.ReleaseComObject(obj2);
			}
			if (obj != null)
			{
				NativeInterop.ReleaseComObject(obj);
			}
			if (obj3 != null)
			{
				NativeInterop.ReleaseComObject(obj3);
			}
			if (flag)
			{
				mutex.ReleaseMutex();
			}
		}
	}

	/// <summary>
	/// A null value gives default(DateTime). Each of the seven properties must come back boxed as a
	/// short, because the unboxing casts fail otherwise. The last one is multiplied by ten to give
	/// milliseconds, so 45 becomes 450 ms.
	/// </summary>
	public DateTime ToDateTime(object a)
	{
		if (a == null)
		{
			return default(DateTime);
		}
		object obj = Invoke(a, ManifestStrings.ResolveString(-42240156), BindingFlags.GetProperty);
		object obj2 = Invoke(a, ManifestStrings.ResolveString(-42240141), BindingFlags.GetProperty);
		object obj3 = Invoke(a, ManifestStrings.ResolveString(-42012064), BindingFlags.GetProperty);
		object obj4 = Invoke(a, ManifestStrings.ResolveString(-42240177), BindingFlags.GetProperty);
		object obj5 = Invoke(a, ManifestStrings.ResolveString(-42240165), BindingFlags.GetProperty);
		object obj6 = Invoke(a, ManifestStrings.ResolveString(-42240171), BindingFlags.GetProperty);
		object obj7 = Invoke(a, ManifestStrings.ResolveString(-42240089), BindingFlags.GetProperty);
		return new DateTime((short)obj, (short)obj2, (short)obj3, (short)obj4, (short)obj5, (short)obj6, (short)obj7 * 10);
	}

	/// <summary>
	/// No error from the load-and-read phase escapes. The empty catch keeps whatever fields were
	/// filled before the failure, and a null load returns the untouched result with empty strings
	/// and default dates. A read that returns a non-string sets that field to null.
	/// </summary>
	public FileInfoResult GetFileInfo(string a)
	{
		string empty = ToUrl(a);
		FileInfoResult result = new FileInfoResult();
		object obj = null;
		object obj2 = null;
		Timer timer = null;
		bool flag = false;
		TimeoutState state = new TimeoutState();
		try
		{
			flag = mutex.WaitOne();
			// The period equals the timeout, so the timer keeps firing until it is disposed, but
			// OnTimeout acts at most once per state.
			timer = new Timer(OnTimeout, state, timeout, timeout);
			obj2 = LoadDocument(empty);
			if (obj2 == null)
			{
				return result;
			}
			obj = Invoke(obj2, ManifestStrings.ResolveString(-42240114), BindingFlags.InvokeMethod);
			if (obj == null)
			{
				return result;
			}
			result.Name = Invoke(obj, ManifestStrings.ResolveString(-42010803), BindingFlags.GetProperty) as string;
			result.CreatedTime = ToDateTime(Invoke(obj, ManifestStrings.ResolveString(-42072681), BindingFlags.GetProperty));
			result.Directory = Invoke(obj, ManifestStrings.ResolveString(-42010767), BindingFlags.GetProperty) as string;
			result.Extension = Invoke(obj, ManifestStrings.ResolveString(-42073034), BindingFlags.GetProperty) as string;
			result.Author = Invoke(obj, ManifestStrings.ResolveString(-42240112), BindingFlags.GetProperty) as string;
			result.Company = Invoke(obj, ManifestStrings.ResolveString(-42010694), BindingFlags.GetProperty) as string;
			result.Product = Invoke(obj, ManifestStrings.ResolveString(-42240026), BindingFlags.GetProperty) as string;
			result.Comments = Invoke(obj, ManifestStrings.ResolveString(-42240015), BindingFlags.GetProperty) as string;
			result.ModifiedTime = ToDateTime(Invoke(obj, ManifestStrings.ResolveString(-42240058), BindingFlags.GetProperty));
		}
		catch
		{
		}
		finally
		{
			if (obj != null)
			{
				NativeInterop.ReleaseComObject(obj);
			}
			if (obj2 != null)
			{
				CloseDocument(obj2);
			}
			if (timer != null)
			{
				// cancelled is set before the timer is disposed, so a callback that starts late
				// skips the kill. If a callback already created the signal, waiting on it for up
				// to 5 seconds lets a running kill finish before the mutex is released.
				state.cancelled = true;
				timer.Dispose();
				if (state.signal != null && state.signal.WaitOne(5000, false))
				{
					state.signal.Close();
				}
			}
			if (flag)
			{
				mutex.ReleaseMutex();
			}
		}
		return result;
	}

	/// <summary>
	/// Runs on a thread-pool thread. The lock and the null-signal check make only the first firing
	/// act. cancelled is checked again after the signal is created, so a cleanup that set it
	/// meanwhile still prevents the kill. The signal is set after the kill so the waiting cleanup
	/// can resume.
	/// </summary>
	private void OnTimeout(object a)
	{
		TimeoutState state = (TimeoutState)a;
		lock (state)
		{
			if (state.signal == null && !state.cancelled)
			{
				state.signal = new AutoResetEvent(initialState: false);
				if (!state.cancelled)
				{
					KillProcesses();
				}
				state.signal.Set();
			}
		}
	}

	/// <summary>
	/// Acts only while no instance is alive, and measures only the first process found. The working
	/// set is divided by 1048576 to get whole megabytes: 1,000,000,000 bytes gives 953, which
	/// exceeds the default 900. After a successful kill the timer stops itself and clears the
	/// shared field.
	/// </summary>
	private void OnMonitorTimer(object a)
	{
		lock (typeof(ScriptHost))
		{
			if (instanceCount == 0) {
				Process[] processesByName = Process.GetProcessesByName(ManifestStrings.ResolveString(-42240041));
				if (processesByName.Length != 0 && processesByName[0].WorkingSet64 / 1048576 > memoryLimitMb && KillProcesses())
				{
					monitorTimer.Dispose();
					monitorTimer = null;
				}
			}
		}
	}

	private object LoadDocument(string a)
	{
		// The single load property is set to true. The load call receives the URL, a fixed string,
		// 0, and an array holding that property.
		object obj = CreateProperty(ManifestStrings.ResolveString(-42032582), true);
		try
		{
			object[] array = new object[4] { a, ManifestStrings.ResolveString(-42240987), 0, new object[1] { obj } };
			return Invoke(GetLoaderObject(), ManifestStrings.ResolveString(-42240970), BindingFlags.InvokeMethod, array);
		}
		finally
		{
			NativeInterop.ReleaseComObject(obj);
		}
	}

	/// <summary>
	/// Closes with true. A close failure is swallowed, but the COM reference is released either
	/// way.
	/// </summary>
	private void CloseDocument(object a)
	{
		object[] array = new object[1] { true };
		try
		{
			Invoke(a, ManifestStrings.ResolveString(-42240995), BindingFlags.InvokeMethod, array);
		}
		catch
		{
		}
		finally
		{
			NativeInterop.ReleaseComObject(a);
		}
	}

	/// <summary>
	/// Unlike GetFileInfo, failures here propagate to the caller after cleanup, and a null load
	/// throws. The store call receives the target URL and three properties: the chosen filter name,
	/// true, and the settings. A dictionary of settings is converted into a nested property array.
	/// </summary>
	public void ExecuteCopy(string a, string b)
	{
		string empty = ToUrl(a);
		string empty2 = ToUrl(b);
		object[] array = null;
		object obj = null;
		Timer timer = null;
		bool flag = false;
		TimeoutState state = new TimeoutState();
		try
		{
			flag = mutex.WaitOne();
			timer = new Timer(OnTimeout, state, timeout, timeout);
			obj = LoadDocument(empty);
			if (obj == null)
			{
				throw CreateException(ManifestStrings.ResolveString(-42240919));
			}
			array = new object[3]
			{
				CreateProperty(ManifestStrings.ResolveString(-42240930), GetFilterName(obj)),
				CreateProperty(ManifestStrings.ResolveString(-42240849), true),
				CreateProperty(ManifestStrings.ResolveString(-42240833), GetSettings())
			};
			object[] a2 = new object[2] { empty2, array };
			Invoke(obj, ManifestStrings.ResolveString(-42240884), BindingFlags.InvokeMethod, a2);
		}
		finally
		{
			// Each property object is released, then the document is closed, the timer cancelled
			// as in GetFileInfo, and the mutex released.
			if (array != null)
			{
				object[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					if (array2[i] != null)
					{
						NativeInterop.ReleaseComObject(array2[i]);
					}
				}
			}
			if (obj != null)
			{
				CloseDocument(obj);
			}
			if (timer != null)
			{
				state.cancelled = true;
				timer.Dispose();
				if (state.signal != null && state.signal.WaitOne(5000, false))
				{
					state.signal.Close();
				}
			}
			if (flag)
			{
				mutex.ReleaseMutex();
			}
		}
	}

	/// <summary>
	/// Makes one method call per candidate to ask the document whether it matches each of eight
	/// identifiers, and returns the name at the same index for the first match. A null or false
	/// answer moves on to the next candidate. The fallback resolves from the same id as the fifth
	/// entry of names, so no match gives the same result as a match at index 4.
	/// </summary>
	private string GetFilterName(object a)
	{
		string text = ManifestStrings.ResolveString(-42240867);
		string[] array = new string[8]
		{
			ManifestStrings.ResolveString(-42240795),
			ManifestStrings.ResolveString(-42240722),
			ManifestStrings.ResolveString(-42240741),
			ManifestStrings.ResolveString(-42240641),
			ManifestStrings.ResolveString(-42240682),
			ManifestStrings.ResolveString(-42240629),
			ManifestStrings.ResolveString(-42240538),
			ManifestStrings.ResolveString(-42240557)
		};
		string[] names = new string[8]
		{
			ManifestStrings.ResolveString(-42251766),
			ManifestStrings.ResolveString(-42251757),
			ManifestStrings.ResolveString(-42251675),
			ManifestStrings.ResolveString(-42251711),
			ManifestStrings.ResolveString(-42240867),
			ManifestStrings.ResolveString(-42251592),
			ManifestStrings.ResolveString(-42251646),
			ManifestStrings.ResolveString(-42251628)
		};
		object[] array2 = new object[1];
		for (int i = 0; i < array.Length; i++)
		{
			array2[0] = array[i];
			object obj = Invoke(a, ManifestStrings.ResolveString(-42251521), BindingFlags.InvokeMethod, array2);
			if (obj != null && (bool)obj)
			{
				text = names[i];
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// The loader gets a method call before it is released; if that call throws, the result is
	/// false but the release still happens. Nulling each field after release keeps a second call
	/// from releasing it again.
	/// </summary>
	private bool ReleaseObjects()
	{
		bool result = true;
		lock (this)
		{
			if (loaderObject != null)
			{
				try
				{
					Invoke(loaderObject, ManifestStrings.ResolveString(-42251583), BindingFlags.InvokeMethod, new object[0]);
				}
				catch
				{
					result = false;
				}
				NativeInterop.ReleaseComObject(loaderObject);
				loaderObject = null;
			}
			if (automationObject != null)
			{
				NativeInterop.ReleaseComObject(automationObject);
				automationObject = null;
			}
			if (mutex != null)
			{
				mutex.Close();
				mutex = null;
			}
		}
		return result;
	}

	/// <summary>
	/// When a prefix is set, it is prepended directly with no separator.
	/// </summary>
	private Exception CreateException(string a)
	{
		return IGException.Create(prefix == null ? a : prefix + a);
	}

	/// <summary>
	/// Kills every process matching the first name, then every process matching the second. The
	/// first exception stops the sweep and returns false, leaving any remaining processes running.
	/// </summary>
	private static bool KillProcesses()
	{
		bool result = true;
		try
		{
			Process[] processesByName = Process.GetProcessesByName(ManifestStrings.ResolveString(-42251567));
			for (int i = 0; i < processesByName.Length; i++)
			{
				processesByName[i].Kill();
			}
			Process[] processesByName2 = Process.GetProcessesByName(ManifestStrings.ResolveString(-42240041));
			for (int i = 0; i < processesByName2.Length; i++)
			{
				processesByName2[i].Kill();
			}
		}
		catch
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Resolves a full path when possible and keeps the input if that fails. It then turns
	/// backslashes into slashes and escapes control characters. A path starting with exactly two
	/// backslashes, such as \\host\share\f.doc, gets the first prefix and becomes
	/// //host/share/f.doc. Every other path gets the second prefix, including one starting with
	/// three backslashes or one shorter than three characters.
	/// </summary>
	private static string ToUrl(string a)
	{
		try
		{
			a = PathUtilities.GetFullPathSafe(a);
		}
		catch
		{
		}
		if (a.Length > 2 && a[0] == '\\' && a[1] == '\\' && a[2] != '\\')
		{
			return ManifestStrings.ResolveString(-42251485) + UrlCodec.EscapeControlChars(a.Replace('\\', '/'));
		}
		return ManifestStrings.ResolveString(-42176188) + UrlCodec.EscapeControlChars(a.Replace('\\', '/'));
	}

	/// <summary>
	/// String fields start empty, so a read that is skipped leaves an empty string; dates start as
	/// default(DateTime).
	/// </summary>
	internal sealed class FileInfoResult
	{
		public DateTime CreatedTime;

		public DateTime ModifiedTime;

		public string Name = string.Empty;

		public string Directory = string.Empty;

		public string Extension = string.Empty;

		public string Author = string.Empty;

		public string Company = string.Empty;

		public string Product = string.Empty;

		public string Comments = string.Empty;

		public FileInfoResult()
		{
		}
	}

	/// <summary>
	/// Shared between an operation's cleanup and its timer callback on another thread. Both fields
	/// are volatile so each side sees the other's writes.
	/// </summary>
	private sealed class TimeoutState
	{
		public volatile bool cancelled;

		public volatile AutoResetEvent signal;

		public TimeoutState()
		{
		}
	}
}
