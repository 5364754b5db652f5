/*
 * Keeps a table of managed objects that native code creates, uses and deletes through one entry
 * point, Invoke, which is also exposed as InvokeDelegate. Each object is keyed by a resource type
 * plus a pointer-sized value. Invoke routes each call to a handler for its resource type, and the
 * handler switches on the command. Arguments arrive as a raw packed buffer together with an array
 * of MarshalType tags describing it; outputs are written into a second buffer. Window handles come
 * from controls created on a private background thread that runs its own message loop. Every
 * handler returns 0 on success or a negative status code.
 */
namespace WebAlvetor.ABCpdf8.Internal.ManagedResource {
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	using WebAlvetor.FlashEngine;
	sealed internal class ManagedResourceManager {
		/// <summary>
		/// Single shared instance; the constructor is private, so all callers share one dictionary
		/// and one UI thread.
		/// </summary>
		public static readonly ManagedResourceManager Instance = new ManagedResourceManager();
		/// <summary>
		/// Maps (type, pointer) keys to their managed objects. Every read and write takes
		/// lock(this), because native callers may arrive on any thread.
		/// </summary>
		SortedDictionary<ResourceKey, object> _dict;
		/// <summary>
		/// Background thread running the message loop that owns _form; it is started at most once,
		/// inside NewControl.
		/// </summary>
		Thread _thread;
		/// <summary>
		/// Hidden parent form living on _thread. Child controls are created and destroyed on that
		/// thread through Invoke/BeginInvoke.
		/// </summary>
		Form _form;

		ManagedResourceManager() {
			_dict = new SortedDictionary<ResourceKey, object>();
		}

		/// <summary>
		/// The finalizer closes the form on whichever thread is running. If it is not the form's
		/// thread, it posts the close asynchronously, and errors are swallowed so finalization
		/// always reaches the NSettings call.
		/// </summary>
		~ManagedResourceManager() {
			if (_form != null) {
				ThreadStart start = null;
				Form form = _form;
				// The field is cleared before closing, so NewControl and DisposeOfControl stop
				// using the form.
				_form = null;
				try {
					if (!form.InvokeRequired)
						{ form.Close(); form.Dispose(); }
					else {
						form.BeginInvoke(start ?? (start = () => { 
							try { form.Close(); form.Dispose(); } 
							catch { }; }));
					}
				} catch {
				}
			}
			NSettings.FinalizeCoreEngine(0, IntPtr.Zero);
		}

		/// <summary>
		/// Returns a new child control of _form and its window handle, or null and IntPtr.Zero if
		/// the form never came up. On the first call it starts the UI thread and blocks until
		/// FormMessageLoop signals that _form is set. The check is repeated under the lock so only
		/// one thread is ever started.
		/// </summary>
		Control NewControl(out IntPtr outHandle) {
			if (_form == null) {
				lock (this) {
					if (_thread == null) {
						_thread = new Thread(FormMessageLoop);
						_thread.IsBackground = true;
						using (ManualResetEvent resetEvent = new ManualResetEvent(false)) {
							_thread.Start(resetEvent);
							// Waiting here guarantees that FormMessageLoop has already published
							// _form when this returns.
							resetEvent.WaitOne();
						}
					}
				}
				if (_form == null) {
					outHandle = IntPtr.Zero;
					return null;
				}
			}
			ContainerControl control = null;
			IntPtr handle = IntPtr.Zero;
			// The control is built and its Handle read inside a synchronous Invoke, so the window
			// belongs to the UI thread. Invoke also blocks, so control and handle are filled in
			// before they are returned.
			_form.Invoke(new ThreadStart(delegate {
				control = new ContainerControl();
				_form.Controls.Add(control);
				handle = control.Handle;
			}));
			outHandle = handle;
			return control;
		}

		/// <summary>
		/// Removes a control from _form and disposes it. Both steps run directly on the UI thread,
		/// or are queued with BeginInvoke from any other thread, in which case the call returns
		/// before disposal happens.
		/// </summary>
		void DisposeOfControl(Control control) {
			ThreadStart start = null;
			if (!control.InvokeRequired) {
				if (_form != null) {
					_form.Controls.Remove(control);
				}
				control.Dispose();
			} else {
				control.BeginInvoke(start ?? (start = delegate {
					if (_form != null) {
						_form.Controls.Remove(control);
					}
					control.Dispose();
				}));
			}
		}

		/// <summary>
		/// Body of the UI thread: creates the form, publishes it, releases the waiting NewControl,
		/// then pumps messages until the form closes.
		/// </summary>
		void FormMessageLoop(object obj) {
			ManualResetEvent event2 = (ManualResetEvent)obj;
			Form form = new Form();
			form.FormClosed += delegate {
				Application.ExitThread();
			};
			// Reading Handle forces the window to be created, which Invoke and BeginInvoke need
			// before they can be used from other threads.
			IntPtr handle = form.Handle;
			// The barrier keeps the fully constructed form from being published to _form before
			// its construction and handle creation are complete.
			Thread.MemoryBarrier();
			_form = form;
			event2.Set();
			obj = null;
			// Run is called without a main form, so the loop ends only through the FormClosed
			// handler's ExitThread.
			Application.Run();
		}

		public object GetResource(ResourceType type, IntPtr ptr) {
			ResourceKey key = new ResourceKey(type, ptr);
			lock (this) {
				object obj2;
				// A missing key leaves obj2 null, so callers get null for unknown resources.
				_dict.TryGetValue(key, out obj2);
				return obj2;
			}
		}

		/// <summary>
		/// Stores or replaces the object under (type, ptr) and returns the object it replaced, or
		/// null if the key was new.
		/// </summary>
		public object SetResource(ResourceType type, IntPtr ptr, object resource) {
			ResourceKey key = new ResourceKey(type, ptr);
			lock (this) {
				object obj2;
				_dict.TryGetValue(key, out obj2);
				_dict[key] = resource;
				return obj2;
			}
		}

		/// <summary>
		/// Builds a one-entry parameter buffer pointing at the local ptr, so Invoke sees the same
		/// layout native callers use for Delete: one IntPtr tagged MarshalType.IntPtr. Types whose
		/// handler has no Delete case (AppConfig, GC) get the rejection code back.
		/// </summary>
		public unsafe int InvokeDelete(ResourceType type, IntPtr ptr) {
			IntPtr paramList = new IntPtr(&ptr);
			MarshalType[] typeList = new MarshalType[] { MarshalType.IntPtr };
			return this.Invoke(type, ResourceCommand.Delete, paramList, typeList, 1, IntPtr.Zero, null, 0);
		}

		/// <summary>
		/// Removes the entry whose pointer is the single IntPtr in paramList. It returns the
		/// argument-rejection code for any other layout or when outputs are requested, and the
		/// failure code if no such entry exists.
		/// </summary>
		int DeleteResource(ResourceType type, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			if (paramList == IntPtr.Zero || typeList == null || typeList.Length != 1 || typeList[0] != MarshalType.IntPtr || (outTypeList != null && outTypeList.Length > 0))
				return unchecked((int)0x80070057);
			ResourceKey key = new ResourceKey(type, Marshal.ReadIntPtr(paramList));
			lock (this) {
				if (!_dict.Remove(key))
					return unchecked((int)0x80004005);
			}
			return 0;
		}

		/// <summary>
		/// Same checks as the overload above, but hands back the removed object so the caller can
		/// release it. On argument errors outResource is null.
		/// </summary>
		int DeleteResource(ResourceType type, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList, out object outResource) {
			if (paramList == IntPtr.Zero || typeList == null || typeList.Length != 1 || typeList[0] != MarshalType.IntPtr || (outTypeList != null && outTypeList.Length > 0)) {
				outResource = null;
				return unchecked((int)0x80070057);
			}
			ResourceKey key = new ResourceKey(type, Marshal.ReadIntPtr(paramList));
			lock (this) {
				if (!_dict.TryGetValue(key, out outResource))
					return unchecked((int)0x80004005);
				_dict.Remove(key);
			}
			return 0;
		}

		/// <summary>
		/// Dispatches on resource type; a type with no handler gets a separate code of its own.
		/// </summary>
		public int Invoke(ResourceType type, ResourceCommand command, IntPtr paramList, MarshalType[] typeList, int typeCount, IntPtr outParamList, MarshalType[] outTypeList, int outTypeCount) {
			switch (type) {
			case ResourceType.HWnd:
				return ManageHWnd(command, paramList, typeList, outParamList, outTypeList);
			case ResourceType.Random:
				return ManageRandom(command, paramList, typeList, outParamList, outTypeList);
			case ResourceType.FormatProvider:
				return ManageFormatProvider(command, paramList, typeList, outParamList, outTypeList);
			case ResourceType.AppConfig:
				return ManageAppConfig(command, paramList, typeList, outParamList, outTypeList);
			case ResourceType.GC:
				return ManageGC(command, paramList, typeList, outParamList, outTypeList);
			case ResourceType.PdfValidator:
				return ManagePdfValidator(command, paramList, typeList, outParamList, outTypeList);
			case ResourceType.PdfConformer:
				return ManagePdfConformer(command, paramList, typeList, outParamList, outTypeList);
			}
			return unchecked((int)0x80004001);
		}

		/// <summary>
		/// New needs exactly one IntPtr output slot and no inputs. It creates a control and stores
		/// it under its own window handle, so the handle written out is also the key that Delete
		/// expects.
		/// </summary>
		int ManageHWnd(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			int num;
			switch (command) {
			case ResourceCommand.New:
				if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.IntPtr || (typeList != null && typeList.Length > 0))
					return unchecked((int)0x80070057);
				Control control = null;
				IntPtr handle = IntPtr.Zero;
				try {
					control = NewControl(out handle);
					if (handle != IntPtr.Zero) {
						lock (this) {
							// Add throws if the key already exists. The catch below then zeroes
							// the handle and the finally disposes the control, so no control is
							// left unregistered.
							_dict.Add(new ResourceKey(ResourceType.HWnd, handle), control);
						}
					}
				} catch {
					handle = IntPtr.Zero;
				} finally {
					if ((handle == IntPtr.Zero) && (control != null))
						DisposeOfControl(control);
				}
				if (handle == IntPtr.Zero)
					return unchecked((int)0x80004005);
				Marshal.WriteIntPtr(outParamList, handle);
				return 0;

			// Delete takes the stored control out of the table first, then disposes it; if the
			// stored object is not a Control, the entry is still gone but the failure code is
			// returned.
			case ResourceCommand.Delete: {
				object resource;
				num = this.DeleteResource(ResourceType.HWnd, paramList, typeList, outParamList, outTypeList, out resource);
				if (num != 0)
					return num;
				Control control2 = resource as Control;
				if (control2 == null)
					return unchecked((int)0x80004005);
				try {
					this.DisposeOfControl(control2);
				} catch {
					return unchecked((int)0x80004005);
				}
				return 0;
				 }
			default:
				break;
			}
			return unchecked((int)0x80070057);
		}

		int ManageRandom(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			int num;
			int num3;
			int num4;
			int num5;
			int num6;
			int num7;
			int pos;
			Random random4;
			switch (command) {
			case ResourceCommand.Delete:
				return this.DeleteResource(ResourceType.Random, paramList, typeList, outParamList, outTypeList);
			// The first IntPtr in paramList is the caller-chosen key. An optional Int32 directly
			// after it seeds the generator, for example {key, 42} gives new Random(42). A key
			// already in use makes Add throw, which returns the failure code.
			case ResourceCommand.New:
				if ((outTypeList != null && outTypeList.Length > 0) || paramList == IntPtr.Zero || typeList == null || typeList.Length <= 0 || typeList[0] != MarshalType.IntPtr) {
					return unchecked((int)0x80070057);
				}
				try {
					num = typeList.Length;
					switch (num) {
					case 1:
						random4 = new Random();
						break;
					case 2:
						if (typeList[1] != MarshalType.Int32)
							return unchecked((int)0x80070057);
						int seed = Marshal.ReadInt32(paramList, Marshal.SizeOf(typeof(IntPtr)));
						random4 = new Random(seed);
						break;
					default:
						return unchecked((int)0x80070057);
					}
					lock (this) {
						_dict.Add(new ResourceKey(ResourceType.Random, Marshal.ReadIntPtr(paramList)), random4);
					}
				} catch {
					return unchecked((int)0x80004005);
				}
				return 0;

			// Invoke fills a caller buffer with random values. The packed layout is: key IntPtr at
			// 0, mode Int32 at P, destination IntPtr at P+4, count Int32 at 2P+4, then optional
			// Int32 bounds at 2P+8 and 2P+12, where P is the pointer size. With P = 8 the offsets
			// are 0, 8, 12, 20, 24 and 28.
			case ResourceCommand.Invoke: {
				if ((outTypeList != null && outTypeList.Length > 0) || paramList == IntPtr.Zero || typeList == null || typeList.Length < 4 || typeList[0] != MarshalType.IntPtr || typeList[1] != MarshalType.Int32 || (typeList[2] & MarshalType.IntPtr) == 0 || typeList[3] != MarshalType.Int32) {
					return unchecked((int)0x80070057);
				}
				object resource;
				lock (this) {
					// Only the lookup runs under the lock; the generator itself is then used
					// outside it.
					if (!_dict.TryGetValue(new ResourceKey(ResourceType.Random, Marshal.ReadIntPtr(paramList)), out resource))
						return unchecked((int)0x80004005);
				}
				try {
					num3 = Marshal.SizeOf(typeof(int));
					num4 = Marshal.SizeOf(typeof(IntPtr));
					IntPtr src = Marshal.ReadIntPtr(paramList, num4 + num3);
					if (src == IntPtr.Zero)
						return unchecked((int)0x80070057);
					num5 = Marshal.ReadInt32(paramList, num4 * 2 + num3);
					if (num5 <= 0)
						return unchecked((int)0x80070057);
					random4 = (Random)resource;
					int num8 = Marshal.ReadInt32(paramList, num4);
					IntPtr destination = src;
					// The mode picks the fill kind. Mode 0 writes values of the element type
					// tagged in typeList[2]. Mode 1 writes bytes from Next(256), so each is 0 to
					// 255. Mode 2 writes doubles from NextDouble.
					switch (num8) {
					case 0: {
						num6 = 0;
						num7 = 0;
						// The number of type tags, 4, 5 or 6, decides whether Next(), Next(max) or
						// Next(min, max) is used. For example, with 6 tags and bounds 10 and 20,
						// every value is from 10 to 19.
						if (typeList.Length > 4) {
							if (typeList[4] != MarshalType.Int32)
								return unchecked((int)0x80070057);
							num6 = Marshal.ReadInt32(paramList, num4 * 2 + num3 * 2);
							if (typeList.Length > 5) {
								if (typeList.Length > 6)
									return unchecked((int)0x80070057);
								num7 = Marshal.ReadInt32(paramList, num4 * 2 + num3 * 3);
							}
						}
						// The IntPtr bit is stripped so only the element type picks the write
						// width: 1 byte for Byte/SByte, 2 for WChar/Int16/UInt16, 4 for
						// Int32/UInt32, 8 for Int64/UInt64/Double.
						switch (typeList[2] & ~MarshalType.IntPtr) {
						case MarshalType.WChar: {
							num = typeList.Length;
							switch (num) {
							case 4: {
								for (pos = 0; pos < num5; pos++) {
									// Each value is truncated to its low 16 bits, so for example
									// 70000 is stored as 4464.
									Marshal.WriteInt16(destination, 2 * pos, (short)((ushort)random4.Next()));
								}
								break;
							}
							case 5: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt16(destination, 2 * pos, (short)((ushort)random4.Next(num6)));
								}
								break;
							}
							case 6: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt16(destination, 2 * pos, (short)((ushort)random4.Next(num6, num7)));
								}
								break;
							}
							default:
								return unchecked((int)0x80070057);
							}
							break;
						}
						case MarshalType.SByte:
						case MarshalType.Byte: {
							num = typeList.Length;
							switch (num) {
							case 4: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteByte(destination, pos, (byte)random4.Next());
								}
								break;
							}
							case 5: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteByte(destination, pos, (byte)random4.Next(num6));
								}
								break;
							}
							case 6: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteByte(destination, pos, (byte)random4.Next(num6, num7));
								}
								break;
							}
							default:
								return unchecked((int)0x80070057);
							}
							break;
						}
						case MarshalType.Int16: 
						case MarshalType.UInt16: {
							num = typeList.Length;
							switch (num) {
							case 4: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt16(destination, 2 * pos, (short)random4.Next());
								}
								break;
							}
							case 5: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt16(destination, 2 * pos, (short)random4.Next(num6));
								}
								break;
							}
							case 6: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt16(destination, 2 * pos, (short)random4.Next(num6, num7));
								}
								break;
							}
							default:
								return unchecked((int)0x80070057);
							}
							break;
						}
						case MarshalType.Int32: 
						case MarshalType.UInt32: {
							num = typeList.Length;
							switch (num) {
							case 4: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt32(destination, 4 * pos, random4.Next());
								}
								break;
							}
							case 5: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt32(destination, 4 * pos, random4.Next(num6));
								}
								break;
							}
							case 6: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt32(destination, 4 * pos, random4.Next(num6, num7));
								}
								break;
							}
							default:
								return unchecked((int)0x80070057);
							}
							break;
						}
						case MarshalType.Int64: 
						case MarshalType.UInt64: {
							num = typeList.Length;
							switch (num) {
							case 4: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt64(destination, 8 * pos, random4.Next());
								}
								break;
							}
							case 5: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt64(destination, 8 * pos, random4.Next(num6));
								}
								break;
							}
							case 6: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt64(destination, 8 * pos, random4.Next(num6, num7));
								}
								break;
							}
							default:
								return unchecked((int)0x80070057);
							}
							break;
						}
						case MarshalType.Double: {
							num = typeList.Length;
							switch (num) {
							case 4: {
								for (pos = 0; pos < num5; pos++) {
									// Double elements hold the integer result converted to double
									// and written as its 8-byte bit pattern.
									Marshal.WriteInt64(destination, 8 * pos, BitConverter.DoubleToInt64Bits((double)random4.Next()));
								}
								break;
							}
							case 5: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt64(destination, 8 * pos, BitConverter.DoubleToInt64Bits((double)random4.Next(num6)));
								}
								break;
							}
							case 6: {
								for (pos = 0; pos < num5; pos++) {
									Marshal.WriteInt64(destination, 8 * pos, BitConverter.DoubleToInt64Bits((double)random4.Next(num6, num7)));
								}
								break;
							}
							default:
								return unchecked((int)0x80070057);
							}
							break;
						}
						default:
							return unchecked((int)0x80070057);
						}
						break;
					}
					case 1: // bytes
						// Mode 1 accepts only four tags and one of two exact combined tag values
						// for the destination.
						if (typeList.Length != 4 || (typeList[2] != (MarshalType.IntPtr | MarshalType.WChar | MarshalType.Boolean) && typeList[2] != (MarshalType.IntPtr | MarshalType.Byte))) {
							return unchecked((int)0x80070057);
						} else {
							for (pos = 0; pos < num5; pos++) {
								Marshal.WriteByte(destination, pos, (byte)random4.Next(256));
							}
						}
						break;
					case 2:
						if (typeList.Length != 4 || typeList[2] != (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32)) {
							return unchecked((int)0x80070057);
						}
						for (pos = 0; pos < num5; pos++) {
							double val = random4.NextDouble();
							Marshal.WriteInt64(destination, 8 * pos, BitConverter.DoubleToInt64Bits(val));
						}
						break;
					default:
						return unchecked((int)0x80070057);
					}
				} catch {
					return unchecked((int)0x80004005);
				}
				return 0;
				 }
			default:
				return unchecked((int)0x80070057);

			}
		}

		/// <summary>
		/// New is not supported for format providers and returns the rejection code. Invoke is
		/// handled by FormatProviderResource, which is given this manager so it can reach the
		/// table.
		/// </summary>
		int ManageFormatProvider(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			switch (command) {
			case ResourceCommand.New:
				break;
			case ResourceCommand.Delete:
				return this.DeleteResource(ResourceType.FormatProvider, paramList, typeList, outParamList, outTypeList);
			case ResourceCommand.Invoke:
				return FormatProviderResource.Invoke(this, paramList, typeList, outParamList, outTypeList);
			default:
				break;
			}
			return unchecked((int)0x80070057);
		}

		/// <summary>
		/// Only Invoke is supported. paramList holds an Int32 operation at 0, a UTF-16 key pointer
		/// at 4, and for writes a value at 4 plus the pointer size. Operation 0 reads and operation
		/// 1 writes. The first Int32 of outParamList receives 1 or 0 from the Read or Write call.
		/// </summary>
		int ManageAppConfig(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			int num;
			switch (command) {
			case ResourceCommand.Invoke:
				if (paramList == IntPtr.Zero || typeList == null || typeList.Length < 2 || typeList[0] != MarshalType.Int32 || typeList[1] != MarshalType.LPWStr || outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length <= 0 || outTypeList[0] != MarshalType.Int32)
					return unchecked((int)0x80070057);
				try {
					num = Marshal.SizeOf(typeof(int));
					int num5;
				    num5 = Marshal.ReadInt32(paramList);
			        string key;
					switch (num5) {
					case 0:
						if (typeList.Length != 2 || outTypeList.Length != 2)
							return unchecked((int)0x80070057);
						key = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, num));
						if (key == null)
							return unchecked((int)0x80070057);
						// The second output tag chooses the value type read back, which is written
						// at offset 4 after the flag.
						switch (outTypeList[1]) {
						case MarshalType.Int32: {
							int num2;
							bool flag;
							flag = ConfigSettings.Instance.Read(key, out num2);
							Marshal.WriteInt32(outParamList, flag ? 0x1 : 0x0);
							Marshal.WriteInt32(outParamList, num, num2);
							break;
						}
						case MarshalType.BStr: {
							string str;
							bool value;
							value = ConfigSettings.Instance.Read(key, out str);
							Marshal.WriteInt32(outParamList, value ? 0x1 : 0x0);
							// The string is copied into a newly allocated BSTR whose pointer goes
							// to the caller.
							Marshal.WriteIntPtr(outParamList, num, Marshal.StringToBSTR(str));
							break;
						}
						default:
							return unchecked((int)0x80070057);
						}
						break;

					case 1: {
						if (typeList.Length != 3 || outTypeList.Length != 1)
							return unchecked((int)0x80070057);
						key = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, num));
						if (key == null)
							return unchecked((int)0x80070057);
						// The value to write follows the Int32 operation and the key pointer; for
						// example with 8-byte pointers it sits at offset 12.
						int num3 = num + Marshal.SizeOf(typeof(IntPtr));
						switch (typeList[2]) {
						case MarshalType.Int32: {
							int num4;
							num4 = Marshal.ReadInt32(paramList, num3);
							bool flag2;
							flag2 = ConfigSettings.Instance.Write(key, num4);
							Marshal.WriteInt32(outParamList, flag2 ? 0x1 : 0x0);
							break;
						}
						case MarshalType.LPWStr: {
							string str2;
							str2 = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, num3));
							bool flag3;
							flag3 = ConfigSettings.Instance.Write(key, str2);
							Marshal.WriteInt32(outParamList, flag3 ? 0x1 : 0x0);
							break;
						}
						default:
							return unchecked((int)0x80070057);
						}
						break;
						 }
					default:
						return unchecked((int)0x80070057);

					}
				} catch {
					return unchecked((int)0x80004005);
				}
				return 0;
			default:
				break;
			}
			return unchecked((int)0x80070057);
		}

		/// <summary>
		/// paramList starts with an Int32 operation: 0 collects, with an optional Int32 generation;
		/// 1 waits for finalizers; 2 and 3 add or remove memory pressure by an Int64 read at offset
		/// 4.
		/// </summary>
		int ManageGC(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			switch (command) {
			case ResourceCommand.Invoke: {
				int num;
				if (paramList == IntPtr.Zero || typeList == null || typeList.Length <= 0 || typeList[0] != MarshalType.Int32)
					return unchecked((int)0x80070057);
				num = Marshal.ReadInt32(paramList);
				switch (num) {
				case 0: {
					int num2;
					num2 = typeList.Length;
					switch (num2) {
					case 1:
						GC.Collect();
						break;
					case 2:
						if (typeList[1] != MarshalType.Int32)
							return unchecked((int)0x80070057);
						GC.Collect(Marshal.ReadInt32(paramList, Marshal.SizeOf(typeof(int))));
						break;
					default:
						return unchecked((int)0x80070057);
					}
					break;
				}

				case 1: {
					GC.WaitForPendingFinalizers();
					break;
				}
				case 2:
					if (typeList.Length != 2 || typeList[1] != MarshalType.Int64)
						return unchecked((int)0x80070057);
					GC.AddMemoryPressure(Marshal.ReadInt64(paramList, Marshal.SizeOf(typeof(int))));
					break;
				case 3:
					if (typeList.Length != 2 || typeList[1] != MarshalType.Int64)
						return unchecked((int)0x80070057);
					GC.RemoveMemoryPressure(Marshal.ReadInt64(paramList, Marshal.SizeOf(typeof(int))));
					break;
				default:
					return unchecked((int)0x80070057);
				}
				return 0;
				 }
			default:
				break;
			}
			return unchecked((int)0x80070057);
		}

		/// <summary>
		/// Same shape as ManageFormatProvider: New is rejected, and Invoke goes to
		/// PdfValidatorResource.
		/// </summary>
		int ManagePdfValidator(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			switch (command) {
			case ResourceCommand.New:
				break;
			case ResourceCommand.Delete:
				return this.DeleteResource(ResourceType.PdfValidator, paramList, typeList, outParamList, outTypeList);
			case ResourceCommand.Invoke:
				return PdfValidatorResource.Invoke(this, paramList, typeList, outParamList, outTypeList);
			default:
				break;
			}
			return unchecked((int)0x80070057);
		}

		/// <summary>
		/// Same shape again: New is rejected, and Invoke goes to PdfConformerResource.
		/// </summary>
		int ManagePdfConformer(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList) {
			switch (command) {
			case ResourceCommand.New:
				break;
			case ResourceCommand.Delete:
				return this.DeleteResource(ResourceType.PdfConformer, paramList, typeList, outParamList, outTypeList);
			case ResourceCommand.Invoke:
				return PdfConformerResource.Invoke(this, paramList, typeList, outParamList, outTypeList);
			default:
				break;
			}
			return unchecked((int)0x80070057);
		}

		/// <summary>
		/// Key of the resource table. Keys are ordered by pointer first, then by type, so one
		/// pointer value can hold a separate resource for each type.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		struct ResourceKey : IComparable<ResourceKey> {
			public ResourceType Type;
			public IntPtr Ptr;

			public ResourceKey(ResourceType type, IntPtr ptr) {
				Type = type;
				Ptr = ptr;
			}

			/// <summary>
			/// Pointers are compared through StaticComparer.CompareIntPtr; the enum's numeric value
			/// breaks ties.
			/// </summary>
			public int CompareTo(ResourceKey other) {
				int result = StaticComparer.CompareIntPtr(Ptr, other.Ptr);
				if (result != 0)
					return result;
				if (Type < other.Type)
					return -1;
				if (Type > other.Type)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Native-callable signature matching Invoke. SizeParamIndex 4 and 7 tell the marshaler
		/// that the typeList and outTypeList lengths come from typeCount and outTypeCount.
		/// </summary>
		public delegate int InvokeDelegate(
			ResourceType type, 
			ResourceCommand command, 
			IntPtr paramList, 
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] MarshalType[] typeList,
			int typeCount, 
			IntPtr outParamList, 
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=7)] MarshalType[] outTypeList,
			int outTypeCount);
	}
}
