/*
 * A plain id-and-caption pair, listed in ActionListItem.ActionAppearances.
 */
namespace Renraro.Model.Actions
{
    public class ActionAppearance
    {
        public int Id { get; set; }
        public string Caption { get; set; }
    }
}
