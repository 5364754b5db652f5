using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// Stored form (JSON) of a job's settings, actions and result. Each action is read back into the
    /// class its ActionType names.
    /// </summary>
    public static class JobSerializer
    {
        public static string SerializeActionList(List<JobAction_Base> actionList)
        {
            return JsonConvert.SerializeObject(actionList ?? new List<JobAction_Base>());
        }

        public static List<JobAction_Base> DeserializeActionList(string json)
        {
            var list = new List<JobAction_Base>();
            if (string.IsNullOrEmpty(json))
            {
                return list;
            }

            foreach (JObject item in JArray.Parse(json))
            {
                var actionType = item[nameof(JobAction_Base.ActionType)].ToObject<JobActionType>();
                list.Add((JobAction_Base)item.ToObject(JobAction_Base.GetClassForActionType(actionType)));
            }
            return list;
        }

        public static string SerializeSettings(JobSettings settings)
        {
            return settings == null ? null : JsonConvert.SerializeObject(settings);
        }

        public static JobSettings DeserializeSettings(string json)
        {
            return string.IsNullOrEmpty(json) ? new JobSettings() : JsonConvert.DeserializeObject<JobSettings>(json);
        }

        public static string SerializeResult(JobResult result)
        {
            return result == null ? null : JsonConvert.SerializeObject(result);
        }

        public static JobResult DeserializeResult(string json)
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<JobResult>(json);
        }
    }
}
