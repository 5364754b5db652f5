using System.Collections.Generic;
using System.Data;
using Renraro.Jobs;

namespace Renraro.Actions
{
    /// <summary>The data tables an action's commands read and write, by name, and the files they produced.</summary>
    public class ActionDataSources : Dictionary<string, DataTable>
    {
        /// <summary>The files the commands wrote, handed on as the job's outputs.</summary>
        public List<JobOutputBase> JobOutputs { get; } = new List<JobOutputBase>();
    }
}
