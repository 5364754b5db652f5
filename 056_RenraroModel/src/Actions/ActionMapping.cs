/*
 * One ordered from-to mapping row belonging to a command through CommandId, with an optional
 * script and note; Id may be null.
 */
namespace Renraro.Model.Actions
{
    public class ActionMapping
    {
        public int? Id { get; set; }
        public int CommandId { get; set; }
        public int Order { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string ExecuteScript { get; set; }
        public string Note { get; set; }
        public bool Ignore { get; set; }
    }
}
