/*
 * Prepares Internet Explorer (MSHtml) for rendering. It finds the installed IE version by creating
 * a WebBrowser control on a short-lived STA thread. It writes a per-user FeatureControl registry
 * value so that IE9 and later draw with GDI, and it switches on a native compatibility mode
 * through NSettings. State lives in static fields shared by all callers: the cached version, a
 * one-shot flag for the registry write, and a flag recording that compatibility mode was
 * activated. Native calls report errors as BSTR out-parameters, which BStrMarshaler converts and
 * frees; a non-empty error becomes a PDFException.
 */
using System;
using WebAlvetor.ABCpdf8.Objects;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using WebAlvetor.TaskGarden.Core;
using System.Globalization;

namespace WebAlvetor.ABCpdf8.Internal.MSHtml
{
    /// <summary>
    /// Various hacks and API for the Internet Explorer browser.
    /// </summary>
    static class IEMediator
    {
        static bool _prepared = false;
        static bool _needsTwoStage = false;
        static bool _activated = false;

        static object _sync = new object();

        public static bool NeedsTwoStage
        {
            get { return _needsTwoStage; }
        }

		/// <summary>
		/// The executable name of the current process, inserted as the value name in the manual
		/// registry instructions shown when the write is denied.
		/// </summary>
		static string CurrentExeName
		{
			get
			{
				return Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
			}
		}

        /// <summary>
        /// True for major version 9 and above, for example 10 or 11; the first read triggers the
        /// version probe in IEVersion.
        /// </summary>
        public static bool IsIE9
        {
            get { return IEVersion.Major >= 9; }
        }

        static Version _ieVersion;

        public static void ConfigureIEForGdi()
        {
            IERegistrySetter.Set();
        }

        /// <summary>
        /// Does nothing on IE8 or older, or once a previous call has succeeded, because _activated
        /// then makes WillNeedCompatibilityMode false. If the native call reports an error, the
        /// exception propagates and _activated stays false, so a later call tries again.
        /// </summary>
        public static void Hijack()
        {
            if (!WillNeedCompatibilityMode)
                return;

            // The native call fills IntPtr with a BSTR; reading String converts it and frees the
            // native memory.
            BStrMarshaler error = new BStrMarshaler();
            NSettings.ActivateIECompatibility(out error.IntPtr);
            if (!String.IsNullOrEmpty(error.String))
                throw PDFException.Create("Failed to initiate IE compatibility mode: "+error.String);
            _activated = true;
        }

        /// <summary>
        /// Holds a BSTR pointer filled through an out parameter. The first read of String converts
        /// it, frees the native memory and caches the text, so later reads never touch the freed
        /// pointer. A zero pointer yields null.
        /// </summary>
        class BStrMarshaler
        {
            public IntPtr IntPtr;

            private string _ret;
            public string String
            {
                get
                {
                    if (_ret != null) return _ret;
                    if (IntPtr == IntPtr.Zero) return null;
                    _ret = Marshal.PtrToStringBSTR(IntPtr);
                    Marshal.FreeBSTR(IntPtr);
                    return _ret;
                }
            }

            /// <summary>
            /// True both when no BSTR was returned and when it held an empty string.
            /// </summary>
            public bool IsEmpty
            {
                get { return string.IsNullOrEmpty(String); }
            }
        }

        /// <summary>
        /// Wraps a native handle from NewIE9GdiRegistryHack so that it can be used in a using
        /// block. The constructor throws if the native side reports an error. Dispose releases the
        /// handle only when it is nonzero.
        /// </summary>
        public class GdiRegistryHack : IDisposable
        {
            private IntPtr _hack;

            public GdiRegistryHack()
            {
                BStrMarshaler error = new BStrMarshaler();
                this._hack = NSettings.NewIE9GdiRegistryHack(out error.IntPtr);
                if (!error.IsEmpty)
                    throw PDFException.Create("Failed to initiate IE compatibility mode: " + error.String);
            }

            public void Dispose()
            {
                if (_hack != IntPtr.Zero)
                {
                    BStrMarshaler error = new BStrMarshaler();
                    NSettings.ReleaseIE9GdiRegistryHack(_hack, out error.IntPtr);
                }
            }
        }
        /// <summary>
        /// Asks the native layer whether compatibility mode can be activated. A reported error
        /// throws instead of producing false.
        /// </summary>
        public static bool CanActivate
        {
            get
            {
                BStrMarshaler error = new BStrMarshaler();
                bool ret = NSettings.CanActivateIECompatibility(out error.IntPtr);
                if (!String.IsNullOrEmpty(error.String))
                    throw PDFException.Create(error.String);
                return ret;
            }
        }

        /// <summary>
        /// Compatibility mode is wanted only when the major version is above 8, and only until
        /// Hijack has succeeded.
        /// </summary>
        private static bool WillNeedCompatibilityMode
        {
            get
            {
                return IEVersion.Major > 8 && !_activated;
            }
        }

        public static class IERegistrySetter
        {
            private const string kWithGdi = @"FEATURE_IVIEWOBJECTDRAW_DMLT9_WITH_GDI";
            private const string kBrowserEmulation = @"FEATURE_BROWSER_EMULATION";
            private const int kBrowserEmulationValue = 34952;

            private static bool _set;

            /// <summary>
            /// Any nonzero DWORD counts as already set; a missing value (null) counts as not set.
            /// </summary>
            public static bool IsGdiAlreadySet
            {
                get
                {
                    int? regVal = new IERegistryReader().TryReadDword(kWithGdi);
                    return regVal.HasValue && (regVal.Value != 0);
                }
            }

            /// <summary>
            /// A one-shot per process. _set is marked without writing anything when IE is older
            /// than 9 or the value is already nonzero, and it is also marked after a successful
            /// write. If the write throws, _set stays false, so the next call tries again.
            /// </summary>
            public static void Set()
            {
                if (_set) return;
                if (!IEMediator.IsIE9 || IsGdiAlreadySet) { _set = true; return; }

                // The write runs on a separate thread through ClassicAspLiberator, which blocks
                // until it ends and rethrows any failure here on the calling thread.
                ClassicAspLiberator.Run(delegate
                {
                    try
                    {
                        // Creates the FeatureControl key and its feature subkey under HKCU if they
                        // are absent, then sets the value named "*" to DWORD 1.
                        using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl"))
                        using (RegistryKey sk = rk.CreateSubKey(kWithGdi))
                            sk.SetValue("*", 1, RegistryValueKind.DWord);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        // Only access-denied is turned into guidance; other exceptions pass
                        // through unchanged. The literal's line feeds are replaced with
                        // Environment.NewLine before formatting, and the original exception is
                        // kept as the inner exception.
                        string addMsg = string.Format(CultureInfo.InvariantCulture,
@"Failed to configure IE9 for MSHtml engine: Access denied while writing to registry. For IIS applications, please enable 'Load User Profile' or consult the 'MSHtmlBootstrap' from documentation.

Alternatively, you can configure this registry setting manually: 
1. Create registry key {0}.
2. Create in it a DWORD value named '{1}'.
3. Set the DWORD's value to 1.
".Replace("\n", Environment.NewLine), @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_IVIEWOBJECTDRAW_DMLT9_WITH_GDI", IEMediator.CurrentExeName
);
                        throw PDFException.Create(addMsg, e);
                    }
                });
                _set = true;
            }
        }

        /// <summary>
        /// The version is found once and cached in _ieVersion. The WebBrowser control needs a
        /// single-threaded apartment, so it is created on a new STA thread, and the caller blocks
        /// on Join until the version has been read.
        /// </summary>
        public static Version IEVersion
        {
            get
            {
                if (_ieVersion == null)
                {
                    Thread th = new Thread(
                        () =>
                        {
                            using (WebBrowser wb = new WebBrowser())
                                _ieVersion = wb.Version;
                        }
                        );
                    th.SetApartmentState(ApartmentState.STA);
                    th.Start();
                    th.Join();
                }
                return _ieVersion;
            }
        }
    }
}
