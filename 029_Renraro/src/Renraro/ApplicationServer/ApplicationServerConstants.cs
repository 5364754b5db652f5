/*
 * Holds shared timing intervals, cleanup chunk sizes and file names. These are public static
 * fields rather than constants, so any code can reassign them at run time.
 */
using System;

namespace Renraro.ApplicationServer
{
	public static class ApplicationServerConstants
	{
		public static TimeSpan MinTimeBetweenProgress = TimeSpan.FromSeconds(1);
		public static int MinProgressDistance = 5;

		public static TimeSpan TimeBetweenMainTaskIteration = TimeSpan.FromMilliseconds(500);
		public static TimeSpan TimeBetweenSettingsRefresh = TimeSpan.FromSeconds(10);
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
