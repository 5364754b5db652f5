/*
 * Tracks holders of a named system semaphore keyed by a file path: the name joins a prefix, the
 * file's short name and a 32-bit FNV-1a hash of the full path, and the count starts at its
 * maximum. Release reports whether the count returned to that maximum.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

internal struct NamedSemaphoreLock
{
  private Semaphore semaphore;

  private bool acquired;

  private static int StableHash(string s)
  {
    int hash = unchecked((int) 2166136261);
    foreach (char c in s)
      hash = unchecked((hash ^ c) * 16777619);
    return hash;
  }

  public void AcquireNamed(string fileName)
  {
    if (fileName == null)
      return;
    string hashCode = NamedSemaphoreLock.StableHash(fileName).ToString();
    string shortName = Path.GetFileName(fileName);
    // Shortens the short name so that it, the hash and ten reserved characters fit within 260.
    int reservedLength = 10 + hashCode.Length;
    if (shortName.Length + reservedLength > 260)
      shortName = shortName.Substring(0, 260 - reservedLength);
    string name = StringTable.Get(1990413048) + shortName + hashCode;
    try
    {
      this.semaphore = new Semaphore(2147483391, 2147483391, name);
      this.acquired = this.semaphore.WaitOne();
    }
    catch (Win32Exception ex)
    {
      // The tolerated Win32 error and access denial leave the semaphore null, so Release then
      // returns true without doing anything.
      if (ex.ErrorCode != -2147467259)
        throw;
    }
    catch (UnauthorizedAccessException)
    {
    }
  }

  public bool Release()
  {
    if (this.semaphore == null)
      return true;
    bool flag = true;
    if (this.acquired)
    {
      if (this.semaphore.Release() + 1 != 2147483391)
        flag = false;
      this.acquired = false;
    }
    this.semaphore.Dispose();
    this.semaphore = null;
    return flag;
  }
}
