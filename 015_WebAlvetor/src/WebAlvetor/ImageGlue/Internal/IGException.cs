/*
 * An exception type with static factories that decide, by walking the call stack, whether to
 * return an IGException or a plain exception. ErrorInfo tidies messages, derives inner exceptions
 * from HRESULTs or message text, logs to the event log when LicenseSettings allows it, and appends
 * entries to a shared, size-bounded ErrorHistory. GetFullMessage flattens an exception chain and
 * its Data entries into one line for logging and history.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Collections;

namespace WebAlvetor.ImageGlue.Internal {
	[Serializable]
	public sealed class IGException:Exception {
		[StructLayout(LayoutKind.Auto)]
		internal struct ErrorInfo {
			public bool SuppressLogging;
			public static StringBuilder ErrorHistory;
			public Exception Transcode(Exception exception,bool keepOriginal) {
				// A caller version of 0, meaning none was found on the stack, also falls below 14,
				// so keeping the original is refused.
				if(keepOriginal && this.GetCallerApiVersion()<14) {
					keepOriginal=false;
				}
				// Outside an API call, the exception is logged if enabled and returned unchanged.
				// An existing IGException is also returned unchanged, but without logging or
				// recording.
				if(keepOriginal || !this.IsCalledFromApi()) {
					if(!SuppressLogging && LicenseSettings.LogErrorsToEventLog) {
						ErrorLog.LogError(IGException.GetFullMessage(exception));
					}
					return exception;
				}
				IGException iga=exception as IGException;
				if(iga!=null) {
					return iga;
				}
				iga=new IGException(exception.Message,exception);
				if(!SuppressLogging && LicenseSettings.LogErrorsToEventLog) {
					ErrorLog.LogError(IGException.GetFullMessage(iga));
				}
				RecordError(iga);
				return iga;
			}
			public Exception Transcode(string message,string prefix,Exception inner) {
				IGException ige=inner as IGException;
				if(ige!=null) {
					// An IGException inner keeps its HResult and its own inner exception, with the
					// prefix put in front of its message.
					return Create(prefix+ige.Message,ige.HResult,ige.InnerException);
				}
				return Create(message,inner);
			}
			public Exception Create(string message) {
				return Create(message,NativeMemory.ymd(),null);
			}
			/// <summary>
			/// With no inner exception given, FromMessage may derive one from a code embedded in
			/// the text. The message is tidied before the exception is built.
			/// </summary>
			public Exception Create(string message,Exception inner) {
				if(inner==null) {
					inner=FromMessage(message);
				}
				message=TidyMessage(message);
				Exception ex=IsCalledFromApi() ? new IGException(message,inner) : new Exception(message,inner);
				if(!SuppressLogging && LicenseSettings.LogErrorsToEventLog) {
					ErrorLog.LogError(IGException.GetFullMessage(ex));
				}
				RecordError(ex);
				return ex;
			}
			public Exception Create(string message,Int32 hresult,Exception inner) {
				if(inner==null) {
					inner=FromHResult(hresult);
				}
				// On the API path the HRESULT is stamped onto the IGException afterwards. Off that
				// path, no inner exception is attached and nothing goes to ErrorHistory.
				if(IsCalledFromApi()) {
					Exception ex2=Create(message,inner);
					if(ex2 is IGException) {
                        ((IGException)ex2).HResult=hresult;
                    }
					return ex2;
				}
				// ExternalException carries the HRESULT only when BitHelper reports it as negative
				// with a nonzero low word; otherwise a plain Exception is built.
				Exception ex=(BitHelper.IsNegative(hresult) && BitHelper.LowWord(hresult)!=0) ? new System.Runtime.InteropServices.ExternalException(message,hresult) : new Exception(message);
				if(!SuppressLogging && LicenseSettings.LogErrorsToEventLog) {
					ErrorLog.LogError(IGException.GetFullMessage(ex));
				}
				return ex;
			}
			private static Exception FromHResult(Int32 hresult) {
				Exception e=NativeMemory.yme(hresult);
				// A COMException result gives null, so only a more specific exception type becomes
				// the inner exception.
				if(e is System.Runtime.InteropServices.COMException) {
					return null;
				} else {
					return e;
				}
			}
			/// <summary>
			/// Finds a marker in the message, runs the regex from that index, and needs group 2 to
			/// parse as a nonzero integer. That integer goes through BitHelper.EncodeLength to
			/// FromHResult. Any failed step returns null.
			/// </summary>
			private static Exception FromMessage(string message) {
				if(String.IsNullOrEmpty(message)) {
					return null;
				}
				Int32 hr=message.IndexOf(StringTable.adwg(1990431025),StringComparison.Ordinal);
				if(hr<0) {
					return null;
				}
				Regex ex2=new Regex(StringTable.adwg(1990431054));
				Match m=ex2.Match(message,hr);
				if(!m.Success || m.Groups.Count<3) {
					return null;
				}
				Int32 code;
				if(!Int32.TryParse(m.Groups[2].Value,out code) || code==0) {
					return null;
				}
				return FromHResult(BitHelper.EncodeLength(code));
			}
			/// <summary>
			/// Builds an exception of the same runtime type by reflection, using the (string,
			/// Exception) constructor when there is an inner exception and (string) otherwise. It
			/// falls back to a plain Exception when no such constructor exists.
			/// </summary>
			private static Exception Recreate(Exception exception,string message,Exception inner) {
				if(exception!=null) {
					Type type=exception.GetType();
					if(inner!=null) {
						var constructor=type.GetConstructor(new[] {typeof(String),typeof(Exception)});
						if(constructor!=null) {
							return (Exception)constructor.Invoke(new Object[] {message,inner});
						}
					} else {
						var constructor=type.GetConstructor(new[] {typeof(String)});
						if(constructor!=null) {
							return (Exception)constructor.Invoke(new Object[] {message});
						}
					}
				}
				return new Exception(message,inner);
			}
			public bool IsCalledFromApi() {
				// Captures the whole current stack on each call, without file information. Frames
				// lacking a method, a declaring type or a type name are skipped.
				foreach(StackFrame stackFrame in new StackTrace(false).GetFrames()) {
					var method=stackFrame.GetMethod();
					if(method==null) {
						continue;
					}
					var type=method.DeclaringType;
					if(type==null) {
						continue;
					}
					var ns=type.FullName;
					if(ns==null) {
						continue;
					}
					if(ns.Contains(StringTable.adwg(1990431067)) || ns.Contains(StringTable.adwg(1990431092))) {
						return true;
					}
				}
				return false;
			}
			public Int32 GetCallerApiVersion() {
				foreach(StackFrame stackFrame in new StackTrace(false).GetFrames()) {
					var method=stackFrame.GetMethod();
					if(method==null) {
						continue;
					}
					var type=method.DeclaringType;
					if(type==null) {
						continue;
					}
					var ns=type.FullName;
					if(ns==null) {
						continue;
					}
					// For a type named with the accepted prefix followed by "14.Api", the text
					// between the prefix and the first dot is "14", which parses to 14. The
					// excluded prefix is skipped even when it also starts with the accepted one.
					if(ns.StartsWith(StringTable.adwg(1990431134)) || !ns.StartsWith(StringTable.adwg(1990431109))) {
						continue;
					}
					ns=ns.Substring(StringTable.adwg(1990431109).Length);
					Int32 dot=ns.IndexOf('.');
					if(dot<=0) {
						continue;
					}
					ns=ns.Substring(0,dot);
					Int32 ver;
					if(Int32.TryParse(ns,out ver)) {
						return ver;
					}
				}
				return 0;
			}
			internal static string TidyMessage(string message) {
				// A null message throws here. After newlines become carriage returns, splitting
				// yields one part per line, and only repeats of the immediately preceding part are
				// dropped, so "Fail\nFail" becomes a single "Fail".
				message=message.Replace(StringTable.adwg(1990524837),StringTable.adwg(1990516775)).Replace('\n','\r');
				string[] parts=message.Split(new char[] {'\r'});
				char ch;
				StringBuilder sb=new StringBuilder();
				string previous=String.Empty;
				foreach(string part in parts) {
					if(previous!=part) {
						sb.AppendLine(part);
					}
					previous=part;
				}
				message=sb.ToString();
				message=message.Trim();
				if(message.Length>0) {
					ch=message[message.Length-1];
					// The table terminator is appended only when the tidied text does not already
					// end in '.', '!' or '?'. An empty result is left as is.
					if(ch!='.' && ch!='!' && ch!='?') {
						message+=StringTable.adwg(1990523426);
					}
				}
				return message;
			}
			internal static void RecordError(Exception exception) {
				if(ErrorHistory==null || exception==null) {
					return;
				}
				// The trim runs inside the same lock; Monitor locks are reentrant, so TrimHistory
				// taking the lock again does not block.
				lock(ErrorHistory) {
					TrimHistory();
					ErrorHistory.AppendLine(StringTable.adwg(1990431167));
					ErrorHistory.AppendLine(IGException.GetFullMessage(exception));
					ErrorHistory.AppendLine(StringTable.adwg(1990431187));
				}
			}
			public static void TrimHistory() {
				if(ErrorHistory==null) {
					return;
				}
				lock(ErrorHistory) {
					// Above 1,048,576 characters, the first 524,288 are dropped behind a two-part
					// marker. For example, 1,200,000 characters leave 675,712 plus the marker.
					if(ErrorHistory.Length>1048576) {
						string s=ErrorHistory.ToString().Substring(524288);
						ErrorHistory.Clear();
						ErrorHistory.AppendLine(StringTable.adwg(1990431222));
						ErrorHistory.Append(StringTable.adwg(1990430739));
						ErrorHistory.Append(s);
					}
				}
			}
		}

		private IGException() {}
		private IGException(string message):base(message) {}
		private IGException(string message,Exception inner):base(message,inner) {}

		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		internal IGException(SerializationInfo info,StreamingContext context):base(info,context) {
			this.RetryTask=info.GetInt32(StringTable.adwg(1990430757));
		}
		/// <summary>
		/// When true, Transcode never keeps the original exception, whatever the caller asks.
		/// </summary>
		public static Boolean Preferred {
			get;
			set;
		}

		[SecurityCritical]
		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		public override void GetObjectData(SerializationInfo info,StreamingContext context) {
			base.GetObjectData(info,context);
			info.AddValue(StringTable.adwg(1990430757),this.RetryTask);
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Int32 RetryTask {
			get;
			set;
		}

		/// <summary>
		/// Hides the base property so code outside the assembly can read the value but cannot set
		/// it.
		/// </summary>
		public new Int32 HResult {
			get {
				return base.HResult;
			}
			internal set {
				base.HResult=value;
			}
		}

		internal static IntPtr GetErrorMessage(IntPtr context,IntPtrHandle func,IntPtr parameters) {
			// The HRESULT arrives as the pointer value, cut to 32 bits.
			Int32 hr=(Int32)(context.ToInt64());
			string wm=new System.ComponentModel.Win32Exception(hr).Message;
			if(!String.IsNullOrEmpty(wm)) {
				Int32 l=wm.LastIndexOf(')');
				Int32 x=l;
				// The last ')' must sit within the final four characters of the message, and at
				// least four characters must precede it.
				if(x>=4 && x>=wm.Length-4) {
					Int32 e=x;
					string s=hr.ToString(StringTable.adwg(1990520510));
					string ss=s;
					if(e>=s.Length+3 && String.CompareOrdinal(wm,e-ss.Length,ss,0,ss.Length)==0 && String.CompareOrdinal(wm,e-ss.Length-3,StringTable.adwg(1990430773),0,3)==0) {
						// Win32Exception.Message for lasterror has been retrieved. Ignore it.
						return NumberParser.gcn();
					}
				}
			} else {
				return NumberParser.gcn();
			}
			// The system message text is passed on to CallbackDelegates.amea together with func
			// and parameters.
			return CallbackDelegates.amea(func,parameters,wm);
		}
		internal static Exception Transcode(Exception ex,Boolean avoidIGExceptions=false) {
			ErrorInfo res=new ErrorInfo();
			return res.Transcode(ex,avoidIGExceptions && !Preferred);
		}
		internal static Exception Create(string msg) {
			ErrorInfo res=new ErrorInfo();
			return res.Create(msg);
		}
		internal static Exception Create(string msg,Exception inner) {
			ErrorInfo res=new ErrorInfo();
			return res.Create(msg,inner);
		}
		internal static Exception Create(string msg,Int32 hresult,Exception inner) {
			ErrorInfo res=new ErrorInfo();
			return res.Create(msg,hresult,inner);
		}
		internal static string GetFullMessage(Exception e) {
			StringBuilder res=new StringBuilder();
			// Walks at most 20 levels of InnerException. It joins non-empty messages with spaces,
			// and writes each Data entry as its key followed by a null marker, a quoted string,
			// Base64 for byte arrays, or else the value's type name.
			for(int i=0;i<20;i++) {
				if(e==null) {
					break;
				}
				if(e.Message.Length>0) {
					if(i!=0) {
						res.Append(' ');
					}
					res.Append(e.Message);
				}
				if(e!=null && e.Data.Count>0) {
					res.Append(StringTable.adwg(1990430783));
					foreach(DictionaryEntry en in e.Data) {
						var s=res;
						// The literal length and hole count given to the handler are only capacity
						// hints; the appended text comes from the calls that follow.
						StringBuilder.AppendInterpolatedStringHandler _ais = new StringBuilder.AppendInterpolatedStringHandler(1,1,s);
						_ais.AppendFormatted(en.Key.ToString());
						_ais.AppendLiteral(StringTable.adwg(1990520710));
						s.Append(ref _ais);
						if(en.Value==null) {
							res.Append(StringTable.adwg(1990516750));
						} else if(en.Value is string) {
							var s0=res;
						StringBuilder.AppendInterpolatedStringHandler _ais0 = new StringBuilder.AppendInterpolatedStringHandler(2,1,s0);
						_ais0.AppendLiteral(StringTable.adwg(1990515295));
						_ais0.AppendFormatted((string)(en.Value));
						_ais0.AppendLiteral(StringTable.adwg(1990515295));
						s0.Append(ref _ais0);
						} else if(en.Value is byte[]) {
							var s1=res;
						StringBuilder.AppendInterpolatedStringHandler _ais1 = new StringBuilder.AppendInterpolatedStringHandler(14,1,s1);
						_ais1.AppendLiteral(StringTable.adwg(1990430807));
						_ais1.AppendFormatted(Convert.ToBase64String((byte[])(en.Value)));
						s1.Append(ref _ais1);
						} else {
							var s2=res;
						StringBuilder.AppendInterpolatedStringHandler _ais2 = new StringBuilder.AppendInterpolatedStringHandler(13,1,s2);
						_ais2.AppendLiteral(StringTable.adwg(1990430828));
						_ais2.AppendFormatted(en.Value.GetType().ToString());
						s2.Append(ref _ais2);
						}
						res.Append(' ');
					}
				}
				e=e.InnerException;
			}
			return res.ToString();
		}

		internal static Int32 GetHRForException(Exception exc) {
			// Read through the static type Exception, so the base property is used, which returns
			// the same value as the hiding IGException property.
			return exc.HResult;
		}
	}
}
