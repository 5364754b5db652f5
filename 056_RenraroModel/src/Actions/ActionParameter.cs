/*
 * One ordered parameter row tied to a command by CommandId: a parameter kind, its value or script,
 * a note, an ignore flag and a command type; Id may be null.
 */
using Renraro.Actions;

namespace Renraro.Model.Actions
{
    public class ActionParameter
    {
        public int? Id { get; set; }
        public int CommandId { get; set; }
        public int Order { get; set; }
        public ActionParameterType Parameter { get; set; }
        public string Value { get; set; }
        public string ExecuteScript { get; set; }
        public string Note { get; set; }
        public bool Ignore { get; set; }
        public ActionCommandType CommandType { get; set; }
    }
}
