/*
 * An action list item that can be flagged ignored and carries its element list, which starts empty
 * rather than null.
 */
using System.Collections.Generic;
using Renraro.Model.Actions;

namespace Renraro.Model.Actions
{
    public class Action : ActionListItem
    {
        public bool Ignore { get; set; }
		public List<ActionElementBase> Elements { get; set; } = new List<ActionElementBase>();
	}
}
