/*
 * Declares the hook that copies a region path under a transform, and the change callback.
 */
using System.Runtime.InteropServices;

internal partial struct ClipRegion
{
	internal interface IPathCopier<T0> where T0 : struct, IGeometry
	{
		RegionPath Copy([In] ref RegionPath p0, [In] ref T0 p1);
	}

	internal interface IChangeListener
	{
		void NotifyChanged();
	}
}
