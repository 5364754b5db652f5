using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfGetTimeAction : SwfAction
	{
		public SwfGetTimeAction() : base() { }

		public override string ToString()
		{
			return "GetTime";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.GetTime; }
		}

		/// <summary>
		/// Pushes the whole milliseconds since load; the fraction is dropped, so 1234.9 ms pushes
		/// 1234.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			// push the number of milliseconds since movie load onto the stack
			// as a number
			return context.Push(Math.Truncate(context.Machine.ElapsedMilliseconds));
		}
	}
}
