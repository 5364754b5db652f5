/*
 * Drives an external component created by reflection from a type that NativeMemory.ynj loads. It
 * can read a string for a path, read a file's metadata, or run a method that writes to an output
 * path. Each public operation holds the instance mutex, lazily creates the cached engine and
 * executor, and releases every intermediate object through NativeMemory.ymf in a finally block.
 * Metadata reads and method runs arm a per-call timer that kills the helper and worker processes
 * once timeout elapses. A static timer shared by all instances kills them when no instance is
 * alive and the worker's memory exceeds memoryLimit megabytes.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Collections.Specialized;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ScriptHost : IDisposable
{
	/// <summary>
	/// Count of live instances, changed only under lock(typeof(ScriptHost)). The static timer acts
	/// only while this is zero.
	/// </summary>
	private static int instanceCount = 0;
	/// <summary>
	/// Compared with the worker's WorkingSet64 divided by 1048576, so the unit is megabytes. A
	/// successful performance counter read in the first constructor replaces the default.
	/// </summary>
	private static int memoryLimit = 900;
	/// <summary>
	/// Created by a constructor when none exists, and disposed after a successful kill, so the next
	/// constructor starts a new one.
	/// </summary>
	private static Timer watchdogTimer = null;
	private bool disposed, hasScriptSupport;
	private object engine, executor;
	private string prefix;
	private ListDictionary options;
	private TimeSpan timeout;
	/// <summary>
	/// Held for the whole of GetStringFromPath, ReadResult and RunScriptMethod. ReleaseObjects
	/// closes it.
	/// </summary>
	private Mutex mutex;

	public ScriptHost(CacheSettings settings)
	{
		options = settings.Settings;
		timeout = settings.CacheDuration;
		try
		{
			// Only probes whether the type loads. A null result or an exception sets
			// hasScriptSupport to false, and GetEngine repeats the lookup and throws.
			Type t = NativeMemory.ynj(StringTable.adwg(1990320867));
			hasScriptSupport = t != null;
		}
		catch
		{
			hasScriptSupport = false;
		}
		lock (typeof(ScriptHost))
		{
			++instanceCount;
			if (watchdogTimer == null)
			{
				PerformanceCounter pc = null;
				try
				{
					pc = new PerformanceCounter(StringTable.adwg(1990320397), StringTable.adwg(1990320402));
					// If the counter cannot be created or read, the current limit stays, which
					// starts at 900.
					memoryLimit = (int)pc.NextValue();
				}
				catch { }
				finally { if (pc != null) { pc.Dispose(); } }
				var ts = TimeSpan.FromSeconds(15);
				// Runs every 15 seconds after a 15-second delay. It returns while any instance
				// exists or no worker process is found. Only the first matching process's working
				// set is checked. The check runs under the same type lock as the count changes.
				watchdogTimer = new Timer((state) => { lock (typeof(ScriptHost)) { if (instanceCount != 0) { return; } Process[] processes = Process.GetProcessesByName(StringTable.adwg(1990321913)); if (processes.Length == 0) { return; } if (processes[0].WorkingSet64 / 1048576 > memoryLimit && KillProcesses()) { watchdogTimer.Dispose(); watchdogTimer = null; } } }, null, ts, ts);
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
	/// The disposed flag, tested under the type lock, ensures that repeated Dispose calls, or
	/// Dispose followed by finalization, release objects and decrement instanceCount only once.
	/// </summary>
	private void Dispose(bool disposing)
	{
		lock (typeof(ScriptHost))
		{
			if (!disposed)
			{
				disposed = true;
				ReleaseObjects();
				--instanceCount;
			}
		}
		GC.KeepAlive(this);
	}

	public static int GetMemoryLimit() { return memoryLimit; }

	public static void SetMemoryLimit(int v) { memoryLimit = v; }

	public bool HasScriptSupport() { return hasScriptSupport; }

	public string GetPrefix() { return prefix; }

	public void SetPrefix(string identity) { prefix = identity; }

	public ListDictionary GetOptions()
	{
		// Creates defaults lazily, so this never returns null, and SetOptions(null) simply
		// restores that lazy path.
		if (options == null) { options = CacheSettings.CreateDefaultSettings(); }
		return options;
	}

	public void SetOptions(ListDictionary val) { options = val; }

	public TimeSpan GetTimeout() { return timeout; }

	public void SetTimeout(TimeSpan val) { timeout = val; }

	/// <summary>
	/// Double-checked creation. The unlocked check skips the lock once the engine exists, and the
	/// locked check stops two threads from both creating it. Only an exception with one specific
	/// message gets the second attempt; any other is rethrown.
	/// </summary>
	private object GetEngine()
	{
		if (engine != null) { return engine; }
		lock (this)
		{
			Type t;

			if (engine != null) { return engine; }
			t = NativeMemory.ynj(StringTable.adwg(1990320867));
			if (t == null) { throw CreateError(StringTable.adwg(1990320425)); }
			try
			{
				engine = Activator.CreateInstance(t);
			}
			catch (Exception E)
			{
				if (engine == null)
				{
					if (E.Message != StringTable.adwg(1990320493)) { throw; } // retry once after a short pause
					Thread.Sleep(100);
					engine = Activator.CreateInstance(t);
				}
			}
		}
		// Covers any path that leaves engine null, so callers never receive null.
		if (engine == null) { throw CreateError(StringTable.adwg(1990320522)); }
		return engine;
	}

	private object GetExecutor()
	{
		if (executor != null) { return executor; }
		// Obtained once from the engine through a method call with a fixed argument, then cached
		// until ReleaseObjects.
		lock (this) { if (executor == null) { executor = Invoke(GetEngine(), StringTable.adwg(1990320576), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990320605) }); } }
		if (executor == null) { throw CreateError(StringTable.adwg(1990320638)); }
		return executor;
	}

	/// <summary>
	/// Skips leading whitespace and one optional sign, then scans digits. It returns 0 for null,
	/// blank or sign-only text, or when NumberParser.gdh rejects the prefix. For example, with "
	/// -42abc" the scan stops at index 5 and "  -42" goes to gdh.
	/// </summary>
	private int GetIntegerValue()
	{
		string s;
		int p, num;

		s = GetValueString();
		if (s == null) { return 0; }
		p = 0;
		while (p < s.Length && char.IsWhiteSpace(s, p)) { ++p; }
		if (p >= s.Length) { return 0; } // only whitespace found
		if ((s[p] == '-' || s[p] == '+') && ++p >= s.Length) { return 0; }
		while (p < s.Length && (s[p] >= '0' && s[p]<= '9')) { ++p; }
		if (!NumberParser.gdh(s.Substring(0, p), out num)) { return 0; }
		return num;
	}

	/// <summary>
	/// Chains three reflective calls. A null at any step returns null, and the finally block
	/// releases the reader, the parameter and the component in that order.
	/// </summary>
	private string GetValueString()
	{
		object reader = null, parameter = null, component = null;
		try
		{
			component = Invoke(GetEngine(), StringTable.adwg(1990320576), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990320173) });
			if (component == null) { return null; }
			parameter = CreateParameter(StringTable.adwg(1990320228), StringTable.adwg(1990320235));
			reader = Invoke(component, StringTable.adwg(1990320279), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990320305), new object[] { parameter } });
			if (reader == null) { return null; }
			return (string)Invoke(reader, StringTable.adwg(1990320366), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990320382) });
		}
		finally
		{
			if (reader != null) { NativeMemory.ymf(reader); }
			if (parameter != null) { NativeMemory.ymf(parameter); }
			if (component != null) { NativeMemory.ymf(component); }
		}
	}

	/// <summary>
	/// Builds an engine-side parameter object holding a name and a value. A collection value is
	/// first converted to an engine array, which is released right after assignment. The caller
	/// owns the returned parameter.
	/// </summary>
	private object CreateParameter(string name, object value)
	{
		object p, o;

		p = Invoke(GetEngine(), StringTable.adwg(1990321931), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990321954) });
		if (p == null) { throw CreateError(StringTable.adwg(1990321993)); }
		Invoke(p, StringTable.adwg(1990487697), System.Reflection.BindingFlags.SetProperty, new object[] { name });
		var collection = value as System.Collections.ICollection;
		o = collection == null ? value : CreateArray(collection);
		try { Invoke(p, StringTable.adwg(1990646546), System.Reflection.BindingFlags.SetProperty, new object[] { o }); }
		finally { if (collection != null) { NativeMemory.ymf(o); } }
		return p;
	}

	/// <summary>
	/// IDictionary and key/value collections become arrays of named parameters through recursive
	/// CreateParameter calls, so a nested dictionary yields nested arrays. Those parameters are
	/// released once handed to the engine array. Any other collection is passed as plain values.
	/// </summary>
	private object CreateArray(System.Collections.ICollection c)
	{
		bool ownsValues = true;
		object[] values = null;
		try
		{
			int ix = 0;
			var dictionary = c as System.Collections.IDictionary;
			var stringPairs = c as System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, object>>;
			var entries = c as System.Collections.Generic.ICollection<System.Collections.DictionaryEntry>;
			var objectPairs = c as System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<object, object>>;
			if (dictionary != null)
			{
				values = new object[dictionary.Count];
				foreach (System.Collections.DictionaryEntry entry in dictionary) { values[ix++] = CreateParameter(entry.Key.ToString(), entry.Value); }
			}
			else if (stringPairs != null)
			{
				values = new object[stringPairs.Count];
				foreach (System.Collections.Generic.KeyValuePair<string, object> entry in stringPairs) { values[ix++] = CreateParameter(entry.Key, entry.Value); }
			}
			else if (entries != null)
			{
				values = new object[entries.Count];
				foreach (System.Collections.DictionaryEntry entry in entries) { values[ix++] = CreateParameter(entry.Key.ToString(), entry.Value); }
			}
			else if (objectPairs != null)
			{
				values = new object[objectPairs.Count];
				foreach (System.Collections.Generic.KeyValuePair<object, object> entry in objectPairs) { values[ix++] = CreateParameter(entry.Key.ToString(), entry.Value); }
			}
			else
			{
				// Plain values belong to the caller, so the finally block must not release them.
				ownsValues = false;
				values = c as object[];
				if (values == null)
				{
					values = new object[c.Count];
					c.CopyTo(values, 0);
				}
			}
			object array = Invoke(GetEngine(), StringTable.adwg(1990322052), System.Reflection.BindingFlags.InvokeMethod, null);
			if (array == null) { throw CreateError(StringTable.adwg(1990322072)); }
			Invoke(array, StringTable.adwg(1990322129), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990322139), values });
			return array;
		}
		finally
		{
			// Also runs when an exception occurs, releasing the parameters created so far. Slots
			// not yet filled are null and are skipped.
			if (ownsValues && values != null) { for (int ix = 0; ix < values.Length; ++ix) { if (values[ix] != null) { NativeMemory.ymf(values[ix]); } } }
		}
	}

	private static object Invoke(object h, string name, System.Reflection.BindingFlags flags, object[] values)
	{
		// Late-bound call on the runtime type. Exceptions thrown by the target arrive wrapped in
		// TargetInvocationException.
		return h.GetType().InvokeMember(name, flags, null, h, values);
	}

	/// <summary>
	/// Wraps the encoded path in a one-element parameter array, which is passed with true to a
	/// component obtained from the engine. A null component or a non-string result gives null.
	/// </summary>
	public string GetStringFromPath(string path)
	{
		path = EncodePath(path);
		object s = null, r = null, parameter = null;
		bool hasMutex = false;
		try
		{
			// WaitOne's result is recorded so that the finally block releases the mutex only if it
			// was acquired.
			hasMutex = mutex.WaitOne();
			parameter = CreateParameter(StringTable.adwg(1990497642), path);
			object[] args = new object[] { new object[] {parameter }, true };
			s = Invoke(GetEngine(), StringTable.adwg(1990320576), System.Reflection.BindingFlags.InvokeMethod, new object[] { StringTable.adwg(1990321676) });
			if (s == null) { return null; }
			r = Invoke(s, StringTable.adwg(1990321718), System.Reflection.BindingFlags.InvokeMethod, args);
			return r as string;
		}
		finally
		{
			if (r != null) { NativeMemory.ymf(r); }
			if (s != null) { NativeMemory.ymf(s); }
			if (parameter != null) { NativeMemory.ymf(parameter); }
			if (hasMutex) { mutex.ReleaseMutex(); }
		}
	}

	/// <summary>
	/// Reads seven date parts and turns hundredths into milliseconds, so 25 hundredths gives 250
	/// ms. Each boxed value must be exactly a short, or the unboxing cast throws. Null input yields
	/// DateTime.MinValue.
	/// </summary>
	public DateTime ConvertToDateTime(object p)
	{
		if (p == null) { return DateTime.MinValue; }
		object year = Invoke(p, StringTable.adwg(1990321738), System.Reflection.BindingFlags.GetProperty, null);
		object month = Invoke(p, StringTable.adwg(1990321757), System.Reflection.BindingFlags.GetProperty, null);
		object day = Invoke(p, StringTable.adwg(1990484814), System.Reflection.BindingFlags.GetProperty, null);
		object hour = Invoke(p, StringTable.adwg(1990321761), System.Reflection.BindingFlags.GetProperty, null);
		object minute = Invoke(p, StringTable.adwg(1990321781), System.Reflection.BindingFlags.GetProperty, null);
		object second = Invoke(p, StringTable.adwg(1990321787), System.Reflection.BindingFlags.GetProperty, null);
		object hundredths = Invoke(p, StringTable.adwg(1990321801), System.Reflection.BindingFlags.GetProperty, null);
		return new DateTime((short)year, (short)month, (short)day, (short)hour, (short)minute, (short)second, 10 * (short)hundredths);
	}

	/// <summary>
	/// Metadata returned by ReadResult. A property that is not a string sets its field to null
	/// through the as cast, and dates that are never read keep default(DateTime).
	/// </summary>
	internal sealed class ScriptResult
	{
		public string Title = string.Empty;
		public DateTime CreationDate;
		public string Author = string.Empty;
		public string Subject = string.Empty;
		public string Keywords = string.Empty;
		public string Creator = string.Empty;
		public string Producer = string.Empty;
		public string Format = string.Empty;
		public DateTime ModificationDate;
	}

	/// <summary>
	/// Shared by one operation and its timer callback. Done stops the callback from acting, and
	/// Signal lets the operation wait for a callback that has already started.
	/// </summary>
	private sealed class WaitState
	{
		public volatile bool Done;
		public volatile AutoResetEvent Signal;
	}

	/// <summary>
	/// Never throws after the path is encoded. Exceptions are swallowed, and a null session or
	/// metadata object returns whatever fields were filled so far.
	/// </summary>
	public ScriptResult ReadResult(string alias)
	{
		string path = EncodePath(alias);
		ScriptResult r = new ScriptResult();
		object s = null, ma = null;
		Timer t = null;
		bool hasMutex = false;
		WaitState state = new WaitState();

		try
		{
			hasMutex = mutex.WaitOne();
			t = new Timer(Watchdog, state, timeout, timeout); // at intervals, while this thread still holds the mutex, Watchdog() ends the worker processes
			s = OpenSession(path);
			if (s == null) { return r; }
			ma = Invoke(s, StringTable.adwg(1990321824), System.Reflection.BindingFlags.InvokeMethod, null);
			if (ma == null) { return r; }
			r.Title = Invoke(ma, StringTable.adwg(1990485603), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.CreationDate = ConvertToDateTime(Invoke(ma, StringTable.adwg(1990497465), System.Reflection.BindingFlags.GetProperty, null));
			r.Author = Invoke(ma, StringTable.adwg(1990485599), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.Subject = Invoke(ma, StringTable.adwg(1990497560), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.Keywords = Invoke(ma, StringTable.adwg(1990321854), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.Creator = Invoke(ma, StringTable.adwg(1990485652), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.Producer = Invoke(ma, StringTable.adwg(1990321864), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.Format = Invoke(ma, StringTable.adwg(1990321887), System.Reflection.BindingFlags.GetProperty, null) as string;
			r.ModificationDate = ConvertToDateTime(Invoke(ma, StringTable.adwg(1990321896), System.Reflection.BindingFlags.GetProperty, null));
		}
		catch { }
		finally
		{
			if (ma != null) { NativeMemory.ymf(ma); }
			if (s != null) { CloseSession(s); }
			if (t != null)
			{
				state.Done = true; // tell the watchdog not to act anymore, even if it is called shortly after we exit
				t.Dispose();
				if (state.Signal != null && state.Signal.WaitOne(5000, false)) { state.Signal.Close(); } // wait up to 5 seconds for a running watchdog to finish
			}
			if (hasMutex) { mutex.ReleaseMutex(); }
		}
		return r;
	}

	/// <summary>
	/// Kills at most once per WaitState. The first tick that finds Done false creates Signal, and
	/// every later tick returns because Signal is set. The lock serializes overlapping ticks, and
	/// Done is checked again after Signal is created.
	/// </summary>
	private void Watchdog(object state)
	{
		WaitState s = (WaitState)state;
		lock (s)
		{
			if (s.Signal != null || s.Done) { return; }
			s.Signal = new AutoResetEvent(false);
			if (!s.Done) { KillProcesses(); }
			s.Signal.Set();
		}
	}

	/// <summary>
	/// Opens the encoded path through the executor with a fixed mode string, a zero and one boolean
	/// parameter. That parameter is released once the call returns, and the caller owns the
	/// returned session.
	/// </summary>
	private object OpenSession(string path)
	{
		object parameter = CreateParameter(StringTable.adwg(1990472468), true);

		try
		{
			object[] args = new object[] { path, StringTable.adwg(1990321419), 0, new object[] { parameter } };
			return Invoke(GetExecutor(), StringTable.adwg(1990321432), System.Reflection.BindingFlags.InvokeMethod, args);
		}
		finally { NativeMemory.ymf(parameter); }
	}

	/// <summary>
	/// Passes true to the close call, ignores failures and always releases the session object.
	/// </summary>
	private void CloseSession(object process)
	{
		object[] args = new object[] { true };
		try { Invoke(process, StringTable.adwg(1990321459), System.Reflection.BindingFlags.InvokeMethod, args); }
		catch { }
		finally { NativeMemory.ymf(process); }
	}

	/// <summary>
	/// Unlike ReadResult, failures reach the caller. A null session throws through CreateError, and
	/// reflection errors are not caught, although cleanup still runs.
	/// </summary>
	public void RunScriptMethod(string path, string output)
	{
		object[] parameters = null;
		object session = null;
		Timer t = null;
		bool hasMutex = false;
		path = EncodePath(path);
		output = EncodePath(output);
		WaitState state = new WaitState();

		try
		{
			hasMutex = mutex.WaitOne();
			t = new Timer(Watchdog, state, timeout, timeout); // at intervals, while this thread still holds the mutex, Watchdog() ends the worker processes
			session = OpenSession(path);
			if (session == null) { throw CreateError(StringTable.adwg(1990321479)); }
			// The three parameters carry the selected profile, true and the options, which
			// CreateParameter converts into an engine array.
			parameters = new object[] {CreateParameter(StringTable.adwg(1990321520), SelectProfile(session)), CreateParameter(StringTable.adwg(1990321537), true), CreateParameter(StringTable.adwg(1990321553), GetOptions()) };
			object[] args = new object[] { output, parameters };
			Invoke(session, StringTable.adwg(1990321570), System.Reflection.BindingFlags.InvokeMethod, args);
		}
		finally
		{
			if (parameters != null) { for (int ix = 0; ix < parameters.Length; ++ix) { if (parameters[ix] != null) { NativeMemory.ymf(parameters[ix]); } } }
			if (session != null) { CloseSession(session); }
			if (t != null)
			{
				state.Done = true; // tell the watchdog not to act anymore, even if it is called shortly after we exit
				t.Dispose();
				if (state.Signal != null && state.Signal.WaitOne(5000, false)) { state.Signal.Close(); } // wait up to 5 seconds for a running watchdog to finish
			}
			if (hasMutex) { mutex.ReleaseMutex(); }
		}
	}

	/// <summary>
	/// Probes the session with each seek string in order and returns the value paired with the
	/// first probe whose result is true. The default string equals the fifth value, so no match and
	/// a match on the fifth probe give the same result. A null probe result counts as false.
	/// </summary>
	private string SelectProfile(object session)
	{
		int ix;
		string s = StringTable.adwg(1990321587);
		string[] seek = { StringTable.adwg(1990321611), StringTable.adwg(1990321152), StringTable.adwg(1990321205), StringTable.adwg(1990321233), StringTable.adwg(1990321272), StringTable.adwg(1990321317), StringTable.adwg(1990321352), StringTable.adwg(1990321405) };
		string[] value = { StringTable.adwg(1990318884), StringTable.adwg(1990318909), StringTable.adwg(1990318923), StringTable.adwg(1990318959), StringTable.adwg(1990321587), StringTable.adwg(1990318998), StringTable.adwg(1990319020), StringTable.adwg(1990319034) };
		object[] args = new object[1];

		for (ix = 0; ix < seek.Length; ++ix) { args[0] = seek[ix]; object r = Invoke(session, StringTable.adwg(1990319057), System.Reflection.BindingFlags.InvokeMethod, args); if (r != null && (bool)r) { s = value[ix];break; } }
		return s;
	}

	/// <summary>
	/// Calls a method on the executor and records a failure in the result, then releases the
	/// executor and engine and closes the mutex. All of this runs under lock(this), matching the
	/// lazy creation.
	/// </summary>
	private bool ReleaseObjects()
	{
		bool r = true;
		lock (this)
		{
			if (executor != null)
			{
				try { Invoke(executor, StringTable.adwg(1990319087), System.Reflection.BindingFlags.InvokeMethod, new object[] { }); }
				catch { r = false; }
				NativeMemory.ymf(executor);
				executor = null;
			}
			if (engine != null) { NativeMemory.ymf(engine); engine = null; }
			if (mutex != null) { mutex.Close(); mutex = null; }
		}
		return r;
	}

	/// <summary>
	/// A prefix set by SetPrefix is prepended as is, with no separator.
	/// </summary>
	private Exception CreateError(string message)
	{
		return IGException.Create(prefix == null ? message : prefix + message);
	}

	/// <summary>
	/// Kills helper processes before worker processes. The first exception stops the remaining
	/// kills and makes the result false.
	/// </summary>
	private static bool KillProcesses()
	{
		bool r = true;
		try
		{
			Process[] helpers = Process.GetProcessesByName(StringTable.adwg(1990319103));
			foreach (Process helper in helpers) { helper.Kill(); }
			Process[] workers = Process.GetProcessesByName(StringTable.adwg(1990321913));
			foreach (Process worker in workers) { worker.Kill(); }
		}
		catch { r = false; }
		return r;
	}

	/// <summary>
	/// Keeps the original path if resolution throws, then turns backslashes into forward slashes,
	/// escapes control characters and adds one of two prefixes. The first is for paths like
	/// \\server\share, with exactly two leading backslashes; the second covers everything else,
	/// including drive paths.
	/// </summary>
	private static string EncodePath(string p)
	{
		try { p = PathUtil.ResolvePath(p); }
		catch { }
		if (p.Length > 2 && p[0] == '\\' && p[1] == '\\' && p[2] != '\\')
		{
			return StringTable.adwg(1990318605) + TextEscaper.EscapeControlChars(p.Replace('\\', '/'));
		}
		return StringTable.adwg(1990647914) + TextEscaper.EscapeControlChars(p.Replace('\\', '/'));
	}
}
