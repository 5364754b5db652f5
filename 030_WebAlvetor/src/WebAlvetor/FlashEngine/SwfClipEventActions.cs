/*
 * Pairs a placed object's clip event flags with an array of action lists. Empty is simply the
 * default value, whose EventActions array is null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfClipEventActions
	{
		public SwfPlaceObjectClipEventFlags EventFlags;
		public List<SwfEventAction>[] EventActions;
		public static SwfClipEventActions Empty
		{
			get
			{
				return default(SwfClipEventActions);
			}
		}
	}
}
