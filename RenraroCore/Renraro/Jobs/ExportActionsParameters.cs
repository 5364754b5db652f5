using System.Collections.Generic;
using Renraro.Model;

namespace Renraro.Jobs
{
    /// <summary>What an action export writes: which actions, how, into which file.</summary>
    public class ExportActionsParameters
    {
        public List<int> ActionIds { get; set; } = new List<int>();
        public ContentFormat ContentFormat { get; set; }
        public string Filename { get; set; }
    }
}
