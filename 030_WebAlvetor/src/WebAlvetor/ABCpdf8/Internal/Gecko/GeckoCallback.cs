/*
 * Exposes a native-callable function pointer that forwards each page request (serialized options,
 * a page size in millimetres and a URL) to a shared pool of out-of-process x86 Gecko workers. It
 * then hands the resulting serialized command data back to native code. A caller builds an
 * instance with XHtmlOptions and passes CallbackFunc to native code, which invokes MyCallback.
 * MyCallback wraps MyCallbackImpl so failures travel back in CallbackResult rather than as
 * exceptions. The worker pool and the temporary folder holding its executable are static, created
 * lazily and shared by all instances. Returned data stays pinned until Dispose frees it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
using Util = WebAlvetor.TaskGarden.Util;
using Path = System.IO.Path;
using Op = WebAlvetor.TaskGarden.Operator;
using Method = WebAlvetor.TaskGarden.Remoting.Method;

namespace WebAlvetor.ABCpdf8.Internal.Gecko
{
    // For use with internal shared worker process.
    internal sealed class GeckoCallback : IDisposable
    {
        /// <summary>
        /// The signature and Cdecl convention must match the function pointer type native code
        /// calls through; the out parameters are filled by managed code and read natively.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void CallbackDelegate(
            IntPtr closure,
            ref CallbackResult result,
            [In] IntPtr serializedOpts,
            uint serializedOptsLen,
            double widthInMm,
            double heightInMm,
            [MarshalAs(UnmanagedType.LPStr)] string url,
            out uint outNumCommands,
            out IntPtr outSerializedData,
            out uint outSerializedDataLen);

        /// <summary>
        /// Sequential Ansi layout makes message marshal as an inline fixed-size character buffer,
        /// so longer messages are cut to fit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CallbackResult
        {
            public const int kMessageSize = 1024;

            /// <summary>
            /// I1 makes the flag a single byte, matching a one-byte native bool instead of the
            /// default four-byte BOOL.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool success;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = kMessageSize)]
            public string message;
        }
        
        /// <summary>
        /// Static so one directory is created once and reused by the worker template for the life
        /// of the process.
        /// </summary>
        private static TempDirectory sTempDir;

        /// <summary>
        /// Built on first access through Pool; sPoolSync guards that creation.
        /// </summary>
        private static PooledInstance<IGeckoWorker> _pool = null;
        private static object sPoolSync = new object();

        private XHtmlOptions _htmlOptions;
        private IntPtr _callbackFunc = IntPtr.Zero;

        private byte[] _serializedData;
        private GCHandle _dataHandle;

        private GCHandle _callbackHandle;
        private CallbackDelegate _del;


        static PooledInstance<IGeckoWorker> Pool
        {
            get
            {
                // The lock lets concurrent first callers build exactly one pool; every later call
                // returns the same instance.
                lock (sPoolSync) {
                    if (_pool != null)
                        return _pool;

                    _pool = PooledInstance<IGeckoWorker>.Create<GeckoWorker>(
						new InstanceStartInfo() { RunIn = RunIn.NewProcess, DeleteContainingFolderOnExit = true },
						MakeWorkerProcess (),
						ProductRegistry.HtmlProcessPoolSize);

                    // IdleTimeLimit is in milliseconds; AutoRetryCount here is only a default,
                    // since each call to MyCallbackImpl overwrites it from the options.
                    _pool.Sequential = true;
                    _pool.IdleTimeLimit = 600000; // 10 minutes
                    _pool.AutoRetryCount = 3;

                    return _pool;
                }
            }
        }

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		private static Template MakeWorkerProcess()
		{
			// This ensures we don't lose the Util.TempDir when the method exits (finalizer deletes the dir).
			return ClassicAspLiberator.Run ( delegate() {
                if (sTempDir == null)
                    sTempDir = new TempDirectory("ABCGecko");
                return new Template (
                    Path.Combine(sTempDir.Path, "abcgeckowp.exe"),
                    Platform.x86,
                    Framework.Current);
				
            } );
		}

        public GeckoCallback(XHtmlOptions htmlOptions)
        {
            _htmlOptions = htmlOptions;
        }

        public IntPtr CallbackFunc
        {
            get
            {
                // Created once per instance; the GCHandle keeps the delegate reachable so the
                // exported pointer stays callable until Dispose frees the handle.
                if (_callbackFunc == IntPtr.Zero)
                {
                    // create and pin the callback func
                    _del = new CallbackDelegate(MyCallback);
                    _callbackHandle = GCHandle.Alloc(_del);
                    _callbackFunc = Marshal.GetFunctionPointerForDelegate(_del);
                }
                return _callbackFunc;
            }
        }

        // This gets called by system-level callback. Don't let any exceptions pass through.
        public void MyCallback(
            IntPtr closure,
            ref CallbackResult result,
            IntPtr serializedOpts,
            uint serializedOptsLen,
            double widthInMm,
            double heightInMm,
            string url,
            out uint outNumCommands,
            out IntPtr outSerializedData,
            out uint outSerializedDataLen)
        {
            // Initialize all out values.
            outNumCommands = 0;
            // Zeroing every out value first means native code sees zero lengths and a null pointer
            // if MyCallbackImpl throws.
            outSerializedData = IntPtr.Zero;
            outSerializedDataLen = 0;

            try
            {
                MyCallbackImpl(
                    closure,
                    serializedOpts,
                    serializedOptsLen,
                    widthInMm,
                    heightInMm,
                    url,
                    out outNumCommands,
                    out outSerializedData,
                    out outSerializedDataLen);

                // Success is set only after MyCallbackImpl returns; on failure the exception text
                // is copied into the fixed message buffer.
                result.success = true;
            }
            catch (Exception e)
            {
                result.success = false;
                result.message = e.Message;
            }
        }

        // This calls the core method that will load the HTML via Gecko/XULRunner.
        // The opts arguments define various conditions and constraints with which
        // the HTML should be sized/fit into the area.
        public void MyCallbackImpl(
            IntPtr closure,
            IntPtr serializedOpts,
            uint serializedOptsLen,
            double widthInMm,
            double heightInMm,
            string url,
            out uint outNumCommands,
            out IntPtr outSerializedData,
            out uint outSerializedDataLen)
        {
            // Copies the native option bytes into managed memory so they can be sent to the worker
            // process; a zero length yields an empty array.
            byte[] serializedOptsBytes = new byte[serializedOptsLen];
            Marshal.Copy(serializedOpts, serializedOptsBytes, 0, (int)serializedOptsLen);

            GeckoWorker.ReturnValue returnValue = null;

            // Timeout is at least 120000 ms: an option of 30000 becomes 120000, while 300000 is
            // kept.
            Pool.Timeout = Math.Max(_htmlOptions.Timeout, 120 * 1000);
            // A negative retry count is clamped to zero, disabling retries.
            Pool.AutoRetryCount = Math.Max(0, _htmlOptions.RetryCount);

            try
            {
                returnValue = Pool.Target.AddImageUrl(
                    url,
                    widthInMm,
                    heightInMm,
                    serializedOptsBytes);
            }
            catch (CollectiveException e)
            {
                // Used as a set so repeated failures, such as every retry failing the same way,
                // produce one message each, joined with "; ".
                Dictionary<string,bool> messages = new Dictionary<string,bool>();
                foreach (Exception inner in e.Exceptions)
                {
                    // Reflection wraps the worker's real error, so its inner message is reported
                    // instead.
                    if (inner is System.Reflection.TargetInvocationException && inner.InnerException != null)
                        messages[inner.InnerException.Message] = true;
                    else if (inner is WebAlvetor.TaskGarden.RemoteProcessTerminatedException)
                        messages[inner.Message + "(Possible causes: Out of memory or corrupted/incorrect version of XULRunner folder)"] = true;
                    else
                        messages[inner.Message] = true;
                }
                throw PDFException.Create("Failed to add HTML: "+string.Join ("; ", new List<string>(messages.Keys).ToArray () ), e);             
            }
            catch (Exception e)
            {
                if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                {
                    throw PDFException.Create("Failed to add HTML: "+e.InnerException.Message, e.InnerException);
                }
                else 
                {
                    throw PDFException.Create ("Failed to add HTML: RPC to Gecko engine process failed." + e.Message, e);
                }
            }

            // returnValue is non-null here because every catch above rethrows.
            if (!GeckoResults.Succeeded(returnValue.Result))
            {
                throw PDFException.Create("Failed to add HTML: " + GeckoResults.MessageForStatus(returnValue.Result));
            }

            outNumCommands = returnValue.NumCommands;

            // The array is kept and pinned so the address handed out stays fixed and valid after
            // this method returns, until Dispose.
            _serializedData = returnValue.SerializedData;
            _dataHandle = GCHandle.Alloc(returnValue.SerializedData, GCHandleType.Pinned);

            outSerializedData = _dataHandle.AddrOfPinnedObject();
            outSerializedDataLen = (uint)returnValue.SerializedData.Length;
        }

        /// <summary>
        /// After this, native code must no longer use the data pointer or the callback pointer.
        /// </summary>
        public void Dispose()
        {
            // Clean up if we did our own alloc
            if (_dataHandle.IsAllocated)
                _dataHandle.Free();

            if (_callbackHandle.IsAllocated)
                _callbackHandle.Free();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer reuses Dispose, so pins are released even if Dispose was never called.
        /// </summary>
        ~GeckoCallback()
        {
            Dispose();
        }
    }
}
