/*
 * A group element, tagged ActionElementType.Group, whose Commands list holds further elements, and
 * these can include other groups.
 */
using System.Collections.Generic;
using Renraro.Model.Actions;

namespace Renraro.Model.Actions
{
    public class ActionGroup : ActionElementBase
    {
        public ActionGroup() : base(ActionElementType.Group) {}
		public List<ActionElementBase> Commands { get; set; } = new List<ActionElementBase>();
    }
}
