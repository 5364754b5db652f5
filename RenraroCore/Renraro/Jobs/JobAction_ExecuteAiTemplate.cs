using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_ExecuteAiTemplate : JobAction_Base
    {
        public JobAction_ExecuteAiTemplate() : base(JobActionType.ExecuteAiTemplate)
        {
        }

        public int? TemplateId { get; set; }

        /// <summary>The feature whose values are generated.</summary>
        public int? FeatureId { get; set; }

        public string Language { get; set; }

        public List<int> InputItemIds { get; set; }

        public XDocument InputItemIdsFromQuery { get; set; }
    }
}
