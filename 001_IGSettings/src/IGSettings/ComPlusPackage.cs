using System;
using System.IO;
using System.Reflection;

namespace IGSettings
{
    /// <summary>
    /// Represents one of the files that can be installed by this program.
    /// </summary>
	public sealed class ComPlusPackage
	{
		private string mDll;
		private string mFullPath;
		private string mName;

		public ComPlusPackage(string inDLL, string location)
		{
			mDll = inDLL;
			mFullPath = GetPath(inDLL, location);
			mName = GetName(inDLL);
		}

        /// <summary>
        /// The name of the DLL, without the drectory path.
        /// </summary>
		public string Dll
		{
			get { return mDll; }
		}

        /// <summary>
        /// The DLL, psosibly found in one of many places.
        /// </summary>
		public string FullPath
		{
			get { return mFullPath; }
		}

        /// <summary>
        /// A user-friendly name for this DLL, including suffics like version and 32/64-bit.
        /// </summary>
		public string Name
		{
			get { return mName; }
		}

		private enum MachineType : ushort
		{
			IMAGE_FILE_MACHINE_UNKNOWN = 0x0,
			IMAGE_FILE_MACHINE_AM33 = 0x1d3,
			IMAGE_FILE_MACHINE_AMD64 = 0x8664,
			IMAGE_FILE_MACHINE_ARM = 0x1c0,
			IMAGE_FILE_MACHINE_EBC = 0xebc,
			IMAGE_FILE_MACHINE_I386 = 0x14c,
			IMAGE_FILE_MACHINE_IA64 = 0x200,
			IMAGE_FILE_MACHINE_M32R = 0x9041,
			IMAGE_FILE_MACHINE_MIPS16 = 0x266,
			IMAGE_FILE_MACHINE_MIPSFPU = 0x366,
			IMAGE_FILE_MACHINE_MIPSFPU16 = 0x466,
			IMAGE_FILE_MACHINE_POWERPC = 0x1f0,
			IMAGE_FILE_MACHINE_POWERPCFP = 0x1f1,
			IMAGE_FILE_MACHINE_R4000 = 0x166,
			IMAGE_FILE_MACHINE_SH3 = 0x1a2,
			IMAGE_FILE_MACHINE_SH3DSP = 0x1a3,
			IMAGE_FILE_MACHINE_SH4 = 0x1a6,
			IMAGE_FILE_MACHINE_SH5 = 0x1a8,
			IMAGE_FILE_MACHINE_THUMB = 0x1c2,
			IMAGE_FILE_MACHINE_WCEMIPSV2 = 0x169,
		}

		private string GetName(string inDll)
		{
			// Relies on GetPath having already set mFullPath, so the constructor must compute the
			// path before the name.
			string executablePath = FullPath;
            // Drops a four-character extension such as ".dll"; a name shorter than four characters
            // throws.
            string basename = inDll.Substring(0, inDll.Length - 4);
            string bits = Is64Bit(executablePath) ? "64-bit" : "32-bit";
			string revision =
				DllInformation.GetProductVersion(executablePath).Replace(".","");
			return string.Format("{0} {1} {2}", basename, bits, revision);
		}

		private string GetPath(string inDll, string initialLocation)
		{
			string path = Path.Combine(initialLocation, inDll);
			// Save return on the common case when this is run from .EXE location.
			if (File.Exists(path))
			{
				return path;
			}
			// The common case in Visual Studio is there files live in different directories.
            // This is to save return on common case when this DLL when run from within visual Studio.
            string runningFrom = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// The empty entry checks the directory the executable runs from; the deeper entries
			// cover build output folders at different depths.
			string[] possibleSubfolders = {"",
				"Common",
				@"..\Common",
				@"..\..\..\Installer\Resources\Application",
				@"..\..\..\..\Installer\Resources\Application",
				@"..\..\..\..\..\Installer\Resources\Application",
				@"..\..\..\..\..\..\Installer\Resources\Application",
			};
			foreach (var sub in possibleSubfolders)
			{
				path = Path.Combine(Path.GetFullPath(Path.Combine(runningFrom, sub)), inDll);
				if (File.Exists(path))
				{
					return path;
				}
			}

			// The package cannot be built without a file, so the constructor throws.
			throw new Exception(string.Format("Unable to find '{0}' at  '{1}' or  '{2}'.", inDll, initialLocation, runningFrom));
		}

		private static bool Is64Bit(string inDll)
		{
			MachineType type = GetMachineTypeForDll(inDll);
			switch (type)
			{
				case MachineType.IMAGE_FILE_MACHINE_I386:
					return (false);
				case MachineType.IMAGE_FILE_MACHINE_IA64:
				case MachineType.IMAGE_FILE_MACHINE_AMD64:
					return (true);
				default:
					break;
			}
			// Any machine type other than x86, IA64 or AMD64, including an unreadable header,
			// counts as 32-bit.
			return (false);
		}

		private static MachineType GetMachineTypeForDll(string inDll)
		{
			MachineType machineType = MachineType.IMAGE_FILE_MACHINE_UNKNOWN;
			using (FileStream stream = new FileStream(inDll, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					// Offset 0x3c in the DOS header holds the file offset of the PE signature.
					stream.Seek(0x3c, SeekOrigin.Begin);
					Int32 peHeaderAddress = reader.ReadInt32();
					stream.Seek(peHeaderAddress, SeekOrigin.Begin);
					uint peHeader = reader.ReadUInt32();
					const uint IMAGE_NT_SIGNATURE = 0x00004550;
					// The signature is the bytes "PE" followed by two zero bytes; the machine
					// field follows it directly, so it is read only when the signature matches.
					bool validPeFile = (peHeader == IMAGE_NT_SIGNATURE);
					if (validPeFile)
					{
						machineType = (MachineType)reader.ReadUInt16();
					}
				}
			}
			return machineType;
		}
	}
}
