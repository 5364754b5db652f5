/*
 * Base data for an entry in the action list: identity, an optional parent id for nesting, sort
 * order and texts. Its appearance and context-feature lists start empty. Action derives from it.
 */
using System.Collections.Generic;

namespace Renraro.Model.Actions
{
    public class ActionListItem
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public bool IsNormalNode { get; set; }
        public int Order { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string JobExecution { get; set; }
		public List<ActionAppearance> ActionAppearances { get; set; } = new List<ActionAppearance>();
        public List<ActionContextFeature> ContextFeatures { get; set; } = new List<ActionContextFeature>();
    }
}
