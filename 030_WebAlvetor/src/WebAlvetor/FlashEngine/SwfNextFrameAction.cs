/*
 * Stops the current target sprite from playing and advances its current frame index by one,
 * returning null with no value pushed.
 */
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents the SwfNextFrame ActionScript operation.
	/// </summary>
	sealed class SwfNextFrameAction : SwfAction
	{
		public SwfNextFrameAction()
			: base()
		{ }

		public override string ToString()
		{
			return avt.ugq(1274229462);
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.NextFrame;
			}
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			var sprite = context.Target;
			sprite.Playing = false;
			sprite.CurrentFrameIndex++;
			return null;
		}
	}
}
