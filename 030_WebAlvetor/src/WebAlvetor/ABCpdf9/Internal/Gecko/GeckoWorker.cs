/*
 * Wraps a native page-rendering engine behind a state machine kept in callState. Each public call
 * first runs Initialize, which starts the engine once and logs any start error. It then hands the
 * options' profile, install and runtime directories to the engine. GetVersion reads four version
 * numbers from the engine, and AddImageUrl renders a URL into an image buffer, turning some error
 * codes into exceptions. Dispose frees the engine only after an image call has moved the state to
 * GotVersFromDll, so the engine is freed at most once.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf9.Internal.BridgeNet;
using WebAlvetor.ABCpdf9.Internal.BridgeNet.External;
using WebAlvetor.ABCpdf9.Internal.Runtime;

namespace WebAlvetor.ABCpdf9.Internal.Gecko
{
	internal sealed class GeckoWorker : IDisposable, IGeckoWorker
	{
		public GeckoWorker()
		{
			callState = CallState.NotCalled;
		}

		static private string GetProfileBaseFromRegistry()
		{
			IntPtr sz = GeckoWrapper.GetRegistryValue(Rig.ReverseLzss(1274189206));
			if (sz == IntPtr.Zero)
				return null;
			string profileBase = GeckoWrapper.GetString(sz);
			if (profileBase == null)
				return null;
			return profileBase;
		}

		static bool? safetyCheckResult;

		/// <summary>
		/// Hashes the file named by the registry value with MD5 and compares the 16 bytes one by
		/// one against a fixed table, caching the result. It returns true when the registry gives
		/// no path or when reading the file throws. The no-path case is not cached, so the registry
		/// is read again on each later call.
		/// </summary>
		static bool SafetyCheckOk()
		{
			if (safetyCheckResult.HasValue)
				return safetyCheckResult.Value;

			string profileBase = GetProfileBaseFromRegistry();
			if (profileBase == null)
				return true;
			try
			{
				byte[] hash;
				using (FileStream s = File.OpenRead(profileBase))
				using (MD5 md5 = new MD5CryptoServiceProvider())
					hash = md5.ComputeHash(s);
				if (hash.Length != 16)
				{
					safetyCheckResult = false;
					return safetyCheckResult.Value;
				}
				else
					safetyCheckResult = true;
				for (int i = 0; i < hash.Length; ++i)
					if (hash[i] != (byte)Rig.ReverseLzss(1274189184)[i])
					{
						safetyCheckResult = false;
						break;
					}
			}
			catch (Exception)
			{
				safetyCheckResult = true; // no worries
			}
			return safetyCheckResult.Value;
		}

		static string GetSafetyCheckFailedMessage()
		{
			return
				string.Concat(
					Rig.ReverseLzss(1274189303),
					Path.GetDirectoryName(
						GetProfileBaseFromRegistry()),
					Rig.ReverseLzss(1274189179),
					Assembly.GetExecutingAssembly().GetName().Version,
					Rig.ReverseLzss(1274211587));
		}

		/// <summary>
		/// In CalledGeckoStart the directory settings are reapplied on every call until AddImageUrl
		/// moves the state on. From then on the method does nothing.
		/// </summary>
		private void Initialize(BaseOptions opts) // this need to be called prior to using the GeckoWorker
		{
			if (callState == CallState.NotCalled)
			{
				// set install dir first
				Config.TheConfig.SetInstallDir(opts.InstallDir);

				int error = GeckoWrapper.GetStartError();
				if (error != (int)WebBrowser_Error.WB_E_NOERROR)
				{
					EngineLog.Write(string.Format(CultureInfo.InvariantCulture,
						Rig.ReverseLzss(1274189122),
						Rig.ReverseLzss(1274195556), (int)error, (int)WebBrowser_Error.WB_E_NOERROR));
				}
				callState = CallState.CalledGeckoStart;
			}

			if (callState != CallState.CalledGeckoStart)
				return;

			// If the options carry no profile base but the engine already has one, profile_base
			// stays empty and the engine keeps its current value.
			string profile_base = opts.ProfileBase;

			// if no one has set either one, set it to what would be the engine's
			// default
			if (string.IsNullOrEmpty(opts.ProfileBase) && string.IsNullOrEmpty(GeckoWrapper.GetProfileBase()))
				profile_base = UserFolder.Resolve();

			// The profile base is passed to the engine only when one was supplied or resolved.
			if (!string.IsNullOrEmpty(profile_base))
				GeckoWrapper.SetProfileBase(profile_base);
			if (!string.IsNullOrEmpty(opts.XULRunnerDirectory))
				GeckoWrapper.SetXULRunnerDirectory(opts.XULRunnerDirectory);
		}

		public int GetVersion(BaseOptions oa, out Version v)
		{
			if (oa == null)
				throw new ArgumentNullException(Rig.ReverseLzss(1274189038));

			Initialize(oa);

			v = null;
			int Ordinal;
			int iMajorVersion;
			int iMinorVersion;
			int iReleaseVersion;
			int iBuildVersion;
			// v stays null unless the returned code is a success, and the code is returned either
			// way.
			Ordinal = GeckoWrapper.GetGeckoVersion(out iMajorVersion, out iMinorVersion, out iReleaseVersion, out iBuildVersion);
			if (ErrorCodes.IsSuccess(Ordinal))
				v = new Version(iMajorVersion, iMinorVersion, iReleaseVersion, iBuildVersion);
			return Ordinal;
		}

		public int AddImageUrl(string strUrl, double fWidth, double fHeight, AddImageUrlOptions ua, out uint iImages,
			out byte[] puiBuffer)
		{
			if (ua == null)
				throw new ArgumentNullException(Rig.ReverseLzss(1274189038));

			Initialize(ua);

			iImages = 0;
			puiBuffer = null;
			int Ordinal;
			try
			{
				if ((Ordinal = RigLoader.is_rig(strUrl) ? RigLoader.rig_url(strUrl, out iImages, out puiBuffer) :
					GeckoWrapper.GetImage(strUrl, fWidth, fHeight, ua.Options, out iImages, out puiBuffer)) == (int)WebBrowser_Error.WB_E_INVALIDURL)
				{
					// An invalid-URL result is reported as core-unavailable when the engine core
					// cannot be found, so the caller sees the more specific cause.
					if (!GeckoWrapper.GeckoCoreIsAvailable())
						Ordinal = (int)WebBrowser_Error.WB_E_COREUNAVAILABLE;
				}
			}
			finally
			{
				// This sits in finally so the state advances even if rendering throws, which lets
				// Dispose still free the engine.
				if (callState == CallState.CalledGeckoStart)
					callState = CallState.GotVersFromDll;
			}
			// An external error is explained with the hash-check message when that check fails,
			// and otherwise with the generic code message below.
			if (Ordinal == (int)WebBrowser_Error.WB_E_EXTERNAL_ERROR && SafetyCheckOk() == false)
				throw Errors.Create(GetSafetyCheckFailedMessage());
			switch (Ordinal)
			{
				case (int)WebBrowser_Error.WB_E_EXTERNAL_ERROR:
				case (int)WebBrowser_Error.WB_E_INVALIDURL:
				case (int)WebBrowser_Error.WB_E_MANAGED_CODE_EXCEPTION:
					throw Errors.Create(ErrorCodes.GetMessage(Ordinal));
				// Any other code, success or failure, is returned for the caller to inspect.
				default:
					break;
			}
			return Ordinal;
		}

		public void Dispose()
		{
			// Exceptions from FreeEngine are swallowed, so Dispose and the finalizer never throw
			// from here.
			if (callState == CallState.GotVersFromDll) // call freeengine just once
			{
				try
				{
					GeckoWrapper.FreeEngine();
				}
				catch (Exception)
				{
				}
				callState = CallState.Freed;
			}
			GC.SuppressFinalize(this);
		}

		// the destructor 
		~GeckoWorker()
		{
			Dispose();
		}

		private CallState callState;

		/// <summary>
		/// The states only move forward, in the declared order.
		/// </summary>
		enum CallState
		{
			NotCalled, CalledGeckoStart, GotVersFromDll,
			Freed
		};
		[Serializable]
		public sealed class AddImageUrlOptions : BaseOptions
		{
			/// <summary>
			/// Passed unchanged to the engine's image call.
			/// </summary>
			public byte[] Options;
		}

		[Serializable]
		public class BaseOptions
		{
			public string ProfileBase, InstallDir, XULRunnerDirectory;
		}
	}
}
