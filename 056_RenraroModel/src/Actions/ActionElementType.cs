/*
 * Two element kinds for actions: Group is 0 and Command is 1, by declaration order.
 */
namespace Renraro.Model.Actions
{
    public enum ActionElementType
    {
        Group,
        Command
    }
}
