/*
 * A named action that holds a list of commands and runs them with data sources, either as a single
 * awaitable task or through ExecuteStepsAsync, which yields ActCommandExecutionInfo items as an
 * async stream.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renraro.Actions.DataAccess;
using Renraro.Api;
using Renraro.Data;
using Renraro.Model;
using Renraro.Model.Actions;

namespace Renraro.Actions
{
    public interface IPAction
    {
        List<ActCommandBase> Commands { get; }
        string Name { get; }

        /// <summary>
        ///  Execute list of commands 
        /// </summary>
        /// <returns>Awaitable task</returns>
        Task ExecuteAsync(ActDataSources dataSources);
        IAsyncEnumerable<ActCommandExecutionInfo> ExecuteStepsAsync(ActDataSources dataSources);
        
    }
}
