using System.Collections.Generic;
using Renraro.Model.Actions;

namespace Renraro.Actions
{
    /// <summary>A command of an action: its kind, title and parameters, in execution order.</summary>
    public abstract class ActCommandBase
    {
        protected ActCommandBase(int id, ActionCommandType commandType, string title)
        {
            Id = id;
            CommandType = commandType;
            Title = title;
        }

        public int Id { get; }
        public ActionCommandType CommandType { get; }
        public string Title { get; }
        public List<ActionParameter> Parameters { get; } = new List<ActionParameter>();
    }
}
