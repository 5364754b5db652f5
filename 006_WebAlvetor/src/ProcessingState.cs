/*
 * Holds event flags and per-lane batch lists; CreateEmpty returns default flags and null lanes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

	[ StructLayout( LayoutKind.Auto ) ]
	internal struct ProcessingState
	{
		public ElementEventFlags Header;
		public List<PendingBatch>[] lanes;

		public static ProcessingState CreateEmpty()
		{
			return default(ProcessingState);
		}
	}
