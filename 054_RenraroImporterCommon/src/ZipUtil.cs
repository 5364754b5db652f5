/*
 * Quickly tests whether a stream looks like a zip archive by checking its first four bytes,
 * without reading the archive itself.
 */
using System.IO;
using System.IO.Compression;

namespace Renraro.ImporterCommon {
    public static class ZipUtil {
        public static bool QuickCheckIfIsZipFile(Stream stream) {
            bool zipFile = false;

            if (stream != null && stream.Length >= 4) {
                byte[] buffer = new byte[4];

                // Reads from the start and then resets the position to 0, so a stream that passed
                // the length check is left at the beginning. A null stream or one shorter than
                // four bytes returns false without being touched.
                stream.Position = 0;
                stream.ReadAtLeast(buffer, 4, false);
                stream.Position = 0;
                
                zipFile =
                    // 'PK..' start of most zip files
                    buffer[0] == 0x50 && buffer[1] == 0x4B &&
                    (buffer[2] == 3 || buffer[2] == 5 || buffer[2] == 7) &&
                    (buffer[3] == 4 || buffer[3] == 6 || buffer[3] == 8);
            }

            return zipFile;
        }
    }
}
