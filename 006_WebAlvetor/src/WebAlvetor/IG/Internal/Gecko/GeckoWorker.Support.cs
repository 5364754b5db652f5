/*
 * Supplies helper types for a Gecko worker, plus the library's error and configuration plumbing.
 * Two adapters bridge native callbacks: one forwards data chunks to an IStreamWriter and reports
 * failures as HRESULT-style codes, and the other captures a Unicode string between a GetCallback
 * and a TakeResult call. A static class holds fixed file names, directories and identifiers. The
 * configuration section takes its property definitions from a per-thread override or from a shared
 * collection, and guards each typed accessor with a per-instance lock. The exception type and its
 * factory use the current call stack to decide whether to wrap errors, and they log errors and
 * keep a size-bounded in-memory log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using WebAlvetor.IG;

namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker : IGeckoWorker, IDisposable
	{
		private partial struct NameHolder
		{
			/// <summary>
			/// True only when Expected is the same instance that ResolveString returns, not just an
			/// equal string. A copy with the same text compares false.
			/// </summary>
			public bool IsInterned()
			{
				return object.ReferenceEquals(Expected, ManifestStrings.ResolveString(-42175890));
			}
		}

		/// <summary>
		/// Adapts a chunk callback onto an IStreamWriter; the writer is set once in the constructor
		/// and every call goes to it.
		/// </summary>
		private sealed class ChunkCallbackAdapter
		{
			private const int E_FAIL = unchecked((int)0x80004005);

			private IStreamWriter _writer;

			public ChunkCallbackAdapter(IStreamWriter writer)
			{
				_writer = writer;
			}

			/// <summary>
			/// Returns 0 on success. A call where both lengths are zero or negative is the
			/// end-of-stream signal and only flushes. Otherwise the data block is written before
			/// the extra block, each only when its length is positive, so for dataLength 10 and
			/// extraLength 0 only the first 10 bytes of data are written.
			/// </summary>
			public int HandleChunk(nint context, nint data, int dataLength, nint extra, int extraLength)
			{
				try
				{
					if (dataLength <= 0 && extraLength <= 0)
					{
						_writer.Flush();
						return 0;
					}
					if (dataLength > 0)
						_writer.Write(data, dataLength);
					if (extraLength > 0)
						_writer.Write(extra, extraLength);
				}
				catch (ExternalException ex)
				{
					// A negative ErrorCode is already a failure HRESULT and is passed through; a
					// zero or positive one would read as success, so E_FAIL is returned instead.
					return ex.ErrorCode < 0 ? ex.ErrorCode : E_FAIL;
				}
				catch
				{
					// Any other exception is reduced to E_FAIL, so no exception leaves this
					// method.
					return E_FAIL;
				}
				return 0;
			}
		}

		internal sealed partial class NativeStringCapture
		{
			/// <summary>
			/// Holds the last captured string. GetCallback clears it and TakeResult hands it out
			/// and clears it, so each result is read at most once.
			/// </summary>
			public string _result;
			/// <summary>
			/// Created on first use and reused, so every GetCallback call on this instance returns
			/// the same delegate.
			/// </summary>
			private GeckoWorker.StringCallback _callback;

			/// <summary>
			/// A zero pointer yields null. A negative length reads the string with no length given,
			/// while a length of zero or more is passed on as the length to read.
			/// </summary>
			public void SetResult(nint context, nint message, int messageLen)
			{
				_result = message == IntPtr.Zero ? null : messageLen < 0 ? NativeInterop.ReadUnicodeString(message) : NativeInterop.ReadUnicodeString(message, messageLen);
			}

			/// <summary>
			/// Call this before handing the callback out: it clears any earlier result so a stale
			/// string cannot be mistaken for the new one.
			/// </summary>
			public GeckoWorker.StringCallback GetCallback()
			{
				_result = null;
				if (_callback == null)
					_callback = new GeckoWorker.StringCallback(SetResult);
				return _callback;
			}

			public string TakeResult()
			{
				string result = _result;
				_result = null;
				return result;
			}
		}

		[Serializable]
		internal class BaseOptions
		{
			public bool LogError;
			public string ProfileBase;
			public string InstallDir;
			public string XULRunnerDir;
			public string GeckoPrefFile;
		}
		[Serializable]
		internal sealed class AddImageUrlOptions : GeckoWorker.BaseOptions
		{
			public byte[] Options;
		}

		internal delegate void NotifyCallback(nint context, nint sharedMemory);
		internal delegate int DataCallback(nint ptr, nint sharedMemory, int requestSize, nint resultSharedMemory, int resultSize);
		internal delegate void StringCallback(nint ptr, nint message, int messageLen);
	}
}
namespace WebAlvetor.IG.Internal {
	/// <summary>
	/// Hidden from editor completion. Holds fixed names, paths and identifiers used across the
	/// library, including paired 32-bit and 64-bit file names; Uses32Bit tells which width the
	/// running process has.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class Product {
		public const string WordGlueAsmPublicKey2 = "PublicKeyToken=64185f48e9c192e4";
		public const string WordGlueProgramPath2 = @"WebAlvetor\WordGlue .NET\WordGlue.dll";
		public const string WordGlueNamespace2 = "WebAlvetor.WordGlue.";
		public const CallingConvention DllApi = CallingConvention.Cdecl;
		public const string WordGlueAsmPublicKey3 = "PublicKeyToken=9d0efb1565e79d9e";
		public const string WordGlueProgramPath3 = @"WebAlvetor\WordGlue .NET 3.0\WordGlue3.dll";
		public const string WordGlueNamespace3 = "WebAlvetor.WordGlue3.";
		public const UnmanagedType MarshalStr = UnmanagedType.BStr;
		public const char DirSepCh = '\\';
		public const string DirSep = @"\";
		public const string PathSep = ";";
		private const string DllNameSuffix = ".dll";
		private const string DllNamePrefix = "";
		private const string DllNameSuffix32 = "32.dll";
		private const string DllNameSuffix64 = "64.dll";
		public const string Name = "ImageGlue";
		public const string NameWithMajorVersion = "ImageGlue9";
		public const string ConfigSection = "ImageGlue9";
		public const string ComProgId = "ImageGlue9";
		public const string DllName32 = "ImageGlue9-32.dll";
		public const string DllName64 = "ImageGlue9-64.dll";
		public const string ChakraCoreDllName32 = "ChakraCore32.dll";
		public const string ChakraCoreDllName64 = "ChakraCore64.dll";
		private const string D3DDllName = "3DGlue9-";
		public const string D3DDllName32 = "3DGlue9-32.dll";
		public const string D3DDllName64 = "3DGlue9-64.dll";
		public const string LicenseProMessageSuffix = " You can purchase a Professional license from the WebAlvetor web site.";
		public const string WebRequestUserAgent = "ImageGlue";
		public const string SignatureAttribute = "CN=Pelrarix Ltd,";
		private const string ExeNameSuffix = ".exe";
		internal const PlatformSupport TaskGardenIPC = PlatformSupport.Supported;
		internal const PlatformSupport TaskGardenIPCForWinXP = PlatformSupport.Unsupported;
		public const string MSHtmlTempFolder = "MSHtml";
		public const string MSHtmlWPExe = "MSHtmlWP.exe";
		public const string ABCGeckoExeName = "ABCGeckoWP.exe";
		public const CallingConvention ABCGeckoExeApi = CallingConvention.Winapi;
		public const int ABCGeckoVersion = 14003;
		public const string ABCGeckoInstallDir = "ABCGecko";
		public const string ABCGeckoTempFolder = "ABCGecko";
		public const string XULRunnerDir = "XULRunner38_0";
		public const string XULModuleName = "xul";
		public const string GeckoUserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:38.0) Gecko/20100101 Firefox/38.0";
		public const int ABCChromeVersion = 5000;
		public const int WkHtmlToPdfVersion = 1260;
		public const int FireShieldDllVersion = 3001;
		public const string ABCWebKitExeName = "wkhtmltopdf.exe";
		public const string FireShieldDllName = "FireShield.dll";
		public const string ABCWebKitInstallDir = "ABCWebKit";
		public const string ABCWebKitTempFolder = "ABCWebKit";
		public const string ABCChrome65ExeName = "ABCChrome65.exe";
		public const string ABCChrome86ExeName = "ABCChrome86.exe";
		public const string ABCChrome117ExeName = "ABCChrome117.exe";
		public const string ABCChrome123ExeName = "ABCChrome123.exe";
		public const string ABCChrome146ExeName = "ABCChrome146.exe";
		public const string ABCChrome65InstallDir = "ABCChrome65";
		public const string ABCChrome86InstallDir = "ABCChrome86";
		public const string ABCChrome117InstallDir = "ABCChrome117";
		public const string ABCChrome123InstallDir = "ABCChrome123";
		public const string ABCChrome146InstallDir = "ABCChrome146";
		public const string ABCChromeTempFolder = "ABCChrome";
		public static bool Uses32Bit {
			get {
				// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
				return System.IntPtr.Size == 4;
			}
		}
	}
}
namespace WebAlvetor.ImageGlue.Internal.Config {
	internal sealed partial class IGConfigSection : ConfigurationSection, ICloneable {
		/// <summary>
		/// Each thread has its own copy; when set, it replaces the shared property collection for
		/// every section instance used on that thread.
		/// </summary>
		[ThreadStatic]
		private static ConfigurationPropertyCollection _threadProperties;
		/// <summary>
		/// Per-instance lock taken by each typed get and set accessor.
		/// </summary>
		private object _sync = new();
		public IGConfigSection() {
		}
		/// <summary>
		/// Returns false instead of throwing when the XML cannot be read as this section, after
		/// writing the exception message to the event log.
		/// </summary>
		public bool TryDeserialize(XmlReader reader) {
			try {
				this.DeserializeSection(reader);
				return true;
			} catch (Exception e) {
				AppEnvironment.WriteEventLog(e.Message);
				return false;
			}
		}
		/// <summary>
		/// Defines the five properties in a fixed order; the two int properties default to 100000
		/// and 5000 when absent from the configuration.
		/// </summary>
		private IList<ConfigurationProperty> GetPropertyDefinitions() {
			return new ConfigurationProperty[] {
				new(ManifestStrings.ResolveString(-42400784), typeof(ElementCollection)),
				new(ManifestStrings.ResolveString(-42400819), typeof(ConfigElementCollection)),
				new(ManifestStrings.ResolveString(-42401751), typeof(int), 100000),
				new(ManifestStrings.ResolveString(-42401733), typeof(int), 5000),
				new(ManifestStrings.ResolveString(-42401784), typeof(LogSettings))
			};
		}
		/// <summary>
		/// Lookup order is the thread's override first, then the shared collection, which is
		/// initialized again whenever it is missing or holds fewer than the five definitions.
		/// </summary>
		protected override ConfigurationPropertyCollection Properties {
			get {
				if (_threadProperties != null) {
					return _threadProperties;
				}
				if (ConfigSection.GetSharedProperties() == null || ConfigSection.GetSharedProperties().Count < 5) {
					ConfigSection.InitializeProperties(this.GetPropertyDefinitions());
				}
				return ConfigSection.GetSharedProperties();
			}
		}
		internal ConfigurationPropertyCollection GetThreadProperties() {
			return IGConfigSection._threadProperties;
		}
		/// <summary>
		/// An empty collection is first filled with this section's definitions, while a non-empty
		/// one is installed as it is. Passing null removes the thread's override, so Properties
		/// falls back to the shared collection.
		/// </summary>
		internal void SetThreadProperties(ConfigurationPropertyCollection properties) {
			if (properties != null && properties.Count <= 0) {
				ConfigSection.AddPropertiesTo(this, properties, this.GetPropertyDefinitions());
			}
			IGConfigSection._threadProperties = properties;
		}
		/// <summary>
		/// Each accessor reads or writes the base indexer under _sync, keyed by the same resolved
		/// property name used in GetPropertyDefinitions.
		/// </summary>
		public ElementCollection GetExtensions() {
			lock (_sync) {
				return (ElementCollection) base[ManifestStrings.ResolveString(-42400784)];
			}
		}
		public void SetExtensions(ElementCollection value) {
			lock (_sync) {
				base[ManifestStrings.ResolveString(-42400784)] = value;
			}
		}
		public ConfigElementCollection GetDisabledImportModules() {
			lock (_sync) {
				return (ConfigElementCollection) base[ManifestStrings.ResolveString(-42400819)];
			}
		}
		public void SetDisabledImportModules(ConfigElementCollection value) {
			lock (_sync) {
				base[ManifestStrings.ResolveString(-42400819)] = value;
			}
		}
		public int GetMaxSize() {
			lock (_sync) {
				return (int) base[ManifestStrings.ResolveString(-42401751)];
			}
		}
		public void SetMaxSize(int value) {
			lock (_sync) {
				base[ManifestStrings.ResolveString(-42401751)] = value;
			}
		}
		public int GetMaxTextFileSize() {
			lock (_sync) {
				return (int) base[ManifestStrings.ResolveString(-42401733)];
			}
		}
		public void SetMaxTextFileSize(int value) {
			lock (_sync) {
				base[ManifestStrings.ResolveString(-42401733)] = value;
			}
		}
		public LogSettings GetOperationLog() {
			lock (_sync) {
				return (LogSettings) base[ManifestStrings.ResolveString(-42401784)];
			}
		}
		public void SetOperationLog(LogSettings value) {
			lock (_sync) {
				base[ManifestStrings.ResolveString(-42401784)] = value;
			}
		}
		/// <summary>
		/// Builds a new section whose two collections and log settings are cloned rather than
		/// shared, while the two int limits are copied by value.
		/// </summary>
		public object Clone() {
			IGConfigSection copy = new();
			copy.SetExtensions((ElementCollection) this.GetExtensions().Clone());
			copy.SetDisabledImportModules((ConfigElementCollection) this.GetDisabledImportModules().Clone());
			copy.SetMaxSize(this.GetMaxSize());
			copy.SetMaxTextFileSize(this.GetMaxTextFileSize());
			copy.SetOperationLog((LogSettings) this.GetOperationLog().Clone());
			return copy;
		}
	}
}
namespace WebAlvetor.ImageGlue.Internal {
	/// <summary>
	/// The constructors are private, so instances come from ExceptionFactory through the static
	/// Create and Transcode methods, or from deserialization.
	/// </summary>
	[Serializable]
	public sealed class IGException : Exception {
		/// <summary>
		/// Looks up the message for the code held in context and forwards it through
		/// NativeHandle5.alxj, unless the message already ends with that code in the expected form.
		/// Utilities.InvalidPointer() is returned when there is no message or when the ending
		/// matches.
		/// </summary>
		internal static nint GetErrorMessage(nint context, NativeHandle7 func, nint parameters) {
			int code = (int) context.ToInt64();
			string message = NativeInterop.GetPInvokeErrorMessage(code);
			if (!string.IsNullOrEmpty(message)) {
				int close = message.LastIndexOf(')');
				// The last ')' must sit among the final four characters. For a 30-character
				// message, close 29 passes this check, while close 20 sends the message on
				// unchanged.
				if (close < 4 || close < message.Length - 4) {
					return NativeHandle5.alxj(func, parameters, message);
				}
				// The code is formatted and compared with the text just before ')', and the three
				// characters before that are compared with a fixed marker; a mismatch in either
				// check forwards the message.
				string codeText = code.ToString(ManifestStrings.ResolveString(-42041456));
				if (close < codeText.Length + 3
					|| string.CompareOrdinal(message, close - codeText.Length, codeText, 0, codeText.Length) != 0
					|| string.CompareOrdinal(message, close - codeText.Length - 3, ManifestStrings.ResolveString(-42401509), 0, 3) != 0) {
					return NativeHandle5.alxj(func, parameters, message);
				}
			}
			return Utilities.InvalidPointer();
		}
		/// <summary>
		/// The avoidIGExceptions request is honoured only while Preferred is false.
		/// </summary>
		internal static Exception Transcode(Exception ex, bool avoidIGExceptions = default) {
			ExceptionFactory factory = new();
			return factory.WrapException(ex, avoidIGExceptions && !Preferred);
		}
		internal static Exception Create(string msg) {
			ExceptionFactory factory = new();
			return factory.CreateException(msg);
		}
		internal static Exception Create(string msg, Exception inner) {
			ExceptionFactory factory = new();
			return factory.CreateExceptionWithInner(msg, inner);
		}
		internal static Exception Create(string msg, int hresult, Exception inner) {
			ExceptionFactory factory = new();
			return factory.CreateExceptionWithHResult(msg, hresult, inner);
		}
		/// <summary>
		/// Joins the messages of the exception and up to 19 nested inner exceptions, separated by
		/// spaces, and appends each level's Data entries after its message; the depth cap of 20
		/// bounds the output.
		/// </summary>
		internal static string GetFullMessage(Exception e) {
			StringBuilder builder = new StringBuilder();
			for (int depth = 0; depth < 20; depth++) {
				if (e == null) {
					break;
				}
				if (e.Message.Length > 0) {
					if (depth != 0) {
						builder.Append(' ');
					}
					builder.Append(e.Message);
				}
				if (e.Data.Count > 0) {
					builder.Append(ManifestStrings.ResolveString(-42401519));
					foreach (DictionaryEntry entry in e.Data) {
						builder.Append(entry.Key.ToString());
						builder.Append(ManifestStrings.ResolveString(-42041688));
						// Values are rendered by kind: a marker for null, strings wrapped in the
						// same delimiter on both sides, byte arrays as Base64, and any other
						// object only by its type name.
						if (entry.Value == null) {
							builder.Append(ManifestStrings.ResolveString(-42045152));
						} else if (entry.Value is string text) {
							builder.Append(ManifestStrings.ResolveString(-42054799));
							builder.Append(text);
							builder.Append(ManifestStrings.ResolveString(-42054799));
						} else if (entry.Value is byte[] bytes) {
							builder.Append(ManifestStrings.ResolveString(-42401415));
							builder.Append(Convert.ToBase64String(bytes));
						} else {
							builder.Append(ManifestStrings.ResolveString(-42401470));
							builder.Append(entry.Value.GetType().ToString());
						}
						builder.Append(' ');
					}
				}
				e = e.InnerException;
			}
			return builder.ToString();
		}
		internal static int GetHRForException(Exception exc) {
			return exc.HResult;
		}
		/// <summary>
		/// Hides Exception.HResult so the factory can set it through the internal setter while
		/// outside callers can only read it.
		/// </summary>
		public new int HResult {
			get {
				return base.HResult;
			}
			internal set {
				base.HResult = value;
			}
		}
		private IGException() {
		}
		private IGException(string message) : base(message) {
		}
		private IGException(string message, Exception inner) : base(message, inner) {
		}
		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		internal IGException(SerializationInfo info, StreamingContext context) : base(info, context) {
			// Reads RetryTask back under the same key that GetObjectData writes, so the two must
			// stay in step.
			this.RetryTask = info.GetInt32(ManifestStrings.ResolveString(-42401525));
		}
		/// <summary>
		/// Static switch read by Transcode; while it is true, requests to avoid IGException
		/// wrapping are ignored.
		/// </summary>
		public static bool Preferred {
			get;
			set;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int RetryTask {
			get;
			set;
		}
		[SecurityCritical]
		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue(ManifestStrings.ResolveString(-42401525), this.RetryTask);
		}
		/// <summary>
		/// Its only instance field is SkipLog, so each factory method works from the current call
		/// stack and the static Log.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct ExceptionFactory {
			/// <summary>
			/// False by default, so errors go to the event log whenever LicenseSettings.LogErrors
			/// is on.
			/// </summary>
			public bool SkipLog;
			/// <summary>
			/// Null disables the in-memory log. Once assigned, it is appended to under a lock on
			/// itself and trimmed once it passes 1,048,576 characters.
			/// </summary>
			public static StringBuilder Log;
			/// <summary>
			/// Returns ex untouched, after logging it, when avoiding is allowed for a caller
			/// version of 14 or more, or when no frame on the stack matches the internal markers.
			/// Otherwise an existing IGException is returned as it is, without logging again, and
			/// anything else is wrapped with its own message, logged and appended to Log.
			/// </summary>
			public Exception WrapException(Exception ex, bool avoidIGExceptions) {
				// A caller version below 14, including 0 when none is found on the stack, cancels
				// the request to avoid wrapping.
				if (avoidIGExceptions && this.GetCallerVersion() < 14) {
					avoidIGExceptions = false;
				}
				if (avoidIGExceptions || !this.IsInternalCallStack()) {
					if (!this.SkipLog && LicenseSettings.LogErrors) {
						EventLogger.LogError(IGException.GetFullMessage(ex));
					}
					return ex;
				}
				if (ex is IGException existing) {
					return existing;
				}
				IGException wrapped = new(ex.Message, ex);
				if (!this.SkipLog && LicenseSettings.LogErrors) {
					EventLogger.LogError(IGException.GetFullMessage(wrapped));
				}
				ExceptionFactory.AppendToLog(wrapped);
				return wrapped;
			}
			/// <summary>
			/// An IGException inner is flattened: its message gets the prefix and its HResult and
			/// own inner exception are carried over, so one IGException is not nested inside
			/// another.
			/// </summary>
			public Exception WrapWithMessage(string msg, string prefix, Exception inner) {
				if (inner is IGException igInner) {
					return this.CreateExceptionWithHResult(prefix + igInner.Message, igInner.HResult, igInner.InnerException);
				}
				return this.CreateExceptionWithInner(msg, inner);
			}
			/// <summary>
			/// Uses the HRESULT derived from the last native error.
			/// </summary>
			public Exception CreateException(string msg) {
				return this.CreateExceptionWithHResult(msg, NativeInterop.GetHResultForLastError(), null);
			}
			/// <summary>
			/// When no inner exception is supplied, one is recovered from an error code embedded in
			/// the message where possible. The message is normalized first, and an IGException is
			/// built only when the stack contains an internal frame; otherwise a plain Exception is
			/// returned.
			/// </summary>
			public Exception CreateExceptionWithInner(string msg, Exception inner) {
				if (inner == null) {
					inner = ExceptionFactory.ExceptionFromMessage(msg);
				}
				msg = ExceptionFactory.NormalizeMessage(msg);
				Exception result = this.IsInternalCallStack() ? new IGException(msg, inner) : new Exception(msg, inner);
				if (!this.SkipLog && LicenseSettings.LogErrors) {
					EventLogger.LogError(IGException.GetFullMessage(result));
				}
				ExceptionFactory.AppendToLog(result);
				return result;
			}
			/// <summary>
			/// An inner exception is derived from hresult when none is given. On an internal stack,
			/// the result comes from CreateExceptionWithInner and carries hresult if it is an
			/// IGException. Otherwise the message is used as it is, the two BitFlags2 checks choose
			/// between an ExternalException carrying hresult and a plain Exception, and the result
			/// is logged but not appended to Log.
			/// </summary>
			public Exception CreateExceptionWithHResult(string msg, int hresult, Exception inner) {
				if (inner == null) {
					inner = ExceptionFactory.ExceptionForHResult(hresult);
				}
				if (this.IsInternalCallStack()) {
					Exception created = this.CreateExceptionWithInner(msg, inner);
					if (created is IGException igCreated) {
						igCreated.HResult = hresult;
					}
					return created;
				}
				Exception result = BitFlags2.IsNegative(hresult) && BitFlags2.GetLowWord(hresult) != 0 ? new ExternalException(msg, hresult) : new Exception(msg);
				if (!this.SkipLog && LicenseSettings.LogErrors) {
					EventLogger.LogError(IGException.GetFullMessage(result));
				}
				return result;
			}
			/// <summary>
			/// A COMException result is discarded, so the caller ends up with no inner exception in
			/// that case.
			/// </summary>
			private static Exception ExceptionForHResult(int hresult) {
				Exception result = NativeInterop.GetExceptionForHResult(hresult);
				if (result is COMException) {
					return null;
				}
				return result;
			}
			/// <summary>
			/// Looks for a marker in msg, matches a regular expression from that position and reads
			/// the second capture group as an integer. A missing marker, a failed match, an
			/// unparsable group or a zero value all yield null.
			/// </summary>
			private static Exception ExceptionFromMessage(string msg) {
				if (string.IsNullOrEmpty(msg)) {
					return null;
				}
				int start = msg.IndexOf(ManifestStrings.ResolveString(-42401761), StringComparison.Ordinal);
				if (start < 0) {
					return null;
				}
				Regex regex = new(ManifestStrings.ResolveString(-42401696));
				Match match = regex.Match(msg, start);
				if (!match.Success || match.Groups.Count < 3) {
					return null;
				}
				if (!int.TryParse(match.Groups[2].Value, out int code) || code == 0) {
					return null;
				}
				return ExceptionFactory.ExceptionForHResult(BitFlags2.PackIfPositive(code));
			}
			/// <summary>
			/// True when any frame's declaring type has a full name containing either of two
			/// markers; frames without a method or a declaring type are skipped.
			/// </summary>
			public bool IsInternalCallStack() {
				StackTrace trace = new(false);
				foreach (StackFrame frame in trace.GetFrames()) {
					MethodBase method;
					if ((method = frame.GetMethod()) != null) {
						Type type;
						if ((type = method.DeclaringType) != null) {
							string name;
							if ((name = type.FullName) != null && (name.Contains(ManifestStrings.ResolveString(-42401675)) || name.Contains(ManifestStrings.ResolveString(-42401702)))) {
								return true;
							}
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Returns the integer found in the first qualifying frame's type name, between the
			/// prefix and the next dot, and skips names that start with the excluded prefix. For a
			/// type whose name continues after the prefix as 12.Worker the result is 12, and 0
			/// means no frame qualified.
			/// </summary>
			public int GetCallerVersion() {
				string prefix = ManifestStrings.ResolveString(-42401621);
				string excluded = ManifestStrings.ResolveString(-42401616);
				StackTrace trace = new(false);
				foreach (StackFrame frame in trace.GetFrames()) {
					MethodBase method;
					if ((method = frame.GetMethod()) != null) {
						Type type;
						if ((type = method.DeclaringType) != null) {
							string name;
							if ((name = type.FullName) != null && !name.StartsWith(excluded) && name.StartsWith(prefix)) {
								name = name.Substring(prefix.Length);
								int dot;
								if ((dot = name.IndexOf('.')) > 0) {
									name = name.Substring(0, dot);
									int version;
									if (int.TryParse(name, out version)) {
										return version;
									}
								}
							}
						}
					}
				}
				return 0;
			}
			/// <summary>
			/// After one substring replacement, line feeds become carriage returns and the text is
			/// split into lines. A line equal to the one before it is dropped, so x, x, y becomes x
			/// and y; because previous starts empty, a leading empty line is dropped too. The
			/// result is trimmed and gets a closing string appended unless it ends in a period,
			/// exclamation mark or question mark.
			/// </summary>
			internal static string NormalizeMessage(string msg) {
				string text = msg.Replace(ManifestStrings.ResolveString(-42045813), ManifestStrings.ResolveString(-42045175)).Replace('\n', '\r');
				string [] lines = text.Split (new char [] {
					'\r'
				});
				char last;
				StringBuilder builder = new();
				string previous = string.Empty;
				foreach (string line in lines) {
					if (previous != line) {
						builder.AppendLine(line);
					}
					previous = line;
				}
				text = builder.ToString();
				text = text.Trim();
				if (text.Length > 0) {
					last = text[text.Length - 1];
					if (last != '.' && last != '!' && last != '?') {
						text = text + ManifestStrings.ResolveString(-42046708);
					}
				}
				return text;
			}
			/// <summary>
			/// Each entry is framed by a header line and a footer line around the full message.
			/// Trimming runs before the append, so the log can exceed the limit until the next
			/// call.
			/// </summary>
			internal static void AppendToLog(Exception ex) {
				if (ExceptionFactory.Log == null || ex == null) {
					return;
				}
				lock (ExceptionFactory.Log) {
					// TrimLog takes the same lock again, which is allowed because a monitor is
					// re-entrant for the thread that already holds it.
					ExceptionFactory.TrimLog();
					ExceptionFactory.Log.AppendLine(ManifestStrings.ResolveString(-42401647));
					ExceptionFactory.Log.AppendLine(IGException.GetFullMessage(ex));
					ExceptionFactory.Log.AppendLine(ManifestStrings.ResolveString(-42401539));
				}
			}
			public static void TrimLog() {
				if (ExceptionFactory.Log == null) {
					return;
				}
				lock (ExceptionFactory.Log) {
					// Past 1,048,576 characters the first 524,288 are dropped, so a
					// 1,100,000-character log keeps its last 575,712 characters behind two notice
					// strings.
					if (ExceptionFactory.Log.Length > 1048576) {
						string tail = ExceptionFactory.Log.ToString().Substring(524288);
						ExceptionFactory.Log.Clear();
						ExceptionFactory.Log.AppendLine(ManifestStrings.ResolveString(-42401576));
						ExceptionFactory.Log.Append(ManifestStrings.ResolveString(-42401475));
						ExceptionFactory.Log.Append(tail);
					}
				}
			}
		}
	}
}
