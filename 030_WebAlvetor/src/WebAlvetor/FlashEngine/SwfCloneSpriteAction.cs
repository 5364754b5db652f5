/*
 * Runs a clone action. It pops a source, a new name and a depth, truncates the depth to an
 * integer, resolves the source to a sprite, and clones it under the current target with that name
 * and depth. An error from any step is returned unchanged. If the depth cannot be truncated or no
 * sprite is found, nothing happens and null is returned.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfCloneSpriteAction : SwfAction
	{
		public override string ToString()
		{
			return avt.ugq(1274242620);
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.CloneSprite;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			SwfData swfData;
			SwfData y;
			SwfData y2;
			SwfData d = context.PopThree(out swfData, out y, out y2);
			if (d != null)
			{
				return d;
			}
			bool flag;
			int value;
			d = y2.TryTruncateToInt32(context, out flag, out value);
			if (d != null)
			{
				return d;
			}
			if (!flag)
			{
				return null;
			}
			string newName;
			d = y._ToString(context, out newName);
			if (d != null)
			{
				return d;
			}
			
			SwfSprite swfSprite;
			d = context.ToSprite(swfData, out swfSprite);
			if (d != null)
			{
				return d;
			}
			if (swfSprite == null)
			{
				return null;
			}
			swfSprite.CloneVisual(context, context.Target, value, newName);
			return null;
		}
	}
}
