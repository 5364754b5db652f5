/*
 * Locates a DLL on disk and derives a display name for it from its file name, its processor
 * bitness and its product version. The constructor resolves the full path first, because the name
 * is built by opening that file. Bitness comes from the machine field of the file's PE header, and
 * only AMD64 and IA64 count as 64-bit.
 */
using System;
using System.IO;
using System.Reflection;

namespace IGSettings
{
    public class Package
    {
        string mDll;
        /// <summary>
        /// Absolute path of the DLL as found by GetPath.
        /// </summary>
        string mFullPath;
        string mName;

        public string Dll
        {
            get { return mDll; }
        }

        public string FullPath
        {
            get { return mFullPath; }
        }

        public string Name
        {
            get { return mName; }
        }

        public Package(string inDLL, string location)
        {
            mDll = inDLL;
            // Order matters here: GetName reads FullPath, so the path has to be resolved before
            // the name.
            mFullPath = GetPath(inDLL, location);
            mName = GetName(inDLL);
        }

        // Default instance name = dll name up to .dll and the bitness and the version
        // Remove .dll

        private string GetName(string inDll)
        {
            string path = FullPath;
            // Drops the last four characters, which is the '.dll' extension when the name ends in
            // one.
            string name = inDll.Substring(0, inDll.Length-4);
            string bitness = Package.Is64Bit(path) ? "64-bit" : "32-bit";
            // Dots are stripped from the version string, so 'Foo.dll' built for 64-bit with
            // version 1.2.3 is named 'Foo 64-bit 123'.
            string version = DllInformation.GetProductVersion(path).Replace(".", "");

            return string.Format("{0} {1} {2}", name, bitness, version);
        }

        /// <summary>
        /// Values of the machine field in a PE file header; Is64Bit checks only three of them.
        /// </summary>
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
            IMAGE_FILE_MACHINE_POWERPC = 0x1F0,
            IMAGE_FILE_MACHINE_POWERPCFP = 0x1f1,
            IMAGE_FILE_MACHINE_R4000 = 0x166,
            IMAGE_FILE_MACHINE_SH3 = 0x1a2,
            IMAGE_FILE_MACHINE_SH3DSP = 0x1a3,
            IMAGE_FILE_MACHINE_SH4 = 0x1a6,
            IMAGE_FILE_MACHINE_SH5 = 0x1a8,
            IMAGE_FILE_MACHINE_THUMB = 0x1c2,
            IMAGE_FILE_MACHINE_WCEMIPSV2 = 0x169,
        };

        /// <summary>
        /// Tries the given location first, then each candidate folder relative to the executing
        /// assembly's directory in the listed order. It returns the first path where the file
        /// exists and throws when no candidate has it.
        /// </summary>
        private string GetPath(string inDll, string location)
        {
            // Determine possible locations to avoid test pass dependency on Common and Installer projects
            // Common subfolder is for installer when testscript is done before build is complete
            // Current directory is for running test scripting from same directory as dlls
            string path = null;
            string assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); ;
            // The empty entry stands for the assembly's own directory.
            string[] locations = { "", "Common", @"..\Common", @"..\..\..\Installer\Resources\Application", @"..\..\..\..\Installer\Resources\Application" };

            path = Path.Combine(location, inDll);
            if (File.Exists(path))
            {
                return path;
            }

            foreach (string loc in locations)
            {
                // Convert releative to absolute path but keep in one string to pass around.
                location = Path.GetFullPath(Path.Combine(assemblyLocation, loc));
                path = Path.Combine(location, inDll);
                if (File.Exists(path))
                {
                    break;
                }
            }

            // path still holds the last candidate tried, so this check tells a break on a hit
            // apart from a loop that ran out of candidates.
            if (File.Exists(path))
            {
                return path;
            }

            throw new Exception(string.Format("Unable to find '{0}'", inDll));
        }

        /// <summary>
        /// I386, every other machine type and a file whose PE signature does not match all give
        /// false.
        /// </summary>
        static bool Is64Bit(string inDll)
        {
            Package.MachineType type = Package.GetMachineTypeForDll(inDll);
            switch (type)
            {
                case MachineType.IMAGE_FILE_MACHINE_AMD64:
                case MachineType.IMAGE_FILE_MACHINE_IA64:
                    return true;
                case MachineType.IMAGE_FILE_MACHINE_I386:
                    return false;
            }

            return false;
       }

        static MachineType GetMachineTypeForDll(string inDll)
        {
            MachineType retVal = MachineType.IMAGE_FILE_MACHINE_UNKNOWN;
            using (System.IO.FileStream fs = new System.IO.FileStream(inDll, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                using (System.IO.BinaryReader br = new System.IO.BinaryReader(fs))
                {
                    // Offset 0x3c of the DOS header holds the file offset of the PE header, as the
                    // PE format defines.
                    fs.Seek(0x3c, System.IO.SeekOrigin.Begin);
                    Int32 peOffset = br.ReadInt32();
                    fs.Seek(peOffset, System.IO.SeekOrigin.Begin);
                    UInt32 peHead = br.ReadUInt32();

                    // The machine type is read only when these four bytes match the PE signature;
                    // otherwise UNKNOWN is returned.
                    if (peHead == 0x00004550)
                        retVal = (MachineType)br.ReadUInt16();
                }
            }
            return retVal;
        }
    }
}
