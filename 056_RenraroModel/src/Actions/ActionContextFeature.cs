/*
 * A plain id-and-caption pair, listed in ActionListItem.ContextFeatures.
 */
namespace Renraro.Model.Actions
{
    public class ActionContextFeature
    {
        public int Id { get; set; }
        public string Caption { get; set; }
    }
}
