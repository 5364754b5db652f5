/*
 * Shared timing, chunk-size and file-name values for the application server. MainTask spaces alive
 * markers by TimeBetweenAliveMarks. MultiFactorAuthenticationTask uses
 * TimeBetweenMainTaskIteration as its poll delay.
 */
using System;
namespace ZendeNia
{
  public static class ApplicationServerConstants
  {

    public static TimeSpan MinTimeBetweenProgress = TimeSpan.FromSeconds(1);
    public static int MinProgressDistance = 5;
    public static TimeSpan TimeBetweenMainTaskIteration = TimeSpan.FromMilliseconds(500);
    public static TimeSpan TimeBetweenAliveMarks = TimeSpan.FromSeconds(1);
    public static TimeSpan TimeBetweenLogFlush = TimeSpan.FromSeconds(1);
    public static TimeSpan TimeBetweenCleanUp = TimeSpan.FromHours(1);
    public static int CleanUpJobsChunkSize = 1000;
    public static int CleanUpLogEntriesChunkSize = 1000;
    public static int CleanUpCompletedJobOperationsChunkSize = 1000;

    public static string DataFileName = "Data.xlsx";
    public static string AssetsFileName = "Assets.zip";
  }
}
