using Renraro.Model.Actions;

namespace Renraro.Actions
{
    /// <summary>One executed step of an action: the command that ran.</summary>
    public class PActionStep
    {
        public PActionStep(int actionId, ActionCommand command)
        {
            ActionId = actionId;
            Command = command;
        }

        public int ActionId { get; }

        public ActionCommand Command { get; }
    }
}
