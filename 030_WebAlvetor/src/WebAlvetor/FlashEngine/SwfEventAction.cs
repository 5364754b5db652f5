/*
 * Pairs a key code with its action list; the given list is stored, not copied.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEventAction
	{
		public SwfKeyCode KeyCode;
		public List<SwfAction> Actions;
		public SwfEventAction() : base() { }
		public SwfEventAction(List<SwfAction> actionList) : base() { Actions = actionList; }
	}
}
