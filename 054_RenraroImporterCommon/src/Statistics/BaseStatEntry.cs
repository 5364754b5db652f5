/*
 * Base record for one timed import phase. It stores the phase, its start and its duration, and
 * works out the end time once. Subclasses add counts for their phase and supply ToLogInfoString,
 * which ToString appends after the padded phase name and the formatted duration to make one log
 * line.
 */
using System;
using Renraro.Utils;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public abstract class BaseStatEntry
    {
        public readonly ImportPhase ImportPhase;
        public readonly DateTime Started;
        public readonly TimeSpan Duration;
        /// <summary>
        /// Set once in the constructor to Started + Duration, so it always agrees with those two
        /// fields.
        /// </summary>
        public readonly DateTime Ended;

        public abstract String ToLogInfoString();

        #region Constructor

        public BaseStatEntry(ImportPhase importPhase, DateTime started, TimeSpan duration)
        {
            this.ImportPhase = importPhase;
            this.Started = started;
            this.Duration = duration;
            this.Ended = started + duration;
        }

        #endregion

        #region ToString
        /// <summary>
        /// Builds text such as "Start [00:00:01.250]". The phase name is right-padded to the length
        /// of the longest phase name so the durations line up from line to line. The " - "
        /// separator and the info text are added only when ToLogInfoString returns something
        /// non-empty.
        /// </summary>
        public override string ToString()
        {
            string print = this.timespanToDisplay(this.Duration) ?? "";
            string logString = this.ToLogInfoString();
            if (!string.IsNullOrEmpty(logString))
            {
                print += " - " + logString;
            }
            return print;
        }

        /// <summary>
        /// Gives the same hh:mm:ss.fff text as ToString, without the phase name.
        /// </summary>
        public string DurationAsString
        {
            get { return outputTimeSpan(Duration); }
        }

        private String timespanToDisplay(TimeSpan timeSpan)
        {
            return this.ImportPhase.ToString().PadRight(StatisticsUtil.LengthOfLongestImportPhase) + " [" + this.outputTimeSpan(timeSpan) + "]";
            
        }

        protected string outputTimeSpan(TimeSpan timeSpan)
        {
            // TotalHours keeps durations over 24 hours and drops the fractional hour. For
            // example, 90 minutes gives "01:30:00.000".
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (long)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
        }

        #endregion
    }
}
