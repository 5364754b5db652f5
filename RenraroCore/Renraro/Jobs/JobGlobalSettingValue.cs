using System;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// The Application Server's global settings, stored as XML.
    /// </summary>
    public class JobGlobalSettingValue
    {
        /// <summary>Milliseconds the main task waits between looking for job operations.</summary>
        public int Main_DelayBeforeNextIteration { get; set; } = 500;

        public LogLevel Log_MasterLogLevel { get; set; } = LogLevel.Info;

        /// <summary>Days after which completed jobs and their log entries are deleted.</summary>
        public int Log_DeleteCompletedJobsAfter { get; set; } = 30;

        /// <summary>Seconds between writing collected log entries to the database.</summary>
        public int Log_TimeBetweenFlushLogToDatabase { get; set; } = 1;

        public XDocument AsXDocument()
        {
            return new XDocument(new XElement("JobGlobalSetting",
                new XElement(nameof(Main_DelayBeforeNextIteration), Main_DelayBeforeNextIteration),
                new XElement(nameof(Log_MasterLogLevel), Log_MasterLogLevel),
                new XElement(nameof(Log_DeleteCompletedJobsAfter), Log_DeleteCompletedJobsAfter),
                new XElement(nameof(Log_TimeBetweenFlushLogToDatabase), Log_TimeBetweenFlushLogToDatabase)));
        }

        /// <summary>Reads the XML written by AsXDocument; a missing element keeps its default.</summary>
        public static JobGlobalSettingValue FromXDocument(XDocument xDocument)
        {
            var value = new JobGlobalSettingValue();
            var root = xDocument.Root;
            var e = root.Element(nameof(Main_DelayBeforeNextIteration));
            if (e != null) value.Main_DelayBeforeNextIteration = int.Parse(e.Value);
            e = root.Element(nameof(Log_MasterLogLevel));
            if (e != null) value.Log_MasterLogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), e.Value);
            e = root.Element(nameof(Log_DeleteCompletedJobsAfter));
            if (e != null) value.Log_DeleteCompletedJobsAfter = int.Parse(e.Value);
            e = root.Element(nameof(Log_TimeBetweenFlushLogToDatabase));
            if (e != null) value.Log_TimeBetweenFlushLogToDatabase = int.Parse(e.Value);
            return value;
        }
    }
}
