using System.Runtime.InteropServices;
using System.Threading;

[StructLayout(LayoutKind.Auto)]
partial struct SharedHandle2
{
	public ClipRegion Target;
	int[] shareCount;

	public void Emit(ref ClipRegion.RegionSnapshot snapshot)
	{
		Target.Reset(ref snapshot);
	}

	public void Emit(ref ClipRegion.RegionSnapshot snapshot, RectangleD rect)
	{
		Target.ResetToRect(ref snapshot, in rect);
	}

	public void Emit(ref ClipRegion.RegionSnapshot snapshot, [In]ref GeometryPath path)
	{
		Target.ResetToPath(ref snapshot, ref path);
	}

	public bool IsShared()
	{
		return shareCount is not null && shareCount[0] > 1;
	}

	public void EmitFrom(ref ClipRegion.RegionSnapshot snapshot, ref SharedHandle2 other, [In]ref ClipRegion.RegionSnapshot otherSnapshot)
	{
		if (TryShare(ref other))
			Target.CopyFrom(ref snapshot, ref other.Target, ref otherSnapshot);
	}

	/// <summary>
	/// Points this handle at other's share count, creating a count that starts at 2 (other plus
	/// this) when other had none. Returns false only when both refs name one struct, so EmitFrom
	/// skips copying a region onto itself.
	/// </summary>
	public bool TryShare(ref SharedHandle2 other)
	{
		if (shareCount is not null)
		{
			if (shareCount == other.shareCount)
				return true;
			Release();
		}
		// A source with no pieces is not shared. The caller still copies it.
		if (!other.Target.HasPieces())
			return true;
		if (other.shareCount is not null)
			Interlocked.Increment(ref other.shareCount[0]);
		else
		{
			other.shareCount = new int[] { 2 };
			// Both refs alias one struct here, so setting other's field also set ours. Drop back
			// to a single owner.
			if (shareCount == other.shareCount)
			{
				shareCount[0] = 1;
				return false;
			}
		}
		shareCount = other.shareCount;
		return true;
	}

	public void Release()
	{
		if (!IsShared())
			return;
		if (Interlocked.Decrement(ref shareCount[0]) <= 0)
		{
			Interlocked.Increment(ref shareCount[0]);
			return;
		}
		shareCount = null;
	}
}
