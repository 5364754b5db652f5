/*
 * Lists the ids of actions to delete; it starts as an empty list.
 */
using System.Collections.Generic;

namespace Renraro.ClientAPI.Models.Actions
{
	public class DeleteActionsParams
	{
        public List<int> ActionIds { get; set; } = new List<int>();
	}
}
