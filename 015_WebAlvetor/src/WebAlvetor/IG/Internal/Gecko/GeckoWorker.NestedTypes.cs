/*
 * Nested helper types for a worker that takes text back from native callbacks. OutputCollector
 * gathers successive lines into one string, and StringCapture keeps the last string passed to it.
 * The delegates give the callback signatures, and the two option classes hold serializable
 * settings.
 */
using System;
using System.Runtime.InteropServices;

using WebAlvetor.IG.Internal;

namespace WebAlvetor.IG.Internal.Gecko {
	internal sealed partial class GeckoWorker:WorkerBase,IDisposable {
		private partial struct StringMatch {
			public bool IsMatch() {
				// The object casts make this a reference comparison, not a content comparison, so
				// it is true only when allo is the very instance that the table returns.
				return (object)allo==(object)StringTable.adwg(1990648640);
			}
		}
		internal delegate Int32 ResultCallback(IntPtr p0,IntPtr p1,Int32 p2,IntPtr p3,Int32 p4);
		internal sealed class OutputCollector {
			public string Text;
			public OutputCollector() {}
			public GeckoWorker.TextCallback CreateCallback() {
				// Each call folds one line into Text. If Text is still empty, the line replaces
				// it, even when the line is itself empty; later empty lines are dropped. For
				// example, calls with "a", "" and "b" leave "a", then the separator, then "b".
				return delegate(IntPtr handle,IntPtr text) {
					string line=NumberParser.gdy(text);
					if(String.IsNullOrEmpty(Text)) {
						Text=line;
					} else if(!String.IsNullOrEmpty(line)) {
						Text+=StringTable.adwg(1990514570)+line;
					}
				};
			}
		}
		internal delegate void TextCallback(IntPtr p0,IntPtr p1);
		internal sealed class StringCapture {
			public string Captured;
			private GeckoWorker.CaptureCallback captureCallback=null;
			public StringCapture() {}
			public void Capture(IntPtr handle,IntPtr text,Int32 length) {
				// A null pointer gives null. A negative length uses the one-argument
				// NativeMemory.ymm overload, and any other length is passed on as the bound.
				Captured=text==IntPtr.Zero ? null : (length<0 ? NativeMemory.ymm(text) : NativeMemory.ymm(text,length));
			}
			/// <summary>
			/// Clears any earlier capture and returns one cached delegate, so every caller gets the
			/// same instance and the field keeps it alive as long as this object lives.
			/// </summary>
			public GeckoWorker.CaptureCallback GetCaptureCallback() {
				Captured=null;
				if(captureCallback==null) {
					captureCallback=Capture;
				}
				return captureCallback;
			}
			/// <summary>
			/// Read-and-clear, so a second call returns null until another capture arrives.
			/// </summary>
			public string TakeCaptured() {
				string s=Captured;
				Captured=null;
				return s;
			}
		}
		internal delegate void CaptureCallback(IntPtr p0,IntPtr p1,Int32 p2);
		[Serializable]
		internal class BaseOptions {
			public bool LogError;
			public string ProfileBase;
			public string InstallDir;
			public string XULRunnerDir;
			public string GeckoPrefFile;
		}
		[Serializable]
		internal sealed class AddImageUrlOptions:BaseOptions {
			public byte[] Options;
		}

	}
}
