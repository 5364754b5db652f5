// Stand-ins for the Win32 and C runtime routines the native module imported (DeleteFileW,
// GetTempFileNameW, ceilf, strcpy_s, strstr): small managed replacements with the same results.
using System;
using System.IO;

internal partial class Module1
{
    internal static unsafe int DeleteFileW(char* fileName)
    {
        string path = new string(fileName);
        if (!File.Exists(path))
            return 0;
        try
        {
            File.Delete(path);
            return 1;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>Creates prefix(up to 3 chars) + hex number + ".tmp" in pathName; returns the number, 0 on failure.</summary>
    internal static unsafe uint GetTempFileNameW(char* pathName, char* prefixString, uint unique, char* tempFileName)
    {
        string dir = new string(pathName);
        string prefix = new string(prefixString);
        if (prefix.Length > 3)
            prefix = prefix.Substring(0, 3);
        uint number = unique != 0 ? unique : (uint)Environment.TickCount & 0xFFFF;
        string path;
        while (true)
        {
            if (number == 0)
                number = 1;
            path = Path.Combine(dir, prefix + number.ToString("X") + ".tmp");
            if (unique != 0)
                break;
            try
            {
                using (new FileStream(path, FileMode.CreateNew))
                {
                }
                break;
            }
            catch (IOException) when (File.Exists(path))
            {
                number = (number + 1) & 0xFFFF;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        for (int i = 0; i < path.Length; i++)
            tempFileName[i] = path[i];
        tempFileName[path.Length] = '\0';
        return number;
    }

    internal static float ceilf(float x)
    {
        return (float)Math.Ceiling(x);
    }

    /// <summary>Copies source with its terminator when it fits in size bytes (returns 0); else empties dest and returns 34 (ERANGE).</summary>
    internal static unsafe int strcpy_s(sbyte* dest, ulong size, sbyte* source)
    {
        ulong length = 0;
        while (source[length] != 0)
            length++;
        if (length + 1 > size)
        {
            if (size > 0)
                dest[0] = 0;
            return 34;
        }
        for (ulong i = 0; i <= length; i++)
            dest[i] = source[i];
        return 0;
    }

    /// <summary>strstr: the first place subStr occurs in str, or null.</summary>
    internal static unsafe sbyte* FindSubstring(sbyte* str, sbyte* subStr)
    {
        for (sbyte* start = str; ; start++)
        {
            sbyte* a = start;
            sbyte* b = subStr;
            while (*b != 0 && *a == *b)
            {
                a++;
                b++;
            }
            if (*b == 0)
                return start;
            if (*start == 0)
                return null;
        }
    }
}
