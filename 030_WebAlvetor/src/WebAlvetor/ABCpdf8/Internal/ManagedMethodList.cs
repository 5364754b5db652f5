/*
 * Starts the native core engine once per application domain and hands it a table of managed
 * callbacks. ManagedInvoke.Data builds the single ManagedInvoke on first use. Its constructor
 * fills a StructSizeList with marshaled struct sizes, the assembly version and the runtime
 * directory, and rejects a core engine whose version number is lower than the managed one. It then
 * passes that list and a ManagedMethodList of delegates to NSettings.InitializeCoreEngine, whose
 * returned pointer is what Data yields. The pointer is handed to FinalizeCoreEngine when the
 * domain unloads, and the finalizer calls DestructCoreEngine only if it is still non-zero.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Flash;

namespace WebAlvetor.ABCpdf8.Internal
{

	#region ManagedMethodList

	/// <summary>
	/// Sequential layout with function-pointer marshaling, so the field order here is the order of
	/// pointers in the struct the engine receives.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ManagedMethodList
	{
		// Flash.SwfImport.CallWithSwfBitmap
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public CallWithSwfBitmapDelegate CallWithSwfBitmap;

		// NDoc.GetContentStream
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public NDoc.GetContentStreamDelegate GetContentStream;

		// NIndirectObject.CallWithPageContent
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public NIndirectObject.CallWithPageContentDelegate CallWithPageContent;

		// ManagedResourceManager.Invoke
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ManagedResource.ManagedResourceManager.InvokeDelegate InvokeResourceManager;

		/// <summary>
		/// The bool argument is ignored; a parameter is needed because a C# struct cannot declare
		/// its own parameterless constructor.
		/// </summary>
		public ManagedMethodList(bool dummy)
		{
			CallWithSwfBitmap = new CallWithSwfBitmapDelegate(ABCpdf8.Flash.SwfImport.CallWithSwfBitmap);
			GetContentStream = new NDoc.GetContentStreamDelegate(NDoc.GetContentStream);
			CallWithPageContent = new NIndirectObject.CallWithPageContentDelegate(NIndirectObject.CallWithPageContent);
			// Bound to the object returned by ManagedResourceManager.Instance, so native calls
			// through this pointer reach that object's Invoke.
			InvokeResourceManager = new ManagedResource.ManagedResourceManager.InvokeDelegate(ManagedResource.ManagedResourceManager.Instance.Invoke);
		}
	}

	#endregion ManagedMethodList

	#region StructSizeList

	/// <summary>
	/// Passed by reference to InitializeCoreEngine next to ManagedMethodList; the size fields carry
	/// the managed marshaled size of each shared struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct StructSizeList
	{
		// managed api version info
		public int StructSizeListSize;		// sizeof this struct - just a sanity check
		public int ManagedMethodListSize;	// sizeof ManagedMethodList
		public int FlashPlayerParamsSize;	// sizeof FlashPlayerParams
		public int CallbackParamsSize;		// sizeof OperationCallbackParams

		// api versioning
		public int VersionMajor;
		public int VersionMinor;
		public int VersionBuild;
		public int VersionRevision;
		
		// computer environment info
		[MarshalAs(UnmanagedType.LPWStr)]
		public string RuntimeDirectory;
		public int ColorMatrixSize;	// sizeof ColorMatrixStruct

		/// <summary>
		/// Asserts path-discovery file permission for this constructor, which reads the runtime
		/// directory path.
		/// </summary>
		[System.Security.Permissions.FileIOPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, AllFiles = System.Security.Permissions.FileIOPermissionAccess.PathDiscovery)]
		public StructSizeList(bool dummy)
		{
			StructSizeListSize = Marshal.SizeOf(typeof(StructSizeList));
			ManagedMethodListSize = Marshal.SizeOf(typeof(ManagedMethodList));
			FlashPlayerParamsSize = Marshal.SizeOf(typeof(FlashPlayerParams));
			CallbackParamsSize = Marshal.SizeOf(typeof(OperationCallbackParams));
			Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			VersionMajor = ver.Major;
			VersionMinor = ver.Minor;
			VersionBuild = ver.Build;
			VersionRevision = ver.Revision;
			RuntimeDirectory = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
			ColorMatrixSize = Marshal.SizeOf(typeof(ColorMatrixStruct));
		}
	}

	#endregion StructSizeList

	#region ManagedInvoke

	internal class ManagedInvoke
	{
		#region Data

		public static IntPtr Data
		{
			get
			{
				// Double-checked lock: the inner null test stops two threads that both saw null
				// from each creating an engine, and the memory barrier orders the constructor's
				// writes before Instance is published to threads that skip the lock.
				if (Instance == null)
				{
					lock (typeof(ManagedInvoke))
					{
						if (Instance == null)
						{
							ManagedInvoke newInstance = new ManagedInvoke();
							System.Threading.Thread.MemoryBarrier();
							Instance = newInstance;
						}
					}
				}
				return Instance._data;
			}
		}
		private static ManagedInvoke Instance;

		#endregion Data

		#region constructors etc

		private ManagedInvoke()
		{
			var opts = new PDFException.Options { NoLog = true };
			StructSizeList structSizeList = new StructSizeList(false);
			int managedVers = structSizeList.VersionMajor * 1000 + structSizeList.VersionMinor * 100
				+ structSizeList.VersionBuild * 10 + structSizeList.VersionRevision;
			int ceVers = XSettings.Version;
			if (ceVers < managedVers)
			{
				string bitWidth = IntPtr.Size <= 4 ? "32" : "64";
				throw opts.Create(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
					"{0} {1}-bit core engine version {2} is older than {0} .NET version {3}.{4}.{5}.{6}.", "ImageGlue", bitWidth, ceVers,
					structSizeList.VersionMajor, structSizeList.VersionMinor,
					structSizeList.VersionBuild, structSizeList.VersionRevision));
			}
			// Kept in a field so the delegates handed to the engine stay reachable for as long as
			// this instance does.
			_methodList = new ManagedMethodList(false);
			try
			{
				_data = NSettings.InitializeCoreEngine(AppDomain.CurrentDomain.Id, ref _methodList, ref structSizeList);
			}
			catch (Exception ex)
			{
				// Any exception from initialization is reported as an incompatible-version
				// message, with the original exception passed to Transcode.
				string message = GetIncompatibleMessage(ceVers, ref structSizeList);
				throw opts.Transcode(message, message + ": ", ex);
			}
			// A zero handle returned without an exception is reported with the same message.
			if (_data == IntPtr.Zero)
			{
				throw opts.Create(GetIncompatibleMessage(ceVers, ref structSizeList));
			}
			// Registered only after initialization succeeded, so unload finalizes only a running
			// engine.
			AppDomain.CurrentDomain.DomainUnload += new EventHandler(AppDomainUnload);
		}

		~ManagedInvoke()
		{
			if (_data != IntPtr.Zero)
			{
				NSettings.DestructCoreEngine(AppDomain.CurrentDomain.Id);
			}
		}

		private static string GetIncompatibleMessage(int ceVers, ref StructSizeList structSizeList)
		{
			string bitWidth = IntPtr.Size <= 4 ? "32" : "64";
			return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
				"{0} {1}-bit core engine version {2} is not compatible with {0} .NET version {3}.{4}.{5}.{6}.", "ImageGlue", bitWidth, ceVers,
				structSizeList.VersionMajor, structSizeList.VersionMinor, structSizeList.VersionBuild,
				structSizeList.VersionRevision);
		}

		private void AppDomainUnload(object sender, EventArgs e)
		{
			// _data is cleared before finalizing, so the finalizer's zero check then skips
			// DestructCoreEngine.
			IntPtr data = _data;
			_data = IntPtr.Zero;
			NSettings.FinalizeCoreEngine(AppDomain.CurrentDomain.Id, data);
		}

		#endregion constructors etc

		private readonly ManagedMethodList _methodList;
		private IntPtr _data;
	}

	#endregion ManagedInvoke

}
