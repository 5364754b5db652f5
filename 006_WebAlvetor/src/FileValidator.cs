/*
 * Checks native library files on disk before they are used. CheckFileMatch compares a file's bytes
 * with an expected string and returns a message instead of throwing, with null meaning a match.
 * ValidateFile throws instead. It checks that the file exists, then checks the version when any
 * version part is non-zero. When a publisher is given, CheckSignature then checks the size, an
 * external check and the certificate publisher.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

#pragma warning disable

internal static partial class FileValidator
{
    ///  <summary>
    /// Returns an error message if the given DLL does not match the given data
    /// </summary>
    public static string CheckFileMatch(string path, string expected, int expectedSize)
    {
        try
        {
            byte[] data;
            using (FileStream stream = File.OpenRead(path))
            {
                // A negative expectedSize skips the length check. On a length mismatch the file is
                // not read and data stays null, which falls through to the mismatch message.
                data = (expectedSize < 0 || stream.Length == expectedSize) ? HashUtil.ReadAllBytes(stream) : null;
            }
            if (data != null && data.Length == expected.Length)
            {
                int index;
                for (index = 0; index < data.Length; index++)
                {
                    // Each char of expected is cut to its low byte, so the string stands for raw
                    // byte values; for example, a char 0x141 matches the byte 0x41.
                    if (data[index] != (byte)expected[index])
                        break;
                }
                if (index >= data.Length)
                    return null;
            }
        }
        catch (Exception ex)
        {
            // Every failure, thrown or not, ends in the same file-name-and-directory message; this
            // branch only returns it early for a missing file.
            if (ex is FileNotFoundException notFound && notFound.FileName != null)
            {
                string fileName = Path.GetFileName(path);
                if (notFound.FileName.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
                    return $"{fileName} (Path: {Path.GetDirectoryName(path)})";
            }
        }
        return $"{Path.GetFileName(path)} (Path: {Path.GetDirectoryName(path)})";
    }

    ///  <summary>
    /// Throws an exception if the given DLL does not match the given data
    /// </summary>
    public static void ValidateFile(string path, int major, int minor, int build, int revision, string publisher, int expectedSize)
    {
        if (!File.Exists(path))
            throw WebAlvetor.ImageGlue.Internal.IGException.Create($"{Path.GetFileName(path)} (Path: {Path.GetDirectoryName(path)})");
        bool caught = false;
        Exception error = null;
        string message = null;
        try
        {
            if (major != 0 || minor != 0 || build != 0 || revision != 0)
                message = CheckVersion(path, major, minor, build, revision);
            if (message == null && publisher != null)
                error = CheckSignature(path, publisher, expectedSize);
        }
        catch (Exception ex)
        {
            error = ex;
            caught = true;
        }
        // An Exception returned by CheckSignature, as happens on a size mismatch, is thrown as it
        // is. Exceptions thrown during the checks are caught and wrapped below with the file name
        // and their own message.
        if (error != null && !caught)
            throw error;
        if (message != null || error != null)
        {
            message = $"{Path.GetFileName(path)} (Path: {Path.GetDirectoryName(path)}" + (message != null ? ": " + message : error != null ? ": " + error.Message : ")");
            throw error != null ? WebAlvetor.ImageGlue.Internal.IGException.Create(message, error) : WebAlvetor.ImageGlue.Internal.IGException.Create(message);
        }
    }

    ///  <summary>
    /// Returns an exception if the given DLL does not match the given data
    /// </summary>
    private static Exception CheckSignature(string path, string publisher, int expectedSize)
    {
        using (Stream stream = File.OpenRead(path))
        {
            stream.ReadByte();
            if (expectedSize >= 0 && stream.Length != expectedSize)
                return WebAlvetor.ImageGlue.Internal.IGException.Create($"{Path.GetFileName(path)} (Path: {Path.GetDirectoryName(path)})");
        }
        string reason = string.Empty;
        // achl reports failure through its result and fills reason, which becomes the
        // SecurityException message.
        if (!ImageGlueSettings.achl(path, ref reason))
            throw new System.Security.SecurityException(reason);
        X509Certificate certificate = X509Certificate.CreateFromSignedFile(path);
        if (certificate == null || certificate.Subject == null)
            throw new System.Security.SecurityException("Non-Portable Native Library Digital Signature Format");
        if (certificate.Subject.IndexOf(publisher, 0, StringComparison.InvariantCultureIgnoreCase) < 0)
            throw new System.Security.SecurityException("Non-Portable Native Library Signed by Wrong Publisher");
        return null;
    }
}
