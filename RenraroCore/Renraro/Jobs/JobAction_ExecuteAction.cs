using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_ExecuteAction : JobAction_Base
    {
        public JobAction_ExecuteAction() : base(JobActionType.ExecuteAction)
        {
        }

        public int? ActionId { get; set; }

        /// <summary>Items the action runs on; when given, InputItemIdsFromQuery is not used.</summary>
        public List<int> InputItemIds { get; set; }

        /// <summary>A query selecting the items the action runs on.</summary>
        public XDocument InputItemIdsFromQuery { get; set; }

        public string ExecutingOrderedByUserId { get; set; }

        /// <summary>Logs the running command every this many steps (null = never).</summary>
        public int? LogCommandForEveryXStep { get; set; }
    }
}
