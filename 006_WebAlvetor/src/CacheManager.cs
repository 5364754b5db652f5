/*
 * Keeps one process-wide set of four session kinds, each built lazily from parser options and
 * picked by a file's extension, and returns a session with its state lock already held. GetCache
 * sends an extension to one of four getters. Each getter creates or reuses its session under the
 * singleton's lock, then locks the session's state object and retries if the field changed in the
 * meantime. Every session created is recorded in ItemList with its resource. ReleaseAll and Remove
 * shut sessions down on a worker thread and dispose the resource when forced or when shutdown
 * overruns. The file also holds a positioned value struct and a gradient brush that writes itself
 * as XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal sealed partial class CacheManager : IDisposable
{
    // Definice tridy Singleton
    public static readonly CacheManager Instance = new CacheManager();
    private CacheManager() { }

    /// <summary>
    /// Created once by EnsureInitialized and kept after ReleaseAll, so later getters reuse the same
    /// list; it counts entries of all four session kinds together.
    /// </summary>
    private ItemList items;

    /// <summary>
    /// Current shared session of this kind; RemoveSession sets it to null so the next getter builds
    /// a new one.
    /// </summary>
    private OfficeSession officeSession;

    private ExcelAutomation excelSession;

    private AutomationHost automationHost;

    private WorkbookSession workbookSession;

    // Indikace inicializace
    private int initialized = 0;

    /// <summary>
    /// Compared with the total entry count in GetShapeCache and GetImageCache: while the list holds
    /// fewer entries than this, each call builds a fresh session. With the default of 1, a session
    /// is built only when the list is empty or the field is null.
    /// </summary>
    private int capacity = 1;

    /// <summary>
    /// Runs ReleaseAll when Dispose was never called.
    /// </summary>
    ~CacheManager()
    {
        ReleaseAll();
    }

    // Uvolneni instanci aplikaci
    public void Dispose()
    {
        ReleaseAll();
        // Potlaceni volani metody destruktoru
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Creates working folders under a directory named by an environment variable; every failure is
    /// swallowed, so callers never get an exception from here.
    /// </summary>
    private static void EnsureWorkingDirectories()
    {
        try
        {
            string root = NativeInterop.GetEnvironmentVariableValue(ManifestStrings.ResolveString(-42290168));
            if (string.IsNullOrEmpty(root))
            {
                return;
            }

            // Path.Combine returns its second argument unchanged when that argument is rooted, so
            // equality means the folder would not sit under root and nothing is created.
            string path = Path.Combine(root, ManifestStrings.ResolveString(-42290151));
            if (path == ManifestStrings.ResolveString(-42290151))
            {
                return;
            }

            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch
                {
                }
            }

            // A 64-bit process also gets a second folder under root; a 32-bit process under WOW64
            // runs its check inside a NativeSecurity.ResourceHandle scope that is disposed when
            // the block ends.
            if (IntPtr.Size == 8)
            {
                path = Path.Combine(root, ManifestStrings.ResolveString(-42290059));
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            else if (IntPtr.Size == 4 && NativeSecurity.IsWow64())
            {
                using (new NativeSecurity.ResourceHandle())
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Locks the session's state object and keeps the lock only if the session is still the one in
    /// the field; otherwise it releases at once and leaves lockObject unchanged, so the caller's
    /// loop retries. The ref flag and the finally block ensure a lock that was taken is either
    /// recorded or released, even if an exception interrupts. On success the caller owns the
    /// monitor on lockObject and must exit it.
    /// </summary>
    private static void AcquireLock<AppT>(AppT session, ref AppT current, ref object lockObject) where AppT : class, ISettingsStore
    {
        bool entered = false;
        try
        {
            Monitor.Enter(session.GetState(), ref entered);
        }
        finally
        {
            if (entered)
            {
                if (!(session == current))
                {
                    Monitor.Exit(session.GetState());
                }
                else
                {
                    lockObject = session.GetState();
                }
            }
        }
    }

    [SecuritySafeCritical]
    private void EnsureInitialized()
    {
        // The flag goes from 0 to 1 before anything else, so ReleaseAll has work from the first
        // getter call on; a call after ReleaseAll sets it again.
        Interlocked.CompareExchange(ref initialized, 1, 0);

        // The list and folders are set up only once; because ReleaseAll keeps the list, the folder
        // step is not repeated after a release.
        if (items != null)
        {
            return;
        }

        items = new ItemList(capacity);

        EnsureWorkingDirectories();
    }

    /// <summary>
    /// Returns the singleton itself, so outside code that locks CacheManager.Instance shares this
    /// lock.
    /// </summary>
    private object SyncRoot()
    {
        return this;
    }

    public int GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity(int value)
    {
        capacity = value;
    }

    public OfficeSession GetShapeCache(ParserOptions options, ref object lockObject)
    {
        OfficeSession newInstance;
        do
        {
            lock (SyncRoot())
            {
                EnsureInitialized();

                // A replaced session stays in the list. Example: with capacity 2 and an empty
                // list, the first call adds one (count 1), the second adds another (count 2) and
                // points the field at it, and the third reuses it.
                if (officeSession == null || items.GetCount() < capacity)
                {
                    officeSession = new OfficeSession(options);
                    items.AddEntry(officeSession);
                }

                newInstance = officeSession;
            }

            // Taken outside the manager lock, so a thread waiting for a busy session does not
            // block the other kinds. The loop repeats when RemoveSession or another getter changed
            // the field between the two locks.
            AcquireLock(newInstance, ref officeSession, ref lockObject);
        }
        while (newInstance != officeSession);

        return newInstance;
    }

    public ExcelAutomation GetImageCache(ParserOptions options, ref object lockObject)
    {
        ExcelAutomation newInstance;
        do
        {
            lock (SyncRoot())
            {
                EnsureInitialized();

                if (excelSession == null || items.GetCount() < capacity)
                {
                    excelSession = new ExcelAutomation(options);
                    items.AddEntry(excelSession);
                }

                newInstance = excelSession;
            }

            AcquireLock(newInstance, ref excelSession, ref lockObject);
        }
        while (newInstance != excelSession);

        return newInstance;
    }

    public AutomationHost GetFontCache(ParserOptions options, ref object lockObject)
    {
        AutomationHost newInstance;
        do
        {
            lock (SyncRoot())
            {
                EnsureInitialized();

                // Unlike the first two getters, this kind ignores capacity and is built only when
                // the field is null.
                if (automationHost == null)
                {
                    automationHost = new AutomationHost(options);
                    items.AddEntry(automationHost);
                }

                newInstance = automationHost;
            }

            AcquireLock(newInstance, ref automationHost, ref lockObject);
        }
        while (newInstance != automationHost);

        return newInstance;
    }

    public WorkbookSession GetStyleCache(ParserOptions options, ref object lockObject)
    {
        WorkbookSession newInstance;
        do
        {
            lock (SyncRoot())
            {
                EnsureInitialized();

                if (workbookSession == null)
                {
                    workbookSession = new WorkbookSession(options);
                    items.AddEntry(workbookSession);
                }

                newInstance = workbookSession;
            }

            AcquireLock(newInstance, ref workbookSession, ref lockObject);
        }
        while (newInstance != workbookSession);

        return newInstance;
    }

    // Uvolneni instanci aplikaci
    public void ReleaseAll()
    {
        // Checked once without the lock and again inside it, so a manager that was never
        // initialized returns at once.
        if (Interlocked.CompareExchange(ref initialized, 0, 0) == 0)
        {
            return;
        }

        List<ISettingsStore> sessions;
        lock (SyncRoot())
        {
            if (Interlocked.CompareExchange(ref initialized, 0, 0) == 0)
            {
                return;
            }

            // The keys are copied under the lock, so each shutdown wait can run without holding
            // the manager lock.
            sessions = items == null ? new List<ISettingsStore>() : new List<ISettingsStore>(items);
        }

        int i = sessions.Count;
        // Walks a copy of the list backwards, because RemoveSession deletes entries from the list.
        // Going forwards would skip entries.
        while (i > 0)
        {
            ISettingsStore o = sessions[--i];
            // The session's state lock is taken before the manager lock, and getters never hold
            // the manager lock while waiting for a session lock, so the two orders cannot meet.
            // The Contains check skips sessions removed in the meantime, and passing true makes
            // sure each resource is disposed.
            lock (o.GetState())
            {
                lock (SyncRoot())
                {
                    if (items.Contains(o))
                    {
                        RemoveSession(o, true);
                    }
                }
            }
        }

        lock (SyncRoot())
        {
            // Resets the flag to 0 only if it is still 1.
            Interlocked.CompareExchange(ref initialized, 0, 1);
        }
    }

    public bool IsCacheable(string fileName)
    {
        // Path.GetExtension keeps the leading dot, so a name such as report.ext is tested as .ext.
        string extension = Path.GetExtension(fileName);
        return OfficeSession.IsSupportedExtension(extension) || ExcelAutomation.IsSupportedFormat(extension) || AutomationHost.IsKnownExtension(extension) || WorkbookSession.MatchesName(extension);
    }

    /// <summary>
    /// The kinds are tested in a fixed order and the first match wins. When none matches the result
    /// is null and lockObject is left untouched; a non-null result comes with its state lock held
    /// by this thread.
    /// </summary>
    public ISettingsStore GetCache(string fileName, ParserOptions options, ref object lockObject)
    {
        string extension = Path.GetExtension(fileName);
        ISettingsStore result = null;

        if (OfficeSession.IsSupportedExtension(extension))
        {
            result = GetShapeCache(options, ref lockObject);
        }
        else if (ExcelAutomation.IsSupportedFormat(extension))
        {
            result = GetImageCache(options, ref lockObject);
        }
        else if (AutomationHost.IsKnownExtension(extension))
        {
            result = GetFontCache(options, ref lockObject);
        }
        else if (WorkbookSession.MatchesName(extension))
        {
            result = GetStyleCache(options, ref lockObject);
        }

        return result;
    }

    public void Remove(ISettingsStore session)
    {
        lock (SyncRoot())
        {
            // Passes false, so the resource is disposed only when the shutdown thread fails or
            // does not finish in time.
            RemoveSession(session, false);
        }
    }

    /// <summary>
    /// Clears whichever current field refers to the session, so the next getter builds a fresh one.
    /// It then runs Shutdown on a new thread and waits at most 15500 ms. The entry is removed in
    /// the finally block, and its resource is disposed when forceDispose is set or joined stayed
    /// false: for example, a shutdown still running after 15.5 seconds, or a thread that could not
    /// be started.
    /// </summary>
    private void RemoveSession(ISettingsStore session, bool forceDispose)
    {
        ItemDisposer disposer = new ItemDisposer();
        disposer.item = session;

        if (disposer.item == officeSession)
        {
            officeSession = null;
        }
        else if (disposer.item == excelSession)
        {
            excelSession = null;
        }
        else if (disposer.item == automationHost)
        {
            automationHost = null;
        }
        else if (disposer.item == workbookSession)
        {
            workbookSession = null;
        }

        bool joined = false;

        try
        {
            Thread thr = new Thread(disposer.RunDispose);
            thr.Start();

            joined = thr.Join(15500);
        }
        catch (Exception)
        {
        }
        finally
        {
            if (items != null)
            {
                items.RemoveEntry(disposer.item, forceDispose || !joined);
            }
        }
    }

    private sealed partial class ItemList : IDisposable, IEnumerable<ISettingsStore>, IEnumerable
    {
        /// <summary>
        /// Pairs each session with its resource; a session may appear more than once, and keys are
        /// matched by reference because == on interface types compares references.
        /// </summary>
        private List<KeyValuePair<ISettingsStore, SessionResource>> entries;

        public ItemList(int capacity)
        {
            entries = new List<KeyValuePair<ISettingsStore, SessionResource>>(capacity);
        }

        private Predicate<KeyValuePair<ISettingsStore, SessionResource>> CreateMatcher(ISettingsStore key)
        {
            return delegate (KeyValuePair<ISettingsStore, SessionResource> m)
            {
                return m.Key == key;
            };
        }

        public int GetCount()
        {
            return entries.Count;
        }

        public ISettingsStore GetKeyAt(int index)
        {
            return entries[index].Key;
        }

        // Uvolneni veskerych zdroju
        public void Dispose()
        {
            // Disposes every resource but leaves the entries in the list.
            for (int i = 0; i < entries.Count; i++)
            {
                entries[i].Value.Dispose();
            }
        }

        // Odstraneni ze seznamu
        public bool RemoveEntry(ISettingsStore key, bool dispose)
        {
            // Searches from the end, so with duplicate keys the most recently added entry goes;
            // returns false when the key is absent.
            int i = entries.FindLastIndex(CreateMatcher(key));
            if (i < 0)
            {
                return false;
            }

            // Okamzite uvolneni
            if (dispose)
            {
                entries[i].Value.Dispose();
            }

            entries.RemoveAt(i);

            return true;
        }

        public bool Contains(ISettingsStore key)
        {
            return entries.Exists(CreateMatcher(key));
        }

        /// <summary>
        /// Yields only the keys; the List constructor in ReleaseAll copies them through this.
        /// </summary>
        public IEnumerator<ISettingsStore> GetEnumerator()
        {
            for (int i = 0; i < entries.Count; i++)
            {
                ISettingsStore o = entries[i].Key;
                yield return o;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Carries the session to the worker thread started by RemoveSession.
    /// </summary>
    private sealed class ItemDisposer
    {
        public ISettingsStore item;

        internal void RunDispose()
        {
            // Exceptions from Shutdown are swallowed because an unhandled exception on a worker
            // thread ends the process; the thread then finishes and Join reports success.
            try
            {
                item.Shutdown();
            }
            catch
            {
            }
        }
    }
}

/// <summary>
/// Pairs a value with an offset and a length, and Auto layout lets the runtime order the fields;
/// Value is fixed at construction while Offset and Length stay writable.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct PositionedValue2<T0>
{
    public readonly T0 Value;
    public int Offset;
    public int Length;

    public PositionedValue2(T0 value, int offset, int length)
    {
        Value = value;
        Offset = offset;
        Length = length;
    }
}

/// <summary>
/// Gradient brush holding start and end points plus width and height; its color stops go into the
/// base class stop collection.
/// </summary>
internal sealed class PositionedGroup : GradientBrush2
{
    private System.Windows.Point startPoint;
    private System.Windows.Point endPoint;
    private double width;
    private double height;

    public PositionedGroup(System.Windows.Point start, System.Windows.Point end, double width, double height, RectElementBase.PositionMode mode, System.Collections.Generic.List<ScaledElement> stops)
    {
        startPoint = start;
        endPoint = end;
        this.width = width;
        this.height = height;
        SetColorSpace(mode);

        foreach (ScaledElement stop in stops)
        {
            GetStops().Add(stop);
        }
    }

    /// <summary>
    /// Same as the Point constructor, except that both points are parsed from text with
    /// InvariantConverter.
    /// </summary>
    public PositionedGroup(string start, string end, double width, double height, RectElementBase.PositionMode mode, System.Collections.Generic.List<ScaledElement> stops)
    {
        startPoint = InvariantConverter.ParsePoint(start);
        endPoint = InvariantConverter.ParsePoint(end);
        this.width = width;
        this.height = height;
        SetColorSpace(mode);

        foreach (ScaledElement stop in stops)
        {
            GetStops().Add(stop);
        }
    }

    /// <summary>
    /// The four values are written as attributes before base.WriteElement and the nested stop
    /// element, because XmlWriter accepts attributes only before an element's first child. Each
    /// stop writes itself inside the nested element, both elements are closed, and
    /// XmlElement2.WriteHeader runs last.
    /// </summary>
    public override void WriteElement(XpsResourceCache cache, System.Xml.XmlWriter xw)
    {
        xw.WriteStartElement(ManifestStrings.ResolveString(-42432513));
        xw.WriteAttributeString(ManifestStrings.ResolveString(-42056974), InvariantConverter.PointToString(GetStartPoint()));
        xw.WriteAttributeString(ManifestStrings.ResolveString(-42432571), InvariantConverter.PointToString(GetEndPoint()));
        xw.WriteAttributeString(ManifestStrings.ResolveString(-42433490), InvariantConverter.DoubleToString(GetWidth()));
        xw.WriteAttributeString(ManifestStrings.ResolveString(-42433480), InvariantConverter.DoubleToString(GetHeight()));
        base.WriteElement(cache, xw);

        xw.WriteStartElement(ManifestStrings.ResolveString(-42433526));

        foreach (ScaledElement stop in GetStops())
        {
            stop.WriteElement(cache, xw);
        }

        xw.WriteEndElement();

        xw.WriteEndElement();

        XmlElement2.WriteHeader(xw);
    }

    public System.Windows.Point GetStartPoint()
    {
        return startPoint;
    }

    public System.Windows.Point GetEndPoint()
    {
        return endPoint;
    }

    public double GetWidth()
    {
        return width;
    }

    public void SetWidth(double v)
    {
        width = v;
    }

    public double GetHeight()
    {
        return height;
    }

    public void SetHeight(double v)
    {
        height = v;
    }
}
