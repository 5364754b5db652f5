/*
 * Renders a SWF movie to a Bitmap by hosting the Shockwave Flash ActiveX control in a Windows
 * Forms container and applying the player settings. The control is then asked to draw itself into
 * the device context of an EMF+ metafile, which is copied into a Bitmap. CallWithSwfBitmap locks
 * that bitmap and passes its pixels to a native callback. With a positive wait time the control is
 * created here and drawn once that time has passed; otherwise the work goes to
 * SwfImportHelper.GetBitmap. A FlashContainer must be initialized before Draw, Invoke or
 * BeginInvoke, and disposed afterward.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Permissions;
using System.Threading;
using AxShockwaveFlashObjects;
using WebAlvetor.ABCpdf7.Flash.Internal;
using WebAlvetor.ABCpdf7.Internal;
using WebAlvetor.Ole.Interop;

namespace WebAlvetor.ABCpdf7.Flash {
	internal sealed class SwfImport {
		/// <summary>
		/// Scan0 points at pixel memory only while the bits are locked, so the callback runs inside
		/// the try. Its result is returned after UnlockBits and the disposal of the bitmap.
		/// </summary>
		public static IntPtr CallWithSwfBitmap(string filePath, int width, int height, int frameNum, int waitTime, [In] ref FlashPlayerParams @params, IntPtr clientData) {
			using (Bitmap img = GetBitmap(filePath, width, height, frameNum, waitTime, ref @params)) {
				BitmapData data = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadOnly, img.PixelFormat);
				try {
					return NDoc.BitmapCallback(clientData, data.Width, data.Height, data.Stride, data.PixelFormat, data.Scan0);
				}
				finally {
					img.UnlockBits(data);
				}
			}
		}

		public static Bitmap GetBitmap(string filePath, int width, int height, int frameNum, int waitTime, [In] ref FlashPlayerParams @params) {
			if (waitTime <= 0) {
				return SwfImportHelper.GetBitmap(filePath, width, height, frameNum, ref @params);
			}
			SwfImportHelper.FlashContainer con = null;
			try {
				con = new SwfImportHelper.FlashContainer();
				// Passing -1 skips the frame seek, so frameNum has no effect on this path. What
				// gets drawn is the movie's state once waitTime milliseconds have passed.
				con.Initialize(filePath, width, height, -1, ref @params);
				System.Threading.Thread.Sleep(waitTime);
				using (Image img = NewImage(width, height)) {
					using (Graphics g = Graphics.FromImage(img)) {
						IntPtr hdc = g.GetHdc();
						try {
							con.Draw(hdc, width, height);
						}
						finally {
							g.ReleaseHdc(hdc);
						}
					}
					// Rasterizes the recorded metafile into a Bitmap that stays valid after img is
					// disposed.
					return new Bitmap(img);
				}
			}
			finally {
				if (con != null) {
					con.Dispose();
				}
			}
		}

		/// <summary>
		/// Same drawing sequence as the timed path, but it seeks to frameNum and does not wait.
		/// </summary>
		internal static Bitmap GetBitmapSTA(string filePath, int width, int height, int frameNum, [In] ref FlashPlayerParams @params) {
			using (FlashContainer con = new FlashContainer()) {
				con.Initialize(filePath, width, height, frameNum, ref @params);
				using (Image img = NewImage(width, height)) {
					using (Graphics g = Graphics.FromImage(img)) {
						IntPtr hdc = g.GetHdc();
						try {
							con.Draw(hdc, width, height);
						}
						finally {
							g.ReleaseHdc(hdc);
						}
					}
					var result = new Bitmap(img);
					return result;
				}
			}
		}

		/// <summary>
		/// The 1×1 bitmap only supplies a reference device context. The metafile itself is framed
		/// at width×height pixels and records EMF+ records only.
		/// </summary>
		private static Image NewImage(int width, int height) {
			Image result;
      using (Bitmap img = new Bitmap(1, 1)) {
				using (Graphics g = Graphics.FromImage(img)) {
					IntPtr hdc = g.GetHdc();
					try {
						result = new Metafile(hdc, new Rectangle(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
					}
					finally {
						g.ReleaseHdc(hdc);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The control lives in _container's Controls, so disposing the container also disposes the
		/// control.
		/// </summary>
		internal sealed class FlashContainer : IDisposable {
			private System.Windows.Forms.ContainerControl _container;
			private AxShockwaveFlash _flash;

			/// <summary>
			/// Runs Initialize on the calling thread. threadEvent is signalled whether or not
			/// Initialize succeeds. On failure, the catch stores outExc before the finally calls
			/// Set, so a waiter sees the exception. On success, a message loop runs until
			/// DisposeForNewThread ends it, and errors from that loop are also stored in outExc.
			/// </summary>
			public void InitializeForNewThread(System.Threading.ManualResetEvent threadEvent, ref Exception outExc, string filePath, int width, int height, int frameNum, [In] ref FlashPlayerParams @params) {
				try {
					try {
						Initialize(filePath, width, height, frameNum, ref @params);
					}
					catch (Exception exc) {
						outExc = exc;
						return;
					}
					finally {
						threadEvent.Set();
					}
					System.Windows.Forms.Application.Run();
				}
				catch (Exception exc) {
					outExc = exc;
				}
			}

			[PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
			public void Initialize(string filePath, int width, int height, int frameNum, [In] ref FlashPlayerParams @params) {
				_container = new System.Windows.Forms.ContainerControl();
				_flash = new AxShockwaveFlash();
				_container.Controls.Add(_flash);
				// These lines force a .NET handle to be created
				System.IntPtr hwndFlashDummy = _flash.Handle;
				System.IntPtr hwndConDummy = _container.Handle;
				// The size is set after both handles exist.
				_flash.Size = new Size(width, height);
				ShockwaveFlashObjects.IShockwaveFlash flash = (ShockwaveFlashObjects.IShockwaveFlash)_flash.GetOcx();
				// Each boolean is applied only when its flag is set. Every setter swallows its own
				// exception, so a rejected setting does not stop the movie from loading.
				if (@params.TestUseFlags(FlashPlayerParamsUseFlags.Loop)) {
					try {
						flash.Loop = @params.Loop;
					}
					catch {
					}
				}
				if (@params.TestUseFlags(FlashPlayerParamsUseFlags.Menu)) {
					try {
						flash.Menu = @params.Menu;
					}
					catch {
					}
				}
				if (@params.TestUseFlags(FlashPlayerParamsUseFlags.DeviceFont)) {
					try {
						flash.DeviceFont = @params.DeviceFont;
					}
					catch {
					}
				}
				// String settings are applied only when SwfImportHelper.IsNullOrEmpty returns
				// false.
				if (!SwfImportHelper.IsNullOrEmpty(@params.Quality)) {
					try {
						flash.Quality2 = @params.Quality;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.Scale)) {
					try {
						flash.Scale = @params.Scale;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.Align)) {
					try {
						flash.SAlign = @params.Align;
					}
					catch {
					}
				}
				// This block and the one before it both write flash.SAlign, so when both values
				// are given, this one is kept.
				if (!SwfImportHelper.IsNullOrEmpty(@params.SAlign)) {
					try {
						flash.SAlign = @params.SAlign;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.WMode)) {
					try {
						flash.WMode = @params.WMode;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.BgColor)) {
					try {
						flash.BGColor = @params.BgColor;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.Base)) {
					try {
						flash.Base = @params.Base;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.FlashVars)) {
					try {
						flash.FlashVars = @params.FlashVars;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.SWRemote)) {
					try {
						flash.SWRemote = @params.SWRemote;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.AllowFullScreen)) {
					try {
						flash.AllowFullScreen = @params.AllowFullScreen;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.AllowNetworking)) {
					try {
						flash.AllowNetworking = @params.AllowNetworking;
					}
					catch {
					}
				}
				if (!SwfImportHelper.IsNullOrEmpty(@params.AllowScriptAccess)) {
					try {
						flash.AllowScriptAccess = @params.AllowScriptAccess;
					}
					catch {
					}
				}
				// Loads the movie into layer 0 after all settings are applied. Unlike the setters,
				// a failure here is not caught. A negative frameNum leaves the frame where loading
				// put it.
				flash.LoadMovie(0, filePath);
				if (frameNum >= 0) {
					flash.FrameNum = frameNum;
				}
			}

			[PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
			public void Draw(System.IntPtr hdc, int width, int height) {
				// One rectangle from (0,0) to (width,height) is passed as both the bounds and the
				// window bounds.
				RECT[] rect = new RECT[1];
				rect[0].left = 0;
				rect[0].top = 0;
				rect[0].right = width;
				rect[0].bottom = height;
				IViewObject EuIViewObject = (IViewObject)_flash.GetOcx();
				// Aspect 1 is DVASPECT_CONTENT and lindex -1 asks for the whole object, drawn into
				// hdc.
				EuIViewObject.Draw(1, -1, IntPtr.Zero, null, IntPtr.Zero, hdc, rect, rect, null, IntPtr.Zero);
			}

			/// <summary>
			/// Runs the delegate on the thread that owns the control's handle, such as the thread
			/// started through InitializeForNewThread.
			/// </summary>
			public object Invoke(System.Delegate method) {
				return _flash.Invoke(method);
			}

			public object Invoke(System.Delegate method, params object[] args) {
				return _flash.Invoke(method, args);
			}

			public System.IAsyncResult BeginInvoke(System.Delegate method) {
				return _flash.BeginInvoke(method);
			}

			public System.IAsyncResult BeginInvoke(System.Delegate method, params object[] args) {
				return _flash.BeginInvoke(method, args);
			}

			/// <summary>
			/// ExitThread ends the message loop of the calling thread. This method therefore stops
			/// the loop from InitializeForNewThread only when it runs on that thread, for example
			/// through Invoke.
			/// </summary>
			public void DisposeForNewThread() {
				this.Dispose();
				System.Windows.Forms.Application.ExitThread();
			}

			/// <summary>
			/// Can be called more than once: a later call finds _container already null.
			/// </summary>
			public void Dispose() {
				if (_container != null) {
					_container.Dispose();
					_container = null;
				}
				_flash = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
